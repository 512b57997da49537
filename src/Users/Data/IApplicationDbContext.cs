/*
 * The Users module's name for the one database context.
 */
using Lanvolio.Application.Repository;
using Lanvolio.Users.Models.Entities;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Users.Data;

public interface IApplicationDbContext : ILanvolioContext
{
    DbSet<Business> Businesss { get; set; }
}
