/*
 * Jobs are kept in the static Jobs list and found by name. Each job keeps its tools in run order
 * and a table of published outputs keyed by link, with the DataType name stored as text beside
 * each value. Run hides the check window and shows the job's first image output in the main
 * window. It then runs each tool and logs the result.
 */
using System.Collections.Generic;
using System.Drawing;
using HalconDotNet;

namespace ZenviNo
{
    /// <summary>
    /// 流程：按顺序运行它的工具，保存工具发布的输出
    /// </summary>
    public class Cthread
    {
        /// <summary>
        /// 所有流程
        /// </summary>
        public static List<Cthread> Jobs = new List<Cthread>();

        public string jobName;

        public List<ToolBase> Tools = new List<ToolBase>();

        /// <summary>
        /// 输出：链接 -> (类型, 值)
        /// </summary>
        public Dictionary<string, KeyValuePair<string, object>> OutPuts = new Dictionary<string, KeyValuePair<string, object>>();

        public Dictionary<string, List<CommonResult>> ResultsDic = new Dictionary<string, List<CommonResult>>();

        public static Cthread FindJobByName(string name)
        {
            return Jobs.Find(job => job.jobName == name);
        }

        /// <summary>
        /// 以 link 发布输出
        /// </summary>
        public void AddOutPutParam(string link, string type, object value)
        {
            // The indexer replaces an entry that has the same link, so running a tool again
            // overwrites its earlier output instead of throwing.
            OutPuts[link] = new KeyValuePair<string, object>(type, value);
        }

        /// <summary>
        /// 流程图像的链接
        /// </summary>
        public string GetoneImage()
        {
            foreach (KeyValuePair<string, KeyValuePair<string, object>> output in OutPuts)
            {
                if (output.Value.Key == DataType.Image.ToString())
                    return output.Key;
            }
            return null;
        }

        /// <summary>
        /// 链接为 link、类型为 type 的输出，没有则为 null
        /// </summary>
        public object GetOutPutParamByName(string link, DataType type)
        {
            // A link that exists under another type also gives null; for example, asking for
            // "流程1.图像" as DataType.Pose returns null.
            return OutPuts.TryGetValue(link, out KeyValuePair<string, object> output) && output.Key == type.ToString() ? output.Value : null;
        }

        /// <summary>
        /// 显示流程图像，再按顺序运行每个工具
        /// </summary>
        public void Run()
        {
            UI_CheckCollid.Instance.Hide();
            UI_Tool.M_instance.hwc_imageWindow.HobjectToHimage((HImage)GetOutPutParamByName(GetoneImage(), DataType.Image));
            foreach (ToolBase tool in Tools)
            {
                // Tools later in the list can read outputs published by earlier ones; a false
                // result is only logged and the loop goes on.
                bool ok = tool.ExeModule();
                UI_Out.M_instance.Output(tool.ModuleParam.ModuleName + (ok ? " 运行成功" : " 运行失败"), ok ? Color.Green : Color.Red);
            }
        }
    }
}
