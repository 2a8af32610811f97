/*
 * Shows one instrument in a WinForms panel: a large display and four small ones for measures and
 * parameters, a strip of 21 icon slots for output and input states plus an alarm light, a caption
 * icon for the instrument status, and an explorer bar of tabs for monitoring, IO monitoring,
 * commands, cycles, history, HACCP and date and time. The constructor wraps the designer controls
 * in the slot lists _ctrlsMis and _ctrlsIco. The Strumento setter then picks the visible tabs,
 * fills the displays, assigns icon slots through the staging table _dtIcone and SetupIcone, and
 * evaluates alarms. Later updates come through the Misure, Parametri, Stato_in, Stato_out and
 * Allarmi setters, which route to the "MonIO" panel when it is visible and to the normal
 * monitoring panel otherwise, then repaint displays and icons. GestioneAllarmi derives
 * _statoCorrente, which AggiornaIconaStato draws, and closing or switching tabs is refused while a
 * command is being sent.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

using Infragistics.Win.UltraWinChart;
using Infragistics.Win.UltraWinToolTip;

using DBLibrary.Dati;


using AlnoTia.Utilities;
using PeltaDex;
using Dbg = System.Diagnostics.Debug;

namespace AlnoTia.pnl
{
	/// <summary>
	/// Descrizione di riepilogo per pnlStrumento.
	/// </summary>
	public class pnlStrumento : wt_panel
	{
		/// <summary>
		/// These three strings are the explorer bar group keys and the default group texts set in
		/// InitializeComponent. SettaPanel looks the same groups up by literal strings, so both
		/// must stay equal to these values.
		/// </summary>
		private const string	_MON			= "Monitoraggio";
		private const string	_COM			= "Comando";
		private const string	_CIC			= "Cicli";

		/// <summary>
		/// Indices into imgConn, used by AggiornaIconaStato.
		/// </summary>
		private const int		ICONA_DIS		= 2;
		/// <summary>
		/// Both StatoStrumento.None and Abilitato without a running cycle map to ICONA_ABI, so
		/// those two cases look the same in the caption.
		/// </summary>
		private const int		ICONA_ABI		= 0;
		private const int		ICONA_ALL		= 1;
		private const int		ICONA_CIC		= 3;
		private const int		ICONA_PREALL	= 4;

		/// <summary>
		/// Values of iPNL for StatoAvanzamentoComando.
		/// </summary>
		public const int		PNLCOMANDI		= 0;
		public const int		PNLDATA			= 1;


		/// <summary>
		/// Stored boxed in _ctrlsIco, so a change to a local copy is lost unless written back with
		/// _ctrlsIco[i] = copy; every update here ends that way. Slots 0–15 are outputs, 17–19
		/// inputs and 20 the alarm light (wt_ic21).
		/// </summary>
		public struct			CTRLIco
		{
			/// <summary>
			/// Guid.Empty marks a slot with no variable; SetIcone and SetIconeAllarmi skip such
			/// slots, and ResetIcone and the Strumento setter put every slot back to it.
			/// </summary>
			public System.Guid	idVar;
			public Infragistics.Win.UltraWinEditors.UltraPictureBox	ico;
			/// <summary>
			/// Last state drawn for the slot; SetIcone compares the incoming Valore with it and
			/// repaints only on a difference.
			/// </summary>
			public bool			bStato;
			/// <summary>
			/// Index shared by imgEnabled, imgDisabled and imgTWMIO_Alarms; it is -1 until
			/// SetupIcone assigns an image number.
			/// </summary>
			public int			nrIco;
			public string		toolTip;
			public bool			bIsAlarm;

			/// <summary>
			/// These three fields describe a second variable placed on the same slot by SetupIcone;
			/// while that variable's state is true, SetIcone draws it instead of the main one.
			/// </summary>
			public System.Guid	idVar_pr;
			public string		toolTip_pr;
			public int			nrIco_pr;
			/// <summary>
			/// Variable that last painted the slot; SetupIcone sets it to Guid.Empty so that the
			/// next SetIcone repaints whichever variable wins.
			/// </summary>
			public System.Guid	current_idVar;
		}
		/// <summary>
		/// One large display; its index in _ctrlsMis is nrDisplay - 1. pnl is null only for display
		/// 1, which is never hidden.
		/// </summary>
		public struct			CTRLMis
		{
			/// <summary>
			/// Variable currently shown on the display; the Strumento setter sets it to Guid.Empty
			/// for displays 2 to 5 before filling them again.
			/// </summary>
			public System.Guid	idVar;
			public Infragistics.Win.Misc.UltraLabel	mis;
			public Infragistics.Win.Misc.UltraLabel	udm;
			public Infragistics.Win.Misc.UltraLabel descri;
			public System.Windows.Forms.Panel pnl;
		}

		#region Event

		/// <summary>
		/// Raised from wt_Ciclo_OnAggiornaCiclo with the device id and whether the cycle started,
		/// before this panel updates its own status icon.
		/// </summary>
		public delegate void AggiornaStatoCiclo(System.Guid IDDisp, bool bAvviato);
		public event AggiornaStatoCiclo OnAggiornaStatoCiclo;

		#endregion

		/// <summary>
		/// Only GestioneAllarmi changes this; until an alarm table arrives, the caption icon
		/// follows the Abilitato case.
		/// </summary>
		private AlnoTia.Dati.COSTANTI.StatoStrumento _statoCorrente	= AlnoTia.Dati.COSTANTI.StatoStrumento.Abilitato;

		/// <summary>
		/// Copied from wt_Ciclo.CicloAttivo after each cycle load and from cycle events; in the
		/// Abilitato state it chooses between ICONA_CIC and ICONA_ABI.
		/// </summary>
		bool _bCicloInCorso = false;

		/// <summary>
		/// Rows accumulate across SetupIcone calls for one instrument and are cleared only by the
		/// Strumento setter, which is why SetupIcone filters on TIPO.
		/// </summary>
		DataTable			_dtIcone	= new DataTable();
		/// <summary>
		/// Holds exactly five CTRLMis entries after construction, in display order, so index =
		/// nrDisplay - 1.
		/// </summary>
		ArrayList			_ctrlsMis	= new ArrayList(5);
		/// <summary>
		/// Holds 21 CTRLIco entries after construction; entry i wraps wt_ic(i+1).
		/// </summary>
		ArrayList			_ctrlsIco	= new ArrayList(21);

		/// <summary>
		/// False until Locale is set, so the command and date tabs stay hidden for an instrument
		/// assigned before Locale.
		/// </summary>
		bool _strumentoLocale = false;

		private System.Windows.Forms.Panel pnlWork;
		private System.Windows.Forms.ImageList imgConn;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipPanel;
		private System.Windows.Forms.ImageList imgToolBar;
		private System.Windows.Forms.ImageList imgEnabled;
		private System.Windows.Forms.Panel pnl_display4;
		private Infragistics.Win.Misc.UltraLabel wt_Descri4;
		private Infragistics.Win.Misc.UltraLabel wt_lblMis4;
		private Infragistics.Win.Misc.UltraLabel wt_lblUdM4;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_display4;
		private System.Windows.Forms.Panel pnl_display3;
		private Infragistics.Win.Misc.UltraLabel wt_Descri3;
		private Infragistics.Win.Misc.UltraLabel wt_lblMis3;
		private Infragistics.Win.Misc.UltraLabel wt_lblUdM3;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_display3;
		private System.Windows.Forms.Panel pnl_display2;
		private Infragistics.Win.Misc.UltraLabel wt_Descri2;
		private Infragistics.Win.Misc.UltraLabel wt_lblMis2;
		private Infragistics.Win.Misc.UltraLabel wt_lblUdM2;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_display2;
		private Infragistics.Win.Misc.UltraLabel wt_lblUdM1;
		private System.Windows.Forms.Panel pnl_display5;
		private Infragistics.Win.Misc.UltraLabel wt_Descri5;
		private Infragistics.Win.Misc.UltraLabel wt_lblMis5;
		private Infragistics.Win.Misc.UltraLabel wt_lblUdM5;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_display5;
		private Infragistics.Win.Misc.UltraLabel wt_lblMis1;
		private Infragistics.Win.Misc.UltraLabel wt_descri1;
		private System.Windows.Forms.Panel pnlIcons;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic21;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel1;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic19;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic16;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic14;
		private Infragistics.Win.Misc.UltraLabel wt_lblAllarmi;
		private Infragistics.Win.Misc.UltraLabel wt_lblInput;
		private Infragistics.Win.Misc.UltraLabel wt_lblOutput;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic11;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic13;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic9;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic20;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic17;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic12;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic8;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic18;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic15;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic7;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic5;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic10;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic6;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic4;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic3;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic2;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic1;
		private System.Windows.Forms.Panel pnlCaption;
		private Infragistics.Win.Misc.UltraLabel wt_lblEsci;
		private Infragistics.Win.Misc.UltraLabel wt_lblConnection;
		private Infragistics.Win.Misc.UltraLabel wt_caption;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_Display1;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar wt_MonitoraggioStrumento;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_MonitoraggioContainer;
		private pnlMonitoraggio wt_Monitoraggio;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_ComandiContainer;
		private pnlComandi wt_Comandi;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_CilciContainer;
		private pnlStrumento_Ciclo wt_Ciclo;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl ultraExplorerBarContainerControl1;
		private pnlMonitoraggio wt_MonIO;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl ultraExplorerBarContainerControl2;
		private pnlStrumento_Storico pnlStorico;
		private System.Windows.Forms.ImageList imgTWMIO_Alarms;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl ultraExplorerBarContainerControl3;
		private pnlStrumento_DataOra wt_DataOra;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl ultraExplorerBarContainerControl4;
		private pnlHACCP pnlHACCP;
		private System.Windows.Forms.ImageList imgDisabled;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// conn is only stored in _conn here; the cycle and history panels receive a connection
		/// only through the Connessione setter.
		/// </summary>
		public pnlStrumento(bool bCommand, bool bCiclo, DBLibrary.Connessione.DBConnection conn)
		{
			// Richiesto per la finestra di progettazione
			InitializeComponent();
			// With both flags false, the command and cycle groups and all group headers are
			// hidden. With only bCiclo false, just the cycle group is hidden. bCommand false with
			// bCiclo true hides nothing.
			if (!bCommand && !bCiclo)
			{
				pnlWork.Visible = false;
				wt_MonitoraggioStrumento.Groups[pnlStrumento._CIC].Visible = false;
				wt_MonitoraggioStrumento.Groups[pnlStrumento._COM].Visible = false;
				// With headers hidden and the command and cycle groups invisible, the user cannot
				// switch tabs from the header row.
				wt_MonitoraggioStrumento.GroupSettings.HeaderVisible = Infragistics.Win.DefaultableBoolean.False;
				pnlWork.Visible = true;
			}
			else if (!bCiclo)
			{
				pnlWork.Visible = false;
				wt_MonitoraggioStrumento.Groups[pnlStrumento._CIC].Visible = false;
				pnlWork.Visible = true;
			}

			_conn		= conn;
			
			// Tipo and Modificato are set here but not declared in this class.
			Tipo		= "MONITORAGGIO";
			Modificato	= false;

			// Must follow InitializeComponent, because SettaPanel looks up the explorer bar groups
			// and labels that it creates.
			SettaPanel();

			// Staging table for SetupIcone, one row per state that has an icon. Slots are assigned
			// by sorting on pos and pr.
			_dtIcone.Columns.Add("IDVAR", typeof(string));
			_dtIcone.Columns.Add("TIPO", typeof(string));
			_dtIcone.Columns.Add("tooltip", typeof(string));
			_dtIcone.Columns.Add("pos", typeof(int));
			_dtIcone.Columns.Add("nr", typeof(int));
			_dtIcone.Columns.Add("pr", typeof(int));
			_dtIcone.Columns.Add("stato", typeof(bool));

			// Entries are added in display order 1 to 5; the Strumento setter and AggiornaMisure
			// index this list with nrDisplay - 1.
			CTRLMis c_mis;
			c_mis						= new CTRLMis();
			c_mis.idVar					= System.Guid.Empty;
			c_mis.mis					= wt_lblMis1;
			c_mis.descri				= wt_descri1;
			c_mis.udm					= wt_lblUdM1;
			c_mis.pnl					= null;
			_ctrlsMis.Add(c_mis);

			c_mis						= new CTRLMis();
			c_mis.idVar					= System.Guid.Empty;
			c_mis.mis					= wt_lblMis2;
			c_mis.descri				= wt_Descri2;
			c_mis.udm					= wt_lblUdM2;
			c_mis.pnl					= pnl_display2;
			_ctrlsMis.Add(c_mis);

			c_mis						= new CTRLMis();
			c_mis.idVar					= System.Guid.Empty;
			c_mis.mis					= wt_lblMis3;
			c_mis.descri				= wt_Descri3;
			c_mis.udm					= wt_lblUdM3;
			c_mis.pnl					= pnl_display3;
			_ctrlsMis.Add(c_mis);

			c_mis						= new CTRLMis();
			c_mis.idVar					= System.Guid.Empty;
			c_mis.mis					= wt_lblMis4;
			c_mis.descri				= wt_Descri4;
			c_mis.udm					= wt_lblUdM4;
			c_mis.pnl					= pnl_display4;
			_ctrlsMis.Add(c_mis);

			c_mis						= new CTRLMis();
			c_mis.idVar					= System.Guid.Empty;
			c_mis.mis					= wt_lblMis5;
			c_mis.descri				= wt_Descri5;
			c_mis.udm					= wt_lblUdM5;
			c_mis.pnl					= pnl_display5;
			_ctrlsMis.Add(c_mis);


			// Slots are appended in wt_ic1 to wt_ic21 order; the ranges used elsewhere (0–15,
			// 17–19, 20) depend on this order. nrIco -1 means no image is chosen yet.
			CTRLIco c_ico;
			c_ico						= new CTRLIco();
			c_ico.idVar					= System.Guid.Empty;
			c_ico.bStato				= false;
			c_ico.nrIco					= -1;
			c_ico.ico					= wt_ic1;
			_ctrlsIco.Add(c_ico);

			c_ico = new CTRLIco();
			c_ico.idVar					= System.Guid.Empty;
			c_ico.bStato				= false;
			c_ico.bIsAlarm				= false;
			c_ico.nrIco					= -1;
			c_ico.ico					= wt_ic2;
			_ctrlsIco.Add(c_ico);
	
			c_ico						= new CTRLIco();
			c_ico.idVar					= System.Guid.Empty;
			c_ico.bStato				= false;
			c_ico.bIsAlarm				= false;
			c_ico.nrIco					= -1;
			c_ico.ico					= wt_ic3;
			_ctrlsIco.Add(c_ico);

			c_ico						= new CTRLIco();
			c_ico.idVar					= System.Guid.Empty;
			c_ico.bStato				= false;
			c_ico.bIsAlarm				= false;
			c_ico.nrIco					= -1;
			c_ico.ico					= wt_ic4;
			_ctrlsIco.Add(c_ico);

			c_ico						= new CTRLIco();
			c_ico.idVar					= System.Guid.Empty;
			c_ico.bStato				= false;
			c_ico.bIsAlarm				= false;
			c_ico.nrIco					= -1;
			c_ico.ico					= wt_ic5;
			_ctrlsIco.Add(c_ico);

			c_ico						= new CTRLIco();
			c_ico.idVar					= System.Guid.Empty;
			c_ico.bStato				= false;
			c_ico.bIsAlarm				= false;
			c_ico.nrIco					= -1;
			c_ico.ico					= wt_ic6;
			_ctrlsIco.Add(c_ico);

			c_ico						= new CTRLIco();
			c_ico.idVar					= System.Guid.Empty;
			c_ico.bStato				= false;
			c_ico.bIsAlarm				= false;
			c_ico.nrIco					= -1;
			c_ico.ico					= wt_ic7;
			_ctrlsIco.Add(c_ico);
	
			c_ico						= new CTRLIco();
			c_ico.idVar					= System.Guid.Empty;
			c_ico.bStato				= false;
			c_ico.bIsAlarm				= false;
			c_ico.nrIco					= -1;
			c_ico.ico					= wt_ic8;
			_ctrlsIco.Add(c_ico);

			c_ico						= new CTRLIco();
			c_ico.idVar					= System.Guid.Empty;
			c_ico.bStato				= false;
			c_ico.bIsAlarm				= false;
			c_ico.nrIco					= -1;
			c_ico.ico					= wt_ic9;
			_ctrlsIco.Add(c_ico);

			c_ico						= new CTRLIco();
			c_ico.idVar					= System.Guid.Empty;
			c_ico.bStato				= false;
			c_ico.bIsAlarm				= false;
			c_ico.nrIco					= -1;
			c_ico.ico					= wt_ic10;
			_ctrlsIco.Add(c_ico);

			c_ico						= new CTRLIco();
			c_ico.idVar					= System.Guid.Empty;
			c_ico.bStato				= false;
			c_ico.bIsAlarm				= false;
			c_ico.nrIco					= -1;
			c_ico.ico					= wt_ic11;
			_ctrlsIco.Add(c_ico);
	
			c_ico						= new CTRLIco();
			c_ico.idVar					= System.Guid.Empty;
			c_ico.bStato				= false;
			c_ico.bIsAlarm				= false;
			c_ico.nrIco					= -1;
			c_ico.ico					= wt_ic12;
			_ctrlsIco.Add(c_ico);

			c_ico						= new CTRLIco();
			c_ico.idVar					= System.Guid.Empty;
			c_ico.bStato				= false;
			c_ico.bIsAlarm				= false;
			c_ico.nrIco					= -1;
			c_ico.ico					= wt_ic13;
			_ctrlsIco.Add(c_ico);

			c_ico						= new CTRLIco();
			c_ico.idVar					= System.Guid.Empty;
			c_ico.bStato				= false;
			c_ico.bIsAlarm				= false;
			c_ico.nrIco					= -1;
			c_ico.ico					= wt_ic14;
			_ctrlsIco.Add(c_ico);

			c_ico						= new CTRLIco();
			c_ico.idVar					= System.Guid.Empty;
			c_ico.bStato				= false;
			c_ico.bIsAlarm				= false;
			c_ico.nrIco					= -1;
			c_ico.ico					= wt_ic15;
			_ctrlsIco.Add(c_ico);

			c_ico						= new CTRLIco();
			c_ico.idVar					= System.Guid.Empty;
			c_ico.bStato				= false;
			c_ico.bIsAlarm				= false;
			c_ico.nrIco					= -1;
			c_ico.ico					= wt_ic16;
			_ctrlsIco.Add(c_ico);

			c_ico						= new CTRLIco();
			c_ico.idVar					= System.Guid.Empty;
			c_ico.bStato				= false;
			c_ico.bIsAlarm				= false;
			c_ico.nrIco					= -1;
			c_ico.ico					= wt_ic17;
			_ctrlsIco.Add(c_ico);

			c_ico						= new CTRLIco();
			c_ico.idVar					= System.Guid.Empty;
			c_ico.bStato				= false;
			c_ico.bIsAlarm				= false;
			c_ico.nrIco					= -1;
			c_ico.ico					= wt_ic18;
			_ctrlsIco.Add(c_ico);

			c_ico						= new CTRLIco();
			c_ico.idVar					= System.Guid.Empty;
			c_ico.bStato				= false;
			c_ico.bIsAlarm				= false;
			c_ico.nrIco					= -1;
			c_ico.ico					= wt_ic19;
			_ctrlsIco.Add(c_ico);

			c_ico						= new CTRLIco();
			c_ico.idVar					= System.Guid.Empty;
			c_ico.bStato				= false;
			c_ico.bIsAlarm				= false;
			c_ico.nrIco					= -1;
			c_ico.ico					= wt_ic20;
			_ctrlsIco.Add(c_ico);

			c_ico						= new CTRLIco();
			c_ico.idVar					= System.Guid.Empty;
			c_ico.bStato				= false;
			c_ico.bIsAlarm				= false;
			c_ico.nrIco					= -1;
			c_ico.ico					= wt_ic21;
			_ctrlsIco.Add(c_ico);
			// Called once here; the history panel is set up again each time Strumento is assigned.
			this.pnlStorico.HideStep();
		}
		/// <summary> 
		/// Liberare le risorse in uso.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released when disposing; the designer's container owns
			// the image lists and the tooltip manager.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Codice generato da Progettazione componenti

		/// <summary> 
		/// Metodo necessario per il supporto della finestra di progettazione. Non modificare 
		/// il contenuto del metodo con l'editor di codice.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlStrumento));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
			Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup2 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
			Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup3 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
			Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup4 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
			Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup5 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
			Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup6 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
			Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup7 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
			Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
			this.wt_MonitoraggioContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
			this.wt_Monitoraggio = new AlnoTia.pnl.pnlMonitoraggio();
			this.wt_ComandiContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
			this.wt_Comandi = new AlnoTia.pnl.pnlComandi();
			this.wt_CilciContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
			this.wt_Ciclo = new AlnoTia.pnl.pnlStrumento_Ciclo();
			this.imgToolBar = new System.Windows.Forms.ImageList(this.components);
			this.imgConn = new System.Windows.Forms.ImageList(this.components);
			this.ultraExplorerBarContainerControl1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
			this.wt_MonIO = new AlnoTia.pnl.pnlMonitoraggio();
			this.ultraExplorerBarContainerControl2 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
			this.pnlStorico = new AlnoTia.pnl.pnlStrumento_Storico();
			this.ultraExplorerBarContainerControl4 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
			this.pnlHACCP = new AlnoTia.pnl.pnlHACCP();
			this.ultraExplorerBarContainerControl3 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
			this.wt_DataOra = new AlnoTia.pnl.pnlStrumento_DataOra();
			this.pnlWork = new System.Windows.Forms.Panel();
			this.pnl_display4 = new System.Windows.Forms.Panel();
			this.wt_Descri4 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblMis4 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblUdM4 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_display4 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.pnl_display3 = new System.Windows.Forms.Panel();
			this.wt_Descri3 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblMis3 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblUdM3 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_display3 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.pnl_display2 = new System.Windows.Forms.Panel();
			this.wt_Descri2 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblMis2 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblUdM2 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_display2 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_lblUdM1 = new Infragistics.Win.Misc.UltraLabel();
			this.pnl_display5 = new System.Windows.Forms.Panel();
			this.wt_Descri5 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblMis5 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblUdM5 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_display5 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_lblMis1 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_descri1 = new Infragistics.Win.Misc.UltraLabel();
			this.pnlIcons = new System.Windows.Forms.Panel();
			this.wt_ic21 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.wt_ic19 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic16 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic14 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_lblAllarmi = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblInput = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblOutput = new Infragistics.Win.Misc.UltraLabel();
			this.wt_ic11 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic13 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic9 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic20 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic17 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic12 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic8 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic18 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic15 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic7 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic5 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic10 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic6 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic4 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic3 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic2 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic1 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.pnlCaption = new System.Windows.Forms.Panel();
			this.wt_lblEsci = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblConnection = new Infragistics.Win.Misc.UltraLabel();
			this.wt_caption = new Infragistics.Win.Misc.UltraLabel();
			this.wt_Display1 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_MonitoraggioStrumento = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar();
			this.toolTipPanel = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			this.imgEnabled = new System.Windows.Forms.ImageList(this.components);
			this.imgTWMIO_Alarms = new System.Windows.Forms.ImageList(this.components);
			this.imgDisabled = new System.Windows.Forms.ImageList(this.components);
			this.wt_MonitoraggioContainer.SuspendLayout();
			this.ultraExplorerBarContainerControl1.SuspendLayout();
			this.wt_ComandiContainer.SuspendLayout();
			this.wt_CilciContainer.SuspendLayout();
			this.ultraExplorerBarContainerControl2.SuspendLayout();
			this.ultraExplorerBarContainerControl4.SuspendLayout();
			this.ultraExplorerBarContainerControl3.SuspendLayout();
			this.pnlWork.SuspendLayout();
			this.pnl_display4.SuspendLayout();
			this.pnl_display3.SuspendLayout();
			this.pnl_display2.SuspendLayout();
			this.pnl_display5.SuspendLayout();
			this.pnlIcons.SuspendLayout();
			this.pnlCaption.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.wt_MonitoraggioStrumento)).BeginInit();
			this.wt_MonitoraggioStrumento.SuspendLayout();
			this.SuspendLayout();
			// 
			// wt_MonitoraggioContainer
			// 
			this.wt_MonitoraggioContainer.Controls.Add(this.wt_Monitoraggio);
			this.wt_MonitoraggioContainer.Location = new System.Drawing.Point(1, 28);
			this.wt_MonitoraggioContainer.Name = "wt_MonitoraggioContainer";
			this.wt_MonitoraggioContainer.Size = new System.Drawing.Size(766, 37);
			this.wt_MonitoraggioContainer.TabIndex = 1;
			// 
			// wt_Monitoraggio
			// 
			this.wt_Monitoraggio.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			this.wt_Monitoraggio.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wt_Monitoraggio.Location = new System.Drawing.Point(0, 0);
			this.wt_Monitoraggio.Misure = null;
			this.wt_Monitoraggio.Modificato = false;
			this.wt_Monitoraggio.Name = "wt_Monitoraggio";
			this.wt_Monitoraggio.Parametri = null;
			this.wt_Monitoraggio.Size = new System.Drawing.Size(766, 37);
			this.wt_Monitoraggio.TabIndex = 0;
			this.wt_Monitoraggio.Tipo = "";
			// 
			// wt_ComandiContainer
			// 
			this.wt_ComandiContainer.Controls.Add(this.wt_Comandi);
			this.wt_ComandiContainer.Location = new System.Drawing.Point(-10000, -10000);
			this.wt_ComandiContainer.Name = "wt_ComandiContainer";
			this.wt_ComandiContainer.Size = new System.Drawing.Size(766, 64);
			this.wt_ComandiContainer.TabIndex = 2;
			this.wt_ComandiContainer.Visible = false;
			// 
			// wt_Comandi
			// 
			this.wt_Comandi.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wt_Comandi.Location = new System.Drawing.Point(0, 0);
			this.wt_Comandi.Modificato = false;
			this.wt_Comandi.Name = "wt_Comandi";
			this.wt_Comandi.Size = new System.Drawing.Size(766, 64);
			this.wt_Comandi.TabIndex = 0;
			this.wt_Comandi.Tipo = "";
			this.wt_Comandi.OnEnterParameter += new AlnoTia.pnl.pnlComandi.EnterParameter(this.wt_Comandi_OnEnterParameter);
			this.wt_Comandi.Enter += new System.EventHandler(this.wt_Comandi_Enter);
			this.wt_Comandi.InvioRichiesto += new AlnoTia.pnl.pnlComandi.InviaEvent(this.wt_Comandi_InvioRichiesto);
			// 
			// wt_CilciContainer
			// 
			this.wt_CilciContainer.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("wt_CilciContainer.BackgroundImage")));
			this.wt_CilciContainer.Controls.Add(this.wt_Ciclo);
			this.wt_CilciContainer.Location = new System.Drawing.Point(-10000, -10000);
			this.wt_CilciContainer.Name = "wt_CilciContainer";
			this.wt_CilciContainer.Size = new System.Drawing.Size(766, 91);
			this.wt_CilciContainer.TabIndex = 3;
			this.wt_CilciContainer.Visible = false;
			// 
			// wt_Ciclo
			// 
			this.wt_Ciclo.BackColor = System.Drawing.SystemColors.Control;
			this.wt_Ciclo.CicloBloccato = false;
			this.wt_Ciclo.Connessione = null;
			this.wt_Ciclo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wt_Ciclo.HoControlloCiclo = false;
			this.wt_Ciclo.IDStrumento = new System.Guid("00000000-0000-0000-0000-000000000000");
			this.wt_Ciclo.Location = new System.Drawing.Point(0, 0);
			this.wt_Ciclo.Modificato = false;
			this.wt_Ciclo.Name = "wt_Ciclo";
			this.wt_Ciclo.OnlyRead = false;
			this.wt_Ciclo.Size = new System.Drawing.Size(766, 91);
			this.wt_Ciclo.TabIndex = 0;
			this.wt_Ciclo.Tipo = "";
			this.wt_Ciclo.OnAggiornaCiclo += new AlnoTia.pnl.pnlStrumento_Ciclo.AggiornaCiclo(this.wt_Ciclo_OnAggiornaCiclo);
			// 
			// imgToolBar
			// 
			this.imgToolBar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgToolBar.ImageStream")));
			this.imgToolBar.TransparentColor = System.Drawing.Color.Transparent;
			this.imgToolBar.Images.SetKeyName(0, "Esci.ico");
			this.imgToolBar.Images.SetKeyName(1, "EsciHT.ico");
			// 
			// imgConn
			// 
			this.imgConn.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgConn.ImageStream")));
			this.imgConn.TransparentColor = System.Drawing.Color.Transparent;
			this.imgConn.Images.SetKeyName(0, "icostato-display-v.jpg");
			this.imgConn.Images.SetKeyName(1, "icostato-display-r.jpg");
			this.imgConn.Images.SetKeyName(2, "icostato-display-g.jpg");
			this.imgConn.Images.SetKeyName(3, "icostato-display-azzurra.jpg");
			this.imgConn.Images.SetKeyName(4, "icostato-display-gialla.jpg");
			// 
			// ultraExplorerBarContainerControl1
			// 
			this.ultraExplorerBarContainerControl1.Controls.Add(this.wt_MonIO);
			this.ultraExplorerBarContainerControl1.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraExplorerBarContainerControl1.Name = "ultraExplorerBarContainerControl1";
			this.ultraExplorerBarContainerControl1.Size = new System.Drawing.Size(766, 64);
			this.ultraExplorerBarContainerControl1.TabIndex = 4;
			this.ultraExplorerBarContainerControl1.Visible = false;
			// 
			// wt_MonIO
			// 
			this.wt_MonIO.BackColor = System.Drawing.SystemColors.ControlLight;
			this.wt_MonIO.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wt_MonIO.Location = new System.Drawing.Point(0, 0);
			this.wt_MonIO.Misure = null;
			this.wt_MonIO.Modificato = false;
			this.wt_MonIO.Name = "wt_MonIO";
			this.wt_MonIO.Parametri = null;
			this.wt_MonIO.Size = new System.Drawing.Size(766, 64);
			this.wt_MonIO.TabIndex = 1;
			this.wt_MonIO.Tipo = "";
			// 
			// ultraExplorerBarContainerControl2
			// 
			this.ultraExplorerBarContainerControl2.Controls.Add(this.pnlStorico);
			this.ultraExplorerBarContainerControl2.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraExplorerBarContainerControl2.Name = "ultraExplorerBarContainerControl2";
			this.ultraExplorerBarContainerControl2.Size = new System.Drawing.Size(766, 37);
			this.ultraExplorerBarContainerControl2.TabIndex = 5;
			this.ultraExplorerBarContainerControl2.Visible = false;
			// 
			// pnlStorico
			// 
			this.pnlStorico.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(116)), ((System.Byte)(121)));
			this.pnlStorico.Connessione = null;
			this.pnlStorico.DefaultVar = new System.Guid("00000000-0000-0000-0000-000000000000");
			this.pnlStorico.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlStorico.IsSDCard = false;
			this.pnlStorico.Location = new System.Drawing.Point(0, 0);
			this.pnlStorico.Modificato = false;
			this.pnlStorico.Name = "pnlStorico";
			this.pnlStorico.Size = new System.Drawing.Size(766, 37);
			this.pnlStorico.TabIndex = 1;
			this.pnlStorico.Tipo = "";
			// 
			// ultraExplorerBarContainerControl4
			// 
			this.ultraExplorerBarContainerControl4.Controls.Add(this.pnlHACCP);
			this.ultraExplorerBarContainerControl4.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraExplorerBarContainerControl4.Name = "ultraExplorerBarContainerControl4";
			this.ultraExplorerBarContainerControl4.Size = new System.Drawing.Size(766, 37);
			this.ultraExplorerBarContainerControl4.TabIndex = 7;
			this.ultraExplorerBarContainerControl4.Visible = false;
			// 
			// pnlHACCP
			// 
			this.pnlHACCP.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(116)), ((System.Byte)(121)));
			this.pnlHACCP.Connessione = null;
			this.pnlHACCP.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlHACCP.IDDisp = new System.Guid("00000000-0000-0000-0000-000000000000");
			this.pnlHACCP.Location = new System.Drawing.Point(0, 0);
			this.pnlHACCP.Modificato = false;
			this.pnlHACCP.Name = "pnlHACCP";
			this.pnlHACCP.Size = new System.Drawing.Size(766, 37);
			this.pnlHACCP.TabIndex = 0;
			this.pnlHACCP.Tipo = "";
			// 
			// ultraExplorerBarContainerControl3
			// 
			this.ultraExplorerBarContainerControl3.Controls.Add(this.wt_DataOra);
			this.ultraExplorerBarContainerControl3.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraExplorerBarContainerControl3.Name = "ultraExplorerBarContainerControl3";
			this.ultraExplorerBarContainerControl3.Size = new System.Drawing.Size(766, 37);
			this.ultraExplorerBarContainerControl3.TabIndex = 6;
			this.ultraExplorerBarContainerControl3.Visible = false;
			// 
			// wt_DataOra
			// 
			this.wt_DataOra.BackColor = System.Drawing.SystemColors.Control;
			this.wt_DataOra.CMDImp = "";
			this.wt_DataOra.CMDRead = "";
			this.wt_DataOra.ConnectionString = null;
			this.wt_DataOra.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wt_DataOra.IDStrumento = new System.Guid("00000000-0000-0000-0000-000000000000");
			this.wt_DataOra.Location = new System.Drawing.Point(0, 0);
			this.wt_DataOra.Modificato = false;
			this.wt_DataOra.Name = "wt_DataOra";
			this.wt_DataOra.OnlyRead = true;
			this.wt_DataOra.Size = new System.Drawing.Size(766, 37);
			this.wt_DataOra.TabIndex = 0;
			this.wt_DataOra.Tipo = "";
			this.wt_DataOra.InvioComando += new AlnoTia.pnl.pnlStrumento_DataOra.InviaEvent(this.wt_DataOra_InvioComando);
			// 
			// pnlWork
			// 
			this.pnlWork.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(116)), ((System.Byte)(121)));
			this.pnlWork.Controls.Add(this.pnl_display4);
			this.pnlWork.Controls.Add(this.pnl_display3);
			this.pnlWork.Controls.Add(this.pnl_display2);
			this.pnlWork.Controls.Add(this.wt_lblUdM1);
			this.pnlWork.Controls.Add(this.pnl_display5);
			this.pnlWork.Controls.Add(this.wt_lblMis1);
			this.pnlWork.Controls.Add(this.wt_descri1);
			this.pnlWork.Controls.Add(this.pnlIcons);
			this.pnlWork.Controls.Add(this.pnlCaption);
			this.pnlWork.Controls.Add(this.wt_Display1);
			this.pnlWork.Controls.Add(this.wt_MonitoraggioStrumento);
			this.pnlWork.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlWork.Location = new System.Drawing.Point(0, 0);
			this.pnlWork.Name = "pnlWork";
			this.pnlWork.Size = new System.Drawing.Size(770, 477);
			this.pnlWork.TabIndex = 31;
			// 
			// pnl_display4
			// 
			this.pnl_display4.Controls.Add(this.wt_Descri4);
			this.pnl_display4.Controls.Add(this.wt_lblMis4);
			this.pnl_display4.Controls.Add(this.wt_lblUdM4);
			this.pnl_display4.Controls.Add(this.wt_display4);
			this.pnl_display4.Location = new System.Drawing.Point(546, 112);
			this.pnl_display4.Name = "pnl_display4";
			this.pnl_display4.Size = new System.Drawing.Size(178, 74);
			this.pnl_display4.TabIndex = 52;
			// 
			// wt_Descri4
			// 
			appearance1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(101)));
			appearance1.FontData.BoldAsString = "True";
			appearance1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(209)), ((System.Byte)(214)), ((System.Byte)(216)));
			this.wt_Descri4.Appearance = appearance1;
			this.wt_Descri4.Location = new System.Drawing.Point(7, 52);
			this.wt_Descri4.Name = "wt_Descri4";
			this.wt_Descri4.Size = new System.Drawing.Size(142, 16);
			this.wt_Descri4.TabIndex = 42;
			this.wt_Descri4.Text = "Temperatura Ambiente";
			this.wt_Descri4.WrapText = false;
			// 
			// wt_lblMis4
			// 
			appearance2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(209)), ((System.Byte)(214)), ((System.Byte)(216)));
			appearance2.FontData.BoldAsString = "True";
			appearance2.FontData.ItalicAsString = "False";
			appearance2.FontData.Name = "LcdD";
			appearance2.FontData.SizeInPoints = 30F;
			appearance2.ForeColor = System.Drawing.Color.Black;
			appearance2.TextHAlignAsString = "Center";
			appearance2.TextVAlignAsString = "Middle";
			this.wt_lblMis4.Appearance = appearance2;
			this.wt_lblMis4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_lblMis4.Location = new System.Drawing.Point(3, 3);
			this.wt_lblMis4.Name = "wt_lblMis4";
			this.wt_lblMis4.Size = new System.Drawing.Size(120, 42);
			this.wt_lblMis4.TabIndex = 41;
			this.wt_lblMis4.Text = "-99.5";
			// 
			// wt_lblUdM4
			// 
			appearance3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(209)), ((System.Byte)(214)), ((System.Byte)(216)));
			appearance3.FontData.BoldAsString = "True";
			appearance3.FontData.SizeInPoints = 12F;
			appearance3.ForeColor = System.Drawing.Color.Gray;
			appearance3.TextHAlignAsString = "Right";
			appearance3.TextVAlignAsString = "Middle";
			this.wt_lblUdM4.Appearance = appearance3;
			this.wt_lblUdM4.Location = new System.Drawing.Point(108, 22);
			this.wt_lblUdM4.Name = "wt_lblUdM4";
			this.wt_lblUdM4.Size = new System.Drawing.Size(62, 22);
			this.wt_lblUdM4.TabIndex = 43;
			this.wt_lblUdM4.Text = "°C";
			// 
			// wt_display4
			// 
			this.wt_display4.AutoSize = true;
			this.wt_display4.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_display4.Image = ((object)(resources.GetObject("wt_display4.Image")));
			this.wt_display4.Location = new System.Drawing.Point(0, 0);
			this.wt_display4.Name = "wt_display4";
			this.wt_display4.Size = new System.Drawing.Size(179, 75);
			this.wt_display4.TabIndex = 40;
			// 
			// pnl_display3
			// 
			this.pnl_display3.Controls.Add(this.wt_Descri3);
			this.pnl_display3.Controls.Add(this.wt_lblMis3);
			this.pnl_display3.Controls.Add(this.wt_lblUdM3);
			this.pnl_display3.Controls.Add(this.wt_display3);
			this.pnl_display3.Location = new System.Drawing.Point(315, 36);
			this.pnl_display3.Name = "pnl_display3";
			this.pnl_display3.Size = new System.Drawing.Size(178, 74);
			this.pnl_display3.TabIndex = 53;
			// 
			// wt_Descri3
			// 
			appearance4.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(101)));
			appearance4.FontData.BoldAsString = "True";
			appearance4.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(209)), ((System.Byte)(214)), ((System.Byte)(216)));
			this.wt_Descri3.Appearance = appearance4;
			this.wt_Descri3.Location = new System.Drawing.Point(6, 52);
			this.wt_Descri3.Name = "wt_Descri3";
			this.wt_Descri3.Size = new System.Drawing.Size(142, 16);
			this.wt_Descri3.TabIndex = 39;
			this.wt_Descri3.Text = "Temperatura Ambiente";
			this.wt_Descri3.WrapText = false;
			// 
			// wt_lblMis3
			// 
			appearance5.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(209)), ((System.Byte)(214)), ((System.Byte)(216)));
			appearance5.FontData.BoldAsString = "True";
			appearance5.FontData.ItalicAsString = "False";
			appearance5.FontData.Name = "LcdD";
			appearance5.FontData.SizeInPoints = 30F;
			appearance5.ForeColor = System.Drawing.Color.Black;
			appearance5.TextHAlignAsString = "Center";
			appearance5.TextVAlignAsString = "Middle";
			this.wt_lblMis3.Appearance = appearance5;
			this.wt_lblMis3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_lblMis3.Location = new System.Drawing.Point(2, 3);
			this.wt_lblMis3.Name = "wt_lblMis3";
			this.wt_lblMis3.Size = new System.Drawing.Size(120, 42);
			this.wt_lblMis3.TabIndex = 38;
			this.wt_lblMis3.Text = "-99.5";
			// 
			// wt_lblUdM3
			// 
			appearance6.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(209)), ((System.Byte)(214)), ((System.Byte)(216)));
			appearance6.FontData.BoldAsString = "True";
			appearance6.FontData.SizeInPoints = 12F;
			appearance6.ForeColor = System.Drawing.Color.Gray;
			appearance6.TextHAlignAsString = "Right";
			appearance6.TextVAlignAsString = "Middle";
			this.wt_lblUdM3.Appearance = appearance6;
			this.wt_lblUdM3.Location = new System.Drawing.Point(108, 21);
			this.wt_lblUdM3.Name = "wt_lblUdM3";
			this.wt_lblUdM3.Size = new System.Drawing.Size(62, 22);
			this.wt_lblUdM3.TabIndex = 40;
			this.wt_lblUdM3.Text = "°C";
			// 
			// wt_display3
			// 
			this.wt_display3.AutoSize = true;
			this.wt_display3.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_display3.Image = ((object)(resources.GetObject("wt_display3.Image")));
			this.wt_display3.Location = new System.Drawing.Point(0, 0);
			this.wt_display3.Name = "wt_display3";
			this.wt_display3.Size = new System.Drawing.Size(179, 75);
			this.wt_display3.TabIndex = 37;
			// 
			// pnl_display2
			// 
			this.pnl_display2.Controls.Add(this.wt_Descri2);
			this.pnl_display2.Controls.Add(this.wt_lblMis2);
			this.pnl_display2.Controls.Add(this.wt_lblUdM2);
			this.pnl_display2.Controls.Add(this.wt_display2);
			this.pnl_display2.Location = new System.Drawing.Point(315, 112);
			this.pnl_display2.Name = "pnl_display2";
			this.pnl_display2.Size = new System.Drawing.Size(178, 74);
			this.pnl_display2.TabIndex = 51;
			// 
			// wt_Descri2
			// 
			appearance7.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(101)));
			appearance7.FontData.BoldAsString = "True";
			appearance7.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(209)), ((System.Byte)(214)), ((System.Byte)(216)));
			this.wt_Descri2.Appearance = appearance7;
			this.wt_Descri2.Location = new System.Drawing.Point(6, 52);
			this.wt_Descri2.Name = "wt_Descri2";
			this.wt_Descri2.Size = new System.Drawing.Size(142, 16);
			this.wt_Descri2.TabIndex = 35;
			this.wt_Descri2.Text = "Temperatura Ambiente";
			this.wt_Descri2.WrapText = false;
			// 
			// wt_lblMis2
			// 
			appearance8.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(209)), ((System.Byte)(214)), ((System.Byte)(216)));
			appearance8.FontData.BoldAsString = "True";
			appearance8.FontData.ItalicAsString = "False";
			appearance8.FontData.Name = "LcdD";
			appearance8.FontData.SizeInPoints = 30F;
			appearance8.ForeColor = System.Drawing.Color.Black;
			appearance8.TextHAlignAsString = "Center";
			appearance8.TextVAlignAsString = "Middle";
			this.wt_lblMis2.Appearance = appearance8;
			this.wt_lblMis2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_lblMis2.Location = new System.Drawing.Point(2, 2);
			this.wt_lblMis2.Name = "wt_lblMis2";
			this.wt_lblMis2.Size = new System.Drawing.Size(120, 42);
			this.wt_lblMis2.TabIndex = 34;
			this.wt_lblMis2.Text = "-99.5";
			// 
			// wt_lblUdM2
			// 
			appearance9.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(209)), ((System.Byte)(214)), ((System.Byte)(216)));
			appearance9.FontData.BoldAsString = "True";
			appearance9.FontData.SizeInPoints = 12F;
			appearance9.ForeColor = System.Drawing.Color.Gray;
			appearance9.TextHAlignAsString = "Right";
			appearance9.TextVAlignAsString = "Middle";
			this.wt_lblUdM2.Appearance = appearance9;
			this.wt_lblUdM2.Location = new System.Drawing.Point(108, 20);
			this.wt_lblUdM2.Name = "wt_lblUdM2";
			this.wt_lblUdM2.Size = new System.Drawing.Size(62, 22);
			this.wt_lblUdM2.TabIndex = 36;
			this.wt_lblUdM2.Text = "RH%";
			// 
			// wt_display2
			// 
			this.wt_display2.AutoSize = true;
			this.wt_display2.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_display2.Image = ((object)(resources.GetObject("wt_display2.Image")));
			this.wt_display2.Location = new System.Drawing.Point(0, 0);
			this.wt_display2.Name = "wt_display2";
			this.wt_display2.Size = new System.Drawing.Size(179, 75);
			this.wt_display2.TabIndex = 37;
			// 
			// wt_lblUdM1
			// 
			appearance10.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(209)), ((System.Byte)(214)), ((System.Byte)(216)));
			appearance10.FontData.BoldAsString = "True";
			appearance10.FontData.SizeInPoints = 16F;
			appearance10.ForeColor = System.Drawing.Color.Gray;
			appearance10.TextHAlignAsString = "Right";
			appearance10.TextVAlignAsString = "Middle";
			this.wt_lblUdM1.Appearance = appearance10;
			this.wt_lblUdM1.Location = new System.Drawing.Point(146, 134);
			this.wt_lblUdM1.Name = "wt_lblUdM1";
			this.wt_lblUdM1.Size = new System.Drawing.Size(100, 22);
			this.wt_lblUdM1.TabIndex = 47;
			this.wt_lblUdM1.Text = "°C";
			// 
			// pnl_display5
			// 
			this.pnl_display5.Controls.Add(this.wt_Descri5);
			this.pnl_display5.Controls.Add(this.wt_lblMis5);
			this.pnl_display5.Controls.Add(this.wt_lblUdM5);
			this.pnl_display5.Controls.Add(this.wt_display5);
			this.pnl_display5.Location = new System.Drawing.Point(546, 36);
			this.pnl_display5.Name = "pnl_display5";
			this.pnl_display5.Size = new System.Drawing.Size(178, 74);
			this.pnl_display5.TabIndex = 54;
			// 
			// wt_Descri5
			// 
			appearance11.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(101)));
			appearance11.FontData.BoldAsString = "True";
			appearance11.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(209)), ((System.Byte)(214)), ((System.Byte)(216)));
			this.wt_Descri5.Appearance = appearance11;
			this.wt_Descri5.Location = new System.Drawing.Point(7, 52);
			this.wt_Descri5.Name = "wt_Descri5";
			this.wt_Descri5.Size = new System.Drawing.Size(142, 16);
			this.wt_Descri5.TabIndex = 45;
			this.wt_Descri5.Text = "Temperatura Ambiente";
			this.wt_Descri5.WrapText = false;
			// 
			// wt_lblMis5
			// 
			appearance12.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(209)), ((System.Byte)(214)), ((System.Byte)(216)));
			appearance12.FontData.BoldAsString = "True";
			appearance12.FontData.ItalicAsString = "False";
			appearance12.FontData.Name = "LcdD";
			appearance12.FontData.SizeInPoints = 30F;
			appearance12.ForeColor = System.Drawing.Color.Black;
			appearance12.TextHAlignAsString = "Center";
			appearance12.TextVAlignAsString = "Middle";
			this.wt_lblMis5.Appearance = appearance12;
			this.wt_lblMis5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_lblMis5.Location = new System.Drawing.Point(3, 3);
			this.wt_lblMis5.Name = "wt_lblMis5";
			this.wt_lblMis5.Size = new System.Drawing.Size(120, 42);
			this.wt_lblMis5.TabIndex = 44;
			this.wt_lblMis5.Text = "-99.5";
			// 
			// wt_lblUdM5
			// 
			appearance13.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(209)), ((System.Byte)(214)), ((System.Byte)(216)));
			appearance13.FontData.BoldAsString = "True";
			appearance13.FontData.SizeInPoints = 12F;
			appearance13.ForeColor = System.Drawing.Color.Gray;
			appearance13.TextHAlignAsString = "Right";
			appearance13.TextVAlignAsString = "Middle";
			this.wt_lblUdM5.Appearance = appearance13;
			this.wt_lblUdM5.Location = new System.Drawing.Point(108, 22);
			this.wt_lblUdM5.Name = "wt_lblUdM5";
			this.wt_lblUdM5.Size = new System.Drawing.Size(62, 22);
			this.wt_lblUdM5.TabIndex = 46;
			this.wt_lblUdM5.Text = "°C";
			// 
			// wt_display5
			// 
			this.wt_display5.AutoSize = true;
			this.wt_display5.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_display5.Image = ((object)(resources.GetObject("wt_display5.Image")));
			this.wt_display5.Location = new System.Drawing.Point(0, 0);
			this.wt_display5.Name = "wt_display5";
			this.wt_display5.Size = new System.Drawing.Size(179, 75);
			this.wt_display5.TabIndex = 43;
			// 
			// wt_lblMis1
			// 
			appearance14.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(209)), ((System.Byte)(214)), ((System.Byte)(216)));
			appearance14.FontData.BoldAsString = "False";
			appearance14.FontData.ItalicAsString = "False";
			appearance14.FontData.Name = "LcdD";
			appearance14.FontData.SizeInPoints = 75F;
			appearance14.ForeColor = System.Drawing.Color.Black;
			appearance14.TextHAlignAsString = "Center";
			appearance14.TextVAlignAsString = "Middle";
			this.wt_lblMis1.Appearance = appearance14;
			this.wt_lblMis1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_lblMis1.Location = new System.Drawing.Point(12, 48);
			this.wt_lblMis1.Name = "wt_lblMis1";
			this.wt_lblMis1.Size = new System.Drawing.Size(235, 86);
			this.wt_lblMis1.TabIndex = 46;
			this.wt_lblMis1.Text = "-99.9";
			// 
			// wt_descri1
			// 
			appearance15.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(101)));
			appearance15.FontData.BoldAsString = "True";
			appearance15.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(209)), ((System.Byte)(214)), ((System.Byte)(216)));
			this.wt_descri1.Appearance = appearance15;
			this.wt_descri1.Location = new System.Drawing.Point(20, 164);
			this.wt_descri1.Name = "wt_descri1";
			this.wt_descri1.Size = new System.Drawing.Size(226, 14);
			this.wt_descri1.TabIndex = 45;
			this.wt_descri1.Text = "Temperatura Ambiente";
			this.wt_descri1.WrapText = false;
			// 
			// pnlIcons
			// 
			this.pnlIcons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlIcons.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(38)), ((System.Byte)(47)), ((System.Byte)(52)));
			this.pnlIcons.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlIcons.BackgroundImage")));
			this.pnlIcons.Controls.Add(this.wt_ic21);
			this.pnlIcons.Controls.Add(this.panel3);
			this.pnlIcons.Controls.Add(this.panel2);
			this.pnlIcons.Controls.Add(this.panel1);
			this.pnlIcons.Controls.Add(this.wt_ic19);
			this.pnlIcons.Controls.Add(this.wt_ic16);
			this.pnlIcons.Controls.Add(this.wt_ic14);
			this.pnlIcons.Controls.Add(this.wt_lblAllarmi);
			this.pnlIcons.Controls.Add(this.wt_lblInput);
			this.pnlIcons.Controls.Add(this.wt_lblOutput);
			this.pnlIcons.Controls.Add(this.wt_ic11);
			this.pnlIcons.Controls.Add(this.wt_ic13);
			this.pnlIcons.Controls.Add(this.wt_ic9);
			this.pnlIcons.Controls.Add(this.wt_ic20);
			this.pnlIcons.Controls.Add(this.wt_ic17);
			this.pnlIcons.Controls.Add(this.wt_ic12);
			this.pnlIcons.Controls.Add(this.wt_ic8);
			this.pnlIcons.Controls.Add(this.wt_ic18);
			this.pnlIcons.Controls.Add(this.wt_ic15);
			this.pnlIcons.Controls.Add(this.wt_ic7);
			this.pnlIcons.Controls.Add(this.wt_ic5);
			this.pnlIcons.Controls.Add(this.wt_ic10);
			this.pnlIcons.Controls.Add(this.wt_ic6);
			this.pnlIcons.Controls.Add(this.wt_ic4);
			this.pnlIcons.Controls.Add(this.wt_ic3);
			this.pnlIcons.Controls.Add(this.wt_ic2);
			this.pnlIcons.Controls.Add(this.wt_ic1);
			this.pnlIcons.Location = new System.Drawing.Point(0, 187);
			this.pnlIcons.Name = "pnlIcons";
			this.pnlIcons.Size = new System.Drawing.Size(768, 63);
			this.pnlIcons.TabIndex = 49;
			// 
			// wt_ic21
			// 
			appearance16.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_ic21.Appearance = appearance16;
			this.wt_ic21.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic21.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic21.Image = ((object)(resources.GetObject("wt_ic21.Image")));
			this.wt_ic21.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic21.Location = new System.Drawing.Point(688, 0);
			this.wt_ic21.Name = "wt_ic21";
			this.wt_ic21.Size = new System.Drawing.Size(33, 47);
			this.wt_ic21.TabIndex = 18;
			this.wt_ic21.DoubleClick += new System.EventHandler(this.VaiAllarmi);
			// 
			// panel3
			// 
			this.panel3.BackColor = System.Drawing.Color.White;
			this.panel3.ForeColor = System.Drawing.Color.White;
			this.panel3.Location = new System.Drawing.Point(687, 39);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(1, 12);
			this.panel3.TabIndex = 17;
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.White;
			this.panel2.ForeColor = System.Drawing.Color.White;
			this.panel2.Location = new System.Drawing.Point(585, 39);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(1, 12);
			this.panel2.TabIndex = 17;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.ForeColor = System.Drawing.Color.White;
			this.panel1.Location = new System.Drawing.Point(6, 39);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(1, 12);
			this.panel1.TabIndex = 16;
			// 
			// wt_ic19
			// 
			this.wt_ic19.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic19.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic19.Image = ((object)(resources.GetObject("wt_ic19.Image")));
			this.wt_ic19.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic19.Location = new System.Drawing.Point(620, 0);
			this.wt_ic19.Name = "wt_ic19";
			this.wt_ic19.Size = new System.Drawing.Size(33, 47);
			this.wt_ic19.TabIndex = 15;
			// 
			// wt_ic16
			// 
			this.wt_ic16.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic16.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic16.Image = ((object)(resources.GetObject("wt_ic16.Image")));
			this.wt_ic16.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic16.Location = new System.Drawing.Point(518, 0);
			this.wt_ic16.Name = "wt_ic16";
			this.wt_ic16.Size = new System.Drawing.Size(33, 47);
			this.wt_ic16.TabIndex = 15;
			// 
			// wt_ic14
			// 
			this.wt_ic14.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic14.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic14.Image = ((object)(resources.GetObject("wt_ic14.Image")));
			this.wt_ic14.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic14.Location = new System.Drawing.Point(450, 0);
			this.wt_ic14.Name = "wt_ic14";
			this.wt_ic14.Size = new System.Drawing.Size(33, 47);
			this.wt_ic14.TabIndex = 14;
			// 
			// wt_lblAllarmi
			// 
			appearance17.BackColor = System.Drawing.Color.Transparent;
			appearance17.FontData.BoldAsString = "True";
			appearance17.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(116)), ((System.Byte)(121)));
			this.wt_lblAllarmi.Appearance = appearance17;
			this.wt_lblAllarmi.Location = new System.Drawing.Point(692, 49);
			this.wt_lblAllarmi.Name = "wt_lblAllarmi";
			this.wt_lblAllarmi.Size = new System.Drawing.Size(226, 14);
			this.wt_lblAllarmi.TabIndex = 0;
			this.wt_lblAllarmi.Text = "Allarmi";
			// 
			// wt_lblInput
			// 
			appearance18.BackColor = System.Drawing.Color.Transparent;
			appearance18.FontData.BoldAsString = "True";
			appearance18.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(116)), ((System.Byte)(121)));
			this.wt_lblInput.Appearance = appearance18;
			this.wt_lblInput.Location = new System.Drawing.Point(589, 49);
			this.wt_lblInput.Name = "wt_lblInput";
			this.wt_lblInput.Size = new System.Drawing.Size(91, 14);
			this.wt_lblInput.TabIndex = 0;
			this.wt_lblInput.Text = "Input";
			// 
			// wt_lblOutput
			// 
			appearance19.BackColor = System.Drawing.Color.Transparent;
			appearance19.FontData.BoldAsString = "True";
			appearance19.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(116)), ((System.Byte)(121)));
			this.wt_lblOutput.Appearance = appearance19;
			this.wt_lblOutput.Location = new System.Drawing.Point(6, 49);
			this.wt_lblOutput.Name = "wt_lblOutput";
			this.wt_lblOutput.Size = new System.Drawing.Size(226, 14);
			this.wt_lblOutput.TabIndex = 0;
			this.wt_lblOutput.Text = "Output";
			// 
			// wt_ic11
			// 
			this.wt_ic11.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic11.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic11.Image = ((object)(resources.GetObject("wt_ic11.Image")));
			this.wt_ic11.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic11.Location = new System.Drawing.Point(348, 0);
			this.wt_ic11.Name = "wt_ic11";
			this.wt_ic11.Size = new System.Drawing.Size(33, 47);
			this.wt_ic11.TabIndex = 13;
			// 
			// wt_ic13
			// 
			this.wt_ic13.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic13.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic13.Image = ((object)(resources.GetObject("wt_ic13.Image")));
			this.wt_ic13.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic13.Location = new System.Drawing.Point(416, 0);
			this.wt_ic13.Name = "wt_ic13";
			this.wt_ic13.Size = new System.Drawing.Size(33, 47);
			this.wt_ic13.TabIndex = 11;
			// 
			// wt_ic9
			// 
			this.wt_ic9.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic9.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic9.Image = ((object)(resources.GetObject("wt_ic9.Image")));
			this.wt_ic9.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic9.Location = new System.Drawing.Point(280, 0);
			this.wt_ic9.Name = "wt_ic9";
			this.wt_ic9.Size = new System.Drawing.Size(33, 47);
			this.wt_ic9.TabIndex = 10;
			// 
			// wt_ic20
			// 
			this.wt_ic20.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic20.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic20.Image = ((object)(resources.GetObject("wt_ic20.Image")));
			this.wt_ic20.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic20.Location = new System.Drawing.Point(654, 0);
			this.wt_ic20.Name = "wt_ic20";
			this.wt_ic20.Size = new System.Drawing.Size(33, 47);
			this.wt_ic20.TabIndex = 9;
			// 
			// wt_ic17
			// 
			this.wt_ic17.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic17.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic17.Image = ((object)(resources.GetObject("wt_ic17.Image")));
			this.wt_ic17.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic17.Location = new System.Drawing.Point(552, 0);
			this.wt_ic17.Name = "wt_ic17";
			this.wt_ic17.Size = new System.Drawing.Size(33, 47);
			this.wt_ic17.TabIndex = 9;
			// 
			// wt_ic12
			// 
			this.wt_ic12.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic12.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic12.Image = ((object)(resources.GetObject("wt_ic12.Image")));
			this.wt_ic12.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic12.Location = new System.Drawing.Point(382, 0);
			this.wt_ic12.Name = "wt_ic12";
			this.wt_ic12.Size = new System.Drawing.Size(33, 47);
			this.wt_ic12.TabIndex = 8;
			// 
			// wt_ic8
			// 
			this.wt_ic8.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic8.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic8.Image = ((object)(resources.GetObject("wt_ic8.Image")));
			this.wt_ic8.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic8.Location = new System.Drawing.Point(246, 0);
			this.wt_ic8.Name = "wt_ic8";
			this.wt_ic8.Size = new System.Drawing.Size(33, 47);
			this.wt_ic8.TabIndex = 7;
			// 
			// wt_ic18
			// 
			this.wt_ic18.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic18.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic18.Image = ((object)(resources.GetObject("wt_ic18.Image")));
			this.wt_ic18.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic18.Location = new System.Drawing.Point(586, 0);
			this.wt_ic18.Name = "wt_ic18";
			this.wt_ic18.Size = new System.Drawing.Size(33, 47);
			this.wt_ic18.TabIndex = 6;
			// 
			// wt_ic15
			// 
			this.wt_ic15.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic15.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic15.Image = ((object)(resources.GetObject("wt_ic15.Image")));
			this.wt_ic15.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic15.Location = new System.Drawing.Point(484, 0);
			this.wt_ic15.Name = "wt_ic15";
			this.wt_ic15.Size = new System.Drawing.Size(33, 47);
			this.wt_ic15.TabIndex = 6;
			// 
			// wt_ic7
			// 
			this.wt_ic7.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic7.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic7.Image = ((object)(resources.GetObject("wt_ic7.Image")));
			this.wt_ic7.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic7.Location = new System.Drawing.Point(212, 0);
			this.wt_ic7.Name = "wt_ic7";
			this.wt_ic7.Size = new System.Drawing.Size(33, 47);
			this.wt_ic7.TabIndex = 5;
			// 
			// wt_ic5
			// 
			this.wt_ic5.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic5.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic5.Image = ((object)(resources.GetObject("wt_ic5.Image")));
			this.wt_ic5.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic5.Location = new System.Drawing.Point(144, 0);
			this.wt_ic5.Name = "wt_ic5";
			this.wt_ic5.Size = new System.Drawing.Size(33, 47);
			this.wt_ic5.TabIndex = 4;
			// 
			// wt_ic10
			// 
			this.wt_ic10.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic10.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic10.Image = ((object)(resources.GetObject("wt_ic10.Image")));
			this.wt_ic10.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic10.Location = new System.Drawing.Point(314, 0);
			this.wt_ic10.Name = "wt_ic10";
			this.wt_ic10.Size = new System.Drawing.Size(33, 47);
			this.wt_ic10.TabIndex = 3;
			// 
			// wt_ic6
			// 
			this.wt_ic6.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic6.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic6.Image = ((object)(resources.GetObject("wt_ic6.Image")));
			this.wt_ic6.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic6.Location = new System.Drawing.Point(178, 0);
			this.wt_ic6.Name = "wt_ic6";
			this.wt_ic6.Size = new System.Drawing.Size(33, 47);
			this.wt_ic6.TabIndex = 2;
			// 
			// wt_ic4
			// 
			this.wt_ic4.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic4.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic4.Image = ((object)(resources.GetObject("wt_ic4.Image")));
			this.wt_ic4.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic4.Location = new System.Drawing.Point(110, 0);
			this.wt_ic4.Name = "wt_ic4";
			this.wt_ic4.Size = new System.Drawing.Size(33, 47);
			this.wt_ic4.TabIndex = 1;
			// 
			// wt_ic3
			// 
			this.wt_ic3.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic3.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic3.Image = ((object)(resources.GetObject("wt_ic3.Image")));
			this.wt_ic3.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic3.Location = new System.Drawing.Point(76, 0);
			this.wt_ic3.Name = "wt_ic3";
			this.wt_ic3.Size = new System.Drawing.Size(33, 47);
			this.wt_ic3.TabIndex = 0;
			// 
			// wt_ic2
			// 
			this.wt_ic2.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic2.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic2.Image = ((object)(resources.GetObject("wt_ic2.Image")));
			this.wt_ic2.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic2.Location = new System.Drawing.Point(42, 0);
			this.wt_ic2.Name = "wt_ic2";
			this.wt_ic2.Size = new System.Drawing.Size(33, 47);
			this.wt_ic2.TabIndex = 0;
			// 
			// wt_ic1
			// 
			this.wt_ic1.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic1.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic1.Image = ((object)(resources.GetObject("wt_ic1.Image")));
			this.wt_ic1.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic1.Location = new System.Drawing.Point(8, 0);
			this.wt_ic1.Name = "wt_ic1";
			this.wt_ic1.Size = new System.Drawing.Size(33, 47);
			this.wt_ic1.TabIndex = 0;
			// 
			// pnlCaption
			// 
			this.pnlCaption.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(102)));
			this.pnlCaption.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlCaption.Controls.Add(this.wt_lblEsci);
			this.pnlCaption.Controls.Add(this.wt_lblConnection);
			this.pnlCaption.Controls.Add(this.wt_caption);
			this.pnlCaption.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlCaption.Location = new System.Drawing.Point(0, 0);
			this.pnlCaption.Name = "pnlCaption";
			this.pnlCaption.Size = new System.Drawing.Size(770, 30);
			this.pnlCaption.TabIndex = 48;
			// 
			// wt_lblEsci
			// 
			this.wt_lblEsci.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			appearance20.Image = ((object)(resources.GetObject("appearance20.Image")));
			this.wt_lblEsci.Appearance = appearance20;
			this.wt_lblEsci.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance21.Image = ((object)(resources.GetObject("appearance21.Image")));
			this.wt_lblEsci.HotTrackAppearance = appearance21;
			this.wt_lblEsci.ImageList = this.imgToolBar;
			this.wt_lblEsci.ImageSize = new System.Drawing.Size(33, 26);
			this.wt_lblEsci.Location = new System.Drawing.Point(690, 1);
			this.wt_lblEsci.Name = "wt_lblEsci";
			this.wt_lblEsci.Size = new System.Drawing.Size(33, 26);
			this.wt_lblEsci.TabIndex = 29;
			this.wt_lblEsci.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.wt_lblEsci.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_lblEsci.Click += new System.EventHandler(this.lblEsci_Click);
			// 
			// wt_lblConnection
			// 
			this.wt_lblConnection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			appearance22.Image = "icostato-display-v.jpg";
			this.wt_lblConnection.Appearance = appearance22;
			this.wt_lblConnection.ImageList = this.imgConn;
			this.wt_lblConnection.ImageSize = new System.Drawing.Size(42, 16);
			this.wt_lblConnection.Location = new System.Drawing.Point(726, 0);
			this.wt_lblConnection.Name = "wt_lblConnection";
			this.wt_lblConnection.Size = new System.Drawing.Size(42, 16);
			this.wt_lblConnection.TabIndex = 29;
			// 
			// wt_caption
			// 
			this.wt_caption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance23.ForeColor = System.Drawing.Color.White;
			appearance23.TextVAlignAsString = "Middle";
			this.wt_caption.Appearance = appearance23;
			this.wt_caption.BackColorInternal = System.Drawing.Color.Transparent;
			this.wt_caption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_caption.Location = new System.Drawing.Point(4, 2);
			this.wt_caption.Name = "wt_caption";
			this.wt_caption.Size = new System.Drawing.Size(628, 22);
			this.wt_caption.TabIndex = 26;
			this.wt_caption.Text = "... Strumento ....";
			this.wt_caption.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			this.wt_caption.WrapText = false;
			// 
			// wt_Display1
			// 
			this.wt_Display1.AutoSize = true;
			this.wt_Display1.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_Display1.Image = ((object)(resources.GetObject("wt_Display1.Image")));
			this.wt_Display1.Location = new System.Drawing.Point(8, 36);
			this.wt_Display1.Name = "wt_Display1";
			this.wt_Display1.Size = new System.Drawing.Size(254, 152);
			this.wt_Display1.TabIndex = 50;
			// 
			// wt_MonitoraggioStrumento
			// 
			this.wt_MonitoraggioStrumento.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance24.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance24.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			this.wt_MonitoraggioStrumento.Appearance = appearance24;
			this.wt_MonitoraggioStrumento.Controls.Add(this.wt_MonitoraggioContainer);
			this.wt_MonitoraggioStrumento.Controls.Add(this.wt_ComandiContainer);
			this.wt_MonitoraggioStrumento.Controls.Add(this.wt_CilciContainer);
			this.wt_MonitoraggioStrumento.Controls.Add(this.ultraExplorerBarContainerControl1);
			this.wt_MonitoraggioStrumento.Controls.Add(this.ultraExplorerBarContainerControl2);
			this.wt_MonitoraggioStrumento.Controls.Add(this.ultraExplorerBarContainerControl3);
			this.wt_MonitoraggioStrumento.Controls.Add(this.ultraExplorerBarContainerControl4);
			ultraExplorerBarGroup1.Container = this.wt_MonitoraggioContainer;
			ultraExplorerBarGroup1.Key = pnlStrumento._MON;
			appearance25.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(0)), ((System.Byte)(0)));
			appearance25.BackColorAlpha = Infragistics.Win.Alpha.Transparent;
			ultraExplorerBarGroup1.Settings.AppearancesLarge.Appearance = appearance25;
			appearance26.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
			ultraExplorerBarGroup1.Settings.AppearancesSmall.Appearance = appearance26;
			ultraExplorerBarGroup1.Settings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
			ultraExplorerBarGroup1.Text = pnlStrumento._MON;
			ultraExplorerBarGroup2.Container = this.ultraExplorerBarContainerControl1;
			ultraExplorerBarGroup2.Key = "MonIO";
			ultraExplorerBarGroup2.Settings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
			ultraExplorerBarGroup2.Text = pnlStrumento._MON;
			ultraExplorerBarGroup2.Visible = false;
			ultraExplorerBarGroup3.Container = this.wt_ComandiContainer;
			ultraExplorerBarGroup3.Key = pnlStrumento._COM;
			ultraExplorerBarGroup3.Settings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
			ultraExplorerBarGroup3.Text = pnlStrumento._COM;
			ultraExplorerBarGroup4.Container = this.wt_CilciContainer;
			ultraExplorerBarGroup4.Key = pnlStrumento._CIC;
			ultraExplorerBarGroup4.Settings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
			ultraExplorerBarGroup4.Text = pnlStrumento._CIC;
			ultraExplorerBarGroup5.Container = this.ultraExplorerBarContainerControl2;
			ultraExplorerBarGroup5.Key = "STORICO";
			ultraExplorerBarGroup5.Settings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
			ultraExplorerBarGroup5.Text = "storico";
			ultraExplorerBarGroup6.Container = this.ultraExplorerBarContainerControl4;
			ultraExplorerBarGroup6.Key = "HACCP";
			ultraExplorerBarGroup6.Settings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
			ultraExplorerBarGroup6.Text = "HACCP";
			ultraExplorerBarGroup7.Container = this.ultraExplorerBarContainerControl3;
			ultraExplorerBarGroup7.Key = "DATA_ORA";
			ultraExplorerBarGroup7.Settings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
			ultraExplorerBarGroup7.Text = "data e ore";
			this.wt_MonitoraggioStrumento.Groups.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup[] {
																															  ultraExplorerBarGroup1,
																															  ultraExplorerBarGroup2,
																															  ultraExplorerBarGroup3,
																															  ultraExplorerBarGroup4,
																															  ultraExplorerBarGroup5,
																															  ultraExplorerBarGroup6,
																															  ultraExplorerBarGroup7});
			appearance27.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(123)), ((System.Byte)(133)), ((System.Byte)(138)));
			appearance27.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(102)));
			appearance27.BackGradientStyle = Infragistics.Win.GradientStyle.GlassTop50;
			appearance27.FontData.BoldAsString = "True";
			appearance27.FontData.Name = "Microsoft Sans Serif";
			appearance27.FontData.SizeInPoints = 9F;
			appearance27.ForeColor = System.Drawing.Color.White;
			this.wt_MonitoraggioStrumento.GroupSettings.AppearancesSmall.HeaderAppearance = appearance27;
			appearance28.BorderColor = System.Drawing.Color.Transparent;
			appearance28.BorderColor2 = System.Drawing.Color.Transparent;
			this.wt_MonitoraggioStrumento.GroupSettings.AppearancesSmall.HeaderHotTrackAppearance = appearance28;
			this.wt_MonitoraggioStrumento.GroupSettings.BorderStyleItemArea = Infragistics.Win.UIElementBorderStyle.None;
			this.wt_MonitoraggioStrumento.GroupSettings.HotTracking = Infragistics.Win.DefaultableBoolean.False;
			this.wt_MonitoraggioStrumento.GroupSettings.ItemAreaOuterMargins.Bottom = 0;
			this.wt_MonitoraggioStrumento.GroupSettings.ItemAreaOuterMargins.Left = 0;
			this.wt_MonitoraggioStrumento.GroupSettings.ItemAreaOuterMargins.Right = 0;
			this.wt_MonitoraggioStrumento.GroupSettings.ItemAreaOuterMargins.Top = 0;
			this.wt_MonitoraggioStrumento.Location = new System.Drawing.Point(1, 248);
			this.wt_MonitoraggioStrumento.Name = "wt_MonitoraggioStrumento";
			this.wt_MonitoraggioStrumento.ShowDefaultContextMenu = false;
			this.wt_MonitoraggioStrumento.Size = new System.Drawing.Size(768, 228);
			this.wt_MonitoraggioStrumento.Style = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarStyle.Listbar;
			this.wt_MonitoraggioStrumento.TabIndex = 34;
			this.wt_MonitoraggioStrumento.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			this.wt_MonitoraggioStrumento.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_MonitoraggioStrumento.ItemClick += new Infragistics.Win.UltraWinExplorerBar.ItemClickEventHandler(this.wt_MonitoraggioStrumento_ItemClick);
			this.wt_MonitoraggioStrumento.SelectedGroupChanging += new Infragistics.Win.UltraWinExplorerBar.SelectedGroupChangingEventHandler(this.wt_MonitoraggioStrumento_SelectedGroupChanging);
			this.wt_MonitoraggioStrumento.SelectedGroupChanged += new Infragistics.Win.UltraWinExplorerBar.SelectedGroupChangedEventHandler(this.wt_MonitoraggioStrumento_SelectedGroupChanged);
			// 
			// toolTipPanel
			// 
			this.toolTipPanel.ContainingControl = this;
			this.toolTipPanel.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Office2007;
			// 
			// imgEnabled
			// 
			this.imgEnabled.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgEnabled.ImageStream")));
			this.imgEnabled.TransparentColor = System.Drawing.Color.Magenta;
			this.imgEnabled.Images.SetKeyName(0, "");
			this.imgEnabled.Images.SetKeyName(1, "");
			this.imgEnabled.Images.SetKeyName(2, "");
			this.imgEnabled.Images.SetKeyName(3, "");
			this.imgEnabled.Images.SetKeyName(4, "");
			this.imgEnabled.Images.SetKeyName(5, "");
			this.imgEnabled.Images.SetKeyName(6, "");
			this.imgEnabled.Images.SetKeyName(7, "");
			this.imgEnabled.Images.SetKeyName(8, "");
			this.imgEnabled.Images.SetKeyName(9, "");
			this.imgEnabled.Images.SetKeyName(10, "");
			this.imgEnabled.Images.SetKeyName(11, "");
			this.imgEnabled.Images.SetKeyName(12, "");
			this.imgEnabled.Images.SetKeyName(13, "");
			this.imgEnabled.Images.SetKeyName(14, "");
			this.imgEnabled.Images.SetKeyName(15, "");
			this.imgEnabled.Images.SetKeyName(16, "");
			this.imgEnabled.Images.SetKeyName(17, "18.jpg");
			this.imgEnabled.Images.SetKeyName(18, "19.jpg");
			this.imgEnabled.Images.SetKeyName(19, "20.jpg");
			this.imgEnabled.Images.SetKeyName(20, "21.jpg");
			this.imgEnabled.Images.SetKeyName(21, "22.jpg");
			this.imgEnabled.Images.SetKeyName(22, "23.jpg");
			this.imgEnabled.Images.SetKeyName(23, "24.jpg");
			this.imgEnabled.Images.SetKeyName(24, "25.jpg");
			this.imgEnabled.Images.SetKeyName(25, "26.jpg");
			this.imgEnabled.Images.SetKeyName(26, "27.jpg");
			this.imgEnabled.Images.SetKeyName(27, "28.jpg");
			this.imgEnabled.Images.SetKeyName(28, "56.jpg");
			this.imgEnabled.Images.SetKeyName(29, "58.jpg");
			this.imgEnabled.Images.SetKeyName(30, "63.jpg");
			this.imgEnabled.Images.SetKeyName(31, "60.jpg");
			this.imgEnabled.Images.SetKeyName(32, "62.jpg");
			this.imgEnabled.Images.SetKeyName(33, "64.jpg");
			this.imgEnabled.Images.SetKeyName(34, "65.jpg");
			this.imgEnabled.Images.SetKeyName(35, "66.jpg");
			this.imgEnabled.Images.SetKeyName(36, "67.jpg");
			this.imgEnabled.Images.SetKeyName(37, "68.jpg");
			this.imgEnabled.Images.SetKeyName(38, "69.jpg");
			this.imgEnabled.Images.SetKeyName(39, "70.jpg");
			this.imgEnabled.Images.SetKeyName(40, "78.jpg");
			this.imgEnabled.Images.SetKeyName(41, "80.jpg");
			this.imgEnabled.Images.SetKeyName(42, "81.jpg");
			this.imgEnabled.Images.SetKeyName(43, "82.jpg");
			this.imgEnabled.Images.SetKeyName(44, "83.jpg");
			this.imgEnabled.Images.SetKeyName(45, "84.jpg");
			this.imgEnabled.Images.SetKeyName(46, "85.jpg");
			this.imgEnabled.Images.SetKeyName(47, "86.jpg");
			this.imgEnabled.Images.SetKeyName(48, "87.jpg");
			this.imgEnabled.Images.SetKeyName(49, "88.jpg");
			this.imgEnabled.Images.SetKeyName(50, "43.jpg");
			this.imgEnabled.Images.SetKeyName(51, "44.jpg");
			this.imgEnabled.Images.SetKeyName(52, "45.jpg");
			this.imgEnabled.Images.SetKeyName(53, "46.jpg");
			this.imgEnabled.Images.SetKeyName(54, "47.jpg");
			this.imgEnabled.Images.SetKeyName(55, "48.jpg");
			this.imgEnabled.Images.SetKeyName(56, "49.jpg");
			this.imgEnabled.Images.SetKeyName(57, "50.jpg");
			this.imgEnabled.Images.SetKeyName(58, "90.jpg");
			this.imgEnabled.Images.SetKeyName(59, "91.jpg");
			this.imgEnabled.Images.SetKeyName(60, "1.jpg");
			// 
			// imgTWMIO_Alarms
			// 
			this.imgTWMIO_Alarms.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgTWMIO_Alarms.ImageStream")));
			this.imgTWMIO_Alarms.TransparentColor = System.Drawing.Color.Magenta;
			this.imgTWMIO_Alarms.Images.SetKeyName(0, "68.jpg");
			this.imgTWMIO_Alarms.Images.SetKeyName(1, "68.jpg");
			this.imgTWMIO_Alarms.Images.SetKeyName(2, "68.jpg");
			this.imgTWMIO_Alarms.Images.SetKeyName(3, "68.jpg");
			this.imgTWMIO_Alarms.Images.SetKeyName(4, "68.jpg");
			this.imgTWMIO_Alarms.Images.SetKeyName(5, "68.jpg");
			this.imgTWMIO_Alarms.Images.SetKeyName(6, "68.jpg");
			this.imgTWMIO_Alarms.Images.SetKeyName(7, "68.jpg");
			this.imgTWMIO_Alarms.Images.SetKeyName(8, "68.jpg");
			this.imgTWMIO_Alarms.Images.SetKeyName(9, "68.jpg");
			this.imgTWMIO_Alarms.Images.SetKeyName(10, "68.jpg");
			this.imgTWMIO_Alarms.Images.SetKeyName(11, "67.jpg");
			this.imgTWMIO_Alarms.Images.SetKeyName(12, "68.jpg");
			this.imgTWMIO_Alarms.Images.SetKeyName(13, "68.jpg");
			this.imgTWMIO_Alarms.Images.SetKeyName(14, "28A.jpg");
			this.imgTWMIO_Alarms.Images.SetKeyName(15, "30A.jpg");
			this.imgTWMIO_Alarms.Images.SetKeyName(16, "32A.jpg");
			// 
			// imgDisabled
			// 
			this.imgDisabled.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgDisabled.ImageStream")));
			this.imgDisabled.TransparentColor = System.Drawing.Color.Magenta;
			this.imgDisabled.Images.SetKeyName(0, "1.jpg");
			this.imgDisabled.Images.SetKeyName(1, "2.jpg");
			this.imgDisabled.Images.SetKeyName(2, "3.jpg");
			this.imgDisabled.Images.SetKeyName(3, "4.jpg");
			this.imgDisabled.Images.SetKeyName(4, "5.jpg");
			this.imgDisabled.Images.SetKeyName(5, "6.jpg");
			this.imgDisabled.Images.SetKeyName(6, "8.jpg");
			this.imgDisabled.Images.SetKeyName(7, "9.jpg");
			this.imgDisabled.Images.SetKeyName(8, "10.JPG");
			this.imgDisabled.Images.SetKeyName(9, "11.JPG");
			this.imgDisabled.Images.SetKeyName(10, "12.JPG");
			this.imgDisabled.Images.SetKeyName(11, "7.jpg");
			this.imgDisabled.Images.SetKeyName(12, "4A.jpg");
			this.imgDisabled.Images.SetKeyName(13, "13.jpg");
			this.imgDisabled.Images.SetKeyName(14, "14.jpg");
			this.imgDisabled.Images.SetKeyName(15, "15.jpg");
			this.imgDisabled.Images.SetKeyName(16, "16.jpg");
			this.imgDisabled.Images.SetKeyName(17, "18.jpg");
			this.imgDisabled.Images.SetKeyName(18, "19.jpg");
			this.imgDisabled.Images.SetKeyName(19, "20.jpg");
			this.imgDisabled.Images.SetKeyName(20, "21.jpg");
			this.imgDisabled.Images.SetKeyName(21, "22.jpg");
			this.imgDisabled.Images.SetKeyName(22, "23.jpg");
			this.imgDisabled.Images.SetKeyName(23, "24.jpg");
			this.imgDisabled.Images.SetKeyName(24, "25.jpg");
			this.imgDisabled.Images.SetKeyName(25, "26.jpg");
			this.imgDisabled.Images.SetKeyName(26, "27.jpg");
			this.imgDisabled.Images.SetKeyName(27, "28.jpg");
			this.imgDisabled.Images.SetKeyName(28, "55.jpg");
			this.imgDisabled.Images.SetKeyName(29, "57.jpg");
			this.imgDisabled.Images.SetKeyName(30, "57.jpg");
			this.imgDisabled.Images.SetKeyName(31, "59.jpg");
			this.imgDisabled.Images.SetKeyName(32, "61.jpg");
			this.imgDisabled.Images.SetKeyName(33, "61.jpg");
			this.imgDisabled.Images.SetKeyName(34, "65.jpg");
			this.imgDisabled.Images.SetKeyName(35, "66.jpg");
			this.imgDisabled.Images.SetKeyName(36, "67.jpg");
			this.imgDisabled.Images.SetKeyName(37, "68.jpg");
			this.imgDisabled.Images.SetKeyName(38, "69.jpg");
			this.imgDisabled.Images.SetKeyName(39, "70.jpg");
			this.imgDisabled.Images.SetKeyName(40, "77.jpg");
			this.imgDisabled.Images.SetKeyName(41, "79.jpg");
			this.imgDisabled.Images.SetKeyName(42, "81.jpg");
			this.imgDisabled.Images.SetKeyName(43, "82.jpg");
			this.imgDisabled.Images.SetKeyName(44, "83.jpg");
			this.imgDisabled.Images.SetKeyName(45, "84.jpg");
			this.imgDisabled.Images.SetKeyName(46, "85.jpg");
			this.imgDisabled.Images.SetKeyName(47, "86.jpg");
			this.imgDisabled.Images.SetKeyName(48, "3.jpg");
			this.imgDisabled.Images.SetKeyName(49, "88.jpg");
			this.imgDisabled.Images.SetKeyName(50, "43.jpg");
			this.imgDisabled.Images.SetKeyName(51, "44.jpg");
			this.imgDisabled.Images.SetKeyName(52, "45.jpg");
			this.imgDisabled.Images.SetKeyName(53, "46.jpg");
			this.imgDisabled.Images.SetKeyName(54, "47.jpg");
			this.imgDisabled.Images.SetKeyName(55, "48.jpg");
			this.imgDisabled.Images.SetKeyName(56, "49.jpg");
			this.imgDisabled.Images.SetKeyName(57, "50.jpg");
			this.imgDisabled.Images.SetKeyName(58, "90.jpg");
			this.imgDisabled.Images.SetKeyName(59, "91.jpg");
			this.imgDisabled.Images.SetKeyName(60, "1.jpg");
			// 
			// pnlStrumento
			// 
			this.Controls.Add(this.pnlWork);
			this.Name = "pnlStrumento";
			this.Size = new System.Drawing.Size(770, 477);
			this.wt_MonitoraggioContainer.ResumeLayout(false);
			this.ultraExplorerBarContainerControl1.ResumeLayout(false);
			this.wt_ComandiContainer.ResumeLayout(false);
			this.wt_CilciContainer.ResumeLayout(false);
			this.ultraExplorerBarContainerControl2.ResumeLayout(false);
			this.ultraExplorerBarContainerControl4.ResumeLayout(false);
			this.ultraExplorerBarContainerControl3.ResumeLayout(false);
			this.pnlWork.ResumeLayout(false);
			this.pnlWork.PerformLayout();
			this.pnl_display4.ResumeLayout(false);
			this.pnl_display4.PerformLayout();
			this.pnl_display3.ResumeLayout(false);
			this.pnl_display3.PerformLayout();
			this.pnl_display2.ResumeLayout(false);
			this.pnl_display2.PerformLayout();
			this.pnl_display5.ResumeLayout(false);
			this.pnl_display5.PerformLayout();
			this.pnlIcons.ResumeLayout(false);
			this.pnlCaption.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.wt_MonitoraggioStrumento)).EndInit();
			this.wt_MonitoraggioStrumento.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		
		#endregion
		
		#region private methods

		/// <summary>
		/// Each text comes from MDIMainForm.resourceMan.getString with a key and a default used as
		/// fallback. The group keys here must match those assigned in InitializeComponent.
		/// </summary>
		private void SettaPanel()
		{
			UltraToolTipInfo toolTipInfo;

			//toolTipPanel

			toolTipInfo = new UltraToolTipInfo();
			// The exit label has no text of its own, so the tooltip is its only label.
			toolTipInfo.ToolTipText = MDIMainForm.resourceMan.getString("ToolTip_Esci", "Esci");
			toolTipPanel.SetUltraToolTip(wt_lblEsci, toolTipInfo);

			wt_MonitoraggioStrumento.Groups["Monitoraggio"].Text = MDIMainForm.resourceMan.getString("pnlStrumento_TabMonitoraggio", "Monitoraggio");
			wt_MonitoraggioStrumento.Groups["MonIO"].Text = MDIMainForm.resourceMan.getString("pnlStrumento_TabMonIO", "Monitoraggio");
			wt_MonitoraggioStrumento.Groups["Comando"].Text = MDIMainForm.resourceMan.getString("pnlStrumento_TabComando", "Comando");
			wt_MonitoraggioStrumento.Groups["Cicli"].Text = MDIMainForm.resourceMan.getString("pnlStrumento_TabCicli", "Cicli");
			wt_MonitoraggioStrumento.Groups["STORICO"].Text = MDIMainForm.resourceMan.getString("pnlSDCard_Strumento_Storico", "Storico");
			wt_MonitoraggioStrumento.Groups["DATA_ORA"].Text = MDIMainForm.resourceMan.getString("pnlStrumentoo_DataOra", "Storico");
			wt_MonitoraggioStrumento.Groups["HACCP"].Text = MDIMainForm.resourceMan.getString("pnlStrumento_HACCP", "HACCP");

			wt_lblAllarmi.Text			= MDIMainForm.resourceMan.getString("pnlStrumentoAllarmi", "Allarmi");
			wt_lblInput.Text			= MDIMainForm.resourceMan.getString("pnlStrumentoInput", "Input");
			wt_lblOutput.Text			= MDIMainForm.resourceMan.getString("pnlStrumentoOutput", "Output");
		}
		
		/// <summary>
		/// Raised by wt_Comandi when a send is requested; the main form gets the device id of the
		/// instrument currently shown.
		/// </summary>
		private void wt_Comandi_InvioRichiesto()
		{
			// The Strum holding the device id sits on whichever monitoring group is shown.
			// ParentForm must be an MDIMainForm.
			if (wt_MonitoraggioStrumento.Groups["Monitoraggio"].Visible)
				((MDIMainForm)this.ParentForm).ImpostaStrumento(wt_Monitoraggio.Strum.idDispositivo);
			else
				((MDIMainForm)this.ParentForm).ImpostaStrumento(wt_MonIO.Strum.idDispositivo);
		}
		
		/// <summary>
		/// The command panel takes the cycle flag from the cycle panel at focus time and again when
		/// a parameter is entered, so it sees the state current at that moment.
		/// </summary>
		private void wt_Comandi_Enter(object sender, System.EventArgs e)
		{
			wt_Comandi.CicloAttivo = wt_Ciclo.CicloAttivo;
		}

		private void wt_Comandi_OnEnterParameter()
		{
			wt_Comandi.CicloAttivo = wt_Ciclo.CicloAttivo;
		}

		/// <summary>
		/// Closing is refused while either panel is still sending a command.
		/// </summary>
		private void lblEsci_Click(object sender, System.EventArgs e)
		{
			if (wt_Comandi.ComandoInInvio || wt_DataOra.ComandoInInvio)
				MessageBox.Show(MDIMainForm.resourceMan.getString("wt_pnlComandi_ComandoInInvio", "Comando in invio"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			else
				ChiudiPanel();
		}
		
		/// <summary>
		/// Updates icon slots iInizio to iInizio+iLen-1 from a table keyed by the variable Guid. A
		/// variable missing from the table leaves its slot untouched, and slots with an empty idVar
		/// are skipped.
		/// </summary>
		private void SetIcone(Hashtable myStateValue, int iInizio, int iLen)
		{
			// The loop stops at the end of the range or of _ctrlsIco, whichever comes first, so a
			// range that overruns the 21 slots is cut short instead of failing.
			for(int i = iInizio ; i < (iInizio + iLen) && i < _ctrlsIco.Count ; i++)
			{
				if (((CTRLIco)_ctrlsIco[i]).idVar != Guid.Empty)
				{
					bool bCamb = false;
					// The override variable wins while its state is true. The slot then shows
					// image nrIco_pr from imgEnabled and the override tooltip. current_idVar
					// records which variable last drew the slot, so the image is replaced only on
					// a switch.
					if (((CTRLIco)_ctrlsIco[i]).idVar_pr != Guid.Empty && myStateValue.Contains(((CTRLIco)_ctrlsIco[i]).idVar_pr))
					{
						// Values in the table are MDIMainForm.Stato entries; a false override
						// state leaves bCamb false, so the main variable is evaluated below.
						if (((MDIMainForm.Stato)myStateValue[((CTRLIco)_ctrlsIco[i]).idVar_pr]).Valore)
						{
							bCamb = true;
							if (((CTRLIco)_ctrlsIco[i]).idVar_pr != ((CTRLIco)_ctrlsIco[i]).current_idVar)
							{
								CTRLIco c_ico = (CTRLIco)_ctrlsIco[i];
								c_ico.current_idVar = c_ico.idVar_pr;
								c_ico.bStato = true;
								// The override image always comes from imgEnabled, since it is
								// drawn only while its state is true.
								c_ico.ico.Image = imgEnabled.Images[c_ico.nrIco_pr];
								toolTipPanel.GetUltraToolTip(c_ico.ico).ToolTipText = c_ico.toolTip_pr;
								_ctrlsIco[i] = c_ico;
							}
						}
					}

					// Otherwise the main variable drives the slot. It is redrawn only when the
					// drawing variable changed, the state changed, or the Strumento setter cleared
					// the image.
					if (!bCamb && myStateValue.ContainsKey(((CTRLIco)_ctrlsIco[i]).idVar))
					{
						// Example: a slot last drawn by its override has current_idVar = idVar_pr;
						// when the override turns false, this first test is true and the slot is
						// repainted with the main variable's image even if bStato has not changed.
						if (((CTRLIco)_ctrlsIco[i]).current_idVar != ((CTRLIco)_ctrlsIco[i]).idVar ||
						    (myStateValue.Contains(((CTRLIco)_ctrlsIco[i]).idVar) &&
						    ((MDIMainForm.Stato)myStateValue[((CTRLIco)_ctrlsIco[i]).idVar]).Valore != ((CTRLIco)_ctrlsIco[i]).bStato) ||
						    ((CTRLIco)_ctrlsIco[i]).ico.Image == null)
						{
							CTRLIco c_ico = (CTRLIco)_ctrlsIco[i];
							// bStato takes the new state before the image is chosen, so the
							// enabled or disabled list is chosen from the current value.
							c_ico.bStato = ((MDIMainForm.Stato)myStateValue[((CTRLIco)_ctrlsIco[i]).idVar]).Valore;
							if (c_ico.bStato)
								c_ico.ico.Image = imgEnabled.Images[c_ico.nrIco];
							else
								c_ico.ico.Image = imgDisabled.Images[c_ico.nrIco];
							// The tooltip is written only when it differs, which also restores the
							// main tooltip after an override has replaced it.
							if (toolTipPanel.GetUltraToolTip(c_ico.ico).ToolTipText != c_ico.toolTip)
								toolTipPanel.GetUltraToolTip(c_ico.ico).ToolTipText = c_ico.toolTip;

							// Recording the main variable here makes the next call skip the
							// repaint unless the state changes or an override takes over.
							c_ico.current_idVar = c_ico.idVar;
							_ctrlsIco[i] = c_ico;
						}
					}
				}
			}
		}

		/// <summary>
		/// Walks the state table instead of the slots: for each state with an icon it finds the
		/// first slot in range whose idVar string matches, moves current_idVar to the override
		/// without repainting, and repaints from nrIco only when Valore differs from bStato.
		/// </summary>
		private void SetIconeOLD(IDictionaryEnumerator myEnumerator, int iInizio, int iLen)
		{
			while(myEnumerator.MoveNext())
			{
				if (((MDIMainForm.Stato)myEnumerator.Value).nrIcona != -1)
				{
					bool bTrovata = false;
					for(int i = iInizio ; i < (iInizio + iLen) && i < _ctrlsIco.Count && !bTrovata; i++)
					{
						if (((CTRLIco)_ctrlsIco[i]).idVar.ToString() == ((MDIMainForm.Stato)myEnumerator.Value).idVar.ToString())
						{
							bTrovata = true;

							//se ho un pre-allarme L'icona stato=1 viene sostituita dalla icona dell'allarme, ma lo stato
							//dell'allarme non cambia! cambierà quando l'allarme è attivo!
							if (((CTRLIco)_ctrlsIco[i]).idVar_pr != Guid.Empty && ((CTRLIco)_ctrlsIco[i]).idVar_pr != ((CTRLIco)_ctrlsIco[i]).current_idVar)
							{
								CTRLIco c_ico = (CTRLIco)_ctrlsIco[i];
								c_ico.current_idVar = c_ico.idVar_pr;

								_ctrlsIco[i] = c_ico;
							}

							if (((MDIMainForm.Stato)myEnumerator.Value).Valore != ((CTRLIco)_ctrlsIco[i]).bStato)
							{
								CTRLIco c_ico = (CTRLIco)_ctrlsIco[i];
								c_ico.bStato = ((MDIMainForm.Stato)myEnumerator.Value).Valore;
								if (c_ico.bStato)
									c_ico.ico.Image = imgEnabled.Images[c_ico.nrIco];
								else
									c_ico.ico.Image = imgDisabled.Images[c_ico.nrIco];

								_ctrlsIco[i] = c_ico;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Keys here are the idVar as a string, unlike the Guid keys SetIcone uses. An alarm counts
		/// once Timer_CountDown in minutes reaches Prealarm_Time: with Prealarm_Time 5, 4.5 minutes
		/// does not count and 5.0 does. Returns true when any slot in range counts.
		/// </summary>
		private bool SetIconeAllarmi(Hashtable ht, int iInizio, int iLen)
		{
			// Becomes true as soon as one slot in range reaches its threshold; later slots are
			// still processed.
			bool error = false;
			for (int i = iInizio; i < (iInizio + iLen) && i < _ctrlsIco.Count; i++)
			{
				if (((CTRLIco)_ctrlsIco[i]).idVar != Guid.Empty && ht.Contains(((CTRLIco)_ctrlsIco[i]).idVar.ToString()))
				{
					MDIMainForm.Allarme a = (MDIMainForm.Allarme)ht[((CTRLIco)_ctrlsIco[i]).idVar.ToString()];
					if ((a.Timer_CountDown.TotalMinutes) >= a.Prealarm_Time)
					{
						error = true;
						// An already lit slot is not repainted, so a counting alarm costs one
						// image change, not one per call.
						if (!((CTRLIco)_ctrlsIco[i]).bStato)
						{
							CTRLIco c_ico = (CTRLIco)_ctrlsIco[i];
							c_ico.bStato = true;
							c_ico.bIsAlarm = true;
							c_ico.ico.Image = imgTWMIO_Alarms.Images[c_ico.nrIco];
							_ctrlsIco[i] = c_ico;
						}
					}
				}
				else if (((CTRLIco)_ctrlsIco[i]).idVar != Guid.Empty && ((CTRLIco)_ctrlsIco[i]).bIsAlarm)
				{
					// A slot once marked as alarm whose variable is no longer in the table goes
					// back to the disabled image; bIsAlarm stays set, so this branch runs again on
					// each later call while the variable is absent.
					CTRLIco c_ico = (CTRLIco)_ctrlsIco[i];
					c_ico.ico.Image = imgDisabled.Images[c_ico.nrIco];
					c_ico.bStato = false;
					_ctrlsIco[i] = c_ico;
				}
			}

			return error;
		}

		/// <summary>
		/// Clears only the variable links; images and states stay until the next setup.
		/// </summary>
		private void ResetIcone()
		{
			// Loops over all 21 slots regardless of type, so the alarm slot loses its links too.
			for (int i = 0; i < _ctrlsIco.Count ; i++)
			{
				CTRLIco c_ico = (CTRLIco)_ctrlsIco[i];
				c_ico.idVar = Guid.Empty;
				c_ico.idVar_pr = Guid.Empty;
				_ctrlsIco[i] = c_ico;
			}
		}
		
		/// <summary>
		/// sTipo is "O", "I" or "A"; only slots iInizio to iInizio+iLen-1 are written. For "A" only
		/// slot iInizio is touched and myEnumerator is never read.
		/// </summary>
		private void SetupIcone(IDictionaryEnumerator myEnumerator, int iInizio, int iLen, string sTipo)
		{
			// The alarm slot always uses image 11 and starts unlit.
			if (sTipo == "A")
			{
					CTRLIco c_icoA = (CTRLIco)_ctrlsIco[iInizio];
					c_icoA.bStato = false;
					c_icoA.nrIco = 11;
					// bStato was just set to false, so this always draws imgDisabled image 11;
					// AggiornaAllarme later switches the same slot between the two lists.
					if (c_icoA.bStato)
						c_icoA.ico.Image = imgEnabled.Images[c_icoA.nrIco];
					else
						c_icoA.ico.Image = imgDisabled.Images[c_icoA.nrIco];

					_ctrlsIco[iInizio] = c_icoA;

					return; //esce subito!
			}
			
			//prima metto in DATATABLE gli stati
			while(myEnumerator.MoveNext())
			{
				// States with nrIcona -1 get no slot.
				if (((MDIMainForm.Stato)myEnumerator.Value).nrIcona != -1)
				{
					DataRow dr; 
					
					dr								= _dtIcone.NewRow();
					dr["IDVAR"]						= ((MDIMainForm.Stato)myEnumerator.Value).idVar.ToString();
					dr["TIPO"]						= sTipo;
					// nr is the image index, pr the priority that decides main or override, and
					// pos the display order used for sorting.
					dr["nr"]						= ((MDIMainForm.Stato)myEnumerator.Value).nrIcona;
					dr["pr"]						= ((MDIMainForm.Stato)myEnumerator.Value).prIcona;
					dr["pos"]						= ((MDIMainForm.Stato)myEnumerator.Value).nrOrder;
					dr["stato"]						= ((MDIMainForm.Stato)myEnumerator.Value).Valore;
					// The state's Nome becomes the slot tooltip.
					dr["tooltip"]					= ((MDIMainForm.Stato)myEnumerator.Value).Nome;
				   
					_dtIcone.Rows.Add(dr);
				}
			}

			// Rows are filtered by TIPO because _dtIcone keeps the rows of earlier calls until the
			// Strumento setter clears it. Sorting by pos, then pr descending, puts a row with
			// nonzero pr ahead of the pr 0 row at the same position.
			DataView dv					= new DataView(_dtIcone, "TIPO='" + sTipo + "'", "pos, pr desc", DataViewRowState.CurrentRows);
			// Next slot to fill; it advances only after a pr 0 row, so several prioritised rows
			// can land on the same slot.
			int iTrovati				= iInizio;
			int iPr						= 0;
			CTRLIco c_ico;
			
			foreach (DataRowView drv in dv)
			{
				// Rows past the last slot in range are read but ignored.
				if (iTrovati < iInizio+iLen)
				{
					// The slot is copied out of the ArrayList; the changes below take effect only
					// through the write-back at the end of the loop.
					c_ico = (CTRLIco)_ctrlsIco[iTrovati];

					//è il prealarm? devi aggiornare i campi relativi:
					iPr = drv["pr"] == DBNull.Value ? 0 : (int)drv["pr"];
					// A row with nonzero pr, or a pr 0 row that reaches an empty slot, fills the
					// slot's main fields. A pr 0 row that reaches a slot already filled becomes
					// its override in the _pr fields. Only a pr 0 row moves on to the next slot.
					// Example, starting at slot 0 with rows A(pos 1, pr 2), B(pos 1, pr 0) and
					// C(pos 2, pr 0): A fills slot 0's main fields, B becomes slot 0's override
					// and advances, and C fills slot 1's main fields.
					if ((iPr != 0) || (iPr == 0 && c_ico.idVar == Guid.Empty))
					{
						// IDVAR was stored as a string in the staging table, so the Guid is
						// rebuilt from its text.
						c_ico.idVar = new Guid(drv["IDVAR"].ToString());
						c_ico.nrIco = (int)drv["nr"];

						// A new tooltip object is created per slot and replaces any earlier one on
						// that picture box.
						UltraToolTipInfo toolTipInfo = new UltraToolTipInfo();
						toolTipInfo = new UltraToolTipInfo();
						toolTipInfo.ToolTipText = drv["tooltip"].ToString();
						toolTipPanel.SetUltraToolTip(c_ico.ico, toolTipInfo);
						c_ico.toolTip = drv["tooltip"].ToString();

						// A null stato draws the disabled image, the same as false.
						if (drv["stato"] != DBNull.Value)
						{
							c_ico.bStato = (bool) drv["stato"];
							if (c_ico.bStato)
								c_ico.ico.Image = imgEnabled.Images[c_ico.nrIco];
							else
								c_ico.ico.Image = imgDisabled.Images[c_ico.nrIco];
						}
						else
						{
							c_ico.bStato = false;
							c_ico.ico.Image = imgDisabled.Images[c_ico.nrIco];
						}
					}
					else
					{
						// The override keeps the main variable, image and tooltip; only its own
						// three fields are set, and it is not drawn until SetIcone sees its state
						// true.
						c_ico.idVar_pr = new Guid(drv["IDVAR"].ToString());
						c_ico.toolTip_pr = drv["tooltip"].ToString();
						c_ico.nrIco_pr = (int)drv["nr"];
					}
					// Clearing current_idVar makes the next SetIcone redraw this slot, whichever
					// variable wins.
					c_ico.current_idVar = Guid.Empty;
					// Written back before the possible advance, so the slot keeps the data even
					// when the next row goes to the next slot.
					_ctrlsIco[iTrovati] = c_ico;

					if (iPr == 0)
						iTrovati++;
				}
			} 
		}
		#endregion

		/// <summary>
		/// Delegate type used to re-enter AggiornaAllarme on the UI thread.
		/// </summary>
		private delegate void AggiornaAllarmeCbk(bool bAlarm);
		/// <summary>
		/// Draws the alarm light in slot 20 with the nrIco that SetupIcone "A" gives it. Before the
		/// Strumento setter has run, that nrIco is -1, so the image lookup throws and the catch
		/// leaves the light unchanged.
		/// </summary>
		private void AggiornaAllarme(bool bAlarm)
		{
			try
			{
				// May be called from other threads. BeginInvoke reposts the call to the UI thread
				// without waiting. Exceptions are discarded, leaving the light as it was.
				if (this.InvokeRequired)
				{
					AggiornaAllarmeCbk d = new AggiornaAllarmeCbk(AggiornaAllarme);
					// BeginInvoke returns at once, so the caller does not wait for the light to
					// change and later calls may run in a different order than issued.
					this.BeginInvoke(d, new object[] { bAlarm });
				}
				else
				{
					// Slot 20 is the alarm icon wt_ic21.
					CTRLIco c_ico = (CTRLIco)_ctrlsIco[20];
					c_ico.bStato = bAlarm;
					if (c_ico.bStato)
						c_ico.ico.Image = imgEnabled.Images[c_ico.nrIco];
					else
						c_ico.ico.Image = imgDisabled.Images[c_ico.nrIco];

					_ctrlsIco[20] = c_ico;
				}
			}
			catch
			{
			}
		}
		
		#region private attributes

		/// <summary>
		/// Set by the constructor and the Connessione setter; the Strumento setter reads
		/// connectionString from it for the HACCP, icon and date queries.
		/// </summary>
		private DBLibrary.Connessione.DBConnection _conn;

		#endregion

		#region public properties
		
		/// <summary>
		/// Read by the Strumento setter, so set it first. The command and date tabs show only for a
		/// local instrument.
		/// </summary>
		public bool Locale
		{
			// Only stored; the tabs change when Strumento is next assigned, not when this is set.
			set { _strumentoLocale = value; }
			get { return _strumentoLocale; }
		}

		/// <summary>
		/// Proxies the caption label text; the Strumento setter writes the instrument description
		/// here.
		/// </summary>
		public string Caption
		{
			set {(wt_caption.Text) = value;}
			get {return(wt_caption.Text);}
		}

		/// <summary>
		/// Passed on to the cycle and history panels. The HACCP and date panels read _conn when
		/// Strumento is set.
		/// </summary>
		public DBLibrary.Connessione.DBConnection Connessione
		{
			// pnlHACCP and wt_DataOra are not updated here; they read _conn the next time
			// Strumento is set.
			set
			{
				_conn = value;
				wt_Ciclo.Connessione = value;
				this.pnlStorico.Connessione = value;
			}
		}

		/// <summary>
		/// The getter always returns wt_Monitoraggio.Strum; for an IO instrument the setter assigns
		/// wt_MonIO.Strum, not wt_Monitoraggio.Strum.
		/// </summary>
		public MDIMainForm.Strumento Strumento
		{
			get
			{
				return wt_Monitoraggio.Strum;
			}
			// Group visibility is set before measures and states because the Misure, Parametri,
			// Stato_in and Stato_out setters route by whether "MonIO" is visible. Locale must be
			// set first, since it is read here, and _conn must be non-null, as it is dereferenced
			// below.
			set
			{
				// Variable handed to the history panel as its default at the end; the first output
				// state for IO instruments, replaced by any measure on display 1.
				System.Guid idVarDefault = Guid.Empty;

				// Drops the previous instrument's slot links before any repaint; the loop before
				// SetupIcone clears idVar again and also removes the images.
				ResetIcone();
				
				// Command rights of the current user gate both the command tab and the cycle tab.
				bool bAuth			= MDIMainForm._user.IsAuthorized(clsActualUser.autorizzazioni.Comando);
				bool bAuthCicli		= !value.HideCycle;
				
				Caption				= value.Descri;

				UltraToolTipInfo toolTipInfo = new UltraToolTipInfo();
				// The connection icon's tooltip reads Nodo\Porta\Descri, joined with backslashes.
				toolTipInfo.ToolTipText = value.Nodo + @"\" + value.Porta + @"\" + value.Descri;
				toolTipPanel.SetUltraToolTip(wt_lblConnection, toolTipInfo);

				if (value.IsStrumentoIO)
				{
					wt_MonitoraggioStrumento.Groups[pnlStrumento._MON].Visible		= false;
					wt_MonitoraggioStrumento.Groups[pnlStrumento._COM].Visible		= bAuth && _strumentoLocale;
					wt_MonitoraggioStrumento.Groups["DATA_ORA"].Visible		= value.WithCMDForDate && _strumentoLocale;

					wt_MonitoraggioStrumento.Groups["MonIO"].Visible				= true;
					// Selecting MonIO makes the IO panel the visible one, which the Misure,
					// Parametri and state setters test to route their data.
					wt_MonitoraggioStrumento.SelectedGroup							= wt_MonitoraggioStrumento.Groups["MonIO"];

					wt_MonIO.Strum													= value;

					// Runs with the _bCicloInCorso left from the previous instrument; it is run
					// again after the cycle is loaded, if a connection is present.
					AggiornaIconaStato();

					// The cycle tab needs command authorisation and an instrument that does not
					// hide cycles.
					wt_MonitoraggioStrumento.Groups[pnlStrumento._CIC].Visible		= bAuth ? bAuthCicli : false;
					if (bAuth)
						wt_Ciclo.OnlyRead = _strumentoLocale;

					wt_Ciclo.HoControlloCiclo = value.CicloBloccabile;
					wt_Ciclo.CicloBloccato = value.CicloBloccato;

					wt_Ciclo.IDStrumento = value.idDispositivo;
					// Without a connection from the Connessione setter the cycle is not loaded,
					// and _bCicloInCorso keeps its previous value.
					if (wt_Ciclo.Connessione != null)
					{
						wt_Ciclo.CaricaCiclo();
						_bCicloInCorso = wt_Ciclo.CicloAttivo;
						AggiornaIconaStato();
					}

					// IO instruments hide the main display. The first output state becomes the
					// default history variable unless a measure on display 1 replaces it below.
					// Hashtable enumeration order is not defined, so "first" is arbitrary.
					wt_lblMis1.Visible = wt_lblUdM1.Visible = wt_descri1.Visible = wt_Display1.Visible = false;
					IDictionaryEnumerator myEnumOut = value.Stati_out.GetEnumerator();
					if (myEnumOut.MoveNext())
						idVarDefault = ((MDIMainForm.Stato)myEnumOut.Value).idVar;
				}
				else
				{
					wt_MonitoraggioStrumento.Groups[pnlStrumento._MON].Visible		= true;
					wt_MonitoraggioStrumento.Groups[pnlStrumento._COM].Visible		= bAuth && _strumentoLocale;
					wt_MonitoraggioStrumento.Groups["DATA_ORA"].Visible		= value.WithCMDForDate && _strumentoLocale;
					wt_MonitoraggioStrumento.Groups[pnlStrumento._CIC].Visible		= bAuth ? bAuthCicli : false;
					if (bAuth)
						wt_Ciclo.OnlyRead = _strumentoLocale;

					wt_MonitoraggioStrumento.Groups["MonIO"].Visible				= false;
					wt_MonitoraggioStrumento.SelectedGroup							= wt_MonitoraggioStrumento.Groups[pnlStrumento._MON];
					wt_Monitoraggio.Strum											= value;

					wt_Ciclo.HoControlloCiclo = value.CicloBloccabile;
					wt_Ciclo.CicloBloccato = value.CicloBloccato;

					wt_Ciclo.IDStrumento		= value.idDispositivo;
					if (wt_Ciclo.Connessione != null)
					{
						wt_Ciclo.CaricaCiclo();
						_bCicloInCorso = wt_Ciclo.CicloAttivo;
						AggiornaIconaStato();
					}

					// Brings back the main display that an earlier IO instrument may have hidden.
					if (!wt_lblMis1.Visible)
						wt_lblMis1.Visible = wt_lblUdM1.Visible = wt_descri1.Visible = wt_Display1.Visible = true;
				}

				//Query HACCP...
				wt_MonitoraggioStrumento.Groups["HACCP"].Visible = DBLibrary.Dati.dtDispositivo.IsHACCP(_conn.connectionString, value.idDispositivo);
				// The HACCP panel is set up only when the device has HACCP data. It gets its
				// connection here, not from the Connessione setter.
				if (wt_MonitoraggioStrumento.Groups["HACCP"].Visible)
				{
					// Run on every Strumento assignment with HACCP data, so the wizard is rebuilt
					// for each device.
					this.pnlHACCP.Connessione = _conn;
					this.pnlHACCP.IDDisp = value.idDispositivo;
					this.pnlHACCP.InizializzaWizard();
				}

				// The command panel is told whether the instrument is IO and gets its details and
				// formula bounds for each assignment.
				wt_Comandi.Is_IO				= value.IsStrumentoIO;
				wt_Comandi.Dettaglio			= value.Dettagli;
				wt_Comandi.FormuleMinimi		= value.Formule_Min;
				wt_Comandi.FormuleMassimi		= value.Formule_Max;

				if (wt_MonitoraggioStrumento.Groups["DATA_ORA"].Visible)
				{
					// Reset once before the new command codes and connection string are set and
					// once after, so the second reset runs with the new values.
					wt_DataOra.ResettaImpostazioni();

					wt_DataOra.CMDImp = value.ToConfigData_CodCom;
					wt_DataOra.CMDRead = value.ToReadData_CodCom;
					wt_DataOra.ConnectionString = _conn.connectionString;
					wt_DataOra.ResettaImpostazioni();
				}

				//ripulisco tutto
				for (int i=1 ; i < _ctrlsMis.Count ; i++)
				{
					// The loop starts at 1, so display 1 keeps its previous texts unless a measure
					// or parameter with nrDisplay 1 overwrites them below.
					CTRLMis c_mis = (CTRLMis)_ctrlsMis[i];
					c_mis.idVar = Guid.Empty;
					c_mis.mis.Text = c_mis.udm.Text = c_mis.descri.Text = string.Empty;
					UltraToolTipInfo toolTipInfo1 = new UltraToolTipInfo();

					toolTipInfo1.ToolTipText = string.Empty;
					toolTipPanel.SetUltraToolTip(c_mis.descri, toolTipInfo1);
					
					if (c_mis.pnl != null)
						c_mis.pnl.Visible = false;
				}
				
				//inserisco le misure
				IDictionaryEnumerator myEnum = value.Misure.GetEnumerator();
				while (myEnum.MoveNext())
				{
					// Measures with nrDisplay 0 or below are kept in the table but not shown on
					// any display.
					if (((MDIMainForm.Misura)myEnum.Value).nrDisplay > 0)
					{
						// With several measures on display 1, the last one enumerated sets
						// idVarDefault, and Hashtable order is not defined.
						if (((MDIMainForm.Misura)myEnum.Value).nrDisplay == 1)
							idVarDefault = ((MDIMainForm.Misura)myEnum.Value).idVar;
						
						// An nrDisplay above 5 throws here, since _ctrlsMis holds five entries.
						CTRLMis c_mis	= (CTRLMis)_ctrlsMis[((MDIMainForm.Misura)myEnum.Value).nrDisplay-1];
						// The Guid is rebuilt from its text instead of being assigned directly.
						c_mis.idVar		= new Guid(((MDIMainForm.Misura)myEnum.Value).idVar.ToString());
						c_mis.descri.Text = ((MDIMainForm.Misura)myEnum.Value).Nome;
						c_mis.udm.Text	= ((MDIMainForm.Misura)myEnum.Value).UdM.Trim();
						// With Decimali 0, 21.6 shows as "22"; any other value gives one decimal,
						// so 21.64 shows as "21.6". The decimal separator follows the current
						// culture.
						c_mis.mis.Text	= ((MDIMainForm.Misura)myEnum.Value).Decimali == 0 ? ((MDIMainForm.Misura)myEnum.Value).Valore.ToString("#0") : ((MDIMainForm.Misura)myEnum.Value).Valore.ToString("#0.0");
				
						toolTipInfo = new UltraToolTipInfo();
						toolTipInfo.ToolTipText= c_mis.descri.Text;
						toolTipPanel.SetUltraToolTip(c_mis.descri, toolTipInfo);
						if (c_mis.pnl != null)
							c_mis.pnl.Visible=true;

						_ctrlsMis[((MDIMainForm.Misura)myEnum.Value).nrDisplay-1] = c_mis;
					}
				}

				//inserisco i parametri
				myEnum = value.Parametri.GetEnumerator();
				// Parameters are processed after measures, so on a shared display the parameter's
				// text stays.
				while (myEnum.MoveNext())
				{
					if (((MDIMainForm.Parametro)myEnum.Value).nrDisplay > 0)
					{
						// A parameter with the same nrDisplay as a measure replaces it on that
						// display.
						CTRLMis c_mis	= (CTRLMis)_ctrlsMis[((MDIMainForm.Parametro)myEnum.Value).nrDisplay-1];
						c_mis.idVar		= new Guid(((MDIMainForm.Parametro)myEnum.Value).idVar.ToString());
						c_mis.descri.Text = ((MDIMainForm.Parametro)myEnum.Value).Nome;
						c_mis.udm.Text	= ((MDIMainForm.Parametro)myEnum.Value).UdM.Trim();
						c_mis.mis.Text	= ((MDIMainForm.Parametro)myEnum.Value).Decimali == 0 ? ((MDIMainForm.Parametro)myEnum.Value).Valore.ToString("#0") : ((MDIMainForm.Parametro)myEnum.Value).Valore.ToString("#0.0");
				
						toolTipInfo = new UltraToolTipInfo();
						toolTipInfo.ToolTipText= c_mis.descri.Text;
						toolTipPanel.SetUltraToolTip(c_mis.descri, toolTipInfo);
						if (c_mis.pnl != null)
							c_mis.pnl.Visible=true;

						_ctrlsMis[((MDIMainForm.Parametro)myEnum.Value).nrDisplay-1] = c_mis;
					}
				}
				//set iniziale stati:
				for (int i=0 ; i < _ctrlsIco.Count ; i++)
				{
					// All 21 slots lose their variable, alarm mark and image; the null image makes
					// the first SetIcone repaint every assigned slot.
					CTRLIco c_ico	= (CTRLIco)_ctrlsIco[i];
					c_ico.idVar		= Guid.Empty;
					c_ico.bIsAlarm	= false;
					c_ico.ico.Image	= null;
					_ctrlsIco[i] = c_ico;
				}

				// Clearing the staging table here stops rows of the previous instrument from being
				// sorted into the new slots.
				_dtIcone.Clear();

				if (value.IsStrumentoIO)
				{
					//prendo le icone con cicli e non e faccio la setUpIcone
					DataTable dtIcone = DBLibrary.Dati.dtDispositivo.DaiIcone(value.idDispositivo, _conn.connectionString, MDIMainForm.configFile.DaiLingua());
					Hashtable htIN = new Hashtable();
					Hashtable htOUT = new Hashtable();
					if (dtIcone != null)
					{
						foreach (DataRow dr in dtIcone.Rows) 
						{
							MDIMainForm.Stato myItem = new MDIMainForm.Stato();
							myItem.idVar		= (Guid)dr["ID"];
							myItem.Nome			= dr["DESCRIUTENTE"].ToString();
							myItem.DescriUtente	= dr["DESCRIUTENTE"].ToString();
							myItem.Valore		= false;
							// A missing ORDINE_VIS sorts the row at position 1.
							myItem.nrOrder		= dr["ORDINE_VIS"] == DBNull.Value ? (short)1 : (short)dr["ORDINE_VIS"];
							myItem.nrIcona		= (short)dr["ICONANR"];
							myItem.prIcona		= (short)dr["ICONAPR"];
							
							// TIPO "O" goes to outputs, "Z" is skipped, and every other value is
							// treated as an input.
							if (dr["TIPO"].ToString() == "O")
								htOUT.Add(myItem.idVar, myItem);
							else if (dr["TIPO"].ToString() != "Z")
								htIN.Add(myItem.idVar, myItem);
						}
						// Either setup is skipped when its table is empty, leaving those slots
						// without a variable.
						if (htIN.Count > 0)
							SetupIcone(htIN.GetEnumerator(), 17, 3, "I");
						if (htOUT.Count > 0)
							SetupIcone(htOUT.GetEnumerator(), 0, 16, "O");
					}
					// The "A" branch returns before the enumerator is read, so null is allowed.
					SetupIcone(null, 20, 1, "A"); //objects are not used in Setup for ALs
					// Setup gave every IO icon Valore false, so the instrument's own state tables
					// are applied right after to show live values.
					SetIcone(value.Stati_in,  17,	3);
					SetIcone(value.Stati_out, 0,	16);
				}
				else
				{
					// Non-IO instruments use the state tables both to assign slots and to paint
					// them.
					SetupIcone(value.Stati_out.GetEnumerator(), 0,	16, "O");
					SetupIcone(value.Stati_in.GetEnumerator(),  17,	3, "I");
					SetupIcone(null, 20, 1, "A"); //objects are not used in Setup for ALs
					SetIcone(value.Stati_in,  17,	3);
					SetIcone(value.Stati_out, 0,	16);
				}

				// Alarm state is evaluated after the icons are set up, since SetIconeAllarmi
				// writes into them.
				if(value.Allarmi != null)
					GestioneAllarmi(value.Allarmi);	
			
				// The history panel gets the device, connection and names before DefaultVar is set
				// below.
				this.pnlStorico.SettaPanel(value.idDispositivo, _conn, 2);
				this.pnlStorico.SettaNames(value.Descri, value.Indirizzo.ToString(), value.Nodo, value.Porta, string.Empty);
				//questo lo devo settare ESSENZIALMENTE PRIMA che carichi
				this.pnlStorico.DefaultVar = idVarDefault;
			}
		}
		/// <summary>
		/// The table is stored on the visible monitoring panel, and AggiornaMisure reads it back
		/// from that same panel to refresh display values.
		/// </summary>
		public Hashtable Misure
		{
			set 
			{
				if (wt_MonitoraggioStrumento.Groups["MonIO"].Visible)
					wt_MonIO.Misure = value;
				else
					wt_Monitoraggio.Misure	= value;
				AggiornaMisure();
			}
		}
		
		/// <summary>
		/// Same routing as Misure; AggiornaParametri then rewrites the display values from the
		/// stored table.
		/// </summary>
		public Hashtable Parametri
		{
			set 
			{
				if (wt_MonitoraggioStrumento.Groups["MonIO"].Visible)
					wt_MonIO.Parametri = value;
				else
					wt_Monitoraggio.Parametri = value;
				AggiornaParametri();
			}
		}

		public bool BloccaCiclo
		{
			set
			{
				// Ignored for IO instruments.
				if (!wt_MonitoraggioStrumento.Groups["MonIO"].Visible)
					wt_Ciclo.CicloBloccato = value;
			}
		}
		
		/// <summary>
		/// The visible panel receives the table, then the input icon slots are repainted from it.
		/// </summary>
		public Hashtable Stato_in
		{
			set
			{
				if (wt_MonitoraggioStrumento.Groups["MonIO"].Visible)
					wt_MonIO.Stato_in = value;
				else
					wt_Monitoraggio.Stato_in = value;
				// Inputs use icon slots 17–19.
				SetIcone(value, 17, 3);
			}
		}

		public Hashtable Stato_out
		{
			set
			{
				if (wt_MonitoraggioStrumento.Groups["MonIO"].Visible)
					wt_MonIO.Stato_out = value;
				else
					wt_Monitoraggio.Stato_out = value;
				// Outputs use slots 0–15.
				SetIcone(value, 0, 16);
			}
		}

		/// <summary>
		/// The visible panel receives the table before GestioneAllarmi recomputes the status and
		/// alarm light.
		/// </summary>
		public Hashtable Allarmi
		{
			set
			{
				// A null table leaves the alarm state as it was.
				if (value != null)
				{ 
					if (wt_MonitoraggioStrumento.Groups["MonIO"].Visible)
						wt_MonIO.Allarmi = value;
					else
						wt_Monitoraggio.Allarmi = value;

					GestioneAllarmi(value);
				}
			}
		}
		
		/// <summary>
		/// Reads the cycle panel's flag directly, not the cached _bCicloInCorso.
		/// </summary>
		public bool CicloAttivo
		{
			get { return(wt_Ciclo.CicloAttivo); }
		}

		/// <summary>
		/// Reports only the command panel; lblEsci_Click and tab changes also check the date panel.
		/// </summary>
		public bool ComandoInInvio
		{
			get { return (wt_Comandi.ComandoInInvio); }
		}

		#endregion public properties

		#region public methods

		/// <summary>
		/// Delegate type used to re-enter AggiornaParametri on the UI thread.
		/// </summary>
		private delegate void AggiornaParametriCbk();
		/// <summary>
		/// Rewrites only the value text of each display; names, units and panel visibility stay as
		/// the Strumento setter left them.
		/// </summary>
		private void AggiornaParametri()
		{
			try
			{
				// Same threading as AggiornaAllarme. A failure, such as an nrDisplay above 5,
				// stops the update quietly.
				if (this.InvokeRequired)
				{
					AggiornaParametriCbk d = new AggiornaParametriCbk(AggiornaParametri);
					this.BeginInvoke(d);
				}
				else
				{
					// Reads the table from the same panel the Parametri setter wrote to, chosen
					// again by MonIO visibility.
					IDictionaryEnumerator myEnum = (wt_MonitoraggioStrumento.Groups["MonIO"].Visible ? wt_MonIO.Parametri : wt_Monitoraggio.Parametri).GetEnumerator();
					while (myEnum.MoveNext())
					{
						if (((MDIMainForm.Parametro)myEnum.Value).nrDisplay > 0)
							((CTRLMis)_ctrlsMis[((MDIMainForm.Parametro)myEnum.Value).nrDisplay-1]).mis.Text = 	((MDIMainForm.Parametro)myEnum.Value).Decimali == 0 ? 
							((MDIMainForm.Parametro)myEnum.Value).Valore.ToString("#0") : ((MDIMainForm.Parametro)myEnum.Value).Valore.ToString("#0.0");
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Delegate type used to re-enter AggiornaMisure on the UI thread.
		/// </summary>
		private delegate void AggiornaMisureCbk();
		/// <summary>
		/// Same steps as AggiornaParametri for measures; when a measure and a parameter share a
		/// display, the one refreshed last wins.
		/// </summary>
		private void AggiornaMisure()
		{
			try
			{
				if (this.InvokeRequired)
				{
					AggiornaMisureCbk d = new AggiornaMisureCbk(AggiornaMisure);
					this.BeginInvoke(d);
				}
				else
				{
					IDictionaryEnumerator myEnum = (wt_MonitoraggioStrumento.Groups["MonIO"].Visible ? wt_MonIO.Misure : wt_Monitoraggio.Misure).GetEnumerator();
					while (myEnum.MoveNext())
					{
						if (((MDIMainForm.Misura)myEnum.Value).nrDisplay > 0)
							((CTRLMis)_ctrlsMis[((MDIMainForm.Misura)myEnum.Value).nrDisplay-1]).mis.Text = ((MDIMainForm.Misura)myEnum.Value).Decimali == 0 ? 
								((MDIMainForm.Misura)myEnum.Value).Valore.ToString("#0") : ((MDIMainForm.Misura)myEnum.Value).Valore.ToString("#0.0");
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Wired to a double click on the alarm icon wt_ic21; it selects the visible monitoring tab
		/// and asks that panel to open its "A" view.
		/// </summary>
		private void VaiAllarmi(object sender, System.EventArgs e)
		{
			if (wt_MonitoraggioStrumento.Groups["MonIO"].Visible)
			{
				wt_MonitoraggioStrumento.Groups["MonIO"].Selected = true;
				wt_MonIO.Accedi("A");
			}
			else
			{
				wt_MonitoraggioStrumento.Groups["Monitoraggio"].Selected = true;
				wt_Monitoraggio.Accedi("A");
			}
		}

		public void StatoAvanzamentoComando(DBLibrary.Dati.Costanti.STATO_INVIO stato, int iPNL)
		{
			// Any value other than PNLCOMANDI goes to the date and time panel.
			if (iPNL == pnlStrumento.PNLCOMANDI)
				wt_Comandi.StatoAvanzamentoComando(stato);
			else
				wt_DataOra.StatoAvanzamentoComando(stato);
		}

		/// <summary>
		/// Forwards variable values to the date and time panel only.
		/// </summary>
		public void AggiornaVariabili(Hashtable htVar)
		{
			wt_DataOra.AggiornaVariabili(htVar);
		}

		/// <summary>
		/// Requires the device id set by the Strumento setter and a connection; otherwise nothing
		/// is reloaded and the icon keeps its state.
		/// </summary>
		public void AggiornaCiclo()
		{
			if (wt_Ciclo.IDStrumento != Guid.Empty && wt_Ciclo.Connessione != null)
			{
				wt_Ciclo.CaricaCiclo();
				_bCicloInCorso = wt_Ciclo.CicloAttivo;
				AggiornaIconaStato();
			}
		}

		/// <summary>
		/// The ICONA_ constants are indices into imgConn. Assigning an int to Appearance.Image
		/// picks that image from the label's ImageList. Abilitato shows ICONA_CIC while a cycle
		/// runs.
		/// </summary>
		private void AggiornaIconaStato()
		{
			// States not listed in the switch leave the caption image as it was.
			switch (_statoCorrente)
			{
				case AlnoTia.Dati.COSTANTI.StatoStrumento.None:
					wt_lblConnection.Appearance.Image = pnlStrumento.ICONA_ABI;
					break;
				case AlnoTia.Dati.COSTANTI.StatoStrumento.Allarme:
				case AlnoTia.Dati.COSTANTI.StatoStrumento.ErrorMode:
				case AlnoTia.Dati.COSTANTI.StatoStrumento.ErrorRangeMode:
				case AlnoTia.Dati.COSTANTI.StatoStrumento.NoLinlk:
					wt_lblConnection.Appearance.Image = pnlStrumento.ICONA_ALL;
					break;
				case AlnoTia.Dati.COSTANTI.StatoStrumento.Disabilitato:
					wt_lblConnection.Appearance.Image = pnlStrumento.ICONA_DIS;
					break;
				case AlnoTia.Dati.COSTANTI.StatoStrumento.Abilitato:
					if (_bCicloInCorso)
						wt_lblConnection.Appearance.Image = pnlStrumento.ICONA_CIC;
					else
						wt_lblConnection.Appearance.Image = pnlStrumento.ICONA_ABI;
					break;
				case AlnoTia.Dati.COSTANTI.StatoStrumento.PreAllarme:
					wt_lblConnection.Appearance.Image = pnlStrumento.ICONA_PREALL;
					break;
			}

		}
		/// <summary>
		/// Wired to the cycle panel's OnAggiornaCiclo in InitializeComponent.
		/// </summary>
		private void wt_Ciclo_OnAggiornaCiclo(System.Guid IDDisp, bool bAvviato)
		{
			// Subscribers are told before the local status icon changes.
			if (OnAggiornaStatoCiclo != null)
				OnAggiornaStatoCiclo(IDDisp, bAvviato);

			_bCicloInCorso = bAvviato;
			AggiornaIconaStato();
		}

		/// <summary>
		/// For IO instruments only alarms matching input slots 17–19 are tested; otherwise every
		/// entry is. Reaching the time threshold gives PreAllarme, a non-empty table below it gives
		/// Allarme, and an empty table gives Abilitato. The alarm slot lights only for Allarme.
		/// </summary>
		private void GestioneAllarmi(Hashtable hAlarm)
		{
			bool bAlarm = false;
			if (wt_MonitoraggioStrumento.Groups["MonIO"].Visible)
			{
				// Example: with one alarm entry over the threshold but for a variable not in slots
				// 17–19, no slot counts, the table is not empty, and the state becomes Allarme,
				// not PreAllarme.
				bAlarm = SetIconeAllarmi(hAlarm, 17, 3);
				if (bAlarm)
					_statoCorrente = AlnoTia.Dati.COSTANTI.StatoStrumento.PreAllarme;
				else
					_statoCorrente = hAlarm.Count == 0 ? AlnoTia.Dati.COSTANTI.StatoStrumento.Abilitato : AlnoTia.Dati.COSTANTI.StatoStrumento.Allarme;
			}
			else
			{
				if (hAlarm.Count == 0)
					_statoCorrente = AlnoTia.Dati.COSTANTI.StatoStrumento.Abilitato;
				else
				{
					// Unlike the IO branch, entries here are not matched to icon slots, so any
					// entry over the threshold gives PreAllarme.
					IDictionaryEnumerator enumerator = hAlarm.GetEnumerator();
					// Stops at the first entry over the threshold.
					while (enumerator.MoveNext() && !bAlarm)
					{
						MDIMainForm.Allarme a = (MDIMainForm.Allarme)enumerator.Value;
						bAlarm = bAlarm || ((a.Timer_CountDown.TotalMinutes) >= a.Prealarm_Time);
					}

					_statoCorrente = (bAlarm == false ? AlnoTia.Dati.COSTANTI.StatoStrumento.Allarme : AlnoTia.Dati.COSTANTI.StatoStrumento.PreAllarme);
				}
			}

			// The alarm light is on only for Allarme; PreAllarme and Abilitato both switch it off.
			AggiornaAllarme(_statoCorrente == AlnoTia.Dati.COSTANTI.StatoStrumento.Allarme);
			AggiornaIconaStato();
		}

		/// <summary>
		/// Sends a single command through the main form using the device id of the visible
		/// monitoring panel; ParentForm must be an MDIMainForm.
		/// </summary>
		private void wt_DataOra_InvioComando(string idCmd, string tipoApp, Hashtable var)
		{
			((MDIMainForm)this.ParentForm).InviaComandoSingoloStrumento((wt_MonitoraggioStrumento.Groups["MonIO"].Visible ? wt_MonIO.Strum : wt_Monitoraggio.Strum).idDispositivo, idCmd, tipoApp, var);
		}

		private void wt_MonitoraggioStrumento_ItemClick(object sender, Infragistics.Win.UltraWinExplorerBar.ItemEventArgs e)
		{
			
		}

		private void wt_MonitoraggioStrumento_SelectedGroupChanged(object sender, Infragistics.Win.UltraWinExplorerBar.GroupEventArgs e)
		{
			// History is recomputed every time its tab is selected.
			if (e.Group.Key == "STORICO")
			{
				this.pnlStorico.Calcola();
			}
		}

		private void wt_MonitoraggioStrumento_SelectedGroupChanging(object sender, Infragistics.Win.UltraWinExplorerBar.CancelableGroupEventArgs e)
		{
			// Tab switches are cancelled for the same reason, so the sending panel stays in view.
			if (wt_Comandi.ComandoInInvio || wt_DataOra.ComandoInInvio)
				e.Cancel = true;
		}
		#endregion public methods
	}

}
