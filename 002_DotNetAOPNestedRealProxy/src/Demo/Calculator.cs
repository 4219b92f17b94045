using DotNetAOP.NestedRealProxy.Framework;

namespace DotNetAOP.NestedRealProxy.Demo
{
    /// <summary>
    /// 计算器
    /// </summary>
    [RealProxy1()]
    [RealProxy2()]
    public class Calculator : ObjectWithAspects
    {
        /// <summary>
        /// 加
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public double Add(double a, double b)
        {
            // Runs only after every aspect layer has seen the call.
            return a + b;
        }

        /// <summary>
        /// 除
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public double Divide(double a, double b)
        {
            // Floating-point division by zero produces infinity rather than throwing.
            return a / b;
        }
    }
}
