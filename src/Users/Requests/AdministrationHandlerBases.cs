/*
 * The base class of the role and user administration handlers written as partial classes.
 */
using Lanvolio.Utility.Requests;

namespace Lanvolio.Users.Requests.Roles
{
    public partial class AddRoleCommandHandler : HandlerBase;

    public partial class DeleteRoleCommandHandler : HandlerBase;

    public partial class GetRolesQueryHandler : HandlerBase;

    public partial class SetRoleMenuCommandHandler : HandlerBase;
}

namespace Lanvolio.Users.Requests.Users
{
    public partial class SetUserRoleCommandHandler : HandlerBase;

    public partial class UpdateUserCommandHandler : HandlerBase;
}
