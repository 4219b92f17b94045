/*
 * Tests the nested-proxy demo. Each aspect attribute on Calculator wraps one transparent proxy
 * around the next, with a NestedRealProxyTerminator innermost. A call must enter and leave every
 * layer in nested order and return the plain result, while a lone layer rejects calls.
 */
using System;
using System.Runtime.Serialization;
using DotNetAOP.NestedRealProxy.Demo;
using DotNetAOP.NestedRealProxy.Framework;
using Xunit;

namespace DotNetAOP.Tests
{
    /// <summary>
    /// Mono cannot construct through a custom proxy, so these tests nest the layers around an
    /// uninitialized object as NestedRealProxyAttribute.CreateInstance does and drive the
    /// method-call path.
    /// </summary>
    [Collection("Console")]
    public class NestedRealProxyTests
    {
        private static readonly object Raw = FormatterServices.GetUninitializedObject(typeof(Calculator));

        [Fact]
        public void CalculatorCallsRunThroughEachLayerOutsideIn()
        {
            MarshalByRefObject target = (MarshalByRefObject)new NestedRealProxyTerminator(typeof(Calculator), (MarshalByRefObject)Raw).GetTransparentProxy();
            foreach (AspectAttribute aa in typeof(Calculator).GetCustomAttributes(typeof(AspectAttribute), true))
            {
                // Each pass wraps the current proxy, so the attribute enumerated last becomes
                // outermost.
                target = (MarshalByRefObject)aa.CreateRealProxy(target.GetType(), target).GetTransparentProxy();
            }
            Calculator cal = (Calculator)target;
            double sum = 0;
            string[] lines = ConsoleCapture.Lines(() => sum = cal.Add(1, 2));

            Assert.Equal(3d, sum);
            Assert.Equal(4, lines.Length);
            // Reflection does not fix attribute order, so the outer layer is read from the first
            // line's two-character prefix.
            string outer = lines[0].Substring(0, 2);
            string inner = outer == "第1" ? "第2" : "第1";
            Assert.Equal(new[]
            {
                outer + "个代理调用:Add", inner + "个代理调用:Add",
                inner + "个代理返回:3", outer + "个代理返回:3",
            }, lines);
            Assert.Equal(double.PositiveInfinity, cal.Divide(2, 0));
        }

        [Fact]
        public void ALayerOverAPlainObjectIsRefused()
        {
            // With no terminator beneath it, a call through RealProxy1 is expected to throw
            // NotSupportedException.
            Calculator cal = (Calculator)new RealProxy1(typeof(Calculator), (MarshalByRefObject)Raw).GetTransparentProxy();

            Assert.Throws<NotSupportedException>(() => cal.Add(1, 2));
        }
    }
}
