/*
 * Turns an XML test-result file into an Excel report, e-mails a pass-rate summary and derives
 * timestamped result file names. CreateExcelReport reads the ExecutionSummary node and the
 * Results/Result nodes and writes them to a workbook through ExcelHelper. RaiseEmailAlert finds
 * the XML file by stripping ".xlsx" from the report name. It therefore relies on the report being
 * named as the XML path plus that extension.
 */
using ODataTestFrameworkCore.shared;
using System;
using System.IO;
using ODataRegression.Framework.Core.Shared;
using System.Xml;

namespace ODataTestLauncherConsole
{
    public class ProgramHelper
    {
       public static void RaiseEmailAlert(string ResultFileName, string EmailList)
       {
           // Removes every ".xlsx" occurrence, e.g. "TestResults\Run.xml.xlsx" becomes
           // "TestResults\Run.xml".
           string InputXMLFile = ResultFileName.Replace(".xlsx", string.Empty);
           XmlDocument doc = new XmlDocument();
           doc.Load(InputXMLFile);

           // Load execution summary attributes
           XmlNode ExecutionSummaryAttr = doc.DocumentElement.SelectSingleNode(@"//ExecutionSummary");

           int total = Convert.ToInt32(ExecutionSummaryAttr.Attributes["TotalTestCount"].Value);
           int passed = Convert.ToInt32(ExecutionSummaryAttr.Attributes["Passed"].Value);
           // Every test that did not pass is reported as failed.
           int error = total - passed;

           // For example, 45 passed of 50 gives 90.00. A total of zero makes the double division
           // give NaN or infinity instead of throwing.
           double passPercentage = (100.0) * (Convert.ToDouble(passed) / Convert.ToDouble(total));


           FileInfo resultFileInfo = new FileInfo(ResultFileName);

           // The subject uses the report's file name without its directory or ".xlsx", with the
           // percentage at two decimals.
           string Subject = string.Format("Execution '{0}' Status Passed{1:0.00}%", resultFileInfo.Name.Replace(".xlsx", string.Empty), passPercentage);
           string Body = string.Format("Execution Summary Total={0}, Passed={1}, Failed={2}", total, passed, error);
           Body += Environment.NewLine + "LogFiles" + Environment.NewLine;
           Body += InputXMLFile + Environment.NewLine;
           Body += ResultFileName + Environment.NewLine;
           Body += string.Format("This is an auto generated email by 'MDM Service Monitoring Tool'on the behalf of '{0}'{1}", Environment.UserName, Environment.NewLine);

           EmailHelper.SendEmail(EmailList, Subject, Body);
        }
       
        /// <summary>
        /// Returns false on any exception raised while writing the workbook, but the XML load sits
        /// outside the try, so load failures reach the caller.
        /// </summary>
        public static bool CreateExcelReport(string InputXMLFile,string outputExcelFileName)
        {

            XmlDocument doc = new XmlDocument();
            doc.Load(InputXMLFile);

            // Load all result nodes
            XmlNodeList resultNodeList = doc.DocumentElement.SelectNodes(@"//Results/Result");
            // Load execution summary attributes
            XmlNode ExecutionSummaryAttr = doc.DocumentElement.SelectSingleNode(@"//ExecutionSummary");

            try
            {
                using (ExcelHelper helper = new ExcelHelper(outputExcelFileName))
                {
                    Microsoft.Office.Interop.Excel.Range cell = null;
                    // The starting cursor position is kept so each progress update overwrites the
                    // same console line.
                    int cursorLeft = Console.CursorLeft;
                    int cursorTop = Console.CursorTop;

                    // Write Execution Summary Attributes to First Row of Excel
                    for (int j = 0; j < ExecutionSummaryAttr.Attributes.Count; j++)
                    {
                        // Summary attributes go across row 1 as "name=value", one per column
                        // starting at column 1.
                        cell=helper.SetCell(ExecutionSummaryAttr.Attributes[j].Name + "=" + ExecutionSummaryAttr.Attributes[j].Value, 1, j + 1, 1);
                        cell.Interior.ColorIndex = 18;
                    }

                    // write TestName as Headers
                    for (int i = 0; i < resultNodeList.Count; i++)
                    {
                        for (int j = 0; j < resultNodeList[i].Attributes.Count; j++)
                        {
                            // Only the first result's attribute names become headers. Later
                            // results are written by attribute position and are assumed to share
                            // that order.
                            if (i == 0)
                           {
                             cell=  helper.SetCell(resultNodeList[i].Attributes[j].Name, i + 1, j + 1, 2);
                             cell.Interior.ColorIndex = 16;
                            }
                                // Result i lands in row i + 2, so the first result fills row 2
                                // under the headers.
                                cell=helper.SetCell(resultNodeList[i].Attributes[j].Value, i + 2, j + 1, 2);

                            // Create HyperLink for QueryURL column
                                if (resultNodeList[i].Attributes[j].Name == "QueryURL")
                                {
                                    try
                                    {
                                        // Hyperlink failures are swallowed so one bad URL does not
                                        // abort the report.
                                        cell.Hyperlinks.Add(cell, resultNodeList[i].Attributes[j].Value, Type.Missing, Type.Missing, Type.Missing);
                                    }
                                    catch (Exception) { }
                                }
                        }
                        Console.SetCursorPosition(cursorLeft, cursorTop);
                        // The percentage stops short of 100. With 4 results the last update shows
                        // 75.00%. The trailing spaces clear leftover characters.
                        Console.Write(string.Format("Generating Excel Report : {0:0.00}%    ", (double)i / resultNodeList.Count * 100));
                    }
                    // cell holds the last cell written. If nothing was written it is null, the
                    // exception is caught and the method returns false.
                    cell.Worksheet.Rows.RowHeight = 15;
                }


            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

       public static string GetOutXMLFileName(string configName)
       {

           // Relative to the current working directory.
           if (!Directory.Exists("TestResults"))
           {
               Directory.CreateDirectory("TestResults");
           }
           // The sortable "s" format loses its dashes and colons, leaving a stamp shaped like
           // yyyyMMddTHHmmss.
           String timestamp = DateTime.Now.ToString("s").Replace("-", "").Replace(":", "").Replace(" ", "");

           string outXMLFileName = string.Empty;

           // Swaps every occurrence of each substring, e.g. "TestConfigs\SvcTestConfig.xml"
           // becomes "TestResults\SvcTestResult.<stamp>.xml". Paths not under "TestConfigs\" keep
           // their directory.
           outXMLFileName = configName.Replace("TestConfigs\\", "TestResults\\");
           outXMLFileName = outXMLFileName.Replace("TestConfig", "TestResult");
           outXMLFileName = outXMLFileName.Replace(".xml", "." + timestamp + ".xml");
           return outXMLFileName;
       }
    }
}
