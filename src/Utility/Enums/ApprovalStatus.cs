/*
 * A staff decision on a venue; a venue with no decision yet counts as Pending.
 */
namespace Lanvolio.Utility.Enums;

public enum ApprovalStatus
{
    Pending,
    Approved,
    Rejected
}
