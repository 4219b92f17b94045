/*
 * Message sink that prints a fixed marker line before passing each synchronous call on, and logs
 * each asynchronous reply through a helper sink that wraps the caller's reply sink.
 */
using System;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Messaging;
using DotNetAOP.ServerContextSink.Framework;

namespace DotNetAOP.ServerContextSink.Demo
{
    /// <summary>
    /// 日志处理器
    /// </summary>
    public class Log2Sink : IMessageSink
    {
        private readonly IMessageSink _nextSink;

        public Log2Sink(IMessageSink nextSink)
        {
            _nextSink = nextSink;
        }

        public IMessage SyncProcessMessage(IMessage msg)
        {
            IMethodReturnMessage returnMsg = null;

            Console.WriteLine("第二个处理器");

            // The reply is cast to IMethodReturnMessage and returned unchanged; this sink alters
            // neither the call nor the result.
            returnMsg = (IMethodReturnMessage) NextSink.SyncProcessMessage(msg);

            return returnMsg;
        }

        public IMessageSink NextSink
        {
            get { return _nextSink; }
        }

        public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink)
        {
            // Wrapping makes the reply pass through the private overload below, which logs it,
            // before it reaches the original reply sink.
            replySink = new AsyncReplyHelperSink(replySink, AsyncProcessMessage);

            if (_nextSink != null)
            {
                return _nextSink.AsyncProcessMessage(msg, replySink);
            } 
            // With no next sink nothing is dispatched, so the reply sink is never invoked.
            return null;
        }

        private IMessage AsyncProcessMessage(IMessage msg)
        {
            var callMsg = (msg as IMethodMessage);
            var constructCallMsg = (callMsg as IConstructionCallMessage);
            if (constructCallMsg != null)
            {
                Console.WriteLine("构造函数:\t" + constructCallMsg.MethodName);
            }
            else
            {
                Console.WriteLine("普通方法:\t" + callMsg.MethodName);
            }
            return msg;
        }
    }
}
