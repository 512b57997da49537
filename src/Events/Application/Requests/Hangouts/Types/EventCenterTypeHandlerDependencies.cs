/*
 * The constructors of the centre type handlers written as partial classes.
 */
using Lanvolio.Utility.Requests;

namespace Lanvolio.Events.Application.Requests.Hangouts.Types;

public partial class DeleteEventCenterTypeCommand
{
    public partial class Handler(MainDbContext dbContext);
}

public partial class GetEventCenterTypesQuery
{
    public partial class Handler(MainDbContext dbContext) : HandlerBase;
}

public partial class SetEventCenterTypePersonaCommand
{
    public partial class Handler(MainDbContext dbContext);
}

public partial class UpdateEventCenterTypeCommand
{
    public partial class Handler(MainDbContext dbContext);
}
