/*
 * Drops the tables COMANDI_IN_ATTESA and COMANDI_LOG when the release date returned by
 * clsCheckCorrectLimits.DaiRel is earlier than 2014-09-20.
 */
using System;

using System.Windows.Forms;
using System.Data;

using Updater.Dati;

namespace Updater.Utilities {
    public class clsSpecificUpdate {

        public void Update_20140920(string sConn) {
            string sDR = clsCheckCorrectLimits.DaiRel(sConn);
            // Fixed positions assume a "yyyy?MM?dd" layout. For example, "2014-08-31" gives 2014,
            // 08 and 31. A shorter string throws.
            string sA = sDR.Substring(0, 4);
            string sM = sDR.Substring(5, 2);
            string sG = sDR.Substring(8, 2);

            // The condition checks year, then month, then day. For example, 2014/09/19 passes,
            // while 2014/09/20 skips the drops.
            if (Convert.ToInt16(sA) < 2014 || Convert.ToInt16(sA) == 2014 && Convert.ToInt16(sM) < 9 || Convert.ToInt16(sA) == 2014 && Convert.ToInt16(sM) == 9 && Convert.ToInt16(sG) < 20) {
                WTConnection cn = new WTConnection(sConn);
                // Each drop has its own try, so a failure on the first table still lets the second
                // one run. Errors are only shown in a message box.
                try {
                    if (cn.State != ConnectionState.Open) cn.Open();
                    WTCommand cm = new WTCommand("drop table [COMANDI_IN_ATTESA]", cn);
                    cm.ExecuteNonQuery();
                } catch (Exception q) {
                    MessageBox.Show(q.Message);
                }
                try {
                    if (cn.State != ConnectionState.Open) cn.Open();
                    WTCommand cm = new WTCommand("drop table [COMANDI_LOG]", cn);
                    cm.ExecuteNonQuery();
                } catch (Exception q) {
                    MessageBox.Show(q.Message);
                }

                if (cn.State == ConnectionState.Open) cn.Close();
            }
        }

    }
}
