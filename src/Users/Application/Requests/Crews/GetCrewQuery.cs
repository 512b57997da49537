/*
 * Lists crews, optionally narrowed by exact id and exact name; the two filters combine with AND,
 * and with neither set every crew is returned.
 */
using Lanvolio.Users.DTO;
using Lanvolio.Utility.Requests;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Users.Application.Requests.Crews
{
	public partial class GetCrewQuery : IQuery<List<CrewDto>>
	{
		public string? Name { get; set; }
		public Guid? Id { get; set; }
		public partial class Handler : IQueryHandler<GetCrewQuery, List<CrewDto>>
		{
			public async Task<Utility.DTO.Results.IResult<List<CrewDto>>> Handle(GetCrewQuery request, CancellationToken cancellationToken)
			{
				var query = db.Crews
					.AsQueryable();
				if (request.Id.HasValue)
					query = query.Where(p => p.Id == request.Id);
				// An empty name counts as missing and adds no filter.
				if (!string.IsNullOrEmpty(request.Name))
					query = query.Where(p => p.Name == request.Name);
				var crews = await query.ToListAsync(cancellationToken);
				return Success(mapper.Map<List<CrewDto>>(crews));
			}
		}
	}
}
