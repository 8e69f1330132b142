/*
 * Describes one OData service, loaded entirely in the constructor. The constructor makes the root
 * URL end in a slash, fetches and keeps the $metadata document, then fetches the service document
 * and builds one ODataEntitySet per app:collection in its first workspace. If either request
 * fails, the constructor throws the exception that HTTPHelpers.ExecuteGet returned, so a
 * constructed instance always holds both its metadata and its entity set list. Each entity set
 * receives the service's business name, its absolute and relative URL, and the whole metadata
 * element.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml;
using System.Xml.Linq;

using System.IO;

using ODataRegression.Framework.Core.Shared;
using ODataRegression.Framework.Core.TestOM;
using ODataTestFrameworkCore.shared;


namespace ODataRegression.Framework.Core.MetaDataOM
{
    public class ODataService
    {
        private string serviceURI;

        private List<ODataEntitySet> entitySetCollection = null;

        private XElement serviceMetadata;

        private ODataServiceInformation serviceInfo;


        public List<ODataEntitySet> EntitySetCollection
        {
            get
            {
                return entitySetCollection;
            }

        }

        public string ServiceURI
        {
            get
            {
                return this.serviceURI;
            }
        }

        XElement ServiceMetadata
        {
            get
            {
                return serviceMetadata;
            }
        }

        private string GetServiceUrl(string serviceRoot)
        {
            string serviceUrl = serviceRoot;
            if (!serviceUrl.EndsWith("/"))
            {
                serviceUrl = serviceUrl + "/";
            }
            return serviceUrl;
        }

        /// <summary>
        /// Initilizes the class by loading the service metadata and
        /// generating all entity sets of the service
        /// </summary>
        /// <param name="serviceInfo"></param>
        public ODataService(ODataServiceInformation serviceInfo)
        {

            serviceURI = serviceInfo.ServiceURI;

            this.serviceInfo = serviceInfo;

            serviceURI = GetServiceUrl(serviceURI);



            string serviceMetadataURI = serviceURI + "$metadata";

            if (serviceURI.ToUpper().EndsWith(".SVC"))
            {
                serviceMetadataURI = serviceURI + "/$metadata";
            }

            ODataTestResult testResult = HTTPHelpers.ExecuteGet(serviceMetadataURI, false);

            if (testResult.exception == null)
            {
                // Both usings dispose the reader and the response once the metadata is parsed.
                using (testResult.webResp)
                using (XmlReader reader = System.Xml.XmlReader.Create(testResult.webResp.GetResponseStream()))
                {
                    serviceMetadata = XElement.Load(reader);
                }

                // The service document is requested at the slash-ended root URL.
                testResult = HTTPHelpers.ExecuteGet(serviceURI, false);

                if (testResult.exception == null)
                {

                    using (testResult.webResp)
                    using (XmlReader reader = System.Xml.XmlReader.Create(testResult.webResp.GetResponseStream()))
                    {
                        entitySetCollection = GetEntityCollection(reader);
                    }
                }
                else
                {
                    throw testResult.exception;
                }
            }
            else
            {
                throw testResult.exception;
            }


        }

        /// <summary>
        /// Returns a collection of all entity in atom service
        /// Assumption :==
        ///  All Entities are first descandents of "app:workspace" element.
        ///  Each Entity is an "app:collection" element with an href attribute
        ///     holding the relative URL of the entity
        /// </summary>
        /// <returns></returns>
        private List<ODataEntitySet> GetEntityCollection(XmlReader xrResponseServiceRoot)
        {

            List<ODataEntitySet> entitySetCollection = new List<ODataEntitySet>();


            XElement rootServiceDocument = XElement.Load(xrResponseServiceRoot);


            // First() throws InvalidOperationException when the document has no workspace. Only
            // the first workspace is read.
            XElement appWorkSpace = rootServiceDocument.Elements(ODataNameSpaces.AppNamespace + ODataElementTypes.workspace.ToString()).First();

            string collectionURL = string.Empty;

            string absoluteURL;

            foreach (XElement collection in appWorkSpace.Elements(ODataNameSpaces.AppNamespace + ODataElementTypes.collection.ToString()))
            {
                if (collection.Name.LocalName == ODataElementTypes.collection.ToString())
                {
                    // A collection without an href attribute causes a NullReferenceException here,
                    // which ends the constructor.
                    collectionURL = collection.Attribute(ODataAttributeTypes.href.ToString()).Value;

                    absoluteURL = serviceURI + collectionURL;

                    // serviceMetadata must already be loaded at this point, which is why the
                    // constructor fetches $metadata before the service document.
                    entitySetCollection.Add(new ODataEntitySet(this.serviceInfo.ServiceBusinessName, absoluteURL, collectionURL, serviceMetadata));

                }
            }



            return entitySetCollection;
        }


    }
}
