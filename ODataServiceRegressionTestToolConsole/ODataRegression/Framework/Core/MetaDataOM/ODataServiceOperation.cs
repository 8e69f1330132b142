/*
 * Internal class with no members, so it holds no state or behaviour.
 */
namespace ODataRegression.Framework.Core.MetaDataOM
{
    class ODataServiceOperation
    {
    }
}
