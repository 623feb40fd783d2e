/*
 * Wraps log4net loggers so that callers only queue their messages. A single background task takes
 * the messages from a shared BlockingCollection in arrival order and calls the matching log4net
 * method. If a specific config file is wanted, Setup must run before the first Logger is built.
 * Otherwise the constructor calls Setup(null), and any later Setup call returns at once. The
 * static ZALDEDEX and IO properties create their named loggers on first use.
 */
using log4net;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace ZALDEDEX
{
    public sealed class Logger
    {
        #region Singleton
        /// <summary>
        /// Shared by all Logger instances, so messages from every logger are written in one order.
        /// </summary>
        private static BlockingCollection<LogAction> bc;
        private static Task writer;
       
        /// <summary>
        /// Pairs the bound log4net method with its message, so the level and the logger are fixed
        /// at the moment the message is queued.
        /// </summary>
        private struct LogAction
        {
            public Action<object> loggerMethod;
            public object text;
            public LogAction(Action<object> loggerMethod, object text)
            {
                this.loggerMethod = loggerMethod;
                this.text = text;
            }
        }

        private static Logger _ZALDEDEX;
        public static Logger ZALDEDEX
        {
            get
            {
                if (_ZALDEDEX == null) _ZALDEDEX = new Logger("ZALDEDEX");
                return _ZALDEDEX;
            }
        }

        private static Logger _IO;
        public static Logger IO
        {
            get
            {
                if (_IO == null) _IO = new Logger("I/O");
                return _IO;
            }
        }
        #endregion

        #region Setup
        public static void Setup(string configFile)
        {
            // Only the first call creates the queue, the writer task and the configuration.
            if (bc != null) return;
            bc = new BlockingCollection<LogAction>();
            writer = Task.Factory.StartNew(() => {
                while (true)
                {
                    // Take blocks while the queue is empty, so the task waits idle between
                    // messages.
                    LogAction a = bc.Take();                    
                    a.loggerMethod(a.text);
                }
            });
            // Without a file name, the config file next to the executing assembly is used, its
            // path plus ".config". ConfigureAndWatch also reloads it when it changes.
            if (String.IsNullOrEmpty(configFile))
                configFile = 
                    Assembly.GetExecutingAssembly().Location + ".config";
            log4net.Config.XmlConfigurator.ConfigureAndWatch(new FileInfo(configFile));
        }
        #endregion

        #region Constructors
        internal readonly ILog log;

        public Logger(string name)
        {
            if (bc == null) Setup(null);
            log = LogManager.GetLogger(name);
        }
        #endregion

        #region Properties

        public String Name
        {
            get { return log.Logger.Name; }
        }
        #endregion

        #region Logging
        /// <summary>
        /// Each message is queued and written to log4net by the task that Setup started.
        /// </summary>
        private void Enqueue(Action<object> loggerMethod, object text)
        {
            bc.Add(new LogAction(loggerMethod, text));
        }

        public void Debug(object text) { Enqueue(log.Debug, text); }
        public void Info(object text) { Enqueue(log.Info, text); }
        public void Warn(object text) { Enqueue(log.Warn, text); }
        public void Error(object text) { Enqueue(log.Error, text); }
        public void Fatal(object text) { Enqueue(log.Fatal, text); }
        #endregion
    }
}
