/*
 * One shared settings form edits one CheckCollid tool at a time. Open binds the tool, and from
 * then on every control writes straight into it. The link boxes list matching outputs of the
 * tool's job and reload the tool's data once a link is set. When the user closes the form, it is
 * only hidden, so Instance stays usable.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ViewWindow.Model;

namespace ZenviNo
{
    /// <summary>
    /// 胶宽检测的设置窗口，一次显示一个工具
    /// </summary>
    public partial class UI_CheckCollid : Form
    {
        public static UI_CheckCollid Instance;

        internal List<ROI> regions = new List<ROI>();

        /// <summary>
        /// 窗口显示的工具
        /// </summary>
        private CheckCollid tool;

        public UI_CheckCollid()
        {
            InitializeComponent();
            foreach (LinkControls link in new[] { linkControls1, linkControls2 })
            {
                // The list is refilled on every drop-down, so outputs published since the last
                // drop-down appear.
                link.DropDown += (s, e) => FillLinks(link);
                // SelectionChangeCommitted fires only on a user choice, so setting Text in Open
                // does not call SetLink.
                link.SelectionChangeCommitted += (s, e) => SetLink(link, (string)link.SelectedItem);
                link.KeyDown += (s, e) =>
                {
                    // Enter accepts a typed link as it is, even one that is not in the list.
                    if (e.KeyCode == Keys.Enter)
                        SetLink(link, link.Text);
                };
            }
            // 每个参数框只写回自己的参数，LoadFrom 逐个写入时不会互相覆盖
            cNumericUpDown1.ValueChanged += (s, e) => tool.CheckLength = (int)cNumericUpDown1.Value;
            // Each handler reads the field tool when it fires, so it writes into the tool that
            // Open bound last; no value may change before the first Open, while tool is still
            // null.
            cNumericUpDown2.ValueChanged += (s, e) => tool.Minthron = cNumericUpDown2.Value;
            cNumericUpDown3.ValueChanged += (s, e) => tool.Maxthron = cNumericUpDown3.Value;
            cNumericUpDown4.ValueChanged += (s, e) => tool.Minacear = cNumericUpDown4.Value;
            cNumericUpDown5.ValueChanged += (s, e) => tool.Maxacear = cNumericUpDown5.Value;
            cNumericUpDown6.ValueChanged += (s, e) => tool.Mincollidvalue = cNumericUpDown6.Value;
            cNumericUpDown8.ValueChanged += (s, e) => tool.Maxcollidvalue = cNumericUpDown8.Value;
            btnTemplate.Click += (s, e) => tool.DataUp();
            btnMask.Click += (s, e) => tool.DrawRegion();
            btnRun.Click += (s, e) => tool.ExeModule();
            dgv_matchResult.CellClick += (s, e) => tool.ClickResultDgv(e);
            FormClosing += (s, e) =>
            {
                // Other close reasons, such as the application exiting, are let through.
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    Hide();
                }
            };
        }

        /// <summary>
        /// 显示工具：先显示窗口，再载入链接的图像、ROI 与参数
        /// </summary>
        internal void Open(CheckCollid checkCollid)
        {
            // The tool is bound first so that handlers fired while showing and loading write into
            // this tool and not into the previous one.
            tool = checkCollid;
            linkControls1.Text = tool.Linkstring;
            linkControls2.Text = tool.Linkstring1;
            Show();
            tool.Getdata();
            tool.LoadFrom();
        }

        /// <summary>
        /// 列出工具所在流程中与链接框类型相同的输出
        /// </summary>
        private void FillLinks(LinkControls link)
        {
            // The list is cleared first so that repeated drop-downs don't pile up duplicate
            // entries.
            link.Items.Clear();
            foreach (KeyValuePair<string, KeyValuePair<string, object>> output in tool.GetJob().OutPuts)
            {
                if (output.Value.Key == link.DataType.ToString())
                    link.Items.Add(output.Key);
            }
        }

        /// <summary>
        /// 选中或输入链接：图像链接或位姿链接
        /// </summary>
        internal void SetLink(LinkControls link, string value)
        {
            if (link == linkControls1)
                tool.Linkstring = value;
            else
                tool.Linkstring1 = value;
            tool.Getdata();
        }
    }
}
