/*
 * Runs two Calculator calls through the logging sinks; Divide(2, 0) prints 1, not Infinity, since
 * LogSink replaces the result.
 */
using System;
using DotNetAOP.ServerContextSink.Framework;

namespace DotNetAOP.ServerContextSink.Demo
{
    internal class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            var obj = new Calculator();
            Console.WriteLine(obj.Add(1, 2));

            Console.WriteLine(obj.Divide(2, 0));
            Console.ReadLine();
        }
    }
}
