/*
 * Runs one regression pass: picks the config file, lets TestEngine run the tests and save its XML
 * result, and turns that XML into an Excel report. When a drop location is configured, it moves
 * both files there and mails the report path to the configured aliases.
 */
using System;
using System.Configuration;
using System.IO;
using ODataRegression.Framework.Core.Shared;

namespace ODataTestLauncherConsole
{
    public class Program
    {
        static void Main(string[] args)
        {
            //Create engine according to config

            string configFilePathName = ConfigurationSettings.AppSettings["TestConfigFileName"];

            if (args.Length > 0)
            {
                // A command-line argument overrides the app setting and names a file under
                // TestConfigs, relative to the working directory.
                configFilePathName = "TestConfigs\\" + args[0];
            }

            string outXMLFileName = Path.Combine(Environment.CurrentDirectory, ODataTestLauncherConsole.ProgramHelper.GetOutXMLFileName(configFilePathName));
            string outExcelFile = outXMLFileName + ".xlsx";

            // Start engine
            TestEngine engine = new TestEngine(configFilePathName);
            engine.ExecuteTest();
            //Print results
            engine.SaveResultAsXML(outXMLFileName);
            bool reportCreated = ODataTestLauncherConsole.ProgramHelper.CreateExcelReport(outXMLFileName, outExcelFile);

            string finalExcelReportFile = null;
            // Check if we need to move result files to a network share
            string resultNetworkPath = null;
            // TestConfigReader.TestResultSettings is consulted only after the engine has been
            // built from the config and has run.
            if (TestConfigReader.TestResultSettings.ContainsKey(TestResultSettingsTypes.LogFileDropLocation))
                resultNetworkPath = TestConfigReader.TestResultSettings[TestResultSettingsTypes.LogFileDropLocation];                

            if (!string.IsNullOrEmpty(resultNetworkPath))
            {
                FileInfo fileInfo = new FileInfo(outXMLFileName);
                finalExcelReportFile = Path.Combine(resultNetworkPath, fileInfo.Name + ".xlsx");
                // The XML always moves, but the report moves only if it was written.
                // finalExcelReportFile is set either way, so the mail below still goes out without
                // a report.
                File.Move(outXMLFileName, Path.Combine(resultNetworkPath, fileInfo.Name));
                if(reportCreated)
                {
                    File.Move(outXMLFileName +".xlsx", finalExcelReportFile);
                }
            }

            // Raise email alert with results
            if (finalExcelReportFile != null)
            {
                if (TestConfigReader.TestResultSettings.ContainsKey(TestResultSettingsTypes.EmailSubscriptionAliases))
                {
                    ODataTestLauncherConsole.ProgramHelper.RaiseEmailAlert(finalExcelReportFile, TestConfigReader.TestResultSettings[TestResultSettingsTypes.EmailSubscriptionAliases]);
                }
            }
        }

    }
}
