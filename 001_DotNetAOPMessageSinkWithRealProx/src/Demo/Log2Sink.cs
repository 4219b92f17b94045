/*
 * Second aspect sink in the demo chain. On a synchronous call it prints a fixed marker line,
 * passes the message unchanged to the sink it was built with, and returns that sink's reply as it
 * is. For asynchronous calls it wraps the caller's reply sink in an AsyncReplyHelperSink, so the
 * private AsyncProcessMessage overload logs the reply before the original reply sink receives it.
 */
using System;
using System.Runtime.Remoting.Messaging;
using DotNetAOP.MessageSinkWithRealProxy.Framework;
using System.Runtime.Remoting.Activation;

namespace DotNetAOP.MessageSinkWithRealProxy.Demo
{
    public class Log2Sink : IMessageSink
    {
        /// <summary>
        /// The next link, either another aspect sink or the TerminatorSink that runs the real call;
        /// it is fixed at construction.
        /// </summary>
        private readonly IMessageSink _nextSink;

        public Log2Sink(IMessageSink nextSink)
        {
            _nextSink = nextSink;
        }

        public IMessage SyncProcessMessage(IMessage msg)
        {
            IMethodReturnMessage returnMessage = null;
            Console.WriteLine("第二个处理器");
            returnMessage = (IMethodReturnMessage)NextSink.SyncProcessMessage(msg);
            return returnMessage;
        }

        public IMessageSink NextSink
        {
            get
            {
                return _nextSink;
            }
        }

        /// <summary>
        /// 阻塞与非阻塞（异步）
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="replySink"></param>
        /// <returns></returns>
        public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink)
        {
            // The method group binds to the private single-argument overload, which is the only
            // one that matches the delegate's signature.
            AsyncReplyHelperSink.AsyncReplyHelperSinkDelegate delegates = AsyncProcessMessage;//委托对象
            replySink = new AsyncReplyHelperSink(replySink, delegates);//包装委托对象
            if (_nextSink != null)
            {
                return _nextSink.AsyncProcessMessage(msg, replySink);
            }
            else
            {
                return null;
            }

        }
        private IMessage AsyncProcessMessage(IMessage msg)
        {
            IMethodCallMessage callMsg = msg as IMethodCallMessage;
            IConstructionCallMessage actMsg = callMsg as IConstructionCallMessage;
            if (actMsg != null)
            {
                Console.WriteLine("构造函数:\t" + actMsg.MethodName);
            }
            else
            {
                Console.WriteLine("普通方法:\t" + callMsg.MethodName);
            }
            return msg;
        }
    }
}
