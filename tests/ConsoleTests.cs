using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace ODataServiceRegressionTestTool.Tests
{
    [Collection("stand-in")]
    public class ConsoleTests
    {
        /// <summary>
        /// Config elements that switch on every test type. Tests that need fewer pass their own
        /// subset.
        /// </summary>
        private const string AllTestTypes = "<Count>true</Count><Select>true</Select><Skip>true</Skip><OrderBy>true</OrderBy><InlineCount>true</InlineCount>"
            + "<Top>true</Top><Format>true</Format><Filter>true</Filter><DownloadAllRecords>true</DownloadAllRecords>";

        private readonly StandInService service;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder, config
        /// files and results.
        /// </summary>
        private readonly ToolFolder folder = new ToolFolder();

        public ConsoleTests(StandInService service)
        {
            this.service = service;
        }

        private static string Attribute(XElement element, string name)
        {
            return (string)element.Attribute(name);
        }

        [Fact]
        public void RunGeneratesAndRunsEveryTestTypeForEachEntitySet()
        {
            XDocument result = folder.RunConsole(folder.WriteConfig("All", service.Root, AllTestTypes));

            // Keys look like "Products/Top". The endpoint test has no EntitySet attribute, so its
            // key is "/EndPointTest".
            var counts = ToolFolder.Results(result).GroupBy(r => Attribute(r, "EntitySet") + "/" + Attribute(r, "TestName"))
                .ToDictionary(group => group.Key, group => group.Count());
            foreach (string set in new[] { "Products", "Categories", "Shippers" })
            {
                // Worked total for Products: 1 Count + 6 Select + 1 Skip + 4 OrderBy + 1
                // InlineCount + 2 Top + 17 Format + 5 Filter + 1 DownloadAllRecords = 38.
                // Categories and Shippers give 31 each, and with the endpoint test that makes 101.
                int properties = set == "Products" ? 5 : 3;
                Assert.Equal(1, counts[set + "/Count"]);
                Assert.Equal(properties + 1, counts[set + "/Select"]);
                Assert.Equal(1, counts[set + "/Skip"]);
                Assert.Equal(set == "Products" ? 4 : 1, counts[set + "/OrderBy"]);
                Assert.Equal(1, counts[set + "/InlineCount"]);
                Assert.Equal(2, counts[set + "/Top"]);
                Assert.Equal(17, counts[set + "/Format"]);
                Assert.Equal(properties, counts[set + "/Filter"]);
                Assert.Equal(1, counts[set + "/DownloadAllRecords"]);
            }
            Assert.Equal(1, counts["/EndPointTest"]);
            Assert.Equal(101, counts.Values.Sum());

            // the service answers every test but $format, which it does not implement
            foreach (XElement test in ToolFolder.Results(result))
            {
                bool format = Attribute(test, "TestName") == "Format";
                Assert.Equal(format ? "ERROR" : "OK", Attribute(test, "Status"));
                Assert.Equal(format, Attribute(test, "Exception").Contains("(501)"));
            }
            Assert.Equal("Feed", Attribute(ToolFolder.Results(result, "Top")[0], "ResultType"));
            // Products holds twelve rows, so its $count answer is 12.
            Assert.Equal("12", Attribute(ToolFolder.Results(result, "Count").Single(r => Attribute(r, "EntitySet") == "Products"), "Response"));

            XElement summary = result.Descendants("ExecutionSummary").Single();
            Assert.Equal(new[] { "101", "50", "51" }, new[] { "TotalTestCount", "Passed", "Error" }.Select(name => Attribute(summary, name)));

            string log = File.ReadAllText(folder.Combine("Error.log"));
            Assert.Contains("Test run started", log);
            Assert.Contains("Test run ended: 101 of 101 tests executed", log);
        }

        [Fact]
        public void RunWithoutArgumentUsesTheConfigOfTheAppSettings()
        {
            folder.WriteConfig("Northwind.Public", service.Root, "<Top>true</Top>");

            // An empty argument leaves the console on its app-setting config, which must be the
            // Northwind.Public file written above. That gives the endpoint test plus two Top tests
            // for each of three sets.
            XDocument result = folder.RunConsole(string.Empty);

            Assert.Equal(1 + 3 * 2, ToolFolder.Results(result).Count);
        }

        [Fact]
        public void EntityFilterIncludesOnlyOrExcludesTheListedCollections()
        {
            XDocument included = folder.RunConsole(folder.WriteConfig("Include", service.Root, "<Top>true</Top>",
                "EntityFilterCondition=\"Include\" EntityFilter=\"Shippers\""));
            XDocument excluded = folder.RunConsole(folder.WriteConfig("Exclude", service.Root, "<Top>true</Top>",
                "EntityFilterCondition=\"Exclude\" EntityFilter=\"Products, Categories\""));

            // The Exclude list "Products, Categories" is trimmed per name, so both filters leave
            // only Shippers, each with its two Top tests.
            Assert.Equal(new[] { "Shippers", "Shippers" }, ToolFolder.Results(included, "Top").Select(r => Attribute(r, "EntitySet")));
            Assert.Equal(new[] { "Shippers", "Shippers" }, ToolFolder.Results(excluded, "Top").Select(r => Attribute(r, "EntitySet")));
        }

        [Fact]
        public void TraceOnlySkipsEveryTestWithoutARequestAndRepeatsTheRun()
        {
            int before;
            lock (service.Requests)
            {
                // Requests are counted under the lock before the run, because the shared service
                // logs them from its own thread and other tests add to the list.
                before = service.Requests.Count;
            }

            XDocument result = folder.RunConsole(folder.WriteConfig("Trace", service.Root, "<Top>true</Top><DownloadAllRecords>true</DownloadAllRecords>",
                "EntityFilterCondition=\"Include\" EntityFilter=\"Shippers\"", traceOnly: true, repeatCount: 2));

            // Two repeats, each with the endpoint test, two Top tests and one DownloadAllRecords
            // test for Shippers, give 2 × 4 results.
            Assert.Equal(2 * 4, ToolFolder.Results(result).Count);
            Assert.All(ToolFolder.Results(result), r => Assert.Equal("SKIPPED", Attribute(r, "Status")));
            lock (service.Requests)
            {
                // only the metadata and the service document, to generate the tests
                Assert.Equal(new[] { "GET /Northwind.svc/$metadata", "GET /Northwind.svc/" }, service.Requests.Skip(before));
            }
        }

        [Fact]
        public void ServiceThatDoesNotAnswerIsLoggedAndTheRunStillWritesItsResult()
        {
            // No service listens on a free port, so building the service model fails and only the
            // endpoint result is written.
            string noService = "http://localhost:" + StandInService.FreePort() + "/Northwind.svc/";
            XDocument result = folder.RunConsole(folder.WriteConfig("Dead", noService, AllTestTypes));

            XElement endPoint = ToolFolder.Results(result).Single();
            Assert.Equal("EndPointTest", Attribute(endPoint, "TestName"));
            Assert.Equal("ERROR", Attribute(endPoint, "Status"));
            string[] log = File.ReadAllLines(folder.Combine("Error.log"));
            Assert.Contains("Test run started", log.First());
            // The stack trace of the failure in the ODataService constructor must reach the log.
            Assert.Contains(log, line => line.Contains("at ODataRegression.Framework.Core.MetaDataOM.ODataService..ctor"));
            Assert.Contains("Test run ended", log.Last(line => line.Contains(":Test run")));
        }

        [Fact]
        public void DownloadAllRecordsFollowsTheNextLinksAndWritesEveryRow()
        {
            XDocument result = folder.RunConsole(folder.WriteConfig("Download", service.Root, "<DownloadAllRecords>true</DownloadAllRecords>",
                "EntityFilterCondition=\"Include\" EntityFilter=\"Products\""));

            string response = Attribute(ToolFolder.Results(result, "DownloadAllRecords").Single(), "Response");
            Assert.Contains("RowCount=12 ,PageCount=3 ", response);
            // The offset 12 is the length of "LogFileName=". The rest of the response is the data
            // file's path relative to the folder.
            string[] lines = File.ReadAllLines(folder.Combine(response.Substring(response.IndexOf("LogFileName=") + 12)));
            Assert.Equal("ProductID|ProductName|UnitPrice|Discontinued|Picture", lines[0]);
            Assert.Equal(Enumerable.Range(1, 12).Select(id => id.ToString()), lines.Skip(1).Select(line => line.Split('|')[0]));
            // lines[0] is the header, so lines[5] holds the row with ProductID 5.
            Assert.Equal("5|Chef Anton's Gumbo Mix|21.35|true|", lines[5]);
        }

        [Fact]
        public void ExcelReportHoldsTheSummaryAndOneRowPerResult()
        {
            folder.RunConsole(folder.WriteConfig("Report", service.Root, "<Top>true</Top>", "EntityFilterCondition=\"Include\" EntityFilter=\"Shippers\""));

            string report = Directory.GetFiles(folder.Combine("TestResults"), "Report.TestResult.*.xml.xlsx").Single();
            string[] lines = File.ReadAllLines(report);
            string[] summary = lines[1].Split('\t');
            // Sheet 2 runs from the "Sheet2" line to the "Sheet3" line: a header row plus the
            // endpoint result and two Top results.
            string[] sheet2 = lines.SkipWhile(line => line != "Sheet2").Skip(1).TakeWhile(line => line != "Sheet3").ToArray();
            Assert.Equal("Sheet1", lines[0]);
            Assert.Equal(new[] { "TotalTestCount=3", "Passed=3", "Error=0" }, summary.Take(3));
            Assert.Equal(1 + 3, sheet2.Length);
            Assert.Equal("QueryURL", sheet2[0].Split('\t')[4]);
            // The fifth column, index 4, holds QueryURL, as the header check above confirms.
            Assert.Contains(sheet2.Skip(1), row => row.Split('\t')[4] == service.Root + "Shippers?$top=10");
        }

        [Fact]
        public void ResultsMoveToTheDropFolderAndASummaryIsMailed()
        {
            string drop = folder.Combine("drop");
            Directory.CreateDirectory(drop);

            folder.RunConsole(folder.WriteConfig("Mail", service.Root, "<Top>true</Top><Format>true</Format>", "EntityFilterCondition=\"Include\" EntityFilter=\"Shippers\"",
                resultSettings: "<LogFileDropLocation>" + drop + "</LogFileDropLocation><EmailSubscriptionAliases>ops@example.org,qa@example.org</EmailSubscriptionAliases>"));

            // Both result files moved to the drop folder, so TestResults is left empty.
            Assert.Empty(Directory.GetFiles(folder.Combine("TestResults")));
            string xml = Directory.GetFiles(drop, "Mail.TestResult.*.xml").Single();
            Assert.True(File.Exists(xml + ".xlsx"));
            string mail = File.ReadAllText(Directory.GetFiles(folder.Combine("Outbox")).Single());
            Assert.StartsWith("To: ops@example.org; qa@example.org", mail);
            // The endpoint test, 2 Top tests and 17 Format tests make 20, of which 3 pass, so 3 /
            // 20 gives 15.00%.
            Assert.Contains("Subject: Execution '" + Path.GetFileName(xml) + "' Status Passed15.00%", mail);
            Assert.Contains("Execution Summary Total=20, Passed=3, Failed=17", mail);

            // a report that cannot be written (a folder holds its name): the XML still moves and the summary is still mailed
            for (int second = 0; second < 120; second++)
            {
                // Folders named like the report for every second of the next two minutes make
                // SaveAs fail for whatever yyyyMMddTHHmmss stamp the run uses.
                Directory.CreateDirectory(folder.Combine("TestResults/NoReport.TestResult." + DateTime.Now.AddSeconds(second).ToString("yyyyMMddTHHmmss") + ".xml.xlsx"));
            }
            folder.RunConsole(folder.WriteConfig("NoReport", service.Root, "<Top>true</Top>", "EntityFilterCondition=\"Include\" EntityFilter=\"Shippers\"",
                resultSettings: "<LogFileDropLocation>" + drop + "</LogFileDropLocation><EmailSubscriptionAliases>ops@example.org</EmailSubscriptionAliases>"));

            string noReport = Directory.GetFiles(drop, "NoReport.TestResult.*.xml").Single();
            Assert.False(File.Exists(noReport + ".xlsx"));
            // Without Format tests, all 3 results pass, giving 100.00%.
            Assert.Contains(Directory.GetFiles(folder.Combine("Outbox")).Select(File.ReadAllText),
                text => text.Contains("Subject: Execution '" + Path.GetFileName(noReport) + "' Status Passed100.00%"));
        }

        [Fact]
        public void FactoriesFollowTheirRulesAndTheMappingActions()
        {
            XDocument result = folder.RunConsole(folder.WriteConfig("Rules", service.Root,
                "<Select MaxTestGenerationCount=\"2\">true</Select><Filter MaxTestGenerationCount=\"2\">true</Filter><OrderBy>true</OrderBy><Format>true</Format>",
                "EntityFilterCondition=\"Include\" EntityFilter=\"Products\"", mappingActions: "<Replace oldValue=\"$top=1\" newValue=\"$top=3\" />"));

            string products = service.Root + "Products";
            // MaxTestGenerationCount=2 caps Select at two single-property queries plus the one
            // with every property. The Replace action turns each generated "$top=1" into "$top=3".
            Assert.Equal(new[] { "?$select=ProductID&$top=3", "?$select=ProductName&$top=3", "?$select=ProductID,ProductName,UnitPrice,Discontinued,Picture&$top=3" }.OrderBy(url => url),
                ToolFolder.Results(result, "Select").Select(r => Attribute(r, "QueryURL").Replace(products, string.Empty)).OrderBy(url => url));
            // The same cap limits Filter to two tests, although Products has five properties.
            Assert.Equal(2, ToolFolder.Results(result, "Filter").Count);
            // no ordering on Edm.String or Edm.Binary
            Assert.Equal(new[] { "ProductID", "UnitPrice", "Discontinued", "ProductID,UnitPrice,Discontinued" }.OrderBy(order => order),
                ToolFolder.Results(result, "OrderBy").Select(r => Attribute(r, "QueryURL").Replace(products + "?$orderby=", string.Empty).Replace("&$top=3", string.Empty))
                    .OrderBy(order => order));
            // the mapping actions see "$top=100" before the $format options are added
            var formats = ToolFolder.Results(result, "Format").Select(r => Attribute(r, "QueryURL")).ToList();
            // The Format tests differ only in the $format option, 17 distinct URLs in all.
            Assert.Equal(17, formats.Distinct().Count());
            // Replacing "$top=1" inside "$top=100" yields "$top=300", which shows the mapping ran
            // before $format was appended.
            Assert.All(formats, url => Assert.StartsWith(products + "?$top=300&$format=", url));
            // The endpoint test requests the service root unchanged, since the mapping action
            // leaves a URL without "$top=1" as it is.
            Assert.Equal(service.Root, Attribute(ToolFolder.Results(result, "EndPointTest").Single(), "QueryURL"));
        }
    }
}
