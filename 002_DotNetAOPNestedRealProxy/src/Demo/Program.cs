/*
 * Constructing Calculator builds its proxy chain, so each call below prints proxy trace lines
 * around its result.
 */
using System;

namespace DotNetAOP.NestedRealProxy.Demo
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Calculator cal = new Calculator();
            Console.WriteLine(cal.Add(1, 2));
            Console.WriteLine(cal.Divide(2, 0));

            Console.ReadLine();
        }
    }
}
