using System;
using DotNetAOP.ServerContextSink.Demo;
using DotNetAOP.ServerContextSink.Framework;
using Xunit;

namespace DotNetAOP.Tests
{
    [LogSink]
    public class ServerContextThrower : ObjectWithAspects
    {
        public double Fail()
        {
            throw new InvalidOperationException();
        }
    }

    [Collection("Console")]
    public class ServerContextSinkTests
    {
        [Fact]
        public void CalculatorRunsThroughTheContextSinksWithLogSinkOutermost()
        {
            double sum = 0, quotient = 0;
            string[] lines = ConsoleCapture.Lines(() =>
            {
                Calculator cal = new Calculator();
                sum = cal.Add(1, 2);
                quotient = cal.Divide(2, 0);
            });

            Assert.Equal(3d, sum);
            Assert.Equal(1d, quotient);
            Assert.Equal(new[]
            {
                "构造函数:\t.ctor", "第二个处理器",
                "普通方法:\tAdd", "第二个处理器", "返回结果为:3",
                "普通方法:\tDivide", "第二个处理器", "出现异常了:\tInfinity",
            }, lines);
        }

        [Fact]
        public void LogSinkTurnsAThrownExceptionIntoOne()
        {
            double result = 0;
            string[] lines = ConsoleCapture.Lines(() =>
            {
                ServerContextThrower thrower = new ServerContextThrower();
                result = thrower.Fail();
            });

            Assert.Equal(1d, result);
            Assert.Contains("出现异常了:\t", lines);
        }
    }
}
