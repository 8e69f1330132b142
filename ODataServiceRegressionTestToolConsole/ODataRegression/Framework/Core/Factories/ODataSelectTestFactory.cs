/*
 * Generates $select tests for one collection. It first adds one test per property, each selecting
 * only that property with $top=1, and stops at the configured maximum. It then adds one test that
 * selects the whole property list. Each test is added by setting FinalQueryURL, passing it through
 * URLMappers, and calling the base CreateTestList. The base method adds to the inherited testList,
 * which is returned.
 */
using System.Collections.Generic;
using ODataRegression.Framework.Core.MetaDataOM;
using ODataRegression.Framework.Core.TestOM;
using ODataRegression.Framework.Core.Shared;

namespace ODataRegression.Framework.Core.Factories
{
    /// <summary>
   /// Creates tests for $select-$expend
    /// </summary>
    public class ODataSelectTestFactory : ODataTestFactoryBase
    {
        #region public Methods
        /// <summary>
        /// creates test for $select query and add to the list
        /// </summary>
        /// <returns>Returns list of ODataTest</returns>
        public override List<ODataTest> CreateTestList()
        {
            // The URL and names are set before the active check, so they are updated even when no
            // test is created.
            EntityBaseURL = entitySet.URL;
            QueryURLBase = EntityBaseURL + "?$select=";
            testName = Shared.ODataTestNames.Select;
            testTitle = "Verify that $select is working for selected entity";

            if (IsActiveTest)
            {
                    maxTestGenerationCount = GetMaxTestGenerationCount();
                    // create test for individual properties
                    foreach (ODataEntityProperty property in entitySet.Entity.Properties)
                    {
                            // For example, the URL ".../Orders" with the property "Id" gives
                            // ".../Orders?$select=Id&$top=1".
                            FinalQueryURL = QueryURLBase + property.Name+"&$top=1";
                            FinalQueryURL = ODataRegression.Framework.Core.Shared.URLMappers.ApplyConfigMappingActions(FinalQueryURL);
                            base.CreateTestList();
                            // The count is checked after a test is added, so a maximum of 0 still
                            // yields one single-property test when the entity has properties. For
                            // example, a maximum of 3 with 10 properties gives 3 tests.
                            generatedTestCount++;
                            if (generatedTestCount >= maxTestGenerationCount)
                            {
                                break;
                            }


                    }
                    //create test for all properties
                    FinalQueryURL = QueryURLBase + entitySet.Entity.PropertyList+"&$top=1";
                    // The all-properties test sits outside the loop, so the maximum does not apply
                    // to it.
                    FinalQueryURL = ODataRegression.Framework.Core.Shared.URLMappers.ApplyConfigMappingActions(FinalQueryURL);
                    base.CreateTestList();
            }
            return testList;            
        }
        #endregion

        #region Ctor
        /// <summary>
        /// creates an instance of ODataSelectTestFactory
        /// </summary>
        /// <param name="serviceRoot">Root url of the OData service</param>
        /// <param name="ServiceName">Name of the OData service</param>
        /// <param name="entityset">Odata EntitySet</param>
        public ODataSelectTestFactory(string serviceRoot, string ServiceName, ODataEntitySet entityset)
            : base(serviceRoot, ServiceName, entityset)
        { }
        #endregion
    }
}
