/*
 * Generates the numeric codes sent to users.
 */
using System.Security.Cryptography;

namespace Lanvolio.Utility.CodeGen;

/// <summary>
/// With the default Length of 6, codes are six digits.
/// </summary>
public class CodeGenSetting
{
    public int Length { get; set; } = 6;
}

public static class CodeGenerator
{
    /// <summary>
    /// Joins Length digits, each 0 to 9 from a cryptographic generator; leading zeros are kept, so
    /// "042917" is a possible code.
    /// </summary>
    public static string GenerateCode(string seed, CodeGenSetting setting) =>
        string.Concat(Enumerable.Range(0, setting.Length).Select(_ => RandomNumberGenerator.GetInt32(10)));
}
