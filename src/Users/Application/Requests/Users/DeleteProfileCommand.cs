using Lanvolio.Utility.Requests;
using Lanvolio.Users.Models.Entities;
using MediatR;
using Microsoft.Extensions.Configuration;
using System.ComponentModel.DataAnnotations;
using System.Threading;

namespace Lanvolio.Users.Application.Requests.Users
{
	/// <summary>
	/// command for deleting user profile
	/// </summary>
	public class DeleteProfileCommand : Command
	{
		/// <summary>
		/// The ID of the user
		/// </summary>
		public Guid UserId { get; set; }
		/// <summary>
		/// Reason for deactivating account
		/// </summary>
		public string? Reason { get; set; }
		public class Handler : CommandHandler<DeleteProfileCommand>
		{
			public override async Task<Utility.DTO.Results.IResult> Handle(DeleteProfileCommand request, CancellationToken cancellationToken)
			{
				var user = await userService.GetUser(request.UserId, cancellationToken);
				if (user != null)
				{
					user.DateDeleted = DateTime.Now;
					await db.SaveChangesAsync(cancellationToken);
				}
				return Success();
			}
		}
	}
}
