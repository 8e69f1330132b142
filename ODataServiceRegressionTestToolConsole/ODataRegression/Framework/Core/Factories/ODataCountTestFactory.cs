/*
 * Builds the $count test for one entity set. When the config enables Count, it adds a single test
 * whose URL is the entity set URL with "/$count" appended and then passed through the config URL
 * mappings. CreateTestList sets testName before it reads IsActiveTest, because that property looks
 * the current testName up in the config.
 */
using System.Collections.Generic;

using ODataRegression.Framework.Core.Shared;
using ODataRegression.Framework.Core.TestOM;
using ODataRegression.Framework.Core.MetaDataOM;


namespace ODataRegression.Framework.Core.Factories
{
    public class ODataCountTestFactory : ODataTestFactoryBase
    {
        public override List<ODataTest> CreateTestList()
        {
            EntityBaseURL = entitySet.URL;

            FinalQueryURL = EntityBaseURL + "/$count";

            testName = ODataTestNames.Count;

            testTitle = "Verify the $Count is working for selected collection";


            if (IsActiveTest)
            {
                FinalQueryURL = URLMappers.ApplyConfigMappingActions(FinalQueryURL);
                base.CreateTestList();
            }

            return testList;

        }

        public ODataCountTestFactory(string serviceRoot, string ServiceBusinessName, ODataEntitySet entityset) 
            : base(serviceRoot, ServiceBusinessName, entityset)
        {
            entitySet = entityset;
            ServiceName = ServiceBusinessName;
            this.serviceRoot = serviceRoot;
            verificationToken = null;
        }

    }
}
