/*
 * Maps HTTP responses to the string codes in DerivedHttpResponseCodes, so callers can branch on
 * one value instead of status, exception and body. Both ConvertToDerivedResponseCode overloads
 * handle a null response first, then any failure (a non-success status or an exception), then
 * success. The token overload reads the error code on a 400, and the generic one inspects 401s and
 * string bodies. On failure, both check IsHostPublicKeyValidationError before falling back to
 * GenericError.
 */
using System;
using System.Net;
using Calvovo.Mobile.IServices.Common.Constants;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.IServices.Common.Extensions
{
public static class HttpResponseExtensions
	{

        /// <summary>
        /// This overload is chosen over the generic one for HttpResponse&lt;TokenResponse&gt;,
        /// because overload resolution prefers the non-generic match.
        /// </summary>
        public static string ConvertToDerivedResponseCode(this HttpResponse<TokenResponse> response)
        {
            if (response == null)
                return DerivedHttpResponseCodes.Null;

            else if (!response.IsSuccessStatusCode || response.Exception != null)
            {
                if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    // A null content or error code becomes empty, which matches neither code and
                    // yields Unknown. Matching ignores case, so "52E" still counts as
                    // InvalidCredentials.
                    string errorResponse = response?.Content?.ErrorCode ?? string.Empty;

                    if (errorResponse.Equals(DerivedHttpResponseCodes.InvalidCredentials, StringComparison.OrdinalIgnoreCase))
                        return DerivedHttpResponseCodes.InvalidCredentials;

                    else if (errorResponse.Equals(DerivedHttpResponseCodes.AccountLocked, StringComparison.OrdinalIgnoreCase))
                        return DerivedHttpResponseCodes.AccountLocked;

                    else
                        return DerivedHttpResponseCodes.Unknown;
                }
                else if (IsHostPublicKeyValidationError(response.Exception))
                {
                    return DerivedHttpResponseCodes.HostPublicKeyValidationError;
                }
                else
                {
                    return DerivedHttpResponseCodes.GenericError;
                }
            }
            else
            {
                return DerivedHttpResponseCodes.Success;
            }
        }
        

        public static string ConvertToDerivedResponseCode<T>(this HttpResponse<T> response)
        {
            if (response == null)
                return DerivedHttpResponseCodes.Null;

            else if (!response.IsSuccessStatusCode || response.Exception != null)
            {
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // Only string bodies are scanned, because for any other T the "as string" cast
                    // gives null. For example, a 401 body "x 52f" upper-cases to contain "52F" and
                    // yields InvalidAnswer. Any other 401 is plain Unauthorized.
                    if (typeof(T) == typeof(string))
                    {
                        string stringContent = response.Content as string ?? string.Empty;
                        if (stringContent.ToUpperInvariant().Contains(DerivedHttpResponseCodes.InvalidAnswer.ToUpperInvariant()))
                            return DerivedHttpResponseCodes.InvalidAnswer;
                    }

                    return DerivedHttpResponseCodes.Unauthorized;
                }
                else if (IsHostPublicKeyValidationError(response.Exception))
                {
                    return DerivedHttpResponseCodes.HostPublicKeyValidationError;
                }
                else
                {
                    return DerivedHttpResponseCodes.GenericError;
                }
            }
            else
            {
                //check if it's a seralized successful response that contains an error
                if (typeof(T) == typeof(string))
                {
                    string stringContent = response.Content as string ?? string.Empty;
                    // Only the content is upper-cased here. A body containing "ldap: error code 1"
                    // in a successful response therefore still matches and turns the success into
                    // LdapErrorCode1.
                    if (stringContent.ToUpperInvariant().Contains(DerivedHttpResponseCodes.LdapErrorCode1))
                        return DerivedHttpResponseCodes.LdapErrorCode1;
                }

                return DerivedHttpResponseCodes.Success;
            }
        }

        public static bool IsResetPasswordSuccessCode(this HttpResponse<string> response)
        {
            if (response == null || response.StatusCode == null)
                return false;

            // Besides success statuses, a 401 whose body contains "52g" or "401" also counts as a
            // reset success. These substring checks are case-sensitive.
            if (response.IsSuccessStatusCode)
                return true;
            else
                return response.StatusCode == HttpStatusCode.Unauthorized && response.Content != null
                    && (response.Content.Contains("52g") || response.Content.Contains("401"));
        }

        private static bool IsHostPublicKeyValidationError(Exception exception)
        {
            // The result is true if the exception message is exactly "cancelled", or if an inner
            // WebException has status TrustFailure. A null exception gives false.
            bool isValidationError = exception?.Message != null && exception.Message.Equals("cancelled");
            isValidationError |= exception?.InnerException is System.Net.WebException webException && webException.Status.ToString().Equals("TrustFailure");
            return isValidationError;
        }
	}
}
