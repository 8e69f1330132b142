/*
 * Names test kinds: endpoint and metadata checks, query options such as Filter and Top, and
 * DownloadAllRecords.
 */
namespace ODataRegression.Framework.Core.Shared
{
    public enum ODataTestNames
    {
        None,
        EndPointTest,
        Metadata,
         Count,
        Select,
        Skip,
        OrderBy,
        InlineCount,
        Top,
        Format,
        Filter,
        DownloadAllRecords
    }
}
