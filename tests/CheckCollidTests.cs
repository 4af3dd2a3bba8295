/*
 * Tests drive the glue-width tool through the program's own startup path, using synthetic 500×500
 * pictures with black bars as the glue. Open starts the main window on one picture, adds the tool
 * to the first job from the menu and opens its settings window. Each test then clicks buttons or
 * runs the job and checks the result grid, numeric boxes, job outputs and the log text. State sits
 * in singletons (UI_Tool.M_instance, UI_CheckCollid.Instance, UI_Out.M_instance) and the static
 * Cthread.Jobs, so every test first calls Program.Start, either directly or through Open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using HalconDotNet;
using Xunit;

namespace ZenviNo.Tests
{
    public class CheckCollidTests
    {
        /// <summary>
        /// 胶条：第 200 到 219 行，测得宽度 19
        /// </summary>
        private static readonly Rectangle bead = new Rectangle(0, 200, 500, 20);

        /// <summary>
        /// 500×500 白图，dark 处涂黑，存为临时 PNG
        /// </summary>
        private static string Picture(params Rectangle[] dark)
        {
            // The image is saved to the temp name plus .png, so each call returns a distinct path;
            // the empty file GetTempFileName created is left behind.
            string path = Path.GetTempFileName() + ".png";
            using (Bitmap bmp = new Bitmap(500, 500))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                // With no rectangles the picture stays all white, which the no-glue tests rely on.
                foreach (Rectangle r in dark)
                    g.FillRectangle(Brushes.Black, r);
                bmp.Save(path);
            }
            return path;
        }

        [Fact]
        public void StartMakesJobsAndNewToolLinksFirstPicture()
        {
            // Two pictures give two jobs, and the first one is expected to be selected.
            UI_Tool ui = Program.Start(new[] { Picture(bead), Picture() });
            Assert.Equal(new[] { "流程1", "流程2" }, ui.jobView.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("流程1", ui.jobView.SelectedNode.Text);
            // A tool built with no settings window links to the selected job's image, gets a
            // 50,50,400,400 default region and has an empty final region.
            CheckCollid tool = new CheckCollid();
            Assert.Equal("流程1.图像", tool.Linkstring);
            Assert.Equal(new double[] { 50, 50, 400, 400 }, Enumerable.Range(0, 4).Select(i => (double)tool.L_regions[0].getModelData()[i]));
            Assert.Equal(0, tool.final_region.Area.Length);
        }

        /// <summary>
        /// 按程序的启动方式打开主窗口，从工具箱给流程1 添加胶宽检测，并打开它的设置窗口
        /// </summary>
        private static CheckCollid Open(params Rectangle[] dark)
        {
            Program.Start(new[] { Picture(dark) }).Show();
            ((ToolStripMenuItem)UI_Tool.M_instance.MainMenuStrip.Items["检测识别"]).DropDownItems[0].PerformClick();
            CheckCollid tool = (CheckCollid)Cthread.Jobs[0].Tools[0];
            UI_CheckCollid.Instance.Open(tool);
            return tool;
        }

        [Fact]
        public void SpeckBelowMinacearDoesNotWidenSlices()
        {
            // The 100-pixel speck at rows 100 to 109 is far below the bead's 10000 pixels, so the
            // maximum width must stay at the bead's 19.
            CheckCollid tool = Open(bead, new Rectangle(100, 100, 10, 10));
            UI_CheckCollid.Instance.btnRun.PerformClick();
            Assert.Equal(19.0, tool.MaxCollid);
        }

        [Fact]
        public void LoadFromGivesEmptyRegionsTheDefaultRectangle()
        {
            CheckCollid tool = Open(bead);
            tool.L_regions.Clear();
            // Reopening the window on a tool with no regions must restore the default rectangle
            // and show 128 in box 3.
            UI_CheckCollid.Instance.Open(tool);
            Assert.Equal(400.0, (double)tool.L_regions[0].getModelData()[3]);
            Assert.Equal(128, UI_CheckCollid.Instance.cNumericUpDown3.Value);
        }

        [Fact]
        public void RunInWindowMeasuresAndPublishesBead()
        {
            Open(bead);
            UI_CheckCollid window = UI_CheckCollid.Instance;
            window.btnRun.PerformClick();
            // One grid row per slice, 100 in all, each measuring the 19-row bead.
            Assert.Equal(100, window.dgv_matchResult.Rows.Count);
            Assert.All(window.dgv_matchResult.Rows.Cast<DataGridViewRow>(), row => Assert.Equal(19.0, row.Cells[1].Value));
            Assert.Equal(new[] { "19", "19", "19" }, new[] { window.cNumeric1.Value, window.cNumeric2.Value, window.cNumeric3.Value });
            Dictionary<string, KeyValuePair<string, object>> outputs = Cthread.Jobs[0].OutPuts;
            // Outputs are keyed by tool name plus field, so 胶宽检测1 publishes min, max, mean and a
            // true run status.
            Assert.Equal(new object[] { 19.0, 19.0, 19.0, true }, new[] { "最小胶宽", "最大胶宽", "平均胶宽", "模块运行状态" }.Select(n => outputs["胶宽检测1." + n].Value));
        }

        [Fact]
        public void ParameterBoxReachesTool()
        {
            Open(bead);
            // A maximum of 10 is below the measured 19, so the run must log the overrun and
            // publish no outputs.
            UI_CheckCollid.Instance.cNumericUpDown8.Value = 10;
            UI_CheckCollid.Instance.btnRun.PerformClick();
            Assert.Contains("胶宽最大值超限", UI_Out.M_instance.Text);
            Assert.DoesNotContain(Cthread.Jobs[0].OutPuts.Keys, link => link.StartsWith("胶宽检测1."));
        }

        [Fact]
        public void PaintedMaskYieldsNoSlice()
        {
            Open(bead);
            UI_CheckCollid window = UI_CheckCollid.Instance;
            // 屏蔽后胶条断成两段，各段面积低于默认的 5000
            window.cNumericUpDown4.Value = 100;
            ViewWindow.HWindow_Final view = window.hWindow_Final1;
            // Maps image pixels to control pixels; for a 500-pixel view, zoom is 1 and the press
            // lands on column 200, row 210, inside the bead.
            float zoom = Math.Min(view.Width, view.Height) / 500f;
            // OnMouseDown is protected, so it is reached through reflection.
            MethodInfo press = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (MouseButtons button in new[] { MouseButtons.Left, MouseButtons.Right })
            {
                MouseEventArgs e = new MouseEventArgs(button, 1, (int)(200 * zoom), (int)(210 * zoom), 0);
                // The presses are queued on the view's UI thread instead of being run at once.
                view.BeginInvoke((Action)(() => press.Invoke(view, new object[] { e })));
            }
            window.btnMask.PerformClick();
            window.btnRun.PerformClick();
            // For example, id 51 probes column 201 and must be absent, while id 41 probes column
            // 171, 29 away, and may remain.
            List<int> slices = window.dgv_matchResult.Rows.Cast<DataGridViewRow>().Select(row => (int)row.Cells[0].Value).ToList();
            Assert.NotEmpty(slices);
            // 切片 id 的探针在第 48 + 3 * id 列，画笔半径 30 盖住第 172 到 228 列的胶条
            Assert.DoesNotContain(slices, id => Math.Abs(48 + 3 * id - 200) <= 27);
        }

        [Fact]
        public void JobRunPublishesResultsAndReports()
        {
            Open(bead);
            // The first main-menu item runs the jobs, not just this tool's window.
            UI_Tool.M_instance.MainMenuStrip.Items[0].PerformClick();
            Cthread job = Cthread.Jobs[0];
            Assert.Equal(19.0, job.OutPuts["胶宽检测1.平均胶宽"].Value);
            Assert.Equal(19.0, job.ResultsDic["胶宽检测1"][0].Distance);
            Assert.Contains("胶宽检测1 运行成功", UI_Out.M_instance.Text);
        }

        [Fact]
        public void JobRunWithoutGlueFails()
        {
            // A blank picture has no bead, so the run must fail and leave no 胶宽检测1 outputs.
            Open();
            UI_Tool.M_instance.MainMenuStrip.Items[0].PerformClick();
            Assert.Contains("胶宽检测1 运行失败", UI_Out.M_instance.Text);
            Assert.DoesNotContain(Cthread.Jobs[0].OutPuts.Keys, link => link.StartsWith("胶宽检测1."));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SearchRectangleFollowsPose(bool asList)
        {
            Open(new Rectangle(0, 370, 500, 20));
            Cthread job = Cthread.Jobs[0];
            Action<float, float> publish = (row, column) =>
            {
                XYU pose = new XYU { Point = new PointF(row, column) };
                // The pose is published either as a single XYU or as a one-item list, and both
                // forms must be followed.
                job.AddOutPutParam("定位1.位姿", DataType.Pose.ToString(), asList ? (object)new List<XYU> { pose } : pose);
            };
            publish(100, 100);
            UI_CheckCollid.Instance.SetLink(UI_CheckCollid.Instance.linkControls2, "定位1.位姿");
            // The template records the current pose (100,100) as the reference for the search
            // rectangle.
            UI_CheckCollid.Instance.btnTemplate.PerformClick();
            UI_Tool.M_instance.MainMenuStrip.Items[0].PerformClick();
            object templateWidth = job.OutPuts["胶宽检测1.平均胶宽"].Value;
            // 胶条下移 60 行，移出原来的搜索矩形
            publish(160, 130);
            // Replaces the job's image output with a bead moved to rows 430 to 449; width 19 is
            // found only if the rectangle shifts with the pose.
            job.AddOutPutParam(job.GetoneImage(), DataType.Image.ToString(), new HImage(Picture(new Rectangle(0, 430, 500, 20))));
            UI_Tool.M_instance.MainMenuStrip.Items[0].PerformClick();
            Assert.Equal(19.0, templateWidth);
            Assert.Equal(templateWidth, job.OutPuts["胶宽检测1.平均胶宽"].Value);
        }

        [Fact]
        public void PoseLinkToNothingIsRefused()
        {
            CheckCollid tool = Open();
            // Job 1 has no 定位1 tool, so the link is refused and Linkstring1 stays null.
            UI_CheckCollid.Instance.SetLink(UI_CheckCollid.Instance.linkControls2, "定位1.位姿");
            Assert.Contains("链接模块不存在", UI_Out.M_instance.Text);
            Assert.Null(tool.Linkstring1);
        }
    }
}
