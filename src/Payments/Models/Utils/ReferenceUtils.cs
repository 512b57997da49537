namespace Lanvolio.Payments.Models.Utils;

public static class ReferenceUtils
{
    /// <summary>A new unique payment reference.</summary>
    public static string GenerateReferenceNo() => $"LNV{Guid.NewGuid():N}"[..16].ToUpperInvariant();
}
