/*
 * Innermost link of the sink chain: it has no next sink and hands the message to a delegate, which
 * MessageChainProxy sets to its ProcessMessage to run the real call. A missing delegate yields an
 * exception return message. Asynchronous processing throws NotImplementedException, so an
 * asynchronous call forwarded this far fails.
 */
using System;
using System.Runtime.Remoting.Messaging;

namespace DotNetAOP.MessageSinkWithRealProxy.Framework
{
    /// <summary>
    /// 在MessageChain中的所有拦截器执行之后，
    /// 我们还需要一个类最后来执行真正的方法调用。
    /// 这样，真正可以执行的部分就相当于方法执行链中的一个点，把它和其他的Sink处理类总结为一个完整的消息链。
    /// </summary>
    public class TerminatorSink : IMessageSink
    {
        private MarshalByRefObject _target;
        private MessageTerminatorDelegate _delegate;

        public delegate IMessage MessageTerminatorDelegate(IMessage msg);

        public TerminatorSink(MarshalByRefObject target, MessageTerminatorDelegate d)
        {
            _target = target;
            _delegate = d;
        }

        public IMessage SyncProcessMessage(IMessage msg)
        {
            if (_delegate == null) return new ReturnMessage(new Exception("没有处理消息的委拖"), (IMethodCallMessage)msg);
            return _delegate(msg);
        }

        public IMessageSink NextSink
        {
            get 
            {
                return null;
            }
        }

        public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink)
        {
            throw new NotImplementedException("TerminatorSink 不支持异步处理消息");
        }
    }
}
