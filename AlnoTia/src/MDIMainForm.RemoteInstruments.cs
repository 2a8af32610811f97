/*
 * Keeps the form's tree of site, port and device nodes, and the _strumenti table of Strumento
 * entries keyed by device id, in step with database rows. SpegniStrumenti takes a polling view and
 * drops remote devices whose rows have gone. It also passes the started state to the TPC and
 * synoptic panels and resets devices that are unmonitored or in state '0', then calls
 * AggiornaStrumentiRemoti. That method renames, enables or disables known devices and builds nodes
 * and Strumento entries for new ones. AggiornaAllarmi keeps a per-node alarm counter and switches
 * the node image between the alarm image and the image for its node type. Closing is refused while
 * local or remote monitoring is on, and otherwise waits for the backup thread to stop.
 */
using System;                       // System
using System.Collections;           // System.Collections
using System.Data;                  // System.Data
using System.Windows.Forms;         // System.Windows.Forms

using Infragistics.Win.UltraWinTree; // Infragistics.Win.UltraWinTree

using AlnoTia.Dati;                 // AlnoTia.Dati

namespace AlnoTia
{
    public partial class MDIMainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Counts active alarms per tree node key: each call with bAlarm true adds one, and each
        /// call with false takes one off without going below zero. A node not yet in the table is
        /// only added when bAlarm is true, starting at 1 with image 2. When the count gets back to
        /// 0, the image reverts according to the node's Tag, and site and port nodes get -1 when
        /// not monitored. Example: two alarm calls give 2, and one clear gives 1, so image 2 stays.
        /// A second clear gives 0, and a monitored port node gets image 7.
        /// </summary>
        void AggiornaAllarmi(Hashtable allarm, UltraTreeNode oggetto, bool bAlarm, bool bInMonitoraggio)
        {
            // The Hashtable indexer returns null for a missing key, so a clear for a node that was
            // never counted does nothing at all.
            if (allarm[oggetto.Key] == null)
            {
                if (bAlarm)
                {
                    allarm.Add(oggetto.Key, 1);
                    oggetto.Override.NodeAppearance.Image = 2;
                }
            }
            else
            {
                int valoreAllarme = (int)allarm[oggetto.Key];
                // The entry is taken out and added again further down because Hashtable.Add throws
                // when the key is already present.
                allarm.Remove(oggetto.Key);
                // The decrement floors at zero: a stored 1 or 0 both become 0, so extra clears
                // can't push the count negative.
                if (bAlarm)
                    valoreAllarme++;
                else
                    valoreAllarme = valoreAllarme > 1 ? valoreAllarme - 1 : 0;

                allarm.Add(oggetto.Key, valoreAllarme);

                // Image 2 is only written after an alarm call leaves a positive count and the node
                // doesn't already show it; a clear that leaves the count above zero keeps the
                // current image.
                if (valoreAllarme >= 1 & bAlarm && (int)oggetto.Override.NodeAppearance.Image != 2)
                {
                    oggetto.Override.NodeAppearance.Image = 2;
                }
                else if (valoreAllarme == 0)
                {
                    // Tag holds the node-type constant given when the node was built; a tag
                    // matching no case leaves the image as it is.
                    switch (oggetto.Tag.ToString())
                    {
                        case _ROOT:
                            oggetto.Override.NodeAppearance.Image = 8; break;
                        case _NODO:
                            oggetto.Override.NodeAppearance.Image = bInMonitoraggio ? 6 : -1; break;
                        case _PORTA:
                            oggetto.Override.NodeAppearance.Image = bInMonitoraggio ? 7 : -1; break;
                        case _TNET:
                            oggetto.Override.NodeAppearance.Image = 8; break;
                        case _MODBUS:
                            oggetto.Override.NodeAppearance.Image = ICONA_MODBUS; break;
                        case _MODBUSTCP:
                            oggetto.Override.NodeAppearance.Image = ICONA_MODBUS_TCPIP; break;
                    }
                }
            }
        }
        /// <summary>
        /// Removes the Allarme stored under sTipoAllarme together with its tree node, and ignores a
        /// key that isn't present. The node is detached before the entry is dropped, because the
        /// node is reached through the entry.
        /// </summary>
        void EliminaAllarmi(Hashtable allarmi, string sTipoAllarme)
        {
            if (allarmi[sTipoAllarme] != null)
            {
                ((Allarme)allarmi[sTipoAllarme]).treeNode.Remove();
                allarmi.Remove(sTipoAllarme);
            }
        }
        private void MDIMainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Starting with Cancel set means every path except the final assignment keeps the
                // form open, including the monitoring warning and any exception.
                e.Cancel = true;

