/*
 * Holds the outcome of running one test. The constructor fixes the timing, status code, exception
 * and HTTP response. The execution status, actual result type, content-type check result and the
 * original and trimmed response strings are public members left at their defaults for the caller
 * to fill in. The class has no behaviour of its own beyond storing these values.
 */
using System;
using System.Linq;
using System.Net;
using ODataRegression.Framework.Core.TestOM;

namespace ODataRegression.Framework.Core.Shared
{
    /// <summary>
    /// Contains result summary of test execution
    /// </summary>
    public class ODataTestResult
    {
        #region Public Properties

        /// <summary>
        /// holds the original string of the responce
        /// </summary>
        public string OriginalResponceString { get; set; }

        /// <summary>
        /// holds the trimmed string of the responce
        /// </summary>
        public string TrimmedResponceString { get; set; }
        #endregion

        #region Public members 
        /// <summary>
        /// test execution status
        /// </summary>
        public TestExecutionStatus testExecutionStatus;

        /// <summary>
        /// contains derived actual the ResultType of the test
        /// </summary>
        public UriResultType actualResultType;

        /// <summary>
        /// contains how expected content type verified with actual content-type
        /// </summary>
        public ContentVerificationResult ContentTypeVerificationStatus;

        /// <summary>
        /// http responce back from the server
        /// </summary>
        public HttpWebResponse webResp;

        /// <summary>
        /// start time of the test
        /// </summary>
        public DateTime StartTime;

        /// <summary>
        /// end time of the test
        /// </summary>
        public DateTime EndTime;

        /// <summary>
        /// http status code
        /// </summary>
        public string statusCode;

        /// <summary>
        /// http exception if any
        /// </summary>
        public Exception exception;
        #endregion

        #region ctor
        /// <summary>
        /// Creates an instance of ODataTestREsult
        /// </summary>
        /// <param name="startTime">start time of the test</param>
        /// <param name="endTime">end time of the test</param>
        /// <param name="statusCode">http status code</param>
        /// <param name="exception">exception if any</param>
        /// <param name="webResp">http responce</param>
        public ODataTestResult(DateTime startTime, DateTime endTime, string statusCode, Exception exception,HttpWebResponse webResp = null)
        {
            // The times differ from their field names by case, so no "this." is needed here.
            StartTime = startTime;
            EndTime = endTime;
            // Only the reference is stored; the response is neither read nor closed here.
            this.webResp = webResp;
            // This may be null when the request raised no exception.
            this.exception = exception;
            // The status code is kept as the caller's string and is not parsed.
            this.statusCode = statusCode;
        }
        #endregion
    }
}
