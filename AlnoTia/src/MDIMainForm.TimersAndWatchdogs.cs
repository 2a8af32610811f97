/*
 * Runs the main form's background chores: the looping alarm sound and its icon, a one-shot SQL
 * script run from the working directory, a watchdog timer that checks the node's last update time,
 * an hourly "alive" mail, and the loader worker's handlers. State is shared through form fields:
 * _dtLastRefresh ties watchdog ticks together, _dtMailPolling ties polling ticks to mail sends,
 * and _currentTask passes the job from the worker to its completion handler. The watchdog and
 * polling timers are started by their Avvia methods and stopped by their Termina methods.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DBLibrary.Dati;
using System.IO.Ports;
using System.IO;
using System.Collections;
using System.Net.Mail;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinExplorerBar;
using AlnoTia.Utilities;
using PeltaDex;
using DBLibrary.Connessione;
using System.Media;

namespace AlnoTia
{
    public partial class MDIMainForm : Form
    {
        private void SettaAllarmeSonoro(Boolean bAbilita)
        {
            // BeginInvoke queues the call on the UI thread and returns at once, so the icon and
            // sound change after this method has returned.
            if (this.InvokeRequired)
            {
                SettaAllarmeSonoroCbk mh = new SettaAllarmeSonoroCbk(this.SettaAllarmeSonoro);
                // Passo il controllo al thread UI
                this.BeginInvoke(mh, new object[] { bAbilita });
            }
            else
            {
                // Attivo o disattivo il grafico dell'allarme sonoro
                if (!bAbilita)
                {
                    this.picAllarmeSonoro.Visible = false;
                    if (_SoundPlayer != null)
                    {
                        _SoundPlayer.Stop();
                    }
                }
                else
                {
                    //vado a suonare solo se il file esiste..mi pare il minimo
                    if (System.IO.File.Exists(System.Environment.CurrentDirectory + "\\alarm_Alnotia.wav"))
                    {
                        // The "ON" tag is what the hover handlers check before swapping images.
                        this.picAllarmeSonoro.Tag = "ON";
                        this.picAllarmeSonoro.Image = this.imgLstAlarm.Images[1];
                        this.picAllarmeSonoro.Visible = true;

                        // One player is created on first use and reused, so a later disable can
                        // stop the same instance.
                        if (_SoundPlayer == null)
                        {
                            _SoundPlayer = new System.Media.SoundPlayer();
                        }

                        _SoundPlayer.SoundLocation = System.Environment.CurrentDirectory + "\\alarm_Alnotia.wav";
                        // Load reads the file synchronously on the UI thread; PlayLooping then
                        // repeats it until Stop is called on disable.
                        _SoundPlayer.Load();
                        _SoundPlayer.PlayLooping();
                    }
                }
            }
        }

        private void STR_OnEccitaAllarmeSonoro()
        {
            // Gestione messaggio proveniente dal thread BLL
        }


        private void picAllarmeSonoro_MouseLeave(object sender, EventArgs e)
        {
            // While the alarm is on, index 1 is the normal image and index 2 is the hover image.
            if (this.picAllarmeSonoro.Tag.ToString() == "ON")
            {
                this.picAllarmeSonoro.Image = this.imgLstAlarm.Images[1];
            }
        }

        private void picAllarmeSonoro_MouseEnter(object sender, EventArgs e)
        {
            if (this.picAllarmeSonoro.Tag.ToString() == "ON")
            {
                this.picAllarmeSonoro.Image = this.imgLstAlarm.Images[2];
            }
        }

        private void RunScript()
        {
            String sScript = String.Empty;

            // The script runs only when both user and server are configured; otherwise the file is
            // left in place.
            if (configFile.DaiUser() != String.Empty && configFile.DaiServer() != String.Empty)
            {
               String sPwd = configFile.DaiPwd();

                String sScriptFile = System.IO.Directory.GetCurrentDirectory() + "\\TNetScript.sql";

                if (System.IO.File.Exists(sScriptFile))
                {
                    System.IO.StreamReader reader = null;
                    try
                    {
                        // The file is split into batches at lines equal to "go", ignoring case.
                        // The whole line must match, so a line like "GO " with a trailing space
                        // stays in the SQL text.
                        reader = System.IO.File.OpenText(sScriptFile);

                        String sCmd = String.Empty;
                        String cmdl = reader.ReadLine();
                        while (cmdl != null)
                        {
                            sCmd = String.Empty;

                            // String.Compare with a null line is not zero, so at end of file the
                            // cmdl != null test ends the batch. Example: lines "A", "go", "B" give
                            // batch " A", then " B".
                            while (String.Compare(cmdl, "go", true) != 0 && cmdl != null)
                            {
                                sCmd += " " + cmdl;
                                cmdl = reader.ReadLine();
                            }

                            // Blank batches, such as two consecutive "go" lines, are skipped
                            // instead of being sent.
                            if (sCmd.Trim() != String.Empty)
                            {
                                WTCommand myInsertC = new WTCommand(sCmd, _conn);
                                // A timeout of 0 lets each batch run with no time limit.
                                myInsertC.sqlCommand.CommandTimeout = 0;
                                myInsertC.ExecuteNonQuery();
                            }

                            // This skips the "go" separator; at end of file it returns null again
                            // and the outer loop ends.
                            cmdl = reader.ReadLine();
                        }

                        reader.Close();

                        // The file is deleted only after every batch succeeds. An exception leaves
                        // it on disk with earlier batches already executed, so it runs again from
                        // the start next time.
                        System.IO.File.Delete(sScriptFile);
                    }
                    catch (Exception exc)
                    {
                        // Exceptions are reported as a message and never rethrown. The reader is
                        // closed on this path as well, so the file is released.
                        if (reader != null)
                        {
                            reader.Close();
                        }
                        STR_OnShowMessage("RunScript: " + exc.Message + " - " + exc.Source.ToString() + " - " + exc.StackTrace + " " + exc.InnerException, false);
                    }

                }
            }
        }

        // Timer monitoraggio
        private void timerMonitoraggio_Tick(object sender, EventArgs e)
        {
            // MinValue from the query is treated as "no data" and the tick does nothing.
            DateTime dt = DBLibrary.Dati.dtDispositivo.DaiUltimoAggiornamento(_conn.connectionString, _idNodo);

            if (dt != DateTime.MinValue)
            {
                // Example: one tick reads 10:00 and stores it; if the next tick still reads 10:00,
                // monitoring is restarted. _dtLastRefresh is not updated on that path, so each
                // later tick with the same value restarts it again.
                if (_dtLastRefresh == DateTime.MinValue || dt > _dtLastRefresh)
                {
                    _dtLastRefresh = dt;
                    STR_OnShowMessage("Watchdog: OK - last refresh: " + _dtLastRefresh.ToLongTimeString(), false);
                }
                else
                {
                    STR_OnMonitoringRefreshRequired();
                    STR_OnShowMessage(resourceMan.getString("WatchDog_RiavvioMonitoraggio", "Attenzione: è stato riscontrata la necessità di un riavvio del monitoraggio a causa di una situazione anomala."), false);
                }
            }
        }

        private void AvviaWatchDog()
        {
            Int32 iMinRefresh = 0;
                // The loop body runs exactly once.
                for (int k = 0; k < 1; k++)
                {
                    iMinRefresh = DBLibrary.Dati.dtNodo.DaiIntervalloRefresh(_conn.connectionString, _idNodo);
                    if (iMinRefresh > 0)
                    {
                        // Example: a refresh of 2 s gives max(PC_VER, 200) seconds; the interval
                        // is that value times 1000 ms.
                        this.timerMonitoraggio.Interval = 1000 * Utilities.Utilities.Max(PC_VER, 100 * iMinRefresh); // Ritardo minimo di PC_VER secondi oppure 100 volte il tempo di refresh (in sec) stabilito
                        this.timerMonitoraggio.Enabled = true;
                    }
                    else
                    {
                        // A refresh interval of zero or less means no watchdog.
                        this.timerMonitoraggio.Enabled = false;
                    }
                }
        }

        private void TerminaWatchDog()
        {
            timerMonitoraggio.Enabled = false;
        }

        #region polling

        private void timerPolling_Tick(object sender, EventArgs e)
        {
            // Only the hour is compared, not the date, so after a send the next one comes once the
            // hour value changes. Stamping the time on non-matching days and hours lets the same
            // hour on a later day send again.
            if (_dtMailPolling == DateTime.MinValue || (_dtMailPolling.Hour != DateTime.Now.Hour)) //se la data non è ancora mai stata impostata oppure è cambiata l'ora dall'ultimo alive
            {
                 
                // DayOfWeek is cast to its number, Sunday 0 to Saturday 6; hours are 0 to 23. Both
                // are matched as strings.
                if (_MailPollingWeekDays.Contains(((Int32)DateTime.Now.DayOfWeek).ToString())) //se contiene il giorno attuale
                {
                    if (_MailPollingHours.Contains(DateTime.Now.Hour.ToString()))  //se contiene l'ora attuale
                    {
                            //allora invio la mail
                        InviaMailAlive();
                    }
                    else
                    {
                        _dtMailPolling = DateTime.Now; //questo per evitare un invio erroneo
                    }
                }
                else
                {
                    _dtMailPolling = DateTime.Now; //questo per evitare un invio erroneo
                }
            }
       
        }

        private void InviaMailAlive()
        {
            // Each list entry is converted with ToString before parsing.
            ArrayList dest = new ArrayList();
            // An invalid address throws and is skipped. The other entries are still used.
            for (int i = 0; i < _MailPollingMailingList.Count; i++)
            {
                try
                {
                    dest.Add(new System.Net.Mail.MailAddress(_MailPollingMailingList[i].ToString()));
                }
                catch
                {
                }
            }

            String sErr = String.Empty;
            // sErr is filled by the sender, but only the boolean result is used here.
            Boolean btransferOK = _mailAlive.SendWarningMail(dest, _MailPollingSUBJECT, _MailPollingMSG, this._nomeAzienda, ref sErr);

            if (btransferOK)
            {
                _dtMailPolling = DateTime.Now;
            }
        }

        private void AvviaWatchDogPolling()
        {
            if (configFile.DaiWarningPolling() == "S")
            {
                _MailPollingSUBJECT = configFile.DaiWarningPollingSubject();
                _MailPollingMSG = configFile.DaiWarningPollingMsg();
                _MailPollingMailingList = configFile.DaiWarningPollingDest();
                _MailPollingWeekDays = configFile.DaiWarningPollingWeekDays();
                _MailPollingHours = configFile.DaiWarningPollingHours();

                // The first mail is sent right away, whatever the configured days and hours. On
                // success its timestamp stops the timer from sending again in the same hour.
                InviaMailAlive();

                this.timerPolling.Interval = 20000; //check polling ogni 20 secondi
                this.timerPolling.Enabled = true;


            }
            else
            {
                this.timerPolling.Enabled = false;
            }
        }

        private void TerminaWatchDogPolling()
        {
            this.timerPolling.Enabled = false;
        }

        #endregion

        #region CUSTOM CLASS METHOD

        /// <summary>
        /// Finds a panel inside the principal container by its name, it is NOT thread safe.
        /// </summary>
        /// <param name="sPnlName">The specified name</param>
        /// <param name="iIndex">The index of the container</param>
        /// <returns>True if exists, false if not</returns>
        private Boolean FindPanel(String sPnlName, out Int32 iIndex)
        {
            Boolean bOk = false;
            try
            {
                // The search looks only at direct children of pnlWork, not at nested controls.
                Control[] ctrls = this.pnlWork.Controls.Find(sPnlName, false);
                if (ctrls.Length > 0)
                {
                    // With several matches, the index of the first one is returned; it is the
                    // control's position in pnlWork.Controls.
                    iIndex = this.pnlWork.Controls.IndexOf(ctrls[0]);
                    bOk = true;
                }
                else
                {
                    iIndex = -1;
                }
            }
            catch
            {
                // Any failure is reported as not found, with iIndex set to -1 and false returned.
                iIndex = -1;
            }

            return bOk;
        }

        #endregion

        #region Eventi Thread Loading Strumenti

        private void wt_bckLoader_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The argument must be a TypeOfWork value, or the cast throws. The task is kept in a
            // field so that the completion handler, on the UI thread, knows which job ran.
            _currentTask = (TypeOfWork)e.Argument;
            if (_currentTask == TypeOfWork.CloseMonitoring)
                _str.Monitoraggio(false);
            else
                this.CaricaInfoStrumenti();
            // Every task other than CloseMonitoring loads the instrument information.
            e.Result = true;
        }

        private void wt_bckLoader_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
        }
        private void wt_bckLoader_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after loading, even when loading threw or the node was not
            // loaded; closing the monitoring is finished by FinalizzaChiusuraMonitoraggio.
            if (_currentTask == TypeOfWork.Load)
                this.ConfiguraInterfaccia();
            // Resetting to none marks that no loader job is in progress.
            _currentTask = TypeOfWork.none;
        }

        #endregion

        #region Menu Eventi

        #endregion

        #region Hachiatura

        #region Caricamento Strumenti
        #endregion Fine Caricamento Strumenti

        #endregion Fine Hachiatura
    }
}
