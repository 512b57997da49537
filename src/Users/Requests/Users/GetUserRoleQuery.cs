/*
 * Lists one user's role assignments. The nested handler filters UserRoles by UserId and projects
 * each row to a UserRoleDto, reading RoleName through the Role navigation in the same query.
 */
using Lanvolio.Users.Data;
using Lanvolio.Users.Models.DTO;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Exceptions;
using Lanvolio.Utility.Requests;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Http;

namespace Lanvolio.Users.Requests.Users;

public class GetUserRoleQuery :
    IQuery<List<UserRoleDto>>
{
    public Guid UserId { get; set; }

    public class Handler(IApplicationDbContext db) : QueryHandler<GetUserRoleQuery, List<UserRoleDto>>
    {
        public override async Task<IResult<List<UserRoleDto>>> Handle(GetUserRoleQuery request, CancellationToken cancellationToken)
        {
            var result = await db.UserRoles.Where(c => c.UserId == request.UserId).Select(c => new UserRoleDto
            {
                Id = c.Id,
                UserId = c.UserId,
                RoleId = c.RoleId,
                RoleName = c.Role.Name
            }).ToListAsync(cancellationToken);

            // An unknown user, or a user with no roles, yields a successful empty list rather than
            // an error.
            return Result<List<UserRoleDto>>.Success(result);
        }
    }
}
