/*
 * Downloads every entry of an Atom feed, page by page along each page's next link, and writes the
 * entries' properties as delimited text: a line of property names, then one line per entry.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace ODataFeedDownLoadTool
{
    /// <summary>
    /// Downloads a paged Atom feed and reports timing and counts through its public fields, which
    /// SaveAsText updates as it runs.
    /// </summary>
    public class ODataReader
    {
        private string url;

        private X509Certificate cert;

        public DateTime StartTime;

        public DateTime EndTime;

        /// <summary>
        /// Counts entries written; it is never reset, so repeated SaveAsText calls on one instance
        /// keep adding to it.
        /// </summary>
        public long TotalDataRows;

        public long TotalPages;

        public ODataReader(string url, X509Certificate cert)
        {
            this.url = url;
            this.cert = cert;
        }

        /// <summary>
        /// Saves all entries of the feed as delimited text
        /// </summary>
        /// <param name="fileName">text file to write</param>
        /// <param name="delimiter">delimiter between values</param>
        /// <returns>Returns the exception that stopped the download, or null</returns>
        public Exception SaveAsText(string fileName, char delimiter)
        {
            Exception error = null;
            // StartTime and EndTime are set whether or not the download fails.
            StartTime = DateTime.Now;
            try
            {
                using (StreamWriter writer = new StreamWriter(fileName))
                {
                    string pageUrl = url;
                    // The loop ends when a page has no next link; a page load that throws ends it
                    // through the catch below.
                    while (pageUrl != null)
                    {
                        XmlDocument page = LoadPage(pageUrl);
                        DSNameSpaces ns = new DSNameSpaces(page);
                        // Counted once the page has loaded and parsed, before any of its entries
                        // are written.
                        TotalPages++;

                        foreach (XmlNode entry in page.SelectNodes("//" + ns.Atom + ":entry", ns.NSManager))
                        {
                            XmlNode properties = entry.SelectSingleNode(".//" + ns.Meta + ":properties", ns.NSManager);
                            var values = properties.ChildNodes.Cast<XmlNode>();
                            // The header is written only while TotalDataRows is zero, so its
                            // column names come from the first entry's property elements.
                            if (TotalDataRows == 0)
                            {
                                writer.WriteLine(string.Join(delimiter.ToString(), values.Select(value => value.LocalName)));
                            }
                            writer.WriteLine(string.Join(delimiter.ToString(), values.Select(value => value.InnerText)));
                            TotalDataRows++;
                        }

                        XmlNode next = page.SelectSingleNode("/" + ns.Atom + ":feed/" + ns.Atom + ":link[@rel='next']/@href", ns.NSManager);
                        pageUrl = next == null ? null : new Uri(new Uri(pageUrl), next.Value).AbsoluteUri;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is returned, not thrown; lines written before it stay in the file
                // because the writer is disposed first.
                error = ex;
            }
            EndTime = DateTime.Now;
            return error;
        }

        private XmlDocument LoadPage(string pageUrl)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(pageUrl);
            // The request authenticates as the current user, and the client certificate is
            // attached only when one was given.
            request.UseDefaultCredentials = true;
            if (cert != null)
            {
                request.ClientCertificates.Add(cert);
            }

            XmlDocument page = new XmlDocument();
            // GetResponse throws a WebException for an error status, which SaveAsText then
            // returns.
            using (WebResponse response = request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            {
                page.Load(stream);
            }
            return page;
        }
    }
}
