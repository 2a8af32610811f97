/*
 * Lets the user edit and save the setup panel: company data, mail settings and the recipient grid,
 * shared-data settings, device configuration, update interval, the local config file and backup
 * settings. It also restores the database from a backup file and picks the backup and restore
 * paths. The data-change handlers set `Modificato`, `_bModificatoCritica` and `_bModificatoMail`.
 * `lblSave_Click` reads these flags to decide what to write and whether to offer a restart, then
 * clears them. The recipient grid keeps one blank trailing row for new entries. Saving removes
 * that row before writing and adds it back afterwards. `_bSaving` stops the grid's cell-change
 * handler from adding extra rows while the save runs.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using AlnoTia.DB;
using PeltaDex;

namespace AlnoTia.pnl
{
    /// <summary>
    /// Classe che gestisce la panel dei parametri di setup.
    /// </summary>
    public partial class pnlSetup : wt_panel
    {
        /// <summary>
        /// Salva i dati inseriti.
        /// </summary>
        /// <param name="sender">Controllo che scatena l'evento.</param>
        /// <param name="e">Parametri dell'evento.</param>
        private void lblSave_Click(object sender, EventArgs e)
        {
            // Every handler in this panel starts with this check and does nothing while a deletion
            // is in progress.
            if (IsEliminazioneInCorso())
            {
                return;
            }
            // The form is validated before anything is touched, so a failed check leaves all
            // tables and files unchanged.
            if (!this.VerificaCompilazione())
            {
                return;
            }

            try
            {
                // While this flag is set, `wt_MailDestinatari_CellChange` does not add blank rows,
                // so the save's own grid edits add no extra entries.
                this._bSaving = true;

                // Aggiorno i dati aziendali.
                DataRow drAz;
                // Only one company row is expected. If the table is empty (or holds more than one
                // row), a new row is added and filled, so the first save creates the record.
                if (this._dtAzienda.Azienda.Rows.Count == 1)
                {
                    drAz = this._dtAzienda.Azienda.Rows[0];
                }
                else
                {
                    drAz = this._dtAzienda.Azienda.NewRow();
                    this._dtAzienda.Azienda.Rows.Add(drAz);
                }
                drAz["NOME"] = this.wt_Nome.Value;
                drAz["INDIRIZZO"] = this.wt_Indirizzo.Value;
                drAz["CAP"] = this.wt_CAP.Value;
                drAz["CITTA"] = this.wt_Citta.Value;
                drAz["PROVINCIA"] = this.wt_Provincia.Value;
                drAz["NAZIONE"] = this.wt_Nazione.Value;

                // Aggiorno i dati delle mail.
                DataSet dsInfoMail = this._dtInfoMail.Dati;
                // The mail row is only written when a mail control was changed and at least one
                // INFO row exists. Otherwise the loaded values stay as they are and the mail save
                // further down is skipped.
                if (this._bModificatoMail && dsInfoMail != null && dsInfoMail.Tables["INFO"].Rows.Count > 0)
                {
                    DataRow drMail = dsInfoMail.Tables["INFO"].Rows[0];
                    drMail["Mittente"] = this.wt_MailMittente.Value;
                    drMail["ServerName"] = this.wt_MailServer.Value;
                    drMail["Aut"] = this.wt_MailAut.Checked;
                    drMail["Usr"] = this.wt_MailUser.Value;
                    drMail["Pwd"] = this.wt_MailPwd.Value;
                    drMail["Porta"] = this.wt_MailPorta.Value;
                    drMail["SSLEnable"] = this.wt_MailSSLEnabled.Checked;
                    // The node field holds the current node's ID when this node sends mail. An
                    // empty Guid marks that no node is set as the mail sender, which is the value
                    // `wt_MailNodo_CheckedChanged` treats as free.
                    if (this.wt_MailNodo.Checked)
                    {
                        // Salvo il codice del nodo corrente.
                        drMail["IDNODO_SERVER"] = MDIMainForm.IDNodo;
                    }
                    else
                    {
                        drMail["IDNODO_SERVER"] = Guid.Empty;
                    }

                    // Pushes pending grid edits into the bound DESTI table so the recipient rows
                    // are current before they are saved.
                    this.wt_MailDestinatari.UpdateData();
                }

                // Protezione: i dati condivisi vengono salvati solo se non si è in monitoraggio e se sono stati caricati.
                // Scheda dati condivisi.
                if (!MDIMainForm.InMonitoraggio && this._dtDBSharedConfig != null && _dtDBSharedConfig.GetData != null)
                {
                    // This writes only to the first row of the shared-config table, so that row
                    // must exist whenever the table is loaded. BeginEdit/EndEdit group the three
                    // column changes into one row edit.
                    _dtDBSharedConfig.GetData.Rows[0].BeginEdit();
                    _dtDBSharedConfig.GetData.Rows[0]["SHDATA_ENAB"] = wt_SHData_Enable.Checked;
                    _dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"] = wt_SHDATA_ACCESS_PATH.Value;
                    // The storage type is a one-letter code: "A" when the access-path option is
                    // checked, otherwise "S".
                    if (this.wt_SHDATA_ACCESS_CHK.Checked)
                        _dtDBSharedConfig.GetData.Rows[0]["SHDATA_TIPO"] = "A";
                    else
                        _dtDBSharedConfig.GetData.Rows[0]["SHDATA_TIPO"] = "S";
                    _dtDBSharedConfig.GetData.Rows[0].EndEdit();
                }

                if (this._dtConfig != null && this._dtConfig.TNET_Config != null)
                {
                    // As with the shared config, only row 0 is written, so a loaded `TNET_Config`
                    // table is expected to hold at least one row.
                    this._dtConfig.TNET_Config.Rows[0]["TNET_DurataStorico"] = this.wt_PeriodoStorico.Value;
                    this._dtConfig.TNET_Config.Rows[0]["SDCard_Attiva"] = this.wt_SDCardAbilitata.Checked;
                    this._dtConfig.TNET_Config.Rows[0]["SDCard_PathDefault"] = this.wt_SDCardPathDefault.Value;
                    this._dtConfig.TNET_Config.Rows[0]["WS_LANG"] = this.wt_ServerWEBLingua.Value;
                }

                // Removes the trailing blank recipient row so it is not saved as an empty
                // recipient. It is added back once the save finishes.
                this.EliminaRigaVuota();

                // Aggiorno i GUID dei nuovi elementi, dato che non si riesce a farlo in automatico.
                for (int X = 0; X < this.wt_MailDestinatari.Rows.Count; X++)
                {
                    // A new grid row has no ID, so its cell holds either DBNull or an empty Guid.
                    // Such rows get a fresh Guid here. Rows that already have an ID keep it, so
                    // existing recipients are not duplicated.
                    if (this.wt_MailDestinatari.Rows[X].Cells["IDDesti"].Value == DBNull.Value || ((Guid)this.wt_MailDestinatari.Rows[X].Cells["IDDesti"].Value) == Guid.Empty)
                    {
                        // Guid non settato.
                        this.wt_MailDestinatari.Rows[X].Cells["IDDesti"].Value = Guid.NewGuid();
                        // Commits the cell change to the bound row right away, so the new ID is in
                        // the DataSet before `_dtInfoMail.Save()` runs.
                        this.wt_MailDestinatari.Rows[X].Update();
                    }
                }

                // Salvataggio periodo aggiornamento.
                DataRow drInfoUpdate;
                // Same single-row pattern as the company data. A newly created row starts with no
                // last-search and last-update times, so both are set to DBNull.
                if (_dtInfoUpdate.Dati.Rows.Count == 1)
                {
                    drInfoUpdate = _dtInfoUpdate.Dati.Rows[0];
                }
                else
                {
                    drInfoUpdate = _dtInfoUpdate.Dati.NewRow();
                    // The chained assignment gives both columns the same DBNull value.
                    drInfoUpdate["LASTSEARCH"] = drInfoUpdate["LASTUPDATE"] = DBNull.Value;
                    _dtInfoUpdate.Dati.Rows.Add(drInfoUpdate);
                }
                drInfoUpdate["INTERVALSEARCH"] = wt_IntervalUpdate.SelectedValue;
                // An empty time picker is stored as DBNull rather than null, because a DataRow
                // accepts DBNull for a missing value.
                drInfoUpdate["SEARCHTIME"] = wt_TimeUpdate.Value != null ? wt_TimeUpdate.Value : (object)DBNull.Value;

                // The web service address is assigned before any database save, so it changes even
                // if a later step fails.
                AlnoTia.WSConfiguration.clsWSConfiguration.AlnotiaDataService = this.wt_ServerWEB.Value.ToString();

                // This stays false unless the whole chain below succeeds. Any failed step ends
                // with the "not saved" message.
                bool bGestito = false;

                // Salva su DB.
                if (this._dtAzienda.Salva() && this._dtInfoUpdate.Save())
                {
                    // The nested ifs save in a fixed order: company, update info, mail, device
                    // config, shared config. Each step runs only if all earlier ones returned
                    // true. A failure part-way leaves earlier tables already written. The mail
                    // test reduces to "not modified, or saved": untouched mail settings are not
                    // written and count as success.
                    if (!this._bModificatoMail || (this._bModificatoMail && this._dtInfoMail.Save()))
                    {
                       // A null config table or shared-config table counts as success, so panels
                       // where they were not loaded can still save.
                       if(this._dtConfig == null || this._dtConfig.Save())
                       {
                            if (this._dtDBSharedConfig == null || this._dtDBSharedConfig.Save())
                            {
                                try
                                {
                                    // The casts and parses in this block throw if a control holds
                                    // a non-boolean or non-numeric value. The catch below turns
                                    // that into the "not saved" message, though the database
                                    // tables are already written by then.
                                    MDIMainForm.configFile.SettaSDCardOnly((bool)this.wt_SDCardOnly.Value ? "S" : "N");
                                    MDIMainForm.configFile.SettaLingua(this.wt_Lingua.Value.ToString());
                                    MDIMainForm.configFile.SettaServer(this.wt_Server.Value.ToString());
                                    MDIMainForm.configFile.SettaUser(this.wt_UserID.Value.ToString());
                                    MDIMainForm.configFile.SettaPwd(this.wt_Pwd.Value.ToString());
                                    // Called after server, user and password are set, presumably
                                    // so the connection string is built from those new values.
                                    MDIMainForm.configFile.SettaConnstring();
                                    MDIMainForm.configFile.SettaTimer(Int32.Parse(this.wt_Polling.Value.ToString()));
                                    MDIMainForm.configFile.SettaBuzzer((bool)this.wt_SegnaleAcustico.Value ? "S" : "N");
                                    MDIMainForm.configFile.SettaSinotticoEnable((bool)this.wt_SinotticoEnable.Value ? "S" : "N");
                                    MDIMainForm.configFile.SettaSinotticoMode(short.Parse(this.wt_SinotticoModalita.Value.ToString()));
                                    MDIMainForm.configFile.SettaSinotticoPanelDefault(short.Parse(this.wt_SinotticoPannelloDefault.Value.ToString()));
                                    AggiornaInfoMailAlive();
                                    // The config file is only written after every setter,
                                    // including the mail-alive update, has run. An exception
                                    // before this line leaves the file unwritten.
                                    MDIMainForm.configFile.Save();

                                    MDIMainForm.backupFile.SettaAbilitato(this.wt_BackAbilita.Checked);
                                    // The backup start is stored as minutes after midnight. For
                                    // example, a picker showing 02:30 gives 2*60 + 30 = 150.
                                    MDIMainForm.backupFile.SettaInizio((int)this.wt_BackInizio.Value.TimeOfDay.TotalMinutes);
                                    MDIMainForm.backupFile.SettaPath(this.wt_BackupPath.Value.ToString());
                                    MDIMainForm.backupFile.Save();

                                    // Eventi dati condivisi: eseguiti solo se non si è in monitoraggio.
                                    if (!MDIMainForm.InMonitoraggio)
                                        this.DBShare();

                                    // Clearing the modified flag before the messages means the
                                    // panel no longer reports pending changes, even if the user
                                    // then closes the application.
                                    this.Modificato = false;
                                    this.RichiediAggiornamento(string.Empty);
                                    MessageBox.Show(MDIMainForm.resourceMan.getString("SaveMsg", "Salvataggio eseguito."), this.Caption,
                                        MessageBoxButtons.OK, MessageBoxIcon.None);

                                    // A restart is offered only when a critical setting or a mail
                                    // setting changed. Ordinary changes take effect without one.
                                    if (this._bModificatoCritica || this._bModificatoMail)
                                    {
                                        if (MessageBox.Show(MDIMainForm.resourceMan.getString("SaveMsg_Reload", "Per rendere effettive le modifiche occorre riavviare AlnoTia."),
                                            this.Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                        {
                                            // Answering Yes closes the application with `true`.
                                            // The restore handler uses `false`.
                                            this.ChiudiAlnotia(true);
                                        }
                                    }
                                    // Both flags are cleared whether or not the user chose to
                                    // restart, so the restart prompt does not repeat on the next
                                    // save.
                                    this._bModificatoCritica = this._bModificatoMail = false;
                                    bGestito = true;
                                }
                                // Problemi sulla scrittura del file di configurazione.
                                catch (Exception)
                                {
                                    // A config-file or parsing error is reported only through the
                                    // generic "not saved" message; the exception details are
                                    // dropped.
                                    bGestito = false;
                                }
                            }
                        }
                    }
                }
                // This covers every way the chain can stop: a Save returning false, or an
                // exception in the config-file block.
                if (!bGestito)
                {
                    MessageBox.Show(MDIMainForm.resourceMan.getString("NoSaveMsg", "Salvataggio non eseguito."), this.Caption,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }

                // Puts the blank entry rows back after a save attempt, whether it succeeded or
                // not. An unexpected exception above skips these calls.
                this.AggiungiRigaVuota();
                this.AggiungiRigaVuota_MailAliveDesti();
            }
            catch (Exception ex)
            {
                // Any other exception, such as a missing table or a failed cast, is shown with its
                // message. The `_bSaving` reset below still runs because the exception is caught
                // here.
                MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError", "Errore generico: ") + ex.Message, this.Caption,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Cleared only after the blank rows are re-added, so adding them does not trigger a
            // further blank row through the cell-change handler.
            this._bSaving = false;
        }

        /// <summary>
        /// Visualizza la release del database.
        /// </summary>
        /// <param name="sender">Controllo che scatena l'evento.</param>
        /// <param name="e">Parametri dell'evento.</param>
        private void lblRel_Click(object sender, EventArgs e)
        {
            if (IsEliminazioneInCorso())
            {
                return;
            }
            // The dialog reads the database release through this panel's own connection.
            Dlg.dlgInfoAlnoTia f = new Dlg.dlgInfoAlnoTia();
            f.DeterminaReleaseDB(this._conn);
            f.ShowDialog(); // Finestra modale perché su windows 10 si apre dietro il pannello.
            
        }

        /// <summary>
        /// Restore del database.
        /// </summary>
        /// <param name="sender">Controllo che scatena l'evento.</param>
        /// <param name="e">Parametri dell'evento.</param>
        private void wt_btnRestore_Click(object sender, EventArgs e)
        {
            // Same deletion-in-progress guard as the other handlers.
            if (IsEliminazioneInCorso())
            {
                return;
            }
            // A restore is only started when a backup path, a user and a server are all set.
            // Otherwise the click does nothing and shows no message.
            if (this.wt_RestorePath.StringValue != string.Empty &&
                MDIMainForm.configFile.DaiUser() != string.Empty &&
                MDIMainForm.configFile.DaiServer() != string.Empty)
            {
                string pwd = MDIMainForm.configFile.DaiPwd();
                // Single quotes are doubled because the path is placed inside a quoted T-SQL
                // string literal. For example, `C:\O'Neil\a.dat_bak` becomes
                // `C:\O''Neil\a.dat_bak`.
                string strPath = this.wt_RestorePath.StringValue.Replace("'", "''");
                // The osql arguments are: -S server, -U user, -P password (an empty password still
                // passes a bare -P), -n to drop line numbering, and -Q to run the RESTORE
                // statement and exit.
                string strSQLCommand = " -S" + MDIMainForm.configFile.DaiServer() + " -U" + MDIMainForm.configFile.DaiUser() +
                    " " + (pwd.CompareTo(string.Empty) != 0 ? "-P" + pwd + " " : "-P ") +
                    "-n -Q \"RESTORE DATABASE ALNOTIA FROM DISK = '" + strPath + "' WITH REPLACE \"";

                // This message is not localized, unlike the other messages in this panel.
                MessageBox.Show("Chiudere tutte le istanze di AlnoTia!");
                // The panel's connection is closed before the restore so that it does not keep the
                // ALNOTIA database in use. WITH REPLACE overwrites the existing database.
                this._conn.Close();
                MessageBox.Show(MDIMainForm.resourceMan.getString("RestoreMsg", "Per rendere effettive le modifiche occorre riavviare AlnoTia."), this.Caption,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Process.Start does not wait for osql to finish. The application is closed right
                // after the restore process is launched.
                Process.Start("osql.exe", strSQLCommand);
                // Passing `false` here differs from the restart path in `lblSave_Click`, which
                // passes `true`.
                this.ChiudiAlnotia(false);
            }
        }

        /// <summary>
        /// Imposta il path per il backup.
        /// </summary>
        /// <param name="sender">Controllo che scatena l'evento.</param>
        /// <param name="e">Parametri dell'evento.</param>
        private void btnPath_Click(object sender, EventArgs e)
        {
            if (IsEliminazioneInCorso())
            {
                return;
            }
            // The chosen folder only fills the control. The backup path is written to the backup
            // file on the next save.
            if (this.folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                this.wt_BackupPath.Value = this.folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Seleziona il path dove effettuare il restore del database.
        /// </summary>
        /// <param name="sender">Controllo che scatena l'evento.</param>
        /// <param name="e">Parametri dell'evento.</param>
        private void btnRestorePath_Click(object sender, EventArgs e)
        {
            if (IsEliminazioneInCorso())
            {
                return;
            }
            // Limits the file dialog to the backup extension used by this application.
            openRestoreFile.Filter = "Backup|*.dat_bak";
            if (openRestoreFile.ShowDialog() == DialogResult.OK)
            {
                // Only the path is stored; the restore itself starts from `wt_btnRestore_Click`.
                wt_RestorePath.Value = openRestoreFile.FileName;
            }
        }

        #region MODIFICA DATI

        /// <summary>
        /// Media la modifica dei dati.
        /// </summary>
        /// <param name="sender">Controllo che scatena l'evento.</param>
        /// <param name="e">Parametri dell'evento.</param>
        private void ModicaDati(object sender, EventArgs ce)
        {
            // Handler for ordinary controls: it marks the panel as changed but does not trigger
            // the restart prompt.
            this.Modificato = true;
        }

        /// <summary>
        /// Media la modifica dei dati critici (che richiedono il riavvio dell'applicazione per sortire effetto).
        /// </summary>
        /// <param name="sender">Controllo che scatena l'evento.</param>
        /// <param name="e">Parametri dell'evento.</param>
        private void ModificaDatiCritici(object sender, EventArgs ce)
        {
            // Handler for settings that need a restart. The flag makes `lblSave_Click` offer one
            // after a successful save.
            this._bModificatoCritica = true;
            this.Modificato = true;
        }

        /// <summary>
        /// Setta il controllo che la mail inviata sia di un nodo di gestione mail.
        /// </summary>
        /// <param name="sender">Controllo che scatena l'evento.</param>
        /// <param name="e">Parametri dell'evento.</param>
        private void wt_MailNodo_CheckedChanged(object sender, EventArgs e)
        {
            // The whole handler sits in an empty catch, so errors such as a missing INFO table are
            // swallowed and neither flag is set.
            try
            {
                // Without the hardware key only a warning is shown. The check box is not reset, so
                // the code goes on to the node check below.
                if (!this._bHaveKey)
                {
                    MessageBox.Show(MDIMainForm.resourceMan.getString("wt_MailNodo", "ATTENZIONE: in assenza della chiave hardware di sicurezza non è possibile identificare il nodo come nodo di gestione delle mail."), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // Verifica se non è già stato settato un nodo.
                if (this._dtInfoMail.Dati.Tables["INFO"].Rows.Count > 0 &&
                    this._dtInfoMail.Dati.Tables["INFO"].Rows[0]["IDNODO_SERVER"] != DBNull.Value &&
                    ((Guid)this._dtInfoMail.Dati.Tables["INFO"].Rows[0]["IDNODO_SERVER"]) != Guid.Empty && // Ho un guid vuoto se il nodo server non deve inviare mail.
                    ((Guid)this._dtInfoMail.Dati.Tables["INFO"].Rows[0]["IDNODO_SERVER"]) != MDIMainForm.IDNodo &&
                    this.wt_MailNodo.Checked)
                {
                    // The box is only reset when another node is already recorded as mail sender.
                    // A null ID, an empty Guid or the current node's own ID lets the check stand.
                    MessageBox.Show(MDIMainForm.resourceMan.getString("ErrNodo", "Attenzione: esiste già un nodo settato per l'invio delle e-mail. Se si desidera cambiarlo occorre prima resettarlo."), this.Caption,
                        MessageBoxButtons.OK, MessageBoxIcon.None);
                    // Unchecking here fires this handler again. In that second call the box is
                    // unchecked, so the conflict test fails and only the flags are set.
                    this.wt_MailNodo.Checked = false;
                }

                // The flags are set even when the box was just reset, so the mail settings are
                // written on the next save.
                this._bModificatoMail = true;
                this.Modificato = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Evento di modifica del pannello delle mail.
        /// </summary>
        /// <param name="sender">Controllo che scatena l'evento.</param>
        /// <param name="e">Parametri dell'evento.</param>
        private void ModificaDatiMail(object sender, EventArgs ce)
        {
            // Handler for the mail controls. The mail flag makes the save write the mail row and
            // the recipient list, and offer a restart.
            this._bModificatoMail = true;
            this.Modificato = true;
        }
        #endregion

        #region MAIL - LISTA DESTINATARI E ALLARMI
        /// <summary>
        /// Aggiunge una nuova riga vuota per l'inserimento dei destinatari delle mail.
        /// </summary>
        /// <param name="sender">Controllo che scatena l'evento.</param>
        /// <param name="e">Parametri dell'evento.</param>
        private void wt_MailDestinatari_CellChange(object sender, CellEventArgs e)
        {
			// Any cell edit in the recipient grid marks the mail settings as changed, including
			// edits to the blank entry row.
			this._bModificatoMail = true;

            // A new blank row is added only when the edited cell is in the top-level band and on
            // the last row. Once the blank row is added, the edited row is no longer last, so
            // later edits in it add nothing. During a save `_bSaving` suppresses this.
            if (e.Cell.Row.Band.Index == 0 &&
                e.Cell.Row.Index == (e.Cell.Row.ParentCollection.Count - 1) &&
                !this._bSaving)
            {
                // L'utente ha inserito la riga finale.
                this.AggiungiRigaVuota();
            }
        }

        /// <summary>
        /// Aggiunge una riga vuota nella lista dei destinatari delle mail.
        /// </summary>
        private void AggiungiRigaVuota()
        {
            // The new row has no recipient and no ID. `EliminaRigaVuota` recognises it by its
            // empty Destinatario, and the save assigns IDs to rows that keep one.
            DataRow drMail = this._dtInfoMail.Dati.Tables["DESTI"].NewRow();
            this._dtInfoMail.Dati.Tables["DESTI"].Rows.Add(drMail);
        }

        /// <summary>
        /// Elimina la riga vuota nella lista dei destinatari delle mail.
        /// </summary>
        private void EliminaRigaVuota()
        {
            // Only the last row is checked, and only an empty Destinatario counts as blank. This
            // assumes DESTI has at least one row. A filled last row is left alone.
            if (this._dtInfoMail.Dati.Tables["DESTI"].Rows[this._dtInfoMail.Dati.Tables["DESTI"].Rows.Count - 1]["Destinatario"] == DBNull.Value)
            {
                // Delete on a row added since the last load removes it from the table at once. A
                // loaded row is instead marked for deletion in the next save.
                this._dtInfoMail.Dati.Tables["DESTI"].Rows[this._dtInfoMail.Dati.Tables["DESTI"].Rows.Count - 1].Delete();
            }
        }

        /// <summary>
        /// Inizializza la tabella per l'impostazione degli allarmi per gli destinatari delle mail.
        /// </summary>
        /// <param name="sender">Controllo che scatena l'evento.</param>
        /// <param name="e">Parametri dell'evento.</param>
        private void wt_MailDestinatari_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // The sender is the recipient grid. The layout settings apply to every band, and the
            // band-0 settings to the recipient rows.
            UltraGrid ugdata = (UltraGrid)sender;

            ugdata.UseOsThemes = DefaultableBoolean.False;
            ugdata.DisplayLayout.Override.AllowColSizing = AllowColSizing.Synchronized;
            ugdata.UseFlatMode = DefaultableBoolean.False;

            ugdata.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = System.Drawing.Color.Transparent;
            ugdata.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = System.Drawing.Color.Transparent;
            ugdata.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = Cursors.Hand;

            ugdata.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = System.Drawing.Color.Transparent;
            ugdata.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = System.Drawing.Color.Transparent;
            ugdata.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = Cursors.Hand;

            e.Layout.Override.RowSelectorWidth = 18;
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor = System.Drawing.Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = System.Drawing.Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.HeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Override.RowSelectorAppearance.AlphaLevel = 1; // Non visualizzo il background
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Alpha.Transparent; // Non visualizzo il background
            // Row selector images are switched by index in the row events: 0 when idle, 1 for the
            // active row, 4 while editing.
            e.Layout.Override.RowSelectorAppearance.Image = 0; // Visualizzo l'immagine all'unico stato
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.RowSpacingBefore = 5;
            e.Layout.Bands[0].Override.CellSpacing = 2;
            e.Layout.Bands[0].Override.CellPadding = 0;
            e.Layout.Bands[0].RowLayoutLabelPosition = LabelPosition.Left;
            e.Layout.Bands[0].RowLayoutLabelStyle = RowLayoutLabelStyle.Separate;
            e.Layout.Bands[0].Override.BorderStyleCell = UIElementBorderStyle.RaisedSoft;
            e.Layout.Bands[0].Override.BorderStyleRow = UIElementBorderStyle.None;
            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.CellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = System.Drawing.Color.White;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = System.Drawing.Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = GradientStyle.Vertical;
            e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = 0;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = System.Drawing.Color.Black;
            e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Bands[0].Override.RowAppearance.BackColor = System.Drawing.Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = System.Drawing.Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = System.Drawing.Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = System.Drawing.Color.Transparent;
            e.Layout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = System.Drawing.Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Alpha.Opaque;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = System.Drawing.Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = System.Drawing.Color.Transparent;
            // The ID column is hidden because it is filled in at save time, not by the user.
            e.Layout.Bands[0].Columns["IDDesti"].Hidden = true;
            e.Layout.Bands[0].Columns["RitardoRientro"].Hidden = true; // L'utente attualmente non può impostare i ritardi, per fare ciò è necessario aprire le velocità.
            // Headers come from resources with an empty fallback, so a missing resource key gives
            // a blank header.
            e.Layout.Bands[0].Columns["Destinatario"].Header.Caption = MDIMainForm.resourceMan.getString("mail_Desti", "");
            e.Layout.Bands[0].Columns["AbilitoAllarmi"].Header.Caption = MDIMainForm.resourceMan.getString("mail_alarm", "");
            e.Layout.Bands[0].Columns["RientroAllarmi"].Header.Caption = MDIMainForm.resourceMan.getString("mail_rientro", "");
            e.Layout.Bands[0].Columns["OraInizioEsclusione"].Header.Caption = MDIMainForm.resourceMan.getString("mail_orario1", "");
            e.Layout.Bands[0].Columns["OraFineEsclusione"].Header.Caption = MDIMainForm.resourceMan.getString("mail_orario2", "");
            e.Layout.Bands[0].Columns["Lunedì"].Header.Caption = MDIMainForm.resourceMan.getString("mail_lun", "");
            e.Layout.Bands[0].Columns["Martedì"].Header.Caption = MDIMainForm.resourceMan.getString("mail_mar", "");
            e.Layout.Bands[0].Columns["Mercoledì"].Header.Caption = MDIMainForm.resourceMan.getString("mail_mer", "");
            e.Layout.Bands[0].Columns["Giovedì"].Header.Caption = MDIMainForm.resourceMan.getString("mail_gio", "");
            e.Layout.Bands[0].Columns["Venerdì"].Header.Caption = MDIMainForm.resourceMan.getString("mail_ven", "");
            e.Layout.Bands[0].Columns["Sabato"].Header.Caption = MDIMainForm.resourceMan.getString("mail_sab", "");
            e.Layout.Bands[0].Columns["Domenica"].Header.Caption = MDIMainForm.resourceMan.getString("mail_dom", "");
        }
        #endregion // MAIL - LISTA DESTINATARI E ALLARMI

		#region EVENTI GRIGLIA DESTINATARI
        /// <summary>
        /// Evento prima che venga aggiunto un nuova riga.
        /// </summary>
        /// <param name="sender">Controllo che scatena l'evento.</param>
        /// <param name="e">Parametri dell'evento.</param>
        // Setto valori di default per le check al click del bottone + dentro la griglia.
        private void wt_MailDestinatari_BeforeRowInsert(object sender, BeforeRowInsertEventArgs e)
        {
            // New rows start with alarms and the alarm-return option enabled.
            e.Band.Columns["AbilitoAllarmi"].DefaultCellValue = 1;
            e.Band.Columns["RientroAllarmi"].DefaultCellValue = 1;
        }

        /// <summary>
        /// Evento dopo che venga aggiunto un nuova riga, rifa il comando precedente perché sennò le preimpostazioni non ci stanno
        /// </summary>
        /// <param name="sender">Controllo che scatena l'evento.</param>
        /// <param name="e">Parametri dell'evento.</param>
        private void wt_MailDestinatari_AfterRowInsert(object sender, RowEventArgs e)
        {
            // The same values are set again on the inserted row, since the defaults set before the
            // insert did not reach it.
            e.Row.Cells["AbilitoAllarmi"].Value = 1;
            e.Row.Cells["RientroAllarmi"].Value = 1;
        }

        /// <summary>
        /// Evento dopo che venga attivata la riga.
        /// </summary>
        /// <param name="sender">Controllo che scatena l'evento.</param>
        /// <param name="e">Parametri dell'evento.</param>
        private void wt_MailDestinatari_AfterRowActivate(object sender, EventArgs e)
        {
            // Switches the row selector to image 1 for the newly active row. `BeforeRowDeactivate`
            // sets it back to 0.
            this.wt_MailDestinatari.ActiveRow.RowSelectorAppearance.Image = 1;
        }

        /// <summary>
        /// Evento dopo che la riga non è più attiva.
        /// </summary>
        /// <param name="sender">Controllo che scatena l'evento.</param>
        /// <param name="e">Parametri dell'evento.</param>
        private void wt_MailDestinatari_BeforeRowDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Assumes a row is still active when deactivation starts, since ActiveRow is used
            // without a null check.
            this.wt_MailDestinatari.ActiveRow.RowSelectorAppearance.Image = 0;
        }

        /// <summary>
        /// Evento dopo l'attivazione in modifica.
        /// </summary>
        /// <param name="sender">Controllo che scatena l'evento.</param>
        /// <param name="e">Parametri dell'evento.</param>
        private void wt_MailDestinatari_AfterEnterEditMode(object sender, EventArgs e)
        {
            // Entering the grid's own editor on any cell hides the time overlay and forgets the
            // cell it was editing.
            this.wt_ora.Visible = false;
            this._currCellChange = null;
            this.wt_MailDestinatari.ActiveRow.RowSelectorAppearance.Image = 4;
        }

        /// <summary>
        /// Evento prima di attivare la modifica.
        /// </summary>
        /// <param name="sender">Controllo che scatena l'evento.</param>
        /// <param name="e">Parametri dell'evento.</param>
        private void wt_MailDestinatari_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Both time columns are edited through the separate `wt_ora` control laid over the
            // cell, instead of the grid's own editor.
            UltraGridCell cellcurr = wt_MailDestinatari.ActiveCell;
            if (cellcurr == null)
                return;
            CellUIElement cell_elem = (CellUIElement)cellcurr.GetUIElement(wt_MailDestinatari.ActiveRowScrollRegion, wt_MailDestinatari.ActiveColScrollRegion);
            if (cell_elem == null)
                return;
            // The cell rectangle is relative to the grid. Adding the grid's location moves it into
            // the coordinates of the grid's parent, where `wt_ora` is placed.
            int x = cell_elem.RectInsideBorders.Location.X + wt_MailDestinatari.Location.X;
            int y = cell_elem.RectInsideBorders.Location.Y + wt_MailDestinatari.Location.Y;
            int w = cell_elem.RectInsideBorders.Width;
            int h = cell_elem.RectInsideBorders.Height;

            if (cellcurr.Column.Key == "OraInizioEsclusione" || cellcurr.Column.Key == "OraFineEsclusione")
            {
                // Remembers which cell the overlay is editing. `AfterEnterEditMode` clears it
                // again when normal editing starts.
                this._currCellChange = this.wt_MailDestinatari.ActiveCell;
                this.wt_ora.SetBounds(x, y, w, h);
                DateTime dt;
                if (cellcurr.Value != null && cellcurr.Value.ToString() != string.Empty)
                {
                    string s = cellcurr.Value.ToString();
                    if(s.IndexOf(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator) < 0) // Se non c'è il separatore lo forzo come minuti, ad esempio 1000 diventa 10:00 e non 00:10
                    {
                        // The last two characters become the minutes. For example, "930" gives
                        // ":30" and then "9:30". This needs at least two characters in the value.
                        string spr = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator + s.Substring(s.Length - 2,2);
                        // A value of four or more characters keeps its first two characters as
                        // hours, so "1000" yields "10" + ":00"; a shorter value keeps only the
                        // first character.
                        if (s.Length >= 4)
                            s = s.Substring(0, 2) + spr;
                        else
                            s = s.Substring(0, 1) + spr;
                    }
                    // Parsing uses the current culture, matching the separator used above.
                    dt = DateTime.Parse(s);
                    // The date is fixed to 1 January 2001 so only hours and minutes count. Seconds
                    // are dropped.
                    dt = new DateTime(2001, 1, 1, dt.Hour, dt.Minute, 0);
                }
                else
                {
                    // An empty cell opens the overlay at 08:00.
                    dt = new DateTime(2001, 1, 1, 8, 0, 0);
                }
                this.wt_ora.Value = dt;
                this.wt_ora.Visible = true;
                this.wt_ora.Focus();
                this.wt_ora.BringToFront();
                // Cancelling stops the grid from opening its own editor on the time cell, so
                // `wt_ora` takes the input instead.
                e.Cancel = true;
            }
        }
		#endregion // EVENTI GRIGLIA DESTINATARI
    }
}
