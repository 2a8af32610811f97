/*
 * Switches a settings panel between a locked view and an edit mode, and on save copies every
 * control's value into in-memory tables and configuration objects before persisting them. Entering
 * edit mode also appends a blank placeholder row to the recipient tables so the operator can type
 * a new recipient; undo and save remove that row again before reloading or writing. Change
 * handlers set the shared Modificato flag and the per-area flags _bModificatoMail,
 * _bModificatoMailHACCP and _bModificatoCritica, which decide which stores are written and whether
 * a restart prompt follows. Every button handler first returns when IsEliminazioneInCorso reports
 * true. Saving writes the database stores in a fixed chain and touches the configuration and
 * backup files only when every store succeeded, while a restore hands the work to osql.exe after
 * closing the connection and then shuts the application down.
 */
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Diagnostics;
using System.Windows.Forms;

using System.Xml.Serialization;

using AlnoTia.Utilities;


namespace AlnoTia.pnl
{
   /// <summary>
   /// FINESTRA DI SETUP DEL SERVER
   /// </summary>
   public partial class pnlSetup : wt_panel
   {
      #region "PROPRIETA'"

      #region "Property VIEW"

      /// <summary>
      /// Imposta il panel come solo lettura
      /// </summary>
      public void SolaLettura()
      {
            // Every settings group is locked by passing false; ModificaDBShare gets true here and
            // false in Modifica, so its argument runs opposite to the edit state.
            Utilities.Utilities.ConsentiModifica(wt_Nodo_InfoContainer, false, false);
            Utilities.Utilities.ConsentiModifica(wt_Nodo_AllarmiContainer, false, false);
            Utilities.Utilities.ConsentiModifica(wt_ServerContainer, false, false);
            Utilities.Utilities.ConsentiModifica(wt_BackupContainer, false, false);
            Utilities.Utilities.ConsentiModifica(wt_nodoMailContainer, false, false);
            Utilities.Utilities.ConsentiModifica(wt_TNET_Container, false, false);
            Utilities.Utilities.ConsentiModifica(wt_UpdateContainer, false, false);
            Utilities.Utilities.ConsentiModifica(pnlDel, false, false);
            Utilities.Utilities.ConsentiModifica(pnlBack, false, false);
            Utilities.Utilities.ConsentiModifica(pnlWebServer, false, false);
            Utilities.Utilities.ConsentiModifica(wt_MailAliveContainer, false, false);
            Utilities.Utilities.ConsentiModifica(wt_MailHACCPContainer, false, false);
            Utilities.Utilities.ConsentiModifica(pnlModbus, false, false);
            Utilities.Utilities.ConsentiModifica(wt_Sinottico_Container, false, false);
            ModificaDBShare(true);

            // In the locked state only the modify button is shown, so undo and save cannot be
            // clicked until Modifica shows them again.
            lblUndo.Visible = false;
            lblSave.Visible = false;
            lblModify.Visible = true;
      }

      /// <summary>
      /// Imposta il panel in scrittura
      /// </summary>
      public void Modifica()
      {
            // Same containers as SolaLettura, unlocked with true (the mail group only by the node
            // check below); any new settings group must be added to both methods or it stays in
            // one state.
            Utilities.Utilities.ConsentiModifica(wt_Nodo_InfoContainer, true, false);
            Utilities.Utilities.ConsentiModifica(wt_Nodo_AllarmiContainer, true, false);
            Utilities.Utilities.ConsentiModifica(wt_ServerContainer, true, false);            
            Utilities.Utilities.ConsentiModifica(wt_nodoMailContainer, false, false);
            Utilities.Utilities.ConsentiModifica(wt_TNET_Container, true, false);
            Utilities.Utilities.ConsentiModifica(wt_UpdateContainer, true, false);
            Utilities.Utilities.ConsentiModifica(wt_BackupContainer, true, false);
            Utilities.Utilities.ConsentiModifica(pnlDel, true, false);
            Utilities.Utilities.ConsentiModifica(pnlBack, true, false);
            Utilities.Utilities.ConsentiModifica(pnlWebServer, true, false);
            Utilities.Utilities.ConsentiModifica(wt_MailAliveContainer, true, false);
            Utilities.Utilities.ConsentiModifica(pnlModbus, true, false);
            Utilities.Utilities.ConsentiModifica(wt_Sinottico_Container, true, false);
            Utilities.Utilities.ConsentiModifica(wt_MailHACCPContainer, true, false);

            // The shared-database group is unlocked only outside monitoring mode; in monitoring
            // mode it keeps its previous state.
            if (!MDIMainForm.InMonitoraggio)
            {
            ModificaDBShare(false);
            }

            //Per consentire le modifiche alla pagina setup mail sempre attive, se non c'è un valore nel campo IDNODO della tabella info_mail
            //oppure c'è e corrisponde all'IDNODO su cui mi trovo ad operare
            if (_currentNodoID == Guid.Empty || _currentNodoID == MDIMainForm.IDNodo)
            {
                // The mail group is unlocked when no node owns the mail settings (empty ID) or
                // when the owner is the node this instance runs on.
                Utilities.Utilities.ConsentiModifica(wt_nodoMailContainer, true, false);
            }

            lblUndo.Visible = true;
            lblSave.Visible = true;
            lblModify.Visible = false;

            // With OAuth already checked, the change handler is called directly with null sender
            // and arguments so the OAuth-related controls get the state that handler sets; that
            // handler must therefore not rely on its arguments.
            if (wt_MailOAuth.Checked)
            {
                wt_OAuth_CheckedChanged(null, null);
            }
      }

