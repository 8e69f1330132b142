namespace ODataRegression.Framework.Core.Shared
{
    /// <summary>
    /// Defines type of setting.
    /// </summary>
    public enum TestResultSettingsTypes
    {
        /// <summary>
        /// DestinationFolder to drop the result of the comparison between the two odata endpoints.
        /// </summary>
        LogFileDropLocation,
        
        EmailSubscriptionAliases
    }
}
