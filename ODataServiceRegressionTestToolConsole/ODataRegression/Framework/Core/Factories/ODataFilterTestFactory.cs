/*
 * Builds $filter tests for one entity set, one per entity property in metadata order. Each test
 * asks for one row where that property is not null, and the count is capped by the configured
 * MaxTestGenerationCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ODataRegression.Framework.Core.TestOM;
using ODataRegression.Framework.Core.Shared;
using ODataRegression.Framework.Core.MetaDataOM;

namespace ODataRegression.Framework.Core.Factories
{
    public class ODataFilterTestFactory : ODataTestFactoryBase
    {
        public override List<ODataTest> CreateTestList()
        {

            EntityBaseURL = entitySet.URL;

            QueryURLBase = EntityBaseURL;

            testName = ODataTestNames.Filter;

            testTitle = "Verify that $filter is working for selected entity";

            Dictionary<string, string> testedFilters = new Dictionary<string, string>();

            if (IsActiveTest)
            {
                // Mappings run once on the base URL before any filter is appended, so a mapping
                // can introduce a $filter that the loop then extends.
                QueryURLBase = URLMappers.ApplyConfigMappingActions(QueryURLBase);

                maxTestGenerationCount = GetMaxTestGenerationCount();



                string filterOption;

                foreach (ODataEntityProperty item in entitySet.Entity.Properties)
                {
                    if (QueryURLBase.Contains("$filter"))
                    {
                        // An existing filter is extended with "and". For "Items?$filter=A eq
                        // 1&$top=5" and property B, filterOption is "$filter=A eq 1", and the URL
                        // becomes "Items?$filter=A eq 1 and B ne null &$top=5&$top=1".
                        filterOption = QueryURLBase.Substring(QueryURLBase.IndexOf("$filter"));

                        filterOption = filterOption.Split(new char[] { '&' })[0];

                        FinalQueryURL = QueryURLBase.Replace(filterOption, filterOption + " and " + item.Name + " ne null ") + "&$top=1";
                    }
                    else
                    {
                        FinalQueryURL = QueryURLBase + "?$filter=" + item.Name + " ne null &$top=1";
                    }

                    base.CreateTestList();

                    generatedTestCount++;

                    // The count is checked after the test is added, so a limit of N yields N tests
                    // and a limit of 0 still yields one.
                    if (generatedTestCount >= maxTestGenerationCount)
                    {
                        break;
                    }

                }
            }


            return testList;

        }
        public ODataFilterTestFactory(string serviceRoot, string ServiceName, ODataEntitySet entityset)
            : base(serviceRoot, ServiceName, entityset)
        {
        }
    }
}
