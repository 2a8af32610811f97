/*
 * Defines a node-editing panel built on wt_panel: designer fields hold an explorer bar whose
 * containers carry the info, alarms, debug, ports and network-wizard groups, plus attribute
 * editors, labels, buttons and a port grid with its dropdowns. The constructor builds the designer
 * controls, then calls SettaPanel, creates an empty dtNodo, makes the three check attributes
 * report "S" when checked, tags the panel as "NODO" and clears its modified flag. Dispose releases
 * the designer component container before handing off to the base class.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DBLibrary.Connessione;
using DBLibrary;
using Infragistics.Win.UltraWinExplorerBar;
using Infragistics.Win.UltraWinGrid;
using AlnoTia.ctrl;
namespace AlnoTia.pnl
{
	/// <summary>
	/// Summary description for pnlNodo.
	/// </summary>
	public partial class pnlNodo : wt_panel
	{
		private DBConnection _conn;
		/// <summary>
		/// Created in the constructor, so it is never null once construction has finished.
		/// </summary>
		private DBLibrary.Dati.dtNodo _dtNodo;
		private bool _bNew;

        #region " Effettuamento aggiornamento delle linee"
        /// <summary>
        /// Raised so that subscribers know the lines must be refreshed.
        /// The event is null when nobody subscribes, so callers must check before invoking.
        /// </summary>
        public event AggiornamentoTPCEvent AggiornaTPC;
        #endregion
        private System.Windows.Forms.Panel pnlTabs;

		private Infragistics.Win.Misc.UltraLabel wt_caption;

		private System.Windows.Forms.ToolTip toolTipPanel;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar wt_NodoExplorer;
		private Infragistics.Win.Misc.UltraLabel lblEvVeloci;
		private AlnoTia.ctrl.wt_SimpleAttribute wt_EvVeloci;
		private Infragistics.Win.Misc.UltraLabel lblAbilitato;
		private Infragistics.Win.Misc.UltraLabel lblEvLenti;
		private AlnoTia.ctrl.wt_SimpleAttribute wt_EvLenti;
		private AlnoTia.ctrl.wt_SimpleAttribute wt_Nome;
		private Infragistics.Win.Misc.UltraLabel lblNome;
		private Infragistics.Win.Misc.UltraLabel lblDescri;
		private AlnoTia.ctrl.wt_SimpleAttribute wt_Descri;
		private AlnoTia.ctrl.wt_CheckAttribute wt_Abilitato;
		private AlnoTia.ctrl.wt_SimpleAttribute wt_Salva;
		private AlnoTia.ctrl.wt_SimpleAttribute wt_Attesa;
		private Infragistics.Win.Misc.UltraLabel lblAttesa;
		private AlnoTia.ctrl.wt_SimpleAttribute wt_Intertempo;
		private Infragistics.Win.Misc.UltraLabel lblIntertempo;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_Nodo_InfoContainer;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_Nodo_AllarmiContainer;
		private AlnoTia.ctrl.wt_CheckAttribute wt_TWMARele;
		private AlnoTia.ctrl.wt_ComboAttribute wt_TWMAPorta;
		private AlnoTia.ctrl.wt_ComboAttribute wt_TWMANodo;
		private Infragistics.Win.Misc.UltraLabel lblTWMAIndirizzo;
		private Infragistics.Win.Misc.UltraLabel lblTWMAPorta;
		private Infragistics.Win.Misc.UltraLabel lblTWMANodo;
		private Infragistics.Win.Misc.UltraLabel lblTWMARele;
		private AlnoTia.ctrl.wt_ComboAttribute wt_TWMAIndirizzo;
		private Infragistics.Win.Misc.UltraLabel lblTWMARitardo;
		private AlnoTia.ctrl.wt_SimpleAttribute wt_TWMARitardo;
		private Infragistics.Win.Misc.UltraLabel lblSalva;
		private AlnoTia.ctrl.wt_SimpleAttribute wt_Refresh;
		private Infragistics.Win.Misc.UltraLabel lbRefreshl;
		/// <summary>
		/// Starts as Guid.Empty and stays so until some other code assigns it.
		/// </summary>
		private System.Guid _sID=System.Guid.Empty;
		private Infragistics.Win.Misc.UltraButton btnTest;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_Nodo_DebugContainer;
		private AlnoTia.ctrl.wt_CheckAttribute wt_DebugSerialPort;
		private Infragistics.Win.Misc.UltraLabel lblDebugSerialPort;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_Nodo_PorteContainer;
		private Infragistics.Win.UltraWinGrid.UltraGrid wt_ElencoPorte;
		private System.Windows.Forms.ImageList icone;
		/// <summary>
		/// These dropdowns are internal rather than private, so any code in the same assembly can
		/// reach them.
		/// </summary>
		internal Infragistics.Win.UltraWinGrid.UltraDropDown grdElencoBitStop;
		internal Infragistics.Win.UltraWinGrid.UltraDropDown grdElencoParity;
		internal Infragistics.Win.UltraWinGrid.UltraDropDown grdElencoDataBit;
		internal Infragistics.Win.UltraWinGrid.UltraDropDown grdElencoBaudRate;
		internal Infragistics.Win.UltraWinGrid.UltraDropDown grdElencoPorte;
		private Infragistics.Win.Misc.UltraLabel lblSave;
		private Infragistics.Win.Misc.UltraLabel lblElimina;
		private Infragistics.Win.Misc.UltraLabel lblEsci;
		private Infragistics.Win.Misc.UltraLabel lblUndo;
		private Infragistics.Win.Misc.UltraLabel lblModify;
		private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_NetWizard;
		private Infragistics.Win.Misc.UltraButton btnLoadNet;
		private Infragistics.Win.Misc.UltraLabel lblLoadNet;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		public pnlNodo()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// Runs after InitializeComponent, so every designer-created control already exists
			// when SettaPanel is called.
			SettaPanel();
			// Each new panel starts with its own empty node data object.
			_dtNodo=new DBLibrary.Dati.dtNodo();
			// The checked state of these three check attributes maps to the value "S".
			wt_Abilitato.TRUEValue="S";
			wt_DebugSerialPort.TRUEValue="S";
			wt_TWMARele.TRUEValue="S";
			// Sets this panel's Tipo to "NODO".
			this.Tipo="NODO";
			// Set last, so the panel always finishes construction unmodified, whatever the earlier
			// steps did to this flag.
			this.Modificato=false;			
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// disposing is true only on an explicit Dispose call, so managed components are
			// released only on that path and never from a finalizer.
			if( disposing )
			{
				// The container can be null, so it is checked before being disposed.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// Runs on both paths so the base panel always releases its own resources.
			base.Dispose( disposing );
		}
	}
}
