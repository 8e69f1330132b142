/*
 * Internal two-value switch for including or excluding entities.
 */
namespace ODataTestFrameworkCore.shared
{
    internal enum EntityFilterCondition
    {
        Include,
        Exclude
    }
}
