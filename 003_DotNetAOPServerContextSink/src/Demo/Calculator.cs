/*
 * Plain arithmetic whose calls, through its aspect attributes and ObjectWithAspects base, pass
 * through the LogSink and Log2Sink chain.
 */
using DotNetAOP.ServerContextSink.Framework;

namespace DotNetAOP.ServerContextSink.Demo
{
    [Log2Sink]
    [LogSink]
    public class Calculator : ObjectWithAspects
    {
        public double Add(double a, double b)
        {
            return a + b;
        }

        public double Divide(double a, double b)
        {
            return a / b;
        }
    }
}
