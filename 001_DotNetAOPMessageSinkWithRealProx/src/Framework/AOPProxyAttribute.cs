/*
 * Proxy attribute carried by ObjectWithAspects. When a derived class is instantiated, the runtime
 * calls CreateInstance. CreateInstance lets the base create the object, then returns the
 * transparent proxy of a MessageChainProxy wrapped around it. Every later message, including the
 * constructor message, then passes through that proxy's Invoke.
 */
using System;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting;

namespace DotNetAOP.MessageSinkWithRealProxy.Framework
{
    [AttributeUsage(AttributeTargets.Class)]
    public class AOPProxyAttribute : ProxyAttribute
    {
        /// <summary>
        /// 如果ContextBoundObject派生类标记了ProxyAttribute或继承类ProxyAttribute的类，
        /// 在创建派生类的实例时， 在创建真正的实例时，会调用ProxyAttribute的CreateInstance方法,
        /// 那么就可以在这个方法里，创建真正的实例之后，做些自己额外的操作。 
        /// PS: 这个类需要继承一个ContextBoundObject类，而且这个类也必须标有此特性才会有用。
        /// </summary>
        /// <param name="serverType"></param>
        /// <returns></returns>
        public override MarshalByRefObject CreateInstance(Type serverType)
        {
            MarshalByRefObject target = base.CreateInstance(serverType);
            RealProxy proxy = new MessageChainProxy(serverType, target);
            return (MarshalByRefObject)proxy.GetTransparentProxy();
        }
    }
}
