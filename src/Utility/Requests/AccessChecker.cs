/*
 * Defers an access check: a value picked from a source, and the check that it must pass.
 */
namespace Lanvolio.Utility.Requests;

public class AccessChecker<TValue>(TValue value, Func<TValue, Task<bool>> check)
{
    public Task<bool> IsTrue() => check(value);
}

public static class AccessExtensions
{
    public static AccessChecker<TValue> Access<TSource, TValue>(this TSource source, Func<TSource, TValue> selector,
        Func<TValue, Task<bool>> check) => new(selector(source), check);
}
