namespace ODataRegression.Framework.Core.TestOM
{
    /// <summary>
    /// Defines result of content verification.
    /// </summary>
    public enum ContentVerificationResult
    {
        PASSED,
        FAILED,
        UNKNOWN
    }
}
