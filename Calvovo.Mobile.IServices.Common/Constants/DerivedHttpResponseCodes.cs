/*
 * Result codes that HttpResponseExtensions derives from HTTP responses. Some are server markers
 * matched against the error code or body, and others are nameof strings for outcomes found from
 * status or exception. LdapErrorCode1 stays upper-case because it is compared, unchanged, with
 * upper-cased content.
 */
namespace Calvovo.Mobile.IServices.Common.Constants
{
    public static class DerivedHttpResponseCodes
    {
        public const string AccountLocked = "533";
        public const string GenericError = nameof(GenericError);
        public const string HostPublicKeyValidationError = nameof(HostPublicKeyValidationError);
        public const string InvalidAnswer = "52f";
        public const string InvalidCredentials = "52e";
        public const string LdapErrorCode1 = "LDAP: ERROR CODE 1";
        public const string Null = "null";
        public const string Success = nameof(Success);
        public const string Unauthorized = nameof(Unauthorized);
        public const string Unknown = "000";
        public const string UnknownToken = "AUTHENTICATION FAILED: UNKNOWN TOKEN";
    }
}
