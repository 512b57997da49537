/*
 * MediatR notification record carrying a newly saved user's Id, names and contact details to its
 * notification handlers.
 */
using MediatR;

public record UserRegistrationConfirmedEvent : INotification
{
    public Guid UserId { get; set; }
    public string UserName { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Email { get; set; }
    public string PhoneNo { get; set; }
}
