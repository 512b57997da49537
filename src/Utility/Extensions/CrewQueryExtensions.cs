/*
 * Filters of the crew list; a null value leaves the list as it is.
 */
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility.Enums;
using Lanvolio.Utility.Requests;

namespace Lanvolio.Utility.Extensions;

public static class CrewQueryExtensions
{
    /// <summary>
    /// The status != null flag decides whether WhereIf adds the comparison; for example, Approved
    /// keeps only approved crew.
    /// </summary>
    public static IQueryable<Crew> Approved(this IQueryable<Crew> query, ApprovalStatus? status) =>
        query.WhereIf(x => x.Status == status, status != null);

    public static IQueryable<Crew> Authenticated(this IQueryable<Crew> query, bool? authenticated) =>
        query.WhereIf(x => x.IsAuthenticated == authenticated, authenticated != null);

    /// <summary>
    /// The three Matches overloads differ only in the enum type, and the argument's type picks one.
    /// A bare null literal would therefore be ambiguous.
    /// </summary>
    public static IQueryable<Crew> Matches(this IQueryable<Crew> query, MaritalStatus? status) =>
        query.WhereIf(x => x.MaritalStatus == status, status != null);

    public static IQueryable<Crew> Matches(this IQueryable<Crew> query, EmploymentStatus? status) =>
        query.WhereIf(x => x.EmploymentStatus == status, status != null);

    public static IQueryable<Crew> Matches(this IQueryable<Crew> query, Engagement? engagement) =>
        query.WhereIf(x => x.Engagement == engagement, engagement != null);

    /// <summary>
    /// Unlike the filters above, this one takes no flag and always drops restricted crew.
    /// </summary>
    public static IQueryable<Crew> NotRestricted(this IQueryable<Crew> query) => query.Where(x => !x.IsRestricted);
}
