/*
 * Helpers of the request handlers: a filter applied only when asked for, an empty-array test and
 * a guard against an empty list or a false check.
 */
using System.Collections;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Ardalis.GuardClauses;
using Lanvolio.Utility.Exceptions;

namespace Lanvolio.Utility.Requests;

public static class RequestExtensions
{
    public static IQueryable<T> WhereIf<T>(this IQueryable<T> query, Expression<Func<T, bool>> predicate, bool condition) =>
        condition ? query.Where(predicate) : query;

    /// <summary>Throws when the caller may not send the request.</summary>
    public static void Authorize<T>(this T request, bool allowed)
    {
        if (!allowed) throw new AccessDeniedException($"{typeof(T).Name} is not allowed");
    }

    public static bool IsEmpty<T>(this T[] array) => array.Length == 0;

    /// <summary>Throws when the input is null, false or an empty list.</summary>
    public static T NoContent<T>(this IGuardClause guardClause, T input, [CallerArgumentExpression(nameof(input))] string name = null) =>
        input is null or false || input is IEnumerable list && !list.GetEnumerator().MoveNext()
            ? throw new EntryErrorException($"{name} has no content")
            : input;
}
