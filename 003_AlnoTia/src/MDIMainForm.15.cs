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
using DBLibrary.Dati.Database.SQLServer;
using C1.Win.C1Command;
using System.Media;

namespace AlnoTia
{
    public partial class MDIMainForm : Form
    {
        /// <summary>
        /// Can be called from the monitoring thread. Off the UI thread the call is re-queued with
        /// BeginInvoke and returns at once, so the alarm state changes later and asynchronously.
        /// </summary>
        private void SettaAllarmeSonoro(Boolean bAbilita)
        {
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
                    // Disabling hides the icon and stops the sound but leaves Tag as it is. The
                    // mouse handlers read only Tag, not Visible.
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
                        // The hover handlers swap the icon only while Tag is "ON". Tag must be set
                        // before they can fire, or Tag.ToString() there meets a null Tag.
                        this.picAllarmeSonoro.Tag = "ON";
                        this.picAllarmeSonoro.Image = this.imgLstAlarm.Images[1];
                        this.picAllarmeSonoro.Visible = true;

                        // A single player is reused, so a later Stop() from the disable branch
                        // silences the same instance that is looping.
                        if (_SoundPlayer == null)
                        {
                            _SoundPlayer = new System.Media.SoundPlayer();
                        }

                        _SoundPlayer.SoundLocation = System.Environment.CurrentDirectory + "\\alarm_Alnotia.wav";
                        // Load() reads the file synchronously before playback, so a missing or
                        // unreadable wav throws here on the UI thread.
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
            // Images[1] is the normal icon and Images[2] the hover icon. The index pairing must
            // match the image list order.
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

        /// <summary>
        /// Runs TNetScript.sql once. The file is deleted only after every batch has executed, so a
        /// failure keeps the file and the whole script runs again next time, including batches that
        /// already succeeded.
        /// </summary>
        private void RunScript()
        {
            String sScript = String.Empty;

            // The script runs only when both a user and a server are configured.
            if (configFile.DaiUser() != String.Empty && configFile.DaiServer() != String.Empty)
            {
               String sPwd = configFile.DaiPwd();

                String sScriptFile = System.IO.Directory.GetCurrentDirectory() + "\\TNetScript.sql";

                if (System.IO.File.Exists(sScriptFile))
                {
                    try
                    {
                        System.IO.StreamReader reader = System.IO.File.OpenText(sScriptFile);

                        String sCmd = String.Empty;
                        String cmdl = reader.ReadLine();
                        while (cmdl != null)
                        {
                            sCmd = String.Empty;

                            // Lines are collected until one that equals "go" ignoring case,
                            // trimmed of nothing. A "go" with surrounding spaces or a trailing
                            // comment is sent as SQL text. Lines are joined with a space, so a
                            // "--" comment swallows the rest of its batch.
                            while (String.Compare(cmdl, "go", true) != 0 && cmdl != null)
                            {
                                sCmd += " " + cmdl;
                                cmdl = reader.ReadLine();
                            }

                            // Two consecutive "go" lines produce an empty batch, which is skipped
                            // rather than sent.
                            if (sCmd.Trim() != String.Empty)
                            {
                                WTCommand myInsertC = new WTCommand(sCmd, _conn);
                                // A timeout of 0 means no time limit, so a long batch blocks this
                                // thread until the server finishes.
                                myInsertC.sqlCommand.CommandTimeout = 0;
                                myInsertC.ExecuteNonQuery();
                            }

                            cmdl = reader.ReadLine();
                        }

                        reader.Close();

                        // Deleting the file is what marks the script as done. Keep this step after
                        // the loop.
                        System.IO.File.Delete(sScriptFile);
                    }
                    catch (Exception exc)
                    {
                        // Exceptions are reported as a message and never rethrown. The reader is
                        // not closed on this path, so the file stays open and cannot be deleted
                        // until it is released.
                        STR_OnShowMessage("RunScript: " + exc.Message + " - " + exc.Source.ToString() + " - " + exc.StackTrace + " " + exc.InnerException, false);
                    }

                }
            }
        }

        // Timer monitoraggio
        private void timerMonitoraggio_Tick(object sender, EventArgs e)
        {
            // DateTime.MinValue means the node has no recorded update yet. In that case the
            // watchdog does nothing, neither OK nor restart.
            DateTime dt = DBLibrary.Dati.dtDispositivo.DaiUltimoAggiornamento(_conn.connectionString, _idNodo);

            if (dt != DateTime.MinValue)
            {
                // A restart is requested only when the latest timestamp has not moved forward
                // since the previous tick. The tick interval must therefore be longer than the
                // refresh period, which AvviaWatchDog ensures.
                if (_dtLastRefresh == DateTime.MinValue || dt > _dtLastRefresh)
                {
                    _dtLastRefresh = dt;
                    STR_OnShowMessage("Watchdog: OK - last refresh: " + _dtLastRefresh.ToLongTimeString(), false);
                }
                else
                {
                    // _dtLastRefresh is not changed here. If data still does not advance, every
                    // later tick requests another restart.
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
                        // Interval in ms = 1000 × max(PC_VER, 100 × refresh seconds). For example,
                        // a 5 s refresh gives 1000 × 500 = 500000 ms unless PC_VER is larger.
                        this.timerMonitoraggio.Interval = 1000 * Utilities.Utilities.Max(PC_VER, 100 * iMinRefresh); // Ritardo minimo di PC_VER secondi oppure 100 volte il tempo di refresh (in sec) stabilito
                        this.timerMonitoraggio.Enabled = true;
                    }
                    else
                    {
                        // A refresh interval of zero or less leaves the watchdog off.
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
            // _dtMailPolling records the hour already handled. The checks below run at most once
            // per clock hour, once that hour has been marked. Comparing only Hour means the same
            // hour on another day also counts as already handled.
            if (_dtMailPolling == DateTime.MinValue || (_dtMailPolling.Hour != DateTime.Now.Hour)) //se la data non è ancora mai stata impostata oppure è cambiata l'ora dall'ultimo alive
            {
                 
                // DayOfWeek is cast to its number, with Sunday as 0, so the configured week days
                // must use that numbering.
                if (_MailPollingWeekDays.Contains(((Int32)DateTime.Now.DayOfWeek).ToString())) //se contiene il giorno attuale
                {
                    // A failed send leaves _dtMailPolling unchanged, so the next 20 s tick retries
                    // within the same hour.
                    if (_MailPollingHours.Contains(DateTime.Now.Hour.ToString()))  //se contiene l'ora attuale
                    {
                            //allora invio la mail
                        InviaMailAlive();
                    }
                    else
                    {
                        // Marking an off-schedule hour as handled skips all further checks until
                        // the hour changes.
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
            ArrayList dest = new ArrayList();
            try
            {
                // An invalid address throws, and the remaining entries are not added. The
                // addresses added before it are still used.
                for (int i = 0; i < _MailPollingMailingList.Count; i++)
                {
                    dest.Add(new System.Net.Mail.MailAddress(_MailPollingMailingList[i].ToString()));
                }
            }
            catch
            {
            }

            String sErr = String.Empty;
            // The mail is marked as sent only on success, which allows the retries in
            // timerPolling_Tick.
            Boolean btransferOK = _mailAlive.SendWarningMail(dest, _MailPollingSUBJECT, _MailPollingMSG, this._nomeAzienda, ref sErr);

            if (btransferOK)
            {
                _dtMailPolling = DateTime.Now;
            }
        }

        private void AvviaWatchDogPolling()
        {
            // Only the exact value "S" enables the alive mail.
            if (configFile.DaiWarningPolling() == "S")
            {
                _MailPollingSUBJECT = configFile.DaiWarningPollingSubject();
                _MailPollingMSG = configFile.DaiWarningPollingMsg();
                _MailPollingMailingList = configFile.DaiWarningPollingDest();
                _MailPollingWeekDays = configFile.DaiWarningPollingWeekDays();
                _MailPollingHours = configFile.DaiWarningPollingHours();

                // One mail is sent at startup regardless of the configured days and hours. A
                // successful send also marks the current hour as handled.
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
                // false restricts the search to direct children of pnlWork. If several controls
                // share the name, the first match is returned.
                Control[] ctrls = this.pnlWork.Controls.Find(sPnlName, false);
                if (ctrls.Length > 0)
                {
                    // iIndex is the z-order position in pnlWork.Controls, so it can change
                    // whenever controls are added or brought to front.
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
                iIndex = -1;
            }

            return bOk;
        }

        #endregion

        #region Eventi Thread Loading Strumenti

        /// <summary>
        /// Runs on the BackgroundWorker thread. CaricaInfoStrumenti must not touch controls
        /// directly; UI setup is left to RunWorkerCompleted.
        /// </summary>
        private void wt_bckLoader_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            this.CaricaInfoStrumenti();
            e.Result = true;
        }

        private void wt_bckLoader_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
        }
        private void wt_bckLoader_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after loading, even when loading threw or the node was not
            // loaded.
            this.ConfiguraInterfaccia();
        }

        #endregion

        #region Menu Eventi

        private void Menu_Configurazione()//Qusta funzione crea la sezione Menu Contestuale delle Configurazioni nella colonna sinistra del software
        {
            //Si occupa di mettere il testo sulle voci corrette del menu di sinistra
            C1ContextMenu mnuContestuale = null;
            int index;

            if (_user.IsAuthorized(clsActualUser.autorizzazioni.Configura) ||_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo))
            //Se è un amministratore
            {
                if (_Key.Exist) //se è collegata la chiavetta
                {
                    // "New node" is offered only to users without EliminaNodo, and only while no
                    // node is selected or loaded.
                    if (!_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo) && (_idNodo == Guid.Empty || !_bLoadedNodo))
                    //Se non è amministratore e se non c'è un nodo caricato
                    {//attiva la voce per inserire nuovo nodo
                        //Chiamo la funziona che mette il testo per l'inserimento di un nuovo nodo
                        index = CreaMenuContestuale(resourceMan.getString("NuovoNodo", "Nuovo Nodo"), 200, AlberoStrumenti, ref mnuContestuale);

                        // CreaMenuContestuale returns the index of the link it added. The link is
                        // read back by that index, so nothing may be added to mnuContestuale
                        // between these two steps.
                        C1CommandLink o = mnuContestuale.CommandLinks[index];
                        o.Command.Click += new ClickEventHandler(Nodo_New);
                        o.Command.CommandStateQuery += new CommandStateQueryEventHandler(NODO_ConvalidaMenu_NuovoNodo);

                        wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_CONFIG_NET_NEWNODO"].Visible = true;
                        wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_CONFIG_NET_NEWNODO"].Text = o.Text;

                    }//se l'utente è amministratore e bisogna cambiare una scheda, c'è la voce per clonare i nodi
                    if (_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo))
                    {
                        index = CreaMenuContestuale(resourceMan.getString("ClonaNodo", "Clona Nodo"), 200, AlberoStrumenti, ref mnuContestuale);

                        C1CommandLink o = mnuContestuale.CommandLinks[index];
                        o.Command.Click += new ClickEventHandler(Nodo_Clone);
                        o.Command.CommandStateQuery += new CommandStateQueryEventHandler(NODO_ConvalidaMenu_ClonaNodo);

                        wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_CONFIG_NET_CLONENODO"].Text = o.Text;
                    }

                    // Modifica Nodo
                    index = CreaMenuContestuale( _user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo) ? resourceMan.getString("EliminaNodo", "Elimina Nodo") : resourceMan.getString("ModificaNodo", "Modifica Nodo"), 200, AlberoStrumenti, ref mnuContestuale);

                    C1CommandLink k = mnuContestuale.CommandLinks[index];
                    k.Command.Click += new ClickEventHandler(Nodo_Modifica);
                    k.Command.CommandStateQuery += new CommandStateQueryEventHandler(NODO_ConvalidaMenu_ModificaNodo);

                    wt_mnuExplorer.Groups["MNU_CONFIG_NET"].Items["MNU_CONFIG_NET_MODNODO"].Visible = true;
                    wt_mnuExplorer.Groups["MNU_CONFIG_NET"].Items["MNU_CONFIG_NET_MODNODO"].Text = k.Text;

                    if (!_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo))
                    {
                        index = CreaMenuContestuale(resourceMan.getString("NuovoStrumento", "Aggiungi strumento"), 200, AlberoStrumenti, ref mnuContestuale);
                        C1CommandLink l = mnuContestuale.CommandLinks[index];
                        l.Command.Click += new ClickEventHandler(Strumento_New);
                        l.Command.CommandStateQuery += new CommandStateQueryEventHandler(Strum_ConvalidaMenu_NuovoStrumento);

                        wt_mnuExplorer.Groups["MNU_CONFIG_NET"].Items["MNU_CONFIG_NET_NEWSTR"].Visible = true;
                        wt_mnuExplorer.Groups["MNU_CONFIG_NET"].Items["MNU_CONFIG_NET_NEWSTR"].Text = l.Text;
                    }
                    if (_user.IsAuthorized(clsActualUser.autorizzazioni.Amministratore))
                    {
                        index = CreaMenuContestuale(resourceMan.getString("TPC_Config", "Configurazione Total Panel Control"), 200, AlberoStrumenti, ref mnuContestuale);

                        C1CommandLink l = mnuContestuale.CommandLinks[index];
                        l.Command.Click += new ClickEventHandler(TPC_Configura);
                        l.Command.CommandStateQuery += new CommandStateQueryEventHandler(TPC_ConvalidaMenu);

                        wt_mnuExplorer.Groups["MNU_TPC"].Visible = true;
                        wt_mnuExplorer.Groups["MNU_TPC"].Items["MNU_TPC_CON"].Visible = true;
                        wt_mnuExplorer.Groups["MNU_TPC"].Items["MNU_TPC_CON"].Text = l.Text;

                        if (_bSinottico_abilitato)
                        {
                            index = CreaMenuContestuale(resourceMan.getString("MNU_SYNOPTIC_CONFIG", "Configurazione Sinottico"), 200, AlberoStrumenti, ref mnuContestuale);

                            l = mnuContestuale.CommandLinks[index];
                            l.Command.Click += new ClickEventHandler(Sinottico_Configura);
                            l.Command.CommandStateQuery += new CommandStateQueryEventHandler(Sinottico_ConvalidaMenu);

                            wt_mnuExplorer.Groups["MNU_SYNOPTIC"].Visible = true;
                            wt_mnuExplorer.Groups["MNU_SYNOPTIC"].Items["MNU_SYNOPTIC_CON"].Visible = true;
                            wt_mnuExplorer.Groups["MNU_SYNOPTIC"].Items["MNU_SYNOPTIC_CON"].Text = l.Text;
                        }
                    }

                }//fine if (_Key.Exist)
            }//fine if (_user.IsAuthorized(clsActualUser.autorizzazioni.Configura))

