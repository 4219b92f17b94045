/*
 * Tests the context-sink demo, where classes derived from ObjectWithAspects run their attributes'
 * sinks without a hand-built proxy. The tests check sink output for construction and calls,
 * LogSink's handling of a throwing method, and an asynchronous call pushed through a chain built
 * from CreateAspectSink and ended by ReplyingSink.
 */
using System;
using System.Runtime.Remoting.Messaging;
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

    /// <summary>
    /// Ends a sink chain: answers an asynchronous call on the reply sink, and keeps the reply it is handed.
    /// </summary>
    internal class ReplyingSink : IMessageSink
    {
        /// <summary>
        /// Holds the last message received synchronously, which the async test reads as the reply.
        /// </summary>
        public IMessage Reply;

        public IMessage SyncProcessMessage(IMessage msg)
        {
            Reply = msg;
            return msg;
        }

        public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink)
        {
            // Builds a return value of 3 for the call and sends it to the reply sink it was given,
            // then returns no control object.
            replySink.SyncProcessMessage(new ReturnMessage(3d, null, 0, null, (IMethodCallMessage) msg));
            return null;
        }

        public IMessageSink NextSink
        {
            get { return null; }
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
                // Constructed with new, so the constructor also passes the sinks and prints the
                // first two expected lines.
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

        [Fact]
        public void AsyncReplyIsLoggedByEachSinkOnItsWayBack()
        {
            ReplyingSink end = new ReplyingSink();
            IMessageSink chain = end;
            foreach (AspectAttribute attr in typeof(Calculator).GetCustomAttributes(typeof(AspectAttribute), true))
                chain = attr.CreateAspectSink(chain);
            // These remoting headers name the method, its type, the overload signature and the
            // arguments for Add(1, 2).
            MethodCall call = new MethodCall(new[]
            {
                new Header("__MethodName", "Add"),
                new Header("__TypeName", typeof(Calculator).AssemblyQualifiedName),
                new Header("__MethodSignature", new[] { typeof(double), typeof(double) }),
                new Header("__Args", new object[] { 1d, 2d }),
            });

            // end is also passed as the reply sink, so a reply that reaches it is stored in Reply
            // for the final assertion.
            string[] lines = ConsoleCapture.Lines(() => chain.AsyncProcessMessage(call, end));

            Assert.Equal(new[] { "普通方法:\tAdd", "普通方法:\tAdd" }, lines);
            Assert.Equal(3d, ((IMethodReturnMessage) end.Reply).ReturnValue);
        }
    }
}
