/*
 * Class attribute that the context property asks to build a Log2Sink wrapped around whatever sink
 * chain has been built so far.
 */
using System;
using System.Runtime.Remoting.Messaging;
using DotNetAOP.ServerContextSink.Framework;

namespace DotNetAOP.ServerContextSink.Demo
{
    /// <summary>
    /// 日志属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class Log2SinkAttribute : AspectAttribute
    {
        public override IMessageSink CreateAspectSink(IMessageSink nextSink)
        {
            return new Log2Sink(nextSink);
        }
    }
}
