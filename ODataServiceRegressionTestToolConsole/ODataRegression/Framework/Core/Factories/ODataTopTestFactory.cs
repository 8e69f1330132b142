/*
 * Builds two $top tests for one entity set when the config enables Top: one for "?$top=1" and one
 * for "?$top=10" on the entity set URL. Each URL goes through the config URL mappings and is added
 * under the same name and title.
 */
using System.Collections.Generic;
using ODataRegression.Framework.Core.TestOM;
using ODataRegression.Framework.Core.Shared;
using ODataRegression.Framework.Core.MetaDataOM;
using ODataRegression.Framework.Core.Factories;

namespace ODataRegression.Framework.Core.Factories
{
    public class ODataTopTestFactory : ODataTestFactoryBase
    {
        public override List<ODataTest> CreateTestList()
        {

            EntityBaseURL = entitySet.URL;

            QueryURLBase = EntityBaseURL;


            testName = ODataTestNames.Top;

            testTitle = "Verify that $top is working for selected entity";


            if (IsActiveTest)
            {

                FinalQueryURL = QueryURLBase + "?$top=1";

                FinalQueryURL = URLMappers.ApplyConfigMappingActions(FinalQueryURL);

                base.CreateTestList();

                // QueryURLBase was never mapped, so the second URL starts again from the raw
                // entity set URL rather than from the first mapped URL.
                FinalQueryURL = QueryURLBase + "?$top=10";

                FinalQueryURL = URLMappers.ApplyConfigMappingActions(FinalQueryURL);

                base.CreateTestList();
            }

            return testList;

        }
        public ODataTopTestFactory(string serviceRoot, string ServiceName, ODataEntitySet entityset)
            : base(serviceRoot, ServiceName, entityset)
        {
        }
    }

}
