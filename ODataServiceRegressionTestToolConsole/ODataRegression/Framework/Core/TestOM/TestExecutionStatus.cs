namespace ODataRegression.Framework.Core.TestOM
{
    /// <summary>
    /// Defines status of test execution.
    /// </summary>
    public enum TestExecutionStatus
    {
        Pending,
        InProgress,
        Completed,
        Canceled
    }
}
