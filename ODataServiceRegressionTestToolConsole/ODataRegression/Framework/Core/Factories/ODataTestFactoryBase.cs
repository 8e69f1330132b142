/*
 * Base of every test factory. ODataTestBatch creates each class whose direct base this is with
 * (serviceRoot, serviceBusinessName, entitySet); the factory sets testName, testTitle and
 * FinalQueryURL, and each base CreateTestList call adds one test for the current FinalQueryURL.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ODataRegression.Framework.Core.MetaDataOM;
using ODataRegression.Framework.Core.Shared;
using ODataRegression.Framework.Core.TestOM;

namespace ODataRegression.Framework.Core.Factories
{
    public abstract class ODataTestFactoryBase : IODataTestFactory
    {
        protected string serviceRoot;

        protected string ServiceName;

        /// <summary>
        /// null for the service end-point test
        /// </summary>
        protected ODataEntitySet entitySet;

        protected string EntityBaseURL;

        protected string QueryURLBase;

        protected string FinalQueryURL;

        protected ODataTestNames testName;

        protected string testTitle;

        protected string verificationToken;

        protected List<ODataTest> testList = new List<ODataTest>();

        protected int maxTestGenerationCount = int.MaxValue;

        protected int generatedTestCount = 0;

        /// <summary>
        /// true when the config switches the current test on
        /// </summary>
        protected bool IsActiveTest
        {
            get { return TestConfigReader.RequestedODataTest.ContainsKey(testName); }
        }

        /// <summary>
        /// The MaxTestGenerationCount attribute of the test's element under TestTypeSettings
        /// </summary>
        /// <returns>the attribute's value, or no limit when there is none</returns>
        protected int GetMaxTestGenerationCount()
        {
            XmlAttribute maxCount = TestConfigReader.RequestedODataTest[testName]["MaxTestGenerationCount"];
            return maxCount == null ? int.MaxValue : Convert.ToInt32(maxCount.Value);
        }

        /// <summary>
        /// adds one test for the current FinalQueryURL
        /// </summary>
        /// <returns>Returns list of ODataTest</returns>
        public virtual List<ODataTest> CreateTestList()
        {
            testList.Add(new ODataTest(testName, testTitle, FinalQueryURL, ServiceName,
                entitySet == null ? null : entitySet.CollectionName));
            return testList;
        }

        protected ODataTestFactoryBase(string serviceRoot, string ServiceName, ODataEntitySet entityset)
        {
            this.serviceRoot = serviceRoot;
            this.ServiceName = ServiceName;
            this.entitySet = entityset;
        }
    }
}
