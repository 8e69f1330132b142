using System;
using System.Linq;
using System.Xml;

namespace ODataTestFrameworkCore.shared
{
    /// <summary>
    /// One service of the config's ServiceRoot, with the filter that picks the collections to test
    /// </summary>
    public class ODataServiceInformation
    {
        public string ServiceURI;

        public string ServiceBusinessName;

        private EntityFilterCondition entityFilterCondition;

        private string[] entityFilter;

        /// <summary>
        /// creates an instance from a service element, e.g.
        /// &lt;Service Name="Northwind" URI="http://localhost:8080/Northwind.svc/" EntityFilterCondition="Exclude" EntityFilter="" /&gt;
        /// </summary>
        /// <param name="serviceNode">service element of the config</param>
        public ODataServiceInformation(XmlNode serviceNode)
        {
            ServiceBusinessName = serviceNode.Attributes["Name"].Value;
            ServiceURI = serviceNode.Attributes["URI"].Value;

            XmlAttribute condition = serviceNode.Attributes["EntityFilterCondition"];
            entityFilterCondition = condition == null ? EntityFilterCondition.Exclude
                : (EntityFilterCondition)Enum.Parse(typeof(EntityFilterCondition), condition.Value);

            XmlAttribute filter = serviceNode.Attributes["EntityFilter"];
            entityFilter = (filter == null ? string.Empty : filter.Value)
                .Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(name => name.Trim()).ToArray();
        }

        /// <summary>
        /// Include lets only the listed collections through, Exclude all but the listed ones
        /// </summary>
        /// <param name="collectionName">name of the entity collection</param>
        /// <returns>true when the collection is to be tested</returns>
        public bool IncludeEntityCollectionInTest(string collectionName)
        {
            bool listed = entityFilter.Contains(collectionName);
            return entityFilterCondition == EntityFilterCondition.Include ? listed : !listed;
        }
    }
}
