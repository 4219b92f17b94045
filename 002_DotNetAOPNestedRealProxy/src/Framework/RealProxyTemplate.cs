/*
 * The base class for the aspect layers. Each layer holds the transparent proxy of the next inner
 * layer. On every call it lets the subclass adjust the outgoing call message, forwards that
 * message by invoking the inner real proxy directly, then lets the subclass adjust the returned
 * message before it goes outward.
 */
using System;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;

namespace DotNetAOP.NestedRealProxy.Framework
{
    /// <summary>
    /// 代理对象模板类，它的子类可以根据需要介入到代理对象的方法调用的不同步骤
    /// </summary>
    public abstract class RealProxyTemplate : RealProxy
    {
        //被代理的对象
        MarshalByRefObject _target = null;

        /// <summary>
        /// RealProxyTemplate构造函数
        /// </summary>
        /// <param name="type">被包装对象的类型</param>
        /// <param name="target">被包装对象</param>
        public RealProxyTemplate(Type type, MarshalByRefObject target)
            : base(type)
        {
            _target = target;
        }

        /// <summary>
        /// 虚方法，外部的子类必须实现的方法，PreProcessMessage方法是在代理方法调用过程之前的操作
        /// </summary>
        /// <param name="call"></param>
        /// <returns></returns>
        public abstract IMethodCallMessage PreProcessMessage(IMethodCallMessage call);


        /// <summary>
        /// 虚方法，外部的子类必须实现的方法，PostProcessMessage方法是在代理方法调用过程之后的操作
        /// </summary>
        /// <param name="back"></param>
        /// <returns></returns>
        public abstract IMethodReturnMessage PostProcessMessage(IMethodReturnMessage back);

        /// <summary>
        /// 调用代理对象的方法，模板方法设计模式，这个方法是父类的不变部分，但又需要调用子类的方法，以微调方法的调用流程
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public override IMessage Invoke(IMessage msg)
        {
            // Forwarding needs the real proxy behind _target, which exists only if the wrapped
            // object is a transparent proxy, such as the terminator's or another layer's.
            if (!RemotingServices.IsTransparentProxy(_target))
            {
                throw new NotSupportedException("对象不是透明代理");
            }

            // The message returned by PreProcessMessage, not the original, is what gets forwarded.
            msg = this.PreProcessMessage((IMethodCallMessage)msg);

            RealProxy realProxy = RemotingServices.GetRealProxy(_target);

            //方法调用返回
            IMethodReturnMessage ret = realProxy.Invoke(msg) as IMethodReturnMessage;

            // If the inner layer returned something other than a method return message, ret is
            // null here.
            ret = this.PostProcessMessage(ret);

            return ret;
        }

        /// <summary>
        /// 获取被代理了的对象
        /// </summary>
        /// <returns></returns>
        public MarshalByRefObject GetProxiedTarget()
        {
            return _target;
        }
    }
}
