/*
 * Base for class attributes that each contribute one sink, wrapped around the given next sink.
 */
using System;
using System.Runtime.Remoting.Messaging;

namespace DotNetAOP.ServerContextSink.Framework
{
    /// <summary>
    /// 面向切面的属性
    /// </summary>
    public abstract class AspectAttribute : Attribute
    {
        public abstract IMessageSink CreateAspectSink(IMessageSink nextSink);
    }
}
