/*
 * Handles the setup panel's shared database, mail test, web service test and alert-mail schedule.
 * The shared database state lives in the first row of _dtDBSharedConfig. DBShare compares the
 * enable box and the SQL or Access choice with the stored SHDATA_CONN, drops an old database and
 * its files when needed, asks for a folder and creates the new one, saving the result with Save.
 * The OAuth mail test and the data deletion run on wt_lavoratore, and
 * wt_lavoratore_RunWorkerCompleted reports their outcome and hides the progress panel. Alert mail
 * settings move between MDIMainForm.configFile and three grids: CaricaInfoMailAlive fills one-row
 * hour and weekday tables and a recipient table, and AggiornaInfoMailAlive writes them back as
 * semicolon-separated lists.
 */
using DBLibrary.Connessione;
using DBLibrary.Dati;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Net.Mail;
using System.Security.AccessControl;
using System.Windows.Forms;
using AlnoTia.ctrl;
using AlnoTia.Mail;
using AlnoTia.WSConfiguration;

namespace AlnoTia.pnl
{
    /// <summary>
    /// Descrizione di riepilogo per pnlSetup.
    /// </summary>
    public partial class pnlSetup : wt_panel
    {
        /// <summary>
        /// Evento dalla scadenza di attesa run dell'elaborazione asincrona
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wt_lavoratore_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Picks the report by _currentWT, the kind of work that just finished; a kind not
            // listed here shows nothing but still reaches the panel hiding at the end.
            switch (_currentWT)
            {
                case WorkType.eliminaDati:
                    // Result is read as a bool; true leads to the success message and the refresh
                    // requests, false to the warning. A job ended by an exception leaves it null,
                    // which also gives the warning.
                    if (e.Result != null && (bool)e.Result)
                    {
                        MessageBox.Show(MDIMainForm.resourceMan.getString("wt_DeleteDB_OK", "Eliminazione completata con successo!"),
                            Text,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                        //Eliminazione completata -> Richiesta di aggiornamento agenti e lista picking corrieri
                        AggiornaTPC?.Invoke();
                        // The ?. call leaves a null AggiornaTPC alone, so the refresh request with
                        // "STRUMENTO" is sent either way.
                        RichiediAggiornamento("STRUMENTO");
                    }
                    else
                    {
                        MessageBox.Show(MDIMainForm.resourceMan.getString("wt_DeleteDB_NO", "ATTENZIONE: impossibile completare l'eliminazione richiesta."),
                            Text,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation);
                    }
                    // _sMSG carries any extra maintenance text whatever the result; it is cleared
                    // after showing so the next completed run starts without it.
                    if (_sMSG != string.Empty)
                    {
                        ShowMessage("DB Maintenance: " + _sMSG, true);
                        _sMSG = string.Empty;
                    }
                    break;
                case WorkType.convalidaMailAsincrona:
                    // Reading e.Result throws when the background work ended with an exception;
                    // the catch shows that error text, and the finally re-enables the button
                    // that btn_MailTest_Click disabled.
                    try
                    {
                        if ((bool)e.Result == true)
                        {
                            MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSetup_Mail_OK", "Mail inviata! "), Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            // On failure the message depends on _gmailError: invalid credentials
                            // and failed authentication show the detailed text in _sMSG, anything
                            // else shows the generic not-sent text.
                            switch (_gmailError)
                            {
                                case clsGMailOAuth.ErrorCode.InvalidCredentials:
                                    MessageBox.Show(_sMSG, "Tele.NET Test mail", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    break;
                                case clsGMailOAuth.ErrorCode.FailedAuth:
                                    //Durante le fasi di test l'utente potrebbe aver cambiato la mail (o il server)
                                    //quindi in questo caso cancello eventuali token sospetti e propongo di riprovare.
                                    dtMailToken mailToken = new dtMailToken(_conn);
                                    // The delete is keyed by the sender address now in
                                    // wt_MailMittente, turned into a string; a null Value would
                                    // make ToString throw inside the try and skip the message.
                                    mailToken.Delete(wt_MailMittente.Value.ToString());
                                    MessageBox.Show(_sMSG, "Tele.NET Test mail", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    break;
                                default:
                                    MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSetup_Mail_ERR", "Mail non inviata! "), Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show((e.Error ?? ex).Message, "Tele.NET Test mail", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        // Runs even when a message or the token delete throws, so the test button
                        // is not left disabled after a GMail test completes.
                        btn_MailTest.Enabled = true;
                    }
                    break;
            }

            //Comunque vada a finire, nascondo il form dell'avanzamento comando
            pnlAvanzamentoComandi.Visible = false;

        }

        private void wt_NodoExplorer_ActiveGroupChanging(object sender, CancelableGroupEventArgs e)
        {
            if (IsEliminazioneInCorso()) //Non si permette il cambio formulario durante l'elaborazione delle operazioni
                e.Cancel = true;
        }

        /// <summary>
        /// Locks or unlocks the shared database controls: with readOnly all three are disabled;
        /// otherwise the enable box is usable and the SQL and Access choices are usable only while
        /// sharing is off, so the database type cannot change under an enabled share.
        /// </summary>
        private void ModificaDBShare(bool readOnly)
        {
            if (readOnly)
                wt_SHDATA_ACCESS_CHK.Enabled = wt_SHDATA_SQL_CHK.Enabled = wt_SHData_Enable.Enabled = false;
            else
            {
                wt_SHData_Enable.Enabled = true;
                // The inner assignment yields the value it stores, so both type boxes get the same
                // state: enabled when wt_SHData_Enable is unchecked, disabled when checked.
                wt_SHDATA_SQL_CHK.Enabled = (wt_SHDATA_ACCESS_CHK.Enabled = !wt_SHData_Enable.Checked);
            }
        }

        /// <summary>
        /// Keeps the same rule live as the user toggles sharing, matching ModificaDBShare when not
        /// read-only; the empty catch ignores any control error.
        /// </summary>
        private void wt_SHData_Enable_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (wt_SHData_Enable.Checked)
                    wt_SHDATA_SQL_CHK.Enabled = wt_SHDATA_ACCESS_CHK.Enabled = false;
                else
                    wt_SHDATA_ACCESS_CHK.Enabled = wt_SHDATA_SQL_CHK.Enabled = true;
            }
            catch { }
        }

        /// <summary>
        /// This handler and the Access one set each other's box to the opposite state, so after a
        /// change exactly one of SQL and Access is checked: unchecking SQL checks Access and the
        /// other way round.
        /// </summary>
        private void wt_SHDATA_SQL_CHK_CheckedChanged(object sender, EventArgs e)
        {
            if (wt_SHDATA_SQL_CHK.Checked)
                wt_SHDATA_ACCESS_CHK.Checked = false;
            else
                wt_SHDATA_ACCESS_CHK.Checked = true;
        }

        private void wt_SHDATA_ACCESS_CHK_CheckedChanged(object sender, EventArgs e)
        {
            if (wt_SHDATA_ACCESS_CHK.Checked)
                wt_SHDATA_SQL_CHK.Checked = false;
            else
                wt_SHDATA_SQL_CHK.Checked = true;
        }

        /// <summary>
        /// Applies the sharing setting to the stored database. With sharing on, a stored connection
        /// that ConnToDBSharing accepts is kept unless its type differs from the chosen one, in
        /// which case the database is dropped and its files deleted; whenever a database is needed,
        /// a folder is confirmed or chosen and a SQL or Access database is created, its returned
        /// connection saved in SHDATA_CONN. With sharing off, an accepted database can be deleted
        /// after confirmation and SHDATA_CONN cleared.
        /// </summary>
        private void DBShare()
        {
            bool bEliminaDB;
            string sErr = "";
            string sFErr = "";
            bool bSelPath;
            if (wt_SHData_Enable.Checked)
            {
                bEliminaDB = false;
                // A DBNull or empty SHDATA_CONN means nothing is stored, and the else below sets
                // bEliminaDB so a new database is created.
                if (_dtDBSharedConfig.GetData.Rows[0]["SHDATA_CONN"] != System.DBNull.Value && _dtDBSharedConfig.GetData.Rows[0]["SHDATA_CONN"].ToString() != string.Empty)
                {
                    // bEliminaDB starts as the negation of ConnToDBSharing: when it rejects the
                    // stored connection, a new database is created without deleting anything.
                    bEliminaDB = !dtDBShareConfig.ConnToDBSharing(_dtDBSharedConfig.GetData.Rows[0]["SHDATA_CONN"].ToString());

                    if (!bEliminaDB)
                    {
                        bool bAccess = _dtDBSharedConfig.GetData.Rows[0]["SHDATA_CONN"].ToString().Contains("Microsoft.Jet");

                        // A type mismatch forces a rebuild. Example: SHDATA_CONN containing
                        // "Microsoft.Jet" gives bAccess true; with SQL checked the first term is
                        // true and the old database is dropped, with Access checked both terms are
                        // false and it is kept. On bools & is the non-short-circuit logical and,
                        // with the same result as &&.
                        bEliminaDB = ((wt_SHDATA_SQL_CHK.Checked & bAccess) || (wt_SHDATA_ACCESS_CHK.Checked & !bAccess));

                        if (bEliminaDB)
                        {
                            //Elimina DB
                            if (!dtDBShare.DeleteDBSQL(_dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBNAME"].ToString(), wt_Server.Value.ToString(), wt_UserID.Value.ToString(), wt_Pwd.Value.ToString(), ref sErr))
                            {
                                // A failed drop with empty sErr shows nothing, and in either case
                                // the file deletes below still run.
                                if (sErr != string.Empty)
                                    MessageBox.Show(sErr, Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }

                            //Elimino Files
                            string sPath = _dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"].ToString() + "\\" + _dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBNAME"].ToString();
                            // All three names are tried because the old database may be Access
                            // (.mdb) or SQL Server (.mdf with _log.ldf); File.Delete does nothing
                            // for a missing file. Example: folder D:\Share and name TN give
                            // D:\Share\TN.mdb, TN.mdf and TN_log.ldf.
                            System.IO.File.Delete(sPath + ".mdb");
                            System.IO.File.Delete(sPath + ".mdf");
                            System.IO.File.Delete(sPath + "_log.ldf");
                        }
                    }
                }
                else
                    bEliminaDB = true;

                // From here bEliminaDB means a new database must be created: none was stored,
                // ConnToDBSharing rejected it, or the old one of the other type was just removed.
                if (bEliminaDB)
                {
                    bSelPath = false;

                    //Faccio scegliere la directory finche non ne ho scelta una
                    while (!bSelPath)
                    {
                        // An empty stored folder always goes to the dialog; a stored one is
                        // offered for confirmation and a No answer also opens the dialog.
                        // Cancelling the dialog leaves bSelPath false, so the loop asks again
                        // until a folder is picked.
                        if (string.IsNullOrEmpty(_dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"].ToString()))
                            bSelPath = false;
                        else
                            bSelPath = (MessageBox.Show(
                                string.Format(MDIMainForm.resourceMan.getString("pnlInfoStrumento_ScegliPath", "{0}"), _dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"].ToString())
                                , ""
                                , MessageBoxButtons.YesNo
                                , MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes);

                        if (!bSelPath)
                        {
                            folderBrowserDialog.Description = MDIMainForm.resourceMan.getString("pnlSetup_SHDATA_PATH", "Indicates the path to the local folder where data sharing files will be created.");
                            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                bSelPath = true;
                                // The chained assignment puts the same folder in the config row
                                // and in wt_SHDATA_ACCESS_PATH.
                                _dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"] = wt_SHDATA_ACCESS_PATH.Value = folderBrowserDialog.SelectedPath;
                            }
                        }
                    }

                    //Setto i permessi d'accesso al Direttorio
                    DirectorySecurity dirSecurity = System.IO.Directory.GetAccessControl(_dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"].ToString());
                    //Abilito tutti i computers ad accedere alla cartella corrente
                    System.Security.AccessControl.FileSystemAccessRule rule = new System.Security.AccessControl.FileSystemAccessRule(
                        new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null),
                        System.Security.AccessControl.FileSystemRights.FullControl,
                        System.Security.AccessControl.InheritanceFlags.ContainerInherit | System.Security.AccessControl.InheritanceFlags.ObjectInherit,
                        System.Security.AccessControl.PropagationFlags.None,
                        System.Security.AccessControl.AccessControlType.Allow);
                    dirSecurity.SetAccessRule(rule);
                    System.IO.Directory.SetAccessControl(_dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"].ToString(), dirSecurity);

                    // SQL is checked first; if neither box is checked nothing is created and
                    // SHDATA_CONN keeps its previous value.
                    if (wt_SHDATA_SQL_CHK.Checked)
                    {
                        //Crea DB
                        string sDBCond = "";
                        string sDBPath = "";
                        // The SQL database is built from STNET_1 in the current working directory;
                        // on success sDBPath comes back with the value stored as SHDATA_CONN, on
                        // failure sDBCond carries the error text.
                        if (dtDBShare.CreateDBSQL(
                            System.IO.Directory.GetCurrentDirectory() + "\\STNET_1"
                            , _dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"].ToString()
                            , _dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBNAME"].ToString()
                            , wt_Server.Value.ToString()
                            , wt_UserID.Value.ToString()
                            , wt_Pwd.Value.ToString()
                            , ref sDBPath, ref sDBCond))
                        {
                            //E' andato bene, salvo la new conn
                            _dtDBSharedConfig.GetData.Rows[0].BeginEdit();
                            _dtDBSharedConfig.GetData.Rows[0]["SHDATA_CONN"] = sDBPath;
                            _dtDBSharedConfig.GetData.Rows[0].EndEdit();
                            // BeginEdit and EndEdit wrap the change on the row and Save persists
                            // it, so later DBShare calls find this connection in SHDATA_CONN.
                            _dtDBSharedConfig.Save();
                        }
                        else
                        {
                            // Only a failure whose text contains "DB Attach Error: " resets
                            // sharing; other SQL failures show the text and leave the files and
                            // the enabled flag as they are.
                            sFErr = sDBCond;

                            //sFErr fornisce informazioni riguardanti la conn errata da memorizzare dnel database
                            if (sFErr.Contains("DB Attach Error: "))
                            {
                                MessageBox.Show(sFErr, Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                string sPath = _dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"].ToString() + "\\" + _dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBNAME"].ToString();
                                // Resetting deletes any created files under the same folder and
                                // name and turns sharing off, both in the row and in the checkbox.
                                this.ResettaDBShare(sPath);
                            }
                            else
                                MessageBox.Show(sFErr, Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }
                    else if (wt_SHDATA_ACCESS_CHK.Checked)
                    {
                        //Crea DB
                        string sFileDest = System.IO.Directory.GetCurrentDirectory() + "\\STNET.dat";
                        string sDBCond = "";
                        string sDBPath = "";
                        // The Access database uses STNET.dat from the current working directory as
                        // its source; unlike the SQL branch, any failure here resets sharing.
                        if (dtDBShare.CreateDBACCESS(_dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"].ToString()
                            , _dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBNAME"].ToString()
                            , sFileDest
                            , ref sDBPath
                            , ref sDBCond))
                        {
                            //E' andato bene, salvo la new conn
                            _dtDBSharedConfig.GetData.Rows[0].BeginEdit();
                            _dtDBSharedConfig.GetData.Rows[0]["SHDATA_CONN"] = sDBPath;
                            _dtDBSharedConfig.GetData.Rows[0].EndEdit();
                            _dtDBSharedConfig.Save();
                        }
                        else
                        {
                            MessageBox.Show(sDBCond, Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                            string sPath = _dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"].ToString() + "\\" + _dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBNAME"].ToString();
                            this.ResettaDBShare(sPath);
                        }
                    }
                }

            }
            else
            {
                // With sharing off, deletion is offered only when SHDATA_CONN is set and
                // ConnToDBSharing accepts it; the sense is the opposite of the negation used in
                // the enabled branch.
                bEliminaDB = false;
                if (_dtDBSharedConfig.GetData.Rows[0]["SHDATA_CONN"] != System.DBNull.Value && _dtDBSharedConfig.GetData.Rows[0]["SHDATA_CONN"].ToString() != string.Empty)
                {
                    bEliminaDB = dtDBShareConfig.ConnToDBSharing(_dtDBSharedConfig.GetData.Rows[0]["SHDATA_CONN"].ToString());
                }

                if (bEliminaDB)
                {
                    // A No answer keeps the database, its files and SHDATA_CONN untouched.
                    if (MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSetup_SHDATA_DELETE", "Elimina DB condiviso")
                        , ""
                        , MessageBoxButtons.YesNo
                        , MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    {
                        //Elimina DB
                        if (!dtDBShare.DeleteDBSQL(_dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBNAME"].ToString(), wt_Server.Value.ToString(), wt_UserID.Value.ToString(), wt_Pwd.Value.ToString(), ref sErr))
                        {
                            // As in the enabled branch, a failed drop without text is silent and
                            // the file deletes still follow.
                            if (sErr != string.Empty)
                                MessageBox.Show(sErr, Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }

                        //Elimino Files
                        string sPath = _dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"].ToString() + "\\" + _dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBNAME"].ToString();
                        System.IO.File.Delete(sPath + ".mdb");
                        System.IO.File.Delete(sPath + ".mdf");
                        System.IO.File.Delete(sPath + "_log.ldf");

                        _dtDBSharedConfig.GetData.Rows[0].BeginEdit();
                        // Clearing SHDATA_CONN makes a later enable take the no-database path and
                        // create a fresh one.
                        _dtDBSharedConfig.GetData.Rows[0]["SHDATA_CONN"] = string.Empty;
                        _dtDBSharedConfig.GetData.Rows[0].EndEdit();
                        _dtDBSharedConfig.Save();
                    }
                }
            }

        }
        /// <summary>
        /// Undoes a failed creation: deletes the .mdb, .mdf and _log.ldf forms of sFileName, stores
        /// SHDATA_ENAB false and unchecks the enable box. Because of the empty catches, a failed
        /// delete skips the other deletes but not the reset of the flag, and if a later step
        /// throws, the steps after it are skipped without notice.
        /// </summary>
        private void ResettaDBShare(string sFileName)
        {
            try
            {
                System.IO.File.Delete(sFileName + ".mdb");
                System.IO.File.Delete(sFileName + ".mdf");
                System.IO.File.Delete(sFileName + "_log.ldf");
            }
            catch { }
            try
            {
                _dtDBSharedConfig.GetData.Rows[0].BeginEdit();
                _dtDBSharedConfig.GetData.Rows[0]["SHDATA_ENAB"] = false;
                _dtDBSharedConfig.GetData.Rows[0].EndEdit();
                _dtDBSharedConfig.Save();
                wt_SHData_Enable.Checked = false;
            }
            catch { }
        }

        /// <summary>
        /// Puts back port 25, then calls ModificaDatiMail directly with a null sender and null
        /// arguments, so that method must not depend on them.
        /// </summary>
        private void btn_MailDefaultPorta_Click(object sender, EventArgs e)
        {
            wt_MailPorta.Value = 25;
            ModificaDatiMail(null, null);
        }

        /// <summary>
        /// Tests outgoing mail in one of two ways. With OAuth only the GMail service is handled,
        /// and the send runs on wt_lavoratore; the button stays disabled and the progress panel
        /// visible until wt_lavoratore_RunWorkerCompleted restores them. Without OAuth the send
        /// runs synchronously with the values currently shown in the editors.
        /// </summary>
        private void btn_MailTest_Click(object sender, EventArgs e)
        {
            string messaggio = "";
            if (wt_MailOAuth.Checked)
            {
                // The as cast yields null for a value that is not a string, which falls to the
                // default and reports that no OAuth service was chosen.
                switch ((this.wt_MailOAuthService.Value as string))
                {
                    case "GMail":
                        pnlAvanzamentoComandi.Visible = true;
                        btn_MailTest.Enabled = false;
                        // RunWorkerAsync throws if wt_lavoratore is still busy with earlier work.
                        wt_lavoratore.RunWorkerAsync(WorkType.convalidaMailAsincrona);
                        break;
                    default:
                        messaggio = MDIMainForm.resourceMan.getString("pnlSetup_Mail_OAuthServiceERR", "Non è stato indicato il servizio OAuth di gestione delle credenziali mail!");
                        MessageBox.Show(messaggio, "Tele.NET Test mail", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                }
            }
            else
            {
                clsMail oMail = new clsMail();
                // AccediInfoMail gets only the connection string; sender, server, port and
                // credentials for SendMail are taken from the editors, so the values on screen are
                // what gets tested.
                oMail.AccediInfoMail(_conn.connectionString);
                // Recipients are the rows of the table bound to wt_MailDestinatari; the cast
                // throws if that grid is bound to something other than a DataTable.
                DataView dv = new DataView((DataTable)this.wt_MailDestinatari.DataSource);
                // Convert.ToInt32 turns the port editor value into an int; the body carries the
                // current date and time so separate tests can be told apart.
                if (oMail.SendMail(this.wt_MailMittente.StringValue,
                                 this.wt_MailServer.StringValue,
                                 Convert.ToInt32(this.wt_MailPorta.Value),
                                 this.wt_MailAut.Checked,
                                 this.wt_MailUser.StringValue,
                                 this.wt_MailPwd.StringValue,
                                 dv,
                                 "Tele.NET Test mail",
                                 "Tele.NET Test mail: " + (DateTime.Now.ToLongDateString() + " - " + DateTime.Now.ToLongTimeString()),
                                 this.wt_MailSSLEnabled.Checked,
                                 ref messaggio))
                {
                    MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSetup_Mail_OK", "Mail inviata! "), Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    // A non-empty messaggio from SendMail is shown as an error; otherwise a
                    // generic not-sent text appears.
                    if (messaggio.Length > 0)
                    {
                        MessageBox.Show(messaggio, "Tele.NET Test mail", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSetup_Mail_ERR", "Mail non inviata! "), Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }

        /// <summary>
        /// Checks the address in clsWSConfiguration.AlnotiaDataService in three steps and, if it
        /// passes, calls HelloWorld on a AlnotiaDataService proxy. Every outcome, whether the
        /// reply, an exception message or a validation text, ends in the single MessageBox at the
        /// end.
        /// </summary>
        private void wt_btnTestWS_Click(object sender, EventArgs e)
        {
            string sTmp = "";
            try
            {
                string WSAddr = clsWSConfiguration.AlnotiaDataService;
                if (string.IsNullOrEmpty(WSAddr))
                    sTmp = MDIMainForm.resourceMan.getString("WSSetup_NoAddress", "ATTENZIONE: per eseguire il test occorre specificare l'indirizzo del web service!");
                else if (!WSAddr.StartsWith("http://") && !WSAddr.StartsWith("https://"))
                    sTmp = MDIMainForm.resourceMan.getString("WSSetup_InvalidAddress", "ATTENZIONE: per eseguire il test occorre specificare un indirizzo http (es. http://www.server.example/alnotiaedataservice.asmx)!");
                else if (!WSAddr.ToUpper().EndsWith("ALNOTIADATASERVICE.ASMX"))
                    sTmp = MDIMainForm.resourceMan.getString("WSSetup_InvalidWSName", "ATTENZIONE: il nome del web service deve essere: AlnotiaeDataservice.asmx!");
                else
                {
                    AlnotiaDataService.AlnotiaDataService alnotiaDataService = new AlnotiaDataService.AlnotiaDataService();
                    try
                    {
                        sTmp = alnotiaDataService.HelloWorld();
                    }
                    catch (Exception ex)
                    {
                        sTmp = ex.Message;
                    }
                    finally
                    {
                        // Dispose runs in finally so the proxy is released whether HelloWorld
                        // returned or threw.
                        alnotiaDataService.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                sTmp = ex.Message;
            }

            MessageBox.Show(sTmp);
        }

        /// <summary>
        /// Ensures a one-row table of 24 bool columns, H00 to H23, marks the hours read from the
        /// configuration and binds it to grdMailAlive_Hours. The table and its row are built only
        /// on the first call; later calls reuse them, so an hour missing from the list keeps
        /// whatever value it already had.
        /// </summary>
        private void CaricaInfoMailAlive_Hour()
        {
            //Creazione Car ore
            if (_dtMailAlive_Hors == null)
            {
                _dtMailAlive_Hors = new DataTable();
                _dtMailAlive_Hors.Columns.Add("H00", typeof(bool));
                _dtMailAlive_Hors.Columns.Add("H01", typeof(bool));
                _dtMailAlive_Hors.Columns.Add("H02", typeof(bool));
                _dtMailAlive_Hors.Columns.Add("H03", typeof(bool));
                _dtMailAlive_Hors.Columns.Add("H04", typeof(bool));
                _dtMailAlive_Hors.Columns.Add("H05", typeof(bool));
                _dtMailAlive_Hors.Columns.Add("H06", typeof(bool));
                _dtMailAlive_Hors.Columns.Add("H07", typeof(bool));
                _dtMailAlive_Hors.Columns.Add("H08", typeof(bool));
                _dtMailAlive_Hors.Columns.Add("H09", typeof(bool));
                _dtMailAlive_Hors.Columns.Add("H10", typeof(bool));
                _dtMailAlive_Hors.Columns.Add("H11", typeof(bool));
                _dtMailAlive_Hors.Columns.Add("H12", typeof(bool));
                _dtMailAlive_Hors.Columns.Add("H13", typeof(bool));
                _dtMailAlive_Hors.Columns.Add("H14", typeof(bool));
                _dtMailAlive_Hors.Columns.Add("H15", typeof(bool));
                _dtMailAlive_Hors.Columns.Add("H16", typeof(bool));
                _dtMailAlive_Hors.Columns.Add("H17", typeof(bool));
                _dtMailAlive_Hors.Columns.Add("H18", typeof(bool));
                _dtMailAlive_Hors.Columns.Add("H19", typeof(bool));
                _dtMailAlive_Hors.Columns.Add("H20", typeof(bool));
                _dtMailAlive_Hors.Columns.Add("H21", typeof(bool));
                _dtMailAlive_Hors.Columns.Add("H22", typeof(bool));
                _dtMailAlive_Hors.Columns.Add("H23", typeof(bool));
            }
            //Initialize
            if (_dtMailAlive_Hors.Rows.Count == 0)
            {
                DataRow dr = _dtMailAlive_Hors.NewRow();
                // Column names are zero-padded to two digits: i = 5 gives "H05", i = 14 gives
                // "H14".
                for (int i = 0; i < 24; i++)
                    dr["H" + (i < 10 ? "0" : "") + i.ToString()] = false;
                _dtMailAlive_Hors.Rows.Add(dr);
            }
            ArrayList arrList = MDIMainForm.configFile.DaiWarningPollingHours();
            //Caricamento
            if (arrList.Count > 0)
            {
                foreach (string sTmp in arrList)
                {
                    // Stored hours are plain numbers, so a single digit is padded: "7" becomes
                    // "H07", "15" stays "H15". A value such as "24" or an empty string names no
                    // column and is skipped by the Contains check.
                    string sCol = "H" + (sTmp.Length == 1 ? "0" : "") + sTmp;
                    if (_dtMailAlive_Hors.Columns.Contains(sCol))
                        _dtMailAlive_Hors.Rows[0][sCol] = true;
                }
            }
            this.grdMailAlive_Hours.DataSource = _dtMailAlive_Hors;
        }

        /// <summary>
        /// Same scheme as the hours, with seven columns D0 to D6 and no padding, so a stored "3"
        /// marks D3. The table and row are created once, so days absent from the list keep their
        /// current value.
        /// </summary>
        private void CaricaInfoMailAlive_WeekDay()
        {
            //Creazione Car giorni
            if (_dtMailAlive_WD == null)
            {
                _dtMailAlive_WD = new DataTable();
                _dtMailAlive_WD.Columns.Add("D0", typeof(bool));
                _dtMailAlive_WD.Columns.Add("D1", typeof(bool));
                _dtMailAlive_WD.Columns.Add("D2", typeof(bool));
                _dtMailAlive_WD.Columns.Add("D3", typeof(bool));
                _dtMailAlive_WD.Columns.Add("D4", typeof(bool));
                _dtMailAlive_WD.Columns.Add("D5", typeof(bool));
                _dtMailAlive_WD.Columns.Add("D6", typeof(bool));
            }
            //Initialize
            if (_dtMailAlive_WD.Rows.Count == 0)
            {
                DataRow dr = _dtMailAlive_WD.NewRow();
                for (int i = 0; i < 7; i++)
                    dr["D" + i.ToString()] = false;
                _dtMailAlive_WD.Rows.Add(dr);
            }
            ArrayList arrList = MDIMainForm.configFile.DaiWarningPollingWeekDays();
            //Caricamento
            if (arrList.Count > 0)
            {
                foreach (string sTmp in arrList)
                {
                    string sCol = "D" + sTmp;
                    if (_dtMailAlive_WD.Columns.Contains(sCol))
                        _dtMailAlive_WD.Rows[0][sCol] = true;
                }
            }
            this.grdMailAlive_weekDay.DataSource = _dtMailAlive_WD;
        }

        private void CaricaInfoMailAlive_Desti()
        {
            if (_dtMailAlive_Destinations == null)
            {
                _dtMailAlive_Destinations = new DataTable();
                _dtMailAlive_Destinations.Columns.Add("DESTI", typeof(string));
            }
            // Unlike the hours and days, recipients are cleared on every call, so the table holds
            // exactly one row per address in the configuration.
            _dtMailAlive_Destinations.Rows.Clear();
            //Caricamento
            ArrayList arrList = MDIMainForm.configFile.DaiWarningPollingDest();
            if (arrList.Count > 0)
            {
                foreach (string sTmp in arrList)
                {
                    DataRow dr = _dtMailAlive_Destinations.NewRow();
                    dr["DESTI"] = sTmp;
                    _dtMailAlive_Destinations.Rows.Add(dr);
                }
            }
            this.grdMailAlive_Desti.DataSource = _dtMailAlive_Destinations;
        }

        /// <summary>
        /// The enable box is checked only when DaiWarningPolling returns exactly "S"; any other
        /// value leaves it unchecked. Subject and text follow, then the hour, weekday and recipient
        /// grids.
        /// </summary>
        private void CaricaInfoMailAlive()
        {
            //Dati generali
            wt_MailAlive_Enable.Checked = MDIMainForm.configFile.DaiWarningPolling() == "S";
            wt_MailAlive_Text.Value = MDIMainForm.configFile.DaiWarningPollingMsg();
            wt_MailAlive_Subject.Value = MDIMainForm.configFile.DaiWarningPollingSubject();
            //Carico i day/hour
            CaricaInfoMailAlive_Hour();
            CaricaInfoMailAlive_WeekDay();
            CaricaInfoMailAlive_Desti();
        }

        /// <summary>
        /// Marks both the alert-mail section and the panel as modified; it ignores both arguments,
        /// so it fits any editor change event.
        /// </summary>
        private void ModificaDatiMailAlive(object sender, EventArgs ce)
        {
            _bModificatoMailAlive = true;
            Modificato = true;
        }

        /// <summary>
        /// Writes the alert settings back to the configuration: the enable flag as "S" or "N",
        /// subject, text and three lists. Each list is built in its own try, so a failure in one
        /// list does not stop the others: a failed hours or days list keeps the stored one, a
        /// failed recipient list stores an empty string.
        /// </summary>
        private void AggiornaInfoMailAlive()
        {
            //Carico i dati
            MDIMainForm.configFile.SettaWarningPolling((bool)wt_MailAlive_Enable.Value ? "S" : "N");
            // ToString on the subject or text value throws if that editor holds null, before any
            // list is written.
            MDIMainForm.configFile.SettaWarningPollingSubject(this.wt_MailAlive_Subject.Value.ToString());
            MDIMainForm.configFile.SettaWarningPollingMsg(this.wt_MailAlive_Text.Value.ToString());
            string val = string.Empty;
            try
            {
                val = string.Empty;
                // UpdateData commits a cell still being edited into the table before it is read.
                grdMailAlive_Hours.UpdateData();
                var dt = this.grdMailAlive_Hours.DataSource as DataTable;
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        // Checked hours become their plain numbers and the trailing semicolon is
                        // cut. Example: H00, H08 and H17 checked give "0;8;17", which
                        // CaricaInfoMailAlive_Hour reads back as H00, H08 and H17. A DBNull cell
                        // makes the bool cast throw, and the catch keeps the stored list.
                        for (int i = 0; i < 24; i++)
                            if ((bool)dt.Rows[0]["H" + (i < 10 ? "0" : "") + i.ToString()])
                                val += i.ToString() + ";";
                        if (val != string.Empty)
                            val = val.Substring(0, val.Length - 1);
                    }
                }
            }
            catch
            {
                val = null;
            }
            finally
            {
                if (val != null)
                    MDIMainForm.configFile.SettaWarningPollingHours(val);
            }

            //Carico i dati
            try
            {
                val = string.Empty;
                grdMailAlive_weekDay.UpdateData();
                var dt = this.grdMailAlive_weekDay.DataSource as DataTable;
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        // Same pattern for the days: D1 and D5 checked give "1;5".
                        for (int i = 0; i < 7; i++)
                            if ((bool)dt.Rows[0]["D" + i.ToString()])
                                val += i.ToString() + ";";
                        if (val != string.Empty)
                            val = val.Substring(0, val.Length - 1);
                    }
                }
            }
            catch
            {
                val = null;
            }
            finally
            {
                if (val != null)
                    MDIMainForm.configFile.SettaWarningPollingWeekDays(val);
            }

            //Carico i dati
            try
            {
                val = string.Empty;
                // EliminaRigaVuota_MailAliveDesti runs before UpdateData; each DESTI value is then
                // joined with semicolons, so rows a and b give "a;b".
                EliminaRigaVuota_MailAliveDesti();
                grdMailAlive_Desti.UpdateData();
                var dt = this.grdMailAlive_Desti.DataSource as DataTable;
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                            val += dt.Rows[i]["DESTI"].ToString() + ";";
                        if (val != string.Empty)
                            val = val.Substring(0, val.Length - 1);
                    }
                }
            }
            catch
            {
                val = string.Empty;
            }
            finally
            {
                MDIMainForm.configFile.SettaWarningPollingDest(val);
            }
        }

        /// <summary>
        /// Sends one alert test mail through the stored alert account with the subject, text and
        /// recipients on screen. All three grids are committed first, but only the recipients are
        /// read; the hour and weekday choices do not affect the test.
        /// </summary>
        private void wt_MailAlive_TestBtn_Click(object sender, EventArgs e)
        {
            this.grdMailAlive_weekDay.UpdateData();
            this.grdMailAlive_Hours.UpdateData();
            this.grdMailAlive_Desti.UpdateData();

            clsMail oMail = new clsMail();
            //Accedo alle info della'account predefinito
            oMail.AccediInfoMailForAlive(_conn.connectionString);

            //Leggo i destinatari
            ArrayList arrDest = new ArrayList();
            try
            {
                var dt = this.grdMailAlive_Desti.DataSource as DataTable;
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            try
                            {
                                // Empty cells are skipped, and an address MailAddress cannot parse
                                // throws, which the inner catch reports, so one bad entry leaves the
                                // others in the list.
                                if (!string.IsNullOrEmpty(dt.Rows[i]["DESTI"].ToString()))
                                    arrDest.Add(new MailAddress(dt.Rows[i]["DESTI"].ToString()));
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(dt.Rows[i]["DESTI"].ToString() + ": " + ex.Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }
                }
            }
            catch { }

            string messaggio = string.Empty;

            // The body is the alert text, a line break and the current date and time; "Test Mail
            // Alive" is passed to SendWarningMail as a further argument.
            if (oMail.SendWarningMail(arrDest, wt_MailAlive_Subject.Value.ToString(), this.wt_MailAlive_Text.Value.ToString() + Environment.NewLine + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString(), "Test Mail Alive", ref messaggio))
            {
                MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSetup_MailAlive_OK", "Mail inviata! "), Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // As in the account test, a non-empty messaggio is shown as is; otherwise a
                // generic text asks to check the alert mail setup.
                if (messaggio.Length > 0)
                {
                    MessageBox.Show(messaggio, "Tele.NET Test mail", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSetup_MailAlive_ERR", "ATTENZIONE: controllare di avere configurato correttamente l'invio mail allarme."), Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
