/*
 * Builds an in-memory view of one entity type from its metadata element. The constructor walks the
 * element's direct children once. It records the value of each Key child's first attribute in a
 * lookup, wraps each Property child in an ODataEntityProperty, and ignores every other child. The
 * comma-joined name lists are then derived from that property list in document order. PropertyList
 * builds its string on first read and reuses it, while GetSupportedPropertyList rebuilds on every
 * call after dropping the types the given test excludes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ODataRegression.Framework.Core.Shared;
using System.Xml.Linq;

namespace ODataRegression.Framework.Core.MetaDataOM
{
    /// <summary>
    /// The OData entity
    /// </summary>
    public class ODataEntity
    {
        /// <summary>
        /// The name of the entity
        /// </summary>
        private string name;
        public string Name { get { return name; } }

        /// <summary>
        /// The entity collection that this entity uses
        /// </summary>
        public string EntityCollectionName;

        private XElement entityMetadata;
        public XElement EntityMetadata { get { return entityMetadata; } }
        /// <summary>
        /// Each key name maps to itself, so this works as a set; a repeated key name makes
        /// Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, string> keyBag;
        public Dictionary<string, string> KeyBag { get { return keyBag; } }
        private List<ODataEntityProperty> properties;
        public List<ODataEntityProperty> Properties { get { return properties; } }
        

        /// <summary>
        /// Construct a property string in the form of propName1,propName2,propName3...
        /// </summary>
        private string propertyList = null;
        public string PropertyList
        {
            get
            {
                // Null or empty means rebuild; with no properties the field stays null, so every
                // read rescans and returns null.
                if (string.IsNullOrEmpty(propertyList))
                {
                    foreach (ODataEntityProperty property in this.Properties)
                    {
                        // The first name starts the string with no leading comma and later ones
                        // append ",Name", so properties Id and Title give "Id,Title".
                        if (string.IsNullOrEmpty(propertyList))
                        {
                            propertyList = property.Name;
                        }
                        else
                        {
                            propertyList += ("," + property.Name);
                        }
                    }
                }

                return propertyList;
            }
        }

        /// <summary>
        /// Construct a property string (in the form of propName1,propName2,propName3...) that is specific to the test name
        /// </summary>
        /// <param name="testName"></param>
        /// <returns></returns>
        public string GetSupportedPropertyList(ODataTestNames testName)
        {
            string supportedPropertyList = null;
            
            // test-specific checks to determine Edm type of data supported to include in the test cases
            List<string> unsupportedTypes = new List<string>();

            // Filter, and any test name not listed, adds no exclusions, so every property is kept.
            switch (testName)
            {
                case ODataTestNames.OrderBy:
                    // byte[] sorting doesn't work
                    unsupportedTypes.Add("Edm.Binary");

                    // sorting on Edm.String type doesn't work because url-encoded special characters, e.g., '+' would mess up filter semantics
                    unsupportedTypes.Add("Edm.String");
                    break;
                case ODataTestNames.Filter:
                    break;
            }

            foreach (ODataEntityProperty property in this.Properties)
            {               
                // Exact, case-sensitive string match on the type; with Id (Edm.Int32), Title
                // (Edm.String) and Photo (Edm.Binary), OrderBy yields "Id" and Filter yields
                // "Id,Title,Photo".
                if (!unsupportedTypes.Contains(property.Type))
                {
                    if (string.IsNullOrEmpty(supportedPropertyList))
                    {
                        supportedPropertyList = property.Name;
                    }
                    else
                    {
                        supportedPropertyList += ("," + property.Name);
                    }
                }
            }

            // Null when no property survives, for example OrderBy on an entity whose properties
            // are all strings or binaries.
            return supportedPropertyList;
        }

        public ODataEntity(string name, string entityCollectionName, XElement entityMetadata)
	    {
            this.name = name;
            this.EntityCollectionName = entityCollectionName;
            
            this.entityMetadata = entityMetadata;

            keyBag = new Dictionary<string, string>();
            properties = new List<ODataEntityProperty>();

            foreach (XElement item in this.entityMetadata.Elements())
            {
                // Matching on the local name means the element's namespace does not affect which
                // branch runs.
                switch (item.Name.LocalName)
                {
                    case "Key":
                        foreach (var key in item.Elements())
                        {
                            // Takes the first attribute's value whatever its name; a key child
                            // with no attributes makes the index throw.
                            string keyName = key.Attributes().ToList()[0].Value;
                            keyBag.Add(keyName, keyName);
                        }
                        break;
                    case "Property":
                        properties.Add(new ODataEntityProperty(item));
                        break;
                    default:
                        break;
                }
            }
	    }
    }
}
