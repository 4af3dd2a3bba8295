/*
 * A read-only rich text box that makes itself the shared M_instance when it is constructed and
 * appends timestamped, coloured lines; Output only forwards to OutputMsg.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenviNo
{
    /// <summary>
    /// 输出窗格
    /// </summary>
    public class UI_Out : RichTextBox
    {
        public static UI_Out M_instance;

        public UI_Out()
        {
            M_instance = this;
            ReadOnly = true;
        }

        public void Output(string msg, Color color)
        {
            OutputMsg(msg, color);
        }

        /// <summary>
        /// 追加一行带时间的彩色消息
        /// </summary>
        public void OutputMsg(string msg, Color color)
        {
            // Moving the caret to the end before setting SelectionColor makes the colour apply to
            // the text appended next.
            SelectionStart = TextLength;
            SelectionColor = color;
            AppendText(DateTime.Now.ToString("HH:mm:ss ") + msg + Environment.NewLine);
        }
    }
}
