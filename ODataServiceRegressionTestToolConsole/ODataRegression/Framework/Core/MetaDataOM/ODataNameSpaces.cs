/*
 * Holds the XML namespaces for Atom, AtomPub, OData metadata, OData data and EDMX payloads; each
 * string converts implicitly to XNamespace, so AtomNamespace + "feed" yields a qualified element
 * name.
 */
using System.Xml.Linq;



namespace ODataRegression.Framework.Core.MetaDataOM
{
    class ODataNameSpaces
    {
        public static XNamespace AtomNamespace = "http://www.w3.org/2005/Atom";
        public static XNamespace AppNamespace = "http://www.w3.org/2007/app";
        public static XNamespace DefaultNamespace = "http://www.w3.org/2007/app";
        public static XNamespace ODataMetadataNamespace = "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata";
        public static XNamespace DataNamespace = "http://schemas.microsoft.com/ado/2007/08/dataservices";
        public static XNamespace EdmxNamespace = "http://schemas.microsoft.com/ado/2007/06/edmx";


    }
}
