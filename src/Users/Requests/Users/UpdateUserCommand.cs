/*
 * Carries the user id and the replacement name, email and phone values, which default to empty
 * strings.
 */
namespace Lanvolio.Users.Requests.Users;

/// <summary>
/// Updates the contact details of a user.
/// </summary>
public class UpdateUserCommand : Utility.Requests.ICommand {
  public Guid   UserId    { get; set; }
  public string FirstName { get; set; } = string.Empty;
  public string LastName  { get; set; } = string.Empty;
  public string Email     { get; set; } = string.Empty;
  public string PhoneNo   { get; set; } = string.Empty;
}
