/*
 * Appends timestamped lines to the log file named at construction, each starting with the local
 * DateTime.Now text and a colon.
 */
using System;
using System.IO;

namespace ODataRegression.Framework.Core.Shared
{
    /// <summary>
    /// Implements a simple logger
    /// </summary>
    public class Logger
    {

        private string logFileName;

        public Logger(string logFileName)
        {
            this.logFileName = logFileName;
        }

        public void LogInformation(string message)
        {
            // Opening in append mode on every call creates the file if it is missing and releases
            // it after the write, so no handle stays open between calls.
            TextWriter twLogTextFile = new StreamWriter(logFileName, true);
            twLogTextFile.WriteLine(string.Format("{0}:{1}", DateTime.Now.ToString(), message));
            twLogTextFile.Close();
            twLogTextFile.Dispose();
        }

        public void LogException(Exception e)
        {
            // A null exception writes nothing; otherwise the message and stack trace are written,
            // then only the direct inner exception's message and trace, not deeper ones.
            if (e != null)
            {
                TextWriter twLogTextFile = new StreamWriter(logFileName, true);

                twLogTextFile.WriteLine(string.Format("{0}:{1}", DateTime.Now.ToString(), e.Message));
                twLogTextFile.WriteLine(e.StackTrace);
                if (e.InnerException != null)
                {
                    twLogTextFile.WriteLine(e.InnerException.Message);
                    twLogTextFile.WriteLine(e.InnerException.StackTrace);
                }

                twLogTextFile.Close();
                twLogTextFile.Dispose();
            }
        }

    }
}
