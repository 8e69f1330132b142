/*
 * Builds the download-all-records test for one entity set. When the config enables it, it adds a
 * single test whose URL is the entity set URL after the config mappings. ODataTest.Execute routes
 * this test name to HTTPHelpers.DownloadAllFeeds instead of a single GET, so the whole feed is
 * read.
 */
using System.Collections.Generic;
using ODataRegression.Framework.Core.TestOM;
using ODataRegression.Framework.Core.Shared;
using ODataRegression.Framework.Core.MetaDataOM;
using ODataRegression.Framework.Core.Factories;

namespace ODataRegression.Framework.Core.Factories
{
    public class ODataDownloadAllRecordsTestFactory : ODataTestFactoryBase
    {
        public override List<ODataTest> CreateTestList()
        {
            EntityBaseURL = entitySet.URL;

            QueryURLBase = EntityBaseURL;

            testName = ODataTestNames.DownloadAllRecords;

            testTitle = "Verify that all records can be downloaded without any error.";

            if (IsActiveTest)
            {
                FinalQueryURL = QueryURLBase;

                FinalQueryURL = URLMappers.ApplyConfigMappingActions(FinalQueryURL);

                base.CreateTestList();
            }


            return testList;
        }

        public ODataDownloadAllRecordsTestFactory(string serviceRoot, string ServiceName, ODataEntitySet entityset)
            : base(serviceRoot, ServiceName, entityset)
        {
        }
    }
}