            // This item is added for every user. The blocks above may all be skipped, so
            // mnuContestuale must be created by CreaMenuContestuale here at the latest.
            index = CreaMenuContestuale(_user.IsAuthorized(clsActualUser.autorizzazioni.EliminaNodo) ? resourceMan.getString("EliminaStrumento", "Elimina Strumento") : resourceMan.getString("ModificaStrumento", "Modifica strumento"), 200, AlberoStrumenti, ref mnuContestuale);

            C1CommandLink m = mnuContestuale.CommandLinks[index];
            m.Command.Click += new ClickEventHandler(Strumento_Modifica);
            m.Command.CommandStateQuery += new CommandStateQueryEventHandler(Strum_ConvalidaMenu_ModificaStrumento);

            #region AbilitazioneMenu_ModificaStrumento
            // The explorer items are looked up by key, so these keys must exist in wt_mnuExplorer,
            // or the indexer fails.
            wt_mnuExplorer.Groups["MNU_CONFIG_STR"].Items["MNU_CONFIG_STR_MODSTR"].Visible = true;
            wt_mnuExplorer.Groups["MNU_CONFIG_STR"].Items["MNU_CONFIG_STR_MODSTR"].Text = m.Text;

            wt_mnuExplorer.Groups["MNU_CONFIG_SD"].Items["MNU_CONFIG_SD_MODSTR"].Text = m.Text;
            #endregion

