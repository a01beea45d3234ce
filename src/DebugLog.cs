using System;
using System.IO;
using System.Threading.Tasks;
using System.Diagnostics;

namespace ExternalWorker
{

    /// <summary>
    /// Singleton that appends time-stamped lines to Variables.txt in the folder returned by
    /// zenonAccess.Instance.GetTextAndFormatPath().
    /// </summary>
    class DebugLog
    {
        private static DebugLog instance;

        // Path where log will be saved
        string strLogPath = zenonAccess.Instance.GetTextAndFormatPath() + @"\Variables.txt";

      
        /// <summary>
        /// Creates the log file up front so later size checks find an existing file.
        /// </summary>
        private DebugLog()
        {
            FileInfo fi = new FileInfo(strLogPath);
            if(!fi.Exists)
                fi.Create().Dispose();
        }

        public static DebugLog getinstance()
        {
            if (instance == null)
                instance = new DebugLog();
            return instance;
        }

        /// <summary>
        /// Any failure while writing goes to Debug output only, so callers never see an exception
        /// from logging.
        /// </summary>
        public async Task CreateLogEntry(String logmessage)
        {
            try
            {
                await Write(logmessage);
            }
            catch (Exception e)
            {
                          Debug.Print(e.Message);
            }

        }

        private async Task Write(String logmessage)
        {

            // Once the file passes 10000 bytes it is deleted and started again, so the log holds
            // at most about one write past that size.
            FileInfo fi = new FileInfo(strLogPath);
            //Check only if file is too big or not. If yes delete everything.
            if (fi.Length > 10000) //Currently 10kB (1024*10)
            {
                fi.Delete(); //delete file
            }

            // The FileInfo state is cached, so Exists still reports the file as present just after
            // Delete.
            if (!fi.Exists)
                fi.Create().Dispose();
            using (FileStream myFileStream = new FileStream(strLogPath, FileMode.Append))
            {
                // Each entry adds a listener over this stream, flushes and closes all listeners, so
                // the line reaches the file before the stream is disposed, and removes it again.
                TextWriterTraceListener listener = new TextWriterTraceListener(myFileStream);
                Trace.Listeners.Add(listener);
                Trace.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff")+" - "+ logmessage);
                Trace.Flush();
                Trace.Close();
                Trace.Listeners.Remove(listener);
            }

        }
    }
}
