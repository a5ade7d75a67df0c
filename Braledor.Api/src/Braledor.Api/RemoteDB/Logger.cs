/*
 * Wraps log4net for the whole process: the single instance loads "log4net.config" when the type
 * initializes. Each WriteLogInfo call hands its text to a thread-pool work item, so callers return
 * before the write happens and queued messages may be written out of order.
 */
using log4net;
using log4net.Config;
using System.IO;
using System.Text;
using System.Threading;

namespace Braledor.Api.RemoteDB
{
    internal sealed class Logger
    {
        private static ILog logger;

        public static Logger Instance
        {
            get { return instance; }
        }

        private Logger()
        {
            XmlConfigurator.Configure(new FileInfo("log4net.config"));
            logger = LogManager.GetLogger("Logger");
        }

        public void WriteLogInfo(string title, string data)
        {
            string logtext = "[" + title + "] " + data;
            ThreadPool.QueueUserWorkItem(new WaitCallback(WriteInfo), logtext);
        }

        public void WriteLogInfo(string title, byte[] data)
        {
            string str_hex = "";
            for (int i = 0; i < data.Length; i++)
            {
                // For bytes {0x41, 0x42} this builds "41 42 ", and the logged text becomes "AB (
                // 41 42 )".
                str_hex += data[i].ToString("X2") + " ";
            }
            string logtext = System.Text.Encoding.UTF8.GetString(data) + " ( " + str_hex + ")";
            
            WriteLogInfo(title, logtext);
        }

        private void WriteInfo(object state)
        {
            // The lock lets only one pool thread call the logger at a time.
            lock (locker)
            {
                
                string info = state as string;
                logger.Info(info);
            }

        }

        private static readonly Logger instance = new Logger();
        private static object locker = new object();
    }
}
