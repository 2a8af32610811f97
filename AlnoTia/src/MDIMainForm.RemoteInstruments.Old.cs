/*
 * Keeps the main form's instrument tree and its in-memory instrument tables in step with the
 * remote devices stored in the database, and tracks alarm counts on tree nodes.
 * AggiornaStrumentiRemoti reads the remote devices of the current node, updates the ones already
 * in the tree and builds node, port and instrument branches plus Strumento entries for new ones,
 * registering them in _strumenti and _strumentiRemoti. SpegniStrumenti uses a polling DataView to
 * drop remote instruments that no longer appear and pass cycle state to the panels. It then
 * switches off instruments whose rows show monitoring off or state '0', and calls
 * AggiornaStrumentiRemoti again. The alarm helpers keep per-key counters in hashtables and swap
 * node images between the alarm image 2 and idle images. The closing handler keeps the form open
 * while monitoring is on, and otherwise aborts the background threads before letting it close.
 */
namespace AlnoTia
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.Data;
	using System.Windows.Forms;
	using System.Management;
	using System.ComponentModel;
	using DBLibrary.Dati;
	using Infragistics.Win.UltraWinTree;
	using BLLibrary;
	using DBLibrary.Connessione;

	public partial class MDIMainForm : System.Windows.Forms.Form
	{
		#region Funzione non valida
		/// <summary>
		/// Raising an alarm adds one to the global counter and clearing one subtracts one, never
		/// going below zero. With at least one alarm, a raise sets root image 2 and state Allarme
		/// unless the image is already 2. When the count reaches zero, the root gets image 8 and
		/// state Abilitato. Example: counter 1, bAll false gives 0, so image 8. A clear that leaves
		/// the count at 1 or more changes nothing.
		/// </summary>
		private void AggiornaAllarmiSistema(bool bAll)
		{
			if (bAll)
				_allarmiTotali++;
			else
				if (_allarmiTotali > 0)
				_allarmiTotali--;


			if (_allarmiTotali >= 1)
			{
				// The image check stops ResettaStato from running again for every further alarm
				// once the root already shows the alarm image.
				if (bAll
					&& (int)(AlberoStrumenti.Nodes[0].Override.NodeAppearance.Image) != 2)
				{
					AlberoStrumenti.Nodes[0].Override.NodeAppearance.Image = 2;
					ResettaStato(AlnoTia.Dati.COSTANTI.StatoMonitoraggio.Allarme);
				}//if (bAll && AlberoStrumenti.Nodes[0].Override.NodeAppearance.Image.ToString()!=IndexAllarme.ToString())
			}//if (_allarmiTotali>=1)
			else if (_allarmiTotali == 0)
			{
				AlberoStrumenti.Nodes[0].Override.NodeAppearance.Image = 8;
				ResettaStato(AlnoTia.Dati.COSTANTI.StatoMonitoraggio.Abilitato);
			}//else if (_allarmiTotali==0)

		}//AggiornaAllarmi

		/// <summary>
		/// Keeps an alarm counter per tree node key in allarm. A first alarm stores 1 and sets
		/// image 2. A clear for a key with no entry does nothing. Otherwise the counter is updated
		/// and stored back, and the image follows it: 2 while alarms remain, and an idle image
		/// chosen by the node's Tag at zero. bInMonitoraggio only matters for node and port tags.
		/// </summary>
		private void AggiornaAllarmi(Hashtable allarm, UltraTreeNode oggetto,
			bool bAlarm, bool bInMonitoraggio)
		{
			object appo = allarm[oggetto.Key];
			if (appo == null)
			{
				if (bAlarm)
				{
					allarm.Add(oggetto.Key, 1);
					oggetto.Override.NodeAppearance.Image = 2;
				}//if (alarm)
			}//if (allarm[oggetto.key]==null)
			else
			{
				// The entry is removed and added again to rewrite its value. Clearing floors the
				// count at zero: 3 becomes 2, and 1 or 0 becomes 0. A zero entry stays in the
				// table instead of being removed.
				int num = (int)allarm[oggetto.Key];
				allarm.Remove(oggetto.Key);
				if (bAlarm)
					num++;
				else
					num = (num > 1) ? num - 1 : 0;
				allarm.Add(oggetto.Key, num);

				if (num >= 1)
				{
					if (bAlarm && (int)(oggetto.Override.NodeAppearance.Image) != 2)
					{
						oggetto.Override.NodeAppearance.Image = 2;
					}//if (bStrAlarm && Tip.ImageIndex.ToString()!=IndexAllarme.ToString())
				}//if (allarmiStr>=1)
				else if (num == 0)
				{
					// At zero the idle image depends on the node kind: a node gets 6 and a port
					// gets 7 when monitoring, otherwise -1; root and TNET nodes get 8; modbus
					// nodes get ICONA_MODBUS. Any other tag keeps its current image.
					switch (oggetto.Tag.ToString())
					{
						case _NODO: oggetto.Override.NodeAppearance.Image = bInMonitoraggio ? 6 : -1;
							break;
						case _PORTA: oggetto.Override.NodeAppearance.Image = bInMonitoraggio ? 7 : -1;
							break;
						case _ROOT: oggetto.Override.NodeAppearance.Image = 8;
							break;
						case _TNET: oggetto.Override.NodeAppearance.Image = 8;
							break;
						case _MODBUS: oggetto.Override.NodeAppearance.Image = ICONA_MODBUS;
							break;
					}//switch

				}//else if (allarmi==0)
			}//else if (allarm[oggetto.key]!=null)
		}//AggiornaAllarmi

		/// <summary>
		/// Takes the alarm's tree node out of the tree before dropping the entry, so no tree node
		/// is left without a table entry. An unknown alarm type does nothing.
		/// </summary>
		private void EliminaAllarmi(Hashtable allarmi, string sTipoAllarme)
		{
			if (allarmi[sTipoAllarme] != null)
			{
				((Allarme)allarmi[sTipoAllarme]).treeNode.Remove();
				allarmi.Remove(sTipoAllarme);
			}//if (allarmi[sTipoAllarme]!=null)
		}//EliminaAllarmi

		#endregion Funzione non valida

		#region Funzioni e properties di parte pubblica
		/// <summary>
		/// Static node id, used by AggiornaStrumentiRemoti to select which remote devices to load.
		/// </summary>
		public static Guid IDNodo
		{
			get { return _idNodo; }
		}

		/// <summary>
		/// Cancel is set to true first and cleared only at the end of the else branch. So the form
		/// stays open if local or remote monitoring is active, and also if anything in the try
		/// block throws. In that case the error is shown and also sent to STR_OnShowMessage with
		/// its source, stack trace and inner exception.
		/// </summary>
		private void MDIMainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				e.Cancel = true;
				if (_bStrOnMonitoraggio || _bReadOnMonitoraggio)
					MessageBox.Show(resourceMan.getString("INMonitoraggio", "ATTENZIONE: prima di chiudere l'applicazione occorre disabilitare il monitoraggio locale e remoto!"));
				else
				{
					// Each thread is aborted only if it exists and is alive. Its reference is set
					// to null whether or not the short join saw it end.
					if (_BackupThread != null && _BackupThread.IsAlive)
					{
						_BackupThread.Abort();
						_BackupThread.Join(2);//attendo la fine del Thread per un massimo di 2 millisecondi
						_BackupThread = null;
					}//if (_BackupThread != null && _BackupThread.IsAlive)

					if (_thRefreshAlbero != null && _thRefreshAlbero.IsAlive)
					{
						_thRefreshAlbero.Abort();
						_thRefreshAlbero.Join(2);
						_thRefreshAlbero = null;
					}//if (_thRefreshAlbero != null && _thRefreshAlbero.IsAlive)

					// Reached only after both thread checks have finished without throwing.
					e.Cancel = false;

				}//else
			}//try
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				STR_OnShowMessage("MDIMainForm_Closing: "
					+ ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace
					+ " " + ex.InnerException, false);
			}//catch


		}//MDIMainForm_Closing

		/// <summary>
		/// These static properties read straight through to the static _porte and _indirizzi
		/// holders, so those must be assigned before any caller uses them.
		/// </summary>
		public static DataTable PorteSeriali
		{
			get { return _porte.Porte; }

		}//PorteSeriali;

		public static DataTable Indirizzi
		{
			get { return _indirizzi.Indirizzi; }

		}//Indirizzi

		public static DataTable IndirizziModbus
		{
			get { return _indirizzi.IndirizziModbus; }

		}//

		public static DataTable IndirizziOver
		{
			get { return _indirizzi.IndirizziOver; }

		}//

		public static DataTable IndirizziAllarme
		{
			get { return _indirizzi.IndirizziAllarme; }

		}//

		/// <summary>
		/// Reflects only the local flag _bStrOnMonitoraggio. The remote flag _bReadOnMonitoraggio,
		/// which the closing handler also checks, is not included.
		/// </summary>
		public static bool InMonitoraggio
		{
			get { return _bStrOnMonitoraggio; }
		}

		public static BLLibrary.Strumenti GestoreStrumenti
		{
			get { return _str; }
		}//GestoreStrumenti
		#endregion Funzioni e properties di parte pubblica

	
		//testa chiave
		public void TryKey()
		{
			// The net effect is that Exist ends up equal to the DeepPolling result. On failure it
			// is cleared only if it was set, and on success it is set.
			if (!_Key.DeepPolling())
			{
				if (_Key.Exist) // ho perso la chiave nel frattempo!
				{
					_Key.Exist = false;
				}//if (_Key.Exist)
			}
			else
				_Key.Exist = true;
		}//TryKey
		

		

		/// <summary>
		/// Loads the remote devices for _idNodo in the configured language. For each row it either
		/// refreshes the matching instrument node or creates the missing branch and Strumento. A
		/// row whose key matches a tree node that is not tagged _STRUMENTO is skipped. AggiornaTPC
		/// runs once at the end, and only if something was created.
		/// </summary>
		private void AggiornaStrumentiRemoti()
		{
			dtDispositivo d = new dtDispositivo(_sConn);
			d.Lingua = configFile.DaiLingua();
			DataTable DT = d.ElencoRemoti(_idNodo, true);

			// A result with no columns gets no primary key, and the loop then has no rows to
			// process.
			if (DT.Columns.Count > 0)
			{
				DataColumn[] keys = new DataColumn[1];
				keys[0] = DT.Columns["IDDISPOSITIVO"];
				DT.PrimaryKey = keys;
			}//if (DT.Columns.Count > 0)

			string appo = string.Empty;
			bool newStrum = false;
			// The node table is loaded lazily on the first new instrument that goes under an
			// existing tree node. It is then reused for the rest of the call through the Key
			// array.
			DataTable dtNodi = null;
			Object[] Key = new Object[1];
			DataRow row = null;

			UltraTreeNode stru;
			foreach (DataRow riga in DT.Rows)
			{
				stru = AlberoStrumenti.GetNodeByKey(riga["IDDISPOSITIVO"].ToString());

				//se lo strumento non esiste lo aggiungo
				if (stru != null && ((UltraTreeNode)(stru)).Tag.ToString() == _STRUMENTO)
				{

					// The label pads a one-digit address with a leading zero: address 5 and
					// description Boiler give "(05) Boiler", and 12 gives "(12) Boiler". Longer
					// addresses are left as they are.
					appo = "(" + (riga["INDIRIZZO_NR"].ToString().Length == 1 ? "0" : "") + riga["INDIRIZZO_NR"].ToString() + ") ";
					appo += riga["DESCRI"].ToString();

					// The text is rewritten only when it does not start with the label. Text that
					// begins with the current label keeps anything appended after it.
					if (stru.Text.IndexOf(appo, 0) != 0)
					{
						stru.Text = "(" + (riga["INDIRIZZO_NR"].ToString().Length == 1 ? "0" : "") + riga["INDIRIZZO_NR"].ToString() + ") ";
						stru.Text += riga["DESCRI"].ToString();
					}

					if (_strumenti[riga["IDDISPOSITIVO"]] != null)
					{
						Strumento s = ((Strumento)_strumenti[riga["IDDISPOSITIVO"]]);

						//metto gli eventuali nuovi indirizzi
						if (s.Indirizzo != (int)riga["INDIRIZZO_NR"])
							s.Indirizzo = (int)riga["INDIRIZZO_NR"];

						// Descri stores the full label with its address prefix, while the panels
						// receive only the plain DESCRI column.
						if (s.Descri != appo)
						{
							s.Descri = appo;
							if (_sincronizzaAlbero)
							{
								if (_pnlTPC != null)
									_pnlTPC.ResettaDescri(s.idDispositivo, riga["DESCRI"].ToString(), s.IsStrumentoIO);
								if (_bSinottico_abilitato && _pnlSinottico != null)
									_pnlSinottico.ResettaDescri(s.idDispositivo, riga["DESCRI"].ToString(), s.IsStrumentoIO);
							}//if (_sincronizzaAlbero)					
						}

						#region ABILITATO?
						// Enable changes are applied only while remote reading monitoring is on.
						// Disabling clears alarms, child nodes and measures and sets icon 5.
						// Enabling sets icon 0 and marks the panels Abilitato, but only when no
						// alarms are pending.
						if (_bReadOnMonitoraggio)
						{
							if (riga["ABILITATO"].ToString().CompareTo("S") != 0 && s.ISAbilitato)
							{
								if (s.Allarmi.Count > 0)
									s.Allarmi.Clear();
								s.treeNode.Nodes.Clear();
								s.Misure.Clear();
								s.ISAbilitato = false;
								this.RefreshIconeAlbero(s.treeNode, 5, false, false, false, true);
							}
							else if (riga["ABILITATO"].ToString().CompareTo("S") == 0 && s.ISAbilitato != true)
							{
								s.ISAbilitato = true;

								if (s.Allarmi.Count == 0)
								{
									this.RefreshIconeAlbero(s.treeNode, 0, false, false, false, true);

									if (_pnlTPC != null)
										_pnlTPC.Stato(s.idDispositivo.ToString(), AlnoTia.Dati.COSTANTI.StatoStrumento.Abilitato);
									if (_bSinottico_abilitato && _pnlSinottico != null)
										_pnlSinottico.Stato(s.idDispositivo.ToString(), AlnoTia.Dati.COSTANTI.StatoStrumento.Abilitato);
								}//if (s.Allarmi.Count==0)
							}
						}
						#endregion ABILITATO?

						_strumenti[riga["IDDISPOSITIVO"]] = s;
					}//if (_strumenti[riga["IDDISPOSITIVO"]]!=null)

				}//if (stru!=null && ((UltraTreeNode)(stru)).Tag.ToString() == _STRUMENTO)
				else if (stru == null)
				{
					UltraTreeNode porta, NodoStrum;

					// For a missing instrument, the parent is looked up by IDNODO. An existing
					// node tagged _NODO gets the instrument under a matching or new port.
					// Otherwise a whole new node branch is built under the root.
					UltraTreeNode nodo = AlberoStrumenti.GetNodeByKey(riga["IDNODO"].ToString());

					if (nodo != null && ((UltraTreeNode)(nodo)).Tag.ToString() == _NODO)
					{
						#region Inserimento strumento remoto
						//devo aggiungere nodo albero locale
						if (dtNodi == null)
						{
							dtNodi = _db.DaiNodi();
							DataColumn[] key = new DataColumn[1];
							key[0] = dtNodi.Columns["IDNODO"];
							dtNodi.PrimaryKey = key;
						}//if (dtNodi==null)

						Key[0] = (Guid)riga["IDNODO"];
						row = dtNodi.Rows.Find(Key);

						porta = null;
						bool portaFound = false;
						// The first child tagged _PORTA whose text equals the row's PORTA value is
						// reused.
						for (int i = 0; (!portaFound && i < nodo.Nodes.Count); i++)
						{
							if (((UltraTreeNode)(nodo.Nodes[i])).Tag.ToString() == _PORTA &&
								nodo.Nodes[i].Text == riga[_PORTA].ToString())
							{
								portaFound = true;
								porta = nodo.Nodes[i];
							}//if (nodo.Nodes[i].Text==riga[_PORTA].ToString())
						}//for (int i=0;(!portaFound && i<nodo.Nodes.Count);i++)

						if (!portaFound)
						{
							string sDescri = riga[_PORTA].ToString();
							// New port keys follow the form "<IDNODO>_<port>", the same scheme the
							// other branch uses.
							string sKey = riga["IDNODO"].ToString() + "_" + sDescri;
							porta = nodo.Nodes.Add(sKey, sDescri);
							((UltraTreeNode)(porta)).Tag = _PORTA;
							porta.Override.NodeAppearance.Image = -1;
						}//if (!portaFound)

						appo = "(" + (riga["INDIRIZZO_NR"].ToString().Length == 1 ? "0" : "") + riga["INDIRIZZO_NR"].ToString() + ") ";
						appo += riga["DESCRI"].ToString();

						Guid IdD = (Guid)riga["IDDISPOSITIVO"];
						Guid IdModulo = (Guid)riga["IDMODULO"];

						// The instrument node key is the device id string. GetNodeByKey at the top
						// of the loop finds it on the next call, so each device is built only
						// once.
						NodoStrum = porta.Nodes.Add(IdD.ToString(), appo);
						NodoStrum.DataKey = IdD;
						((Infragistics.Shared.SubObjectBase)NodoStrum).Tag = _STRUMENTO;
						NodoStrum.Override.NodeAppearance.Image = -1;
						NodoStrum.Override.NodeAppearance.Cursor = Cursors.Hand;

						Strumento S = new Strumento();
						S.treeNode = NodoStrum;
						S.Descri = appo;
						S.idDispositivo = IdD;
						S.idModulo = IdModulo;
						S.Indirizzo = (int)riga["INDIRIZZO_NR"];
						S.IsStrumentoIO = riga["IS_IO"].ToString() == "S";
						S.ISAbilitato = riga["ABILITATO"].ToString() == "S";

						S.Misure = new Hashtable();
						S.Parametri = new Hashtable();
						S.Allarmi = new Hashtable();
						S.Stati_in = new Hashtable();
						S.Stati_out = new Hashtable();
						S.CicloBloccabile = false;
						S.CicloBloccato = false;
						S.Nodo = nodo.Text;
						S.Locale = false;

						// The refresh interval comes from the node's T_RINFRESCO column. It falls
						// back to 60 when the node row is not found.
						if (row!=null)
							S.IntervalRefresh = Convert.ToInt32(row["T_RINFRESCO"]);
						else
							S.IntervalRefresh = 60;	// se non lo trova assegno 60 seconde
						S.Porta = porta.Text;
						S.Dettagli = new DataTable(); this.CreaTabellaDettaglio(S.Dettagli);
						S.InErrPC = false;
						S.LastPolling = DateTime.MinValue;

						S.REMOTE_ISNOLINK = false;
						S.REMOTE_ALARM_SendMail = S.REMOTE_NOLINK_SendMail = false;
						// The no-link alarm time starts at a fixed past date, and the countdown
						// starts at zero.
						S.REMOTE_NOLINK_TimeAlarm = new DateTime(1990, 1, 1);
						S.REMOTE_NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0);
						S.WithCMDForDate = false;

						//gestione strumenti modbus
						if ((System.DBNull.Value.Equals(riga["MODBUS_ABILITATO"]))
							|| (riga["MODBUS_ABILITATO"].ToString() == "N"))
							S.HideCycle = !DBLibrary.Dati.dtModuli.AllowCycle(_sConn, S.idModulo);
						else
							S.HideCycle = true;
						//fine modifica

						_strumenti.Add(S.idDispositivo, S);
						// _strumentiRemoti maps each id to itself and is the table SpegniStrumenti
						// walks. Hashtable.Add throws if the id is already a key in either table.
						_strumentiRemoti.Add(S.idDispositivo, S.idDispositivo);
						newStrum = true;
						#endregion Inserimento strumento
					}//if (nodo != null && ((UltraTreeNode)(nodo)).Tag.ToString() == _NODO)
					else
					{
						//creo il nuovo nodo
						dtNodo n = new dtNodo(_conn);
						// The node name is read with _conn, not the _sConn used above. "new Node"
						// is used when no row is returned. The node, its port and its instrument
						// are then built with initial images 0, 0 and -1.
						DataTable dati = n.CaricaNodo(new Guid(riga["IDNODO"].ToString()));

						string strNome = "new Node";
						if (dati.Rows.Count > 0)
							strNome = dati.Rows[0]["NOME"].ToString();

						string sKey = riga["IDNODO"].ToString();
						Guid IdH = (Guid)riga["IDNODO"];

						// New nodes always go directly under the first root node. This is the
						// three-level depth that SpegniStrumenti relies on when it walks up
						// through Parent.
						nodo = AlberoStrumenti.Nodes[0].Nodes.Add(sKey, strNome);
						nodo.DataKey = IdH;
						nodo.Override.NodeAppearance.Image = 0;
						((Infragistics.Shared.SubObjectBase)nodo).Tag = _NODO;

						porta = null;
						string sDescri = riga[_PORTA].ToString();
						string sKey1 = riga["IDNODO"].ToString() + "_" + sDescri;

						porta = nodo.Nodes.Add(sKey1, sDescri);
						((UltraTreeNode)(porta)).Tag = _PORTA;
						porta.Override.NodeAppearance.Image = 0;

						appo = "(" + (riga["INDIRIZZO_NR"].ToString().Length == 1 ? "0" : "") + riga["INDIRIZZO_NR"].ToString() + ") ";
						appo += riga["DESCRI"].ToString();

						Guid IdD1 = (Guid)riga["IDDISPOSITIVO"];
						Guid IdModulo1 = (Guid)riga["IDMODULO"];

						NodoStrum = porta.Nodes.Add(IdD1.ToString(), appo);
						NodoStrum.DataKey = IdD1;
						((Infragistics.Shared.SubObjectBase)NodoStrum).Tag = _STRUMENTO;
						NodoStrum.Override.NodeAppearance.Image = -1;
						NodoStrum.Override.NodeAppearance.Cursor = Cursors.Hand;

						Strumento S = new Strumento();
						S.treeNode = NodoStrum;
						S.Descri = appo;
						S.idDispositivo = IdD1;
						S.idModulo = IdModulo1;
						S.Indirizzo = (int)riga["INDIRIZZO_NR"];
						S.IsStrumentoIO = riga["IS_IO"].ToString() == "S";
						S.ISAbilitato = riga["ABILITATO"].ToString() == "S";

						S.Misure = new Hashtable();
						S.Parametri = new Hashtable();
						S.Allarmi = new Hashtable();
						S.Stati_in = new Hashtable();
						S.Stati_out = new Hashtable();
						S.Nodo = nodo.Text;
						S.Porta = porta.Text;
						S.Locale = false;
						S.CicloBloccabile = false;
						S.CicloBloccato = false;
						S.Dettagli = new DataTable(); this.CreaTabellaDettaglio(S.Dettagli);
						S.InErrPC = false;
						S.LastPolling = DateTime.MinValue;

						S.REMOTE_ISNOLINK = false;
						S.REMOTE_ALARM_SendMail = S.REMOTE_NOLINK_SendMail = false;
						S.REMOTE_NOLINK_TimeAlarm = new DateTime(1990, 1, 1);
						S.REMOTE_NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0);
						S.WithCMDForDate = false;

						//gestione strumenti modbus
						if ((System.DBNull.Value.Equals(riga["MODBUS_ABILITATO"]))
							|| (riga["MODBUS_ABILITATO"].ToString() == "N"))
							S.HideCycle = !DBLibrary.Dati.dtModuli.AllowCycle(_sConn, S.idModulo);
						else
							S.HideCycle = true;
						//fine modifica

						_strumenti.Add(S.idDispositivo, S);
						_strumentiRemoti.Add(S.idDispositivo, S.idDispositivo);
						newStrum = true;
					}//else

				}//else if (stru==null)

			}//foreach (DataRow riga in DT.Rows)

			// Panels are rebuilt once per call rather than once per new instrument.
			if (newStrum)
				AggiornaTPC();
		}

		#region Spegni strumenti se sono sul dataview di polling in errore PC
		/// <summary>
		/// dvPoll holds the polling rows. Its RowFilter is changed twice here and cleared at the
		/// end, so callers must not rely on their own filter surviving the call.
		/// </summary>
		private void SpegniStrumenti(DataView dvPoll)
		{
			//VERSIONE 2.1.17 - verifico se ci sono strumenti non più disponibili
			//(se per esempio un nodo remoto è stato configurato al contrario).
			//se non sono sul dataview di polling lì spengo e li elimino dalla collection.

			//creo elenco strumenti da eliminare
			ArrayList StrumDaEliminare = new ArrayList();

			// Ids to drop from _strumentiRemoti are collected and removed after the loop, because
			// changing a Hashtable while enumerating it invalidates the enumerator. Removing from
			// _strumenti inside the loop is fine, since that is a different table.
			IDictionaryEnumerator iEnum = _strumentiRemoti.GetEnumerator();
			while (iEnum.MoveNext())
			{
				// A device with no polling row that is still in _strumenti loses its tree node and
				// entry. Otherwise the first matching row's AVVIATO sets the panel cycle: "S"
				// means running, and any other value or null means stopped.
				dvPoll.RowFilter = "IDDISPOSITIVO = '" + iEnum.Value + "'";

				//se lo strumento non è presente tra quelli pollati devo disattivarlo
				if ((dvPoll.Count == 0) && _strumenti.Contains(iEnum.Value))
				{
					//using ultratree.remove method.
					((Strumento)_strumenti[iEnum.Value]).treeNode.Remove();

					//tolgo dalla collection
					_strumenti.Remove(iEnum.Value);

					//inserisco in elenco Da Eliminare
					StrumDaEliminare.Add(iEnum.Value);

				}//if (dvPoll.Count == 0)
				else
				{

					if (_pnlTPC != null)
					{
						if (dvPoll[0]["AVVIATO"] != System.DBNull.Value)
							_pnlTPC.Ciclo(iEnum.Value.ToString(), dvPoll[0]["AVVIATO"].ToString() == "S");
						else
							_pnlTPC.Ciclo(iEnum.Value.ToString(), false);
					}//if (_pnlTPC!=null)

					if (_bSinottico_abilitato && _pnlSinottico != null)
					{
						if (dvPoll[0]["AVVIATO"] != System.DBNull.Value)
							_pnlSinottico.Ciclo(iEnum.Value.ToString(), dvPoll[0]["AVVIATO"].ToString() == "S");
						else
							_pnlSinottico.Ciclo(iEnum.Value.ToString(), false);
					}//if (_bSinottico_abilitato && _pnlSinottico!=null)

				}//else if (dvPoll.Count > 0)

			}//while (iEnum.MoveNext())


			//elimino da _strumentiRemoti e ripopolo tpc
			for (int i = 0; i < StrumDaEliminare.Count; i++)
				_strumentiRemoti.Remove(StrumDaEliminare[i]);

			if (StrumDaEliminare.Count > 0)
				AggiornaTPC();
			//online tab

			Hashtable htMailErrPC = new Hashtable();
			// The node log is read once and then queried per row by IDNODO.
			DataTable dtStato = dtNodoLog.GetLog(_conn);

			// The second pass covers every polling row with MONITORAGGIO 'N' or STATO '0'. Each
			// matching instrument that is still known is switched off.
			dvPoll.RowFilter = "MONITORAGGIO = 'N' OR STATO = '0'";

			//decido di disabilitare su qualsivoglia errore di pc
			foreach (DataRowView riga in dvPoll)
			{
				//aggiorno colore maniglia albero

				Guid idDisp = new Guid(riga["IDDISPOSITIVO"].ToString());
				if (_strumenti.Contains(idDisp))
				{
					DataRow[] eStato = dtStato.Select("IDNODO='" + riga["IDNODO"].ToString() + "'");
					Strumento S = (Strumento)_strumenti[idDisp];

					/*
					 * versione 2.5.10
					 * 
					 * gestione del nuovo indicatore di allarme e di warning verso nodo remoto
					 * 
					 * se l'opzione lowner/not work viene spuntata allora colorerà il nodo remoto
					 * secondo lo stato RemoteError
					 * 
					 * se invece tale opzione è disattivata avremo sempre il normale stato di monitoraggio indifferentemente
					 * dalla situazione del pc
					 * 
					 */
					bool bEnableOrNot = true;
					// The default is image 5 with the node enabled. If the node log's first row
					// for the node has STATO "N", the image becomes -1 and it is disabled. The
					// port, node and third ancestor are then greyed, each step only when the level
					// below changed. Mail goes out once per third ancestor per call, and never on
					// the first read.
					int imageToShow = 5;

					if (eStato.GetLength(0) > 0 && eStato[0]["STATO"].ToString() == "N")
					{
						imageToShow = -1;
						bEnableOrNot = false;

						if ((int)S.treeNode.Parent.Override.NodeAppearance.Image != -1)
							S.treeNode.Parent.Override.NodeAppearance.Image = -1;

						if ((int)S.treeNode.Parent.Parent.Override.NodeAppearance.Image != -1)
						{
							S.treeNode.Parent.Parent.Override.NodeAppearance.Image = -1;
							if (S.treeNode.Parent.Parent.Parent.Override.NodeAppearance.Image.ToString() != "-1")
							{
								S.treeNode.Parent.Parent.Parent.Override.NodeAppearance.Image = -1;
								if (!htMailErrPC.ContainsKey(S.treeNode.Parent.Parent.Parent.DataKey) && !this._firstTimeRead)
								{
									this.Monitoraggio_mail(new Guid(S.treeNode.Parent.Parent.Parent.DataKey.ToString()), false);
									htMailErrPC.Add(S.treeNode.Parent.Parent.Parent.DataKey, 1);
								}//if (!htMailErrPC.ContainsKey(S.treeNode.Parent.Parent.Parent.DataKey))

							}//if (S.treeNode.Parent.Parent.Parent.Override.NodeAppearance.Image.ToString()!="-1")
						}//if (S.treeNode.Parent.Parent.Override.NodeAppearance.Image.ToString()!="-1")
					}//if (eStato.GetLength(0)>0 && eStato[0]["STATO"].ToString()=="N")
					else
					{
						// When the PC is reachable, greyed ancestors are restored: the port to 7,
						// the node to 6, and the third ancestor to 6 only when the node was itself
						// greyed.
						if (S.treeNode.Parent.Override.NodeAppearance.Image.ToString() == "-1")
							S.treeNode.Parent.Override.NodeAppearance.Image = 7;

						if (S.treeNode.Parent.Parent.Override.NodeAppearance.Image.ToString() == "-1")
						{
							S.treeNode.Parent.Parent.Override.NodeAppearance.Image = 6;
							if (S.treeNode.Parent.Parent.Parent.Override.NodeAppearance.Image.ToString() == "-1")
								S.treeNode.Parent.Parent.Parent.Override.NodeAppearance.Image = 6;
						}//if (S.treeNode.Parent.Parent.Override.NodeAppearance.Image.ToString()=="-1")

					}//else if (eStato.GetLength(0)==0 || eStato[0]["STATO"].ToString()!="N")

					//aggiorno colore strumento nell'albero
					S.treeNode.Nodes.Clear();

					// Only the reachable case resets the text to Descri, which drops anything
					// appended to the label. When the PC is down the text is kept.
					if (imageToShow == 5)
						S.treeNode.Text = S.Descri;

					this.RefreshIconeAlbero(S.treeNode, imageToShow, false, false, false, bEnableOrNot);

					// All per-instrument tables are emptied and monitoring is marked off, so the
					// next polling cycle starts clean.
					S.Allarmi.Clear();
					S.Misure.Clear();
					S.Parametri.Clear();
					S.Stati_in.Clear();
					S.Stati_out.Clear();
					S.InMonitoraggio = false;
					_strumenti[idDisp] = S;

					if (_sincronizzaAlbero)
					{
						if (_pnlTPC != null)
							_pnlTPC.ResettaStato(idDisp, AlnoTia.Dati.COSTANTI.StatoStrumento.Disabilitato);
						if (_bSinottico_abilitato && _pnlSinottico != null)
							_pnlSinottico.ResettaStato(idDisp, AlnoTia.Dati.COSTANTI.StatoStrumento.Disabilitato);
					}//if (_sincronizzaAlbero)

				}//if (_strumenti.Contains(idDisp))

			}//foreach (DataRowView riga in dvPoll)

			// Clearing the filter gives the caller back the full view.
			dvPoll.RowFilter = string.Empty;
			//fine online tab

			//poichè non click non ritorno al sinottico non ha la mappa aggiornata quindi 
			//ricarico comunque le mappe
			AggiornaStrumentiRemoti();
		}//SpegniStrumenti


		//invia mail in base a strumenti per il quale è stato rilevato lo stesso
		//errore PC
		private void PollingSendMailERRPC(Hashtable htToHandleMail)
		{
			// Each key is a node id and each value converts to a bool, where true means PC error.
			// The message uses resource pnlStorico_1 (No link) or pnlStorico_10 (normal state).
			string sMessaggio = string.Empty;
			string sTipoRiga = string.Empty;
			string sNote = string.Empty;
			bool hasSend = false;
			bool bErrPC = false;

			IDictionaryEnumerator iEnum = htToHandleMail.GetEnumerator();
			while (iEnum.MoveNext())
			{

				bErrPC = Convert.ToBoolean(iEnum.Value);
				//creo il messaggio da inviare in funzione dello stato PC
				sMessaggio = resourceMan.getString("pnlStorico_" + (bErrPC ? "1" : "10"),
					bErrPC ? "No link" : "Stato normale");

				// NODO_OnSendMail reports whether the mail was sent. Only a sent mail updates
				// _nodiRemotiAllarme. Keys already in it are re-added as true on error and dropped
				// on recovery, and keys not in it are never added.
				hasSend = this.NODO_OnSendMail(iEnum.Key.ToString(), sMessaggio);

				//rimuovo da elenco se mail inviata e setto in
				//history mail inviata in base allo stato
				if (hasSend && _nodiRemotiAllarme.Contains(iEnum.Key))
				{
					_nodiRemotiAllarme.Remove(iEnum.Key);

					if (bErrPC)
						_nodiRemotiAllarme.Add(iEnum.Key, true);

				}//if (hasSend)

			}//while (iEnum.MoveNext())

		}//PollingSendMailERRPC

		#endregion Spegni strumenti se sono sul dataview di polling in errore PC
	}//classe

}//namespace
