/*
 * Echoes text to the console and to debug listeners, where Debug.WriteLine emits only in DEBUG
 * builds; exceptions log just a prefixed message, with no stack trace.
 */
using System;
using System.Diagnostics;

namespace ODataTestFrameworkCore.shared
{
    public class ConsoleLogger
    {
        public static void LogMessage(string message)
        {
            Console.WriteLine(message);
            Debug.WriteLine(message);
        }

        public static void LogException(Exception exp)
        {
            Console.WriteLine("Errro: " + exp.Message);
            Debug.WriteLine("Errro: " + exp.Message);
        }
    }
}
