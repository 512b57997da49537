/*
 * Returns one page of active, non-deleted events, newest first, each flattened into an EventDto.
 * Each row includes its event centre's name and an id taken from the centre's Owner. The
 * filter does not depend on the caller, so every user sees the same feed.
 */
using Lanvolio.Application.Repository;
using Lanvolio.Events.Models.DTO;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using Lanvolio.Utility.Services;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Events.Application.Requests
{
    public class GetEventsFeedQuery : PaginatedQuery<EventDto>
    {
        public class Handler : PaginatedQueryHandler<GetEventsFeedQuery, EventDto>
        {
            public Handler(ILanvolioContext context, ICurrentUserProvider currentUser) : base(context, currentUser)
            {
            }

            /// <summary>
            /// Ordering comes before paging, so page 1 holds the most recently created events.
            /// </summary>
            public async override Task<PagedResult<EventDto>> Handle(GetEventsFeedQuery request, CancellationToken cancellationToken)
            {
                 // UserId is taken from EventCentre.Owner.Id, not from the event itself, and
                 // is returned as a string.
                 var data = await _context.Events.Include(i => i.EventCentre)
                                            .Where(w => w.IsActive && !w.IsDeleted)
                                            .OrderByDescending(d => d.DateCreated)
                    .Select(s=> new EventDto
                    {
                        Name = s.Name,
                        Address =  s.Address,
                        DateCreatedString = s.DateCreated.ToString(),
                        DateEnd = s.EndDate,
                        DateStart = s.StartDate,
                        EventCentreId = s.EventCentreId,
                        EventCentreName = s.EventCentre.Name,
                        Id = s.Id,
                        IsActive = s.IsActive,
                        IsPublic = s.IsPublic,
                        IsSponsored = s.IsSponsored,
                        IsTicketBased = s.IsTicketBased,
                        ReactionPackageId = s.ReactionPackageId,
                        Venue = s.Venue,
                        UserId = s.EventCentre.Owner.Id.ToString()
                    })
                    .ToPaginatedListAsync(request.PageNumber, request.PageSize);

                return PagedResult<EventDto>.Success(data);
            }
        }
    }
}
