/*
 * Controls for the settings window: a combo box tagged with the DataType its link list filters on,
 * a double-valued numeric box capped at 500000, and a label whose Value is its Text.
 */
using System.Windows.Forms;

namespace ZenviNo
{
    /// <summary>
    /// 链接框：列出流程中某类型的输出
    /// </summary>
    public class LinkControls : ComboBox
    {
        public DataType DataType { get; set; }
    }

    /// <summary>
    /// 以 double 取值的数值框
    /// </summary>
    public class CNumericUpDown : NumericUpDown
    {
        public CNumericUpDown()
        {
            Maximum = 500000;
        }

        public new double Value
        {
            get { return (double)base.Value; }
            // A value outside Minimum..Maximum makes the base setter throw instead of clamping.
            set { base.Value = (decimal)value; }
        }
    }

    /// <summary>
    /// 显示结果的文本
    /// </summary>
    public class CNumeric : Label
    {
        public string Value
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}
