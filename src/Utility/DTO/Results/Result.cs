/*
 * The answer of every request: whether it succeeded, its HTTP-like status code, a message, the
 * errors and, for IResult<T>, the data. Result holds the factory methods that the handlers call
 * under their several names; GlobalResult and ResultFactory are the same factory.
 */
namespace Lanvolio.Utility.DTO.Results;

/// <summary>
/// This is the shape callers read without knowing the data type.
/// </summary>
public interface IResult
{
    bool Succeeded { get; }
    int StatusCode { get; }
    string Message { get; }
    List<string> Errors { get; }
}

public interface IResult<out T> : IResult
{
    T Data { get; }
}

public class Result : IResult
{
    public bool Succeeded { get; init; }
    /// <summary>
    /// Every factory below that sets no code leaves 200; Failed defaults to 400.
    /// </summary>
    public int StatusCode { get; init; } = 200;
    public string Message { get; init; }
    public string TraceId { get; init; }
    /// <summary>
    /// Starts empty, so a success has an empty list rather than null.
    /// </summary>
    public List<string> Errors { get; init; } = [];

    public static Result Success() => new Result { Succeeded = true };
    public static Result<T> Success<T>(T data) => new() { Succeeded = true, Data = data };
    public static Result<T> Success<T>(T data, string message) => new() { Succeeded = true, Data = data, Message = message };
    public static Result SuccessWithMessage(string message) => new Result { Succeeded = true, Message = message };
    public static Result Accepted(string message) => new Result { Succeeded = true, StatusCode = 202, Message = message };
    public static Result<T> Created<T>(T data) => new() { Succeeded = true, StatusCode = 201, Data = data };

    /// <summary>
    /// The message is both Message and the only entry in Errors. Succeeded stays false because it
    /// is never set.
    /// </summary>
    public static Result Failed(string message, int statusCode = 400, string traceId = null) =>
        new Result { StatusCode = statusCode, Message = message, Errors = [message], TraceId = traceId };
    public static Result<T> Failed<T>(string message, int statusCode = 400, string traceId = null) =>
        new() { StatusCode = statusCode, Message = message, Errors = [message], TraceId = traceId };
    /// <summary>
    /// Message joins the errors, so ["a", "b"] gives "a; b".
    /// </summary>
    public static Result<T> Failed<T>(IEnumerable<string> errors) =>
        new() { StatusCode = 400, Errors = errors.ToList(), Message = string.Join("; ", errors) };

    /// <summary>
    /// Failure and Error are other names for Failed with 400; NotFound, Conflict and ServerError
    /// give 404, 409 and 500.
    /// </summary>
    public static Result Failure(string message) => Failed(message);
    public static Result<T> Failure<T>(string message) => Failed<T>(message);
    public static Result Error(string message) => Failed(message);
    public static Result<T> Error<T>(string message) => Failed<T>(message);
    public static Result NotFound(string message, string traceId = null) => Failed(message, 404, traceId);
    public static Result<T> NotFound<T>(string message, string traceId = null) => Failed<T>(message, 404, traceId);
    public static Result<T> Conflict<T>(string message) => Failed<T>(message, 409);
    public static Result ServerError(string message) => Failed(message, 500);
    public static Result<T> ServerError<T>(string message) => Failed<T>(message, 500);

    /// <summary>Succeeds when the predicate holds for the value, else fails with the message.</summary>
    public static Result SuccessWhen<T>(T value, Func<T, bool> predicate, string errorMessage) =>
        predicate(value) ? Success() : Failed(errorMessage);
    /// <summary>
    /// Same as the overload above, but the trace id is carried on the failure.
    /// </summary>
    public static Result SuccessWhen<T>(T value, Func<T, bool> predicate, string traceId, string errorMessage) =>
        predicate(value) ? Success() : Failed(errorMessage, 400, traceId);
    /// <summary>
    /// Fails when either the flag or the predicate is false, with 400, no message and no errors,
    /// but still carries the data.
    /// </summary>
    public static Result<T> SuccessWhen<T>(bool success, Func<T, bool> predicate, T data) =>
        success && predicate(data) ? Success(data) : new Result<T> { StatusCode = 400, Data = data };
}

/// <summary>
/// Data keeps its default on every failure factory.
/// </summary>
public class Result<T> : Result, IResult<T>
{
    public T Data { get; init; }

    /// <summary>
    /// Result&lt;T&gt;.Success(x) gives the same result as Result.Success&lt;T&gt;(x).
    /// </summary>
    public static Result<T> Success(T data) => Success<T>(data);
    /// <summary>
    /// Hides the inherited Failure so that, called through Result&lt;T&gt;, it answers a
    /// Result&lt;T&gt; with 400.
    /// </summary>
    public new static Result<T> Failure(string message) => Failed<T>(message);
}

/// <summary>
/// Both classes inherit every static factory, so GlobalResult.Failed(m) is Result.Failed(m).
/// </summary>
public class GlobalResult : Result;

public class ResultFactory : Result;
