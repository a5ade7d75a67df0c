/*
 * Process-wide logger that wraps a log4net logger named "Logger", configured from log4net.config
 * in the working directory when the singleton is built. Callers hand text to the thread pool and
 * return at once, and the lock in WriteInfo keeps writes one at a time. Because each message is
 * queued on its own, messages can be written in a different order than they were sent.
 */
using log4net;
using System.Text;
using System.Threading;

namespace Braledor.Io
{
    public sealed class Logger
    {
        private static readonly Logger instance = new Logger();
        private static log4net.ILog logger;
        private static object locker = new object();

        public static Logger Instance
        {
            get
            {
                return instance;
            }
        }

        private Logger()
        {
            // The path is relative, so configuration is read from the current working directory at
            // first use of the class.
            log4net.Config.XmlConfigurator.Configure(new System.IO.FileInfo("log4net.config"));

            logger = log4net.LogManager.GetLogger("Logger");
        }

        public void WriteLogInfo(string title, string data)
        {
            string sContents = "[" + title + "] " + data;

            ThreadPool.QueueUserWorkItem(new WaitCallback(WriteInfo), sContents);
        }
        // AQM 로그 기능
        public void WriteLogInfo_DebugLog(string title, string data, int flag)
        {
            //0:disable, 1:Enable
            if (flag == 0)
                return;

            title = "AQM LOG => " + title;

            string sContents = "[" + title + "] " + data;

            // Because the message is queued on the thread pool, the caller does not wait for the
            // write.
            ThreadPool.QueueUserWorkItem(new WaitCallback(WriteInfo), sContents);
        }
        public void WriteLogInfo(string title, byte[] data)
        {
            string sHex = "";

            for (int i = 0; i < data.Length; i++)
                sHex = sHex + data[i].ToString("X2") + " ";

            // The bytes are logged both as UTF-8 text and as hex, so { 0x41, 0x0A } gives "A\n (
            // 41 0A )".
            string sContents = System.Text.Encoding.UTF8.GetString(data) + " ( " + sHex + ")";

            WriteLogInfo(title, sContents);
        }

        private void WriteInfo(object state)
        {

            // Thread-pool callbacks can run concurrently, so this lock makes sure only one message
            // is written at a time.
            lock (locker)
            {
                string contents = state as string;

                logger.Info(contents);
            }
        }
    }
}
