/*
 * Internal enumeration naming three element kinds: service, workspace and collection.
 */
namespace ODataRegression.Framework.Core.MetaDataOM
{
    internal enum ODataElementTypes
    {
        service,
        workspace,
        collection
    }
}
