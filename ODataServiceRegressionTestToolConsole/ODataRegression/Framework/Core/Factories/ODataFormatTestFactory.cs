/*
 * Generates $format tests for one collection, covering TXT, NAS and MQ output with delimiter,
 * quoted delimiter, header and RID options. A single base URL with $top=100 is passed through
 * URLMappers once, and every format option is appended afterwards, so the mapping actions never
 * see the $format part. Each variant is added by setting FinalQueryURL and calling the base
 * CreateTestList. An active test yields seventeen entries: five TXT, five NAS and seven MQ.
 */
using System.Collections.Generic;
using ODataRegression.Framework.Core.MetaDataOM;
using ODataRegression.Framework.Core.TestOM;
using ODataRegression.Framework.Core.Shared;

namespace ODataRegression.Framework.Core.Factories
{
    // $format related testing factory
    public class ODataFormatTestFactory : ODataTestFactoryBase
    {
        #region public methods
        /// <summary>
        /// creates tests for various $format options
        /// </summary>
        /// <returns>returns list of ODataTests</returns>
        public override List<ODataTest> CreateTestList()
        {
            EntityBaseURL = entitySet.URL;
            QueryURLBase = EntityBaseURL;
            testName = Shared.ODataTestNames.Format;
            testTitle = "Verify that $format=txt/MQ/NAS query is working for selected entity";

            if (IsActiveTest)
            {
                // verificationToken is cleared before any variant is added.
                verificationToken = null;

                // $top=100 caps each request at one hundred rows and starts the query string,
                // which lets every variant begin with "&".
                var urlbase = QueryURLBase + "?$top=100";
                // For example, ".../Orders?$top=100" plus "&$format=TXT" gives
                // ".../Orders?$top=100&$format=TXT". This relies on the mapping actions keeping
                // the "?" in urlbase.
                urlbase = ODataRegression.Framework.Core.Shared.URLMappers.ApplyConfigMappingActions(urlbase);
                testName = Shared.ODataTestNames.Format;

                FinalQueryURL = urlbase + "&$format=TXT";
                base.CreateTestList();


                FinalQueryURL = urlbase + "&$format=TXT,delimiter=$";
                base.CreateTestList();


                // This is the same as the previous variant, except that the delimiter is wrapped
                // in single quotes.
                FinalQueryURL = urlbase + "&$format=TXT,delimiter='$'";
                base.CreateTestList();

                // Header NO and YES are tested only with the "$" delimiter set.
                FinalQueryURL = urlbase + "&$format=TXT,delimiter=$,header=NO";
                base.CreateTestList();


                FinalQueryURL = urlbase + "&$format=TXT,delimiter=$,header=YES";
                base.CreateTestList();


                FinalQueryURL = urlbase + "&$format=NAS";
                base.CreateTestList();


                FinalQueryURL = urlbase + "&$format=NAS,delimiter=$";
                base.CreateTestList();


                FinalQueryURL = urlbase + "&$format=NAS,delimiter='$'";
                base.CreateTestList();


                FinalQueryURL = urlbase + "&$format=NAS,delimiter=$,header=NO";
                base.CreateTestList();


                FinalQueryURL = urlbase + "&$format=NAS,delimiter=$,header=YES";
                base.CreateTestList();


                FinalQueryURL = urlbase + "&$format=MQ";
                base.CreateTestList();


                FinalQueryURL = urlbase + "&$format=MQ,delimiter=$";
                base.CreateTestList();


                FinalQueryURL = urlbase + "&$format=MQ,delimiter='$'";
                base.CreateTestList();


                // The RID option is sent only with MQ, both alone and combined with a delimiter
                // and a header setting.
                FinalQueryURL = urlbase + "&$format=MQ,RID=123456789";
                base.CreateTestList();


                FinalQueryURL = urlbase + "&$format=MQ,delimiter=$,RID=123456789";
                base.CreateTestList();


                FinalQueryURL = urlbase + "&$format=MQ,delimiter=$,RID=123456789,header=NO";
                base.CreateTestList();


                FinalQueryURL = urlbase + "&$format=MQ,delimiter=$,RID=123456789,header=YES";
                base.CreateTestList();
            }
            // The inherited testList is returned, and when the test is inactive nothing has been
            // added to it.
            return testList;            
        }
        #endregion

        #region Ctor
        /// creates test factory for $format query options
        /// <param name="serviceRoot">Root url of the OData service</param>
        /// <param name="ServiceName">Name of the OData service</param>
        /// <param name="entityset">Odata EntitySet</param>
        public ODataFormatTestFactory(string serviceRoot, string ServiceName, ODataEntitySet entityset)
            : base(serviceRoot, ServiceName, entityset)
        { }
        #endregion
    }
}
