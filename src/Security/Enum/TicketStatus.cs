/*
 * The statuses an event can be moved to through its state rules.
 */
namespace Lanvolio.Security.Enum;

public enum TicketStatus { UPCOMING, CANCELLED }
