/*
 * Context property that remembers the activated type and builds a server context sink chain of one
 * sink per aspect attribute on it.
 */
using System;
using System.Runtime.Remoting.Contexts;
using System.Reflection;
using System.Runtime.Remoting.Messaging;

namespace DotNetAOP.ServerContextSink.Framework
{
    /// <summary>
    /// 提供属性
    /// </summary>
    [Serializable]
    internal class ServerContextSinkChainProperty : IContextProperty , IContributeServerContextSink
    {
        private string _name;
        private Type _type;

        public ServerContextSinkChainProperty(System.Type type, string name)
        {
            _name = name;
            _type = type;
        }

        private AspectAttribute[] GetAspectAttributes(Type type)
        {
            // Reads _type, not the parameter, with inheritance on, so aspect attributes declared
            // on base classes also contribute.
            return (AspectAttribute[]) _type.GetCustomAttributes(typeof (AspectAttribute), true);
        }
        #region IContextProperty 成员

        public void Freeze(Context newContext)
        {
            
        }

        public bool IsNewContextOK(Context newCtx)
        {
            // Accepts any new context, so it never blocks context creation.
            return true;
        }

        public string Name
        {
            get { return _name; }
        }

        #endregion

        #region IContributeServerContextSink 成员

        public IMessageSink GetObjectSink(MarshalByRefObject obj, IMessageSink nextSink)
        {
            var attrs = GetAspectAttributes(_type);
            for (var i = 0; i < attrs.Length; i++)
            {
                var attr = attrs[i];
                nextSink = attr.CreateAspectSink(nextSink);
            }
            return nextSink;
        }

        public IMessageSink GetServerContextSink(IMessageSink nextSink)
        {
            var attrs = GetAspectAttributes(_type);
            for (var i = 0; i < attrs.Length; i++)
            {
                var attr = attrs[i];
                // Each new sink wraps the previous one, so the last attribute in the array is
                // outermost and sees calls first; with [A, B], B(A(next)) is returned, and with no
                // attributes nextSink comes back unchanged.
                nextSink = attr.CreateAspectSink(nextSink);
            }
            return nextSink;
        }

        #endregion
    }
}
