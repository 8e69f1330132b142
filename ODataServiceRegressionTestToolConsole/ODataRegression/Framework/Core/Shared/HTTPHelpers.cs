/*
 * Sends HTTP GET requests and full feed downloads to OData URLs and records their timing and
 * outcome. DownloadAllFeeds passes the URL and a client certificate to
 * ODataFeedDownLoadTool.ODataReader, which writes every page to a new text file. Both ExecuteGet
 * overloads send one HttpWebRequest with default credentials and client certificates. The two
 * methods that return ODataTestResult read the TraceOnly setting, return a SKIPPED result with no
 * network call when it applies, and log a closing line with the thread ID. The overload that
 * returns a string does none of this and hands back the raw body.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using ODataRegression.Framework.Core.Factories;
using ODataTestFrameworkCore.shared;

namespace ODataRegression.Framework.Core.Shared
{
    internal class HTTPHelpers
    {
        /// <summary>
        /// On success or on a reported error, OriginalResponceString holds the row count, page
        /// count and file name. It stays empty when the run is skipped or the reader throws.
        /// </summary>
        public static ODataTestResult DownloadAllFeeds(string url)
        {
            X509Certificate cert = null;
            ODataTestResult tr = null;
            var Status = string.Empty;
            var EndTime = DateTime.Now;
            var StartTime = DateTime.Now;
           
            // The certificate is looked up by the configured UserName before TraceOnly is checked,
            // so the lookup also happens in trace-only runs.
            cert = CertificateHelper.GetClientCertificate(TestConfigReader.TestEngineSettings[TestEngineSettingsTypes.UserName]);
            // Text other than true or false (in any case) throws FormatException, and since this
            // line is outside the try block, the caller receives it.
            var TraceOnly = Convert.ToBoolean(TestConfigReader.TestEngineSettings[TestEngineSettingsTypes.TraceOnly]);
            
            var ResponceText = string.Empty;
            
            Status = "SKIPPED";

            if (!TraceOnly)
            {

                try
                {
                    ODataFeedDownLoadTool.ODataReader feedReader = null;
                    System.Exception lEx;
                    // A GUID-based relative name gives each download its own file in the working
                    // directory, so concurrent downloads do not collide.
                    var fileName =  Guid.NewGuid().ToString() + ".txt";
                    feedReader = new ODataFeedDownLoadTool.ODataReader(url, cert );
                    // SaveAsText returns an exception instead of throwing it, and a null return is
                    // mapped to OK below.
                    lEx=feedReader.SaveAsText(fileName, '|');
                    // Timing comes from the reader, so the result covers the download itself
                    // rather than the setup.
                    StartTime = feedReader.StartTime;
                    EndTime = feedReader.EndTime;
                    Status = lEx == null ? "OK" : "ERROR";
                    tr = new ODataTestResult(StartTime,EndTime,Status, lEx);
                    ResponceText = string.Format("Download completed , RowCount={0} ,PageCount={1} LogFileName={2}" , 
                        feedReader.TotalDataRows,
                        feedReader.TotalPages, 
                        fileName);
            
                }
                catch (Exception ex)
                {
                    ConsoleLogger.LogException(ex);
                    Status = "ERROR";
                    // StartTime and EndTime still hold the two DateTime.Now values taken on entry,
                    // so the recorded duration is about zero.
                    tr = new ODataTestResult(StartTime, EndTime, Status, ex);
            
                }
            }
            else
            {
                Status = "SKIPPED";
                tr = new ODataTestResult(StartTime, EndTime, Status, null);
            }
            
            var message = string.Format("Execution Finished on ThreadID={0} Status={1} URL={2}",
                                        Thread.CurrentThread.ManagedThreadId, Status, url);
            ConsoleLogger.LogMessage(message);
            // Every branch above assigns tr, so it is non-null here.
            tr.OriginalResponceString = ResponceText;
            return tr;
        }

        /// <summary>
        /// Unlike the string overload, failures are caught and returned as an ERROR result that
        /// carries the exception.
        /// </summary>
        public static ODataTestResult ExecuteGet(string url, bool isTestExecuteRequest=true)
        {
            X509Certificate cert = null;
            ODataTestResult tr=null;
            HttpWebResponse responce = null;
            var Status = string.Empty;
            var EndTime = DateTime.Now;
            var StartTime = DateTime.Now;
            var webrequest = (HttpWebRequest)WebRequest.Create(url);
            // The setting is in milliseconds, so "30000" allows 30 seconds, and non-numeric text
            // throws before any request is sent.
            webrequest.Timeout = Convert.ToInt32(TestConfigReader.TestEngineSettings[TestEngineSettingsTypes.TestTimeOut]);
            webrequest.UseDefaultCredentials = true;
            webrequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 8.0)";
            cert = CertificateHelper.GetClientCertificate(TestConfigReader.TestEngineSettings[TestEngineSettingsTypes.UserName]);
            // A certificate found for the user is attached alone; otherwise every certificate
            // GetClientCertificates returns is attached.
            if (cert != null) webrequest.ClientCertificates.Add(cert); else
            {
                foreach (X509Certificate c in CertificateHelper.GetClientCertificates())
                {
                    webrequest.ClientCertificates.Add(c);
                }
            }
            var TraceOnly = Convert.ToBoolean(TestConfigReader.TestEngineSettings[TestEngineSettingsTypes.TraceOnly]);
            Status = "SKIPPED";
            // Passing isTestExecuteRequest as false forces a real request even when TraceOnly is
            // true.
            if (!TraceOnly || !isTestExecuteRequest)
            {
                try
                {
                    // StartTime is taken again just before sending, so the duration excludes
                    // request setup and certificate lookup.
                    StartTime = DateTime.Now;
                    responce = (HttpWebResponse)webrequest.GetResponse();
                    EndTime = DateTime.Now;
                    // Status is the enum name, for example OK for 200. A 404 never reaches this
                    // line, because GetResponse throws WebException and the status is recorded as
                    // ERROR.
                    Status = responce.StatusCode.ToString();
                    // The open response is handed to the result and is not closed in this method.
                    tr = new ODataTestResult(StartTime, EndTime, Status, null, responce);
                }
                catch (Exception ex)
                {
                    EndTime= DateTime.Now;
                    ConsoleLogger.LogException(ex);
                    Status = "ERROR";
                    tr = new ODataTestResult(StartTime, EndTime, Status, ex, responce);
                }
            }else
            {
                Status = "SKIPPED";
                tr = new ODataTestResult(StartTime,EndTime,Status,null);
            }
            var message = string.Format("Execution Finished on ThreadID={0} Status={1} URL={2}",
                                        Thread.CurrentThread.ManagedThreadId, Status, url);
            ConsoleLogger.LogMessage(message);
            return tr;
        }

        /// <summary>
        /// Returns the full body as a string with a fixed timeout of 240000 ms (four minutes).
        /// There is no TraceOnly check and no try block, so timeouts and error statuses reach the
        /// caller as WebException.
        /// </summary>
        public static string ExecuteGet(string url)
        {
            string content = null;
            HttpWebResponse responce = null;
            HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(url);
            webrequest.Timeout = 240000;
            webrequest.UseDefaultCredentials = true;
            webrequest.UserAgent = "Mozilla/4.0 (compatible; MSIE 8.0)";
            foreach (X509Certificate c in CertificateHelper.GetClientCertificates())
            {
                webrequest.ClientCertificates.Add(c);
           
            }
            responce = (HttpWebResponse)webrequest.GetResponse();
            // Disposing the reader closes the response stream before Close releases the response.
            using (StreamReader rdr = new StreamReader(responce.GetResponseStream()))
            {
                content = rdr.ReadToEnd();
            }
            responce.Close();
            return content;
        }
    }
}
