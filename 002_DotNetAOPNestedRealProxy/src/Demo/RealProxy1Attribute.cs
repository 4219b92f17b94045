using System;
using DotNetAOP.NestedRealProxy.Framework;

namespace DotNetAOP.NestedRealProxy.Demo
{
    /// <summary>
    /// 第1个代理Attribute
    /// </summary>
    class RealProxy1Attribute : AspectAttribute
    {
        /// <summary>
        /// 创建第1个代理
        /// </summary>
        /// <param name="serverType"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        public override RealProxyTemplate CreateRealProxy(Type serverType, MarshalByRefObject target)
        {
            // The target passed in is the proxy built so far, and the layer returned here wraps
            // it.
            return new RealProxy1(serverType, target);
        }
    }
}
