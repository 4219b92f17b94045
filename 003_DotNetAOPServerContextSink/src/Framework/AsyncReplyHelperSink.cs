/*
 * Reply sink that lets a sink run a delegate over an asynchronous reply and then hands the
 * delegate's result to the wrapped reply sink.
 */
using System;
using System.Runtime.Remoting.Messaging;

namespace DotNetAOP.ServerContextSink.Framework
{
    /// <summary>
    /// 异步类调用
    /// </summary>
    internal class AsyncReplyHelperSink : IMessageSink
    {
        /// <summary>
        /// 下一个处理器
        /// </summary>
        private IMessageSink _nextSink = null;

        /// <summary>
        /// 处理委托
        /// </summary>
        private AsyncReplyHelperSinkDelegate _delegate = null;

        public AsyncReplyHelperSink(IMessageSink nextSink, AsyncReplyHelperSinkDelegate delegates)
        {
            _nextSink = nextSink;
            _delegate = delegates;
        }

        /// <summary>
        /// 不执行
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="replySink"></param>
        /// <returns></returns>
        public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink)
        {
            // Asynchronous messages sent here are neither processed nor forwarded.
            return null;
        }

        public IMessageSink NextSink
        {
            get { return _nextSink; }
        }
        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public IMessage SyncProcessMessage(IMessage msg)
        {
            if (_delegate == null)
                return new ReturnMessage(new Exception("没有处理消息委拖"), (IMethodCallMessage)msg);
            var newMsg = _delegate.Invoke(msg);
            // The delegate's return value, not the original reply, is what the wrapped reply sink
            // receives.
            return _nextSink.SyncProcessMessage(newMsg);
        }
        /// <summary>
        /// 异步委托类型
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public delegate IMessage AsyncReplyHelperSinkDelegate(IMessage msg);
    }
}
