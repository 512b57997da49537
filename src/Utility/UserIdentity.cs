/*
 * Who acted: the user's id and user name, carried by events.
 */
namespace Lanvolio.Utility;

public record UserIdentity(Guid Id, string UserName);
