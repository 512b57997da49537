/*
 * Serves one page of an event's comments, newest first, each with its author's name and role,
 * together with the event's reaction summary. The two reads are separate queries against the same
 * context.
 */
using Lanvolio.Application.Repository;
using Lanvolio.Application.Repository.Extensions;
using Lanvolio.Models.Events.DTO;
using Lanvolio.Users.DTO;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Models;
using Lanvolio.Utility.Requests;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Events.Application.Requests.Comments;

/// <summary>
/// Holds a page index and size; the query below carries its own Page and PageSize.
/// </summary>
public class GetEventCommentQueryRequest
{
    public int PageIndex { get; set; }
    public int PageSize { get; set; }
}

public class GetEventCommentQuery : IQuery<EventCommentSummaryDto>
    {
        public Guid EventId { get; set; }
        public int Page { get; set; }
        public int PageSize { get; set; }

        public class Handler(ILanvolioContext context) : IQueryHandler<GetEventCommentQuery, EventCommentSummaryDto>
        {
            /// <summary>
            /// Ordering by DateAdded descending happens before Paginate, so each page is a slice of
            /// the newest-first list. Picture URLs are left empty, and the role is the name of the
            /// author's first role.
            /// </summary>
            public async Task<IResult<EventCommentSummaryDto>> Handle(GetEventCommentQuery request, CancellationToken cancellationToken)
            {
                var comments = await context.EventComments.Where(x => x.EventId == request.EventId)
                    .OrderByDescending(x => x.DateAdded)
                    .Select(x => new CommentDto
                    {
                        DateAdded = x.DateAdded,
                        Comment = x.Comment,
                        CommentId = x.Id,
                        Owner = new UserInformation
                        {
                            DisplayPictureUrl = "",
                            FullBodyPictureUrl = "",
                            Id = x.CommentBy,
                            Username = x.SenderUser.UserName,
                            UserRole = x.SenderUser.UserRoles.Select(r => r.Role.Name).FirstOrDefault(),
                            UserRoleId = x.SenderUser.UserRoles.Select(r => r.RoleId).FirstOrDefault()
                        }
                    }).Paginate(request.Page, request.PageSize).ToListAsync();

                // The summary comes from the helper shared with the comment commands, which
                // returns an empty DTO when the event has no summary row.
                var reaction = await context.GetEventCommentDetails(request.EventId, Guid.Empty);


                return Result<EventCommentSummaryDto>.Success(new EventCommentSummaryDto { Reaction = reaction, Comments = comments });
            }
        }
    }
