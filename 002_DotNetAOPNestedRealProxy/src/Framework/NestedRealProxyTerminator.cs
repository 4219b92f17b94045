/*
 * The innermost proxy layer, which turns intercepted messages into real work on the wrapped
 * object. A construction message runs the object's constructor and is answered with this layer's
 * own transparent proxy. Any other method call is executed directly on the object.
 */
using System;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Services;
using System.Runtime.Remoting.Contexts;

namespace DotNetAOP.NestedRealProxy.Framework
{
    /// <summary>
    /// NestedRealProxy的终结，即最里面那层代理
    /// </summary>
    class NestedRealProxyTerminator : RealProxy
    {
        //最原始的MarshalByRefObject
        MarshalByRefObject _target = null;

        /// <summary>
        /// NestedRealProxyTerminator构造函数
        /// </summary>
        /// <param name="type">被包装对象的类型</param>
        /// <param name="target">被包装对象</param>
        public NestedRealProxyTerminator(Type type, MarshalByRefObject target)
            :base(type)
        {
            _target = target;
        }

        /// <summary>
        /// 调用代理对象的方法
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public override IMessage Invoke(IMessage msg)
        {
            // Construction messages also implement IMethodCallMessage, so this cast covers both
            // kinds.
            IMethodCallMessage call = (IMethodCallMessage)msg;

            IConstructionCallMessage ctor = call as IConstructionCallMessage;
            IMethodReturnMessage ret = null;
            if (ctor != null)
            {
                RealProxy realProxy = RemotingServices.GetRealProxy(_target);
                // The real proxy behind the wrapped object runs its constructor with the
                // constructor arguments carried in ctor.
                ret = realProxy.InitializeServerObject(ctor);

                //外部的第一个RealProxy的InitializeServerObject方法已经在这个构造函数中对第二个RealProxy真实的对象执行了初始化，
                //但是外部的第一个RealProxy的InitializeServerObject方法返回的构建IMessag处理方式有问题，出错的根本原因问题不清楚
                //getTransparentProxy方法内部也是出于相同的问题
                ret = EnterpriseServicesHelper.CreateConstructionReturnMessage(ctor, (MarshalByRefObject)GetTransparentProxy());
                return ret;
            }
            else
            {
                // ExecuteMessage invokes the method on the target and packages its return value or
                // thrown exception into a return message.
                ret = RemotingServices.ExecuteMessage(_target, call);
            }

            return ret;
        }
    }
}
