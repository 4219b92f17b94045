/*
 * Demo entry point. Creating Calculator goes through the aspect proxy, so LogSink and Log2Sink log
 * the construction and both calls. Add(1, 2) prints 3. Divide(2, 0) gives infinity, which LogSink
 * replaces, so the program prints 1.
 */
using System;
using System.Runtime.Remoting.Messaging;
using DotNetAOP.MessageSinkWithRealProxy.Framework;

namespace DotNetAOP.MessageSinkWithRealProxy.Demo
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Calculator cal = new Calculator();
            /* 1.调用方法 */
            Console.WriteLine(cal.Add(1, 2));

            /* 2.发生异常 */
            Console.WriteLine(cal.Divide(2, 0));
            Console.ReadLine();
        }
    }

    [LogSink]
    [Log2Sink]
    public class Calculator:ObjectWithAspects
    { 
        public double Add(double a,double b)
        {
            return a + b;
        }

        public double Divide(double a, double b)
        {
            return a / b;
        }
    }
}
