/*
 * The Users module's name for the one database context.
 */
using Lanvolio.Application.Repository;

namespace Lanvolio.Users.Data;

public interface IApplicationDbContext : ILanvolioContext;
