/*
 * Lists the rating options whose Type matches the query's Type, mapped to DTOs and returned as one
 * list.
 */
using Lanvolio.Events.Models.DTO;
using Lanvolio.Events.Models.Entities;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;

namespace Lanvolio.Events.Application.Requests.Ratings;

public class GetRatingOptionsQuery : IQuery<List<RatingOptionDto>>
{
    /// <summary>
    /// Defaults to "Event", so a request without a type gets the event rating options.
    /// </summary>
    public string Type { get; set; } = "Event";
}

public class GetRatingOptionsQueryHandler : HandlerBase, IQueryHandler<GetRatingOptionsQuery, List<RatingOptionDto>>
{
    public async Task<IResult<List<RatingOptionDto>>> Handle(GetRatingOptionsQuery request,
        CancellationToken cancellationToken)
    {
        var options = await GetAll<RatingOption, RatingOptionDto>(new(0, -1), search: ro => ro.Type.Equals(request.Type));
        return Success(options);
    }
}
