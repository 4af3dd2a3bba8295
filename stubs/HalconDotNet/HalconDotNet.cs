// 替身：代替 MVTec HALCON/.NET（命名空间 HalconDotNet），只含本程序调用的成员，在真实像素上按 HALCON 的含义计算。
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace HalconDotNet
{
    /// <summary>
    /// 数值元组
    /// </summary>
    public class HTuple
    {
        private readonly double[] values;

        public HTuple(params double[] values)
        {
            this.values = values;
        }

        public int Length => values.Length;

        public HTuple this[int index] => new HTuple(values[index]);

        public static implicit operator HTuple(double value) => new HTuple(value);

        public static implicit operator double(HTuple tuple) => tuple.values[0];
    }

    /// <summary>
    /// 图形对象元组：每个元素是一组像素 (行, 列)，未初始化时为 null
    /// </summary>
    public class HObject
    {
        internal List<HashSet<(int, int)>> parts;

        public bool IsInitialized() => parts != null;

        public void GenEmptyObj()
        {
            parts = new List<HashSet<(int, int)>>();
        }

        /// <summary>
        /// 所有元素的并集
        /// </summary>
        internal HashSet<(int, int)> Union() => new HashSet<(int, int)>(parts.SelectMany(p => p));
    }

    /// <summary>
    /// 区域元组
    /// </summary>
    public class HRegion : HObject
    {
        private static readonly int[] dr = { -1, -1, 0, 1, 1, 1, 0, -1 }, dc = { 0, 1, 1, 1, 0, -1, -1, -1 };

        internal static HRegion New(IEnumerable<IEnumerable<(int, int)>> sets) =>
            new HRegion { parts = sets.Select(s => new HashSet<(int, int)>(s)).ToList() };

        public void GenRectangle1(double Row1, double Column1, double Row2, double Column2)
        {
            var set = new HashSet<(int, int)>();
            for (int r = (int)Math.Round(Row1); r <= Math.Round(Row2); r++)
            {
                for (int c = (int)Math.Round(Column1); c <= Math.Round(Column2); c++)
                {
                    set.Add((r, c));
                }
            }
            parts = new List<HashSet<(int, int)>> { set };
        }

        public void GenCircle(double row, double column, double radius)
        {
            var set = new HashSet<(int, int)>();
            for (int r = (int)(row - radius); r <= row + radius; r++)
            {
                for (int c = (int)(column - radius); c <= column + radius; c++)
                {
                    if ((r - row) * (r - row) + (c - column) * (c - column) <= radius * radius)
                        set.Add((r, c));
                }
            }
            parts = new List<HashSet<(int, int)>> { set };
        }

        public HTuple Area => new HTuple(parts.Select(p => (double)p.Count).ToArray());

        public HRegion Difference(HRegion sub)
        {
            var u = sub.Union();
            return New(parts.Select(p => p.Where(x => !u.Contains(x))));
        }

        public HRegion Intersection(HRegion other)
        {
            var u = other.Union();
            return New(parts.Select(p => p.Where(u.Contains)));
        }

        public HRegion Union2(HRegion other) => New(new[] { Union().Concat(other.Union()) });

        /// <summary>
        /// 8 邻接连通域
        /// </summary>
        public HRegion Connection()
        {
            var result = new List<HashSet<(int, int)>>();
            foreach (var part in parts)
            {
                var left = new HashSet<(int, int)>(part);
                while (left.Count > 0)
                {
                    var seed = left.First();
                    var blob = new HashSet<(int, int)> { seed };
                    var stack = new Stack<(int, int)>(blob);
                    left.Remove(seed);
                    while (stack.Count > 0)
                    {
                        var (r, c) = stack.Pop();
                        for (int k = 0; k < 8; k++)
                        {
                            if (left.Remove((r + dr[k], c + dc[k])))
                            {
                                blob.Add((r + dr[k], c + dc[k]));
                                stack.Push((r + dr[k], c + dc[k]));
                            }
                        }
                    }
                    result.Add(blob);
                }
            }
            return new HRegion { parts = result };
        }

        /// <summary>
        /// 按面积筛选，min 与 max 均包含
        /// </summary>
        public HRegion SelectShape(string features, string operation, double min, double max) =>
            New(parts.Where(p => p.Count >= min && p.Count <= max));

        public void SmallestRectangle1(out int row1, out int column1, out int row2, out int column2)
        {
            // A tuple of several regions yields one box around their union here, whereas HALCON
            // returns one box per region.
            var u = Union();
            bool any = u.Count > 0;
            row1 = any ? u.Min(p => p.Item1) : 0;
            column1 = any ? u.Min(p => p.Item2) : 0;
            row2 = any ? u.Max(p => p.Item1) : 0;
            column2 = any ? u.Max(p => p.Item2) : 0;
        }

        /// <summary>
        /// Each pixel is mapped and rounded on its own and the interpolation argument is ignored,
        /// so rotation or scaling can leave gaps or merge pixels; HALCON's affine_trans_region
        /// transforms the region as a whole.
        /// </summary>
        public HRegion AffineTransRegion(HHomMat2D homMat2D, string interpolate) =>
            New(parts.Select(p => p.Select(x =>
            {
                HOperatorSet.AffineTransPixel(new HTuple(homMat2D.m), x.Item1, x.Item2, out HTuple qx, out HTuple qy);
                return ((int)Math.Round((double)qx), (int)Math.Round((double)qy));
            })));

        /// <summary>
        /// 骨架：Zhang-Suen 细化，结果一个像素宽
        /// </summary>
        public HRegion Skeleton() => New(parts.Select(p =>
        {
            var set = new HashSet<(int, int)>(p);
            int removed = 1;
            while (removed > 0)
            {
                removed = 0;
                for (int step = 0; step < 2; step++)
                {
                    var thin = set.Where(x => Thinnable(set, x, step)).ToList();
                    set.ExceptWith(thin);
                    removed += thin.Count;
                }
            }
            return set;
        }));

        private static bool Thinnable(HashSet<(int, int)> set, (int, int) x, int step)
        {
            var n = new bool[8];
            for (int k = 0; k < 8; k++)
                n[k] = set.Contains((x.Item1 + dr[k], x.Item2 + dc[k]));
            int b = n.Count(v => v), a = 0;
            for (int k = 0; k < 8; k++)
                if (!n[k] && n[(k + 1) % 8])
                    a++;
            // n[0] 北，n[2] 东，n[4] 南，n[6] 西
            return b >= 2 && b <= 6 && a == 1 && (step == 0
                ? !(n[0] && n[2] && n[4]) && !(n[2] && n[4] && n[6])
                : !(n[0] && n[2] && n[6]) && !(n[0] && n[4] && n[6]));
        }

        /// <summary>
        /// 所有像素，按行再按列排序
        /// </summary>
        public void GetRegionPoints(out HTuple rows, out HTuple columns)
        {
            var points = Union().ToList();
            points.Sort();
            rows = new HTuple(points.Select(p => (double)p.Item1).ToArray());
            columns = new HTuple(points.Select(p => (double)p.Item2).ToArray());
        }
    }

    /// <summary>
    /// 灰度图像，parts[0] 是它的定义域
    /// </summary>
    public class HImage : HObject
    {
        /// <summary>
        /// 原图，供显示
        /// </summary>
        public Bitmap Picture;

        private byte[,] grey;

        private HImage()
        {
        }

        public HImage(string fileName)
        {
            using (var file = new Bitmap(fileName))
            {
                Picture = new Bitmap(file);
            }
            grey = new byte[Picture.Height, Picture.Width];
            var domain = new HashSet<(int, int)>();
            for (int r = 0; r < Picture.Height; r++)
            {
                for (int c = 0; c < Picture.Width; c++)
                {
                    Color p = Picture.GetPixel(c, r);
                    // A colour file becomes one grey channel here, whereas HALCON's read_image
                    // keeps three channels.
                    grey[r, c] = (byte)((p.R * 299 + p.G * 587 + p.B * 114) / 1000);
                    domain.Add((r, c));
                }
            }
            parts = new List<HashSet<(int, int)>> { domain };
        }

        /// <summary>
        /// The new domain is the region clipped to the image bounds, not intersected with the old
        /// domain as HALCON's reduce_domain does.
        /// </summary>
        public HImage ReduceDomain(HRegion region) => new HImage
        {
            Picture = Picture,
            grey = grey,
            parts = new List<HashSet<(int, int)>> { new HashSet<(int, int)>(region.Union().Where(p =>
                p.Item1 >= 0 && p.Item2 >= 0 && p.Item1 < Picture.Height && p.Item2 < Picture.Width)) }
        };

        public HRegion Threshold(double min, double max) =>
            HRegion.New(new[] { parts[0].Where(p => grey[p.Item1, p.Item2] >= min && grey[p.Item1, p.Item2] <= max) });
    }

    /// <summary>
    /// 轮廓，每条是一串点 (X 列, Y 行)
    /// </summary>
    public class HXLD : HObject
    {
        public List<PointF[]> Contours = new List<PointF[]>();

        public HXLD()
        {
        }

        public HXLD(HXLD xld)
        {
            Contours = new List<PointF[]>(xld.Contours);
        }
    }

    public class HXLDCont : HXLD
    {
        /// <summary>
        /// 十字：两条长 size、相交于 (row, column) 的线段，按 angle 旋转
        /// </summary>
        public void GenCrossContourXld(double row, double column, double size, double angle)
        {
            float dy = (float)(Math.Cos(angle) * size / 2), dx = (float)(Math.Sin(angle) * size / 2);
            float x = (float)column, y = (float)row;
            Contours = new List<PointF[]>
            {
                new[] { new PointF(x - dx, y - dy), new PointF(x + dx, y + dy) },
                new[] { new PointF(x - dy, y + dx), new PointF(x + dy, y - dx) }
            };
        }
    }

    /// <summary>
    /// 二维仿射矩阵 (a b tx; c d ty)，作用于 (行, 列)
    /// </summary>
    public class HHomMat2D
    {
        internal double[] m = { 1, 0, 0, 0, 1, 0 };

        public void HomMat2dIdentity()
        {
            m = new double[] { 1, 0, 0, 0, 1, 0 };
        }

        public HHomMat2D HomMat2dTranslate(double tx, double ty) =>
            new HHomMat2D { m = new[] { m[0], m[1], m[2] + tx, m[3], m[4], m[5] + ty } };
    }

    public static class HOperatorSet
    {
        /// <summary>
        /// 绕 (X1, Y1) 转 Angle2 - Angle1，再把 (X1, Y1) 移到 (X2, Y2)
        /// </summary>
        public static void VectorAngleToRigid(HTuple X1, HTuple Y1, HTuple Angle1, HTuple X2, HTuple Y2, HTuple Angle2, out HTuple HomMat2D)
        {
            double cos = Math.Cos(Angle2 - Angle1), sin = Math.Sin(Angle2 - Angle1);
            HomMat2D = new HTuple(cos, -sin, X2 - cos * X1 + sin * Y1, sin, cos, Y2 - sin * X1 - cos * Y1);
        }

        public static void AffineTransPixel(HTuple HomMat2D, HTuple Row, HTuple Col, out HTuple Qx, out HTuple Qy)
        {
            // The matrix is applied to (Row, Col) as given. HALCON's affine_trans_pixel works on
            // pixel centres, shifting by half a pixel before and after, so the results differ when
            // the matrix rotates or scales.
            Qx = HomMat2D[0] * Row + HomMat2D[1] * Col + HomMat2D[2];
            Qy = HomMat2D[3] * Row + HomMat2D[4] * Col + HomMat2D[5];
        }
    }

    public static class HMisc
    {
        public static double DistancePp(double row1, double column1, double row2, double column2) =>
            Math.Sqrt((row2 - row1) * (row2 - row1) + (column2 - column1) * (column2 - column1));
    }
}
