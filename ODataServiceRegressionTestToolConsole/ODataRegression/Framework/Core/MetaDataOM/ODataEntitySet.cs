/*
 * Builds a description of one collection from the service metadata XML by doing two lookups in
 * order. The constructor first finds the EntitySet element whose attribute matches the collection
 * name and takes its short type name. It then finds the type element that carries that name and
 * wraps it in an ODataEntity. Both lookups reach nodes by position rather than by element name, so
 * the metadata must keep the expected child order.
 */
using System.Linq;
using System.Xml.Linq;
using ODataRegression.Framework.Core.Shared;

namespace ODataRegression.Framework.Core.MetaDataOM
{
    /// <summary>
    /// Defines properties and methods for the entoty set
    /// </summary>
    public class ODataEntitySet
    {
        /// <summary>
        /// Web URL to the entry 
        /// </summary>
        private string url;

        /// <summary>
        /// Name of the entity set
        /// </summary>
        private string collectionName;

        /// <summary>
        /// Name of the current entity
        /// </summary>
        private string entityName;

        /// <summary>
        /// Current ODataEntity for the set
        /// </summary>
        private ODataEntity entity;

        /// <summary>
        /// Service name
        /// </summary>
        public string serviceName;

        /// <summary>
        /// Web URL for the entityset
        /// </summary>
        public string URL
        {
            get { return url; }
        }

        /// <summary>
        /// Entity set name
        /// </summary>
        public string CollectionName
        {
            get { return collectionName; }
        }

        /// <summary>
        /// Current ODataEntity for the set
        /// </summary>
        public ODataEntity Entity
        {
            get { return entity; }
        }

        /// <summary>
        /// Creates an instance of ODataEntitySet
        /// </summary>
        /// <param name="ServiceName">Odata service name</param>
        /// <param name="url">Absolute URL to the entity set</param>
        /// <param name="collectionName">Name if the collection</param>
        /// <param name="serviceMetadata">XML meta data for the service</param>
        public ODataEntitySet(string ServiceName, string url, string collectionName, XElement serviceMetadata)
        {
            // The service name goes into the public serviceName field, which has no property
            // wrapper.
            serviceName = ServiceName;
            this.url = url;
            this.collectionName = collectionName;


            //reading XML meta data
            //reading ComplexType and EntityType node
            var typeSchema = serviceMetadata.Elements().First().Elements().First();
            // The first child of the root's first child is searched for type definitions. The
            // second child of that same element is searched for entity sets.
            var containerSchema = serviceMetadata.Elements().First().Elements().ToList()[1];

            //reading EntityContainer node
            var entityContainer = containerSchema.Elements().ToList()[0];

            //finding the entity set from the list of entitysets
            bool nodefoundflag = false;
            // An element matches only if its local name is EntitySet and any one of its attribute
            // values equals collectionName.
            foreach (var eSet in entityContainer.Elements())
            {
                foreach (var attribute in eSet.Attributes())
                {
                    if(eSet.Name.LocalName=="EntitySet" && attribute.Value==collectionName)
                    {
                        //entity set found
                        entityName = eSet.Attributes().ToList()[1].Value;
                        // The second attribute of the matched element is taken as the type name,
                        // and only the text after its last dot is kept; for example
                        // "Model.Customer" becomes "Customer".
                        entityName = entityName.Split('.')[entityName.Split('.').Length - 1];
                        nodefoundflag = true;
                        break;
                    }
                }
                // The break above leaves only the attribute loop, so this flag stops the outer
                // loop and the first matching entity set wins.
                if (nodefoundflag) break;
            }

            //setting up proper XML notes for entity and its metadata
            XElement entitynode = null;
            // The flag is reset so the second search starts fresh.
            nodefoundflag = false;

            foreach (var typeNode in typeSchema.Elements())
            {
                foreach (var attrib in typeNode.Attributes())
                {
                    // Any attribute value equal to entityName counts, not only a name attribute,
                    // and the first such element is used.
                    if (attrib.Value == entityName)
                    {
                        nodefoundflag = true;
                        entitynode = typeNode;
                        break;
                    }
                }
                if (nodefoundflag) break;
            }

            // When either search finds nothing, entityName or entitynode is still null here and is
            // passed on as it is.
            entity = new ODataEntity(entityName, CollectionName, entitynode);
        }

    }
}
