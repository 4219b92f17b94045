/*
 * Builds the proxy chain when an aspect-bearing class is constructed. The raw instance is wrapped
 * by a terminator proxy, then each aspect attribute found on the type wraps the current outermost
 * proxy in turn. The last wrapper is what the caller receives.
 */
using System;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting;
using System.Reflection;
using System.Runtime.Remoting.Contexts;

namespace DotNetAOP.NestedRealProxy.Framework
{
    /// <summary>
    /// NestedRealProxy的特性
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    class NestedRealProxyAttribute : ProxyAttribute
    {
        /// <summary>
        /// 创建真实的实例对象（对象不是C#可存取的，能存取的仅是它的透明代理）
        /// </summary>
        /// <param name="serverType">被包装的类的类型</param>
        /// <returns>透明代理</returns>
        public override MarshalByRefObject CreateInstance(Type serverType)
        {
            //创建被代理的对象,即ObjectWithAspects的子类
            MarshalByRefObject target = base.CreateInstance(serverType);

            //构建NestedRealProxyTerminator代理终结点
            target = (MarshalByRefObject)(new NestedRealProxyTerminator(serverType, target).GetTransparentProxy());

            // Inherited attributes are included, so aspects declared on a base class also apply.
            AspectAttribute[] aas = GetAspectAttributes(serverType);
            foreach (AspectAttribute aa in aas)
            {
                // Each new layer's target is the previous layer's transparent proxy, so the last
                // attribute in the array ends up outermost and sees calls first and results last.
                target = (MarshalByRefObject)aa.CreateRealProxy(target.GetType(), target).GetTransparentProxy();
            }

            //返回被包装后的最外层代理
            return target;
        }

        /// <summary>
        /// 获取类型的切面属性
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private AspectAttribute[] GetAspectAttributes(Type type)
        {
            return (AspectAttribute[])type.GetCustomAttributes(typeof(AspectAttribute), true);
        }
    }
}
