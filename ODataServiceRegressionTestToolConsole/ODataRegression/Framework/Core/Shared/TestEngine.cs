/*
 * Runs a test configuration: generates the tests of every service in ServiceRoot, runs them
 * RepeatCount times on the thread pool and saves the results as XML for ProgramHelper.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using ODataRegression.Framework.Core.Factories;
using ODataRegression.Framework.Core.TestOM;
using ODataTestFrameworkCore.shared;

namespace ODataRegression.Framework.Core.Shared
{
    public class TestEngine
    {
        /// <summary>
        /// One logger is shared by all worker threads, and LogException locks on it.
        /// </summary>
        private Logger logger;

        /// <summary>
        /// one entry per test run, filled by the worker threads
        /// </summary>
        private List<KeyValuePair<ODataTest, ODataTestResult>> results = new List<KeyValuePair<ODataTest, ODataTestResult>>();

        /// <summary>
        /// This is the number of tests times the repeat count. It is used both for progress output
        /// and as TotalTestCount in the summary.
        /// </summary>
        private long plannedRunCount;

        private DateTime startTime;

        private TimeSpan duration;

        public TestEngine(string configFile)
        {
            // Init must run first, because the log file name is read from the loaded config.
            TestConfigReader.Init(configFile);
            logger = new Logger(TestConfigReader.TestEngineSettings[TestEngineSettingsTypes.LogFileName]);
        }

        /// <summary>
        /// generates and runs all tests of the configuration
        /// </summary>
        /// <returns>Returns the time the run took</returns>
        public TimeSpan ExecuteTest()
        {
            startTime = DateTime.Now;
            logger.LogInformation("Test run started: " + TestConfigReader.ServicesEndPoints.Count + " service(s)");

            List<ODataTest> tests = new List<ODataTest>();
            foreach (XmlNode serviceNode in TestConfigReader.ServicesEndPoints)
            {
                // Comments and whitespace nodes under ServiceRoot are skipped.
                if (serviceNode.NodeType != XmlNodeType.Element)
                {
                    continue;
                }

                ODataServiceInformation serviceInfo = new ODataServiceInformation(serviceNode);
                // The end-point test is created outside the try, so a service whose batch creation
                // throws still keeps its end-point test. An exception thrown here would leave
                // ExecuteTest.
                tests.AddRange(new ODataEndPointTestFactory(serviceInfo.ServiceURI, serviceInfo.ServiceBusinessName, null).CreateTestList());
                try
                {
                    tests.AddRange(new ODataTestBatch(serviceInfo).TestList);
                }
                catch (Exception ex)
                {
                    // The failure is logged to the console and to the log file, and the loop moves
                    // on to the next service.
                    ConsoleLogger.LogException(ex);
                    LogException(ex);
                }
            }

            Dictionary<TestEngineSettingsTypes, string> settings = TestConfigReader.TestEngineSettings;
            int maxThreads = Convert.ToInt32(settings[TestEngineSettingsTypes.MaxExecutionThreads]);
            int minThreads = Convert.ToInt32(settings[TestEngineSettingsTypes.MinExecutionThreads]);
            ThreadPool.SetMinThreads(minThreads, minThreads);

            // A RepeatCount below 1 counts as 1. With 3 tests and a repeat count of 2, the queue
            // holds 6 runs in the order A,B,C,A,B,C.
            long repeatCount = Math.Max(1, TestConfigReader.RepeatCount);
            ConcurrentQueue<ODataTest> queue = new ConcurrentQueue<ODataTest>();
            for (long i = 0; i < repeatCount; i++)
            {
                tests.ForEach(queue.Enqueue);
            }
            plannedRunCount = queue.Count;
            // With no tests the count starts at zero, so the wait below returns at once and no
            // worker is queued.
            CountdownEvent pending = new CountdownEvent(queue.Count);

            // At most MaxExecutionThreads pool threads take the tests from the queue; the pool's own
            // maximum stays as it is, since a web request waits on other pool threads to complete.
            for (int i = 0; i < Math.Min(maxThreads, queue.Count); i++)
            {
                // Each worker keeps dequeuing until the queue is empty, so the number of workers
                // limits parallelism, not the total runs.
                ThreadPool.QueueUserWorkItem(state => RunTests(queue, pending));
            }

            int refreshInterval = Convert.ToInt32(settings[TestEngineSettingsTypes.OutputRefreshInterval]);
            // Once the deadline passes, the method returns while workers may still be running, and
            // they keep adding to results.
            DateTime deadline = startTime.AddMilliseconds(Convert.ToDouble(settings[TestEngineSettingsTypes.TestBatchTimeOut]));
            while (!pending.Wait(refreshInterval) && DateTime.Now < deadline)
            {
                // With 6 planned runs and a CurrentCount of 2, this prints "4 of 6".
                Console.WriteLine("Progress: {0} of {1} tests executed", plannedRunCount - pending.CurrentCount, plannedRunCount);
            }

            duration = DateTime.Now - startTime;
            logger.LogInformation(string.Format("Test run ended: {0} of {1} tests executed in {2}",
                plannedRunCount - pending.CurrentCount, plannedRunCount, duration));
            return duration;
        }

        private void RunTests(ConcurrentQueue<ODataTest> queue, CountdownEvent pending)
        {
            ODataTest test;
            while (queue.TryDequeue(out test))
            {
                try
                {
                    // Repeats run the same ODataTest object, but each run keeps its own result
                    // object in results.
                    ODataTestResult result = test.Execute();
                    lock (results)
                    {
                        results.Add(new KeyValuePair<ODataTest, ODataTestResult>(test, result));
                    }
                    LogException(result.exception);
                }
                catch (Exception ex)
                {
                    // A run that throws leaves no entry in results, so the summary counts it only
                    // as an error.
                    LogException(ex);
                }
                finally
                {
                    // Signalling in finally counts down every dequeued test, even one that throws;
                    // without it the wait would run until the deadline.
                    pending.Signal();
                }
            }
        }

        private void LogException(Exception ex)
        {
            lock (logger)
            {
                logger.LogException(ex);
            }
        }

        /// <summary>
        /// writes the execution summary and one Result per test run
        /// </summary>
        /// <param name="fileName">XML file to write</param>
        public void SaveResultAsXML(string fileName)
        {
            List<KeyValuePair<ODataTest, ODataTestResult>> runs;
            lock (results)
            {
                // The list is copied under the lock because workers can still be adding to it
                // after a timeout.
                runs = results.ToList();
            }
            // A run passes only when statusCode is exactly "OK".
            int passed = runs.Count(run => run.Value.statusCode == "OK");

            // Error covers failed, thrown and unfinished runs alike. For example, 10 planned runs
            // with 7 OK give an Error of 3.
            XElement summary = new XElement("ExecutionSummary",
                new XAttribute("TotalTestCount", plannedRunCount),
                new XAttribute("Passed", passed),
                new XAttribute("Error", plannedRunCount - passed),
                new XAttribute("StartTime", startTime.ToString("s")),
                new XAttribute("Duration", duration));

            // Null values are replaced with empty strings because the XAttribute constructor
            // throws on a null value.
            XElement resultList = new XElement("Results", runs.Select(run => new XElement("Result",
                new XAttribute("ServiceName", run.Key.ServiceName ?? string.Empty),
                new XAttribute("EntitySet", run.Key.EntitySetName ?? string.Empty),
                new XAttribute("TestName", run.Key.TestName),
                new XAttribute("TestTitle", run.Key.TestTitle ?? string.Empty),
                new XAttribute("QueryURL", run.Key.QueryURL ?? string.Empty),
                new XAttribute("Status", run.Value.statusCode ?? string.Empty),
                new XAttribute("ResultType", run.Value.actualResultType),
                new XAttribute("StartTime", run.Value.StartTime.ToString("s")),
                new XAttribute("EndTime", run.Value.EndTime.ToString("s")),
                new XAttribute("Exception", run.Value.exception == null ? string.Empty : run.Value.exception.Message),
                new XAttribute("Response", run.Value.TrimmedResponceString ?? string.Empty))));

            new XDocument(new XElement("TestResults", summary, resultList)).Save(fileName);
        }
    }
}
