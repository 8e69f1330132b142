/*
 * Generates one $inlinecount=allpages test for a collection, limited to a single row with $top=1.
 * The URL is passed through URLMappers and added through the base CreateTestList, and the
 * inherited testList is returned.
 */
using ODataRegression.Framework.Core.MetaDataOM;
using System.Collections.Generic;
using ODataRegression.Framework.Core.TestOM;
using ODataRegression.Framework.Core.Shared;

namespace ODataRegression.Framework.Core.Factories
{
    /// <summary>
    // $inlinecount testing factory
    /// </summary>
    public class ODataInlineCountTestFactory : ODataTestFactoryBase
    {
        #region public methods
        /// <summary>
        /// Creates tests to verify $inlinecount functionality
        /// </summary>
        /// <returns>Returns list of ODataTest</returns>
        public override List<ODataTest> CreateTestList()
        {
            EntityBaseURL = entitySet.URL;
            // Because inlinecount is always the first option, later options are joined with "&".
            QueryURLBase = EntityBaseURL + "?$inlinecount=allpages";
            testName = Shared.ODataTestNames.InlineCount;
            testTitle = "Verify that $inlinecount is working for selected entity";
            // The fields above are set even when the test is inactive. In that case the list is
            // returned without a new entry.
            if (IsActiveTest)
            {
                    // For example, ".../Orders" becomes ".../Orders?$inlinecount=allpages&$top=1"
                    // before mapping.
                    FinalQueryURL = QueryURLBase + "&$top=1";
                    FinalQueryURL = ODataRegression.Framework.Core.Shared.URLMappers.ApplyConfigMappingActions(FinalQueryURL);
                    base.CreateTestList();
            }
            return testList;
        }
        #endregion

        #region Ctor
        /// <summary>
        /// creates an instance of ODataInlineCountTestFactory
        /// </summary>
        /// <param name="serviceRoot">Root url of the OData service</param>
        /// <param name="ServiceName">Name of the OData service</param>
        /// <param name="entityset">Odata EntitySet</param>
        public ODataInlineCountTestFactory(string serviceRoot, string ServiceName, ODataEntitySet entityset)
              : base(serviceRoot, ServiceName, entityset)
        { }
        #endregion
    }
}
