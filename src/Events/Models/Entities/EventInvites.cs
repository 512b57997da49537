/*
 * Stored invite rows: the ticket an invited contact is given (Ticket), the invite itself
 * (TicketInvite), and the contact address an event can be held at (Address).
 */
namespace Lanvolio.Events.Models.Entities;

public class Ticket
{
    public Guid Id { get; set; }
    public Guid EventId { get; set; }
    public decimal Price { get; set; }
    public decimal? DiscountPrice { get; set; }
    public int MaxAttendees { get; set; }
    public int RemainingAttendees { get; set; }
    public string Currency { get; set; }
    public string TicketReferralCode { get; set; }
}

public class TicketInvite
{
    public Guid Id { get; set; }
    public Guid EventId { get; set; }
    public Guid TicketId { get; set; }
    public string Email { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public bool IsVerified { get; set; }
}

public class Address
{
    public Guid Id { get; set; }
    public string Street { get; set; }
    public string Town { get; set; }
    public string Lga { get; set; }
    public string State { get; set; }
    public double? CenterLat { get; set; }
    public double? CenterLong { get; set; }
    public string OtherInfo { get; set; }
}
