using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace ODataServiceRegressionTestTool.Tests
{
    /// <summary>
    /// The OData service stand-in, started once on a free local port; it prints one line per request.
    /// </summary>
    public sealed class StandInService : IDisposable
    {
        /// <summary>
        /// The out folder two levels above the test assembly's base directory, where the built
        /// programs are.
        /// </summary>
        public static readonly string OutputFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "out"));

        public readonly string Root;

        /// <summary>
        /// Appended to by the reader thread under a lock on the list itself, so readers should take
        /// the same lock.
        /// </summary>
        public readonly List<string> Requests = new List<string>();

        private readonly Process process;

        /// <summary>
        /// Binding to port 0 lets the operating system choose a free port, which is read back and
        /// then released for the service to use.
        /// </summary>
        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public StandInService()
        {
            Root = "http://localhost:" + FreePort() + "/Northwind.svc/";
            process = Process.Start(new ProcessStartInfo("mono", "ODataServiceStandIn.exe " + Root)
            {
                WorkingDirectory = OutputFolder,
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Blocks until the service prints its first line, so the fixture is handed out only
            // after the process has written output; that line is not kept in Requests.
            process.StandardOutput.ReadLine();
            new Thread(() =>
            {
                string line;
                // ReadLine returns null once the process closes its output, which ends the thread.
                while ((line = process.StandardOutput.ReadLine()) != null)
                {
                    lock (Requests)
                    {
                        Requests.Add(line);
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            // Runs when the collection's tests are done and stops the service process.
            process.Kill();
        }
    }

    [CollectionDefinition("stand-in")]
    public class StandInCollection : ICollectionFixture<StandInService>
    {
    }

    /// <summary>
    /// A folder laid out as the output folder (programs, TestConfigs, TestResults) where a test runs the tools.
    /// </summary>
    public class ToolFolder
    {
        /// <summary>
        /// A new Guid per instance gives every folder a unique name under the temp path.
        /// </summary>
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "odata-tool-" + Guid.NewGuid());

        public ToolFolder()
        {
            Directory.CreateDirectory(System.IO.Path.Combine(Path, "TestConfigs"));
            Directory.CreateDirectory(System.IO.Path.Combine(Path, "TestResults"));
            // Only .exe, .dll and .config files are copied; the suffix checks are case-sensitive.
            foreach (string file in Directory.GetFiles(StandInService.OutputFolder)
                .Where(file => file.EndsWith(".exe") || file.EndsWith(".dll") || file.EndsWith(".config")))
            {
                File.Copy(file, System.IO.Path.Combine(Path, System.IO.Path.GetFileName(file)));
            }
        }

        public string Combine(string name)
        {
            return System.IO.Path.Combine(Path, name);
        }

        /// <summary>
        /// writes TestConfigs\name.TestConfig.xml and returns its file name
        /// </summary>
        public string WriteConfig(string name, string uri, string testTypes, string serviceFilter = "EntityFilterCondition=\"Exclude\" EntityFilter=\"\"",
            bool traceOnly = false, int repeatCount = 1, string resultSettings = "", string mappingActions = "")
        {
            string fileName = name + ".TestConfig.xml";
            // Placeholders in order: {0} the URI, {1} extra attributes inside the Service element,
            // {2} test type elements after EndPointTest, {3} traceOnly lowercased (false gives
            // "false"), {4} repeat count, {5} and {6} raw inner XML.
            File.WriteAllText(System.IO.Path.Combine(Path, "TestConfigs", fileName), string.Format(
                @"<TestConfig>
  <ServiceRoot><Service Name=""Northwind"" URI=""{0}"" {1} /></ServiceRoot>
  <TestTypeSettings><EndPointTest>true</EndPointTest>{2}</TestTypeSettings>
  <TestEngineSettings><TestTimeOut>20000</TestTimeOut><TestBatchTimeOut>60000</TestBatchTimeOut><LogFileName>Error.log</LogFileName>
    <TraceOnly>{3}</TraceOnly><UserName></UserName><MaxExecutionThreads>4</MaxExecutionThreads><MinExecutionThreads>2</MinExecutionThreads>
    <OutputRefreshInterval>500</OutputRefreshInterval></TestEngineSettings>
  <IterationSettings><RepeatCount>{4}</RepeatCount></IterationSettings>
  <TestResultSettings>{5}</TestResultSettings>
  <URLMapperSettings><MappingActions>{6}</MappingActions></URLMapperSettings>
</TestConfig>", uri, serviceFilter, testTypes, traceOnly.ToString().ToLower(), repeatCount, resultSettings, mappingActions));
            return fileName;
        }

        /// <summary>
        /// runs the console as a user does, in this folder, and returns its result XML
        /// </summary>
        public XDocument RunConsole(string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "ODataServiceRegressionTestToolConsole.exe " + arguments)
            {
                WorkingDirectory = Path,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            // Mono's MONO_IOMAP set to all makes file lookups ignore case and accept backslash
            // separators.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process console = Process.Start(start))
            {
                // Reading the output to the end before waiting stops the child from blocking on a
                // full pipe.
                console.StandardOutput.ReadToEnd();
                // Gives the console two minutes and requires a zero exit code.
                Assert.True(console.WaitForExit(120000));
                Assert.Equal(0, console.ExitCode);
            }
            // With no arguments the result is looked for under Northwind.Public; otherwise the
            // suffix is stripped, so "Launch.TestConfig.xml" gives "Launch".
            string name = arguments == string.Empty ? "Northwind.Public" : arguments.Replace(".TestConfig.xml", string.Empty);
            // SingleOrDefault throws if more than one result matches and gives null if none does,
            // in which case null is returned.
            string result = Directory.GetFiles(System.IO.Path.Combine(Path, "TestResults"), name + ".TestResult.*.xml").SingleOrDefault();
            return result == null ? null : XDocument.Load(result);
        }

        public static List<XElement> Results(XDocument result, string testName = null)
        {
            // Result elements are matched at any depth; a null testName keeps them all.
            return result.Descendants("Result").Where(r => testName == null || (string)r.Attribute("TestName") == testName).ToList();
        }
    }
}
