using System;
using System.IO;
using Xunit;

namespace DotNetAOP.Tests
{
    /// <summary>
    /// The console is shared, so every test that captures it runs in this one collection.
    /// </summary>
    [CollectionDefinition("Console")]
    public class ConsoleCollection
    {
    }

    internal static class ConsoleCapture
    {
        /// <summary>
        /// Runs the action with the console redirected and returns the lines it printed.
        /// </summary>
        public static string[] Lines(Action action)
        {
            TextWriter original = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(original);
            }
            return writer.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