            if (_user.IsAuthorized(clsActualUser.autorizzazioni.Comando) || _user.IsAuthorized(clsActualUser.autorizzazioni.Monitoraggio))
            //se è Comando o Amministratore
            {
                index = CreaMenuContestuale(resourceMan.getString("AbilitaMonitoraggio", "Abilita Monitoraggio"), 8, AlberoStrumenti, ref mnuContestuale);

                C1CommandLink n = mnuContestuale.CommandLinks[index];
                n.Command.Click += new ClickEventHandler(Nodo_Monitoraggio);
                n.Command.CommandStateQuery += new CommandStateQueryEventHandler(NODO_ConvalidaMenu_Start);

                wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_MON"].Text = n.Text;
                wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_REM"].Visible = false;

                index = CreaMenuContestuale(resourceMan.getString("AccediStorico", "Accedi Storico"), 8, AlberoStrumenti, ref mnuContestuale);

                n = mnuContestuale.CommandLinks[index];
                n.Command.Click += new ClickEventHandler(Nodo_Storico);
                n.Command.CommandStateQuery += new CommandStateQueryEventHandler(NODO_ConvalidaMenu_Start);

                wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_STO"].Visible = true;
                wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_STO"].Text = n.Text;

                wt_mnuExplorer.Groups["MNU_SD"].Items["MNU_SD_STO"].Text = n.Text;

                wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_HACCP"].Visible = true;

                // GESTIONE ALLARMI


                index = CreaMenuContestuale(resourceMan.getString("AccediNavigatoreAllarmi", "Accedi Allarmi"), 8, AlberoStrumenti, ref mnuContestuale);

                n = mnuContestuale.CommandLinks[index];
                n.Command.Click += new ClickEventHandler(Allarmi_Storico);
                n.Command.CommandStateQuery += new CommandStateQueryEventHandler(NODO_ConvalidaMenu_Start);

                wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_ALA"].Visible = true;
                wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_ALA"].Text = n.Text;

                wt_mnuExplorer.Groups["MNU_SD"].Items["MNU_SD_ALA"].Text = n.Text;

                index = CreaMenuContestuale(resourceMan.getString("HACCP", "HACCP"), 8, AlberoStrumenti, ref mnuContestuale);

                n = mnuContestuale.CommandLinks[index];
                n.Command.Click += new ClickEventHandler(HACCP_Storico);
                n.Command.CommandStateQuery += new CommandStateQueryEventHandler(NODO_ConvalidaMenu_Start);

                wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_HACCP"].Visible = true;
                wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_HACCP"].Text = n.Text;

                if (_user.IsAuthorized(clsActualUser.autorizzazioni.Comando) && _Key.Exist)
                {
                    index = CreaMenuContestuale(resourceMan.getString("GestioneCicli", "Gestione cicli"), 8, AlberoStrumenti, ref mnuContestuale);

                    n = mnuContestuale.CommandLinks[index];
                    n.Command.Click += new ClickEventHandler(Nodo_Cicli);
                    n.Command.CommandStateQuery += new CommandStateQueryEventHandler(NODO_ConvalidaMenu_Start);

                    wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_CIC"].Visible = true;
                    wt_mnuExplorer.Groups["MNU_MON"].Items["MNU_MON_CIC"].Text = n.Text;
                }

                if (_user.IsAuthorized(clsActualUser.autorizzazioni.Amministratore))
                {
                    index = CreaMenuContestuale(resourceMan.getString("Configura", "Configura"), 1, AlberoStrumenti, ref mnuContestuale);

                    n = mnuContestuale.CommandLinks[index];
                    n.Command.Click += new ClickEventHandler(Configura);
                    n.Command.CommandStateQuery += new CommandStateQueryEventHandler(NODO_ConvalidaMenu_Configura);

                    wt_mnuExplorer.Groups["MNU_CONTNET"].Items["MNU_CONTNET_CON"].Visible = true;
                    wt_mnuExplorer.Groups["MNU_CONTNET"].Items["MNU_CONTNET_CON"].Text = n.Text;
                }

                // Only the first row of TNET_Config is read; a table with no rows throws here.
                if (Convert.ToBoolean(_configurazione.TNET_Config.Rows[0]["SDCard_Attiva"]))
                {
                    index = CreaMenuContestuale(resourceMan.getString("SDCard_AUTO", "Automatico"), 1, AlberoStrumenti, ref mnuContestuale);

                    n = mnuContestuale.CommandLinks[index];
                    n.Command.Click += new ClickEventHandler(SDCardMenu_Importa);
                    // Both SD items share SDCardMenu_Importa. The Name set here is what tells
                    // manual and automatic import apart.
                    n.Command.Name = "MNU_SD_AUTO";
                    n.Command.CommandStateQuery += new CommandStateQueryEventHandler(SDCard_ConvalidaMenu);

                    wt_mnuExplorer.Groups["MNU_SD"].Items["MNU_SD_AUTO"].Text = n.Text;

                    index = CreaMenuContestuale(resourceMan.getString("SDCard_MAN", "Manuale"), 1, AlberoStrumenti, ref mnuContestuale);

                    n = mnuContestuale.CommandLinks[index];
                    n.Command.Click += new ClickEventHandler(SDCardMenu_Importa);
                    n.Command.Name = "MNU_SD_MAN";
                    n.Command.CommandStateQuery += new CommandStateQueryEventHandler(SDCard_ConvalidaMenu);

                    wt_mnuExplorer.Groups["MNU_SD"].Items["MNU_SD_MAN"].Text = n.Text;

                }
            }
            // Menu_Configurazione attaches a new handler every time it runs, so calling it twice
            // fires AfterSelect twice.
            AlberoStrumenti.AfterSelect += new AfterNodeSelectEventHandler(this.AlberoStrumenti_AfterSelect);
            AlberoStrumenti.Visible = true;
        }
        #endregion

