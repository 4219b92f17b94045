/*
 * Base class for aspect attributes. MessageChainProxy finds every attribute of this type on the
 * target class and calls CreateAspectSink on each one, passing the link that the new sink must
 * forward to.
 */
using System;
using System.Runtime.Remoting.Messaging;

namespace DotNetAOP.MessageSinkWithRealProxy.Framework
{
    /// <summary>
    /// 这个属性是通过MessageSink技术实现AOP的方式。
    /// 这个属性类必须实现CreateAspectSink方法。在这个方法中，必须通过参数中传入的Sink对象（它是MessageSink链中的一个环节）来生成一个用户自定义的Sink环节。
    /// 通过LogSink对象的SyncProcessMessage方法，可以获取到IMessage的实例，
    /// 通过IMessage的实例可以获取到更多的对象执行上下文等信息，因此，我们可以根据不同的上下文信息生成不同的MessageSink来实现多种功能。
    /// </summary>
    public abstract class AspectAttribute : Attribute
    {
        public abstract IMessageSink CreateAspectSink(IMessageSink nextSink);
    }
}
