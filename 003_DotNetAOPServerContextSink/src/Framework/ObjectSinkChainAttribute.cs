/*
 * Context attribute on ObjectWithAspects that puts each new instance in a context holding a
 * ServerContextSinkChainProperty, which builds the aspect sinks.
 */
using System;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Contexts;

namespace DotNetAOP.ServerContextSink.Framework
{
    /// <summary>
    /// 切面继承属性
    /// 过滤器注入类
    /// 重写了构造器的注入类
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal class ObjectSinkChainAttribute : ContextAttribute
    {
        /// <summary>
        /// The string becomes AttributeName, the property's name and the key IsContextOK looks up.
        /// </summary>
        public ObjectSinkChainAttribute()
            : base("ServerContextSink_Framework_ObjectSinkChainAttribute")
        {
        }

        public override void GetPropertiesForNewContext(IConstructionCallMessage ctorMsg)
        {
            var type = ctorMsg.ActivationType;
            ctorMsg.ContextProperties.Add(new ServerContextSinkChainProperty(type, AttributeName));
        }
        /// <summary>
        /// 判断是否上下文都是当前切面属性或上下文属性
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="ctorMsg"></param>
        /// <returns></returns>
        public override bool IsContextOK(Context ctx, IConstructionCallMessage ctorMsg)
        {
            // A new context is needed unless the current one already holds a property with this
            // name.
            return ctx.GetProperty(AttributeName) != null;
        }
    }
}