        #region Hachiatura

        #region Caricamento Strumenti
        /// <summary>
        /// Scarica le informazioni dalla base di dati e sui dispositivi configurati. Queste informazioni vengono caricate nell' oggetto _str del BLL di tipo Strumenti. 
        /// </summary>
        private void CaricaInfoStrumenti()
        {
            // Nothing is loaded in datalogger-only mode, without a node id, or when the key is
            // missing. _str then keeps its previous value.
            if (!_bOnlyDatalogger)
            {
               if (_idNodo != Guid.Empty)
               {
                    if (_Key.Exist)
                    {
                        // Loading_Set and Loading_Reset bracket the load. An exception in between
                        // skips the reset and leaves the node flagged as loading.
                        dtNodo.Loading_Set(_sConn, _idNodo);

                        _str = new BLLibrary.Strumenti(_connBLL, _idNodo);

                        // All handlers are attached before CaricaNodo, so messages and progress
                        // raised during loading reach the form.
                        _str.OnShowMessage += new BLLibrary.Strumenti.ShowMessage(STR_OnShowMessage);
                        _str.OnMonitoraggio += new BLLibrary.Strumenti.Comunicazione(STR_OnMonitoraggio);
                        _str.OnMonitoraggioClosed += new BLLibrary.Strumenti.ComunicazioneClosed(STR_OnMonitoraggioClosed);
                        _str.OnShowState += new BLLibrary.Strumenti.ShowMessage(STR_OnShowState);
                        _str.OnEccitaReleAllarme += new BLLibrary.Strumenti.EccitaReleAllarme(STR_OnEccitaReleAllarme);
                        _str.OnEccitaAllarmeSonoro += new BLLibrary.Strumenti.EccitaAllarmeSonoro(STR_OnEccitaAllarmeSonoro);
                        _str.OnStatoInvioComando += new BLLibrary.Strumenti.StatoInvioComando(STR_OnStatoInvioComando);
                        _str.OnAggiornaVariabili += new BLLibrary.Strumenti.AggiornaVariabili(STR_OnAggiornaVariabili);
                        _str.OnDiseccitaReleAllarme += new BLLibrary.Strumenti.DiseccitaReleAllarme(STR_OnDiseccitaReleAllarme);                        
                        _str.OnDisabilita += new BLLibrary.Strumenti.DisabilitaStrumento(STR_OnDisabilita);
                        _str.OnCicliAggiornati += new BLLibrary.Strumenti.CicliAggiornati(STR_OnCicliAggiornati);
                        _str.OnAggiornaStatoCiclo += new BLLibrary.Strumenti.AggiornaStatoCiclo(STR_OnAggiornaStatoCiclo);

                        _str.Lingua = configFile.DaiLingua().ToUpper();
                        _str.OnSendMail += new BLLibrary.Strumenti.SendMail(STR_OnSendMail);
                        _str.OnGetLocaleDescri += new BLLibrary.Strumenti.GetLocaleDescri(STR_OnGetLocaleDescri);
                        _str.OnGetLocaleDescriAlarm += new BLLibrary.Strumenti.GetLocaleDescriAlarm(STR_OnGetLocaleDescriAlarm);
                        _str.OnAddFormula += new BLLibrary.Strumenti.AddFormula(STR_OnAddFormula);

                        _str.AggiornaTPC += new BLLibrary.Strumenti.AggiornamentoTPCEvent(STR_AggiornaTPC);
                        _str.OnShowAdvancementPanel += new BLLibrary.Strumenti.ShowAdvancementPanel(STR_OnShowAdvancementPanel);
                        _str.OnShowPercentageAdvancementPanel += new BLLibrary.Strumenti.ShowPercentageAdvancementPanel(STR_OnShowPercentageAdvancementPanel);
                        _str.OnShowTitleAdvancementPanel += new BLLibrary.Strumenti.ShowTitleAdvancementPanel(STR_OnShowTitleAdvancementPanel);

                        // DeepLog and IsLab are applied only when the node loads. Ports and
                        // addresses are set up either way.
                        if (_str.CaricaNodo(false))
                        {
                            _bLoadedNodo = true;
                            _str.DeepLog = configFile.DaiDeepLog();
                            _str.IsLab = configFile.DaiIsLab();
                        }

                        _porte = new dtPorteSeriali();
                        this.ResettaPorteSeriali();

                        _indirizzi = new dtIndirizzo();
                        ArrayList x = new ArrayList();
                        // Address ranges are inclusive: 0–31 (32 values), 1–254 for MB, 32–40 for
                        // Over, and 32–41 for alarms.
                        for (int i = 0; i <= 31; i++)
                        {
                            x.Add(i.ToString());
                        }
                        _indirizzi.SettaIndirizzi(x);
                        // One list instance is cleared and refilled for each range and passed to
                        // each setter in turn.
                        x.Clear();
                        for (int i = 1; i <= 254; i++)
                        {
                            x.Add(i.ToString());
                        }
                        _indirizzi.SettaIndirizziMB(x);
                        x.Clear();
                        for (int i = 32; i <= 40; i++)
                        {
                            x.Add(i.ToString());
                        }
                        _indirizzi.SettaIndirizziOver(x);

                        x.Clear();
                        for (int i = 32; i <= 41; i++)
                        {
                            x.Add(i.ToString());
                        }
                        _indirizzi.SettaIndirizziAllarme(x);

                        dtNodo.Loading_Reset(_sConn, _idNodo);
                    }
               }
            }
        }
        #endregion Fine Caricamento Strumenti

        #endregion Fine Hachiatura
    }
}
