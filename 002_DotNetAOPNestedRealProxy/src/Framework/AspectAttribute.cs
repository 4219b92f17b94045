using System;

namespace DotNetAOP.NestedRealProxy.Framework
{
    /// <summary>
    /// 切面：使用RealProxy方式
    /// </summary>
    public abstract class AspectAttribute : Attribute
    {
        /// <summary>
        /// 创建代理类，子类需实现这个
        /// </summary>
        /// <param name="serverType">被代理的对象类型</param>
        /// <param name="target">被代理的对象</param>
        /// <returns>透明代理</returns>
        public abstract RealProxyTemplate CreateRealProxy(Type serverType, MarshalByRefObject target);
    }
}
