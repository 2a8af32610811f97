/*
 * Settings of the automatic search for program updates: the single row of UPDATE_INFO
 * (INTERVALSEARCH, SEARCHTIME, LASTSEARCH, LASTUPDATE). Load fills the Dati table and prepares
 * its insert and update commands; Save writes the edits back.
 */
using System;
using System.Data;
using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
    public class dtUpdate_Info
    {
        private const string SEL = "SELECT INTERVALSEARCH, SEARCHTIME, LASTSEARCH, LASTUPDATE FROM UPDATE_INFO";
        private const string INS = "INSERT INTO UPDATE_INFO (INTERVALSEARCH, SEARCHTIME, LASTSEARCH, LASTUPDATE) VALUES (@INTERVALSEARCH, @SEARCHTIME, @LASTSEARCH, @LASTUPDATE)";
        // Single-row table: the update has no WHERE.
        private const string UPD = "UPDATE UPDATE_INFO SET INTERVALSEARCH = @INTERVALSEARCH, SEARCHTIME = @SEARCHTIME, LASTSEARCH = @LASTSEARCH, LASTUPDATE = @LASTUPDATE";

        private DBConnection _conn;
        /// <summary>
        /// Stays null until Load runs, so a Save before any Load writes nothing and still returns
        /// true.
        /// </summary>
        private WTDataAdapter _da;
        private DataTable _dt = new DataTable("UPDATE_INFO");

        public dtUpdate_Info(DBConnection conn)
        {
            _conn = conn;
        }

        public DataTable Dati
        {
            get { return _dt; }
        }

        public DataTable Load()
        {
            // Clear keeps the same table object and its columns, so a Dati reference taken earlier
            // stays valid and a second Load does not duplicate the row.
            _dt.Clear();
            // Each Load builds a new adapter, replacing any commands prepared by an earlier call.
            _da = new WTDataAdapter(SEL, _conn);
            WTCommand cmd = new WTCommand(INS, _conn);
            // Each parameter is bound to the column of the same name, so the adapter takes its
            // value from the row being saved.
            Parametri(cmd);
            _da.SetInsertCommand(cmd);
            cmd = new WTCommand(UPD, _conn);
            Parametri(cmd);
            _da.SetUpdateCommand(cmd);
            _da.Fill(_dt);
            return _dt;
        }

        private void Parametri(WTCommand cmd)
        {
            cmd.AddParameter("@INTERVALSEARCH", SqlDbType.Int, 4, "INTERVALSEARCH");
            cmd.AddParameter("@SEARCHTIME", SqlDbType.DateTime, 8, "SEARCHTIME");
            cmd.AddParameter("@LASTSEARCH", SqlDbType.DateTime, 8, "LASTSEARCH");
            cmd.AddParameter("@LASTUPDATE", SqlDbType.DateTime, 8, "LASTUPDATE");
        }

        public bool Save()
        {
            bool bRes = true;
            try
            {
                // Without a transaction the adapter retries a failed save before throwing; the
                // catch turns that final error into a false result.
                if (_da != null) _da.update(_dt);
            }
            catch
            {
                bRes = false;
            }
            return bRes;
        }
    }
}
