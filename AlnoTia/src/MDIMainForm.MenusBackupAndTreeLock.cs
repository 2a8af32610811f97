/*
 * Part of the main MDI form. A timer checks whether the key is still present, warns when it is
 * gone and closes monitoring if it stays gone. A background thread backs up the ALNOTIA database
 * once a day with OSQL. Other members close or restart the program, route explorer-menu clicks,
 * limit the splitter, sync the SD-card branch of the instrument tree and switch the looping alarm
 * sound. The instrument tree is guarded by a lock made of _AlberoLibero[0] and _AlberoOccupatoDa,
 * with one queue and one AutoResetEvent for each class of requester (monitoring, polling,
 * manager). SemaforoAlberoStrumenti takes the lock through LiberaAlberoStrumenti(false, ...), and
 * a holder gives it back with LiberaAlberoStrumenti(true, ...) or ResettaAttesaAlbero.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinTree;
using BLLibrary;
using DBLibrary;
using DBLibrary.Dati;
using System.Resources ;
using System.IO;
using System.Security.Cryptography;
using PeltaDex;
using System.Diagnostics;
using System.Threading;
using AlnoTia.Utilities;

namespace AlnoTia
{
	/// <summary>
	/// Summary description for MDIMainForm.
	/// </summary>
	public partial class MDIMainForm : System.Windows.Forms.Form
	{
		#region Gestione Albero

		
		#endregion

		#region Eventi Timers


		/// <summary>
		/// Checks the key on each tick. When the key has just disappeared, it retries before
		/// warning, and it gives at most three warnings before the loss is treated as real.
		/// </summary>
		private void timerKey_Tick(object sender, System.EventArgs e)
		{
			bool bPrec;

			try
			{
				// The state is recorded before TryKey refreshes _Key.Exist, so the pair (before,
				// after) tells whether the key has just been removed.
				bPrec = _Key.Exist;
				this.TryKey();

				// se la chiave precedentemente c'era ed ora non c'è più 
				// non do avviso subito ...
				if (bPrec != this._Key.Exist && this._Key.Exist == false)
				{
					int i;
					// Retries up to three times, 20 seconds apart, and stops early once the key is
					// back. That is up to 60 seconds of blocking inside this handler.
					for (i = 0; i < 3 && bPrec != _Key.Exist; i++)
					{
						AutoResetEvent waitEvent = new AutoResetEvent(false);
						TimeSpan time = new TimeSpan(0, 0, 20);
						waitEvent.WaitOne(time, false);
						this.TryKey();
					}
					
					if (_Key.Exist == true)
						this._countWarningKey = 0;
					else
					{
						// While fewer than three warnings have been given, Exist is forced back to
						// true, so the next tick again sees a fresh removal and repeats the
						// retries. For example, with the key pulled, the count goes 0→1→2→3 over
						// three ticks, and only then does Exist stay false.
						if ((_Key.Exist == false && this._countWarningKey < 3))
						{
							_Key.Exist = true;
							STR_OnShowMessage(resourceMan.getString(this.Name + ".NoKey", "Attenzione: è stata tolta la chiave ... introdurre la chiave oppure uscire da AlnoTia."), true);
							_countWarningKey++;
						}
					}
				}

				else if (bPrec == _Key.Exist && this._Key.Exist == true)
					this._countWarningKey = 0;

				// Runs once Exist stays false, which means after the third warning or when the key
				// was already missing at the last tick. It stops monitoring and frees the tree
				// from any MON_* holder.
				if (_bStrOnMonitoraggio == true && this._Key.Exist == false)
				{
					this.ChiudoMonitoraggio();
					STR_OnShowMessage(resourceMan.getString(this.Name + ".NoKey", "Attenzione: è stata tolta la chiave ... introdurre la chiave oppure uscire da AlnoTia."), true);
					this.ResettaAttesaAlbero("CLOSE_MON");
				}
			}
			catch
			{
				MessageBox.Show("4ERR");
			}
			// Random.Next excludes its upper bound, so the next tick comes between 10 seconds and
			// just under 20 minutes from now.
			Random r = new Random();
			this.timerKey.Interval = r.Next(10000, (120000 * 10));
		}

		#endregion

		#region Backup

		/// <summary>
		/// Runs forever on its own thread. Once a day, at the minute offset DaiInizio after
		/// midnight, it starts OSQL to back up the ALNOTIA database. For example, DaiInizio 90
		/// means 01:30.
		/// </summary>
		private void BackupHandler()
		{
			AutoResetEvent waitEvent = new AutoResetEvent(false);
			// Nothing happens unless backup is enabled and the start offset is not negative.
			// Without a user, a server and a backup path, the method also returns at once.
			if (backupFile.DaiAbilitato() && backupFile.DaiInizio() >= 0)
			{
				string cmdLine = string.Empty;

				string sRelease = dtRelease.DaiRel(((WTConnection)_conn).connectionString);
				// ProductVersion must have at least 10 characters; otherwise Substring throws, and
				// this happens outside the try below.
				string sBuild = Application.ProductVersion.Substring(0, 10);
				sRelease = sRelease.Replace(".", "");
				sBuild = sBuild.Replace(".", "");
				// The file name carries the build and the release with their dots removed, for
				// example ALNOTIA<build>_<release>.dat_bak. WITH INIT overwrites the file, so the
				// check below sees only the newest run.
				string fileName = "ALNOTIA" + sBuild + "_" + sRelease + ".dat_bak";

				if (configFile.DaiUser() != string.Empty && configFile.DaiServer() != string.Empty && backupFile.DaiPath() != string.Empty)
				{
					string sPwd = configFile.DaiPwd();
					string sPathBack = backupFile.DaiPath();
					// Arguments for OSQL: -S server, -U user, -P with the password or empty, and
					// -n. The query comes after -Q. Single quotes in the path are doubled so it
					// stays a valid SQL string literal.
					cmdLine = "-S" + configFile.DaiServer() + " -U" + configFile.DaiUser() + " " + (sPwd.CompareTo(string.Empty) != 0 ?
						"-P" + sPwd + " " : "-P ") + "-n -Q \"BACKUP DATABASE ALNOTIA TO DISK = '" + (sPathBack + "\\" + fileName).Replace("'", "''") + "' WITH INIT,SKIP\"";

					try
					{
                        // The start time is today plus DaiInizio minutes. Offsets of 1440 or more
                        // fall on a later day.
                        DateTime dtOraSched = DateTime.Today.Add(new TimeSpan(0, 0, backupFile.DaiInizio(), 0, 0));
						DateTime dtNow = DateTime.Now;

						// The loop never ends on its own; only an exception leaves it. Trace for
						// DaiInizio 90 started at 10:00: 01:30 today has passed, so the schedule
						// moves to 01:30 tomorrow, and the next pass sleeps about 15.5 hours.
						while (1 == 1)
						{
							// se l'ora corrente è ancora precedente all'ora schedulata
							// aspetta ossia se ancora è troppo presto
							if (dtOraSched > dtNow)
							{
								// vado a calcolare il tempo di dormita
								TimeSpan tsDormi = dtOraSched - dtNow;

								// WaitOne rejects a TimeSpan longer than Int32.MaxValue
								// milliseconds (about 24.8 days), so a longer wait is clamped to
								// that limit.
								if (tsDormi.TotalMilliseconds < 0)
								{
									tsDormi = new TimeSpan(0, 0, 1);
								}
								else if (tsDormi.TotalMilliseconds > System.Int32.MaxValue)
								{
									tsDormi = new TimeSpan(0, 0, 0, 0, System.Int32.MaxValue);
								}

								waitEvent.WaitOne(tsDormi, false);

								// OSQL is started but not waited for. The fixed pause below is the
								// only time the backup gets before the file is checked.
								System.Diagnostics.Process.Start("OSQL.exe", cmdLine);

								// aumento di un giorno ...
								dtOraSched = DateTime.Today.AddDays(1).Add(new TimeSpan(0, 0, backupFile.DaiInizio(), 0, 0));

								// ehi ... c'è un problema di resource problem with job... lascio 
								//  il tempo ai backup di generarsi
								TimeSpan tsDorm2 = new TimeSpan(2, 10, 0);
								// Waits 2 h 10 min after the start, then checks that the file
								// exists and was written in the last 26 hours.
								waitEvent.WaitOne(tsDorm2, false);

								#region CHECK BACKUP

								if (!File.Exists(sPathBack + @"\" + fileName))
								{
									STR_OnShowMessage(resourceMan.getString("NoBackup", "Attenzione: non è stato eseguito correttamente il backup. Verificare che questo PC corrisponda al server SQL ovvero che il percorso di destinazione sia raggiungibile!"), true);
								}
								else
								{
									DateTime dw = File.GetLastWriteTime(sPathBack + @"\" + fileName);
									TimeSpan ts = (System.DateTime.Now.Subtract(dw));
									// A file last written more than 26 hours ago also triggers
									// the warning.
									if (ts.TotalHours > 26)
									{
										STR_OnShowMessage(resourceMan.getString("NoBackup", "Attenzione: non è stato eseguito correttamente il backup. Verificare che questo PC corrisponda al server SQL ovvero che il percorso di destinazione sia raggiungibile!"), true);
									}
								}

								#endregion

								// Refreshes the time so the next sleep is measured from after the
								// check.
								dtNow = DateTime.Now;
							}
							else
							{
								// l'ora di oggi è già passata: schedulo per domani
								dtOraSched = DateTime.Today.AddDays(1).Add(new TimeSpan(0, 0, backupFile.DaiInizio(), 0, 0));
							}
						}
					}
					catch (System.Exception er)
					{
						// After the message, the thread ends and no further backups run until the
						// handler is started again.
						STR_OnShowMessage("BackupHandler: " + er.Message + " - " + er.Source.ToString()
                                                + " - " + er.StackTrace + " " + er.InnerException, true);
					}
				}
			}
		}
		#endregion

		#region Gestione menu principali

		/// <summary>
		/// A restart launches AlnoTia.exe from the current directory with -W and -Z&lt;this process
		/// id&gt;. When the user row is found it also passes -U&lt;login&gt; and -P&lt;decrypted
		/// password&gt;.
		/// </summary>
		private void ChiudoAlnotia(bool bRiavvia)
		{
			// Monitoring is stopped before any restart or close.
			if (_bStrOnMonitoraggio == true)
				this.ChiudoMonitoraggio();

			if (bRiavvia == true)
			{
				// Default arguments for the new instance: -W, and -Z followed by this process id.
				string arguments = string.Format( "-W -Z{0}", Process.GetCurrentProcess().Id.ToString());
				string nameProcess = string.Format("{0}\\AlnoTia.exe", Environment.CurrentDirectory);
				dtUser dtUsers = new dtUser(this._conn);
				dtUsers.CaricaUser(_user.UserId);

				// Login and password are added only when the current user's row is found. The
				// stored password has trailing spaces trimmed and is decrypted before it goes on
				// the command line.
				if (dtUsers.Utente.Rows.Count > 0)
				{
					string pwd = dtUsers.Utente.Rows[0]["PASSWORD"].ToString();
					pwd = pwd.TrimEnd();
					string sPwd = Utilities.cryptSupport.decript(pwd);
					arguments = string.Format( "-W -Z{2} -U{0} -P{1}", dtUsers.Utente.Rows[0]["LOGIN"].ToString(), sPwd, Process.GetCurrentProcess().Id.ToString());
				}
				
				ProcessStartInfo p = new ProcessStartInfo(nameProcess, arguments);
				p.UseShellExecute = true;
				Process.Start(p);
			}

			// The form closes whether or not a restart was requested.
			Close();
		}

		private void ForzaChiusura()
		{
			// May be called from another thread. In that case the call is queued on the UI thread
			// with BeginInvoke, and this call returns at once.
			if (this.InvokeRequired)
			{
				ForzaChiusuraCbk d = new ForzaChiusuraCbk(ForzaChiusura);
				this.BeginInvoke(d);
			}
			else
			{
				// Both monitoring flags are cleared, and ChiudoMonitoraggio is not called, unlike
				// in ChiudoAlnotia.
				_bStrOnMonitoraggio = _bReadOnMonitoraggio = false;
				this.Close();
			}
		}

		#endregion

		#region Event Menus View

		/* EXPLORER EVENTS ***********************************************************/
		// fa collassare la voce aperta
		private void wt_mnuExplorer_GroupCollapsed(object sender, Infragistics.Win.UltraWinExplorerBar.GroupEventArgs e)
		{
			// Clears the selection of the tree that belongs to the collapsed group. Other groups
			// are ignored.
			switch (e.Group.Key)
			{
				case "TREE_RETE":
					this.AlberoStrumenti.SelectedNodes.Clear();
					break;
				case "TREE_UTENTI":
					this.AlberoUtenti.SelectedNodes.Clear();
					break;
			}
		}

		// evento generico che scatta quando cliccano su un menu
		private void wt_mnuExplorer_ItemClick(object sender, Infragistics.Win.UltraWinExplorerBar.ItemEventArgs e)
		{
			// Routes each item key to its handler. Some keys share a handler, and unknown keys do
			// nothing.
			switch (e.Item.Key)
			{
				case "MNU_MON_HACCP":			
					this.HACCP_Storico();
					break;

				case "MNU_MON_ALA":	
				case "MNU_SD_ALA":		
					this.Allarmi_Storico();
					break;

				case "MNU_MON_MON":			
					this.GestioneMonitoraggio();
					break;

				case "MNU_MON_STO":	
				case "MNU_SD_STO":		
					this.GestioneNodo_Storico();
					break;

				case "MNU_MON_CIC":			
					this.GestioneNodo_Cicli();
					break;

				// SEZIONE CONFIGURAZIONE
				case "MNU_CONTNET_CON":			
					this.NascondiMenuStrumenti();
					this.AccediSetup();
					break;
				case "MNU_CONFIG_NET_NEWNODO":		
					this.AccediNodo(string.Empty);
					break;
				case "MNU_CONFIG_NET_MODNODO":		
					this.GestioneNodo_Modifica();
					break;
				case "MNU_CONFIG_NET_NEWSTR":		
					this.AccediStrumento(string.Empty, false);
					break;
				case "MNU_CONFIG_STR_MODSTR":		
				case "MNU_CONFIG_SD_MODSTR":		
					this.GestioneStrumento_Modifica();
					break;
				case "MNU_TPC_CON":			
					this.TPC_Configura();
					break;
				case "MNU_SYNOPTIC_CON":		
					this.Sinottico_Configura();
					break;
				case "MNU_CONFIG_USER_NEW":		
					this.AccediUtente(string.Empty);
					break;
				case "MNU_SD_AUTO":
				case "MNU_SD_MAN":
					// The automatic import runs only for MNU_SD_AUTO; MNU_SD_MAN passes false.
					this.SDCard_Import(e.Item.Key == "MNU_SD_AUTO");
					break;
				case "MNU_CONFIG_NET_CLONENODO":
					this.ClonaNodo();
					break;
			}
		}

        private void NascondiMenuStrumenti()
		{
			this.AlberoStrumenti.SelectedNodes.Clear();
		}

		private void ClonaNodo()
		{
			AlnoTia.Dlg.dlgWiz_ClonaNodo dlgClona = new AlnoTia.Dlg.dlgWiz_ClonaNodo(_conn, configFile.DaiLingua().ToUpper());
			dlgClona.ShowDialog();
		}

		#endregion

		#region Eventi Splitter
		private void wt_splitt_DoubleClick(object sender, System.EventArgs e)
		{
			this.pnlTree.Width = 280;
		}

		private void wt_splitt_SplitterMoving(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			// Keeps the split between 150 and the parent width minus 300. For a parent 1000 wide,
			// that is 150..700. The upper limit is checked first, so with a parent under 450 wide
			// the result can be below 150.
			if (e.SplitX > (wt_splitt.Parent.Width - 300))
				e.SplitX = (wt_splitt.Parent.Width - 300);
			else if (e.SplitX < 150)
				e.SplitX = 150;
		}

		// riselziona sempre il nodo radice in mode da resettare 
		//  il menu
		private void SelezionaRoot()
		{
			// Focus and selection are reset first. The first root is selected only when the tree
			// has nodes.
			this.AlberoStrumenti.Focus();
			this.AlberoStrumenti.SelectedNodes.Clear();
			if (this.AlberoStrumenti.Nodes.Count > 0)
				this.AlberoStrumenti.Nodes[0].Selected = true;
		}
		#endregion

		#region Albero

		/// <summary>
		/// Makes up to four attempts to take the tree lock, and waits before each attempt. MON_*,
		/// POLL_* and manager callers wait up to 180 seconds on their class's event; others sleep
		/// 500 ms. It returns whether the lock was taken.
		/// </summary>
		private bool SemaforoAlberoStrumenti(bool bGestore, string sWho)
		{
			bool b = false;
			bool uscita = false;
			int i = 0;

			while (!b && !uscita)
			{
				if (sWho == "MON_ALARMS" || sWho == "MON_MIS" || sWho == "MON_NOLINK")
				{
					if (_autoEvent_MON == null)
						_autoEvent_MON = new AutoResetEvent(false);

					try
					{
						// Errors from the wait are swallowed, for example when ResettaAttesaAlbero
						// has just closed or nulled the event, and the attempt goes ahead anyway.
						_autoEvent_MON.WaitOne(180000, true);
					}
					catch (System.Exception) {}
				}
				else if (sWho == "POLL_ALARMS" || sWho == "POLL_MIS" || sWho == "POLL" || sWho == "POLL_NOLINK" )
				{
					if (_autoEvent_POLLING == null)
						_autoEvent_POLLING = new AutoResetEvent(false);

					try
					{
						_autoEvent_POLLING.WaitOne(180000, true);
					}
					catch (System.Exception) {}
				}
				else if (bGestore)
				{
					if (_autoEvent_MANAGER == null)
						_autoEvent_MANAGER = new AutoResetEvent(false);

					try
					{
						_autoEvent_MANAGER.WaitOne(180000, true);
					}
					catch (System.Exception) {}
				}
				else
				{
					AutoResetEvent waitEvent = new AutoResetEvent(false);
					TimeSpan time = new TimeSpan(0, 0, 0, 0, 500);
					waitEvent.WaitOne(time, false);	
				}

				// A failed attempt also puts the caller in its class's queue inside
				// LiberaAlberoStrumenti, so a later release can signal it.
				b = (LiberaAlberoStrumenti(false, bGestore, sWho));

				if (!b)
				{
					i++;
					// The loop ends after the fourth failure (i becomes 4). With 180-second waits,
					// that can take about 12 minutes.
					uscita = (i > 3);
				}
			}

			return b;
		}

		// risveglia tutti i processi eventualmente in ascolto del semaforo
		private void ResettaAttesaAlbero(string sWho)
		{
			// Runs under the same lock as LiberaAlberoStrumenti. Monitor locks can be re-entered,
			// so the nested call on the same thread does not block.
			lock (this._AlberoLibero)
			{
			// For CLOSE_MON, POLL and MANAGER, only that class's event and queue are dropped
			// before the release. Because the queue is already empty, the release wakes nobody
			// from that class.
			if (sWho == "CLOSE_MON")
			{
				if (_autoEvent_MON != null)
					_autoEvent_MON.Close();

				_autoEvent_MON = null;
                _waitTreeMonQueue.Clear();
				this.LiberaAlberoStrumenti(true, false, sWho);
				return;
			}
			else if (sWho == "POLL")
			{
				if (_autoEvent_POLLING != null)
					_autoEvent_POLLING.Close();

				_autoEvent_POLLING = null;
                _waitTreePollingQueue.Clear();
				this.LiberaAlberoStrumenti(true, false, sWho);
				return;
			}
			else if (sWho == "MANAGER")
			{
				if (_autoEvent_MANAGER != null)
					_autoEvent_MANAGER.Close();

				_autoEvent_MANAGER = null;
				_waitTreeManagerQueue.Clear();
				// A manager reset releases with "ALL", so it frees the tree whoever holds it.
				this.LiberaAlberoStrumenti(true, true, "ALL");
				return;
			}
			
			// Any other value resets all three classes and frees the tree unconditionally.
			if (this._autoEvent_MANAGER != null)
				this._autoEvent_MANAGER.Close();

			this._autoEvent_MANAGER = null;
			if (this._autoEvent_MON != null)
				this._autoEvent_MON.Close();

			this._autoEvent_MON = null;
			if (this._autoEvent_POLLING != null)
				this._autoEvent_POLLING.Close();

			this._autoEvent_POLLING = null;

			this._waitTreeManagerQueue.Clear();
			this._waitTreeMonQueue.Clear();
			this._waitTreePollingQueue.Clear();
			this.LiberaAlberoStrumenti(true, false, "ALL");
			}
		}

		/// <summary>
		/// bVal false means acquire and bVal true means release. _AlberoLibero[0] true means the
		/// tree is free. An acquire succeeds only when the tree is free and either no sync is
		/// pending, the caller is the manager, or _statoAlbero is none. Otherwise it enqueues the
		/// caller and returns false.
		/// </summary>
		private bool LiberaAlberoStrumenti(bool bVal, bool bGestore, string sWho)
		{
			bool bret = false;

			lock (this._AlberoLibero)
			{
				// se non c'è niente di occupato e non dovrebbe essere liberato
				if ((bVal == false && this._AlberoLibero[0] == true))
				{
					// posso occupare il sinottico
					// se non devo sincronizzare oppure se il gestore è occupato
					// oppure non sto facendo nulla
					if (!this._sincronizzaAlbero || bGestore || this._statoAlbero == StatoAlbero.none)
					{
						// The holder's name is stored so that only a matching release can free the
						// tree.
						this._AlberoLibero[0] = bVal;
						this._AlberoOccupatoDa = sWho;
						bret = true;
						return bret;
					}
				}

				// A release is accepted for "ALL", for the current holder, for CLOSE_MON when a
				// MON_* name holds the tree, or for POLL when a POLL_* name holds it. For example,
				// holder MON_MIS with release POLL returns false and changes nothing.
				if (bVal == true)
				{
					// ok quello che occupa il semaforo sblocca effettivamente altrimenti no
					if (sWho == "ALL" || sWho == this._AlberoOccupatoDa || ((sWho == "CLOSE_MON" && (this._AlberoOccupatoDa == "MON_ALARMS" || this._AlberoOccupatoDa == "MON_MIS" || this._AlberoOccupatoDa == "MON_NOLINK")) || (sWho == "POLL" && (this._AlberoOccupatoDa == "POLL_ALARMS" || this._AlberoOccupatoDa == "POLL_MIS" || this._AlberoOccupatoDa == "POLL" || this._AlberoOccupatoDa == "POLL_NOLINK"))))
					{
						this._AlberoLibero[0] = bVal;
						this._AlberoOccupatoDa = string.Empty;
						bret = true;

						// occhio che adesso se c'è qualcuno in attesa devo svegliarlo
						// oppure se il sinottico è occupato deve restare sotto II lock
						if (sWho == "ALL")
						{
							// "ALL" empties every queue and sets each class's event once per
							// entry. Repeated Sets on an AutoResetEvent leave a single signal, so
							// at most one waiter of each class is released by this.
							while (this._waitTreeManagerQueue.Count > 0)
							{
								string waiter = this._waitTreeManagerQueue[0].ToString();
								this._waitTreeManagerQueue.RemoveAt(0);
								if (this._autoEvent_MANAGER != null)
									this._autoEvent_MANAGER.Set();
							}
							while (this._waitTreeMonQueue.Count > 0)
							{
								string waiter = this._waitTreeMonQueue[0].ToString();
								this._waitTreeMonQueue.RemoveAt(0);
								if (this._autoEvent_MON != null)
									this._autoEvent_MON.Set();
							}
							while (this._waitTreePollingQueue.Count > 0)
							{
								string waiter = this._waitTreePollingQueue[0].ToString();
								this._waitTreePollingQueue.RemoveAt(0);
								if (this._autoEvent_POLLING != null)
									this._autoEvent_POLLING.Set();
							}

							this._waitTreePollingQueue.Clear();
							this._waitTreeMonQueue.Clear();
							this._waitTreeManagerQueue.Clear();
						}
						else
						{
							// Otherwise exactly one waiter is woken, with priority manager, then
							// monitoring, then polling.
							if (this._waitTreeManagerQueue.Count > 0 || this._waitTreePollingQueue.Count > 0 || this._waitTreeMonQueue.Count > 0)
							{
								if (this._waitTreeManagerQueue.Count > 0)
								{
									string waiter = this._waitTreeManagerQueue[0].ToString();
									this._waitTreeManagerQueue.RemoveAt(0);
									if (this._autoEvent_MANAGER != null)
										this._autoEvent_MANAGER.Set();
								}
								else if (this._waitTreeMonQueue.Count > 0)
								{
									string waiter = this._waitTreeMonQueue[0].ToString();
									this._waitTreeMonQueue.RemoveAt(0);
									if (this._autoEvent_MON != null)
										this._autoEvent_MON.Set();
								}
								else
								{
									string waiter = this._waitTreePollingQueue[0].ToString();
									this._waitTreePollingQueue.RemoveAt(0);
									if (this._autoEvent_POLLING != null)
										this._autoEvent_POLLING.Set();
								}								
							}
						}
					}
				}
				else if (bVal == false && bVal == false)
				{
					// c'è qualcosa di occupato ... metto in attesa
					// e rispondo di no alla richiesta
					if (sWho == "MON_ALARMS" || sWho == "MON_MIS" || sWho == "MON_NOLINK")
					{
						if (!this._waitTreeMonQueue.Contains(sWho))
							this._waitTreeMonQueue.Add(sWho);
						// The waiter's event is made here, under the lock, so the release that dequeues it can signal it.
						if (this._autoEvent_MON == null) this._autoEvent_MON = new AutoResetEvent(false);
					}
					else if (sWho == "POLL_ALARMS" || sWho == "POLL_MIS" || sWho == "POLL" || sWho == "POLL_NOLINK" )
					{
						if (!this._waitTreePollingQueue.Contains(sWho))
							this._waitTreePollingQueue.Add(sWho);
						if (this._autoEvent_POLLING == null) this._autoEvent_POLLING = new AutoResetEvent(false);
					}
					else if (bGestore)
					{
						if (!this._waitTreeManagerQueue.Contains(sWho))
							this._waitTreeManagerQueue.Add(sWho);
						if (this._autoEvent_MANAGER == null) this._autoEvent_MANAGER = new AutoResetEvent(false);
					}

					// An acquire that is refused, including one refused while the tree is free but
					// a sync blocks it, always returns false here.
					bret = false;
				}
			}

			return bret;
		}
		#endregion

		#region Strumenti SD

	
		private void SDCard_Import(bool bAuto)
		{
			// AccessoPnl gives the panel's index in pnlWork.Controls, or -1, in which case nothing
			// is shown.
			int id =this.AccessoPnl("SDCARD_IMPORT");
			if (id != -1)
			{
				((AlnoTia.pnl.pnlSDCard_Import)this.pnlWork.Controls[id]).OnlyDatalogger = this._bOnlyDatalogger;
				((AlnoTia.pnl.pnlSDCard_Import)this.pnlWork.Controls[id]).Auto = bAuto;
				((AlnoTia.pnl.pnlSDCard_Import)this.pnlWork.Controls[id]).Connessione = this._conn;
				((AlnoTia.pnl.pnlSDCard_Import)this.pnlWork.Controls[id]).SettaPanel(bAuto, _conn, resourceMan.Culture.Name.ToUpper(), 1);

				// Only controls with a lower index are hidden. Controls after the import panel
				// keep their visibility.
				for (int i = 0; i < id; i++)
				{
					this.pnlWork.Controls[i].Visible = false;
				}
				this.pnlWork.Controls[id].Visible = true;
			}
		}

		private void AggiornaElenco_SDCard(string sTipo)
		{
			// chiamo il datatable per avere l'elenco dei dispositivi disponibili
			dtSDCardImport dt = new dtSDCardImport(this._conn);
			dt.Load();
			DataTable dtb = dt.Dispositivi;
			// The key on IDDISPOSITIVO is needed for Rows.Find in the removal pass below.
			if (dtb.Columns.Count > 0)
			{
				DataColumn[] colKeys = new DataColumn[1];
				colKeys[0] = dtb.Columns["IDDISPOSITIVO"];
				dtb.PrimaryKey = colKeys;
			}

			// verifico se esiste il nodo dell'SD card
			UltraTreeNode node = null;
            // The SD-card branch is looked for only as the single root, or as the second of
            // exactly two roots. In any other layout, no nodes change.
            if (this.AlberoStrumenti.Nodes.Count == 1 && AlberoStrumenti.Nodes[0].Tag.ToString() == _SDCARD)
                node = AlberoStrumenti.Nodes[0];
            else if (this.AlberoStrumenti.Nodes.Count == 2 && AlberoStrumenti.Nodes[1].Tag.ToString() == _SDCARD)
                node = AlberoStrumenti.Nodes[1];
			
			if (node != null)
			{
				UltraTreeNode nd;
				foreach (DataRow r in dtb.Rows)
				{
					nd = this.AlberoStrumenti.GetNodeByKey(r["IDDISPOSITIVO"].ToString());
					if (nd != null)
					{
						// An existing node is renamed only if its tag marks it as an SD
						// instrument. A node with the same key but another tag is neither renamed
						// nor duplicated.
						if (nd.Tag.ToString() == _SDCARD_STR)
						{
							nd.Text = "(" + r["SERIAL_NR"].ToString() + ") " + r["DESCRI"].ToString();
						}
					}
					else if (nd == null)
					{
						string sDescri = "(" + r["SERIAL_NR"].ToString() + ") " + r["DESCRI"].ToString();

						object idstrum;
						// In datalogger-only mode the ids stay strings; otherwise they become
						// Guids. The node's DataKey and the _strumentiSD key use the same object.
						if (this._bOnlyDatalogger == true)
							idstrum = r["IDDISPOSITIVO"].ToString();
						else
							idstrum = new Guid(r["IDDISPOSITIVO"].ToString());

						// lo aggiungo
						UltraTreeNode newNode = node.Nodes.Add(idstrum.ToString(), sDescri);
						newNode.DataKey = idstrum;
						newNode.Tag = _SDCARD_STR;
						newNode.Override.NodeAppearance.Image = ICONA_SDCARD_CONN;
						newNode.Override.NodeAppearance.Cursor = Cursors.Hand;

						SDCard_Strumento dter = new SDCard_Strumento();
						dter.Serie = r["SERIAL_NR"].ToString();
						dter.Nome = r["DESCRI"].ToString();
						if (this._bOnlyDatalogger == true)
							dter.idModulo = r["IDMODULO"].ToString();
						else
							dter.idModulo = new Guid(r["IDMODULO"].ToString());

						this._strumentiSD.Add(idstrum, dter);
					}
				}

				// Goes backwards so that removing a child does not shift the children still to be
				// checked. A child whose DataKey text has no matching row is removed from the tree
				// and from _strumentiSD.
				for (int i=node.Nodes.Count-1; i >= 0; i--)
				{
					object[] keys = new object[1];
					keys[0] = node.Nodes[i].DataKey.ToString();
					DataRow r = dtb.Rows.Find(keys);

					if (r == null)
					{
						// lo cancello
						if (_strumentiSD.Contains(node.Nodes[i].DataKey))
							_strumentiSD.Remove(node.Nodes[i].DataKey);

						node.Nodes[i].Remove();
					}
				}
			}
            // AggiornaSDTPC runs even when no SD branch was found.
            this.AggiornaSDTPC();
		}
        #endregion

        #region Gestione Allarme sonoro

        private void picAllarmeSonoro_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Without alarm_Alnotia.wav in the current directory the click does nothing, not
                // even a toggle. The Tag records the state, and image index 1 means on.
                if (File.Exists((System.Environment.CurrentDirectory + "\\alarm_Alnotia.wav")))
                {
                    if (picAllarmeSonoro.Tag.ToString() == "OFF")
                    {
                        this.picAllarmeSonoro.Tag = "ON";
                        this.picAllarmeSonoro.Image = imgLstAlarm.Images[1];

                        // A single player is created on first use and reused. Load reads the file
                        // synchronously, and PlayLooping repeats the sound until Stop in the OFF
                        // branch.
                        if (this._SoundPlayer == null)
                            this._SoundPlayer = new System.Media.SoundPlayer();

                        this._SoundPlayer.SoundLocation = System.Environment.CurrentDirectory + "\\alarm_Alnotia.wav";
                        this._SoundPlayer.Load();
                        this._SoundPlayer.PlayLooping();
                    }
                    else if (picAllarmeSonoro.Tag.ToString() == "ON")
                    {
                        this.picAllarmeSonoro.Tag = "OFF";
                        this.picAllarmeSonoro.Image = imgLstAlarm.Images[0];

                        if (this._SoundPlayer != null)
                            this._SoundPlayer.Stop();
                    }
                }
            }
            catch (System.Exception er)
            {
                // Errors are both queued in _msgToUser and shown with details. The Tag and the
                // image may already have changed before the exception.
                this._msgToUser.Add(resourceMan.getString("GenericError", "Errore generico: ") + " - AUDIO - " + er.Message);
                STR_OnShowMessage("picAllarmeSonoro_Click: " + er.Message + " - " + er.Source.ToString()
                                         + " - " + er.StackTrace + " " + er.InnerException, false);
            }
        }
        #endregion
    }
}
