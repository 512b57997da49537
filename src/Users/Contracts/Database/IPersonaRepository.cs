/*
 * Reads and stores personas over the one database context.
 */
using System.Linq.Expressions;
using Lanvolio.Users.Models.Entities;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Users.Contracts.Database;

/// <summary>
/// Add, Update and Delete only change what the context tracks; SaveAllAsync writes them.
/// </summary>
public interface IPersonaRepository
{
    Task<Persona> GetByIdAsync(Guid id);
    Task<bool> AnyAsync(Expression<Func<Persona, bool>> predicate);
    IQueryable<Persona> GetFilteredByName(string name);
    void Add(Persona persona);
    void Update(Persona persona);
    void Delete(Persona persona);
    Task<int> SaveAllAsync();
}

/// <summary>
/// Takes MainDbContext directly, where the other Users repositories take IApplicationDbContext;
/// AddUsers resolves both to the same scoped instance.
/// </summary>
public class PersonaRepository(MainDbContext db) : IPersonaRepository
{
    /// <summary>
    /// Null when no persona has this id.
    /// </summary>
    public async Task<Persona> GetByIdAsync(Guid id) => await db.Personas.FindAsync(id);
    public Task<bool> AnyAsync(Expression<Func<Persona, bool>> predicate) => db.Personas.AnyAsync(predicate);
    /// <summary>
    /// A null, empty or whitespace name returns every persona unfiltered. Otherwise it matches
    /// names containing the text. The result is still a query, so callers can add paging before it
    /// runs.
    /// </summary>
    public IQueryable<Persona> GetFilteredByName(string name) =>
        string.IsNullOrWhiteSpace(name) ? db.Personas : db.Personas.Where(p => p.Name.Contains(name));
    public void Add(Persona persona) => db.Personas.Add(persona);
    public void Update(Persona persona) => db.Personas.Update(persona);
    public void Delete(Persona persona) => db.Personas.Remove(persona);
    public Task<int> SaveAllAsync() => db.SaveChangesAsync();
}
