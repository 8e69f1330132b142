using System.Xml.Linq;

namespace ODataRegression.Framework.Core.MetaDataOM
{
    /// <summary>
    /// A property of an OData entity, read from its Property element in the service metadata
    /// </summary>
    public class ODataEntityProperty
    {
        /// <summary>
        /// Name of the property
        /// </summary>
        public string Name;

        /// <summary>
        /// Edm type of the property, for example Edm.Int32
        /// </summary>
        public string Type;

        /// <summary>
        /// creates an instance of ODataEntityProperty
        /// </summary>
        /// <param name="propertyMetadata">Property element of the entity type</param>
        public ODataEntityProperty(XElement propertyMetadata)
        {
            Name = propertyMetadata.Attribute("Name").Value;
            Type = propertyMetadata.Attribute("Type").Value;
        }
    }
}
