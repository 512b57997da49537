/*
 * The Users module's repositories over the one database context.
 */
using Lanvolio.Users.Application.Contracts.Repository.Users;
using Lanvolio.Users.Contracts.Database;
using Lanvolio.Users.Data;

namespace Lanvolio.Users.Application.Contracts.Repository.Util;

public interface IUnitOfWork
{
    IUserRepository UserRepository { get; }
    IPersonaRepository PersonaRepository { get; }
    Task<int> SaveChangesAsync();
}

public class UnitOfWork(IApplicationDbContext db, IUserRepository userRepository, IPersonaRepository personaRepository) : IUnitOfWork
{
    public IUserRepository UserRepository => userRepository;
    public IPersonaRepository PersonaRepository => personaRepository;
    public Task<int> SaveChangesAsync() => db.SaveChangesAsync(default);
}
