using System;
using System.Drawing;

namespace ZenviNo
{
    /// <summary>
    /// 位姿：点位与角度
    /// </summary>
    [Serializable]
    public class XYU
    {
        /// <summary>
        /// X 为行，Y 为列
        /// </summary>
        public PointF Point;

        public double U;
    }

    /// <summary>
    /// 工具的结果
    /// </summary>
    public class CommonResult
    {
        public int ProjectId;

        public string Tooltype;

        public double Distance;
    }

    /// <summary>
    /// 输出数据的类型
    /// </summary>
    public enum DataType
    {
        Image,
        Region,
        XldContour,
        Double,
        Bool,
        Pose
    }

    public enum RegionType
    {
        Region
    }
}
