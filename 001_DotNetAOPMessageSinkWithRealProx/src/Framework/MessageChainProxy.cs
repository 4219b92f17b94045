/*
 * RealProxy that intercepts every message sent to an aspect-bearing object. Invoke builds a fresh
 * sink chain for each message: a TerminatorSink that calls back into ProcessMessage sits
 * innermost, and each AspectAttribute on the class wraps the chain in turn. The message passes
 * through the chain synchronously. ProcessMessage then activates the target for a constructor
 * message, or executes the method on the target otherwise.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Services;

namespace DotNetAOP.MessageSinkWithRealProxy.Framework
{
    public class MessageChainProxy : RealProxy
    {
        /// <summary>
        /// The object created by AOPProxyAttribute; methods execute on it, and its own real proxy
        /// runs the constructor.
        /// </summary>
        private MarshalByRefObject _target;
        private Type _type;

        public MessageChainProxy(Type type, MarshalByRefObject target)
            : base(type)
        {
            _target = target;
            _type = type;
        }

        /// <summary>
        /// 基于IMessageSink接口来处理消息，拦截器定义了消息被执行之前和被执行之后的逻辑，当消息经过一层一层的sink的时候，
        /// 最后一个sink会触发业务流程的执行，当业务完成之后，消息会从这个sink继续往回的倒退，沿着前面的路径，
        /// 重新的倒推一层一层的往回执行，最终的target将会获得业务的处理结果。
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public override IMessage Invoke(IMessage msg)
        {
            //接下来我们判断该类是否标有继承了AspectAttribute的特性，如果有，我们就增加到消息链中
            IMessageSink nextSink = new TerminatorSink(_target, ProcessMessage);
            /* 自动安装用户定义的AspectMessageSink */
            AspectAttribute[] attributes = GetAspectAttributes(_type);
            //此处循环应该是后调用到先调用（或者说是越前执行越是处于外层的拦截
            for (int i = attributes.Length - 1; i >= 0; i--)
            {
                // Because the loop starts from the last element, attributes[0] wraps everything
                // else, so its sink sees the message first and the reply last. With no attributes,
                // the TerminatorSink is called directly.
                AspectAttribute attribute = attributes[i];
                nextSink = attribute.CreateAspectSink(nextSink);
            }
            return nextSink.SyncProcessMessage(msg);
        }

        /// <summary>
        /// 如果类标记了多个继承了AspectAttribute的attribute
        /// 会依次创建对应的Sink。
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private AspectAttribute[] GetAspectAttributes(Type type)
        {
            // Passing true for inherit also includes aspect attributes declared on base classes.
            return (AspectAttribute[])_type.GetCustomAttributes(typeof(AspectAttribute), true);
        }

        private IMessage ProcessMessage(IMessage msg)
        {
            IMethodCallMessage callMsg = msg as IMethodCallMessage;
            IConstructionCallMessage actMsg = callMsg as IConstructionCallMessage;
            IMethodReturnMessage returnMessage = null;
            if (actMsg != null)
            {
                /* 激活对象 */
                RealProxy proxy = RemotingServices.GetRealProxy(_target);
                // Activates the target with the construction message. The return message then
                // hands back this proxy's transparent proxy, so callers keep going through the
                // chain.
                proxy.InitializeServerObject(actMsg);
                /* 创建构造MessageReturn */
                returnMessage = EnterpriseServicesHelper.CreateConstructionReturnMessage(actMsg, (MarshalByRefObject)GetTransparentProxy());
            }
            else
            {
                /* 如果是调用普通方法，则直接执行它 */
                returnMessage = RemotingServices.ExecuteMessage(_target, callMsg);
            }
            return returnMessage;
        }
    }
}
