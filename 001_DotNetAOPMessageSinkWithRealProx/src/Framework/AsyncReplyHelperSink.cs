/*
 * Reply-side wrapper used by the aspect sinks' asynchronous paths. When a reply is delivered to it
 * synchronously, it first runs the stored delegate on the message, then hands the delegate's
 * result to the wrapped reply sink. Asynchronous delivery to it does nothing and returns null.
 */
using System;
using System.Runtime.Remoting.Messaging;

namespace DotNetAOP.MessageSinkWithRealProxy.Framework
{
    /// <summary>
    /// 定义一个帮助类，目的是在异步调用的回复消息返回时，
    /// 先通过委托处理消息，再交给下一个Sink。
    /// </summary>
    internal class AsyncReplyHelperSink : IMessageSink
    {
        private IMessageSink _nextSink = null;//下一个消息处理对象（Sink）
        private AsyncReplyHelperSinkDelegate _delegate = null;

        public AsyncReplyHelperSink(IMessageSink nextSink, AsyncReplyHelperSinkDelegate delegates)
        {
            _nextSink = nextSink;
            _delegate = delegates;
        }

        /// <summary>
        /// 不处理异步消息，直接返回null
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="replySink"></param>
        /// <returns></returns>
        public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink)
        {
            return null;
        }

        public IMessageSink NextSink
        {
            get { return _nextSink; }
        }

        public IMessage SyncProcessMessage(IMessage msg)
        {
            // Without a delegate, the reply becomes an exception return message; the cast requires
            // msg to be a method call message.
            if (_delegate == null)
            {
                return new ReturnMessage(new Exception("没有处理消息委拖"), (IMethodCallMessage)msg);
            }
            else
            {
                //通过委托处理消息
                IMessage syncMsg = _delegate(msg);
                //交给下一个Sink处理
                return _nextSink.SyncProcessMessage(syncMsg);
            }
        }

        public delegate IMessage AsyncReplyHelperSinkDelegate(IMessage msg);
    }
}
