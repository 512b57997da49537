/*
 * Adds users to a crew and announces the addition. An empty id list returns an empty success at
 * once. Otherwise the crew is loaded with its members and their profiles, each matching user is
 * added, the context is saved, a CrewMemberAddedEvent is published, and the crew's members are
 * returned.
 */
using Lanvolio.Users.DTO;
using Lanvolio.Users.Mapping;
using Lanvolio.Users.Models.Entities;
using Lanvolio.Utility;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Notifications;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Results = Lanvolio.Utility.Requests.Results;

namespace Lanvolio.Users.Application.Requests.Crews;

public class AddCrewMembersCommand : Utility.Requests.Command<List<CrewMemberDto>> {
  public Guid CrewId { get; set; }
  public string[] MemberIds { get; set; } = [];
  public class Handler : Utility.Requests.CommandHandler<AddCrewMembersCommand, List<CrewMemberDto>> {
    public override async Task<IResult<List<CrewMemberDto>>> Handle(AddCrewMembersCommand request, CancellationToken cancellationToken) {
      // No database work and no event happen for an empty id list.
      if (request.MemberIds.Length == 0) 
        return Result.Success<List<CrewMemberDto>>([]);
      
      var crew = await Context.Crews
        .Include(crew => crew.Members)
        .ThenInclude(crewMember => crewMember.MemberProfile)
        .FirstOrDefaultAsync(crew => crew.Id == request.CrewId, cancellationToken);

      // A missing crew returns NotFound with the trace id, before any users are looked up.
      if (crew == null)
        return Result.NotFound<List<CrewMemberDto>>("Could not find crew", request.TraceId);

      // Users are matched by comparing the string form of each Guid with the given ids; ids with
      // no match are skipped.
      var membersToAdd = await Context.Users
        .Where(user => request.MemberIds.Contains(user.Id.ToString()))
        .ToListAsync(cancellationToken);

      // create a new crewMember for each member //
      foreach (var member in membersToAdd) {
        crew.AddMember(member);
      }

      var success = await Context.SaveChangesAsync(cancellationToken) > 0;
      
      // The event is published after the save, whatever the save count was.
      Messenger.Publish(new CrewMemberAddedEvent(UserIdentity, request, DateTime.UtcNow));
      
      // The list comes from the whole crew after the save, so it includes members who belonged to
      // the crew before this command; every matched user must be among them.
      return Result.SuccessWhen(success, list => membersToAdd.All(member => list.Exists(added => added.MemberId == member.Id.ToString())), crew.Members.Map());
    }
  }
}

/// <summary>
/// Carries the acting identity, the full command and the UTC time of the addition to notification
/// handlers.
/// </summary>
public record CrewMemberAddedEvent(UserIdentity User, AddCrewMembersCommand Command, DateTime DateAdded) : INotification;
