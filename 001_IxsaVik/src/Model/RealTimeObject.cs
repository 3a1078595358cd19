/*
 * Holds counts of error, warning, normal and no-data items as doubles. It derives their total and
 * each count's percentage of that total, rounded to one decimal place. Every read recomputes these
 * values from the current counts.
 */
using System;

namespace IxsaVik.Model
{
    /// <summary>
    /// RealTimeObject
    /// </summary>
    public class RealTimeObject
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public RealTimeObject()
        {
            AVAErrorCount = 0;
            AVAWarnCount = 0;
            AVARightCount = 0;
            AVANoneCount = 0;
        }

        /// <summary>
        /// 异常数量
        /// </summary>
        public double AVAErrorCount { get; set; }

        /// <summary>
        /// 预警数量
        /// </summary>
        public double AVAWarnCount { get; set; }

        /// <summary>
        /// 正常数量
        /// </summary>
        public double AVARightCount { get; set; }

        /// <summary>
        /// 无数据数量
        /// </summary>
        public double AVANoneCount { get; set; }

        /// <summary>
        /// 总数
        /// </summary>
        public double All
        {
            // The total is the sum of all four counts, and the percentage properties divide by it.
            get { return this.AVAErrorCount + this.AVAWarnCount + this.AVARightCount + AVANoneCount; }
        }
        /// <summary>
        /// 异常百分比
        /// </summary>
        public double AVAErrorPercent
        {
            // Worked example: 3 errors out of 12 gives 0.25, so 25.0; 1 out of 3 gives 33.333…,
            // which rounds to 33.3. When every count is zero the double division yields NaN
            // instead of throwing. Because each value is rounded on its own, the four percentages
            // may not add up to exactly 100.
            get { return Math.Round(Convert.ToDouble(AVAErrorCount / All) * 100, 1); }
        }
        /// <summary>
        /// 预警百分比
        /// </summary>
        public double AVAWarnPercent
        {
            get { return Math.Round(Convert.ToDouble(AVAWarnCount / All) * 100, 1); }
        }
        /// <summary>
        /// 正常百分比
        /// </summary>
        public double AVARightPercent
        {
            get { return Math.Round(Convert.ToDouble(AVARightCount / All) * 100, 1); }
        }

        /// <summary>
        /// 无数据百分比
        /// </summary>
        public double AVANonePercent
        {
            get { return Math.Round(Convert.ToDouble(AVANoneCount / All) * 100, 1); }
        }
    }
}
