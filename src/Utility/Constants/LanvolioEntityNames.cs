/*
 * Names of the cached entity lists.
 */
namespace Lanvolio.Utility.Constants;

public static class LanvolioEntityNames
{
    public const string Users = "Users";
}
