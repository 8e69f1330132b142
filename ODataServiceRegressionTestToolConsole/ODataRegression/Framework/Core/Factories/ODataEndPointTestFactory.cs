/*
 * Generates one test that requests the service root itself, with no collection path. A test is
 * added only when the test is active and the factory was built without an entity set. Factories
 * built for a collection therefore return the list with no end-point test.
 */
using ODataRegression.Framework.Core.MetaDataOM;
using System.Collections.Generic;
using ODataRegression.Framework.Core.TestOM;
using ODataRegression.Framework.Core.Shared;

namespace ODataRegression.Framework.Core.Factories
{
    /// <summary>
    /// Creates test for service end point 
    /// </summary>
    public class ODataEndPointTestFactory : ODataTestFactoryBase
    {
        #region Public method
        /// <summary>
        /// creates test to validate the service end point
        /// </summary>
        /// <returns>Returns list of ODataTest</returns>
        public override List<ODataTest> CreateTestList()
        {
            testName = Shared.ODataTestNames.EndPointTest;
            testTitle = "Verify the Service End Point is working for selected collection";

            // The root URL is used exactly as given and is not passed through URLMappers.
            FinalQueryURL = serviceRoot;

            if (IsActiveTest)
            {
                // Only a factory created with a null entity set adds this test.
                if (entitySet == null)
                {
                    base.CreateTestList();
                }
            }
            return testList;
        }
        #endregion

        #region Ctor
        /// <summary>
        /// creates an instance of ODataEndPointTestFactory
        /// </summary>
        /// <param name="serviceRoot">Root url of the OData service</param>
        /// <param name="ServiceName">Name of the OData service</param>
        /// <param name="entityset">Odata EntitySet</param>
        public ODataEndPointTestFactory(string serviceRoot, string ServiceName, ODataEntitySet entityset)
            : base(serviceRoot, ServiceName, entityset)
        {
            // The inherited fields are set straight from the arguments, and verificationToken is
            // cleared before any test is created.
            this.entitySet = entityset;
            this.ServiceName = ServiceName;
            this.serviceRoot = serviceRoot;
            verificationToken = null;
        }
        #endregion
    }
}
