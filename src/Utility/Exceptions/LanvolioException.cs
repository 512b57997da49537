/*
 * Errors that handlers throw; each carries the status code of the error result that the host
 * answers with.
 */
namespace Lanvolio.Utility.Exceptions;

/// <summary>
/// The status code is fixed by each subtype; an inner exception, when given, becomes
/// InnerException.
/// </summary>
public abstract class LanvolioException(string message, int statusCode, Exception inner = null) : Exception(message, inner)
{
    public int StatusCode { get; } = statusCode;
}

/// <summary>
/// ConflictException and DuplicateEntryException both give 409, and NotFoundException and
/// EntryNotFoundException both give 404.
/// </summary>
public class ConflictException(string message) : LanvolioException(message, 409);

public class DuplicateEntryException(string message) : LanvolioException(message, 409);

public class EntryErrorException(string message) : LanvolioException(message, 400);

public class EntryNotFoundException(string message) : LanvolioException(message, 404);

public class AccessDeniedException(string message) : LanvolioException(message, 403);

public class NotFoundException(string message) : LanvolioException(message, 404);

public class UnprocessableException(string message) : LanvolioException(message, 422);

/// <summary>
/// UserService.Signin throws this with 401 for an unknown user or a wrong password.
/// </summary>
public class AuthenticationException(string message) : LanvolioException(message, 401);

/// <summary>
/// This is the only subtype that passes on an inner exception, and it reports 500.
/// </summary>
public class OperationFailedException(string message, Exception inner = null) : LanvolioException(message, 500, inner);
