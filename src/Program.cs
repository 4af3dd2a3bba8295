/*
 * Each command-line argument is loaded as an image and published as "流程N.图像" in its own job, with
 * N counting from 1. The check window and the main window are built after that, and
 * Application.Run shows the main window until it closes. Clearing Jobs first keeps repeated calls
 * to Start from adding duplicate jobs.
 */
using System;
using System.Windows.Forms;
using HalconDotNet;

namespace ZenviNo
{
    static class Program
    {
        /// <summary>
        /// 每个参数是一张图片，各成一个流程
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(Start(args));
        }

        /// <summary>
        /// 建立流程（流程1、流程2……，各自发布图片）与窗口
        /// </summary>
        internal static UI_Tool Start(string[] args)
        {
            Cthread.Jobs.Clear();
            for (int i = 0; i < args.Length; i++)
            {
                Cthread job = new Cthread { jobName = "流程" + (i + 1) };
                job.AddOutPutParam(job.jobName + ".图像", DataType.Image.ToString(), new HImage(args[i]));
                Cthread.Jobs.Add(job);
            }
            UI_CheckCollid.Instance = new UI_CheckCollid();
            return new UI_Tool();
        }
    }
}
