/*
 * Appends a timestamped exception line to error.log in the application's base directory and
 * creates the file when it is absent.
 */
using System;
using System.IO;

namespace ZenviNo
{
    /// <summary>
    /// 日志
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// 把时间与异常追加到程序旁的 error.log
        /// </summary>
        public static void SaveError(Exception ex)
        {
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "error.log"), DateTime.Now + " " + ex + Environment.NewLine);
        }
    }
}
