// 替身：代替 HALCON 显示库（命名空间 ViewWindow、ViewWindow.Model）。一个平常的显示窗口：按比例显示图像、ROI 与 DispObj 画的对象；
// 除 SetROI 的圆形画笔外不做编辑，没有缩放、平移与拖动 ROI。
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using HalconDotNet;
using ViewWindow.Model;

namespace ViewWindow
{
    /// <summary>
    /// 图像显示窗口
    /// </summary>
    public class HWindow_Final : UserControl
    {
        public ViewROI viewWindow;

        internal List<ROI> rois = new List<ROI>();

        private HImage image;

        /// <summary>
        /// DispObj 画在图像上的内容
        /// </summary>
        private Bitmap overlay;

        private HRegion painted;

        private bool painting;

        public HWindow_Final()
        {
            viewWindow = new ViewROI(this);
            DoubleBuffered = true;
            BackColor = Color.Black;
            MouseDown += Brush;
            MouseMove += Brush;
        }

        /// <summary>
        /// 图像像素到窗口像素的比例
        /// </summary>
        private float Zoom => Math.Min((float)Width / image.Picture.Width, (float)Height / image.Picture.Height);

        /// <summary>
        /// 显示新图像，清除之前画的内容
        /// </summary>
        public void HobjectToHimage(HImage himage)
        {
            image = himage;
            overlay = new Bitmap(himage.Picture.Width, himage.Picture.Height);
            Invalidate();
        }

        /// <summary>
        /// 在图像上画区域或轮廓
        /// </summary>
        public void DispObj(HObject obj, string color)
        {
            Color c = ColorTranslator.FromHtml(color);
            if (obj is HRegion region)
            {
                region.GetRegionPoints(out HTuple rows, out HTuple columns);
                for (int i = 0; i < rows.Length; i++)
                {
                    if (rows[i] >= 0 && columns[i] >= 0 && rows[i] < overlay.Height && columns[i] < overlay.Width)
                        overlay.SetPixel((int)columns[i], (int)rows[i], c);
                }
            }
            else if (obj is HXLD xld)
            {
                using (Graphics g = Graphics.FromImage(overlay))
                using (Pen pen = new Pen(c))
                {
                    foreach (PointF[] line in xld.Contours)
                        g.DrawLines(pen, line);
                }
            }
            Invalidate();
        }

        /// <summary>
        /// 用户用圆形画笔涂抹（左键添加，右键结束），返回涂抹后的区域
        /// </summary>
        public HRegion SetROI(HRegion region)
        {
            if (!region.IsInitialized())
                region.GenEmptyObj();
            painted = region;
            painting = true;
            while (painting && Visible)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            painting = false;
            return painted;
        }

        private void Brush(object sender, MouseEventArgs e)
        {
            if (!painting || image == null)
                return;
            if (e.Button == MouseButtons.Right)
            {
                painting = false;
            }
            else if (e.Button == MouseButtons.Left)
            {
                // 画笔半径 30 像素
                HRegion circle = new HRegion();
                circle.GenCircle(e.Y / Zoom, e.X / Zoom, 30);
                painted = painted.Union2(circle);
                DispObj(circle, "blue");
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (image == null)
                return;
            e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            e.Graphics.ScaleTransform(Zoom, Zoom);
            e.Graphics.DrawImage(image.Picture, 0, 0, image.Picture.Width, image.Picture.Height);
            e.Graphics.DrawImage(overlay, 0, 0, overlay.Width, overlay.Height);
            foreach (ROI roi in rois)
            {
                HTuple d = roi.getModelData();
                e.Graphics.DrawRectangle(Pens.Blue, (float)d[1], (float)d[0], (float)(d[3] - d[1]), (float)(d[2] - d[0]));
            }
        }
    }
}

namespace ViewWindow.Model
{
    /// <summary>
    /// 矩形 ROI
    /// </summary>
    public class ROI
    {
        internal HTuple data;

        public HRegion getRegion()
        {
            HRegion region = new HRegion();
            region.GenRectangle1(data[0], data[1], data[2], data[3]);
            return region;
        }

        /// <summary>
        /// row1, column1, row2, column2
        /// </summary>
        public HTuple getModelData() => data;
    }

    /// <summary>
    /// 窗口上的 ROI 列表
    /// </summary>
    public class ViewROI
    {
        private readonly HWindow_Final window;

        internal ViewROI(HWindow_Final window)
        {
            this.window = window;
        }

        public void genRect1(double row1, double column1, double row2, double column2, ref List<ROI> rois)
        {
            rois.Add(new ROI { data = new HTuple(row1, column1, row2, column2) });
            displayROI(rois);
        }

        public void displayROI(List<ROI> rois)
        {
            window.rois = rois;
            window.Invalidate();
        }
    }
}
