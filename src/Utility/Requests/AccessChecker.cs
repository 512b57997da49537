/*
 * Defers an access check: a value picked from a source, and the check that it must pass; or the
 * read of what the value names.
 */
namespace Lanvolio.Utility.Requests;

public class AccessChecker<TValue>(TValue value, Func<TValue, Task<bool>> check)
{
    public Task<bool> IsTrue() => check(value);
}

public class AccessReader<TValue, TResult>(TValue value, Func<TValue, Task<TResult>> read)
{
    public Task<TResult> GetAsync() => read(value);
}

public static class AccessExtensions
{
    public static AccessChecker<TValue> Access<TSource, TValue>(this TSource source, Func<TSource, TValue> selector,
        Func<TValue, Task<bool>> check) => new(selector(source), check);

    public static AccessReader<TValue, TResult> Access<TSource, TValue, TResult>(this TSource source, Func<TSource, TValue> selector,
        Func<TValue, Task<TResult>> read) => new(selector(source), read);
}
