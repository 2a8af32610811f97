/*
 * Drives part of a setup panel: a time editor for a mail recipients grid, loading of the
 * shared-database and general config rows into controls, a confirmed deletion of stored data run
 * on a BackgroundWorker, creation or removal of a shared SQL Server or Access database, mail and
 * web service tests, and the mail-alive schedule grids. The time editor writes into the cell held
 * in _currCellChange, and every grid scroll, resize, column move or row activation clears that
 * reference. The deletion handler checks connected client nodes, then starts the worker; the
 * worker fills the shared sMSG field, which the completion handler shows and clears. The
 * shared-database code reads and writes row 0 of _dtDBSharedConfig, and its SHDATA_CONN value
 * decides whether an old share is dropped before a new one is built.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Xml.Schema;

using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinMaskedEdit;

using BLLibrary;
using PeltaDex;
using System.Net.Sockets;
using System.Management;

namespace AlnoTia.pnl
{
	/// <summary>
	/// Summary description for pnlSetup.
	/// </summary>
	public partial class pnlSetup :  wt_panel
	{
		/// <summary>
		/// Copies the time editor's value into the grid cell held by _currCellChange. Nothing is
		/// written when the grid has no active cell, when the editor is hidden, or when no cell
		/// reference is held.
		/// </summary>
		private void wt_ora_ValueChanged(object sender, System.EventArgs e)
		{
			if (wt_MailDestinatari.ActiveCell == null)
			{
				return;
			}
			if (wt_ora.Visible)
			{
				if( _currCellChange != null )
				{
					// Formats the time as HH:mm. For 09:05:00 this gives "09:05", whatever the
					// culture's time format.
					_currCellChange.Value = wt_ora.DateTime.ToString("HH:mm");
					// Also sets image index 4 on the row selector of the changed row.
					_currCellChange.Row.RowSelectorAppearance.Image = 4;
				}
			}
		}
		/// <summary>
		/// Clearing _currCellChange as well as hiding the editor means a later ValueChanged on
		/// wt_ora finds no cell and cannot write into a row the user has moved away from.
		/// </summary>
		private void HideEditControls()
		{
			wt_ora.Visible = false;
			_currCellChange = null;
		}

		/// <summary>
		/// This and the handlers below, for column moves, scrolls, region resizes, row resizes and
		/// row activation, all end editing the same way, through HideEditControls.
		/// </summary>
		private void wt_MailDestinatari_AfterColPosChanged(object sender, AfterColPosChangedEventArgs e)
		{
			HideEditControls();
		}

		private void wt_MailDestinatari_AfterColRegionScroll(object sender, ColScrollRegionEventArgs e)
		{
			HideEditControls();
		}

		private void wt_MailDestinatari_AfterColRegionSize(object sender, ColScrollRegionEventArgs e)
		{
			HideEditControls();
		}

		private void wt_MailDestinatari_AfterRowRegionSize(object sender, RowScrollRegionEventArgs e)
		{
			HideEditControls();
		}

		private void wt_MailDestinatari_AfterRowRegionScroll(object sender, RowScrollRegionEventArgs e)
		{
			HideEditControls();
		}

		private void wt_MailDestinatari_AfterRowResize(object sender, RowEventArgs e)
		{
			HideEditControls();
		}

		private void wt_MailDestinatari_BeforeRowActivate(object sender, RowEventArgs e)
		{
			HideEditControls();
		}

			
		/// <summary>
		/// Fills the shared-database controls from row 0 of _dtDBSharedConfig. Any exception, such
		/// as a missing row or a value of the wrong type, is swallowed, so controls set before the
		/// failure keep their new values and the rest keep their old ones.
		/// </summary>
		public void CaricaInfoDBSharedConfig()
		{
			try
			{
				//
				//	carica il DB shared
				//
				DataRow oRow = this._dtDBSharedConfig.GetData.Rows[0];

				// A DBNull enable flag leaves the box unticked, so the fields after it still load.
				wt_SHData_Enable.Checked = oRow["SHDATA_ENAB"] != DBNull.Value && (bool)oRow["SHDATA_ENAB"];
				this.wt_SHDATA_SQL_DB.Text = oRow["SHDATA_DBNAME"].ToString();
				wt_SHDATA_ACCESS_PATH.StringValue = oRow["SHDATA_DBPATH"].ToString();
				// "A" ticks the Access box and "S" the SQL box; any other value, or an empty one,
				// ticks neither and leaves both as they were.
				switch (oRow["SHDATA_TIPO"].ToString())
				{
					case "A": 
						wt_SHDATA_ACCESS_CHK.Checked = true;
						break;

					case "S":
						wt_SHDATA_SQL_CHK.Checked = true;
						break;
				}
			}
			catch
			{
			}
		}



		/// <summary>
		/// Loads general settings from row 0 of TNET_Config into controls. wt_SDCardOnly comes from
		/// the config file instead of the row. A failing cast jumps to the empty catch and skips
		/// every step after it.
		/// </summary>
		public void CaricaInfoConfig()
		{
			try
			{
				DataRow oRow = this._dtConfig.TNET_Config.Rows[0];

				wt_SDCardAbilitata.Checked			= oRow["SDCard_Attiva"] != DBNull.Value && (bool)oRow["SDCard_Attiva"];
				wt_SDCardOnly.Checked				= (MDIMainForm.configFile.DaiSDCardOnly() == "S");
				wt_SDCardPathDefault.Value			= oRow["SDCard_PathDefault"].ToString();
				// A DBNull storage duration leaves wt_PeriodoStorico with its current value.
				if (oRow["TNET_DurataStorico"] != DBNull.Value)
					wt_PeriodoStorico.Value				= (int)oRow["TNET_DurataStorico"];
				// This default is written into the data row itself, not into a control, so a
				// DBNull alarm flag becomes "S" in the table.
				if (this._dtConfig.TNET_Config.Rows[0]["ALLARME_ACUSTICO"] == DBNull.Value)
					this._dtConfig.TNET_Config.Rows[0]["ALLARME_ACUSTICO"] = "S";
				wt_ServerWEBLingua.Value			= this._dtConfig.TNET_Config.Rows[0]["WS_LANG"].ToString();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Keeps the duration editor from leaving edit mode empty: a DBNull value becomes 0.
		/// </summary>
		private void wt_PeriodoStorico_BeforeExitEditMode(object sender, Infragistics.Win.BeforeExitEditModeEventArgs e)
		{
			if (this.wt_PeriodoStorico.Value == DBNull.Value)
			{
				this.wt_PeriodoStorico.Value = 0;
			}
		}

		private void btnSDPath_Click(object sender, System.EventArgs e)
		{
			if (this.folderBrowserDialog.ShowDialog() == DialogResult.OK)
			{
				this.wt_SDCardPathDefault.Value = folderBrowserDialog.SelectedPath;
			}
		}


		/// <summary>
		/// Replaces the grid's own delete prompt with a localized Yes/No question. Any answer other
		/// than Yes cancels the deletion; Yes marks the mail settings as modified.
		/// </summary>
		private void wt_MailDestinatari_BeforeRowsDeleted(object sender, Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventArgs e)
		{
			e.DisplayPromptMsg = false;
			if (MessageBox.Show( MDIMainForm.resourceMan.getString("pnlSetup_QuestionDelete","Sei sicuro il destinatario selezionato?"), Text,MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				e.Cancel = true;
				return;
			}
			_bModificatoMail = true;
		}

		/// <summary>
		/// Opens a single update dialog at a time: a new one is made only when none exists or the
		/// previous one is hidden. It gets the DB and EXE version strings shown on the panel and
		/// starts its update check right after being shown.
		/// </summary>
		private void lblUpdate_Click(object sender, System.EventArgs e)
		{	
			if (dlg == null || !dlg.Visible)
			{
				dlg = new Dlg.dlgUpdateApplications(wt_DBVersion.StringValue, wt_EXEVersion.StringValue);
				dlg.Show();
				dlg.VerificaAggiornamento();
			}
		}


		#region DELETE DBMaintenance

		/// <summary>
		/// Warns and returns true while DeleteInEsecuzione is set. The delete button and the
		/// explorer group change both call it before acting.
		/// </summary>
		private bool IsEliminazioneInCorso()
		{
			// verifica elliminazione in corso 
			if (DeleteInEsecuzione) 
			{
				MessageBox.Show( MDIMainForm.resourceMan.getString("wt_DeleteDB_Running", "Comando in invio"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return true;
			}
			return false;
		}

		private void wt_SizeDB_Click(object sender, System.EventArgs e)
		{
			// Shows the database size computed from the current connection string.
			wt_SizeDBValue.Value = DBLibrary.Dati.Utilities.DaiDimensioniDB(_conn.connectionString);
		}


		// *********************************************************************
		//  Batch DB maintenance
		// *********************************************************************
		private void wt_btnDelete_Click(object sender, System.EventArgs e)
		{
			// A deletion already in progress stops here, before any question is asked.
			if (IsEliminazioneInCorso()) 
			{
				return;
			}

			// Elimina storico DB
			DataTable dtNodi;
			bool ok;
			string listNode;

			// Two Yes answers are needed, each showing the cutoff date, before the client nodes
			// are even checked.
			if (MessageBox.Show( string.Format(MDIMainForm.resourceMan.getString("wt_DeleteDB_Conferma1", "Sei sicuro di eliminare TUTTI i dati fino a tutto il {0} compreso?"), wt_DeleteDBFrom.Value.ToShortDateString()), string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				if (MessageBox.Show( string.Format(MDIMainForm.resourceMan.getString("wt_DeleteDB_Conferma2", "CONFERMI la volontà di eliminare TUTTI i dati fino a tutto il {0} compreso?"), wt_DeleteDBFrom.Value.ToShortDateString()), string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// verifica client connessi 
					dtNodi = DBLibrary.Dati.dtNodiClient.List(_conn, _currentNodoID);
					// A null node list means the active nodes cannot be known, and the deletion is
					// abandoned with an error.
					if (dtNodi == null) 
					{
						MessageBox.Show( 
							MDIMainForm.resourceMan.getString("wt_DeleteDB_ErroNodi", "ATTENZIONE: non è possibile identificare l'elenco dei nodi attivi."),
							string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);

						
						return ;
					}

					// With no active nodes, the deletion goes ahead without a third question.
					ok = (dtNodi.Rows.Count == 0);
					
					if (!ok) 
					{
						listNode = string.Empty;
						foreach(DataRow oRow in dtNodi.Rows ) 
						{
							// Builds one tab-indented line per node: nodes named A and B give
							// "\r\n\tA\r\n\tB", and a final "\r\n" is appended below.
							listNode += string.Format("\r\n\t{0}", oRow["NOME"].ToString());
						}

						listNode += string.Format("\r\n");

						ok = (MessageBox.Show( 
							string.Format(MDIMainForm.resourceMan.getString("wt_DeleteDB_ElencoNodiAttivi", "ATTENZIONE: è stata rilevata la presenza dei seguenti nodi correntemente attivi:\r\n\r\n {0} \r\nSi consiglia di chiudere ogni singolo client prima di procedere alla cancellazione. \r\n\r\n CONFERMI la volontà di procedere con la attività di eliminazione?"), listNode ), 
							string.Empty, 
							MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes);
					}

					// The progress panel stays visible until RunWorkerCompleted hides it.
					if (ok)
					{
						pnlAvanzamentoComandi.Visible = true;

						wt_lavoratore.RunWorkerAsync(1);
					}
				}
			}
		}



		/// <summary>
		/// Runs on the worker thread. Log deletion comes first, and TPC alignment runs only after
		/// it succeeds; the bool placed in e.Result is read by RunWorkerCompleted. sMSG is the
		/// panel field, so its text survives until the completion handler shows it.
		/// </summary>
		private void wt_lavoratore_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			DBLibrary.Dati.dtDispositivo	dt = new DBLibrary.Dati.dtDispositivo(_sConn);
			// Drops the time of day from the chosen date: a value of 15:30 on a day becomes
			// midnight of that same day.
			DateTime toDate = new DateTime(wt_DeleteDBFrom.Value.Year, wt_DeleteDBFrom.Value.Month, wt_DeleteDBFrom.Value.Day);
			sMSG = string.Empty;
			if (dt.DeteteLog(toDate, out sMSG))
			{
				e.Result = DBLibrary.Dati.dtSDCardTPC.AllineaTPC(_conn);
			}
			else
			{
				e.Result = false;
			}
		}

		/// <summary>
		/// Runs when the worker ends. On success it shows a message, raises ShowMessageEvent if it
		/// has handlers, and requests a "STRUMENTO" refresh; a false result or a DoWork exception
		/// shows the failure message instead.
		/// </summary>
		private void wt_lavoratore_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// An exception raised in DoWork is reported as a failed deletion, and e.Result is
			// not read in that case.
			if (e.Error == null && (bool)e.Result)
			{
				MessageBox.Show( MDIMainForm.resourceMan.getString("wt_DeleteDB_OK", "Eliminazione completata con successo!"), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);

				if (ShowMessageEvent!= null)
					ShowMessageEvent();

				this.RichiediAggiornamento("STRUMENTO");
			}
			else
			{
				MessageBox.Show( MDIMainForm.resourceMan.getString("wt_DeleteDB_NO", "ATTENZIONE: impossibile completare l'eliminazione richiesta."), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning );
			}

			// Any text left by the worker is shown whether the deletion succeeded or not, then
			// cleared so it is not shown again.
			if (sMSG != string.Empty) 
			{
				ShowMessage("DB Maintenance: " + sMSG,true);
				sMSG = string.Empty;
			}

			pnlAvanzamentoComandi.Visible = false;

		}


		/// <summary>
		/// Stops the explorer bar from changing group while a deletion is running.
		/// </summary>
		private void wt_NodoExplorer_ActiveGroupChanging(object sender, Infragistics.Win.UltraWinExplorerBar.CancelableGroupEventArgs e)
		{
			if (IsEliminazioneInCorso()) 
			{
				e.Cancel = true;
				return;
			}
		}
		#endregion
		/// <summary>
		/// While sharing is enabled the database type cannot be changed; unticking it unlocks both
		/// type boxes.
		/// </summary>
		private void wt_SHData_Enable_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				if (wt_SHData_Enable.Checked)
				{
					wt_SHDATA_SQL_CHK.Enabled = wt_SHDATA_ACCESS_CHK.Enabled = false;
				}
				else
				{
					wt_SHDATA_ACCESS_CHK.Enabled = wt_SHDATA_SQL_CHK.Enabled = true;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Keeps the SQL and Access boxes exclusive: ticking one unticks the other, and unticking
		/// one ticks the other. If the other box's handler runs in turn, it sets this box to the
		/// state it already has, so the exchange stops there.
		/// </summary>
		private void wt_SHDATA_SQL_CHK_CheckedChanged(object sender, System.EventArgs e)
		{
			if (wt_SHDATA_SQL_CHK.Checked)
			{
				wt_SHDATA_ACCESS_CHK.Checked = false;
			}
			else
			{
				this.wt_SHDATA_ACCESS_CHK.Checked = true;
			}

		}


		private void wt_SHDATA_ACCESS_CHK_CheckedChanged(object sender, System.EventArgs e)
		{
			if (wt_SHDATA_ACCESS_CHK.Checked)
			{
				wt_SHDATA_SQL_CHK.Checked = false;
			}
			else
			{
				wt_SHDATA_SQL_CHK.Checked = true;
			}
		}


		/// <summary>
		/// readOnly disables all three share controls. Otherwise the enable box becomes usable, and
		/// the type boxes are enabled only while sharing is off, the same rule
		/// wt_SHData_Enable_CheckedChanged applies.
		/// </summary>
		private void ModificaDBShare(bool readOnly)
		{
			if (readOnly)
			{
				this.wt_SHData_Enable.Enabled = this.wt_SHDATA_ACCESS_CHK.Enabled = this.wt_SHDATA_SQL_CHK.Enabled = false;
			}
			else
			{

				this.wt_SHData_Enable.Enabled = true;
				this.wt_SHDATA_ACCESS_CHK.Enabled = this.wt_SHDATA_SQL_CHK.Enabled = !this.wt_SHData_Enable.Checked;
			}
		}


		/// <summary>
		/// Applies the share setting to disk and to the config row. When enabled with no stored
		/// SHDATA_CONN, a new share is created. With a stored connection, the outcome depends on
		/// ConnToDBSharing and on the ticked type. When disabled, an existing share is dropped only
		/// after the user confirms. The local sMSG here hides the panel field used by the deletion
		/// worker.
		/// </summary>
		private void DBShare()
		{
			bool			result		= false;
			bool			isSQLProvider;
			string			sReturn;
			string			sDBFile;
			bool			ok;
			System.Security.AccessControl.DirectorySecurity dSecurity;
			System.Security.AccessControl.FileSystemAccessRule dRule;

			string			sNewConn	= string.Empty;
			string			sMSG		= string.Empty;
			string			sDBFileBad;
			
			bool			isSharingConn;

			if (wt_SHData_Enable.Checked)
			{
				// Attiva DB shared 

				result = false;

				// verifica se ne aveva gia' creatura uno shared 
				// l'eventuale istanza viene eliminata 
				if (this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_CONN"] != DBNull.Value && this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_CONN"].ToString() != string.Empty)
				{
					// When ConnToDBSharing accepts the stored connection, result becomes false and
					// no new share is created below.
					result = !DBLibrary.Dati.dtDBShareConfig.ConnToDBSharing(this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_CONN"].ToString());
					if (!result)
					{
						// verifica se cambiato tipo DB 
						isSQLProvider = (this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_CONN"].ToString()).Contains("Microsoft.Jet");

						// isSQLProvider is true when the stored connection names the Microsoft.Jet
						// provider. result is true only when the ticked type differs from it: SQL
						// ticked over a Jet connection, or Access ticked over a non-Jet one. A
						// matching type leaves result false, so nothing is dropped or recreated.
						result = (this.wt_SHDATA_SQL_CHK.Checked && isSQLProvider != false) || (wt_SHDATA_ACCESS_CHK.Checked && isSQLProvider == false);
						if (result)
						{
							// elimina vecchia
							if (!DBLibrary.Dati.dtDBShare.DeleteDBSQL(this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBNAME"].ToString(),wt_Server.Value.ToString(),wt_UserID.Value.ToString(),wt_Pwd.Value.ToString(),out sReturn))
							{
								if (sReturn != string.Empty) MessageBox.Show(sReturn, Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							}

							// Base path of the old share: folder P and name N give "P\N". The
							// three deletes below cover the .mdb, .mdf and _log.ldf forms, and
							// File.Delete does not throw for a missing file in an existing folder.
							sDBFile = this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"].ToString() + @"\" + this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBNAME"].ToString();

							File.Delete(sDBFile + ".mdb");
							File.Delete(sDBFile + ".mdf");
							File.Delete(sDBFile + "_log.ldf");

						}
					}
				}
				else
				{
					result = true;
				}
			
				// crea nuovo
				if (result)
				{
					ok = false;
					// Repeats until the user accepts the stored folder or picks one in the
					// browser. Cancelling the browser starts another round. An empty stored path
					// skips the question and goes straight to the browser.
					while (!ok)
					{
						if (string.IsNullOrEmpty(_dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"].ToString()))
						{
							ok = false;
						}
						else
						{
							ok = (MessageBox.Show( string.Format(MDIMainForm.resourceMan.getString("pnlInfoStrumento_ScegliPath", "{0}"), _dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"].ToString() ), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
						}

						if (!ok)
						{
							folderBrowserDialog.Description = MDIMainForm.resourceMan.getString("pnlSetup_SHDATA_PATH", "Indicates the path to the local folder where data sharing files will be created.");
							if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
							{
								ok = true;
								// The chosen folder is written both into the config row and into
								// the path control.
								this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"] = this.wt_SHDATA_ACCESS_PATH.Value = folderBrowserDialog.SelectedPath;
							}
						}
					}


					// imposta permessi path
					dSecurity	= System.IO.Directory.GetAccessControl(this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"].ToString());
					// Grants Everyone full control on the share folder, inherited by files and
					// subfolders, so every client node can open the shared database files. The
					// rule is set on the DirectorySecurity object, which is then written back to
					// the folder.
					dRule		= new System.Security.AccessControl.FileSystemAccessRule (new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null), System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.InheritanceFlags.ObjectInherit | System.Security.AccessControl.InheritanceFlags.ContainerInherit ,System.Security.AccessControl.PropagationFlags.None , System.Security.AccessControl.AccessControlType.Allow);
					dSecurity.SetAccessRule(dRule);
					System.IO.Directory.SetAccessControl(this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"].ToString(), dSecurity);

					// SQL Server
					if ( this.wt_SHDATA_SQL_CHK.Checked)
					{
						// The template passed to CreateDBSQL is STNET_1 in the current working
						// directory.
						sMSG = System.IO.Directory.GetCurrentDirectory() + @"\STNET_1";

						if (DBLibrary.Dati.dtDBShare.CreateDBSQL(sMSG,this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"].ToString(), this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBNAME"].ToString(),wt_Server.Value.ToString(),this.wt_UserID.Value.ToString(), this.wt_Pwd.Value.ToString(),out sNewConn, out sDBFile))
						{
							this._dtDBSharedConfig.GetData.Rows[0].BeginEdit();
							this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_CONN"] = sNewConn;
							this._dtDBSharedConfig.GetData.Rows[0].EndEdit();

							this._dtDBSharedConfig.Save();
						}
						else
						{
							// On failure sDBFile holds the error text. Only an attach error also
							// removes the share files and turns sharing off through
							// ResettaDBShare.
							if (sDBFile.Contains("DB Attach Error: "))
							{
								MessageBox.Show(sDBFile, Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
								sDBFileBad = _dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"].ToString() + @"\" + this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBNAME"].ToString();
								ResettaDBShare(sDBFileBad);
							}
							else
							{
								MessageBox.Show(sDBFile, Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							}

						}
						// Returns so the Access block below is not also run.
						return;
					}

					// Access (mdb) 
					if (this.wt_SHDATA_ACCESS_CHK.Checked)
					{
						// The Access template is STNET.dat in the current working directory.
						sMSG = System.IO.Directory.GetCurrentDirectory() + @"\STNET.dat";

						if (DBLibrary.Dati.dtDBShare.CreateDBACCESS(this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"].ToString(), this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBNAME"].ToString(),sMSG,out sNewConn, out sDBFile))
						{
							this._dtDBSharedConfig.GetData.Rows[0].BeginEdit();
							this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_CONN"] = sNewConn;
							this._dtDBSharedConfig.GetData.Rows[0].EndEdit();

							this._dtDBSharedConfig.Save();
						}
						else
						{
							// Any Access creation failure shows the message and resets the share.
							MessageBox.Show(sDBFile, Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);

							sDBFileBad = _dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"].ToString() + @"\" + this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBNAME"].ToString();
							ResettaDBShare(sDBFileBad);
						}
						return;
					}
				}
			}
			else
			{
				//elimina eventuale config  DB condiviso
				// verifica se ne aveva gia' creatura uno shared 
				// l'eventuale istanza viene eliminata 
				isSharingConn = false;
				// Only a stored connection that ConnToDBSharing accepts counts as an existing
				// share. Otherwise nothing is asked or deleted.
				if (this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_CONN"] != DBNull.Value && this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_CONN"].ToString() != string.Empty)
				{
					isSharingConn =  DBLibrary.Dati.dtDBShareConfig.ConnToDBSharing(this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_CONN"].ToString());
				}

					
				if (isSharingConn && MessageBox.Show( MDIMainForm.resourceMan.getString("pnlSetup_SHDATA_DELETE","Elimina DB condiviso"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// The SQL database drop is attempted whatever the share type, and the files
					// are deleted afterwards in any case. A drop failure is shown only when it
					// returns a message.
					if (!DBLibrary.Dati.dtDBShare.DeleteDBSQL(this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBNAME"].ToString(),wt_Server.Value.ToString(),wt_UserID.Value.ToString(),wt_Pwd.Value.ToString(),out sMSG))
					{
						if (sMSG != string.Empty) MessageBox.Show(sMSG, Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}

					// sNewConn is reused here to hold the file base path, folder plus name, not a
					// connection string.
					sNewConn = this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBPATH"].ToString() + @"\" + this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_DBNAME"].ToString();

					File.Delete(sNewConn + ".mdb");
					File.Delete(sNewConn + ".mdf");
					File.Delete(sNewConn + "_log.ldf");

					this._dtDBSharedConfig.GetData.Rows[0].BeginEdit();
					// Clearing SHDATA_CONN makes the next enable take the path for a new share.
					this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_CONN"] = string.Empty;
					this._dtDBSharedConfig.GetData.Rows[0].EndEdit();

					this._dtDBSharedConfig.Save();
				}
			}
		}

		/// <summary>
		/// Removes every file form of the share, then saves SHDATA_ENAB = false and unticks the
		/// box. A file that cannot be deleted does not stop the config update, and any error is
		/// shown to the user.
		/// </summary>
		private void ResettaDBShare(string sFileName)
		{
			try
			{
				try
				{
					// File.Delete ignores missing files, but a missing folder or a locked file
					// throws. That lands in this inner catch, so the config update below still
					// runs.
					File.Delete(sFileName + ".mdb");
					File.Delete(sFileName + ".mdf");
					File.Delete(sFileName + "_log.ldf");
				}
				catch (Exception exFile)
				{
					MessageBox.Show(exFile.Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}

				// Only SHDATA_ENAB changes; SHDATA_CONN keeps whatever it held.
				this._dtDBSharedConfig.GetData.Rows[0].BeginEdit();
				this._dtDBSharedConfig.GetData.Rows[0]["SHDATA_ENAB"] = false;
				this._dtDBSharedConfig.GetData.Rows[0].EndEdit();
				this._dtDBSharedConfig.Save();

				this.wt_SHData_Enable.Checked = false;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Resets the SMTP port to 25 and raises both the mail-specific and the general modified
		/// flags.
		/// </summary>
		private void btn_MailDefaultPorta_Click(object sender, System.EventArgs e)
		{
			wt_MailPorta.Value = 25;
			_bModificatoMail = true;
			Modificato = true;
		}

		/// <summary>
		/// Sends a test mail using the values currently in the controls, which may be unsaved, and
		/// the recipients from the grid's bound DataTable. On failure a message appears only if err
		/// is non-empty; on success nothing is shown.
		/// </summary>
		private void btn_MailTest_Click(object sender, System.EventArgs e)
		{
			AlnoTia.Mail.clsMail o = new AlnoTia.Mail.clsMail();
			o.AccediInfoMail(_conn.connectionString);

			DataView dw = new DataView((DataTable)wt_MailDestinatari.DataSource);

			string err = "";
			if (!o.SendMail(wt_MailMittente.StringValue, wt_MailServer.StringValue, Convert.ToInt32(wt_MailPorta.Value), wt_MailAut.Checked, wt_MailUser.StringValue, wt_MailPwd.StringValue, dw, "Tele.NET Test mail", "Tele.NET Test mail: " + DateTime.Now.ToLongDateString() + " - " + DateTime.Now.ToLongTimeString(), wt_MailSSLEnabled.Checked, ref err))
			{
				if (err.Length > 0)
				{
					MessageBox.Show(err, "Tele.NET Test mail", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Checks the configured service address, taken from clsWSConfiguration and not from a
		/// control, then calls HelloWorld. The reply, the reason for a failed check, or any
		/// exception message is shown in a single message box at the end.
		/// </summary>
		private void wt_btnTestWS_Click(object sender, System.EventArgs e)
		{
            string sRet = string.Empty;
            try
            {
                string webServiceForTest = AlnoTia.WSConfiguration.clsWSConfiguration.AlnotiaDataService;
                
                if (string.IsNullOrEmpty(webServiceForTest))
                {
                    sRet = MDIMainForm.resourceMan.getString("WSSetup_NoAddress", "ATTENZIONE: per eseguire il test occorre specificare l'indirizzo del web service!");
                }
                else if (!webServiceForTest.StartsWith("http://") && !webServiceForTest.StartsWith("https://"))
                {
                    sRet = MDIMainForm.resourceMan.getString("WSSetup_InvalidAddress", "ATTENZIONE: per eseguire il test occorre specificare un indirizzo http (es. http://www.mirovan.it/alnotiaedataservice.asmx)!");
                }
                else if (!webServiceForTest.ToUpper().EndsWith("ALNOTIADATASERVICE.ASMX"))
                {
                    sRet = MDIMainForm.resourceMan.getString("WSSetup_InvalidWSName", "ATTENZIONE: il nome del web service deve essere: AlnotiaeDataservice.asmx!");
                }
                else
                {

                    AlnoTia.AlnotiaDataService.AlnotiaDataService WS = new AlnoTia.AlnotiaDataService.AlnotiaDataService();
                    try
                    {
                        sRet = WS.HelloWorld();
                    }
                    catch (Exception e1)
                    {
                        sRet = e1.Message;
                    }
                    finally
                    {
                        // The proxy is disposed whether HelloWorld returned or threw.
                        WS.Dispose();
                    }
                }
            }
            catch (Exception e2)
            {
                sRet = e2.Message;
            }

			MessageBox.Show(sRet);
		}

		/// <summary>
		/// Builds a one-row table with a bool column per hour, H00 to H23. The table and its row
		/// are created only on the first call. Hours listed in the config file are then set true; a
		/// cell already true is never reset to false.
		/// </summary>
		private void CaricaInfoMailAlive_Hour()
		{
			if (_dtMailAlive_Hors == null)
			{
				this._dtMailAlive_Hors = new DataTable();
				this._dtMailAlive_Hors.Columns.Add("H00",typeof(bool));
				this._dtMailAlive_Hors.Columns.Add("H01",typeof(bool));
				this._dtMailAlive_Hors.Columns.Add("H02",typeof(bool));
				this._dtMailAlive_Hors.Columns.Add("H03",typeof(bool));
				this._dtMailAlive_Hors.Columns.Add("H04",typeof(bool));
				this._dtMailAlive_Hors.Columns.Add("H05",typeof(bool));
				this._dtMailAlive_Hors.Columns.Add("H06",typeof(bool));
				this._dtMailAlive_Hors.Columns.Add("H07",typeof(bool));
				this._dtMailAlive_Hors.Columns.Add("H08",typeof(bool));
				this._dtMailAlive_Hors.Columns.Add("H09",typeof(bool));
				this._dtMailAlive_Hors.Columns.Add("H10",typeof(bool));
				this._dtMailAlive_Hors.Columns.Add("H11",typeof(bool));
				this._dtMailAlive_Hors.Columns.Add("H12",typeof(bool));
				this._dtMailAlive_Hors.Columns.Add("H13",typeof(bool));
				this._dtMailAlive_Hors.Columns.Add("H14",typeof(bool));
				this._dtMailAlive_Hors.Columns.Add("H15",typeof(bool));
				this._dtMailAlive_Hors.Columns.Add("H16",typeof(bool));
				this._dtMailAlive_Hors.Columns.Add("H17",typeof(bool));
				this._dtMailAlive_Hors.Columns.Add("H18",typeof(bool));
				this._dtMailAlive_Hors.Columns.Add("H19",typeof(bool));
				this._dtMailAlive_Hors.Columns.Add("H20",typeof(bool));
				this._dtMailAlive_Hors.Columns.Add("H21",typeof(bool));
				this._dtMailAlive_Hors.Columns.Add("H22",typeof(bool));
				this._dtMailAlive_Hors.Columns.Add("H23",typeof(bool));	
			}
			if (this._dtMailAlive_Hors.Rows.Count == 0) 
			{
				DataRow oRow = this._dtMailAlive_Hors.NewRow();
				for (int k = 0; k < 24; k++) 
				{
					// Pads single-digit hours: k = 5 gives "H05", k = 12 gives "H12".
					oRow["H" + (k < 10 ? "0" : "") + k.ToString()] = false;
				}
				this._dtMailAlive_Hors.Rows.Add(oRow);
			}

			ArrayList arr = MDIMainForm.configFile.DaiWarningPollingHours();
			if (arr.Count > 0) 
			{
				string col;
				foreach(string ora in arr) 
				{
					// A config hour "7" maps to "H07" and "15" to "H15". A value with no matching
					// column, such as "24", is skipped.
					col = "H" + (ora.Length == 1 ? "0" : "") + ora;
					if (_dtMailAlive_Hors.Columns.Contains(col)) 
					{
						_dtMailAlive_Hors.Rows[0][col] = true;
					}
				}
			}


			grdMailAlive_Hours.DataSource = _dtMailAlive_Hors;
		}


		/// <summary>
		/// Same pattern as the hours grid for weekdays, with columns D0 to D6 and no zero padding:
		/// a config value "3" ticks D3.
		/// </summary>
		private void CaricaInfoMailAlive_WeekDay()
		{
			if (_dtMailAlive_WD == null)
			{
				this._dtMailAlive_WD = new DataTable();
				this._dtMailAlive_WD.Columns.Add("D0",typeof(bool));
				this._dtMailAlive_WD.Columns.Add("D1",typeof(bool));
				this._dtMailAlive_WD.Columns.Add("D2",typeof(bool));
				this._dtMailAlive_WD.Columns.Add("D3",typeof(bool));
				this._dtMailAlive_WD.Columns.Add("D4",typeof(bool));
				this._dtMailAlive_WD.Columns.Add("D5",typeof(bool));
				this._dtMailAlive_WD.Columns.Add("D6",typeof(bool));
			}
			if (this._dtMailAlive_WD.Rows.Count == 0) 
			{
				DataRow oRow = this._dtMailAlive_WD.NewRow();
				for (int k = 0; k < 7; k++) 
				{
					oRow["D" + k.ToString()] = false;
				}
				this._dtMailAlive_WD.Rows.Add(oRow);
			}

			ArrayList arr = MDIMainForm.configFile.DaiWarningPollingWeekDays();
			if (arr.Count > 0) 
			{
				string col;
				foreach(string ora in arr) 
				{
					col = "D" +  ora;
					if (_dtMailAlive_WD.Columns.Contains(col)) 
					{
						_dtMailAlive_WD.Rows[0][col] = true;
					}
				}
			}

			grdMailAlive_weekDay.DataSource = _dtMailAlive_WD;
		}

		/// <summary>
		/// Unlike the hour and weekday tables, the destinations are cleared on each call and
		/// rebuilt from the config file, so removed entries disappear.
		/// </summary>
		private void CaricaInfoMailAlive_Desti()
		{
			if (_dtMailAlive_Destinations == null)
			{
				this._dtMailAlive_Destinations = new DataTable();
				this._dtMailAlive_Destinations.Columns.Add("DESTI",typeof(string));
			}
            _dtMailAlive_Destinations.Rows.Clear();

			ArrayList arr = MDIMainForm.configFile.DaiWarningPollingDest();
            if (arr.Count > 0)
            {
                DataRow oNewDest;
                foreach (string dest in arr) 
                {
                    oNewDest = _dtMailAlive_Destinations.NewRow();
                    oNewDest["DESTI"] = dest;
                    _dtMailAlive_Destinations.Rows.Add(oNewDest);
                }
            }
            grdMailAlive_Desti.DataSource = _dtMailAlive_Destinations;
		}

		/// <summary>
		/// Reads the enable flag ("S" means on), the message text and the subject from the config
		/// file, then rebuilds the hour, weekday and destination grids.
		/// </summary>
		private void CaricaInfoMailAlive()
		{
			this.wt_MailAlive_Enable.Checked	= MDIMainForm.configFile.DaiWarningPolling() == "S";
			this.wt_MailAlive_Text.Value		= MDIMainForm.configFile.DaiWarningPollingMsg();
			this.wt_MailAlive_Subject.Value		= MDIMainForm.configFile.DaiWarningPollingSubject();

			CaricaInfoMailAlive_Hour();
			CaricaInfoMailAlive_WeekDay();
			CaricaInfoMailAlive_Desti();
		}
	}
}
