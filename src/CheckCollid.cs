/*
 * Measures the width of a glue bead in an image for one tool of a job. It reads a linked image and
 * an optional linked pose from the job, moves a stored rectangle by the change of pose, masks out
 * a user-drawn exclusion region, thresholds what is left and keeps the blobs within an area range.
 * A thin strip is stepped across the rectangle in CheckLength slices, and in each slice the
 * distance between the first and last glue pixel found gives one width. Getdata must run before
 * ExeModule reads inputImage and point1, and DataUp or LoadFrom fills templatePose, which
 * ExeModule needs whenever point1.Point.X is non-zero. Results go to the image window, the grid,
 * the job's ResultsDic and named output parameters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ViewWindow.Model;
using ViewWindow;
using HalconDotNet;
using System.Drawing.Design;
using System.ComponentModel;

namespace ZenviNo
{
    /// <summary>
    /// 胶体检测
    /// </summary>
    [Serializable]
    [Category("检测识别"), DisplayName("胶宽检测")]
    public class CheckCollid : ToolBase
    {
        #region
        /// <summary>
        /// 寻找胶宽检测用的模块
        /// </summary>
        [NonSerialized]
        private Cthread unitCell;
        /// <summary>
        /// 最小灰度值
        /// </summary>
        internal double Minthron = 0;

        /// <summary>
        /// 最大灰度值
        /// </summary>
        internal double Maxthron = 128;

        /// <summary>
        /// 输入图像
        /// </summary>
        [NonSerialized]
        private HImage inputImage;

        /// <summary>
        /// 临时图像
        /// </summary>
        [NonSerialized]
        private HImage tempImage;

        /// <summary>
        /// Name of the image output this tool reads. Getdata passes it to GetOutPutParamByName, and
        /// the constructor sets it from the job that is selected.
        /// </summary>
        internal string Linkstring = null;
        /// <summary>
        /// Name of the pose output this tool reads. It stays null until a pose is linked, and
        /// Getdata resets it to null when the job no longer has that output.
        /// </summary>
        internal string Linkstring1 = null;
        /// <summary>
        /// 寻找链接模块
        /// </summary>
        [NonSerialized]
        private object sender = new object();

        /// <summary>
        /// 寻找链接模块
        /// </summary>
        [NonSerialized]
        private object sender1 = new object();

        /// <summary>
        /// Poses read through Linkstring1. Only the first entry is copied into point1, and its
        /// Count decides whether DataUp and LoadFrom take a new template pose.
        /// </summary>
        internal List<XYU> L_result0 = new List<XYU>();

        /// <summary>
        /// Holds the linked pose when the output is a single XYU instead of a list.
        /// </summary>
        internal XYU L_result1 = new XYU();

        /// <summary>
        /// Reading this property refreshes _searchRegion from the first ROI whenever L_regions has
        /// one. ExeModule only checks the result for null.
        /// </summary>
        internal HObject SearchRegion
        {
            get
            {
                if (L_regions != null && L_regions.Count > 0)
                    _searchRegion = L_regions[0].getRegion();
                return _searchRegion;
            }

            set
            {
                _searchRegion = value;
            }
        }

        internal RegionType searchRegionType = RegionType.Region;

        /// <summary>
        /// 搜索区域
        /// </summary>
        internal List<ROI> L_regions = new List<ROI>();
        /// <summary>
        /// 模板位姿点位
        /// </summary>
        internal List<XYU> templatePose = new List<XYU>();
        /// <summary>
        /// 基本偏移点位
        /// </summary>
        internal XYU point1 = new XYU();
        /// <summary>
        /// Circle of radius 30 at (50, 50), built in the constructor.
        /// </summary>
        internal HRegion brush_region = new HRegion();
        internal List<HTuple> newExpectLineStartRow = new List<HTuple>();
        internal List<HTuple> newExpectLineStartCol = new List<HTuple>();
        internal List<HTuple> newExpectLineEndRow = new List<HTuple>();
        internal List<HTuple> newExpectLineEndCol = new List<HTuple>();
        private HObject _searchRegion = new HObject();

        #endregion
        /// <summary>
        /// Lower and upper limits for the measured widths, compared in pixels before any Scalepix
        /// scaling.
        /// </summary>
        internal double Mincollidvalue = 0;

        internal double Maxcollidvalue = 500000;

        /// <summary>
        /// 输出结果
        /// </summary>
        [NonSerialized]
        private CommonResult commonResult = new CommonResult();
        /// <summary>
        /// 输出结果集
        /// </summary>
        [NonSerialized]
        private List<CommonResult> ResultsList = new List<CommonResult>();
        /// <summary>
        /// 灰度设置区域
        /// </summary>
        [NonSerialized]
        private HRegion threshold = new HRegion();

        /// <summary>
        /// Blob area range in pixels for SelectShape. A blob of 3000 pixels is dropped when the
        /// minimum is 5000.
        /// </summary>
        internal double Minacear = 5000;

        internal double Maxacear = 500000;

        /// <summary>
        /// 灰度校验得结果
        /// </summary>
        [NonSerialized]
        private HRegion checkregion = new HRegion();

        [NonSerialized]
        private HRegion Transregion = new HRegion();

        /// <summary>
        /// Listregion[0] is the strip before any shift, and each later entry is shifted D more
        /// columns than the one before. ClickResultDgv shows these regions by slice number.
        /// </summary>
        [NonSerialized]
        private List<HRegion> Listregion = new List<HRegion>();

        [NonSerialized]
        private HRegion Collidregion = new HRegion();

        /// <summary>
        /// Number of slices measured across the rectangle. It is also the divisor for the step D in
        /// ExeModule.
        /// </summary>
        internal int CheckLength = 100;

        /// <summary>
        /// One width in pixels for each slice that meets glue, in slice order.
        /// </summary>
        internal List<double> Listcolid = new List<double>();

        /// <summary>
        /// Reusable cross markers for the two ends of the current slice, rebuilt on each hit.
        /// </summary>
        [NonSerialized]
        private HXLDCont hXLD = new HXLDCont();

        [NonSerialized]
        private HXLDCont hXLD1 = new HXLDCont();

        /// <summary>
        /// Running minimum, maximum, sum and average of the slice widths in pixels. ExeModule
        /// resets them at the start of each run.
        /// </summary>
        internal double Mincollid = 100000;

        internal double MaxCollid = 0;

        internal double SumCollid = 0;

        internal double ArgCollid = 0;

        /// <summary>
        /// 无效数据区域
        /// </summary>
        private HRegion outRectangle1 = new HRegion();

        /// <summary>
        /// Exclusion region drawn by the user through DrawRegion. ExeModule subtracts it from the
        /// search rectangle before thresholding.
        /// </summary>
        internal HRegion final_region = new HRegion();

        private List<HXLD> Linexld = new List<HXLD>();//匹配胶水边缘轮廓起点

        private List<HXLD> Linexld1 = new List<HXLD>();//匹配胶水边缘轮廓末点
        /// <summary>
        /// 测试胶宽请求接口
        /// </summary>
        public CheckCollid()
        {
            try
            {
                // The link starts at the image output of the job selected in the tool tree, and
                // the UI field shows the same text. Any failure during setup is logged and not
                // rethrown, so the object can exist with only part of this setup done.
                Linkstring = Cthread.FindJobByName(UI_Tool.M_instance.jobView.SelectedNode.Text).GetoneImage();
                UI_CheckCollid.Instance.linkControls1.Text = Linkstring;
                Getdata();
                // The default rectangle is added to L_regions, and the UI is then given this same
                // list object, so ROIs edited in the window change this tool's regions.
                UI_CheckCollid.Instance.hWindow_Final1.viewWindow.genRect1(50, 50, 400, 400, ref L_regions);
              
                UI_CheckCollid.Instance.regions = L_regions;
                brush_region.GenCircle(50, 50, 30);

                // Starting empty means the exclusion region removes nothing until the user draws
                // one.
                final_region.GenEmptyObj();
            }
            catch (Exception ex)
            { 
                Log.SaveError(ex);
            }
        }

        /// <summary>
        /// Resolves both links against the job each time it is called. It refreshes inputImage and
        /// point1, which ExeModule reads right after calling it.
        /// </summary>
        internal void Getdata()
        {
            try
            {
                // unitCell is not serialized, so after a load it is null and is fetched again
                // through GetJob.
                if (unitCell == null)
                {
                    unitCell = GetJob();
                }

                if (Linkstring != null)
                {
                    DataType type = UI_CheckCollid.Instance.linkControls1.DataType;

                    // A linked output that is not an HImage makes the cast throw, and the outer
                    // catch reports that the object could not be fetched.
                    sender = unitCell.GetOutPutParamByName(Linkstring, type);

                    inputImage = (HImage)sender;
                }
                if (Linkstring1 != null)
                {
                    DataType type = UI_CheckCollid.Instance.linkControls2.DataType;

                    sender1 = unitCell.GetOutPutParamByName(Linkstring1, type);
                    // A null result means the named output no longer exists. The link is cleared
                    // so that later calls skip it.
                    if (sender1 == null)
                    {
                        UI_Out.M_instance.Output("链接模块不存在", Color.Red);
                        Linkstring1 = null;
                        UI_CheckCollid.Instance.linkControls2.Text = "";
                    }
                    else
                    {
                        try
                        {
                            // The linked output can be a list of poses or a single XYU. When the
                            // list cast fails, the catch takes the single-pose path.
                            L_result0 = (List<XYU>)sender1;
                            if (L_result0.Count > 0)
                            {
                                // Values are copied into point1 field by field, so point1 keeps
                                // its own XYU instance.
                                point1.Point.X = L_result0[0].Point.X;
                                point1.Point.Y = L_result0[0].Point.Y;
                                point1.U = L_result0[0].U;
                            }
                        }
                        catch
                        {
                            // A single pose becomes a new one-entry L_result0, so the Count
                            // checks in DataUp and LoadFrom treat it like a list.
                            L_result1 = (XYU)sender1;
                            L_result0 = new List<XYU> { L_result1 };
                            point1.Point.X = L_result1.Point.X;
                            point1.Point.Y = L_result1.Point.Y;
                            point1.U = L_result1.U;
                        }
                    }
                }
                if (inputImage != null)
                {
                    if (UI_CheckCollid.Instance.Visible)
                    {
                        // The image is shown only while the editor is visible and this tool's job
                        // is the one selected, so other jobs leave the editor display alone.
                        if (unitCell.jobName == Cthread.FindJobByName(UI_Tool.M_instance.jobView.SelectedNode.Text).jobName)
                        {
                            UI_CheckCollid.Instance.hWindow_Final1.HobjectToHimage(inputImage);
                        }
                    }
                }
            }
            catch
            {
                UI_Out.M_instance.Output("获取对象失败", Color.Red);
            }
        }
        /// <summary>
        /// Takes the current pose as the template. Later runs move the rectangle by the difference
        /// between the template and the new pose. Example: a template of (100, 200, 0) and a new
        /// pose of (110, 200, 0) shift both corners by 10 in the first coordinate.
        /// </summary>
        internal void DataUp()
        {
            if (L_result0.Count != 0)
            {
                templatePose.Clear();
                XYU xyo = new XYU();
                xyo.Point.X = point1.Point.X;
                xyo.Point.Y = point1.Point.Y;
                xyo.U = point1.U;
                templatePose.Add(xyo);
            }
        }
        /// <summary>
        /// Restores the editor from the saved fields. Because the catch swallows every exception, a
        /// step that fails leaves the controls that follow it unset.
        /// </summary>
        internal void LoadFrom()
        {
            try
            {
                HTuple start = new HTuple();
                HTuple end = new HTuple();
                HTuple startX = new HTuple();
                HTuple startY = new HTuple();
                // An empty list gets the default rectangle before L_regions[0] is read below.
                if (L_regions.Count == 0)
                {
                    UI_CheckCollid.Instance.hWindow_Final1.viewWindow.genRect1(50, 50, 400, 400, ref L_regions);
                }
                else
                {
                    UI_CheckCollid.Instance.hWindow_Final1.viewWindow.displayROI(L_regions);
                }
                // This is the same corner move as in ExeModule, but the results here are not used
                // afterwards. Without a template pose yet, it is skipped, and templatePose is
                // filled below.
                if (point1.Point.X != 0 && templatePose.Count > 0)
                {
                    HTuple homMat2D;
                    HOperatorSet.VectorAngleToRigid(
                        X1: templatePose[0].Point.X, Y1: templatePose[0].Point.Y, Angle1: templatePose[0].U,
                        X2: point1.Point.X, Y2: point1.Point.Y, Angle2: point1.U,
                        HomMat2D: out homMat2D);

                    HOperatorSet.AffineTransPixel(
                        HomMat2D: homMat2D,
                        Row: L_regions[0].getModelData()[0],
                        Col: L_regions[0].getModelData()[1],
                        Qx: out start,
                        Qy: out end);

                    HOperatorSet.AffineTransPixel(
                        HomMat2D: homMat2D,
                        Row: L_regions[0].getModelData()[2],
                        Col: L_regions[0].getModelData()[3],
                        Qx: out startX,
                        Qy: out startY);
                }
                else
                {
                    start = L_regions[0].getModelData()[0];
                    end = L_regions[0].getModelData()[1];
                    startX = L_regions[0].getModelData()[2];
                    startY = L_regions[0].getModelData()[3];
                }
                UI_CheckCollid.Instance.regions = L_regions;
                if (L_result0.Count != 0)
                {
                    templatePose.Clear();
                    XYU xyo = new XYU();
                    xyo.Point.X = point1.Point.X;
                    xyo.Point.Y = point1.Point.Y;
                    xyo.U = point1.U;
                    templatePose.Add(xyo);
                }
                // These controls are filled in the same order as the fields they mirror, after the
                // ROI and template pose are restored.
                UI_CheckCollid.Instance.cNumericUpDown1.Value = CheckLength;

                UI_CheckCollid.Instance.cNumericUpDown2.Value = Minthron;
                UI_CheckCollid.Instance.cNumericUpDown3.Value = Maxthron;

                UI_CheckCollid.Instance.cNumericUpDown4.Value = Minacear;
                UI_CheckCollid.Instance.cNumericUpDown5.Value = Maxacear;

                UI_CheckCollid.Instance.cNumericUpDown6.Value = Mincollidvalue;
                UI_CheckCollid.Instance.cNumericUpDown8.Value = Maxcollidvalue;
            }
            catch
            {

            }
        }
        /// <summary>
        /// Highlights, in orange, the strip measured for the grid row that was clicked.
        /// </summary>
        internal void ClickResultDgv(DataGridViewCellEventArgs e)
        {
            try
            {
                // Row index -1 is the header row, which has no slice.
                if (e.RowIndex == -1)
                {
                    return;
                }
                UI_CheckCollid.Instance.hWindow_Final1.HobjectToHimage(inputImage);
                int id = Convert.ToInt32(UI_CheckCollid.Instance.dgv_matchResult.Rows[e.RowIndex].Cells[0].Value);
                // The grid shows slice numbers that start at 1, and slice id was measured on
                // Listregion[id - 1].
                UI_CheckCollid.Instance.hWindow_Final1.DispObj(Listregion[id - 1], "orange");
            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
            }
        }
        /// <summary>
        /// Lets the user draw or edit the exclusion region. If SetROI throws, final_region keeps
        /// its earlier value.
        /// </summary>
        internal void DrawRegion()
        {
            try
            {
                if (final_region == null || !final_region.IsInitialized())
                {
                    final_region = new HRegion();
                }
                final_region = UI_CheckCollid.Instance.hWindow_Final1.SetROI(final_region);
            }
            catch
            { }
        }

        /// <summary>
        /// 执行胶宽检测
        /// </summary>
        /// <returns>true:完成 false:失败</returns>
        public override bool ExeModule()
        {
            try
            {
                // These start values act as sentinels, so the first width measured replaces both.
                // A width above 100000 pixels would never lower the minimum.
                Mincollid = 100000;
                MaxCollid = -1;
                ArgCollid = 0;
                HTuple Ro = new HTuple();
                HTuple Co = new HTuple();
                HTuple LD = new HTuple();

                if (hXLD == null)
                    hXLD = new HXLDCont();

                if (hXLD1 == null)
                    hXLD1 = new HXLDCont();


                if (UI_CheckCollid.Instance == null)
                {
                    UI_Out.M_instance.OutputMsg("未实例，需要重新配置参数", Color.Red);
                    return false;
                }
                Getdata();

                //匹配结果
                if (ResultsList == null)
                    ResultsList = new List<CommonResult>();
                if (ResultsList.Count > 0)
                    ResultsList.Clear();
                if (unitCell.ResultsDic == null)
                    unitCell.ResultsDic = new Dictionary<string, List<CommonResult>>();
                // The list is registered only once. Later runs clear and refill the same list
                // object and store it again at the end.
                if (!unitCell.ResultsDic.ContainsKey(ModuleParam.ModuleName))
                {
                    unitCell.ResultsDic.Add(ModuleParam.ModuleName, ResultsList);
                }//将模板匹配结果加入结果列表
                //搜索区域
                if (outRectangle1 == null)
                    outRectangle1 = new HRegion();
                HTuple start = new HTuple();
                HTuple end = new HTuple();
                HTuple startX = new HTuple();
                HTuple startY = new HTuple();
                HRegion SearchReg;

                // A zero X stands for no linked pose, and then the saved corners are used as they
                // are. Otherwise templatePose[0] must exist, or the run throws and ends in the
                // catch with false.
                if (point1.Point.X != 0)
                {
                    HTuple homMat2D;
                    // Builds the rigid transform that carries the template pose onto the current
                    // pose. It is then applied to both saved corners of the first ROI.
                    HOperatorSet.VectorAngleToRigid(
                        X1: templatePose[0].Point.X, Y1: templatePose[0].Point.Y, Angle1: templatePose[0].U,
                        X2: point1.Point.X, Y2: point1.Point.Y, Angle2: point1.U,
                        HomMat2D: out homMat2D);

                    HOperatorSet.AffineTransPixel(
                        HomMat2D: homMat2D,
                        Row: L_regions[0].getModelData()[0],
                        Col: L_regions[0].getModelData()[1],
                        Qx: out start,
                        Qy: out end);

                    HOperatorSet.AffineTransPixel(
                        HomMat2D: homMat2D,
                        Row: L_regions[0].getModelData()[2],
                        Col: L_regions[0].getModelData()[3],
                        Qx: out startX,
                        Qy: out startY);
                }
                else
                {
                    start = L_regions[0].getModelData()[0];
                    end = L_regions[0].getModelData()[1];
                    startX = L_regions[0].getModelData()[2];
                    startY = L_regions[0].getModelData()[3];
                }
                if (inputImage == null)
                {
                    UI_Out.M_instance.Output("输入图像有误", Color.Red);
                    return false;
                }
                // The rectangle is rebuilt parallel to the axes from the two moved corners, so a
                // rotation moves the corners but does not tilt the rectangle.
                outRectangle1.GenRectangle1(
                    Row1: start[0],
                    Column1: end[0], Row2: startX[0],
                    Column2: startY[0]);

                // The exclusion region is subtracted only when it exists, is initialized and
                // reports an area.
                if (final_region != null && final_region.IsInitialized() && final_region.Area.Length > 0)
                {
                    outRectangle1 = outRectangle1.Difference(final_region);
                }
                // Reducing the domain limits the threshold to the masked rectangle.
                tempImage = inputImage.ReduceDomain(outRectangle1);

                SearchReg = new HRegion();
                if (tempImage != null && tempImage.IsInitialized())
                {


                    // Keeps the pixels whose gray value lies between Minthron and Maxthron, both
                    // ends included.
                    threshold = tempImage.Threshold(Minthron, Maxthron);

                    // Connection splits the threshold result into its blobs, so SelectShape below
                    // keeps or drops each blob by its own area.
                    threshold = threshold.Connection();

                    Collidregion = threshold.SelectShape("area", "and", Minacear, Maxacear);

                    if (UI_CheckCollid.Instance.Visible)
                        UI_CheckCollid.Instance.hWindow_Final1.DispObj(Collidregion, "#f300f0");
                    else
                    {
                        if (!Operatoolrun)
                        {
                            GetImageWindowControl().hwc_imageWindow.DispObj(Collidregion, "#f300f0");
                        }
                    }
                    if (SearchRegion == null)
                        return false;

                    // The strips run over the bounding box of the masked rectangle. An exclusion
                    // region that removes whole rows or columns therefore narrows the range.
                    outRectangle1.SmallestRectangle1(out int row1, out int column1, out int row2, out int column2);

                    if (checkregion == null)
                        checkregion = new HRegion();

                    if (Listregion == null)
                        Listregion = new List<HRegion>();
                    else
                        Listregion.Clear();

                    // The first strip is three columns wide (column1 to column1 + 2) and spans
                    // every row of the bounding box.
                    checkregion.GenRectangle1(row1, column1, row2, column1 + 2);

                    HHomMat2D homMat2D = new HHomMat2D();

                    homMat2D.HomMat2dIdentity();

                    // D is the integer step between probes and truncates, so the last probes can
                    // stop short of column2. Example: a span of 1050 with CheckLength 100 gives D
                    // = 10. A span smaller than CheckLength still steps one column, and the
                    // probes past column2 meet no glue. CheckLength must not be zero, or this
                    // division throws.
                    int D = Math.Max(1, (column2 - column1) / CheckLength);

                    HRegion s1 = new HRegion();

                    if (Listcolid == null)
                        Listcolid = new List<double>();
                    else
                        Listcolid.Clear();

                    Listregion.Add(checkregion);

                    if (UI_CheckCollid.Instance.Visible)
                        UI_CheckCollid.Instance.dgv_matchResult.Rows.Clear();
                    LD = 0;
                    SumCollid = 0;
                    if (Linexld == null)
                        Linexld = new List<HXLD>();
                    else
                        Linexld.Clear();

                    if (Linexld1 == null)
                        Linexld1 = new List<HXLD>();
                    else
                        Linexld1.Clear();
                    for (int i = 0; i < CheckLength; i++)
                    {
                        // The translation adds up: after pass i it has moved D * (i + 1) columns,
                        // and the strip it produces is appended for the next pass.
                        homMat2D = homMat2D.HomMat2dTranslate(0, D);

                        Transregion = checkregion.AffineTransRegion(homMat2D, "false");

                        Listregion.Add(Transregion);

                        // Slice i is measured on the strip shifted by i * D. Example: with D = 10,
                        // slice 3 sits at column1 + 30.
                        HRegion temp_region = Listregion[i];
                         
                        // Skeleton thins the strip, and its overlap with the glue blobs gives the
                        // glue pixels in this slice.
                        HRegion tempSkeleton = temp_region.Skeleton();
                        s1 = tempSkeleton.Intersection(Collidregion);
                        // GetRegionPoints returns the points ordered by row, so Ro[0] is the top
                        // glue pixel and the last entry is the bottom one. The width therefore
                        // spans any gap between separate blobs in the slice.
                        s1.GetRegionPoints(out Ro, out Co);

                        if (Ro.Length > 0)
                        {
                            hXLD.GenCrossContourXld(Ro[0], Co[0], 2, 0);
                            hXLD1.GenCrossContourXld(Ro[Ro.Length - 1], Co[Ro.Length - 1], 2, 0);

                            // Example: end points (120, 305) and (180, 305) give a width of 60
                            // pixels.
                            LD = HMisc.DistancePp(Ro[0], Co[0], Ro[Ro.Length - 1], Co[Ro.Length - 1]);
                            if (Mincollid > LD)
                                Mincollid = LD;

                            if (MaxCollid < LD)
                                MaxCollid = LD;

                            SumCollid += LD;

                            Listcolid.Add(LD);
                            if (UI_CheckCollid.Instance.Visible)
                            {
                                UI_CheckCollid.Instance.hWindow_Final1.DispObj(hXLD, "green");
                                UI_CheckCollid.Instance.hWindow_Final1.DispObj(hXLD1, "green");

                                int index = UI_CheckCollid.Instance.dgv_matchResult.Rows.Add();
                                UI_CheckCollid.Instance.dgv_matchResult.Rows[index].Cells[0].Value = i + 1;
                                // The grid shows slice numbers starting at 1 and the width scaled
                                // by Scalepix to 3 decimals.
                                UI_CheckCollid.Instance.dgv_matchResult.Rows[index].Cells[1].Value = Math.Round((double)LD * Scalepix, 3);
                            }
                            else
                            {
                                if (!Operatoolrun)
                                {
                                    GetImageWindowControl().hwc_imageWindow.DispObj(hXLD, "green");
                                    GetImageWindowControl().hwc_imageWindow.DispObj(hXLD1, "green");
                                }
                            }

                            Linexld.Add(new HXLD(hXLD));

                            Linexld1.Add(new HXLD(hXLD1));
                        }
                    }

                    // A slice that meets no glue is left out of the minimum, the maximum and the
                    // sum. If no slice meets glue, there is no width to check or publish, so the
                    // run fails here.
                    if (Listcolid.Count == 0)
                    {
                        UI_Out.M_instance.Output("未检测到胶体", Color.Red);

                        return false;
                    }
                    // Only slices that met glue are averaged. Example: widths of 58, 60 and 62
                    // give 60.
                    ArgCollid = SumCollid / Listcolid.Count;

                    if (UI_CheckCollid.Instance.Visible)
                    {
                        UI_CheckCollid.Instance.cNumeric1.Value = Math.Round(Mincollid * Scalepix, 5).ToString();

                        UI_CheckCollid.Instance.cNumeric2.Value = Math.Round(MaxCollid * Scalepix, 5).ToString();

                        UI_CheckCollid.Instance.cNumeric3.Value = Math.Round(ArgCollid * Scalepix, 5).ToString();
                    }
                    // The limits are checked against pixel values. Example: a lower limit of 50
                    // and a measured minimum of 48 fail the run, and no outputs are published.
                    if (Mincollidvalue > Mincollid)
                    {
                        UI_Out.M_instance.Output("胶宽最小值超限", Color.Red);

                        return false;
                    }
                    if (Maxcollidvalue < MaxCollid)
                    {
                        UI_Out.M_instance.Output("胶宽最大值超限", Color.Red);

                        return false;
                    }
                    // Outputs are published only after both limits pass. The three widths are
                    // scaled by Scalepix, while CommonResult.Distance keeps the average in pixels.
                    AddOutPutParam("胶体轮廓", DataType.Region.ToString(), Collidregion);
                    AddOutPutParam("边缘轮廓起点", DataType.XldContour.ToString(), Linexld);
                    AddOutPutParam("边缘轮廓末点", DataType.XldContour.ToString(), Linexld1);
                    AddOutPutParam("最小胶宽", DataType.Double.ToString(), Mincollid * Scalepix);
                    AddOutPutParam("最大胶宽", DataType.Double.ToString(), MaxCollid * Scalepix);
                    AddOutPutParam("平均胶宽", DataType.Double.ToString(), ArgCollid * Scalepix);
                    commonResult = new CommonResult
                    {
                        ProjectId = ModuleParam.ProjectID,
                        Tooltype = ModuleParam.tooltype,
                        Distance = ArgCollid
                    };
                    ResultsList.Add(commonResult);
                    unitCell.ResultsDic[ModuleParam.ModuleName] = ResultsList;
                    AddOutPutParam("模块运行状态", DataType.Bool.ToString(), true);
                }
                // When the reduced image is not initialized, the method still returns true without
                // measuring or publishing anything.
                return true;
            }
            catch (Exception w)
            {
                // Any exception marks the module state as false before it is logged.
                AddOutPutParam("模块运行状态", DataType.Bool.ToString(), false);
                Log.SaveError(w);
                return false;
            }
        }
    }
}
