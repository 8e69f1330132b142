/*
 * Looks up client certificates in the current user's personal store, the store that X509Store
 * opens for a StoreLocation alone. GetClientCertificate caches its first successful match in the
 * static userCert. Later calls for the same username return it; a call for another username
 * searches the store again. GetClientCertificates opens the store again and returns its whole
 * collection on every call.
 */
using System.Security.Cryptography.X509Certificates;

namespace ODataRegression.Framework.Core.Shared
{
    /// <summary>
    /// class containing helper methods for certificate testing
    /// </summary>
    public class CertificateHelper
    {
        /// <summary>
        /// contains A509 certificate
        /// </summary>
        public static X509Certificate userCert = null;

        /// <summary>
        /// gets the certifcate for the user 
        /// </summary>
        /// <param name="username">username to get the certificate for</param>
        /// <returns>returns the A509 certificate</returns>
        public static X509Certificate GetClientCertificate(string username)
        {
            // While nothing has been found for this username, each call searches the store again.
            if (userCert == null || userCert.Subject != "CN=" + username)
            {
                userCert = null;
                X509Store store = new X509Store(StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadOnly);

                X509Certificate2Collection certCollection = store.Certificates;
                foreach (X509Certificate cert in certCollection)
                {
                    // Only an exact subject such as "CN=tester" matches, so a subject with more
                    // name parts does not. The loop does not break, so the last match wins.
                    if (cert.Subject == "CN=" + username)
                    {
                        userCert = cert;
                    }
                }
            }

            return userCert;
        }

        /// <summary>
        /// gets the all certificate colletion for the user 
        /// </summary>
        /// <returns>returns the A509 certificate colletion</returns>
        public static X509Certificate2Collection GetClientCertificates()
        {      
            X509Store store = new X509Store(StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            return store.Certificates;
        }
    }
}
