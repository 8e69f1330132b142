/*
 * Keys into TestConfigReader.TestEngineSettings. HTTPHelpers reads TestTimeOut, TraceOnly and
 * UserName through these members.
 */
namespace ODataRegression.Framework.Core.Shared
{
    /// <summary>
    /// Defines type of setting.
    /// </summary>
    public enum TestEngineSettingsTypes
    {

        TestTimeOut,
        TestBatchTimeOut,
        LogFileName,
        TraceOnly,
        UserName,
        Password,
        Domain,
        CertificateFile,
        MaxExecutionThreads,
        MinExecutionThreads,
        OutputRefreshInterval,
        UrlMapperClassName
    }
}
