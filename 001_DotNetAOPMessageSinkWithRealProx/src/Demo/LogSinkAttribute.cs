/*
 * Defines the first demo aspect. LogSink logs whether an intercepted message is a constructor call
 * or an ordinary method call, then forwards it down the chain, and for method calls it inspects
 * the reply. If the reply has a double result that is infinite or NaN, or carries an exception,
 * LogSink replaces it with a new return message whose value is 1.0. Any other result is printed
 * and returned unchanged, and constructor replies go back without inspection. The asynchronous
 * path works as in Log2Sink.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Contexts;
using DotNetAOP.MessageSinkWithRealProxy.Framework;
using System.Runtime.Remoting.Activation;

namespace DotNetAOP.MessageSinkWithRealProxy.Demo
{
    /**
     * MessageSink链----->处理的方向是从外边向里面进行
     * 在消息被调用的时候，消息会按照拦截器的NextSink属性向下分发，
     * 最终，用来描述处理方法的消息将会在消息链的尾部进行执行并返回结果。
     * **/
    [AttributeUsage(AttributeTargets.Class)]
    public class LogSinkAttribute : AspectAttribute
    {
        public override IMessageSink CreateAspectSink(IMessageSink nextSink)
        {
            return new LogSink(nextSink);
        }
    }

    //日志记录与改变返回结果
    public class LogSink : IMessageSink
    {
        /// <summary>
        /// The next link in the chain, set once by the constructor.
        /// </summary>
        private readonly IMessageSink _nextSink;

        public LogSink(IMessageSink nextSink)
        {
            _nextSink = nextSink;
        }

        public IMessage SyncProcessMessage(IMessage msg)
        {
            // A construction call message is also a method call message, so the second cast is
            // what separates constructor activation from ordinary calls.
            IMethodCallMessage callMsg = msg as IMethodCallMessage;
            IConstructionCallMessage actMsg = callMsg as IConstructionCallMessage;
            IMethodReturnMessage returnMessage = null;
            if (actMsg != null)
            {
                Console.WriteLine("构造函数:\t" + actMsg.MethodName);
                returnMessage = (IMethodReturnMessage)NextSink.SyncProcessMessage(msg);
            }
            else
            {
                Console.WriteLine("普通方法:\t" + callMsg.MethodName);
                returnMessage = (IMethodReturnMessage)NextSink.SyncProcessMessage(msg);
                //如果需要改变返回的结果
                bool change = false;

                // The infinity and NaN check only applies to double results; a boxed value of another
                // type skips it.
                if (returnMessage.ReturnValue is double)
                {
                    // For example, Calculator.Divide(2, 0) yields double.PositiveInfinity, so
                    // change becomes true and the caller receives 1 instead.
                    if (double.IsInfinity((double)returnMessage.ReturnValue) || double.IsNaN((double)returnMessage.ReturnValue))
                        change = true;
                }

                // This check runs only when the value test has not already decided; a reply that
                // carries an exception gets the same replacement.
                if (change == false && returnMessage.Exception != null)
                {
                    change = true;
                }

                if (change == false)
                {
                    Console.WriteLine("返回结果为:" + returnMessage.ReturnValue);
                }
                else
                {
                    Console.WriteLine("出现异常了:\t" + returnMessage.ReturnValue);
                    // The replacement carries 1.0 as its result, has no out arguments, and keeps
                    // the original logical call context, so the caller sees a normal return
                    // instead of the original value or exception.
                    returnMessage = new ReturnMessage((double)1, null, 0, returnMessage.LogicalCallContext, callMsg);
                }
                
            }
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
        ///target 之前的Sink调用的方式都是同步方式（如果我们只有同步方式）
        ///但是，可以使用异步的方式调用
        ///之所以可以使用异步的方式的主要原因是因为IMessageSink的两个方法（SyncProcessMessage，AsyncProcessMessage）
        /// </summary>
        public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink)
        {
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
