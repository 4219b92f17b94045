/*
 * Abstract base that carries AOPProxy, so any class derived from it is created behind a
 * MessageChainProxy.
 */
using System;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting.Messaging;


namespace DotNetAOP.MessageSinkWithRealProxy.Framework
{
    [AOPProxy]
    public abstract class ObjectWithAspects : ContextBoundObject
    {
    }
}
