/*
 * What a commit of the unit of work answers: whether it was written, and if not, what went wrong.
 */
namespace Lanvolio.Utility.DTO.Results;

public enum ErrorType { UNKNOWN, DATABASE }

public record CommitResult(bool IsSuccessful, ErrorType ErrorType = ErrorType.UNKNOWN, string Status = null)
{
    public IEnumerable<string> ErrorMessages => Status is null ? [] : [Status];
}
