/*
 * The main form registers itself as M_instance, which the tool constructors read to find the
 * selected job. Its menu bar gains a toolbox built by reflection from every concrete ToolBase
 * subclass, grouped by Category. The job tree lists Cthread.Jobs. Selecting a job shows its image
 * and tools, and new tools are added to that job. Double-clicking a check tool opens its settings.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using HalconDotNet;

namespace ZenviNo
{
    /// <summary>
    /// 主窗口：流程、工具箱、工具列表、图像与输出
    /// </summary>
    public partial class UI_Tool : Form
    {
        public static UI_Tool M_instance;

        public UI_Tool()
        {
            M_instance = this;
            InitializeComponent();
            // 工具箱：每个工具按 Category 归入菜单，以 DisplayName 为菜单项
            foreach (Type type in typeof(ToolBase).Assembly.GetTypes())
            {
                if (type.IsAbstract || !type.IsSubclassOf(typeof(ToolBase)))
                    continue;
                // Every concrete tool needs both the Category and the DisplayName attributes; a
                // missing one gives null here.
                string category = type.GetCustomAttribute<CategoryAttribute>().Category;
                string name = type.GetCustomAttribute<DisplayNameAttribute>().DisplayName;
                // Items[key] matches by Name and gives null when absent, so setting Name below
                // lets later tools share the category's menu.
                ToolStripMenuItem menu = menuStrip1.Items[category] as ToolStripMenuItem;
                if (menu == null)
                {
                    menu = new ToolStripMenuItem(category) { Name = category };
                    menuStrip1.Items.Add(menu);
                }
                menu.DropDownItems.Add(name, null, (s, e) => AddTool(type, name));
            }
            foreach (Cthread job in Cthread.Jobs)
                jobView.Nodes.Add(job.jobName);
            if (jobView.Nodes.Count > 0)
            {
                jobView.SelectedNode = jobView.Nodes[0];
                ShowJob();
            }
        }

        private Cthread SelectedJob
        {
            // The job is looked up by node text on each use, so a node must be selected; with no
            // command-line images the tree has no nodes.
            get { return Cthread.FindJobByName(jobView.SelectedNode.Text); }
        }

        /// <summary>
        /// 在选中的流程中创建工具
        /// </summary>
        private void AddTool(Type type, string name)
        {
            Cthread job = SelectedJob;
            ToolBase tool = (ToolBase)Activator.CreateInstance(type);
            // For example, the third tool of the second job, with display name X, gets ModuleName
            // "X3" and ProjectID 2. The ToolBase constructor has already bound the tool to this
            // same selected job.
            tool.ModuleParam = new ModuleParam { ModuleName = name + (job.Tools.Count + 1), ProjectID = Cthread.Jobs.IndexOf(job) + 1, tooltype = name };
            job.Tools.Add(tool);
            toolList.Items.Add(tool.ModuleParam.ModuleName);
        }

        /// <summary>
        /// 显示选中流程的图像与工具
        /// </summary>
        private void ShowJob()
        {
            Cthread job = SelectedJob;
            hwc_imageWindow.HobjectToHimage((HImage)job.GetOutPutParamByName(job.GetoneImage(), DataType.Image));
            toolList.Items.Clear();
            foreach (ToolBase tool in job.Tools)
                toolList.Items.Add(tool.ModuleParam.ModuleName);
        }

        private void jobView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            ShowJob();
        }

        private void toolList_DoubleClick(object sender, EventArgs e)
        {
            // The list index matches Tools because ShowJob and AddTool fill the list in Tools
            // order; tools other than CheckCollid open nothing.
            if (toolList.SelectedIndex >= 0 && SelectedJob.Tools[toolList.SelectedIndex] is CheckCollid tool)
                UI_CheckCollid.Instance.Open(tool);
        }

        private void runItem_Click(object sender, EventArgs e)
        {
            SelectedJob.Run();
        }
    }
}
