/*
 * Sets global HTTPS rules for the process. SetUp forces TLS 1.2 and installs a certificate
 * callback. For HttpWebRequest senders, the callback first checks pinned public keys for trusted
 * hosts, then checks the third-party host list. Otherwise it falls back to the platform's policy
 * verdict.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Calvovo.Mobile.App.Customer.Constants;

namespace Calvovo.Mobile.App.Customer.Droid
{
    public static class ServicePointConfiguration
    {
        public static void SetUp()
        {
            // Assigns the protocol, replacing any others previously enabled.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback =
                new RemoteCertificateValidationCallback(ValidateServerCertficate);
        }

        private static bool ValidateServerCertficate
            (
                object sender,
                X509Certificate certificate,
                X509Chain chain,
                SslPolicyErrors sslPolicyErrors
            )
        {
            if (sender is HttpWebRequest webRequest)
            {
                var hostAddress = webRequest.Address.OriginalString;

                List<bool> validKeys = new List<bool>();

                // Keys are matched against the start of the full request URL, scheme included. A
                // URL can match several entries, and each match adds one verdict.
                foreach (var appServicePoint in AppServicePointConfiguration.TrustedHosts)
                {
                    if (hostAddress.StartsWith(appServicePoint.Key, System.StringComparison.OrdinalIgnoreCase))
                    {
                        // A missing certificate is compared as an empty key.
                        var publicKey = certificate?.GetPublicKeyString() ?? string.Empty;

                        validKeys.Add(appServicePoint.Value.Equals(publicKey));
                    }
                }

                // One matching key accepts the connection even when sslPolicyErrors reports
                // problems. If no keys match, control falls through to the checks below.
                if (validKeys.Any() && validKeys.Contains(true))
                {
                    if (validKeys.Contains(true))
                    {
                        return true;
                    }
                    
                    return false;
                }

                foreach (var thirdPartyHost in AppServicePointConfiguration.TrustedThirdPartyHosts)
                {
                    if (hostAddress.StartsWith(thirdPartyHost, System.StringComparison.OrdinalIgnoreCase))
                    {
                        // Third-party hosts are accepted only with a clean chain.
                        return sslPolicyErrors == SslPolicyErrors.None;
                    }
                }
            }

            // Covers non-HttpWebRequest senders and hosts on neither list.
            if (sslPolicyErrors == SslPolicyErrors.None)
            {
                return true;
            }

            return false;
        }
    }
}
