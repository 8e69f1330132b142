/*
 * Enumerates six OData response kinds, from Metadata to None.
 */
namespace ODataFeedDownLoadTool
{
    public enum ODATAResponceType { Metadata, Feed, Entry, Property, PropertyValue, None };
}
