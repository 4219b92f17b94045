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
    /// 具体方法逻辑功能的基类，这个类本身必须是ContextBoundObject的子类，否则上下文代理不到类的方法
    /// </summary>
    [NestedRealProxy]
    public abstract class ObjectWithAspects : ContextBoundObject
    {
    }
}