                // Both the local and the remote monitoring flags must be off before the form may
                // close.
                if (_bStrOnMonitoraggio || _bReadOnMonitoraggio)
                {
                    MessageBox.Show
                        (resourceMan.getString("INMonitoraggio", "ATTENZIONE: prima di chiudere l'applicazione occorre disabilitare il monitoraggio locale e remoto!"));
                }
                else
                {
                    /*** CHIUDO IL THREAD DI BACKUP ***/
                    if (_BackupThread != null && _BackupThread.IsAlive)
                    {
                        // The abort flag is raised before Interrupt, so it is already set when the
                        // interrupted thread resumes.
                        _BackupThreadAbort = true;
                        _BackupThread.Interrupt();
                        // Join blocks the UI thread until the backup thread has exited; clearing
                        // the field afterwards stops a later close from joining it again.
                        _BackupThread.Join();
                        _BackupThread = null;
                    }

                    e.Cancel = false;
                }
            }
            catch (Exception exc)
            {
                // The error is shown and also logged through STR_OnShowMessage; Cancel is still
                // true here, so a failure leaves the form open.
                MessageBox.Show(exc.Message);
                STR_OnShowMessage("MDIMainForm_Closing: " + exc.Message + " - " + exc.Source.ToString() + " - " + exc.StackTrace + " " + exc.InnerException, false);

            }
        }

        /// <summary>
        /// Static read-only access to _idNodo, the id passed to the device-list queries in
        /// AggiornaStrumentiRemoti.
        /// </summary>
        public static System.Guid IDNodo
        {
            get
            {
                return _idNodo;
            }
        }

        /// <summary>
        /// Static accessors let other code read the port and address tables without holding a form
        /// instance.
        /// </summary>
        public static DataTable PorteSeriali { get { return _porte.Porte; } }
        public static DataTable Indirizzi { get { return _indirizzi.Indirizzi; } }
        public static DataTable IndirizziModbus { get { return _indirizzi.IndirizziModbus; } }
        public static DataTable IndirizziOver { get { return _indirizzi.IndirizziOver; } }
        public static DataTable IndirizziAllarme { get { return _indirizzi.IndirizziAllarme; } }

        /// <summary>
        /// Reports only the _bStrOnMonitoraggio flag; _bReadOnMonitoraggio, which Closing also
        /// checks, is not part of it.
        /// </summary>
        public static bool InMonitoraggio { get { return _bStrOnMonitoraggio; } }

        public static BLLibrary.Strumenti GestoreStrumenti { get { return _str; } }

        /// <summary>
        /// Sets _Key.Exist from DeepPolling, true when it succeeds. On failure, Exist is only
        /// written when it is currently true.
        /// </summary>
        public void TryKey()
        {
            if (_Key.DeepPolling() == false)
            {
                if (_Key.Exist)
                {
                    _Key.Exist = false;
                }
            }
            else
            {
                _Key.Exist = true;
            }
        }

        /// <summary>
        /// Walks the remote device rows for _idNodo and matches each one to the tree by its
        /// IDDISPOSITIVO key. Known device nodes get their text, address and description refreshed.
        /// While remote monitoring is on, their enabled state also follows the ABILITATO column.
        /// Rows with no node get a new Strumento: the parent site node is reused when present, and
        /// otherwise it is created together with its port node. AggiornaTPC runs once at the end if
        /// anything was added.
        /// </summary>
        private void AggiornaStrumentiRemoti()
        {
            DBLibrary.Dati.dtDispositivo dataTableDispositivo = new DBLibrary.Dati.dtDispositivo(_sConn);
            dataTableDispositivo.Lingua = configFile.DaiLingua();
            DataTable dtElencoRemoti = dataTableDispositivo.ElencoRemoti(_idNodo, true);
            DataTable dtInfoMail = null;

            // The primary key is only set when the result has a schema, since it needs the
            // IDDISPOSITIVO column.
            if (dtElencoRemoti.Columns.Count > 0)
            {
                DataColumn[] pk = new DataColumn[1];
                pk[0] = dtElencoRemoti.Columns["IDDISPOSITIVO"];
                dtElencoRemoti.PrimaryKey = pk;
            }

            string sDescri = string.Empty;
            bool bAddAllarm = false;

            // dtNodi, indici and drNodo live outside the loop, so the site table is loaded at most
            // once per call and reused for every Find.
            DataTable dtNodi = null;
            object[] indici = new object[1];
            DataRow drNodo = null;

            foreach (DataRow dr in dtElencoRemoti.Rows)
            {
                // Device nodes are keyed by the device id as a string, the same key given to nodes
                // built further down, so a device added on one pass is found on the next.
                UltraTreeNode nodoStrumento = AlberoStrumenti.GetNodeByKey(dr["IDDISPOSITIVO"].ToString());

                // A node found under this key but carrying a different Tag is neither updated nor
                // added again.
                if (nodoStrumento != null && nodoStrumento.Tag.ToString() == _STRUMENTO)
                {
                    // Single-digit addresses get a leading zero: address 7 becomes "07" and the
                    // text "(07) Pump", while 12 stays "12".
                    string indirizzo = (dr["INDIRIZZO_NR"].ToString().Length == 1 ? "0" : "") + dr["INDIRIZZO_NR"].ToString();

                    sDescri = "(" + indirizzo + ") " + dr["DESCRI"].ToString();
                    // IndexOf(...) != 0 is true only when the node text doesn't start with the
                    // expected text, so text that merely has extra characters after it is kept.
                    if (nodoStrumento.Text.IndexOf(sDescri, 0) != 0)
                    {
                        nodoStrumento.Text = "(" + indirizzo + ") " + dr["DESCRI"].ToString();
                    }

                    if (_strumenti[dr["IDDISPOSITIVO"]] != null)
                    {
                        Strumento str = ((Strumento)_strumenti[dr["IDDISPOSITIVO"]]);

                        // aggiornamento indirizzo strumento
                        if (str.Indirizzo != (int)dr["INDIRIZZO_NR"])
                            str.Indirizzo = (int)dr["INDIRIZZO_NR"];

                        // Panels are told only when the description really changes and
                        // _sincronizzaAlbero is on. They receive the bare DESCRI without the
                        // address prefix.
                        if (str.Descri != sDescri)
                        {
                            /*** AGGIORNAMENTO DESCRIZIONE ***/
                            str.Descri = sDescri;

                            if (_sincronizzaAlbero)
                            {
                                if (_pnlTPC != null)
                                {
                                    _pnlTPC.ResettaDescri(str.idDispositivo, dr["DESCRI"].ToString(), str.IsStrumentoIO);
                                }
                                if (_bSinottico_abilitato && _pnlSinottico != null)
                                {
                                    _pnlSinottico.ResettaDescri(str.idDispositivo, dr["DESCRI"].ToString(), str.IsStrumentoIO);
                                }
                            }
                        }

                        // solo se in monitoraggio

                        if (_bReadOnMonitoraggio)
                        {
                            /*** AGGIORNAMENTO INFORMAZIONE STATO LOGICO ***/
                            if (dr["ABILITATO"].ToString().CompareTo("S") != 0 && str.ISAbilitato)
                            {
                                // Disabling clears the alarms, the child nodes and the measures,
                                // then redraws the node with image 5. Parametri and the state
                                // tables are kept as they are.
                                if (str.Allarmi.Count > 0)
                                    str.Allarmi.Clear();

                                str.treeNode.Nodes.Clear();
                                str.Misure.Clear();
                                str.ISAbilitato = false;
                                RefreshIconeAlbero(str.treeNode, 5, false, false, false, true);
                            }
                            else if (dr["ABILITATO"].ToString().CompareTo("S") == 0 && str.ISAbilitato == false)
                            {
                                // On re-enabling, the node is redrawn and the panels are told only
                                // when there are no alarms; with alarms present the node keeps its
                                // current look.
                                str.ISAbilitato = true;

                                if (str.Allarmi.Count == 0)
                                {
                                    RefreshIconeAlbero(str.treeNode, 0, false, false, false, true);
                                    if (_pnlTPC != null)
                                    {
                                        _pnlTPC.Stato(str.idDispositivo.ToString(), COSTANTI.StatoStrumento.Abilitato);
                                    }
                                    if (_bSinottico_abilitato && _pnlSinottico != null)
                                    {
                                        _pnlSinottico.Stato(str.idDispositivo.ToString(), COSTANTI.StatoStrumento.Abilitato);
                                    }
                                }
                            }
                        }

                        _strumenti[dr["IDDISPOSITIVO"]] = str;
                    }
                }
                else if (nodoStrumento == null)
                {
                    /*** STRUMENTO NON TROVATO - AGGIUNGO NUOVO STRUMENTO ***/

                    if (dtInfoMail == null)
                        dtInfoMail = dataTableDispositivo.ElencoExtraInfoMail(_idNodo, false);

                    /*** CONTROLLO L'ESISTENZA DEL NODO PADRE ***/
                    UltraTreeNode nodoN = AlberoStrumenti.GetNodeByKey(dr["IDNODO"].ToString());
                    // The parent must exist and carry the site tag. Otherwise the else branch
                    // builds a new site node and port node.
                    if (nodoN != null && nodoN.Tag.ToString() == _NODO)
                    {
                        /*** CONTROLLO L'ESISTENZA DEL NODO PORTA - opzionale***/

                        if (dtNodi == null)
                        {
                            // Site rows are loaded once, keyed on IDNODO, so each new device can
                            // read its site's refresh interval.
                            dtNodi = _db.DaiNodi();
                            DataColumn[] pk = new DataColumn[1];
                            pk[0] = dtNodi.Columns["IDNODO"];
                            dtNodi.PrimaryKey = pk;
                        }
                        indici[0] = (Guid)dr["IDNODO"];
                        drNodo = dtNodi.Rows.Find(indici);

                        UltraTreeNode nodoP = null;
                        bool nodoPfound = false;

                        // Looks for a child of the site whose Tag is the port constant and whose
                        // text equals the PORTA column, stopping at the first match.
                        for (int i = 0; nodoPfound == false && i < nodoN.Nodes.Count; i++)
                        {
                            if (nodoN.Nodes[i].Tag.ToString() == _PORTA &&
                                nodoN.Nodes[i].Text == dr[_PORTA].ToString()) //PORTA
                            {
                                nodoPfound = true;
                                nodoP = nodoN.Nodes[i];
                            }
                        }

                        // A missing port node gets the key made of the site id, "_" and the port
                        // text, so port keys are unique within a site.
                        if (!nodoPfound)
                        {
                            string porta = dr[_PORTA].ToString();
                            string key = dr["IDNODO"].ToString() + "_" + porta;
                            nodoP = nodoN.Nodes.Add(key, porta);
                            nodoP.Tag = _PORTA;
                            nodoP.Override.NodeAppearance.Image = -1;
                        }

                        /*** AGGIUNTA DELLO STRUMENTO ***/
                        string indirizzo = (dr["INDIRIZZO_NR"].ToString().Length == 1 ? "0" : "") + dr["INDIRIZZO_NR"].ToString();

                        sDescri = "(" + indirizzo + ") "
                            + dr["DESCRI"].ToString();

                        Guid olddev_ID = (Guid)dr["IDDISPOSITIVO"];
                        Guid olddev_IDMDL = (Guid)dr["IDMODULO"];

                        // Keying the device node by its id string is what lets GetNodeByKey find
                        // it on later passes, so the device is not added twice.
                        UltraTreeNode nodoS = nodoP.Nodes.Add(olddev_ID.ToString(), sDescri);
                        nodoS.DataKey = olddev_ID;
                        nodoS.Tag = _STRUMENTO;
                        nodoS.Override.NodeAppearance.Image = -1;
                        nodoS.Override.NodeAppearance.Cursor = System.Windows.Forms.Cursors.Hand;

                        // Every collection starts empty so that the Clear calls in the disabling
                        // and reset paths never meet null.
                        Strumento str = new Strumento();

                        str.treeNode = nodoS;
                        str.Descri = sDescri;
                        str.idDispositivo = olddev_ID;
                        str.idModulo = olddev_IDMDL;
                        str.Indirizzo = (int)dr["INDIRIZZO_NR"];
                        str.IsStrumentoIO = dr["IS_IO"].ToString() == "S";
                        str.ISAbilitato = dr["ABILITATO"].ToString() == "S";
                        str.Misure = new System.Collections.Hashtable();
                        str.Parametri = new System.Collections.Hashtable();
                        str.Allarmi = new System.Collections.Hashtable();
                        str.Stati_in = new System.Collections.Hashtable();
                        str.Stati_out = new System.Collections.Hashtable();
                        str.CicloBloccabile = false;
                        str.CicloBloccato = false;
                        str.Nodo = nodoN.Text;
                        str.Locale = false;

                        // The refresh interval comes from the site's T_RINFRESCO and defaults to
                        // 60 when the site row isn't found.
                        if (drNodo != null)
                        {
                            str.IntervalRefresh = System.Convert.ToInt32(drNodo["T_RINFRESCO"]);
                        }
                        else
                        {
                            str.IntervalRefresh = 60;
                        }
                        str.Porta = nodoP.Text;

                        /*** INFORMAZIONI X MAIL ***/
                        str.HasExtraMailInfo = dr["EXTRAINFOMAIL_ABILITATO"].ToString() == "S";
                        // Mail details are read from dtInfoMail, which is loaded once per call,
                        // when the first device without a node is met.
                        CreaExtraContentMailDetail(dtInfoMail, str.idDispositivo, ref str.LstExtraContentMailDetail);

                        /*** DATAVIEW ***/
                        str.Dettagli = new DataTable();
                        CreaTabellaDettaglio(str.Dettagli);

                        /*** RECUPERO ERRORE PC ***/
                        str.InErrPC = false;
                        // LastPolling starts at DateTime.MinValue, earlier than any real poll
                        // time.
                        str.LastPolling = DateTime.MinValue;

                        /*** REMOTE ISNOLINK ***/
                        str.REMOTE_ISNOLINK = false;
                        str.REMOTE_ALARM_SendMail = str.REMOTE_NOLINK_SendMail = false;
                        // The no-link alarm time starts at a fixed time in the past and the
                        // countdown at zero.
                        str.REMOTE_NOLINK_TimeAlarm = new DateTime(1990, 1, 1);
                        str.REMOTE_NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0);

                        /*** PULSANTE CDATA ***/
                        str.WithCMDForDate = false;

                        /***** NASCONDO PULSANTE SE MODBUS ABILITATO E MODULO MULTIBACK ****/
                        if (dr["MODBUS_ABILITATO"].Equals(DBNull.Value) || dr["MODBUS_ABILITATO"].ToString() == "N")
                        {
                            // With Modbus off or null, the cycle control is hidden when AllowCycle
                            // returns false for the module; with Modbus on, it is always hidden.
                            str.HideCycle = DBLibrary.Dati.dtModuli.AllowCycle(this._sConn, str.idModulo) == false;
                        }
                        else
                        {
                            str.HideCycle = true;
                        }

                        /*** AGGIUNGO LO STRUMENTO ***/
                        _strumenti.Add(olddev_ID, str);

                        // _strumentiRemoti stores the id as both key and value. SpegniStrumenti
                        // enumerates it to find remote devices whose polling rows have gone.
                        _strumentiRemoti.Add(str.idDispositivo, str.idDispositivo);

                        // The flag makes AggiornaTPC run once after the loop rather than once per
                        // device.
                        bAddAllarm = true;
                    }
                    else //aggiunta
                    {
                        /*** CONTROLLO L'ESISTENZA DEL NODO PADRE ***/
                        /*** ALTRIMENTI LO AGGIUNGO COME new Node ***/

                        DataTable dtNodo = (new DBLibrary.Dati.dtNodo(this._conn)).CaricaNodo(new Guid(dr["IDNODO"].ToString()));
                        // When the site row can't be loaded, the node is named "new Node".
                        string nomeNodo = "new Node";

                        if (dtNodo.Rows.Count > 0)
                        {
                            nomeNodo = dtNodo.Rows[0]["NOME"].ToString();
                        }

                        string key = dr["IDNODO"].ToString();
                        Guid olddev_ID = (Guid)dr["IDNODO"];
                        // The new site node goes directly under the first root node, and its port
                        // node is created in the same step with image 0.
                        nodoN = AlberoStrumenti.Nodes[0].Nodes.Add(key, nomeNodo);
                        nodoN.DataKey = olddev_ID;
                        nodoN.Override.NodeAppearance.Image = 0;
                        nodoN.Tag = _NODO;
                        UltraTreeNode nodoP = null;

                        /*** NODO PORTA IN AUTOMATICO ***/
                        string porta = dr[_PORTA].ToString();
                        string key2 = dr["IDNODO"].ToString() + "_" + porta;
                        nodoP = nodoN.Nodes.Add(key2, porta);
                        nodoP.Tag = _PORTA;
                        nodoP.Override.NodeAppearance.Image = 0;

                        /******* AGGIUNTA DELLO STRUMENTO *******/
                        string indirizzo = (dr["INDIRIZZO_NR"].ToString().Length == 1 ? "0" : "") + dr["INDIRIZZO_NR"].ToString();
                        sDescri = "(" + indirizzo + ") " + dr["DESCRI"].ToString();

                        olddev_ID = (Guid)dr["IDDISPOSITIVO"];
                        Guid olddev_IDMDL = (Guid)dr["IDMODULO"];

                        UltraTreeNode nodoS = nodoP.Nodes.Add(olddev_ID.ToString(), sDescri);
                        nodoS.DataKey = olddev_ID;
                        nodoS.Tag = _STRUMENTO;
                        nodoS.Override.NodeAppearance.Image = -1;
                        nodoS.Override.NodeAppearance.Cursor = System.Windows.Forms.Cursors.Hand;

                        Strumento str = new Strumento();

                        str.treeNode = nodoS;
                        str.Descri = sDescri;
                        str.idDispositivo = olddev_ID;
                        str.idModulo = olddev_IDMDL;
                        str.Indirizzo = (int)dr["INDIRIZZO_NR"];
                        str.IsStrumentoIO = dr["IS_IO"].ToString() == "S";
                        str.ISAbilitato = dr["ABILITATO"].ToString() == "S";
                        str.Misure = new System.Collections.Hashtable();
                        str.Parametri = new System.Collections.Hashtable();
                        str.Allarmi = new System.Collections.Hashtable();
                        str.Stati_in = new System.Collections.Hashtable();
                        str.Stati_out = new System.Collections.Hashtable();
                        str.Nodo = nodoN.Text;
                        str.Porta = nodoP.Text;
                        // The refresh interval comes from the site row loaded above, 60 without it.
                        str.IntervalRefresh = dtNodo.Rows.Count > 0 ? System.Convert.ToInt32(dtNodo.Rows[0]["T_RINFRESCO"]) : 60;
                        str.Locale = false;
                        str.CicloBloccabile = false;
                        str.CicloBloccato = false;

                        /*** INFORMAZIONI X MAIL ***/
                        str.HasExtraMailInfo = dr["EXTRAINFOMAIL_ABILITATO"].ToString() == "S";
                        // dtInfoMail was loaded before the branch, so this path uses the same mail
                        // data as the path for an existing site.
                        CreaExtraContentMailDetail(dtInfoMail, str.idDispositivo, ref str.LstExtraContentMailDetail);

                        str.Dettagli = new DataTable();
                        CreaTabellaDettaglio(str.Dettagli);

                        /*** RECUPERO ERRORE PC ***/
                        str.InErrPC = false;
                        str.LastPolling = DateTime.MinValue;

                        /*** REMOTE ISNOLINK ***/
                        str.REMOTE_ISNOLINK = false;
                        str.REMOTE_ALARM_SendMail = str.REMOTE_NOLINK_SendMail = false;
                        str.REMOTE_NOLINK_TimeAlarm = new DateTime(1990, 1, 1);
                        str.REMOTE_NOLINK_Timer_CountDown = new TimeSpan(0, 0, 0);

                        /*** NASCONDO PULSANTE CDATA ***/
                        str.WithCMDForDate = false;

                        /***** NASCONDO PULSANTE SE MODBUS ABILITATO E MODULO MULTIBACK ****/
                        if (dr["MODBUS_ABILITATO"].Equals(DBNull.Value) || dr["MODBUS_ABILITATO"].ToString() == "N")
                        {
                            str.HideCycle = DBLibrary.Dati.dtModuli.AllowCycle(this._sConn, str.idModulo) == false;
                        }
                        else
                        {
                            str.HideCycle = true;
                        }

                        /*** AGGIUNGO LO STRUMENTO ***/
                        _strumenti.Add(olddev_ID, str);

                        _strumentiRemoti.Add(str.idDispositivo, str.idDispositivo);

                        bAddAllarm = true;
                    }
                }
            }
            if (bAddAllarm)
                AggiornaTPC();
        }
        /// <summary>
        /// Makes two passes over dvPoll, changing its RowFilter each time. First, each id in
        /// _strumentiRemoti is looked up: a tracked id with no rows loses its node and entry.
        /// Otherwise its AVVIATO value sets the cycle state on the panels, with null treated as not
        /// started. Second, rows that are unmonitored or in state '0' are reset. The filter is then
        /// cleared and AggiornaStrumentiRemoti adds or updates devices.
        /// </summary>
        private void SpegniStrumenti(DataView dvPoll)
        {
            /*** GESTIONE DEGLI STRUMENTI SPENTI / AVVIATI ***/
            System.Collections.ArrayList strToRemove = new System.Collections.ArrayList();

            // Removals are collected in strToRemove and applied after the loop, because changing a
            // Hashtable while enumerating it invalidates the enumerator.
            IDictionaryEnumerator dicEnum = _strumentiRemoti.GetEnumerator();

            while (dicEnum.MoveNext())
            {
                // The filter is rebuilt for each id, so dvPoll holds only that device's rows while
                // it is checked.
                dvPoll.RowFilter = "IDDISPOSITIVO = '" + dicEnum.Value.ToString() + "'";

                if (dvPoll.Count == 0 && _strumenti.Contains(dicEnum.Value))
                {
                    ((Strumento)_strumenti[dicEnum.Value]).treeNode.Remove();
                    _strumenti.Remove(dicEnum.Value);
                    strToRemove.Add(dicEnum.Value);
                }
                else
                {
                    if (_pnlTPC != null)
                    {
                        if (dvPoll[0]["AVVIATO"] != DBNull.Value)
                            _pnlTPC.Ciclo(dicEnum.Value.ToString(), dvPoll[0]["AVVIATO"].ToString() == "S");
                        else
                            _pnlTPC.Ciclo(dicEnum.Value.ToString(), false);
                    }
                    if (_bSinottico_abilitato && _pnlSinottico != null)
                    {
                        if (dvPoll[0]["AVVIATO"] != DBNull.Value)
                            _pnlSinottico.Ciclo(dicEnum.Value.ToString(), dvPoll[0]["AVVIATO"].ToString() == "S");
                        else
                            _pnlSinottico.Ciclo(dicEnum.Value.ToString(), false);
                    }
                }
            }

            for (var i = 0; i < strToRemove.Count; i++)
            {
                _strumentiRemoti.Remove(strToRemove[i]);
            }

            // The panels are refreshed once, and only when something was removed.
            if (strToRemove.Count > 0)
                AggiornaTPC();

            /*** GESTIONE STRUMENTI IN ERRORE DI COMUNICAZIONE ***/
            Hashtable htToHandleMail = new Hashtable();

            // Site log rows are read once per call and matched to each device's IDNODO; a log
            // STATO of "N" marks the site as not being monitored.
            DataTable dtNodiLog = DBLibrary.Dati.dtNodoLog.GetLog(this._conn);
            dvPoll.RowFilter = "MONITORAGGIO = 'N' OR STATO = '0'";

            foreach (DataRowView drv in dvPoll)
            {
                Guid idStr = new Guid(drv["IDDISPOSITIVO"].ToString());
                if (_strumenti.Contains(idStr))
                {
                    DataRow[] drs = dtNodiLog.Select("IDNODO='" + drv["IDNODO"].ToString() + "'");

                    Strumento strumento = ((Strumento)_strumenti[idStr]);

                    bool bInMonitoraggio = true;
                    int iColor = 5;

                    // With the site log at "N", the device is drawn with -1, and its port node,
                    // site node and the node above are set to -1 as well. Otherwise a port node at
                    // -1 gets 7 and a site node at -1 gets 6.
                    if (drs.GetLength(0) > 0 && drs[0]["STATO"].ToString() == "N")
                    {
                        iColor = -1;
                        bInMonitoraggio = false;

                        if ((int)strumento.treeNode.Parent.Override.NodeAppearance.Image != -1)
                        {
                            strumento.treeNode.Parent.Override.NodeAppearance.Image = -1;
                        }
                        // The node above the site is only checked when the site image actually
                        // changed, so the upper level follows real transitions only.
                        if ((int)strumento.treeNode.Parent.Parent.Override.NodeAppearance.Image != -1)
                        {
                            strumento.treeNode.Parent.Parent.Override.NodeAppearance.Image = -1;

                            if ((int)strumento.treeNode.Parent.Parent.Parent.Override.NodeAppearance.Image != -1)
                            {
                                strumento.treeNode.Parent.Parent.Parent.Override.NodeAppearance.Image = -1;

                                // Monitoraggio_mail is called at most once per top node key per
                                // call, and never on the first read; htToHandleMail only records
                                // which keys were already handled here.
                                if (!htToHandleMail.ContainsKey(strumento.treeNode.Parent.Parent.Parent.DataKey) && !_firstTimeRead)
                                {
                                    this.Monitoraggio_mail(new System.Guid(strumento.treeNode.Parent.Parent.Parent.DataKey.ToString()), false);
                                    htToHandleMail.Add(strumento.treeNode.Parent.Parent.Parent.DataKey, 1);
                                }
                            }
                        }
                    }
                    else
                    {
                        if ((int)strumento.treeNode.Parent.Override.NodeAppearance.Image == -1)
                        {
                            strumento.treeNode.Parent.Override.NodeAppearance.Image = 7;
                        }
                        if ((int)strumento.treeNode.Parent.Parent.Override.NodeAppearance.Image == -1)
                        {
                            strumento.treeNode.Parent.Parent.Override.NodeAppearance.Image = 6;
                            if ((int)strumento.treeNode.Parent.Parent.Parent.Override.NodeAppearance.Image == -1)
                            {
                                strumento.treeNode.Parent.Parent.Parent.Override.NodeAppearance.Image = 6;
                            }
                        }
                    }

                    /*** FORZA IMPOSTAZIONE ICONA ***/
                    strumento.treeNode.Nodes.Clear();
                    // Child nodes are always cleared, but the text is reset to the description
                    // only in the monitored case, where iColor is 5.
                    if (iColor == 5)
                    {
                        strumento.treeNode.Text = strumento.Descri;
                    }

                    RefreshIconeAlbero(strumento.treeNode, iColor, false, false, false, bInMonitoraggio);

                    // All cached values are dropped and InMonitoraggio is cleared, so the device
                    // starts again from empty on its next update.
                    strumento.Allarmi.Clear();
                    strumento.Misure.Clear();
                    strumento.Parametri.Clear();
                    strumento.Stati_in.Clear();
                    strumento.Stati_out.Clear();
                    strumento.InMonitoraggio = false;

                    _strumenti[idStr] = strumento;

                    if (_sincronizzaAlbero)
                    {
                        if (_pnlTPC != null)
                        {
                            _pnlTPC.ResettaStato(idStr, COSTANTI.StatoStrumento.Disabilitato);
                        }

                        if (_bSinottico_abilitato && _pnlSinottico != null)
                        {
                            _pnlSinottico.ResettaStato(idStr, COSTANTI.StatoStrumento.Disabilitato);
                        }
                    }
                }
            }
            // Clearing the filter gives the caller back the full view before the remote list is
            // synced again.
            dvPoll.RowFilter = String.Empty;

            AggiornaStrumentiRemoti();
        }

        /// <summary>
        /// Reads each value as a boolean: true sends the no-link text and false the normal-state
        /// text, both looked up through resourceMan. Only after NODO_OnSendMail reports success is
        /// the key's entry in _nodiRemotiAllarme dropped, and it is added back with true when the
        /// mail was an alarm. A key not already in _nodiRemotiAllarme is never added.
        /// </summary>
        private void PollingSendMailERRPC(Hashtable htToHandleMail)
        {
            string sBody = string.Empty;
            bool bErr = false;

            IDictionaryEnumerator dicEnum = htToHandleMail.GetEnumerator();
            while (dicEnum.MoveNext())
            {
                bErr = System.Convert.ToBoolean(dicEnum.Value);
                // Example: true picks the key "pnlStorico_1" with the default "No link", and false
                // picks "pnlStorico_10" with the default "Stato normale".
                sBody = resourceMan.getString("pnlStorico_" + (bErr ? "1" : "10"), (bErr ? "No link" : "Stato normale"));

                if (NODO_OnSendMail(dicEnum.Key.ToString(), sBody))
                {
                    if (_nodiRemotiAllarme.Contains(dicEnum.Key))
                    {
                        _nodiRemotiAllarme.Remove(dicEnum.Key);
                        if (bErr) //se nuovo allarme, aggiungo sempre
                        {
                            _nodiRemotiAllarme.Add(dicEnum.Key, true);
                        }
                    }
                }
            }
        }
    }
}
