/*
 * Internal enumeration with a single member, href, naming an attribute.
 */
namespace ODataRegression.Framework.Core.MetaDataOM
{
    internal enum ODataAttributeTypes
    {
        href
    }
}
