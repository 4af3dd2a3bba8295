using System.Drawing;
using System.Windows.Forms;

namespace ZenviNo
{
    partial class UI_CheckCollid
    {
        private void InitializeComponent()
        {
            this.hWindow_Final1 = new ViewWindow.HWindow_Final();
            this.linkControls1 = new LinkControls();
            this.linkControls2 = new LinkControls();
            this.cNumericUpDown1 = new CNumericUpDown();
            this.cNumericUpDown2 = new CNumericUpDown();
            this.cNumericUpDown3 = new CNumericUpDown();
            this.cNumericUpDown4 = new CNumericUpDown();
            this.cNumericUpDown5 = new CNumericUpDown();
            this.cNumericUpDown6 = new CNumericUpDown();
            this.cNumericUpDown8 = new CNumericUpDown();
            this.cNumeric1 = new CNumeric();
            this.cNumeric2 = new CNumeric();
            this.cNumeric3 = new CNumeric();
            this.btnTemplate = new Button();
            this.btnMask = new Button();
            this.btnRun = new Button();
            this.dgv_matchResult = new DataGridView();
            // hWindow_Final1
            this.hWindow_Final1.Size = new Size(520, 520);
            // linkControls1
            this.linkControls1.DataType = DataType.Image;
            this.linkControls1.Location = new Point(530, 10);
            this.linkControls1.Width = 330;
            // linkControls2
            this.linkControls2.DataType = DataType.Pose;
            this.linkControls2.Location = new Point(530, 40);
            this.linkControls2.Width = 330;
            // cNumericUpDown1：切片数
            this.cNumericUpDown1.Location = new Point(530, 70);
            this.cNumericUpDown1.Minimum = 1;
            // cNumericUpDown2、3：灰度范围
            this.cNumericUpDown2.Location = new Point(530, 100);
            this.cNumericUpDown2.Maximum = 255;
            this.cNumericUpDown3.Location = new Point(700, 100);
            this.cNumericUpDown3.Maximum = 255;
            // cNumericUpDown4、5：面积范围
            this.cNumericUpDown4.Location = new Point(530, 130);
            this.cNumericUpDown5.Location = new Point(700, 130);
            // cNumericUpDown6、8：胶宽范围
            this.cNumericUpDown6.Location = new Point(530, 160);
            this.cNumericUpDown8.Location = new Point(700, 160);
            // cNumeric1、2、3：最小、最大、平均胶宽
            this.cNumeric1.Location = new Point(530, 190);
            this.cNumeric2.Location = new Point(640, 190);
            this.cNumeric3.Location = new Point(750, 190);
            // btnTemplate
            this.btnTemplate.Location = new Point(530, 220);
            this.btnTemplate.Text = "设置模板";
            // btnMask
            this.btnMask.Location = new Point(640, 220);
            this.btnMask.Text = "屏蔽区域";
            // btnRun
            this.btnRun.Location = new Point(750, 220);
            this.btnRun.Text = "运行";
            // dgv_matchResult
            this.dgv_matchResult.AllowUserToAddRows = false;
            this.dgv_matchResult.Columns.Add("id", "序号");
            this.dgv_matchResult.Columns.Add("width", "胶宽");
            this.dgv_matchResult.Location = new Point(530, 250);
            this.dgv_matchResult.ReadOnly = true;
            this.dgv_matchResult.Size = new Size(330, 270);
            // UI_CheckCollid
            this.ClientSize = new Size(870, 520);
            this.Controls.AddRange(new Control[]
            {
                this.hWindow_Final1, this.linkControls1, this.linkControls2,
                this.cNumericUpDown1, this.cNumericUpDown2, this.cNumericUpDown3, this.cNumericUpDown4,
                this.cNumericUpDown5, this.cNumericUpDown6, this.cNumericUpDown8,
                this.cNumeric1, this.cNumeric2, this.cNumeric3,
                this.btnTemplate, this.btnMask, this.btnRun, this.dgv_matchResult
            });
            this.Text = "胶宽检测";
        }

        internal ViewWindow.HWindow_Final hWindow_Final1;
        internal LinkControls linkControls1;
        internal LinkControls linkControls2;
        internal CNumericUpDown cNumericUpDown1;
        internal CNumericUpDown cNumericUpDown2;
        internal CNumericUpDown cNumericUpDown3;
        internal CNumericUpDown cNumericUpDown4;
        internal CNumericUpDown cNumericUpDown5;
        internal CNumericUpDown cNumericUpDown6;
        internal CNumericUpDown cNumericUpDown8;
        internal CNumeric cNumeric1;
        internal CNumeric cNumeric2;
        internal CNumeric cNumeric3;
        internal Button btnTemplate;
        internal Button btnMask;
        internal Button btnRun;
        internal DataGridView dgv_matchResult;
    }
}
