/*
 * Writes timestamped communication lines under a LOGCommunication folder in the current directory,
 * with one subfolder per month and one file per hour. The constructor sets the first folder and
 * file name. While Enabled is true, AppendLog compares the current time with the time that name
 * was built, changes the name if needed and passes the line to wtUtilities.WriteLog.
 * wtTraceUtilities returns the calling type and method for use in log text.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using wtProtocols.Utilities;

namespace wtProtocols.Log
{
    public class wtLog
    {
        private string _sLogFolder = null;
        private string _sLogFileName = null;
        private bool _bEnable = false;
        /// <summary>
        /// Time the current folder and file name were built from; every append compares against it.
        /// </summary>
        private DateTime _dtNameLog = DateTime.MinValue;
        
        public wtLog()
        {
            wtUtilities.CreateFolderLog(Directory.GetCurrentDirectory() + "\\LOGCommunication");
            _sLogFolder = Directory.GetCurrentDirectory() + "\\LOGCommunication\\" + DateTime.Now.ToString("yyyy_MM");
            _sLogFileName = "\\LOGComm_" + DateTime.Now.ToString("yyyy_MM_dd_HH") + ".log";
            _dtNameLog = DateTime.Now;
        }

        public bool Enabled
        {
            get { return _bEnable; }
            set { _bEnable = value; }
        }

        public void AppendLog(string log)
        {
            // Logging is off by default, so nothing is written until Enabled is set.
            if (!_bEnable)
                return;
            // Any failure is caught and dropped, so AppendLog never throws to its caller.
            try
            {
                DateTime dtNow = DateTime.Now;

                // A new month changes folder and file; within a month a new day or hour changes
                // only the file, so a line at hour 15 after one at hour 14 goes to a new file in
                // the same folder.
                if ((dtNow.Year != _dtNameLog.Year) || (dtNow.Month != _dtNameLog.Month))
                {
                    _sLogFolder = Directory.GetCurrentDirectory() + "\\LOGCommunication\\" + DateTime.Now.ToString("yyyy_MM");
                    _sLogFileName = "\\LOGComm_" + DateTime.Now.ToString("yyyy_MM_dd_HH") +  ".log";
                    _dtNameLog = DateTime.Now;
                }
                else if ((dtNow.Day != _dtNameLog.Day) || (dtNow.Hour != _dtNameLog.Hour))
                {
                    _sLogFileName = "\\LOGComm_" + DateTime.Now.ToString("yyyy_MM_dd_HH") + ".log";
                    _dtNameLog = DateTime.Now;
                }

                string sLog =  ">" + dtNow.ToLongTimeString() + ": " + log;
                wtUtilities.WriteLog(_sLogFolder + "\\" + _sLogFileName, sLog);
            }
            catch { }
        }
    }


    public class wtTraceUtilities
    {
        public static string GetCurrentInfoClass()
        {
            // Frame 1 is the caller of this method, so the result reads Namespace.Type:Method for
            // that caller.
            StackFrame frame = new StackTrace().GetFrame(1);
            return frame.GetMethod().DeclaringType.FullName + ":" + frame.GetMethod().Name;
        }
    }
}
