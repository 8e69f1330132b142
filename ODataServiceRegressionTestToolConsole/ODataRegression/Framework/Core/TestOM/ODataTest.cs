using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using ODataRegression.Framework.Core.Shared;

namespace ODataRegression.Framework.Core.TestOM
{
    /// <summary>
    /// One generated test and the result of its last run
    /// </summary>
    public class ODataTest
    {
        /// <summary>
        /// length the response text is cut to for the result file
        /// </summary>
        private const int TrimmedResponceLength = 256;

        public ODataTestNames TestName;

        public string TestTitle;

        public string QueryURL;

        public string ServiceName;

        public string EntitySetName;

        public ODataTestResult TestResult;

        public ODataTest(ODataTestNames testName, string testTitle, string queryURL, string serviceName, string entitySetName)
        {
            TestName = testName;
            TestTitle = testTitle;
            QueryURL = queryURL;
            ServiceName = serviceName;
            EntitySetName = entitySetName;
        }

        /// <summary>
        /// Runs the test over HTTP
        /// </summary>
        /// <returns>Returns the result of this run</returns>
        public ODataTestResult Execute()
        {
            ODataTestResult result = TestName == ODataTestNames.DownloadAllRecords
                ? HTTPHelpers.DownloadAllFeeds(QueryURL)
                : HTTPHelpers.ExecuteGet(QueryURL, true);
            result.actualResultType = UriResultType.None;

            // DownloadAllFeeds gives no response and sets the response text itself
            if (result.webResp != null)
            {
                using (StreamReader reader = new StreamReader(result.webResp.GetResponseStream()))
                {
                    result.OriginalResponceString = reader.ReadToEnd();
                }
                result.webResp.Close();

                try
                {
                    result.actualResultType = PayloadAnalyzer.getResultType(XElement.Parse(result.OriginalResponceString));
                }
                catch (XmlException)
                {
                    // not an XML body, e.g. a $count answer
                }
            }

            // white space folded to single spaces, then cut to length
            string responce = Regex.Replace(result.OriginalResponceString ?? string.Empty, @"\s+", " ").Trim();
            result.TrimmedResponceString = responce.Length > TrimmedResponceLength ? responce.Substring(0, TrimmedResponceLength) : responce;
            result.testExecutionStatus = TestExecutionStatus.Completed;

            TestResult = result;
            return result;
        }
    }
}
