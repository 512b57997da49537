/*
 * Builds a role query from the optional filters, sorts it by name, projects each role to a RoleDto
 * and returns one page. An empty page is returned as NotFound.
 */
using Lanvolio.Users.DTO;
using Lanvolio.Utility.DTO.Results;
using Microsoft.EntityFrameworkCore;


namespace Lanvolio.Users.Requests.Roles;

/// <summary>
/// Represents the handler for processing queries to retrieve roles with pagination.
/// </summary>
public partial class GetRolesQueryHandler : Utility.Requests.IPaginatedQueryHandler<GetRolesQuery, Utility.DTO.Results.PaginatedList<RoleDto>> {
  public async Task<Utility.DTO.Results.IResult<Utility.DTO.Results.PaginatedList<RoleDto>>> Handle(GetRolesQuery request, CancellationToken cancellationToken) {
    var roleQuery = Context.Roles.AsQueryable();

    // The trimmed name is wrapped in % so it matches anywhere in the role name, ignoring case; for
    // example "adm" matches "Administrator".
    if (!string.IsNullOrWhiteSpace(request.Name)) 
      roleQuery = roleQuery.Where(role => EF.Functions.ILike(role.Name, $"%{request.Name.Trim()}%"));

    // This pattern also skips the filter when the array is null.
    if (request.Id is { Length: > 0 })
      roleQuery = roleQuery.Where(role => request.Id.Contains(role.Id) );

    // The descending name order fixes which roles fall on each page.
    var roles = await roleQuery
      .OrderByDescending(role => role.Name)
      .Select(role => new RoleDto(){
        Id = role.Id,
        Name = role.Name,
        Description = role.Description,
        CreatedBy = role.CreatedById.ToString() ?? "",
        CreatedDate = role.DateCreated,
        ModifiedBy = role.ModifiedById.ToString() ?? "",
        ModifiedDateTime = role.DateModified,
      })
      .ToPaginatedListAsync(request.Page, request.PageSize);

    // An empty page is reported as NotFound rather than as a successful empty list.
    return roles.Count > 0 
      ? Utility.DTO.Results.Result.Success(roles)
      : Utility.DTO.Results.Result.NotFound<Utility.DTO.Results.PaginatedList<RoleDto>>("Could not find roles for criteria specified");
  }
}
