/*
 * A second aspect layer, the same as the first apart from its label: it prints the method name
 * before forwarding and the return value after, changing neither message. Which of the two layers
 * is outermost depends on the order of the attributes.
 */
using System;
using System.Runtime.Remoting.Messaging;
using DotNetAOP.NestedRealProxy.Framework;

namespace DotNetAOP.NestedRealProxy.Demo
{
    class RealProxy2 : RealProxyTemplate
    {
        /// <summary>
        /// 构造函数(本类只有这么一个构造函数)
        /// </summary>
        /// <param name="type"></param>
        /// <param name="target"></param>
        public RealProxy2(Type type, MarshalByRefObject target)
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
            // Any replacement message returned here would be what the inner layer invokes.
            Console.WriteLine("第2个代理调用:" + call.MethodName);
            //这里就是需要拦截的地方，这里2表示是二代理的类
            return call;
        }

        /// <summary>
        /// 在这里可以针对方法调用返回的结果对象进行一些微调步骤，这个方法是外部的方法调用之后的
        /// </summary>
        /// <param name="back"></param>
        /// <returns></returns>
        public override IMethodReturnMessage PostProcessMessage(IMethodReturnMessage back)
        {
            // Returning back unchanged hands the inner layer's result on to the next outer layer.
            Console.WriteLine("第2个代理返回:" + back.ReturnValue.ToString());
            //这里就是需要拦截的地方，这里2表示是二代理的类
            return back;
        }
    }
}
