/*
 * Logs the current user out by marking each of their active, non-deleted tokens as revoked and
 * saving once. The tokens stay as rows and are only flagged.
 */
using Lanvolio.Application.Repository;
using Lanvolio.Utility.DTO.Results;
using Lanvolio.Utility.Requests;
using Lanvolio.Utility.Services;
using Microsoft.EntityFrameworkCore;

namespace Lanvolio.Users.Application.Requests.Users
{
    public class LogOutCommand:ICommand
    { 
    public class Handler : ICommandHandler<LogOutCommand>
    {
        private readonly ILanvolioContext _context;
        private readonly ICurrentUserProvider CurrentUser;

        public Handler(ILanvolioContext context, ICurrentUserProvider currentUser)
        {
            _context = context;
            CurrentUser = currentUser;
        }

        public async Task<IResult> Handle(LogOutCommand request, CancellationToken cancellationToken)
        {
            // Tokens that are already revoked or deleted are skipped. If none remain, the loop
            // does nothing and the save has no changes to write.
            var token = await _context.UserTokens.Where(x=> x.UserId == CurrentUser.GetUserId() && x.DateDeleted == null && !x.IsRevoked).ToListAsync();

            foreach (var item in token)
            {
                item.IsRevoked = true;
            }

            await _context.SaveChangesAsync();
            return Result.Success() ;
        }
    }

        }
}
