/*
 * Stored User row, with the sends and counters of its notifications.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Lanvolio.Users.Services;
using Lanvolio.Utility;
using Lanvolio.Utility.Notifications;
using Microsoft.Extensions.DependencyInjection;

namespace Lanvolio.Users.Models.Entities;

public class User
{
    public Guid Id { get; set; }
    public string UserName { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Email { get; set; }
    public string PhoneNo { get; set; }
    public string PasswordHash { get; set; }
    public string ConfirmationCode { get; set; }
    public DateTime? EmailConfirmedAt { get; set; }
    public bool ProfileCompleteness { get; set; }
    public string ProfilePicture { get; set; }
    /// <summary>
    /// New users start active, while AccountStatus starts at Inactive, its first enum value.
    /// </summary>
    public bool IsActive { get; set; } = true;
    public bool IsDeleted { get; set; }
    public DateTime? DateDeleted { get; set; }
    public bool MustChangePassword { get; set; }
    public string PasswordResetStatus { get; set; }
    public int SMSSendCount { get; set; }
    public int MailSendCount { get; set; }
    public DateTime DateCreated { get; set; } = DateTime.UtcNow;
    public DateTime? DateUpdated { get; set; }
    public string Status { get; set; }
    public ICollection<UserRole> UserRoles { get; set; } = [];
    /// <summary>The password in plain text until it is hashed and sent; never stored.</summary>
    [NotMapped] public string Password { get; set; }
    public AccountStatus AccountStatus { get; set; }
    public ICollection<UserPersona> Personas { get; set; } = [];

    /// <summary>
    /// Joins the two names with one space, so a null LastName gives "Sam " and two nulls give a
    /// single space.
    /// </summary>
    [NotMapped] public string FullName => $"{FirstName} {LastName}";
    /// <summary>
    /// Builds a new UserNotifications over this user on every read; nothing is cached.
    /// </summary>
    [NotMapped] public UserNotifications Notifications => new(this);

    public static User Create(string userName, string firstName, string lastName, string email, string phoneNo) =>
        new() { UserName = userName, FirstName = firstName, LastName = lastName, Email = email, PhoneNo = phoneNo };

    /// <summary>
    /// Builds the user through the shorter overload, then keeps the plain password in the unmapped
    /// Password property along with MustChangePassword.
    /// </summary>
    public static User Create(string userName, string firstName, string lastName, string email, string phoneNo, string password, bool mustChangePassword)
    {
        var user = Create(userName, firstName, lastName, email, phoneNo);
        user.Password = password;
        user.MustChangePassword = mustChangePassword;
        return user;
    }

    public void UpdateTimeStamps() => DateUpdated = DateTime.UtcNow;

    /// <summary>
    /// Uses the given time rather than the clock; updatedBy is not stored on the user.
    /// </summary>
    public void UpdateTimeStamps(UserIdentity updatedBy, DateTime dateUpdated) => DateUpdated = dateUpdated;
    /// <summary>
    /// Replaces the whole collection with one new UserPersona link per persona, so links missing
    /// from the list are dropped from it.
    /// </summary>
    public void SetPersonas(List<Persona> personas) => Personas = personas.Select(p => new UserPersona { Persona = p }).ToList();

    /// <summary>
    /// Texts go to PhoneNo through ISenderService and emails go to Email through IEmailService;
    /// AddUsers registers OutboxSender for both.
    /// </summary>
    public Task<bool> SendSMSAsync(NotificationMessage message) =>
        Resolve<ISenderService>().SendAsync(PhoneNo, message.Subject, message.Body);

    public Task<bool> SendEmailAsync(NotificationMessage message) =>
        Resolve<IEmailService>().SendAsync(Email, message.Subject, message.Body);

    /// <summary>
    /// Works only while HandlerBase.Services has a value; GetRequiredService throws when T is not
    /// registered.
    /// </summary>
    private static T Resolve<T>() => Utility.Requests.HandlerBase.Services.Value!.GetRequiredService<T>();
}
