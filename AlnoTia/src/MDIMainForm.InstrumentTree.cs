/*
 * Keeps the instrument tree in step with the database and chooses which work panel to show when a
 * tree node is selected. To show a panel, the code asks AccessoPnl for its index in
 * pnlWork.Controls (-1 means show nothing), sets the panel's properties, hides every control
 * before that index and makes it visible. AggiornaStrumenti rebuilds tree text and the shared
 * _strumenti hashtable and _str cache from the node's device rows, adds missing instruments under
 * a node → protocol → port hierarchy and drops at most one deleted instrument per call.
 * BeforeSelect filters which tree nodes may be selected and whether the open panel may close;
 * AfterSelect then picks the panel from the node's tag and icon index. _currStrument and
 * _currStrumMon record the panel that is open and are read by both handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;
using System.Security.Cryptography;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Documents.Excel;
using System.Collections.Concurrent;


using BLLibrary;
using DBLibrary.Dati;
using DBLibrary.Connessione;


using AlnoTia.Utilities;
using System.Linq;


using AlnoTia.pnl;



using Google.Apis.Auth;
using System.Management;

using System.Diagnostics ;

using DevExpress.XtraPrinting;
using Google.Apis.Util.Store;
using System.Runtime.Remoting.Messaging;
using System.Web;
using MimeKit;
using Google.Apis.Gmail.v1;

namespace AlnoTia
{
    /// <summary>
    /// Form principale dell'applicazione AlnoTia
    /// </summary>
    public partial class MDIMainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// accesso alla form informazioni strumento, passo id_strumento
        /// </summary>
        private void AccediStrumento(string sIDStrumento, bool bSDCard)
        {
            // Uses the SD-card variant of the instrument panel when bSDCard is set. Only controls
            // before the returned index are hidden; controls after it keep their visibility.
            int nIDCtrolToShow = AccessoPnl(bSDCard ? "STRUMENTO_SD" : "STRUMENTO");
            if (nIDCtrolToShow != -1)
            {
                ((pnl.pnlInfoStrumento)pnlWork.Controls[nIDCtrolToShow]).Connessione = _conn;
                // An empty id opens the panel in new-instrument mode for the local node. Any other
                // string must parse as a Guid, or the Guid constructor throws FormatException.
                if (sIDStrumento == string.Empty)
                    ((pnl.pnlInfoStrumento)pnlWork.Controls[nIDCtrolToShow]).Nuovo(_idNodo);
                else
                {
                    ((pnl.pnlInfoStrumento)pnlWork.Controls[nIDCtrolToShow]).ISSDCard = bSDCard;
                    ((pnl.pnlInfoStrumento)pnlWork.Controls[nIDCtrolToShow]).IDStrumento = new Guid(sIDStrumento);
                    ((pnl.pnlInfoStrumento)pnlWork.Controls[nIDCtrolToShow]).Accedi();
                }
                for (int i = 0; i < nIDCtrolToShow; i++)
                {
                    pnlWork.Controls[i].Visible = false;
                }
                pnlWork.Controls[nIDCtrolToShow].Visible = true;
            }
        }

        /// <summary>
        /// Datalogger overload that identifies the instrument by a numeric id instead of a Guid,
        /// and also passes the datalogger-only flag to the panel.
        /// </summary>
        private void AccediStrumento(long lIDStrumento, bool bSDCard)
        {
            int nIDCtrolToShow = AccessoPnl(bSDCard ? "STRUMENTO_SD" : "STRUMENTO");
            if (nIDCtrolToShow != -1)
            {
                ((pnl.pnlInfoStrumento)pnlWork.Controls[nIDCtrolToShow]).Connessione = _conn;
                // With -1 the panel's properties stay as they are and Accedi is not called, but
                // the panel is still brought to front below.
                if (lIDStrumento != -1)
                {
                    ((pnl.pnlInfoStrumento)pnlWork.Controls[nIDCtrolToShow]).ISSDCard = bSDCard;
                    ((pnl.pnlInfoStrumento)pnlWork.Controls[nIDCtrolToShow]).OnlyDatalogger = _bOnlyDatalogger;
                    ((pnl.pnlInfoStrumento)pnlWork.Controls[nIDCtrolToShow]).IDDispositivoDL = lIDStrumento;
                    ((pnl.pnlInfoStrumento)pnlWork.Controls[nIDCtrolToShow]).Accedi();
                }
                for (int i = 0; i < nIDCtrolToShow; i++)
                {
                    pnlWork.Controls[i].Visible = false;
                }
                pnlWork.Controls[nIDCtrolToShow].Visible = true;
            }
        }

        /// <summary>
        /// aggiorno lista strumenti passati alla form
        /// </summary>
        private void AggiornaStrumenti()
        {
            // Users who hold the EliminaNodo authorization get no refresh: the method returns
            // before it touches the tree or the caches.
            if (_user.IsAuthorized(Utilities.clsActualUser.autorizzazioni.EliminaNodo)) return;
            Guid idStrumenteInfo = Guid.Empty;
            // Finds the instrument info panel, if it exists, to learn which instrument it shows.
            // Guid.Empty means none, so the IO reload further down runs only for the instrument
            // open in that panel.
            Control[] cntrlToRefresh = pnlWork.Controls.Find(_PNLSTRUM, false);
            if (cntrlToRefresh.Length > 0)
                idStrumenteInfo = ((AlnoTia.pnl.pnlInfoStrumento)cntrlToRefresh[0]).IDStrumento;
            dtDispositivo dt = new dtDispositivo(_sConn);
            dt.Lingua = configFile.DaiLingua();

            DataTable dtInfoMail = null, dtNodo = null, dtPorte = null;
            dtNodo = dt.ElencoNodo(_idNodo, true);
            dtInfoMail = _db.DaiExtraInfoMail(_idNodo);

            // The primary key on IDDISPOSITIVO is what lets dtNodo.Rows.Find match rows in the
            // removal loop at the end.
            if (dtNodo.Columns.Count > 0)
                dtNodo.PrimaryKey = new DataColumn[] { dtNodo.Columns["IDDISPOSITIVO"] };
            for (int i = 0; i < dtNodo.Rows.Count; i++)
            {
                // Instrument tree nodes use the device Guid as a string key. Only nodes tagged as
                // instruments are updated in place; a missing node means the row is new.
                UltraTreeNode nodeStruDb = AlberoStrumenti.GetNodeByKey(dtNodo.Rows[i]["IDDISPOSITIVO"].ToString());
                if (nodeStruDb != null && nodeStruDb.Tag.ToString() == _STRUMENTO)
                {
                    // The caption pads one-digit addresses with a leading zero, e.g. INDIRIZZO_NR
                    // 7 and DESCRI "Pump" give "(07) Pump", while 12 gives "(12) Pump".
                    nodeStruDb.Text = "(" + ((dtNodo.Rows[i]["INDIRIZZO_NR"].ToString().Length == 1) ? "0" : "")
                        + dtNodo.Rows[i]["INDIRIZZO_NR"].ToString() + ") " + dtNodo.Rows[i]["DESCRI"].ToString();
                    // The enabled flag in the _str cache is updated for every instrument row, even
                    // when _strumenti has no entry for it.
                    _str.SettaAbilitato((Guid)dtNodo.Rows[i]["IDDISPOSITIVO"],
                            dtNodo.Rows[i]["ABILITATO"].ToString().CompareTo("S") == 0
                        );
                                        
                    if (_strumenti[dtNodo.Rows[i]["IDDISPOSITIVO"]] != null)
                    {
                        Strumento str = (Strumento)_strumenti[dtNodo.Rows[i]["IDDISPOSITIVO"]];

                        // When the address differs from the database, both the Strumento and the
                        // _str cache get the new value, so that later lookups use the new address.
                        if (str.Indirizzo != (Int32)dtNodo.Rows[i]["INDIRIZZO_NR"])
                        {
                            // se ho modificato (o c'è stata modifica da db) l'indirizzo di uno strumento, devo riaggiornare tabelle cache

                            str.Indirizzo = (Int32)dtNodo.Rows[i]["INDIRIZZO_NR"];
                            _str.CambiaIndirizzo((Guid)dtNodo.Rows[i]["IDDISPOSITIVO"], str.Indirizzo);
                        }
                        // Descri holds the full "(nn) text" caption, so this compares it to the
                        // rebuilt node text. The panels receive only the bare DESCRI, without the
                        // address prefix.
                        if (str.Descri != nodeStruDb.Text) // ho modificato la descrizione dal setup
                        {
                            str.Descri = nodeStruDb.Text;
                            if (_pnlTPC != null) _pnlTPC.ResettaDescri(str.idDispositivo, dtNodo.Rows[i]["DESCRI"].ToString(), str.IsStrumentoIO);
                            if (_bSinottico_abilitato && _pnlSinottico != null)
                                _pnlSinottico.ResettaDescri(str.idDispositivo, dtNodo.Rows[i]["DESCRI"].ToString(), str.IsStrumentoIO);
                        }
                        // For an IO instrument open in the info panel, clears its input states,
                        // output states and alarms, reloads its detail from the database and
                        // renames its detail entries in _str.
                        if (str.IsStrumentoIO && str.idDispositivo == idStrumenteInfo)
                        {
                            // Modifiche per plc
                            str.Stati_in.Clear();
                            str.Stati_out.Clear();
                            str.Allarmi.Clear();
                            dtDispositivo dtPlc = new dtDispositivo(_sConn);

                            dtPlc.Reset(str.idDispositivo);
                            DataTable dtStatiAggiornati = dtPlc.Dettaglio(str.idDispositivo);

                            if (dtStatiAggiornati != null && dtStatiAggiornati.Rows.Count > 0)
                            {
                                // Only configuration rows of type A, I, Z or O are renamed,
                                // visited in DESCRI order. The rows are read from
                                // dtPlc.Strumento_Configurazione after Reset and Dettaglio have
                                // run.
                                string sFiltro = "(TIPO = 'A') OR (TIPO = 'I') OR (TIPO = 'Z') OR (TIPO = 'O')";
                                string sSort = "DESCRI";
                                foreach (DataRowView dr in new DataView(dtPlc.Strumento_Configurazione, sFiltro, sSort, DataViewRowState.CurrentRows))
                                {
                                    _str.CambiaNomeDettaglio((Guid)dr["ID"], dr["NOME"].ToString());
                                }
                            }

                            if (_pnlTPC != null)
                                _pnlTPC.ResettaDescri(str.idDispositivo, dtNodo.Rows[i]["DESCRI"].ToString(), str.IsStrumentoIO);
                            if (_bSinottico_abilitato && _pnlSinottico != null)
                                _pnlSinottico.ResettaDescri(str.idDispositivo, dtNodo.Rows[i]["DESCRI"].ToString(), str.IsStrumentoIO);
                        }
                        // Compares the database flag with the old ISAbilitato, so this block must
                        // run before that flag is overwritten below. On disable, alarms, child
                        // tree nodes and measures are cleared and icon index 5 is set, the index
                        // AfterSelect maps to the disabled panel. On re-enable, index 0 is set.
                        if (_bStrOnMonitoraggio)
                        {
                            if (dtNodo.Rows[i]["ABILITATO"].ToString().CompareTo("S") != 0 && str.ISAbilitato)
                            {
                                if (str.Allarmi.Count > 0)
                                {
                                    str.Allarmi.Clear();
                                }
                                str.treeNode.Nodes.Clear();
                                str.Misure.Clear();
                                RefreshIconeAlbero(str.treeNode, 5, false, false, false, true);
                            }
                            else if (dtNodo.Rows[i]["ABILITATO"].ToString().CompareTo("S") == 0 && !str.ISAbilitato)
                                RefreshIconeAlbero(str.treeNode, 0, false, false, false, true);
                        }
                        // Updated after the monitoring check above, which needs the previous
                        // value.
                        str.ISAbilitato = dtNodo.Rows[i]["ABILITATO"].ToString().CompareTo("S") == 0;
                        
                        str.HasExtraMailInfo = dtNodo.Rows[i]["EXTRAINFOMAIL_ABILITATO"].ToString().CompareTo("S") == 0;
                        // Reloads the extra mail content details for this instrument from the
                        // extra mail info table fetched above.
                        CreaExtraContentMailDetail(dtInfoMail, str.idDispositivo, ref str.LstExtraContentMailDetail ) ;

                        _strumenti[dtNodo.Rows[i]["IDDISPOSITIVO"]] = str;
                    }
                }
                else if (nodeStruDb == null)
                {
                    // A new instrument row is added only if its node is already in the tree with
                    // the node tag; otherwise the row is skipped.
                    UltraTreeNode nodeNodo = AlberoStrumenti.GetNodeByKey(dtNodo.Rows[i]["IDNODO"].ToString());
                    if (nodeNodo != null && nodeNodo.Tag.ToString() == _NODO)
                    {
                        // semplicemente cerco i nodi padre dello strumento da aggiungere
                        // in caso non esistano creo tutta la gerarchia
                        UltraTreeNode porta = null;
                        UltraTreeNode modbus = null;
                        bool bFnd = false;

                        // Each flag is true only when its column is non-null and exactly "S". The
                        // TCP flag counts only when Modbus is on.
                        bool bModbus = dtNodo.Rows[i]["MODBUS_ABILITATO"] != DBNull.Value &&
                            !string.IsNullOrEmpty(dtNodo.Rows[i]["MODBUS_ABILITATO"].ToString()) &&
                            dtNodo.Rows[i]["MODBUS_ABILITATO"].ToString() == "S";
                        bool bModbusTCPIP =
                            dtNodo.Rows[i]["MODBUS_TCPIP"] != DBNull.Value &&
                            !string.IsNullOrEmpty(dtNodo.Rows[i]["MODBUS_TCPIP"].ToString()) &&
                            dtNodo.Rows[i]["MODBUS_TCPIP"].ToString() == "S";
                        // Looks for the protocol child under the node: Modbus TCP when both flags
                        // are set, Modbus when only Modbus is set, AlnoTia otherwise.
                        for (int j = 0; !bFnd && j < nodeNodo.Nodes.Count; j++)
                        {
                            if (nodeNodo.Nodes[j].Tag.ToString() == (bModbus ? (bModbusTCPIP ? _MODBUSTCP : _MODBUS) : _TNET))
                            {
                                bFnd = true;
                                modbus = nodeNodo.Nodes[j];
                            }
                        }
                        if (!bFnd)
                        {
                            // Both Modbus kinds share the "_MB" key suffix; AlnoTia uses "_TN".
                            // For example, node id G with Modbus on gives key "G_MB".
                            string caption = (bModbus ? (bModbusTCPIP? "Modbus TCP-IP" : "Modbus") : "AlnoTia"),
                                   key = dtNodo.Rows[i]["IDNODO"].ToString() + (bModbus ? "_MB" : "_TN");
                            modbus = nodeNodo.Nodes.Add(key, caption);
                            modbus.Tag = bModbus ? (bModbusTCPIP ? _MODBUSTCP : _MODBUS) : _TNET;
                            modbus.Override.NodeAppearance.Image = -1;
                            modbus.Nodes.Override.Sort = SortType.Ascending;
                        }
                        else
                        {
                            // Resets the flag before the port search. When the protocol node was
                            // just created, the flag stays false and a new port node is always
                            // added.
                            bFnd = false;
                            for (int j = 0; !bFnd && j < modbus.Nodes.Count; j++)
                            {
                                if (modbus.Nodes[j].Tag.ToString() == _PORTA)
                                {
                                    // A port matches by its caption equal to the PORTA value, or
                                    // by the key "IDNODO_PORTA".
                                    if (modbus.Nodes[j].Text == dtNodo.Rows[i][_PORTA].ToString() ||
                                        modbus.Nodes[j].Key == dtNodo.Rows[i]["IDNODO"].ToString() + "_" + dtNodo.Rows[i][_PORTA].ToString())
                                    // per ethernet non ho "COMx" come chiave, ma id porta o tutto ciò che è nella stringa IPAdress
                                    {
                                        bFnd = true;
                                        porta = modbus.Nodes[j];
                                    }
                                }
                            }
                        }
                        if (!bFnd)
                        {
                            string s = dtNodo.Rows[i][_PORTA].ToString();
                            if (bModbusTCPIP)
                            {
                                // The port table is loaded at most once per call and reused for
                                // later rows. For Modbus TCP the PORTA value is replaced by the
                                // port's NOMEPORTA when a matching row exists.
                                if (dtPorte == null)
                                    dtPorte = _db.DaiPorte(Guid.Empty);
                                // Single quotes are doubled for the filter expression, e.g. O'x
                                // becomes the filter PORTA = 'O''x'.
                                DataView dvPorte = new DataView(dtPorte, "PORTA = '" + s.Replace("'", "''") + "'", "", DataViewRowState.CurrentRows);
                                if (dvPorte.Count > 0)
                                    s = dvPorte[0]["NOMEPORTA"].ToString();
                            }
                            // The key uses the raw PORTA value, so for Modbus TCP it differs
                            // from the displayed NOMEPORTA text.
                            string key = dtNodo.Rows[i]["IDNODO"].ToString() + "_" + dtNodo.Rows[i][_PORTA].ToString();
                            porta = modbus.Nodes.Add(key, s);
                            porta.Tag = _PORTA;
                            porta.Override.NodeAppearance.Image = -1;

                            // Ports get the default cursor; instrument nodes get the hand cursor
                            // to show they can be opened.
                            porta.Override.NodeAppearance.Cursor = Cursors.Default;
                        }

                        string caption1 = "(" + ((dtNodo.Rows[i]["INDIRIZZO_NR"].ToString().Length == 1) ? "0" : "")
                            + dtNodo.Rows[i]["INDIRIZZO_NR"].ToString() + ") " + dtNodo.Rows[i]["DESCRI"].ToString();
                        Guid key1 = (Guid)dtNodo.Rows[i]["IDDISPOSITIVO"];

                        // The key is the Guid string, used by GetNodeByKey. DataKey holds the Guid
                        // itself, which AfterSelect and ChiusoCurrentWorkPanel use to index
                        // _strumenti.
                        UltraTreeNode nodoStrumento = porta.Nodes.Add(key1.ToString(), caption1);
                        nodoStrumento.DataKey = key1;
                        nodoStrumento.Tag = _STRUMENTO;
                        nodoStrumento.Override.NodeAppearance.Image = -1;
                        nodoStrumento.Override.NodeAppearance.Cursor = Cursors.Hand;

                        // A new instrument starts with empty measure, parameter, alarm and state
                        // tables, and with its cycle neither blockable nor blocked.
                        Strumento str = new Strumento();
                        str.treeNode = nodoStrumento;
                        str.Descri = caption1;
                        str.idDispositivo = (Guid)key1;
                        str.Indirizzo = (Int32)dtNodo.Rows[i]["INDIRIZZO_NR"];
                        str.IsStrumentoIO = dtNodo.Rows[i]["IS_IO"].ToString() == "S";
                        str.ISAbilitato = dtNodo.Rows[i]["ABILITATO"].ToString() == "S";
                        
                        str.Misure = new Hashtable();
                        str.Parametri = new Hashtable();
                        str.Allarmi = new Hashtable();
                        str.Stati_in = new Hashtable();
                        str.Stati_out = new Hashtable();

                        str.CicloBloccabile = false;
                        str.CicloBloccato = false;

                        str.Nodo = nodeNodo.Text;
                        // Locale is true only when a local node id is set and the row's node
                        // equals it.
                        str.Locale = _idNodo != Guid.Empty && new Guid(dtNodo.Rows[i]["IDNODO"].ToString()) == _idNodo;
                        str.Porta = porta.Text;

                        str.HasExtraMailInfo = dtNodo.Rows[i]["EXTRAINFOMAIL_ABILITATO"].ToString() == "S";
                        CreaExtraContentMailDetail(dtInfoMail, key1, ref str.LstExtraContentMailDetail);
                        
                        str.Dettagli = new DataTable();
                        CreaTabellaDettaglio(str.Dettagli);
                        str.Formule_rif = new Hashtable();
                        str.Formule_Min = new Hashtable();
                        str.Formule_Max = new Hashtable();

                        // The date command codes are read only when ORA_CODCOM_IMP is non-null.
                        // Otherwise both stay unset and WithCMDForDate is false.
                        str.WithCMDForDate = !(dtNodo.Rows[i]["ORA_CODCOM_IMP"] == DBNull.Value);

                        if (str.WithCMDForDate)
                        {
                            str.ToConfigData_CodCom = dtNodo.Rows[i]["ORA_CODCOM_IMP"].ToString();
                            str.ToReadData_CodCom = dtNodo.Rows[i]["ORA_COMCOM_LETT"].ToString();
                        }

                        str.idModulo = new Guid(dtNodo.Rows[i]["IDMODULO"].ToString());
                        str.InErrPC = false;
                        // Non-Modbus instruments, where the column is null or "N", hide the cycle
                        // only when their module does not allow it. Any other value hides it
                        // always.
                        if (DBNull.Value.Equals(dtNodo.Rows[i]["MODBUS_ABILITATO"]) || dtNodo.Rows[i]["MODBUS_ABILITATO"].ToString() == "N")
                        {
                            str.HideCycle = !dtModuli.AllowCycle(_sConn, str.idModulo);
                        }
                        else
                            str.HideCycle = true;
                        // Hashtable.Add throws on a duplicate key. This branch runs only when no
                        // tree node already carries this Guid.
                        _strumenti.Add(key1, str);
                        _str.AggiungiStrumento(key1);
                    }
                }
            }

            // elimina quelli non più presenti
            bool found = false;
            Guid idStrEliminato = Guid.Empty;
            IDictionaryEnumerator ide = _strumenti.GetEnumerator();
            // Scans only until one instrument of the local node is found that is missing from the
            // database rows.
            while (!found && ide.MoveNext())
            {
                object[] tmp = { ((Strumento)ide.Value).idDispositivo };
                // Parent.Parent.Parent climbs from instrument to port, protocol and node, so only
                // instruments of this PC's node are candidates for removal.
                if (((Strumento)ide.Value).treeNode.Parent.Parent.Parent.Key == _idNodo.ToString() &&
                    dtNodo.Rows.Find(tmp) == null)
                {
                    ((Strumento)ide.Value).treeNode.Remove();
                    // The loop ends right after this removal, because calling MoveNext on a
                    // Hashtable after it has been modified throws.
                    _strumenti.Remove(((Strumento)ide.Value).idDispositivo);
                    idStrEliminato = ((Strumento)ide.Value).idDispositivo;
                    found = true;
                }
            }
            if (found)
            {
                // Realigns the monitoring table in the _str cache and drops the removed device
                // from it.
                _str.AllineaDataTableMonitoraggio();
                _str.RemoveDevice(idStrEliminato);
            }
        }

        /// <summary>
        /// apro form di monitoraggio dello strumento passato
        /// </summary>
        private void MonitoraggioStrumento(Strumento str)
        {
            int nIDCtrolToShow = AccessoPnl("MONITORAGGIO");
            if (nIDCtrolToShow != -1)
            {
                ((pnl.pnlStrumento)pnlWork.Controls[nIDCtrolToShow]).Locale = str.treeNode.Parent.Parent.Parent.Key == _idNodo.ToString();
                ((pnl.pnlStrumento)pnlWork.Controls[nIDCtrolToShow]).Connessione = _conn;

                // A failure while loading the instrument into the panel is only reported; the
                // panel is still shown below.
                try
                {
                    ((pnl.pnlStrumento)pnlWork.Controls[nIDCtrolToShow]).Strumento = str;
                }
                catch (Exception ex)
                {
                    STR_OnShowMessage("MonitoraggioStrumento: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " +
                    ((ex.InnerException != null) ? ex.InnerException.ToString() : ""), false);
                }
                for (int i = 0; i < nIDCtrolToShow; i++)
                {
                    pnlWork.Controls[i].Visible = false;
                }
                pnlWork.Controls[nIDCtrolToShow].Visible = true;
                // Marks a monitoring panel as open. ChiusoCurrentWorkPanel relies on this flag to
                // block the switch while a command is being sent.
                _currStrument = str.idDispositivo.ToString();
                _currStrumMon = true;
            }
        }

        /// <summary>
        /// Apro pannello di visualizzazione Dati SDCard
        /// </summary>
        private void SDCardStrumento(Guid ID, object IDModulo, string sSerie, string sText)
        {
            int nIDCtrolToShow = AccessoPnl("SDCARD_DATI");
            if (nIDCtrolToShow != -1)
            {
                ((pnl.pnlSDCard_Strumento)pnlWork.Controls[nIDCtrolToShow]).Caption = sText;
                ((pnl.pnlSDCard_Strumento)pnlWork.Controls[nIDCtrolToShow]).IDStrumento = ID;
                ((pnl.pnlSDCard_Strumento)pnlWork.Controls[nIDCtrolToShow]).IDModulo = IDModulo;
                ((pnl.pnlSDCard_Strumento)pnlWork.Controls[nIDCtrolToShow]).Serie = sSerie;// CPU_SERIE;
                for (int i = 0; i < nIDCtrolToShow; i++)
                {
                    pnlWork.Controls[i].Visible = false;
                }
                pnlWork.Controls[nIDCtrolToShow].Visible = true;
            }
        }

        /// <summary>
        /// Datalogger overload: the instrument is identified by a numeric id and the panel is
        /// always put in datalogger-only mode.
        /// </summary>
        private void SDCardStrumento(long ID, object IDModulo, string sSerie, string sText)
        {
            int nIDCtrolToShow = AccessoPnl("SDCARD_DATI");
            if (nIDCtrolToShow != -1)
            {
                ((pnl.pnlSDCard_Strumento)pnlWork.Controls[nIDCtrolToShow]).Caption = sText;
                ((pnl.pnlSDCard_Strumento)pnlWork.Controls[nIDCtrolToShow]).OnlyDatalogger = true;
                ((pnl.pnlSDCard_Strumento)pnlWork.Controls[nIDCtrolToShow]).IDStrumentoDL = ID;
                ((pnl.pnlSDCard_Strumento)pnlWork.Controls[nIDCtrolToShow]).IDModulo = IDModulo;
                ((pnl.pnlSDCard_Strumento)pnlWork.Controls[nIDCtrolToShow]).Serie = sSerie;// CPU_SERIE;
                for (int i = 0; i < nIDCtrolToShow; i++)
                {
                    pnlWork.Controls[i].Visible = false;
                }
                pnlWork.Controls[nIDCtrolToShow].Visible = true;
            }
        }

        /// <summary>
        ///  Apro form di NO LINK
        /// </summary>
        private void NoLinkStrumento(Strumento str)
        {
            int nIDCtrolToShow = AccessoPnl("NOLINK");
            if (nIDCtrolToShow != -1)
            {
                ((pnl.pnlNoLink)pnlWork.Controls[nIDCtrolToShow]).Strumento = str;
                for (int i = 0; i < nIDCtrolToShow; i++)
                {
                    pnlWork.Controls[i].Visible = false;
                }
                pnlWork.Controls[nIDCtrolToShow].Visible = true;
                // Records the open instrument but leaves _currStrumMon unchanged; the error, range
                // and disabled panels below do the same.
                _currStrument = str.idDispositivo.ToString();
            }
        }

        private void ErrorModeStrumento(Strumento str)
        {
            int nIDCtrolToShow = AccessoPnl("ERRORMODE");
            if (nIDCtrolToShow != -1)
            {
                ((pnl.pnlErrorMode)pnlWork.Controls[nIDCtrolToShow]).Strumento = str;
                for (int i = 0; i < nIDCtrolToShow; i++)
                {
                    pnlWork.Controls[i].Visible = false;
                }
                pnlWork.Controls[nIDCtrolToShow].Visible = true;
                _currStrument = str.idDispositivo.ToString();
            }
        }
        private void ErrorRangeModeStrumento(Strumento str)
        {
            int nIDCtrolToShow = AccessoPnl("ERRORRANGEMODE");
            if (nIDCtrolToShow != -1)
            {
                ((pnl.pnlErrorRangeMode)pnlWork.Controls[nIDCtrolToShow]).Strumento = str;
                for (int i = 0; i < nIDCtrolToShow; i++)
                {
                    pnlWork.Controls[i].Visible = false;
                }
                pnlWork.Controls[nIDCtrolToShow].Visible = true;
                _currStrument = str.idDispositivo.ToString();
            }
        }

        private void DisabledStrumento(Strumento str)
        {
            int nIDCtrolToShow = AccessoPnl("DISABLED");
            if (nIDCtrolToShow != -1)
            {
                ((pnl.pnlDisabled)pnlWork.Controls[nIDCtrolToShow]).Strumento = str;
                for (int i = 0; i < nIDCtrolToShow; i++)
                {
                    pnlWork.Controls[i].Visible = false;
                }
                pnlWork.Controls[nIDCtrolToShow].Visible = true;
                _currStrument = str.idDispositivo.ToString();
            }
        }



        /// <summary>
        /// Metodi privati x la gestione dell'albero sulla sn
        /// </summary>
        private void AlberoStrumenti_BeforeSelect(object sender, BeforeSelectEventArgs e)
        {
            // An empty selection is allowed through. A node without a tag is never selectable.
            if (e.NewSelections.Count == 0) return;
            if (e.NewSelections[0].Tag == null) { e.Cancel = true; return; }
            // Only the root, node, instrument, SD-card root and SD-card instrument nodes can be
            // selected; port and protocol nodes are cancelled.
            e.Cancel = e.NewSelections[0].Tag.ToString() != _NODO && 
                       e.NewSelections[0].Tag.ToString() != _ROOT &&
                       e.NewSelections[0].Tag.ToString() != _STRUMENTO &&
                       e.NewSelections[0].Tag.ToString() != _SDCARD_STR &&
                       e.NewSelections[0].Tag.ToString() != _SDCARD;
            // Even an allowed node is cancelled when the current work panel refuses to close.
            if (!e.Cancel)
                e.Cancel = !ChiusoCurrentWorkPanel(e);
        }


        /// <summary>
        /// Chiusura dell'eventuale pannello di lavoro corrente
        /// </summary>
        private bool ChiusoCurrentWorkPanel(BeforeSelectEventArgs e)
        {
            bool bContinua = true;
            if (e.NewSelections[0].Tag.ToString() == _STRUMENTO)
            {
                 try
                {
                    object x = e.NewSelections[0].DataKey;
                    Strumento str = (Strumento)_strumenti[x];

                    // Selecting the instrument already shown returns false, which cancels the
                    // selection and keeps the open panel.
                    if (_currStrument == str.idDispositivo.ToString()) return false;

                    // Instruments on this PC's node, in monitoring and with any measures, states
                    // or alarms, keep the monitoring panel open without closing it, unless a
                    // command is still being sent, in which case the switch is refused with a
                    // warning.
                    if ((Guid)e.NewSelections[0].Parent.Parent.Parent.DataKey == _idNodo)
                    // questo nodo appartiene a questo pc, il programma ha l'accesso completo
                    {
                        if (InMonitoraggio)
                        {
                            if (str.Misure.Count > 0 || str.Stati_in.Count > 0 || str.Stati_out.Count > 0 || str.Allarmi.Count > 0)
                            {
                                if (_currStrumMon)
                                {
                                    if (_pnlMon.ComandoInInvio)
                                    {
                                        MessageBox.Show(resourceMan.getString("wt_pnlComandi_ComandoInInvio", "Comando in invio"),
                                        	"", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        
                                        
                                        bContinua = false;
                                        
                                    }
                                    
                                }
                                else
                                    bContinua = ChiudiCurrentWorkPanel();
                            }
                            else
                                bContinua = ChiudiCurrentWorkPanel();
                        }
                        else
                            bContinua = ChiudiCurrentWorkPanel();
                    }
                    else
                    {
                        // Instruments on other nodes always close the current panel first.
                        bContinua = ChiudiCurrentWorkPanel();
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including an instrument missing from _strumenti, which leaves
                    // str null, refuses the selection.
                    STR_OnShowMessage("ChiusoCurrentWorkPanel: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " +
                        ((ex.InnerException != null) ? ex.InnerException.ToString() : ""), false);
                    bContinua = false;
                }
            }
            else if (!WorkingAreaInactive())
            {
                // For non-instrument nodes the panel is closed only when the working area is
                // active; otherwise the selection goes ahead.
                bContinua = ChiudiCurrentWorkPanel();
            }

            return bContinua;
        }

        /// <summary>
        /// Metodo generico di convalida delle voci di menù
        /// </summary>
        private void ConvalidaMenu()
        {
            // Each call revalidates its own menu area against the new selection: monitoring, node,
            // instrument, TPC, synoptic, setup, SD card and users.
            MONITORAGGIO_ConvalidaMenu();
            NODO_ConvalidaMenu();
            STRUM_ConvalidaMenu();
            
            TPC_ConvalidaMenu();
            
            Sinottico_ConvalidaMenu();
            SETUP_ConvalidaMenu();
            SDCard_ConvalidaMenu();
            Users_Root();
        }



        private void AlberoStrumenti_AfterSelect(object sender, SelectEventArgs e)
        {
            if (e.NewSelections.Count == 0 || e.NewSelections[0].Tag == null) return;
            ConvalidaMenu();

            // The root shows the TPC panel only when that panel exists and control 1 is hidden.
            // All controls are hidden first, since MostraPannelloLavoro is handed only the panel
            // name.
            if (e.NewSelections[0].Tag.ToString() == _ROOT && _pnlTPC != null
                && !pnlWork.Controls[1].Visible)
            {
                for (int i = 0; i < pnlWork.Controls.Count; i++)
                {
                    pnlWork.Controls[i].Visible = false;
                }
                MostraPannelloLavoro("TPC");
            }
            else if (e.NewSelections[0].Tag.ToString() == _STRUMENTO)
            {
                try
                {
                    object x = e.NewSelections[0].DataKey;
                    Strumento str = (Strumento)_strumenti[x];

                    if (_currStrument == str.idDispositivo.ToString()) return;

                    // The panel is chosen from the node's icon index: 5 disabled, 1 no link, then
                    // the error and range-error icons. Otherwise the monitoring panel opens only
                    // when the instrument has any data. If none of these holds, the current panel
                    // stays.
                    if ((Guid)e.NewSelections[0].Parent.Parent.Parent.DataKey == _idNodo)
                    // questo nodo appartiene a questo pc, il programma ha l'accesso completo
                    {
                        // Local instruments need monitoring to be active, while instruments of
                        // other nodes need read access to monitoring.
                        if (InMonitoraggio)
                        {
                            if ((int)e.NewSelections[0].Override.NodeAppearance.Image == 5)
                            {
                                DisabledStrumento(str);
                            }
                            else if ((int)e.NewSelections[0].Override.NodeAppearance.Image == 1)
                            {
                                NoLinkStrumento(str);
                            }
                            else if ((int)e.NewSelections[0].Override.NodeAppearance.Image == ICONA_ERRORMODE)
                            {
                                ErrorModeStrumento(str);
                            }
                            else if ((int)e.NewSelections[0].Override.NodeAppearance.Image == ICONA_ERRORRANGEMODE)
                            {
                                ErrorRangeModeStrumento(str);
                            }
                            else if (str.Misure.Count > 0 || str.Stati_in.Count > 0 || str.Stati_out.Count > 0 || str.Allarmi.Count > 0)
                            {
                                MonitoraggioStrumento(str);
                            }
                        }
                    }
                    else if (_bReadOnMonitoraggio)
                    {
                        if ((int)e.NewSelections[0].Override.NodeAppearance.Image == 5)
                        {
                            DisabledStrumento(str);
                        }
                        else if ((int)e.NewSelections[0].Override.NodeAppearance.Image == 1)
                        {
                            NoLinkStrumento(str);
                        }
                        else if ((int)e.NewSelections[0].Override.NodeAppearance.Image == ICONA_ERRORMODE)
                        {
                            ErrorModeStrumento(str);
                        }
                        else if ((int)e.NewSelections[0].Override.NodeAppearance.Image == ICONA_ERRORRANGEMODE)
                        {
                            ErrorRangeModeStrumento(str);
                        }
                        else if (str.Misure.Count > 0 || str.Stati_in.Count > 0 || str.Stati_out.Count > 0 || str.Allarmi.Count > 0)
                        {
                            MonitoraggioStrumento(str);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(resourceMan.getString("GenericError", "Errore generico: ") + ex.Message,
                        this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    STR_OnShowMessage("AlberoStrumenti_AfterSelect: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " +
                        ((ex.InnerException != null) ? ex.InnerException.ToString() : ""), false);
                }
            }
            else if (e.NewSelections[0].Tag.ToString() == _SDCARD_STR)
            {
                try
                {
                    // In datalogger-only mode the SD key is numeric and parsed as Int64. Otherwise
                    // it is parsed as a Guid before the lookup, so a key that is not a Guid ends
                    // up in the catch.
                    if (_bOnlyDatalogger)
                    {
                        if (_strumentiSD.Contains(e.NewSelections[0].DataKey))
                        {
                            SDCard_Strumento x = (SDCard_Strumento)_strumentiSD[e.NewSelections[0].DataKey];
                            SDCardStrumento(Convert.ToInt64(e.NewSelections[0].DataKey.ToString()), x.idModulo, x.Serie, e.NewSelections[0].Text);
                        }
                    }
                    else
                    {
                        Guid IDSD = new Guid(e.NewSelections[0].DataKey.ToString());

                        if (_strumentiSD.Contains(e.NewSelections[0].DataKey))
                        {
                            SDCard_Strumento x = (SDCard_Strumento)_strumentiSD[e.NewSelections[0].DataKey];
                            SDCardStrumento(IDSD, x.idModulo, x.Serie, e.NewSelections[0].Text);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(resourceMan.getString("GenericError", "Errore generico: ") + ex.Message,
                        this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    STR_OnShowMessage("AlberoStrumenti_AfterSelect: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " +
                        ((ex.InnerException != null) ? ex.InnerException.ToString() : ""), false);
                }
            }
            else if (e.NewSelections[0].Tag.ToString() == _SDCARD && _pnlSDTPC != null
                && !pnlWork.Controls[_iCTRLNr_TPCSD].Visible)
            {
                for (int i = 0; i < pnlWork.Controls.Count; i++)
                {
                    pnlWork.Controls[i].Visible = false;
                }
                MostraPannelloLavoro("SDCARD_TPC");
            }
        }

        /// <summary>
        /// Metodo che si occupa di determinare se il menù di nuovo strumento deve essere visualizzato
        /// </summary>
        private void Strum_ConvalidaMenu_NuovoStrumento()
        {
            bool b;
            try
            {  
                // The new-instrument menu is shown only when _Key.Exist is true, the user lacks
                // EliminaNodo but has Configura, and exactly one node is selected that is this
                // PC's node.
                if (_Key.Exist && !_user.IsAuthorized(Utilities.clsActualUser.autorizzazioni.EliminaNodo) &&
                    _user.IsAuthorized(Utilities.clsActualUser.autorizzazioni.Configura) &&
                    AlberoStrumenti.SelectedNodes.Count == 1 &&
                    AlberoStrumenti.SelectedNodes[0].Tag != null &&
                    AlberoStrumenti.SelectedNodes[0].Tag.ToString() == _NODO &&
                    (Guid)AlberoStrumenti.SelectedNodes[0].DataKey == _idNodo)
                    b = true;
                else
                    b = false;
            }
            catch (Exception ex)
            {
                // A failed check, such as a DataKey that is not a Guid, hides the menu instead of
                // letting the exception escape.
                STR_OnShowMessage("Strum_ConvalidaMenu_NuovoStrumento: " + ex.Message + " - " + ex.Source.ToString() + " - " + ex.StackTrace + " " +
                    ((ex.InnerException != null) ? ex.InnerException.ToString() : ""), false);
                b = false;
            }

            wt_mnuExplorer.Groups["MNU_CONFIG_NET"].Visible = b;
        }
    }
}
