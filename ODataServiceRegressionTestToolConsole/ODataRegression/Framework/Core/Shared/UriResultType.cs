/*
 * Has the same six members, in the same order, as ODATAResponceType.
 */
namespace ODataRegression.Framework.Core.Shared
{
    public enum UriResultType { Metadata, Feed, Entry, Property, PropertyValue, None };
}
