/*
 * Builds $orderby tests for one entity set. It adds one test per property whose Edm type is
 * neither Edm.Binary nor Edm.String, up to MaxTestGenerationCount, plus one test that sorts by a
 * list of properties when the entity supplies a list with more than one name. The constructor sets
 * the name, the title and a base URL ending in "?$orderby=", so each property name is appended
 * directly.
 */
using System;
using System.Collections.Generic;
using ODataRegression.Framework.Core.TestOM;
using ODataRegression.Framework.Core.Shared;
using ODataRegression.Framework.Core.MetaDataOM;



namespace ODataRegression.Framework.Core.Factories
{
    public class ODataOrderByTestFactory : ODataTestFactoryBase
    {
        public override List<ODataTest> CreateTestList()
        {
            if (IsActiveTest)
            {

                maxTestGenerationCount = GetMaxTestGenerationCount();

                foreach (ODataEntityProperty item in entitySet.Entity.Properties)
                {
                    // For property Price this gives "Items?$orderby=Price&$top=1". The URL is
                    // built and mapped even for types that are skipped below.
                    FinalQueryURL = QueryURLBase + item.Name + "&$top=1";

                    FinalQueryURL = URLMappers.ApplyConfigMappingActions(FinalQueryURL);

                    if (item.Type != "Edm.Binary" && item.Type != "Edm.String")
                    {
                        base.CreateTestList();
                        // Only added tests count toward the limit, so skipped string and binary
                        // properties do not use it up.
                        generatedTestCount++;

                        if (generatedTestCount >= maxTestGenerationCount)
                        {
                            break;
                        }
                    }

                }

                //Special handeling of sort URLor pair of properties

                string sortByReference = entitySet.Entity.GetSupportedPropertyList(testName);

                // A list such as "Name,Price" splits into two parts and adds one test. A single
                // name adds nothing here. This test is added even after the per-property limit was
                // reached.
                if (sortByReference != null && sortByReference.Split(new char[] { ',' }).Length > 1)
                {
                    FinalQueryURL = QueryURLBase + sortByReference + "&$top=1";

                    FinalQueryURL = URLMappers.ApplyConfigMappingActions(FinalQueryURL);

                    base.CreateTestList();
                }
            }

            return testList;
        }

        public ODataOrderByTestFactory(string serviceRoot, string ServiceName, ODataEntitySet entityset)
            : base(serviceRoot, ServiceName, entityset)
            {
                // This reads the entitySet field that the base constructor has just assigned, so
                // it depends on the base running first.
                EntityBaseURL = entitySet.URL;

                QueryURLBase = EntityBaseURL + "?$orderby=";


                testName = ODataTestNames.OrderBy;

                testTitle = "Verify that $orderby is working for selected entity";
            }
    }
}
