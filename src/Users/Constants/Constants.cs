/*
 * Messages and names used by the Users handlers.
 */
namespace Lanvolio.Users.Constants;

/// <summary>
/// AccountService sends SendConfirmationCode.
/// </summary>
public enum EmailTemplate { SendUserOnRegister, SendConfirmationCode }

public static class Errors
{
    public static class Messages
    {
        /// <summary>
        /// Messages returned by the Users handlers when a check or a save fails.
        /// </summary>
        public const string ExistingEmail = "A user with this email already exists";
        public const string ExistingPhoneNo = "A user with this phone number already exists";
        public const string ProblemSavingToDatabase = "There was a problem saving to the database";
        public const string AuthenticationFailed = "Invalid username or password";
        public const string ExistingUserName = "A user with this user name already exists";
        public const string InvalidResetToken = "The password reset code is invalid or has expired";
        public const string PasswordResetCouldNotBeCompleted = "The password reset could not be completed";
    }
}

public static class AppConstants
{
    /// <summary>
    /// Minutes a password reset token stays valid, so a token issued at 10:00 is valid until 10:30.
    /// </summary>
    public const int NumberOfMinutesPasswordResetTokenIsValid = 30;
}

public static class UserRoles
{
    /// <summary>
    /// Name of the role compared against a user's role names.
    /// </summary>
    public const string BusinessOwner = "BusinessOwner";
}

public static class Notifications
{
    public static class Types
    {
        /// <summary>
        /// Notification type string for a new follower.
        /// </summary>
        public const string FOLLOWING = "Following";
    }
}

public static class Users
{
    public static class Following
    {
        /// <summary>
        /// Result messages for following a user.
        /// </summary>
        public const string FOLLOWED = "User followed";
        public const string FOLLOW_FAILED = "Could not follow user";
    }
}

public static class Validation
{
    public static class Token
    {
        /// <summary>
        /// Message for a token that fails validation.
        /// </summary>
        public const string INVALID_TOKEN = "Invalid token";
    }
}
