/*
 * Successful results with a message, answered as tasks so that handlers can await them.
 */
namespace Lanvolio.Utility.DTO.Results;

public class SuccessResult : Result
{
    public static Task<IResult> Create(string message) => Task.FromResult<IResult>(SuccessWithMessage(message));

    /// <summary>A success that carries a message and no data.</summary>
    public static Task<IResult> CreateNoContent(string message) => Create(message);
}

public class SuccessResult<T> : Result<T>
{
    public static Task<IResult<T>> Create(T data, string message) => Task.FromResult<IResult<T>>(Success(data, message));
}
