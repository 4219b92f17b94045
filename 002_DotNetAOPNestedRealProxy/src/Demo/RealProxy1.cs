/*
 * An aspect layer that logs each intercepted call's method name on the way in and its return value
 * on the way out. It passes both messages through unchanged, so the next layer sees the same call
 * and the caller gets the same result.
 */
using System;
using System.Runtime.Remoting.Messaging;
using DotNetAOP.NestedRealProxy.Framework;

namespace DotNetAOP.NestedRealProxy.Demo
{
    class RealProxy1 : RealProxyTemplate
    {
        /// <summary>
        /// 构造函数(本类只有这么一个构造函数)
        /// </summary>
        /// <param name="type"></param>
        /// <param name="target"></param>
        public RealProxy1(Type type, MarshalByRefObject target)
            :base(type,target)
        {
        }

        /// <summary>
        /// 在这里可以针对代理的方法调用设置对方法调用请求信息进行微调，这个方法是在外部方法调用之前的
        /// </summary>
        /// <param name="call"></param>
        /// <returns></returns>
        public override IMethodCallMessage PreProcessMessage(IMethodCallMessage call)
        {
            // Returning call itself forwards the request unaltered to the inner layer.
            Console.WriteLine("第1个代理调用:" + call.MethodName);
            //这里就是需要拦截的地方，这里1表示是一代理的类
            return call;
        }

        /// <summary>
        /// 在这里可以针对方法调用返回的结果对象进行一些微调步骤，这个方法是外部的方法调用之后的
        /// </summary>
        /// <param name="back"></param>
        /// <returns></returns>
        public override IMethodReturnMessage PostProcessMessage(IMethodReturnMessage back)
        {
            // For Add(1, 2) this prints 3.
            Console.WriteLine("第1个代理返回:" + back.ReturnValue.ToString());
            //这里就是需要拦截的地方，这里1表示是一代理的类
            return back;
        }
    }
}
