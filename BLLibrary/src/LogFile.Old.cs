/*
 * Appends messages to text log files, first writing a "Start log" header with the current time and
 * date when the file is missing. One overload takes a full path; the other creates the folder and
 * stamps each entry with the time.
 */
using System;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Mail;
using BLLibrary;
using wtMBLibrary;
using DBLibrary;
using COMLibrary;
using PeltaDex;
using System.Data.SqlClient;

namespace BLLibrary
{
    public class LogFile
    {
        /// <summary>
        /// Any exception, such as a missing directory or a locked file, is caught and discarded, so
        /// logging never throws.
        /// </summary>
        public static void Log(string logMessage, string FileName)
        {
            try
            {
                if (!File.Exists(FileName))
                    using (StreamWriter sw = File.CreateText(FileName))
                    {
                        sw.WriteLine("Start log");
                        sw.WriteLine("{0} {1}", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    }
                // The header writer is disposed before this opens, so header and message land in
                // order.
                using (StreamWriter w = File.AppendText(FileName))
                {
                    w.WriteLine(logMessage);
                    w.Flush();
                    w.Close();
                }

            }
            catch { }
        }

        public static void Log(string logMessage, string sFolder, string FileName)
        {
            try
            {
                if (!Directory.Exists(sFolder))
                {
                    Directory.CreateDirectory(sFolder);
                }
                // Joined with a backslash, so "C:\logs" and "a.txt" give "C:\logs\a.txt".
                string sLogFileName = sFolder + "\\" + FileName;
                if (!File.Exists(sLogFileName))
                {
                    using (StreamWriter sw = File.CreateText(sLogFileName))
                    {
                        
                        sw.WriteLine("Start log");
                        sw.WriteLine("{0} {1}", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    }
                }
                using (StreamWriter w = File.AppendText(sLogFileName))
                {
                    // Each entry takes two lines, time above message.
                    w.WriteLine(DateTime.Now.ToLongTimeString());
                    w.WriteLine(logMessage);
                    w.Flush();
                    w.Close();
                }

            }
            catch { }
        }    
    }
}
