/*
 * String names of the two wallet transaction types.
 */
namespace Lanvolio.Utility.Enums;

public static class Constants
{
    public static class WalletTransactionType
    {
        public const string Debit = "Debit";
        public const string Credit = "Credit";
    }
}
