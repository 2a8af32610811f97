/*
 * Writes text log files. WriteLog creates the file and its folder on first use with a "Start log"
 * header and the current time and date, then appends each message as one line. Both methods
 * swallow every exception, so logging never throws to the caller, and a failed write is lost
 * silently.
 */
using System;
using System.IO;

namespace wtProtocols.Utilities
{
    public static class wtUtilities
    {
        public static void CreateFolderLog(string PathFolder)
        {
            try
            {
                if (!Directory.Exists(PathFolder))
                {
                    Directory.CreateDirectory(PathFolder);
                }
            }
            catch
            {
            }
        }
        public static void WriteLog(string PathFile, string logMessage)
        {
            try
            {
                if (!System.IO.File.Exists(PathFile))
                {
                    CreateFolderLog(Path.GetDirectoryName(PathFile));
                    using (StreamWriter sw = System.IO.File.CreateText(PathFile))
                    {
                        sw.WriteLine("Start log");
                        sw.WriteLine("{0} {1}", DateTime.Now.ToLongTimeString(),
                        DateTime.Now.ToLongDateString());
                    }

                }
                StreamWriter w = System.IO.File.AppendText(PathFile);

                w.WriteLine(logMessage);
                w.Flush();
                w.Close();
            }
            catch
            {

                // w log impossibile
            }
        }
    }
}
