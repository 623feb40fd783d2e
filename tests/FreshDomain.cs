using System;
using System.IO;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// Logger.Setup takes effect once a process, so log tests run in an AppDomain of their own.
    /// </summary>
    public static class FreshDomain
    {
        /// <summary>
        /// Runs the action in a new AppDomain, where AppDomain.CurrentDomain.GetData("data") gives data.
        /// </summary>
        public static void Run(CrossAppDomainDelegate action, string data = null)
        {
            AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
            // Without shadow copies an assembly's Location is the folder it was built into.
            setup.ShadowCopyFiles = "false";
            AppDomain domain = AppDomain.CreateDomain("fresh", null, setup);
            domain.SetData("data", data);
            try { domain.DoCallBack(action); }
            finally { AppDomain.Unload(domain); }
        }

        /// <summary>
        /// Writes a log4net config that logs every level to logFile, and returns its path.
        /// </summary>
        public static string Log4NetConfig(string logFile)
        {
            if (File.Exists(logFile)) File.Delete(logFile);
            string config = logFile + ".config";
            File.WriteAllText(config, "<log4net><appender name='F' type='log4net.Appender.FileAppender'><file value='" + logFile +
                "'/><layout type='log4net.Layout.PatternLayout'><conversionPattern value='%level %logger %message%newline'/></layout></appender>" +
                "<root><level value='ALL'/><appender-ref ref='F'/></root></log4net>");
            return config;
        }

        /// <summary>
        /// The log file's text once it holds the expected line (messages are written by a queue).
        /// </summary>
        public static string WaitForLog(string logFile, string expected)
        {
            for (int i = 0; i < 100; i++, Thread.Sleep(50))
            {
                if (!File.Exists(logFile)) continue;
                using (var s = new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    string text = new StreamReader(s).ReadToEnd();
                    if (text.Contains(expected)) return text;
                }
            }
            return "";
        }
    }
}
