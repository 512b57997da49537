/*
 * The base class of the crew handlers written as partial classes.
 */
using Lanvolio.Utility.Requests;

namespace Lanvolio.Users.Application.Requests.Crews;

public partial class CreateCrewCommand { public partial class Handler : HandlerBase; }

public partial class UpdateCrewCommand { public partial class Handler : HandlerBase; }

public partial class DeleteCrewCommand { public partial class Handler : HandlerBase; }

public partial class GetCrewQuery { public partial class Handler : HandlerBase; }