      #endregion

      #endregion

      #region "Eventi buttons"

      /// <summary>
      /// Evento click della button di chiusura del panel
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void lblEsci_Click(object sender, EventArgs e)
      {
            // ClosingPanel is notified with the Setup panel type before the panel itself is
            // closed.
            if (IsEliminazioneInCorso()) return;

            ClosingPanel(TIPO_PNL.Setup);
            ChiudiPanel();
      }


      /// <summary>
      /// Evento click della button di refresh del panel
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void lblUndo_Click(object sender, EventArgs e)
      {
            // Order matters: placeholder rows are removed first, then Accedi reloads the data with
            // the current key state, then the panel is locked and the change flag cleared.
            if (IsEliminazioneInCorso()) return;

            //Elimina la riga vuota
            EliminaRigaVuota();
            EliminaRigaVuota_MailAliveDesti();
            EliminaRigaVuota_MailHACCPDesti();

            //Ricarica i dati
            Accedi(_bHaveKey);

            // refresha
            SolaLettura();
            Modificato = false;
      }

      /// <summary>
      /// evento click del bottone di modifica
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void lblModify_Click(object sender, EventArgs e)
      {
            // Unlocks the panel and then appends one blank row to each recipient table; undo and
            // save remove these rows again.
            if (IsEliminazioneInCorso()) return;

            // modifica
            Modifica();

            //Aggiunge la riga vuota vecchio modello
            AggiungiRigaVuota();
            //Aggiunga la riga vuota nuovo modello
            AggiungiRigaVuota_MailAliveDesti();
            //Aggiungi la riga vuota mail HACCP
            AggiungiRigaVuota_MailHACCPDesti();
      }

