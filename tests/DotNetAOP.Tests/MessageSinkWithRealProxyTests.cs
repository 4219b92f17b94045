/*
 * Tests that calls on a MarshalByRefObject wrapped in a MessageChainProxy pass through the sinks
 * named by the type's attributes, checking both returned values and console lines. Output is
 * captured through ConsoleCapture, so the class joins the shared Console collection.
 */
using System;
using System.Runtime.Serialization;
using DotNetAOP.MessageSinkWithRealProxy.Demo;
using DotNetAOP.MessageSinkWithRealProxy.Framework;
using Xunit;

namespace DotNetAOP.Tests
{
    /// <summary>
    /// LogSink is applied here so the second test can see how that sink handles a method that
    /// throws.
    /// </summary>
    [LogSink]
    public class MessageChainThrower : MarshalByRefObject
    {
        public double Fail()
        {
            throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Mono cannot construct through a custom proxy, so these tests wrap the proxy around an object
    /// themselves and drive the method-call path.
    /// </summary>
    [Collection("Console")]
    public class MessageSinkWithRealProxyTests
    {
        [Fact]
        public void CalculatorCallsRunThroughTheSinkChainInAttributeOrder()
        {
            // GetUninitializedObject skips the constructor, so only method calls go through the
            // proxy.
            MarshalByRefObject raw = (MarshalByRefObject)FormatterServices.GetUninitializedObject(typeof(Calculator));
            Calculator cal = (Calculator)new MessageChainProxy(typeof(Calculator), raw).GetTransparentProxy();
            double sum = 0, quotient = 0;
            string[] lines = ConsoleCapture.Lines(() =>
            {
                sum = cal.Add(1, 2);
                quotient = cal.Divide(2, 0);
            });

            Assert.Equal(3d, sum);
            Assert.Equal(1d, quotient);
            // Each call is expected to pass the sinks in this order, and Divide(2, 0) is expected
            // to return 1 with Infinity printed on its last line.
            Assert.Equal(new[]
            {
                "普通方法:\tAdd", "第二个处理器", "返回结果为:3",
                "普通方法:\tDivide", "第二个处理器", "出现异常了:\tInfinity",
            }, lines);
        }

        [Fact]
        public void LogSinkTurnsAThrownExceptionIntoOne()
        {
            MessageChainThrower thrower = (MessageChainThrower)new MessageChainProxy(typeof(MessageChainThrower), new MessageChainThrower()).GetTransparentProxy();
            double result = 0;
            string[] lines = ConsoleCapture.Lines(() => result = thrower.Fail());

            Assert.Equal(1d, result);
            Assert.Contains("出现异常了:\t", lines);
        }
    }
}
