/*
 * Sink that logs each call by kind and name, and for ordinary methods inspects the result returned
 * from the rest of the chain. A result counted as a failure, either an exception or a non-finite
 * double, is logged and replaced with a return value of 1 and no exception, so the caller never
 * sees the failure. Asynchronous calls are only logged, through a wrapping reply sink.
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
    public class LogSink : IMessageSink
    {
        private readonly IMessageSink _nextSink;

        public LogSink(IMessageSink nextSink)
        {
            _nextSink = nextSink;
        }

        public IMessage SyncProcessMessage(IMessage msg)
        {
            var callMsg = msg as IMethodCallMessage;
            var constructCallMsg = callMsg as IConstructionCallMessage;
            IMethodReturnMessage returnMsg = null;

            if (constructCallMsg != null)
            {
                Console.WriteLine("构造函数:\t" + constructCallMsg.MethodName);
                // Constructor calls are passed on without inspecting the result.
                returnMsg = (IMethodReturnMessage)NextSink.SyncProcessMessage(msg);
            }
            else
            {
                Console.WriteLine("普通方法:\t" + callMsg.MethodName);
                returnMsg = (IMethodReturnMessage)NextSink.SyncProcessMessage(msg);

                var hasException = false;
                // Floating division by zero does not throw, so an infinite or NaN double is treated as
                // a failure as well.
                if (returnMsg.ReturnValue is double)
                {
                    if (double.IsInfinity((double) returnMsg.ReturnValue) || double.IsNaN((double) returnMsg.ReturnValue))
                        hasException = true;
                }
                if (!hasException)
                {
                    // Checked only when the double test did not already flag a failure.
                    hasException = returnMsg.Exception != null;
                }
                if (!hasException)
                {
                    Console.WriteLine("返回结果为:" + returnMsg.ReturnValue);
                }
                else
                {
                    Console.WriteLine("出现异常了:\t" + returnMsg.ReturnValue);
                    // The replacement keeps the logical call context and echoes the original call;
                    // for example Divide(2, 0) yields +Infinity, so the caller gets 1.
                    returnMsg = new ReturnMessage(1d,null,0,returnMsg.LogicalCallContext,callMsg);    
                }
            }
            // Constructor replies and successful results are returned as received.
            return returnMsg;
        }

        public IMessageSink NextSink
        {
            get { return _nextSink; }
        }

        public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink)
        {
            // As in Log2Sink, the helper runs the private overload on the reply before handing it
            // to the original reply sink.
            replySink = new AsyncReplyHelperSink(replySink, AsyncProcessMessage);

            if (_nextSink != null)
            {
                return _nextSink.AsyncProcessMessage(msg, replySink);
            }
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
