/*
 * Builds the crew list by chaining approval, authentication, status and engagement filters on the
 * Crew set, then projects the matches to CrewDto.
 */
using Lanvolio.Users.Models.Entities;
using Lanvolio.Users.Application.Requests.Crews;
using Lanvolio.Users.DTO;
using Lanvolio.Utility.Extensions;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Application.Repository.Extensions;

public static class CrewQueryExtension
{
    public static async Task<IList<CrewDto>> GetCrewList(
        this ILanvolioContext context,
        GetCrewQuery? request)
    {
        // A null request passes null to every filter; AsNoTracking keeps the entities read here
        // out of the change tracker.
        var query = context.Crews
            .Approved(request?.Status)
            .Authenticated(request?.Authenticate)
            .AsNoTracking();

        return await query
            .Matches(request?.MaritalStatus)
            .Matches(request?.EmploymentStatus)
            .Matches(request?.Engagement)
            .NotRestricted()
            .ProjectToListAsync<Crew, CrewDto>();
    }
}
