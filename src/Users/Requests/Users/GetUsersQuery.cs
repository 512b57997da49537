/*
 * Returns one page of users, optionally filtered by a case-insensitive user-name substring. The
 * handler builds the query and projects each user with role names and enrolment date. It pages the
 * result with ToPaginatedListAsync, then passes the page through UserDto.MapFromEntity before
 * converting it to a paged result.
 */
using Lanvolio.Users.Data;
using Lanvolio.Users.DTO;
using Lanvolio.Users.Services;
using Lanvolio.Utility;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Lanvolio.Users.Requests.Users;

public class GetUsersQuery : PaginatedQuery<UserDto>
{
    public string UserName { get; set; }
}


public class GetUsersQueryHandler(
    IApplicationDbContext _db,
    ILogger<GetUsersQueryHandler> logger,
    IAuthenticationService authenticationService
)
    : PaginatedQueryHandler<GetUsersQuery, UserDto>
{
    public override async Task<PagedResult<UserDto>> Handle(GetUsersQuery request, CancellationToken cancellationToken)
    {
        // No IsActive or IsDeleted filter is applied, so inactive and deleted users are listed
        // too.
        var query = _db.Users.AsQueryable();

        // Null skips the filter, while an empty string still applies Contains, which matches every
        // user name.
        if (request.UserName is not null)
        {
            // Both sides are lowercased, so for example "ann" matches "Ann" and "JOANNE".
            query = query.Where(c => c.UserName.ToLower().Contains(request.UserName.ToLower()));
        }

        var userList = await query.Select(r => new UserDto
        {
            Id = r.Id,
            UserName = r.UserName,
            FirstName = r.FirstName,
            LastName = r.LastName,
            Email = r.Email,
            PhoneNo = r.PhoneNo,
            IsActive = r.IsActive,
            Status = r.Status,
            ProfileCompleteness = r.ProfileCompleteness,
            Roles = r.UserRoles.Select(c => c.Role.Name).ToList(),
            DateEnrolled = r.DateCreated
        }).ToPaginatedListAsync(request.PageNumber, request.PageSize);
        var users = UserDto.MapFromEntity(userList);

        return users.ToPagedResult();
    }
}
