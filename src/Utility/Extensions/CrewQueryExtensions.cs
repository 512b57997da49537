/*
 * Filters of the crew list; a null value leaves the list as it is.
 */
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility.Enums;

namespace Lanvolio.Utility.Extensions;

public static class CrewQueryExtensions
{
    public static IQueryable<Crew> Approved(this IQueryable<Crew> query, ApprovalStatus? status) =>
        status == null ? query : query.Where(x => x.Status == status);

    public static IQueryable<Crew> Authenticated(this IQueryable<Crew> query, bool? authenticated) =>
        authenticated == null ? query : query.Where(x => x.IsAuthenticated == authenticated);

    public static IQueryable<Crew> Matches(this IQueryable<Crew> query, MaritalStatus? status) =>
        status == null ? query : query.Where(x => x.MaritalStatus == status);

    public static IQueryable<Crew> Matches(this IQueryable<Crew> query, EmploymentStatus? status) =>
        status == null ? query : query.Where(x => x.EmploymentStatus == status);

    public static IQueryable<Crew> Matches(this IQueryable<Crew> query, Engagement? engagement) =>
        engagement == null ? query : query.Where(x => x.Engagement == engagement);

    public static IQueryable<Crew> NotRestricted(this IQueryable<Crew> query) => query.Where(x => !x.IsRestricted);
}
