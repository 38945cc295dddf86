// Stand-in for ModernHttpClient's NativeMessageHandler: HttpClientHandler with TLS public-key pins per host, a timeout and no caching.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace ModernHttpClient
{
    public class Pin
    {
        public string Hostname { get; set; }

        /// <summary>"sha256/" + base64 of the SHA-256 of the certificate's SubjectPublicKeyInfo.</summary>
        public string[] PublicKeys { get; set; }
    }

    public class TLSConfig
    {
        public List<Pin> Pins { get; set; }
    }

    public class NativeMessageHandler : HttpClientHandler
    {
        readonly TLSConfig tlsConfig;

        /// <summary>
        /// throwOnCaptiveNetwork is ignored in this stub. When a request is redirected to another
        /// host, as a captive portal does, the stub follows the redirect and returns that answer.
        /// ModernHttpClient, given true, throws a CaptiveNetworkException instead.
        /// </summary>
        public NativeMessageHandler(bool throwOnCaptiveNetwork, TLSConfig tlsConfig)
        {
            this.tlsConfig = tlsConfig;
            ServerCertificateCustomValidationCallback = ValidateServerCertificate;
        }

        public bool DisableCaching { get; set; }

        public TimeSpan Timeout { get; set; } = System.Threading.Timeout.InfiniteTimeSpan;

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (DisableCaching)
            {
                request.Headers.CacheControl = new CacheControlHeaderValue { NoCache = true, NoStore = true };
                request.Headers.Pragma.ParseAdd("no-cache");
            }

            using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                timeout.CancelAfter(Timeout);
                try
                {
                    return await base.SendAsync(request, timeout.Token).ConfigureAwait(false);
                }
                catch (HttpRequestException ex) when (PinsFor(request.RequestUri.Host) != null && HasAuthenticationFailure(ex))
                {
                    // The pinned host's certificate was refused: reported as a trust failure.
                    throw new HttpRequestException(ex.Message, new WebException(ex.Message, ex, WebExceptionStatus.TrustFailure, null));
                }
            }
        }

        string[] PinsFor(string host) =>
            tlsConfig?.Pins?.FirstOrDefault(p => string.Equals(p.Hostname, host, StringComparison.OrdinalIgnoreCase))?.PublicKeys;

        static bool HasAuthenticationFailure(Exception ex)
        {
            for (var e = ex; e != null; e = e.InnerException)
                if (e is AuthenticationException)
                    return true;
            return false;
        }

        bool ValidateServerCertificate(HttpRequestMessage request, X509Certificate2 certificate, X509Chain chain, SslPolicyErrors errors)
        {
            if (errors != SslPolicyErrors.None)
                return false;

            var pins = PinsFor(request.RequestUri.Host);
            if (pins == null)
                return true;

            var certificates = chain?.ChainElements.Cast<X509ChainElement>().Select(e => e.Certificate).ToList() ?? new List<X509Certificate2>();
            certificates.Add(certificate);
            return certificates.Any(c => pins.Contains("sha256/" + PublicKeyHash(c)));
        }

        static string PublicKeyHash(X509Certificate2 certificate)
        {
            using (var sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(SubjectPublicKeyInfo(certificate.RawData)));
        }

        // Certificate ::= SEQUENCE { tbsCertificate SEQUENCE { [0] version?, serial, signature, issuer, validity, subject, subjectPublicKeyInfo, ... }, ... }
        static byte[] SubjectPublicKeyInfo(byte[] der)
        {
            int pos = 0;
            ReadHeader(der, ref pos, out _);            // Certificate
            ReadHeader(der, ref pos, out _);            // tbsCertificate
            if (der[pos] == 0xA0)
                Skip(der, ref pos);                     // version
            for (int i = 0; i < 5; i++)
                Skip(der, ref pos);                     // serial, signature, issuer, validity, subject
            int start = pos;
            Skip(der, ref pos);
            var spki = new byte[pos - start];
            Array.Copy(der, start, spki, 0, spki.Length);
            return spki;
        }

        static void ReadHeader(byte[] der, ref int pos, out int length)
        {
            pos++;                                      // tag
            length = der[pos++];
            if (length > 0x7F)
            {
                int count = length & 0x7F;
                length = 0;
                for (int i = 0; i < count; i++)
                    length = (length << 8) | der[pos++];
            }
        }

        static void Skip(byte[] der, ref int pos)
        {
            ReadHeader(der, ref pos, out int length);
            pos += length;
        }
    }
}