      /// <summary>
      /// Evento click della button di salvataggio delle modifiche del dataset
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void lblSave_Click(object sender, EventArgs e)
      {
            if (IsEliminazioneInCorso())
            {
                  return;
            }

            //Verifica la compilazione
            if (!VerificaCompilazione()) return;

            // _bSaving stays true for the whole save so wt_MailDestinatari_CellChange does not
            // append extra blank rows while IDs are written into grid cells; it is cleared after
            // the try/catch whatever the outcome.
            try
            {
                  _bSaving = true;


                  System.Data.DataRow r = null;


                  #region Azienda

                  // The single company row is reused; with zero rows a new row is created and
                  // appended before being filled.
                  if (_dtAzienda.Azienda.Rows.Count == 1)
                  {
                        r = _dtAzienda.Azienda.Rows[0];
                  }
                  else
                  {
                        r = _dtAzienda.Azienda.NewRow();
                        _dtAzienda.Azienda.Rows.Add(r);
                  }

                  r["NOME"] = wt_Nome.Value;
                  r["INDIRIZZO"] = wt_Indirizzo.Value;
                  r["CAP"] = wt_CAP.Value;
                  r["CITTA"] = wt_Citta.Value;
                  r["PROVINCIA"] = wt_Provincia.Value;
                  r["NAZIONE"] = wt_Nazione.Value;

                  #endregion Azienda

                  #region Mail

                  // The mail INFO row is written only when a mail control changed and the INFO
                  // table has at least one row; only its first row is used.
                  System.Data.DataSet ds = _dtInfoMail.Dati;

                  //Legge il dataset e se c'è un change aggiorna i dati altrimenti deve creare il dts
                  if (_bModificatoMail && ds != null && ds.Tables["INFO"].Rows.Count != 0)
                  {
                        System.Data.DataRow row = ds.Tables["INFO"].Rows[0];

                        row["Mittente"] = wt_MailMittente.Value;
                        row["ServerName"] = wt_MailServer.Value;
                        row["Aut"] = Convert.ToBoolean(wt_MailAut.Checked);
                        row["Usr"] = wt_MailUser.Value;
                        row["Pwd"] = wt_MailPwd.Value;
                        row["Porta"] = wt_MailPorta.Value;
                        row["SSLEnable"] = Convert.ToBoolean(wt_MailSSLEnabled.Checked);
                        row["OAuthEnable"] = Convert.ToBoolean(wt_MailOAuth.Checked);
                        if (wt_MailOAuthService.Value != null)
                        {
                              row["OAuthService"] = wt_MailOAuthService.Value.ToString();
                        }
                        else
                        {
                              row["OAuthService"] = null;
                        }
                        // An empty timeout editor stores 60; any other value is stored as entered,
                        // e.g. 30 stays 30.
                        row["OAuthTimeOut"] = string.IsNullOrEmpty(wt_MailOAuth_Timeout.Value.ToString()) ? 60 : wt_MailOAuth_Timeout.Value;
                        // A checked box makes the current node the mail sender; otherwise
                        // Guid.Empty is stored, which Modifica and wt_MailNodo_CheckedChanged read
                        // as "no owner".
                        if (wt_MailNodo.Checked)
                        {
                              row["IDNODO_SERVER"] = MDIMainForm.IDNodo;
                        }
                        else
                        {
                              row["IDNODO_SERVER"] = Guid.Empty;
                        }

                        // Commits pending grid edits into the bound recipient table so they are
                        // part of the later save.
                        wt_MailDestinatari.UpdateData();
                  }

                  #endregion


                  #region DBShare

                  // Written only outside monitoring mode and only when the shared configuration is
                  // loaded; row 0 must exist.
                  if (!MDIMainForm.InMonitoraggio && _dtDBSharedConfig != null && _dtDBSharedConfig.GetData != null)
                  {

                  _dtDBSharedConfig.GetData.Rows[0].BeginEdit();
                  _dtDBSharedConfig.GetData.Rows[0]["SHDATA_ENAB"] = (bool)wt_SHData_Enable.Checked;
                  _dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"] = wt_SHDATA_ACCESS_PATH.Value;

                  if (wt_SHDATA_ACCESS_CHK.Checked)
                  {
                        // SHDATA_TIPO is "A" when the access option is checked and "S" otherwise.
                        _dtDBSharedConfig.GetData.Rows[0]["SHDATA_TIPO"] = "A";
                  }
                  else
                  {
                        _dtDBSharedConfig.GetData.Rows[0]["SHDATA_TIPO"] = "S";
                  }
                  _dtDBSharedConfig.GetData.Rows[0].EndEdit();
                  }
                  #endregion

                  #region Configurazione

                  // Only the first TNET_Config row holds these values and is overwritten.
                  if (_dtConfig != null && _dtConfig.TNET_Config != null)
                  {
                        _dtConfig.TNET_Config.Rows[0]["TNET_DurataStorico"] = this.wt_PeriodoStorico.Value;
                        _dtConfig.TNET_Config.Rows[0]["SDCard_Attiva"] = this.wt_SDCardAbilitata.Checked;
                        _dtConfig.TNET_Config.Rows[0]["SDCard_PathDefault"] = this.wt_SDCardPathDefault.Value;
                        _dtConfig.TNET_Config.Rows[0]["WS_LANG"] = this.wt_ServerWEBLingua.Value;
                  }
                  #endregion


                  // The blank placeholder is removed before IDs are assigned, so it is not given a
                  // GUID.
                  EliminaRigaVuota();

                  // verifica se i nuovi destinatari hanno l'id guid valorizzato altrimenti lo aggiorna
                  for (int i = 0; i < wt_MailDestinatari.Rows.Count; i++)
                  {
                        // The DBNull test comes first so the Guid cast runs only on real values;
                        // rows with no ID or an empty ID get a fresh GUID, and Update commits the
                        // cell to the data row.
                        if (wt_MailDestinatari.Rows[i].Cells["IDDesti"].Value == DBNull.Value || (Guid)wt_MailDestinatari.Rows[i].Cells["IDDesti"].Value == Guid.Empty)
                        {
                              wt_MailDestinatari.Rows[i].Cells["IDDesti"].Value = Guid.NewGuid();
                              wt_MailDestinatari.Rows[i].Update();
                        }
                  }

                  #region MAIL HACCP

                  // The HACCP INFO row is written only when a HACCP control changed and the HACCP
                  // INFO table has a row.
                  System.Data.DataSet dsHACCP = _dtInfoMailHACCP.Dati;

                  //Legge il dataset e se c'è un change aggiorna i dati altrimenti deve creare il dts
                  if (_bModificatoMailHACCP && ds != null && dsHACCP.Tables["INFO"].Rows.Count != 0)
                  {
                        System.Data.DataRow row = dsHACCP.Tables["INFO"].Rows[0];

                        row["Mail_Subject"] = wt_MailHACCP_Subject.Value;
                        row["Mail_Text"] = wt_MailHACCP_Text.Value;
                        row["Mail_Enable"] = wt_MailHACCP_Enable.Checked;
                        row["Mail_FolderDesti"] = wt_MailHACCP_FolderDesti.Value;

                        wt_MailHACCP_Destinatari.UpdateData();
                  }

                  // The HACCP placeholder is removed before IDs are assigned, as for the main
                  // recipient list.
                  EliminaRigaVuota_MailHACCPDesti();

                  // verifica se i nuovi destinatari hanno l'id guid valorizzato altrimenti lo aggiorna
                  for (int i = 0; i < wt_MailHACCP_Destinatari.Rows.Count; i++)
                  {
                        // Same ID rule as the main recipients: DBNull or empty IDs are replaced
                        // with a new GUID.
                        if (wt_MailHACCP_Destinatari.Rows[i].Cells["IDDesti"].Value == DBNull.Value || (Guid)wt_MailHACCP_Destinatari.Rows[i].Cells["IDDesti"].Value == Guid.Empty)
                        {
                              wt_MailHACCP_Destinatari.Rows[i].Cells["IDDesti"].Value = Guid.NewGuid();
                              wt_MailHACCP_Destinatari.Rows[i].Update();
                        }
                  }
                  #endregion MAIL HACCP

                  #region Update

                  // A single update row is reused; otherwise a new row starts with LASTSEARCH and
                  // LASTUPDATE set to DBNull.
                  if (_dtInfoUpdate.Dati.Rows.Count == 1)
                  {
                        r = _dtInfoUpdate.Dati.Rows[0];
                  }
                  else
                  {
                        r = _dtInfoUpdate.Dati.NewRow();
                        r["LASTSEARCH"] = r["LASTUPDATE"] = DBNull.Value;
                        _dtInfoUpdate.Dati.Rows.Add(r);
                  }

                  r["INTERVALSEARCH"] = wt_IntervalUpdate.SelectedValue;
                  // With no time chosen, SEARCHTIME is stored as DBNull.
                  r["SEARCHTIME"] = wt_TimeUpdate.Value != null ? wt_TimeUpdate.Value : DBNull.Value;

                  #endregion

                  //SERVER WEB
                  AlnoTia.WSConfiguration.clsWSConfiguration.AlnotiaDataService = wt_ServerWEB.Value.ToString();

                  //Salva i dati
                  bool bSalvato = false;
                  // The stores are saved in a short-circuit chain: company, update, mail (only if
                  // changed), HACCP (only if changed), configuration (if loaded), shared
                  // configuration (if loaded). The first failing Save stops the chain and leaves
                  // bSalvato false; nothing here undoes stores already saved.
                  if (_dtAzienda.Salva() && _dtInfoUpdate.Save())
                  {
                        if (!_bModificatoMail || (_bModificatoMail && _dtInfoMail.Save()))
                        {
                              if (!_bModificatoMailHACCP || (_bModificatoMailHACCP && _dtInfoMailHACCP.Save()))
                              {
                                    if (_dtConfig == null || _dtConfig.Save())
                                    {
                                          if (_dtDBSharedConfig == null || _dtDBSharedConfig.Save())
                                          {
                                                bSalvato = true;

                                                //AGGIORNA IL FILE DI CONFIGURAZIONE

                                                try
                                                {
                                                      // The configuration file is changed only after every
                                                      // database store saved. Checkbox values are cast to
                                                      // bool and stored as "S" or "N"; polling goes
                                                      // through int.Parse and the synoptic values through
                                                      // short.Parse.
                                                      MDIMainForm.configFile.SettaSDCardOnly((bool)wt_SDCardOnly.Value ? "S" : "N");
                                                      MDIMainForm.configFile.SettaLingua(wt_Lingua.Value.ToString());
                                                      MDIMainForm.configFile.SettaServer(wt_Server.Value.ToString());
                                                      MDIMainForm.configFile.SettaUser(wt_UserID.Value.ToString());
                                                      MDIMainForm.configFile.SettaPwd(wt_Pwd.Value.ToString());
                                                      // Called after server, user and password are set,
                                                      // and before the file is saved.
                                                      MDIMainForm.configFile.SettaConnstring();
                                                      MDIMainForm.configFile.SettaTimer(int.Parse(wt_Polling.Value.ToString()));
                                                      MDIMainForm.configFile.SettaBuzzer((bool)wt_SegnaleAcustico.Value ? "S" : "N");
                                                      MDIMainForm.configFile.SettaSinotticoEnable((bool)wt_SinotticoEnable.Value ? "S" : "N");
                                                      MDIMainForm.configFile.SettaSinotticoMode(short.Parse(wt_SinotticoModalita.Value.ToString()));
                                                      MDIMainForm.configFile.SettaSinotticoPanelDefault(short.Parse(wt_SinotticoPannelloDefault.Value.ToString()));

                                                      AggiornaInfoMailAlive();

                                                      MDIMainForm.configFile.Save();

                                                      //AGGIORNA IL FILE DI BACKUP

                                                      MDIMainForm.backupFile.SettaAbilitato(wt_BackAbilita.Checked);
                                                      // The backup start is stored as minutes since
                                                      // midnight, e.g. 02:30 becomes 150.
                                                      MDIMainForm.backupFile.SettaInizio((int)wt_BackInizio.Value.TimeOfDay.TotalMinutes);
                                                      MDIMainForm.backupFile.SettaPath(wt_BackupPath.Value.ToString());
                                                      MDIMainForm.backupFile.Save();

                                                      if (!MDIMainForm.InMonitoraggio)
                                                      {
                                                      // The shared-database step runs only outside
                                                      // monitoring mode, matching the condition under
                                                      // which its row was written.
                                                      DBShare();
                                                      }

                                                      //Riporta allo stato precedente
                                                      Modificato = false;
                                                      // Clears the change flag before the messages so the
                                                      // panel no longer reports unsaved changes.
                                                      RichiediAggiornamento(string.Empty);

                                                      MessageBox.Show(MDIMainForm.resourceMan.getString("SaveMsg", "Salvataggio eseguito."), Caption, MessageBoxButtons.OK, MessageBoxIcon.None);

                                                      // A restart is offered only when a critical setting
                                                      // or any mail setting changed; Yes calls
                                                      // ChiudiAlnotia(true).
                                                      if (_bModificatoCritica || _bModificatoMail || _bModificatoMailAlive || _bModificatoMailHACCP)
                                                      {
                                                            //Messaggio di salvataggio eseguito
                                                            if (MessageBox.Show(MDIMainForm.resourceMan.getString("SaveMsg_Reload", "Per rendere effettive le modifiche occorre riavviare AlnoTia."), Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                                            {
                                                                  ChiudiAlnotia(true);
                                                            }
                                                      }
                                                      // All area flags are reset after the prompt, whether
                                                      // or not the user chose to restart.
                                                      _bModificatoCritica = _bModificatoMail = _bModificatoMailAlive = _bModificatoMailHACCP = false;
                                                }
                                                catch (Exception eF)
                                                {
                                                      string sMsg = eF.Message;
                                                      bSalvato = false;
                                                }
                                          }
                                    }
                              }
                        }
                  }

                  // Reached with bSalvato false whenever any store in the chain failed to save, or
                  // writing the configuration or backup file threw.
                  if (!bSalvato)
                  {
                        //Messaggio di salvataggio non eseguito
                        MessageBox.Show(MDIMainForm.resourceMan.getString("NoSaveMsg", "Salvataggio non eseguito."), Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                  }

                  // refresha
                  AggiungiRigaVuota();
                  // New blank rows are appended for the mail, mail-alive and HACCP recipient
                  // tables so the grids are ready for more input.
                  AggiungiRigaVuota_MailAliveDesti();
                  AggiungiRigaVuota_MailHACCPDesti();
            }
            catch (Exception eF)
            {
                  // Any exception from the save is reported with the localized generic error
                  // prefix followed by its message.
                  MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError", "Errore generico: ") + eF.Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            _bSaving = false;
      }

      /// <summary>
      /// Evento click del bottone delle release del database
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void lblRel_Click(object sender, EventArgs e)
      {
            if (IsEliminazioneInCorso())
            {
                  return;
            }

            // The dialog uses the panel's open connection to read the database release.
            AlnoTia.Dlg.dlgInfoAlnoTia DlgInfoAlnoTia = new AlnoTia.Dlg.dlgInfoAlnoTia();
            DlgInfoAlnoTia.DeterminaReleaseDB(_conn);
            DlgInfoAlnoTia.ShowDialog();
      }

      /// <summary>
      /// Evento click del botton di ripristino dei dati
      /// path del file .dat_bak da ripristinare
      /// sul server
      /// nome del database: alnotia
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void wt_btnRestore_Click(object sender, EventArgs e)
      {
            if (IsEliminazioneInCorso()) return;

            // Restore runs only with a chosen file and with both user and server set in the
            // configuration; otherwise the click does nothing.
            if (wt_RestorePath.StringValue != string.Empty)
            {
                  if (MDIMainForm.configFile.DaiUser() != string.Empty && MDIMainForm.configFile.DaiServer() != string.Empty)
                  {
                        string pwd = MDIMainForm.configFile.DaiPwd();
                        // Single quotes are doubled because the path is placed inside a T-SQL
                        // string literal, e.g. it's.dat_bak becomes it''s.dat_bak.
                        string path = wt_RestorePath.StringValue.Replace("'", "''");
                        // osql arguments: -S server, -U user, -P password (a bare -P when the
                        // password is empty), -n to drop line numbering, and -Q to run the RESTORE
                        // query and exit; WITH REPLACE overwrites the existing ALNOTIA database.
                        string mycmd = " -S" + MDIMainForm.configFile.DaiServer() + " -U" + MDIMainForm.configFile.DaiUser() + 
                                       (pwd.CompareTo(string.Empty) != 0 ? " -P" + pwd + " " : " -P ") + 
                                       "-n -Q \"RESTORE DATABASE ALNOTIA FROM DISK = '" + path + "' WITH REPLACE \"";
                        MessageBox.Show("Chiudere tutte le istanze di AlnoTia!");
                        // The connection is closed before osql starts; Process.Start does not wait
                        // for osql, and ChiudiAlnotia(false) then ends the application.
                        _conn.Close();
                        MessageBox.Show(MDIMainForm.resourceMan.getString("RestoreMsg", "Per rendere effettive le modifiche occorre riavviare AlnoTia."), Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        Process.Start("osql.exe", mycmd);
                        ChiudiAlnotia(false);
                  }
            }
      }

      /// <summary>
      /// evento click del bottone di scelta di un path da fare in "backup"
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void btnPath_Click(object sender, EventArgs e)
      {
            if (IsEliminazioneInCorso()) return;

            // The path field changes only when the dialog is confirmed with OK.
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                  wt_BackupPath.Value = folderBrowserDialog.SelectedPath;
            }
      }

      /// <summary>
      /// evento click del bottone per determinare il path del file da ripristinare
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void btnRestorePath_Click(object sender, EventArgs e)
      {
            if (IsEliminazioneInCorso()) return;

            // The file dialog lists only files with the .dat_bak extension.
            openRestoreFile.Filter = "Backup|*.dat_bak";

            if (openRestoreFile.ShowDialog() == DialogResult.OK)
            {
                  wt_RestorePath.Value = openRestoreFile.FileName;
            }
      }
      #endregion

      #region "Eventi change"

      /// <summary>
      /// evento change del controllo
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="ce"></param>
      private void ModicaDati(object sender, EventArgs ce)
      {
            // Marks the panel as changed without setting any area flag, so saving these fields
            // never triggers the restart prompt.
            Modificato = true;
      }

      /// <summary>
      /// Setting _bModificatoCritica makes the save offer a restart.
      /// </summary>
      private void ModificaDatiCritici(object sender, EventArgs ce)
      {
            _bModificatoCritica = true;
            Modificato = true;
      }

      private void wt_MailNodo_CheckedChanged(object sender, EventArgs e)
      {
            try
            {
                  var message = string.Empty;

                  // Without the key an error is shown, but the checkbox keeps its new state and
                  // the handler continues.
                  if (_bHaveKey == false)
                  {
                        message = MDIMainForm.resourceMan.getString("wt_MailNodo", "ATTENZIONE: in assenza della chiave hardware di sicurezza non è possibile identificare il nodo come nodo di gestione delle mail.");
                        MessageBox.Show(message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                  }

                  // The check is refused when the INFO row names another node (not empty and not
                  // this one) as mail sender. Unchecking raises CheckedChanged again, and that
                  // nested call skips this block because Checked is then false.
                  if (_dtInfoMail.Dati.Tables["INFO"].Rows.Count > 0 &&
                   _dtInfoMail.Dati.Tables["INFO"].Rows[0]["IDNODO_SERVER"] != DBNull.Value &&
                   (Guid)_dtInfoMail.Dati.Tables["INFO"].Rows[0]["IDNODO_SERVER"] != Guid.Empty &&
                   (Guid)_dtInfoMail.Dati.Tables["INFO"].Rows[0]["IDNODO_SERVER"] != MDIMainForm.IDNodo &&
                   wt_MailNodo.Checked)
                  {
                        MessageBox.Show(MDIMainForm.resourceMan.getString("ErrNodo", "Attenzione: esiste già un nodo settato per l'invio delle e-mail. Se si desidera cambiarlo occorre prima resettarlo."), Caption, MessageBoxButtons.OK, MessageBoxIcon.None);
                        wt_MailNodo.Checked = false;
                  }

                  // The mail area is marked changed in every case, including after a refused
                  // check.
                  ModificaDatiMail(null, null);
            }
            catch
            { }
      }
      /// <summary>
      /// evento change del controllo
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="ce"></param>
      private void ModificaDatiMail(object sender, EventArgs ce)
      {
            _bModificatoMail = true;
            Modificato = true;
      }

      /// <summary>
      /// evento change del controllo del grid
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void wt_MailDestinatari_CellChange(object sender, CellEventArgs e)
      {
            // Any recipient cell change marks the mail area changed; a blank row is appended when
            // editing the last row of the top band outside a save, e.g. editing row index 2 of 3
            // rows adds a fourth.
            ModificaDatiMail(null, null);

            //Aggiunge la riga vuota se e solo se la riga corrente coincide con l'ultima elencata
            if (e.Cell.Row.Band.Index == 0 && e.Cell.Row.Index == e.Cell.Row.ParentCollection.Count - 1 && !_bSaving) AggiungiRigaVuota();
      }

      /// <summary>
      /// Aggiunge la riga vuota
      /// </summary>
      private void AggiungiRigaVuota()
      {
            // The new row enables alarms and alarm returns on all seven days with no exclusion or
            // daily time bands; Destinatario stays DBNull, which is what EliminaRigaVuota tests.
            System.Data.DataRow r = _dtInfoMail.Dati.Tables["DESTI"].NewRow();
            r["AbilitoAllarmi"] = 1;
            r["RientroAllarmi"] = 1;
            r["Lunedì"] = 1;
            r["Martedì"] = 1;
            r["Mercoledì"] = 1;
            r["Giovedì"] = 1;
            r["Venerdì"] = 1;
            r["Sabato"] = 1;
            r["Domenica"] = 1;
            r["FasceOrarieEsclusione"] = 0;
            r["FasceGiornaliere"] = 0;
            _dtInfoMail.Dati.Tables["DESTI"].Rows.Add(r);
      }

      /// <summary>
      /// Elimina la riga vuota
      /// </summary>
      private void EliminaRigaVuota()
      {
            //Accede all'ultima riga
            if (_dtInfoMail.Dati.Tables["DESTI"].Rows[_dtInfoMail.Dati.Tables["DESTI"].Rows.Count - 1]["Destinatario"] == DBNull.Value)
            {
                  // Only the last row is tested, and DESTI must hold at least one row or the index
                  // is -1. Delete on a row added since the last AcceptChanges removes it outright,
                  // so the placeholder is not saved as a deletion.
                  _dtInfoMail.Dati.Tables["DESTI"].Rows[_dtInfoMail.Dati.Tables["DESTI"].Rows.Count - 1].Delete();
            }
      }

      #endregion
   }
}
