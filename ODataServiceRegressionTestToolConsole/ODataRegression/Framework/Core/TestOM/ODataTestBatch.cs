/*
 * Builds the test list for one OData service: the constructor loads the service model, then
 * creates tests for each entity set the service information includes by instantiating every test
 * factory found in the running assembly.
 */
using System;
using System.Collections.Generic;



using System.Reflection;

using ODataRegression.Framework.Core.Factories;
using ODataRegression.Framework.Core.MetaDataOM;



namespace ODataRegression.Framework.Core.TestOM
{
    public sealed class ODataTestBatch
    {
        public List<ODataTest> TestList;

        private ODataService service;

        private ODataTestFrameworkCore.shared.ODataServiceInformation serviceInfo;



        public ODataTestBatch(ODataTestFrameworkCore.shared.ODataServiceInformation serviceInfo)
        {
            this.serviceInfo = serviceInfo;

            TestList = new List<ODataTest>();

            service = new ODataService(serviceInfo);

            CreateTest();
        }

        private void CreateTest()
        {

            foreach (ODataEntitySet entitySet in service.EntitySetCollection)
            {

                if (serviceInfo.IncludeEntityCollectionInTest(entitySet.CollectionName))
                {

                    Assembly asm = Assembly.GetExecutingAssembly();

                    foreach (Type type in asm.GetTypes())
                    {

                        // Only direct subclasses of ODataTestFactoryBase match, so a class
                        // deriving from one of them is skipped; each match needs a public
                        // constructor taking the service URI, business name and entity set in that
                        // order.
                        if (type.BaseType == typeof(ODataTestFactoryBase))
                        {

                            object[] arguments = new object[] { serviceInfo.ServiceURI, serviceInfo.ServiceBusinessName, entitySet };

                            IODataTestFactory modelFactory = (IODataTestFactory)Activator.CreateInstance(type, arguments);

                            TestList.AddRange(modelFactory.CreateTestList());

                        }
                    }
                }
            }
        }

    }
}
