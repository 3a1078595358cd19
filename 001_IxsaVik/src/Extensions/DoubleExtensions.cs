/*
 * Clamps a double to [min, max]. For example, 5.0.Clamp(0, 3) gives 3 and -1.0.Clamp(0, 3) gives
 * 0.
 */
using System;

namespace IxsaVik.Extensions
{
    /// <summary>
    /// 双精度浮点型
    /// </summary>
    public static class DoubleExtensions
    {
        public static double Clamp(this double self, double min, double max)
        {
            return Math.Min(max, Math.Max(self, min));
        }
    }
}
