using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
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
            string path = Path.GetTempFileName() + ".png";
            using (Bitmap bmp = new Bitmap(500, 500))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                foreach (Rectangle r in dark)
                    g.FillRectangle(Brushes.Black, r);
                bmp.Save(path);
            }
            return path;
        }

        [Fact]
        public void StartMakesJobsAndNewToolLinksFirstPicture()
        {
            UI_Tool ui = Program.Start(new[] { Picture(bead), Picture() });
            Assert.Equal(new[] { "流程1", "流程2" }, ui.jobView.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("流程1", ui.jobView.SelectedNode.Text);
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
            CheckCollid tool = Open(bead, new Rectangle(100, 100, 10, 10));
            UI_CheckCollid.Instance.btnRun.PerformClick();
            Assert.Equal(19.0, tool.MaxCollid);
        }

        [Fact]
        public void LoadFromGivesEmptyRegionsTheDefaultRectangle()
        {
            CheckCollid tool = Open(bead);
            tool.L_regions.Clear();
            UI_CheckCollid.Instance.Open(tool);
            Assert.Equal(400.0, (double)tool.L_regions[0].getModelData()[3]);
            Assert.Equal(128, UI_CheckCollid.Instance.cNumericUpDown3.Value);
        }
    }
}
