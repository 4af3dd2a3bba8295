using System.Windows.Forms;

namespace ZenviNo
{
    partial class UI_Tool
    {
        private void InitializeComponent()
        {
            this.menuStrip1 = new MenuStrip();
            this.runItem = new ToolStripMenuItem();
            this.jobView = new TreeView();
            this.toolList = new ListBox();
            this.hwc_imageWindow = new ViewWindow.HWindow_Final();
            this.uI_Out1 = new UI_Out();
            // menuStrip1
            this.menuStrip1.Items.Add(this.runItem);
            // runItem
            this.runItem.Text = "运行";
            this.runItem.Click += new System.EventHandler(this.runItem_Click);
            // jobView
            this.jobView.Dock = DockStyle.Left;
            this.jobView.HideSelection = false;
            this.jobView.Width = 120;
            this.jobView.AfterSelect += new TreeViewEventHandler(this.jobView_AfterSelect);
            // toolList
            this.toolList.Dock = DockStyle.Left;
            this.toolList.Width = 140;
            this.toolList.DoubleClick += new System.EventHandler(this.toolList_DoubleClick);
            // hwc_imageWindow
            this.hwc_imageWindow.Dock = DockStyle.Fill;
            // uI_Out1
            this.uI_Out1.Dock = DockStyle.Bottom;
            this.uI_Out1.Height = 120;
            // UI_Tool
            this.ClientSize = new System.Drawing.Size(900, 640);
            this.Controls.AddRange(new Control[] { this.hwc_imageWindow, this.toolList, this.jobView, this.uI_Out1, this.menuStrip1 });
            this.MainMenuStrip = this.menuStrip1;
            this.Text = "视觉检测";
        }

        private MenuStrip menuStrip1;
        private ToolStripMenuItem runItem;
        internal TreeView jobView;
        private ListBox toolList;
        internal ViewWindow.HWindow_Final hwc_imageWindow;
        private UI_Out uI_Out1;
    }
}
