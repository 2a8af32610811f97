/*
 * Declares the nested data types of the main form: a private enum for the instrument tree's busy
 * state, public structs for parameters, measures, states, instruments and SD-card instruments, and
 * private delegate types that fix the signatures of callbacks for alarms, closing, tree locking,
 * monitoring and messages. The structs nest: a Strumento groups its variables by kind in
 * Hashtables, and Misura and Strumento hold the UltraTreeNode that shows them.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using System.Threading;

using System.Management;

using AlnoTia.Utilities;

using AlnoTia.Dati;

using DBLibrary.Connessione;
using BLLibrary;
using PeltaDex;
using DBLibrary.Dati;

using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinExplorerBar;

using Infragistics.Win;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolTip;
using AlnoTia.pnl;
using AlnoTia.XML;
using Infragistics.Win.UltraWinGrid;
using AlnoTia.WSConfiguration;


namespace AlnoTia
{
	public partial class MDIMainForm : System.Windows.Forms.Form
	{
		#region Enumeratori private
		/// <summary>
		/// Releasing and freeing the tree both map to none, so only aggiornaMon and aggiornaPolling
		/// differ from the idle value 0.
		/// </summary>
		private enum StatoAlbero
		{
			none,
			aggiornaMon,
			aggiornaPolling,
			rilascio = none,
			libero = none
		}
		#endregion

		#region Strutture publiche

		/// <summary>
		/// A settable variable. Its limits are kept as values, LimiteMAX and LimiteMin, and also as
		/// Guid fields, IDMax and IDMin, beside them.
		/// </summary>
		public struct Parametro
		{
			public Guid idVar;
			public string Nome;
			public bool Principale;
			public bool Visualizza;
			public bool Impostazione;
			public bool Salva;
			public double Valore;
			public short Decimali;
			public string UdM;
			public string Tipo;
			public short nrOrder;
			public short nrDisplay;
			public Guid IDMax;
			public double LimiteMAX;
			public Guid IDMin;
			public double LimiteMin;
			public double Step;
		}

		/// <summary>
		/// Unlike Parametro, a measure has no Tipo, Step or setting flag, but it holds the tree
		/// node it is drawn in.
		/// </summary>
		public struct Misura
		{
			public Guid idVar;
			public string Nome;
			public bool Principale;
			public bool Visualizza;
			public bool Salva;
			public double Valore;
			public short Decimali;
			public string UdM;
			public short nrOrder;
			public short nrDisplay;
			public UltraTreeNode treeNode;
			public double LimiteMAX;
			public double LimiteMin;
		}

		/// <summary>
		/// A boolean variable; the icon fields choose how it is drawn, and prIcona ranks competing
		/// icons.
		/// </summary>
		public struct Stato
		{
			public Guid idVar;
			public string Nome;
			public string DescriUtente;
			public Boolean Valore;
			public short nrOrder;
			public Boolean Principale;
			public Boolean Visualizza;
			public Boolean Impostazione;
			public Boolean Salva;
			// Per gestione icone 
			public short nrIcona;		// 0 <= nrIcona < ICONE_COUNT
			public short nrIconaTPC;		// 0 <= nrIcona < ICONE_COUNT
			public short prIcona;		// Priorita' icona
			public bool isTWMIO_alarm;
		}

		/// <summary>
		/// One instrument in the tree: address, link details, monitoring state, and hash tables of
		/// its variables grouped by kind.
		/// </summary>
		public struct Strumento
		{
			/// <summary>
			/// Because Strumento is a struct, reading one out of a Hashtable yields a copy: changes
			/// to its scalar fields are lost unless the copy is stored back. The Hashtables,
			/// DataTables, list and tree node are shared by reference between copies.
			/// </summary>
			public Guid idDispositivo;
			public Guid idModulo;
			public bool ISAbilitato;
			public int Indirizzo;
			public string Descri;
			public string Note;
			public string DataConfig;
			public string UtenteConfig;

			public UltraTreeNode treeNode;

			/// <summary>
			/// Monitoring flags and the last registration and polling times, with IntervalRefresh
			/// as the polling interval.
			/// </summary>
			public bool InMonitoraggio;
			public bool InvioMailMonitoraggio;
			public DateTime LastReg;
			public DateTime LastPolling;
			public int IntervalRefresh;

			public bool InErrPC;
			public string Nodo;				//Per rete: indirizzo\nome nodo   Per ALNOTIA e' vuoto
			public string Porta;			//Per rete: #IP nodo   ---  Per modem: Nome porta  ---  Per ALNOTIA locale: Porta di collegamento
			public Boolean Locale;
			public bool CicloBloccabile;
			public bool CicloBloccato;

			public Boolean IsStrumentoIO;

			// Per ridisegnare i dati dello strumento
			public DataTable Dettagli;
			public DataTable BloccaCiclo;

			// Allarme (gestione caduta rete)
			public DateTime REMOTE_NOLINK_TimeAlarm;
			/// <summary>
			/// Countdown state for the remote no-link alarm, with flags recording whether its mails
			/// were sent.
			/// </summary>
			public TimeSpan REMOTE_NOLINK_Timer_CountDown;
			public bool REMOTE_NOLINK_SendMail;
			public bool REMOTE_ISNOLINK;
			public bool REMOTE_ALARM_SendMail;

			/// <summary>
			/// Variables of the instrument grouped by kind; each table is null until it is
			/// assigned.
			/// </summary>
			public Hashtable Misure;
			public Hashtable Allarmi;
			public Hashtable Parametri;
			public Hashtable Stati_in;
			public Hashtable Stati_out;
			public Hashtable Formule_rif;
			public Hashtable Formule_Min;
			public Hashtable Formule_Max;

			public bool HasExtraMailInfo;
			public System.Collections.Generic.List<ExtraInfoMail> LstExtraContentMailDetail;
			public string StatoMonitoraggio;

			public bool WithCMDForDate;
			public string ToReadData_CodCom;
			public string ToConfigData_CodCom;
			public bool HideCycle;
		}

		/// <summary>
		/// Unlike Strumento, the module id here is typed as object.
		/// </summary>
		public struct SDCard_Strumento
		{
			public object idModulo;
			public string Nome;
			public string Serie;
		}

		#endregion



		/// <summary>
		/// Each delegate matches one callback method, so the call can be passed to Invoke or
		/// BeginInvoke when it arrives off the UI thread.
		/// </summary>
		private delegate void SettaAllarmeSonoroCbk(bool bAbilita);

		private delegate void ForzaChiusuraCbk();
		private delegate void GestioneAlberoCbk(bool alberoOccupato, string sWho);
		private delegate void ResettaAttesaAlberoCbk(string sWho);
		
		private delegate void STR_OnAggiornaStatoCicloCbk(string sIDDisp, Boolean bInCorso);
		private delegate void STR_OnMonitoraggioCbk(BLLibrary.Strumenti.TIPO_LETTURA tipoLett, DataView dtLett, Guid IDStr);
		private delegate void STR_OnCicliAggiornatiCbk();
		private delegate void STR_OnMonitoringRefreshRequiredCbk();
		private delegate void STR_OnShowStateCbk(string msg, bool bShow);
		private delegate void STR_OnShowMessageCbk(string msg, bool bShow);
		private delegate void STR_OnStatoInvioComandoCbk(Costanti.STATO_INVIO stato, int iPNL);
		private delegate void STR_OnDiseccitaReleAllarmeCbk();
		private delegate void STR_OnEccitaReleAllarmeCbk();
		private delegate void STR_OnAggiornaVariabiliCbk(Hashtable ht);
		private delegate void FinalizzaChiusuraMonitoraggioCbk();
		private delegate void RiavviaMonitoraggioCbk();


	}
}
