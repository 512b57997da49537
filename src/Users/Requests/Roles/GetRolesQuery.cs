/*
 * Holds a partial-name filter, an id filter and paging values; an empty name or id array turns
 * that filter off.
 */
using Lanvolio.Users.DTO;

namespace Lanvolio.Users.Requests.Roles;

/// <summary>
/// Query to retrieve roles with pagination.
/// </summary>
public class GetRolesQuery : Utility.Requests.IPaginatedQuery<Utility.DTO.Results.PaginatedList<RoleDto>> {
  public string Name     { get; set; } = string.Empty;
  public Guid[] Id       { get; set; } = [];
  public int    Page     { get; set; }
  public int    PageSize { get; set; }
}
