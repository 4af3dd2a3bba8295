using System;

namespace ZenviNo
{
    /// <summary>
    /// 模块参数
    /// </summary>
    [Serializable]
    public class ModuleParam
    {
        /// <summary>
        /// 模块名，在流程内唯一
        /// </summary>
        public string ModuleName;

        public int ProjectID;

        public string tooltype;
    }

    /// <summary>
    /// 所有工具的基类
    /// </summary>
    [Serializable]
    public abstract class ToolBase
    {
        public ModuleParam ModuleParam = new ModuleParam();

        /// <summary>
        /// 像素当量，1 表示以像素为单位
        /// </summary>
        public double Scalepix = 1;

        /// <summary>
        /// 为 true 时运行不在主窗口上画结果
        /// </summary>
        public bool Operatoolrun;

        /// <summary>
        /// 创建工具时选中的流程
        /// </summary>
        [NonSerialized]
        private Cthread job;

        protected ToolBase()
        {
            job = Cthread.FindJobByName(UI_Tool.M_instance.jobView.SelectedNode.Text);
        }

        public Cthread GetJob()
        {
            return job;
        }

        public UI_Tool GetImageWindowControl()
        {
            return UI_Tool.M_instance;
        }

        /// <summary>
        /// 以 "模块名.name" 在流程中发布输出
        /// </summary>
        public void AddOutPutParam(string name, string type, object value)
        {
            job.AddOutPutParam(ModuleParam.ModuleName + "." + name, type, value);
        }

        /// <summary>
        /// 执行工具
        /// </summary>
        /// <returns>true:完成 false:失败</returns>
        public abstract bool ExeModule();
    }
}
