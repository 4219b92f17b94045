/*
 * Marks a class so that MessageChainProxy puts a Log2Sink into its chain; each intercepted call
 * gets a new sink that wraps the link passed in.
 */
using System;
using DotNetAOP.MessageSinkWithRealProxy.Framework;
using System.Runtime.Remoting.Messaging;

namespace DotNetAOP.MessageSinkWithRealProxy.Demo
{
    [AttributeUsage(AttributeTargets.Class)]
    public class Log2SinkAttribute : AspectAttribute
    {
        public override IMessageSink CreateAspectSink(IMessageSink nextSink)
        {
            return new Log2Sink(nextSink);
        }
    }
}
