using System;
using System.Runtime.Remoting.Contexts;

namespace DotNetAOP.ServerContextSink.Framework
{
    /// <summary>
    /// 切面注入类
    /// </summary>
    [ObjectSinkChain]
    public abstract class ObjectWithAspects : ContextBoundObject
    {
    }
}
