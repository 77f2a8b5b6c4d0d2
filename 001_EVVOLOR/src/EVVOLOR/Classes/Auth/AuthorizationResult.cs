/*
 * Result of an authorization attempt, with an error flag and error details alongside a token, its
 * expiry time and the current user's id.
 */
using System;


namespace EVVOLOR.Classes.Auth
{
    public class AuthorizationResult
    {
        public bool HasError { get; set; }
        public string ErrorDetails { get; set; }
        public string ErrorType { get; set; }
        public string Token { get; set; }
        public DateTimeOffset TokenExpiryTime { get; set; }
        public Guid CurrentUserId { get; set; }
    }

}
