/*
 * Appends text messages to a log file. The first write creates the file with a start line and the
 * current time and date. Every exception is swallowed, so logging never throws to the caller.
 */
using System;
using System.IO;

namespace BLLibrary
{
    public class LogFile
    {
        public LogFile()
        {
        }
        /// <summary>
        /// Writes the message with no timestamp; the header writer is closed before the append
        /// reopens the file.
        /// </summary>
        public static void Log(string logMessage, string FileName)
        {
            try
            {
                if (!File.Exists(FileName))
                {
                    using (StreamWriter w = File.CreateText(FileName))
                    {
                        w.WriteLine("Start log");
                        w.WriteLine("{0} {1}", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    }
                }
                StreamWriter w2 = File.AppendText(FileName);
                w2.WriteLine(logMessage);
                w2.Flush();
                w2.Close();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Creates the folder when absent, joins it to the file name with a backslash, and writes
        /// the current time on its own line before each message.
        /// </summary>
        public static void Log(string logMessage, string sFolder, string FileName)
        {
            try
            {
                if (!Directory.Exists(sFolder))
                    Directory.CreateDirectory(sFolder);

                string sPath = sFolder + @"\" + FileName;
                if (!File.Exists(sPath))
                {
                    using (StreamWriter w = File.CreateText(sPath))
                    {
                        w.WriteLine("Start log");
                        w.WriteLine("{0} {1}", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    }
                }
                StreamWriter w2 = File.AppendText(sPath);
                w2.WriteLine(DateTime.Now.ToLongTimeString());
                w2.WriteLine(logMessage);
                w2.Flush();
                w2.Close();
            }
            catch
            {
            }
        }
    }
}
