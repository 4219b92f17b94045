using System;
using DotNetAOP.NestedRealProxy.Framework;

namespace DotNetAOP.NestedRealProxy.Demo
{
    /// <summary>
    /// 第2个代理Attribute
    /// </summary>
    class RealProxy2Attribute : AspectAttribute
    {
        /// <summary>
        /// 创建第2个代理
        /// </summary>
        /// <param name="serverType"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        public override RealProxyTemplate CreateRealProxy(Type serverType, MarshalByRefObject target)
        {
            // The proxy created here wraps whichever layer was built before it.
            return new RealProxy2(serverType, target);
        }
    }
}
