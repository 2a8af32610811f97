/*
 * Shows one instrument as a tile: a caption, a status image picked from the instrument state, up
 * to three readings with their description and unit, and eleven icon slots drawn from enabled,
 * disabled and alarm image lists. SettaMisure and SettaIcone first bind slots to variable Guids
 * taken from DataRows. After that, the Uscite, Ingressi, IngressiAllarme, Misure and Parametri
 * setters receive Hashtables and update only the slots whose ids match. Slot data lives in two
 * ArrayLists of boxed structs, so each change copies a slot, edits it and stores it back. Stato
 * drives the status image and blanks icons and readings in the disabled, error and no-link states,
 * and Uscite and Ingressi do nothing in those states.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Infragistics.Win.UltraWinToolTip;
using AlnoTia.Dati;

namespace AlnoTia.ctrl
{
	public class wt_TPCCtrl : UserControl
	{
		/// <summary>
		/// Container that owns the image lists and the tooltip manager, so Dispose releases them
		/// together.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Images for wt_lblStato. SettaIconaStato sets Appearance.Image to a position in this
		/// list, so the order of its entries is part of the contract.
		/// </summary>
		private System.Windows.Forms.ImageList imgConn;
		/// <summary>
		/// Holds the tooltips for the caption, the status label and every icon slot. SettaIcona
		/// reads and rewrites icon tooltips through it.
		/// </summary>
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipPanel;
		/// <summary>
		/// Holds the "on" images. A slot's nrIco or nrIco_pr is used directly as the position in
		/// this list.
		/// </summary>
		private System.Windows.Forms.ImageList imgEnabled;
		/// <summary>
		/// Holds the "off" images at the same positions as imgEnabled. ResettaIcone and
		/// SettaIcona_statoAllarme fall back to this list when nothing is active.
		/// </summary>
		private System.Windows.Forms.ImageList imgDisabled;
		private Infragistics.Win.Misc.UltraLabel wt_lblStato;
		private Infragistics.Win.Misc.UltraLabel wt_caption;
		private Infragistics.Win.Misc.UltraLabel wt_lblUdM1;
		private Infragistics.Win.Misc.UltraLabel wt_Descri1;
		private Infragistics.Win.Misc.UltraLabel wt_lblMis1;
		private Infragistics.Win.Misc.UltraLabel wt_lblUdM2;
		private Infragistics.Win.Misc.UltraLabel wt_Descri2;
		private Infragistics.Win.Misc.UltraLabel wt_lblMis2;
		private Infragistics.Win.Misc.UltraLabel wt_lblMis3;
		private Infragistics.Win.Misc.UltraLabel wt_Descri3;
		private Infragistics.Win.Misc.UltraLabel wt_lblUdM3;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic10;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic8;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic7;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic5;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic11;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic6;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic4;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic3;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic2;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic1;
		private System.Windows.Forms.ImageList imgNone;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic9;
		private Infragistics.Win.Misc.UltraLabel lblNr;
		private System.Windows.Forms.ImageList imgTWMIO_Alarms;
		#region Eventi
		public delegate void ApriStrumentoEvent(string sID);
		public event ApriStrumentoEvent OnApriStrumento;
		#endregion
		#region Variabili di stato
		/// <summary>
		/// Read by the Uscite and Ingressi guards, by SettaIconaStato, by ResettaIcone and by both
		/// branches of SettaIcone, which leave images empty while this is None.
		/// </summary>
		private COSTANTI.StatoStrumento _statoCorrente;
		/// <summary>
		/// Stored separately from the state so CicloInCorso and Stato can be set in either order.
		/// Each setter redraws the status image from both fields.
		/// </summary>
		private bool _bCicloInCorso;
		#endregion
		#region Inizializzazioni
		/// <summary>
		/// InitializeComponent must run before the slot lists are filled, because each slot keeps
		/// references to the labels and picture boxes the designer code creates.
		/// </summary>
		public wt_TPCCtrl()
		{
			InitializeComponent();
			#region Inizializzazone array
			// Slot order is fixed: _ctrlsMis[i] uses the labels numbered i+1, and _ctrlsIco[i]
			// uses wt_ic(i+1). Allarme writes slot 10, which is wt_ic11. nrIco -1 marks a slot
			// with no image yet. It is not a valid image list index, so the slot must go through
			// SettaIcone before it is drawn.
			CTRLMis MIS = new CTRLMis();
			MIS.idVar = Guid.Empty;
			MIS.mis = wt_lblMis1;
			MIS.descri = wt_Descri1;
			MIS.udm = wt_lblUdM1;
			_ctrlsMis.Add(MIS);
			MIS = new CTRLMis();
			MIS.idVar = Guid.Empty;
			MIS.mis = wt_lblMis2;
			MIS.descri = wt_Descri2;
			MIS.udm = wt_lblUdM2;
			_ctrlsMis.Add(MIS);
			MIS = new CTRLMis();
			MIS.idVar = Guid.Empty;
			MIS.mis = wt_lblMis3;
			MIS.descri = wt_Descri3;
			MIS.udm = wt_lblUdM3;
			_ctrlsMis.Add(MIS);
			CTRLIco ICO = new CTRLIco();
			ICO.idVar = Guid.Empty;
			ICO.isAlarm = false;
			ICO.bStato = false;
			ICO.nrIco = -1;
			ICO.ico = wt_ic1;
			_ctrlsIco.Add(ICO);
			ICO = new CTRLIco();
			ICO.idVar = Guid.Empty;
			ICO.isAlarm = false;
			ICO.bStato = false;
			ICO.nrIco = -1;
			ICO.ico = wt_ic2;
			_ctrlsIco.Add(ICO);
			ICO = new CTRLIco();
			ICO.idVar = Guid.Empty;
			ICO.isAlarm = false;
			ICO.bStato = false;
			ICO.nrIco = -1;
			ICO.ico = wt_ic3;
			_ctrlsIco.Add(ICO);
			ICO = new CTRLIco();
			ICO.idVar = Guid.Empty;
			ICO.isAlarm = false;
			ICO.bStato = false;
			ICO.nrIco = -1;
			ICO.ico = wt_ic4;
			_ctrlsIco.Add(ICO);
			ICO = new CTRLIco();
			ICO.idVar = Guid.Empty;
			ICO.isAlarm = false;
			ICO.bStato = false;
			ICO.nrIco = -1;
			ICO.ico = wt_ic5;
			_ctrlsIco.Add(ICO);
			ICO = new CTRLIco();
			ICO.idVar = Guid.Empty;
			ICO.isAlarm = false;
			ICO.bStato = false;
			ICO.nrIco = -1;
			ICO.ico = wt_ic6;
			_ctrlsIco.Add(ICO);
			ICO = new CTRLIco();
			ICO.idVar = Guid.Empty;
			ICO.isAlarm = false;
			ICO.bStato = false;
			ICO.nrIco = -1;
			ICO.ico = wt_ic7;
			_ctrlsIco.Add(ICO);
			ICO = new CTRLIco();
			ICO.idVar = Guid.Empty;
			ICO.isAlarm = false;
			ICO.bStato = false;
			ICO.nrIco = -1;
			ICO.ico = wt_ic8;
			_ctrlsIco.Add(ICO);
			ICO = new CTRLIco();
			ICO.idVar = Guid.Empty;
			ICO.isAlarm = false;
			ICO.bStato = false;
			ICO.nrIco = -1;
			ICO.ico = wt_ic9;
			_ctrlsIco.Add(ICO);
			ICO = new CTRLIco();
			ICO.idVar = Guid.Empty;
			ICO.isAlarm = false;
			ICO.bStato = false;
			ICO.nrIco = -1;
			ICO.ico = wt_ic10;
			_ctrlsIco.Add(ICO);
			ICO = new CTRLIco();
			ICO.idVar = Guid.Empty;
			ICO.isAlarm = false;
			ICO.bStato = false;
			ICO.nrIco = -1;
			ICO.ico = wt_ic11;
			_ctrlsIco.Add(ICO);
			#endregion

		}

		/// <summary>
		/// The components container holds only the non-visual parts. Child controls added to
		/// Controls are disposed by the base class.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Entries are placed by position, and the code indexes imgConn, imgEnabled, imgDisabled
		/// and imgTWMIO_Alarms by number. Both imgEnabled and imgDisabled hold 54 entries, so one
		/// nrIco selects the matching on or off picture. Reordering any list changes what every
		/// slot shows.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(wt_TPCCtrl));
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
			this.imgConn = new System.Windows.Forms.ImageList(this.components);
			this.toolTipPanel = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			this.imgEnabled = new System.Windows.Forms.ImageList(this.components);
			this.imgDisabled = new System.Windows.Forms.ImageList(this.components);
			this.wt_lblStato = new Infragistics.Win.Misc.UltraLabel();
			this.wt_caption = new Infragistics.Win.Misc.UltraLabel();
			this.wt_Descri1 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblMis1 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblUdM1 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblMis2 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_Descri2 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblUdM2 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblMis3 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_Descri3 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblUdM3 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_ic10 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic8 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic7 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic5 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic11 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic6 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic4 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic3 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic2 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic1 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.imgNone = new System.Windows.Forms.ImageList(this.components);
			this.wt_ic9 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.lblNr = new Infragistics.Win.Misc.UltraLabel();
			this.imgTWMIO_Alarms = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// imgConn
			// 
			this.imgConn.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgConn.ImageStream")));
			this.imgConn.TransparentColor = System.Drawing.Color.Transparent;
			this.imgConn.Images.SetKeyName(0, "");
			this.imgConn.Images.SetKeyName(1, "");
			this.imgConn.Images.SetKeyName(2, "");
			this.imgConn.Images.SetKeyName(3, "");
			this.imgConn.Images.SetKeyName(4, "icostato-tcp-azzurra.jpg");
			this.imgConn.Images.SetKeyName(5, "icostato-tcp-gialla.jpg");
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
			this.imgEnabled.Images.SetKeyName(0, "1.jpg");
			this.imgEnabled.Images.SetKeyName(1, "2.jpg");
			this.imgEnabled.Images.SetKeyName(2, "3.jpg");
			this.imgEnabled.Images.SetKeyName(3, "4.jpg");
			this.imgEnabled.Images.SetKeyName(4, "5.jpg");
			this.imgEnabled.Images.SetKeyName(5, "6.jpg");
			this.imgEnabled.Images.SetKeyName(6, "7.jpg");
			this.imgEnabled.Images.SetKeyName(7, "8.jpg");
			this.imgEnabled.Images.SetKeyName(8, "9.jpg");
			this.imgEnabled.Images.SetKeyName(9, "10.jpg");
			this.imgEnabled.Images.SetKeyName(10, "4A.jpg");
			this.imgEnabled.Images.SetKeyName(11, "11.jpg");
			this.imgEnabled.Images.SetKeyName(12, "12.jpg");
			this.imgEnabled.Images.SetKeyName(13, "13.jpg");
			this.imgEnabled.Images.SetKeyName(14, "14.jpg");
			this.imgEnabled.Images.SetKeyName(15, "15.jpg");
			this.imgEnabled.Images.SetKeyName(16, "16.jpg");
			this.imgEnabled.Images.SetKeyName(17, "17.jpg");
			this.imgEnabled.Images.SetKeyName(18, "18.jpg");
			this.imgEnabled.Images.SetKeyName(19, "19.jpg");
			this.imgEnabled.Images.SetKeyName(20, "20.jpg");
			this.imgEnabled.Images.SetKeyName(21, "21.jpg");
			this.imgEnabled.Images.SetKeyName(22, "22.jpg");
			this.imgEnabled.Images.SetKeyName(23, "56-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(24, "58-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(25, "60-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(26, "62-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(27, "63.jpg");
			this.imgEnabled.Images.SetKeyName(28, "64.jpg");
			this.imgEnabled.Images.SetKeyName(29, "68-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(30, "70-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(31, "72-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(32, "74-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(33, "76-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(34, "77-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(35, "78-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(36, "79-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(37, "80-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(38, "81-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(39, "82-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(40, "83-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(41, "84-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(42, "42.jpg");
			this.imgEnabled.Images.SetKeyName(43, "43-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(44, "44-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(45, "45-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(46, "46-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(47, "47-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(48, "48-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(49, "49-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(50, "50-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(51, "90-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(52, "91-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(53, "1.jpg");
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
			this.imgDisabled.Images.SetKeyName(6, "7.jpg");
			this.imgDisabled.Images.SetKeyName(7, "8.jpg");
			this.imgDisabled.Images.SetKeyName(8, "9.jpg");
			this.imgDisabled.Images.SetKeyName(9, "10.jpg");
			this.imgDisabled.Images.SetKeyName(10, "4A.jpg");
			this.imgDisabled.Images.SetKeyName(11, "11.jpg");
			this.imgDisabled.Images.SetKeyName(12, "12.jpg");
			this.imgDisabled.Images.SetKeyName(13, "13.jpg");
			this.imgDisabled.Images.SetKeyName(14, "14.jpg");
			this.imgDisabled.Images.SetKeyName(15, "15.jpg");
			this.imgDisabled.Images.SetKeyName(16, "16.jpg");
			this.imgDisabled.Images.SetKeyName(17, "17.jpg");
			this.imgDisabled.Images.SetKeyName(18, "18.jpg");
			this.imgDisabled.Images.SetKeyName(19, "19.jpg");
			this.imgDisabled.Images.SetKeyName(20, "20.jpg");
			this.imgDisabled.Images.SetKeyName(21, "21.jpg");
			this.imgDisabled.Images.SetKeyName(22, "22.jpg");
			this.imgDisabled.Images.SetKeyName(23, "55-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(24, "57-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(25, "59-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(26, "61-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(27, "63.jpg");
			this.imgDisabled.Images.SetKeyName(28, "64.jpg");
			this.imgDisabled.Images.SetKeyName(29, "67-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(30, "69-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(31, "71-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(32, "73-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(33, "75-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(34, "77.jpg");
			this.imgDisabled.Images.SetKeyName(35, "78.jpg");
			this.imgDisabled.Images.SetKeyName(36, "79.jpg");
			this.imgDisabled.Images.SetKeyName(37, "80.jpg");
			this.imgDisabled.Images.SetKeyName(38, "81.jpg");
			this.imgDisabled.Images.SetKeyName(39, "82.jpg");
			this.imgDisabled.Images.SetKeyName(40, "3.jpg");
			this.imgDisabled.Images.SetKeyName(41, "84-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(42, "42.JPG");
			this.imgDisabled.Images.SetKeyName(43, "43-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(44, "44-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(45, "45-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(46, "46-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(47, "47_TPC.jpg");
			this.imgDisabled.Images.SetKeyName(48, "48-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(49, "49-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(50, "50-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(51, "90-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(52, "91-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(53, "1.jpg");
			// 
			// wt_lblStato
			// 
			this.wt_lblStato.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			appearance1.BackColor = System.Drawing.Color.Transparent;
			appearance1.Image = 0;
			appearance1.ImageHAlign = Infragistics.Win.HAlign.Right;
			appearance1.ImageVAlign = Infragistics.Win.VAlign.Top;
			this.wt_lblStato.Appearance = appearance1;
			this.wt_lblStato.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_lblStato.ImageList = this.imgConn;
			this.wt_lblStato.ImageSize = new System.Drawing.Size(32, 10);
			this.wt_lblStato.Location = new System.Drawing.Point(170, 4);
			this.wt_lblStato.Name = "wt_lblStato";
			this.wt_lblStato.Size = new System.Drawing.Size(33, 13);
			this.wt_lblStato.TabIndex = 30;
			this.wt_lblStato.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_caption
			// 
			this.wt_caption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			appearance2.ForeColor = System.Drawing.Color.White;
			appearance2.TextVAlignAsString = "Middle";
			this.wt_caption.Appearance = appearance2;
			this.wt_caption.BackColorInternal = System.Drawing.Color.Transparent;
			this.wt_caption.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_caption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.wt_caption.Location = new System.Drawing.Point(9, 8);
			this.wt_caption.Name = "wt_caption";
			this.wt_caption.Size = new System.Drawing.Size(157, 14);
			this.wt_caption.TabIndex = 31;
			this.wt_caption.Text = "... Strumento ....";
			this.wt_caption.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			this.wt_caption.WrapText = false;
			this.wt_caption.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_Descri1
			// 
			appearance3.BackColor = System.Drawing.Color.Transparent;
			appearance3.FontData.BoldAsString = "True";
			appearance3.FontData.SizeInPoints = 7F;
			appearance3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(217)))));
			appearance3.TextVAlignAsString = "Bottom";
			this.wt_Descri1.Appearance = appearance3;
			this.wt_Descri1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_Descri1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.wt_Descri1.Location = new System.Drawing.Point(120, 48);
			this.wt_Descri1.Name = "wt_Descri1";
			this.wt_Descri1.Size = new System.Drawing.Size(80, 33);
			this.wt_Descri1.TabIndex = 38;
			this.wt_Descri1.Text = "Temperatura Ambiente";
			this.wt_Descri1.Visible = false;
			this.wt_Descri1.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_lblMis1
			// 
			appearance4.BackColor = System.Drawing.Color.Transparent;
			appearance4.FontData.BoldAsString = "True";
			appearance4.FontData.ItalicAsString = "False";
			appearance4.FontData.Name = "LcdD";
			appearance4.FontData.SizeInPoints = 25F;
			appearance4.ForeColor = System.Drawing.Color.Black;
			appearance4.TextHAlignAsString = "Right";
			appearance4.TextVAlignAsString = "Middle";
			this.wt_lblMis1.Appearance = appearance4;
			this.wt_lblMis1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_lblMis1.Font = new System.Drawing.Font("LcdD", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.wt_lblMis1.Location = new System.Drawing.Point(28, 46);
			this.wt_lblMis1.Name = "wt_lblMis1";
			this.wt_lblMis1.Size = new System.Drawing.Size(85, 35);
			this.wt_lblMis1.TabIndex = 37;
			this.wt_lblMis1.Text = "-44.4";
			this.wt_lblMis1.Visible = false;
			this.wt_lblMis1.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_lblUdM1
			// 
			appearance5.BackColor = System.Drawing.Color.Transparent;
			appearance5.FontData.BoldAsString = "True";
			appearance5.FontData.SizeInPoints = 8F;
			appearance5.ForeColor = System.Drawing.Color.Gray;
			appearance5.TextHAlignAsString = "Left";
			appearance5.TextVAlignAsString = "Middle";
			this.wt_lblUdM1.Appearance = appearance5;
			this.wt_lblUdM1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_lblUdM1.Location = new System.Drawing.Point(8, 67);
			this.wt_lblUdM1.Name = "wt_lblUdM1";
			this.wt_lblUdM1.Size = new System.Drawing.Size(41, 11);
			this.wt_lblUdM1.TabIndex = 39;
			this.wt_lblUdM1.Text = "RH%";
			this.wt_lblUdM1.Visible = false;
			this.wt_lblUdM1.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_lblMis2
			// 
			appearance6.BackColor = System.Drawing.Color.Transparent;
			appearance6.FontData.BoldAsString = "True";
			appearance6.FontData.ItalicAsString = "False";
			appearance6.FontData.Name = "LcdD";
			appearance6.FontData.SizeInPoints = 18F;
			appearance6.ForeColor = System.Drawing.Color.Black;
			appearance6.TextHAlignAsString = "Right";
			appearance6.TextVAlignAsString = "Middle";
			this.wt_lblMis2.Appearance = appearance6;
			this.wt_lblMis2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_lblMis2.Font = new System.Drawing.Font("LcdD", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.wt_lblMis2.Location = new System.Drawing.Point(30, 84);
			this.wt_lblMis2.Name = "wt_lblMis2";
			this.wt_lblMis2.Size = new System.Drawing.Size(79, 26);
			this.wt_lblMis2.TabIndex = 37;
			this.wt_lblMis2.Text = "-10.5";
			this.wt_lblMis2.Visible = false;
			this.wt_lblMis2.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_Descri2
			// 
			appearance7.BackColor = System.Drawing.Color.Transparent;
			appearance7.FontData.BoldAsString = "True";
			appearance7.FontData.SizeInPoints = 7F;
			appearance7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(217)))));
			appearance7.TextVAlignAsString = "Bottom";
			this.wt_Descri2.Appearance = appearance7;
			this.wt_Descri2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_Descri2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.wt_Descri2.Location = new System.Drawing.Point(120, 85);
			this.wt_Descri2.Name = "wt_Descri2";
			this.wt_Descri2.Size = new System.Drawing.Size(80, 23);
			this.wt_Descri2.TabIndex = 38;
			this.wt_Descri2.Text = "Temperatura Ambiente";
			this.wt_Descri2.Visible = false;
			this.wt_Descri2.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_lblUdM2
			// 
			appearance8.BackColor = System.Drawing.Color.Transparent;
			appearance8.FontData.BoldAsString = "True";
			appearance8.FontData.SizeInPoints = 8F;
			appearance8.ForeColor = System.Drawing.Color.Gray;
			appearance8.TextHAlignAsString = "Left";
			appearance8.TextVAlignAsString = "Middle";
			this.wt_lblUdM2.Appearance = appearance8;
			this.wt_lblUdM2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_lblUdM2.Location = new System.Drawing.Point(8, 94);
			this.wt_lblUdM2.Name = "wt_lblUdM2";
			this.wt_lblUdM2.Size = new System.Drawing.Size(41, 11);
			this.wt_lblUdM2.TabIndex = 39;
			this.wt_lblUdM2.Text = "RH%";
			this.wt_lblUdM2.Visible = false;
			this.wt_lblUdM2.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_lblMis3
			// 
			appearance9.BackColor = System.Drawing.Color.Transparent;
			appearance9.FontData.BoldAsString = "True";
			appearance9.FontData.ItalicAsString = "False";
			appearance9.FontData.Name = "LcdD";
			appearance9.FontData.SizeInPoints = 18F;
			appearance9.ForeColor = System.Drawing.Color.Black;
			appearance9.TextHAlignAsString = "Right";
			appearance9.TextVAlignAsString = "Middle";
			this.wt_lblMis3.Appearance = appearance9;
			this.wt_lblMis3.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_lblMis3.Font = new System.Drawing.Font("LcdD", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.wt_lblMis3.Location = new System.Drawing.Point(30, 113);
			this.wt_lblMis3.Name = "wt_lblMis3";
			this.wt_lblMis3.Size = new System.Drawing.Size(79, 26);
			this.wt_lblMis3.TabIndex = 40;
			this.wt_lblMis3.Text = "-10.5";
			this.wt_lblMis3.Visible = false;
			this.wt_lblMis3.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_Descri3
			// 
			appearance10.BackColor = System.Drawing.Color.Transparent;
			appearance10.FontData.BoldAsString = "True";
			appearance10.FontData.SizeInPoints = 7F;
			appearance10.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(217)))));
			appearance10.TextVAlignAsString = "Bottom";
			this.wt_Descri3.Appearance = appearance10;
			this.wt_Descri3.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_Descri3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.wt_Descri3.Location = new System.Drawing.Point(120, 115);
			this.wt_Descri3.Name = "wt_Descri3";
			this.wt_Descri3.Size = new System.Drawing.Size(80, 23);
			this.wt_Descri3.TabIndex = 41;
			this.wt_Descri3.Text = "Temperatura Ambiente";
			this.wt_Descri3.Visible = false;
			this.wt_Descri3.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_lblUdM3
			// 
			appearance11.BackColor = System.Drawing.Color.Transparent;
			appearance11.FontData.BoldAsString = "True";
			appearance11.FontData.SizeInPoints = 8F;
			appearance11.ForeColor = System.Drawing.Color.Gray;
			appearance11.TextHAlignAsString = "Left";
			appearance11.TextVAlignAsString = "Middle";
			this.wt_lblUdM3.Appearance = appearance11;
			this.wt_lblUdM3.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_lblUdM3.Location = new System.Drawing.Point(8, 123);
			this.wt_lblUdM3.Name = "wt_lblUdM3";
			this.wt_lblUdM3.Size = new System.Drawing.Size(41, 11);
			this.wt_lblUdM3.TabIndex = 39;
			this.wt_lblUdM3.Text = "RH%";
			this.wt_lblUdM3.Visible = false;
			this.wt_lblUdM3.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_ic10
			// 
			this.wt_ic10.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.wt_ic10.AutoSize = true;
			this.wt_ic10.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic10.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic10.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_ic10.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic10.Location = new System.Drawing.Point(167, 25);
			this.wt_ic10.Name = "wt_ic10";
			this.wt_ic10.ScaleImage = Infragistics.Win.ScaleImage.Never;
			this.wt_ic10.Size = new System.Drawing.Size(18, 19);
			this.wt_ic10.TabIndex = 51;
			this.wt_ic10.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_ic8
			// 
			this.wt_ic8.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.wt_ic8.AutoSize = true;
			this.wt_ic8.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic8.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic8.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_ic8.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic8.Location = new System.Drawing.Point(131, 25);
			this.wt_ic8.Name = "wt_ic8";
			this.wt_ic8.Size = new System.Drawing.Size(18, 19);
			this.wt_ic8.TabIndex = 50;
			this.wt_ic8.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_ic7
			// 
			this.wt_ic7.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.wt_ic7.AutoSize = true;
			this.wt_ic7.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic7.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic7.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_ic7.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic7.Location = new System.Drawing.Point(113, 25);
			this.wt_ic7.Name = "wt_ic7";
			this.wt_ic7.Size = new System.Drawing.Size(18, 19);
			this.wt_ic7.TabIndex = 49;
			this.wt_ic7.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_ic5
			// 
			this.wt_ic5.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.wt_ic5.AutoSize = true;
			this.wt_ic5.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic5.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic5.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_ic5.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic5.Location = new System.Drawing.Point(77, 25);
			this.wt_ic5.Name = "wt_ic5";
			this.wt_ic5.Size = new System.Drawing.Size(18, 19);
			this.wt_ic5.TabIndex = 48;
			this.wt_ic5.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_ic11
			// 
			this.wt_ic11.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.wt_ic11.AutoSize = true;
			this.wt_ic11.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic11.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic11.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_ic11.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic11.Location = new System.Drawing.Point(185, 25);
			this.wt_ic11.Name = "wt_ic11";
			this.wt_ic11.Size = new System.Drawing.Size(18, 19);
			this.wt_ic11.TabIndex = 47;
			this.wt_ic11.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_ic6
			// 
			this.wt_ic6.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.wt_ic6.AutoSize = true;
			this.wt_ic6.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic6.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic6.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_ic6.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic6.Location = new System.Drawing.Point(95, 25);
			this.wt_ic6.Name = "wt_ic6";
			this.wt_ic6.Size = new System.Drawing.Size(18, 19);
			this.wt_ic6.TabIndex = 46;
			this.wt_ic6.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_ic4
			// 
			this.wt_ic4.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.wt_ic4.AutoSize = true;
			this.wt_ic4.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic4.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic4.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_ic4.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic4.Location = new System.Drawing.Point(59, 25);
			this.wt_ic4.Name = "wt_ic4";
			this.wt_ic4.Size = new System.Drawing.Size(18, 19);
			this.wt_ic4.TabIndex = 45;
			this.wt_ic4.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_ic3
			// 
			this.wt_ic3.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.wt_ic3.AutoSize = true;
			this.wt_ic3.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic3.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic3.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_ic3.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic3.Location = new System.Drawing.Point(41, 25);
			this.wt_ic3.Name = "wt_ic3";
			this.wt_ic3.Size = new System.Drawing.Size(18, 19);
			this.wt_ic3.TabIndex = 42;
			this.wt_ic3.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_ic2
			// 
			this.wt_ic2.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.wt_ic2.AutoSize = true;
			this.wt_ic2.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic2.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_ic2.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic2.Location = new System.Drawing.Point(23, 25);
			this.wt_ic2.Name = "wt_ic2";
			this.wt_ic2.Size = new System.Drawing.Size(18, 19);
			this.wt_ic2.TabIndex = 43;
			this.wt_ic2.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_ic1
			// 
			this.wt_ic1.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.wt_ic1.AutoSize = true;
			this.wt_ic1.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic1.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_ic1.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic1.Location = new System.Drawing.Point(5, 25);
			this.wt_ic1.Name = "wt_ic1";
			this.wt_ic1.Size = new System.Drawing.Size(18, 19);
			this.wt_ic1.TabIndex = 44;
			this.wt_ic1.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// imgNone
			// 
			this.imgNone.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgNone.ImageStream")));
			this.imgNone.TransparentColor = System.Drawing.Color.Magenta;
			this.imgNone.Images.SetKeyName(0, "NONE.JPG");
			// 
			// wt_ic9
			// 
			this.wt_ic9.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.wt_ic9.AutoSize = true;
			this.wt_ic9.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic9.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic9.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_ic9.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic9.Location = new System.Drawing.Point(149, 25);
			this.wt_ic9.Name = "wt_ic9";
			this.wt_ic9.Size = new System.Drawing.Size(18, 19);
			this.wt_ic9.TabIndex = 52;
			// 
			// lblNr
			// 
			appearance12.BackColor = System.Drawing.Color.Transparent;
			appearance12.FontData.Name = "Microsoft Sans Serif";
			appearance12.FontData.SizeInPoints = 7F;
			appearance12.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
			appearance12.TextHAlignAsString = "Right";
			appearance12.TextVAlignAsString = "Middle";
			this.lblNr.Appearance = appearance12;
			this.lblNr.Location = new System.Drawing.Point(182, 14);
			this.lblNr.Name = "lblNr";
			this.lblNr.Size = new System.Drawing.Size(20, 10);
			this.lblNr.TabIndex = 53;
			this.lblNr.Text = "001";
			// 
			// imgTWMIO_Alarms
			// 
			this.imgTWMIO_Alarms.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgTWMIO_Alarms.ImageStream")));
			this.imgTWMIO_Alarms.TransparentColor = System.Drawing.Color.Magenta;
			this.imgTWMIO_Alarms.Images.SetKeyName(0, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(1, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(2, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(3, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(4, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(5, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(6, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(7, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(8, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(9, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(10, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(11, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(12, "I_alarm_1.jpg");
			this.imgTWMIO_Alarms.Images.SetKeyName(13, "I_alarm_2.jpg");
			this.imgTWMIO_Alarms.Images.SetKeyName(14, "I_alarm_3.jpg");
			// 
			// wt_TPCCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.Controls.Add(this.lblNr);
			this.Controls.Add(this.wt_ic9);
			this.Controls.Add(this.wt_lblUdM3);
			this.Controls.Add(this.wt_lblUdM2);
			this.Controls.Add(this.wt_lblUdM1);
			this.Controls.Add(this.wt_ic10);
			this.Controls.Add(this.wt_ic8);
			this.Controls.Add(this.wt_ic7);
			this.Controls.Add(this.wt_ic5);
			this.Controls.Add(this.wt_ic11);
			this.Controls.Add(this.wt_ic6);
			this.Controls.Add(this.wt_ic4);
			this.Controls.Add(this.wt_ic3);
			this.Controls.Add(this.wt_ic2);
			this.Controls.Add(this.wt_ic1);
			this.Controls.Add(this.wt_Descri3);
			this.Controls.Add(this.wt_lblMis3);
			this.Controls.Add(this.wt_Descri2);
			this.Controls.Add(this.wt_lblMis2);
			this.Controls.Add(this.wt_Descri1);
			this.Controls.Add(this.wt_lblMis1);
			this.Controls.Add(this.wt_caption);
			this.Controls.Add(this.wt_lblStato);
			this.Name = "wt_TPCCtrl";
			this.Size = new System.Drawing.Size(217, 156);
			this.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#endregion

		// Oggetto privato per gestore dell'array
		// delle etichette di misura
		#region Gestore Array degli label delle misure
		public struct CTRLMis
		{
			/// <summary>
			/// Guid.Empty marks a slot that SettaMisure has not bound. Misure and Parametri match
			/// this against the idVar of each incoming value.
			/// </summary>
			public System.Guid idVar;
			/// <summary>
			/// These three fields are references to labels, so setting their Text changes the
			/// control directly. Only a change to idVar needs the struct written back.
			/// </summary>
			public Infragistics.Win.Misc.UltraLabel mis;
			public Infragistics.Win.Misc.UltraLabel udm;
			public Infragistics.Win.Misc.UltraLabel descri;
		}
		private System.Collections.ArrayList _ctrlsMis = new System.Collections.ArrayList(3);
		#endregion

		// Oggetto privato per gestore dell' array delle icone
		#region Gestore Array degli label delle icone
		public struct CTRLIco
		{
			/// <summary>
			/// Main variable shown by the slot. Guid.Empty means unbound, and both Uscite and the
			/// IngressiAllarme alarm branch skip such a slot.
			/// </summary>
			public System.Guid idVar;
			/// <summary>
			/// Set by IngressiAllarme the first time a key for this slot appears. From then on the
			/// slot follows the alarm branch.
			/// </summary>
			public bool isAlarm;
			public Infragistics.Win.UltraWinEditors.UltraPictureBox ico;
			/// <summary>
			/// Last on/off value drawn. Uscite compares new values against it, and falls back to it
			/// when the Hashtable lacks the slot's variable.
			/// </summary>
			public bool bStato;
			/// <summary>
			/// Position in imgEnabled, imgDisabled or imgTWMIO_Alarms, depending on which method
			/// draws the slot.
			/// </summary>
			public Int32 nrIco;
			public String toolTip;
			/// <summary>
			/// Optional second variable. When its value is true, Uscite shows nrIco_pr and
			/// toolTip_pr in place of the main icon.
			/// </summary>
			public System.Guid idVar_pr;
			public String toolTip_pr;
			public Int32 nrIco_pr;
			public System.Guid current_idVar; // se non ce allarme = idVar se ce allarme = idVar_pr
		}
		/// <summary>
		/// Holds eleven slots once the constructor has run. The capacity argument only sizes the
		/// list at the start.
		/// </summary>
		private System.Collections.ArrayList _ctrlsIco = new System.Collections.ArrayList(10);
		#endregion

		/// <summary>
		/// When true, the input and alarm setters scan slots 7 to 9 instead of slot 9 alone.
		/// </summary>
		bool _bIsIO;
		public bool IsIO
		{
			set
			{
				this._bIsIO = value;
			}
			get
			{
				return this._bIsIO;
			}
		}
		#region Proprietà delle etichette generali TWM

		/// <summary>
		/// Set del caption dello strumento
		/// </summary>
		public string Nome
		{
			set
			{
				// WrapText is off, so a long name is clipped on the caption; the tooltip carries
				// the full text.
				this.wt_caption.Text = value;
				Infragistics.Win.UltraWinToolTip.UltraToolTipInfo info = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
				info = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
				info.ToolTipText = value;
				toolTipPanel.SetUltraToolTip(this.wt_caption, info);
			}
		}

		/// <summary>
		/// Set Structured Path
		/// </summary>
		public string Path
		{
			set
			{
				// The path is attached as the tooltip of the status label and is stored nowhere
				// else.
				Infragistics.Win.UltraWinToolTip.UltraToolTipInfo info = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
				info = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
				info.ToolTipText = value;
				toolTipPanel.SetUltraToolTip(this.wt_lblStato, info);
			}
		}
		/// <summary>
		/// Set & Get clico in corso true
		/// </summary>
		public bool CicloInCorso
		{
			set
			{
				// This affects the status image only while the state is Abilitato.
				this._bCicloInCorso = value;
				SettaIconaStato();
			}
			get
			{
				return this._bCicloInCorso;
			}
		}

		/// <summary>
		/// Set & Get dello stato
		/// </summary>
		public COSTANTI.StatoStrumento Stato
		{
			set
			{
				// The state must be stored before SettaIconaStato and ResettaIcone run, because
				// both read _statoCorrente. In these four states every icon image is cleared, so
				// once the state recovers the next Uscite call redraws them because Image is null.
				this._statoCorrente = value;
				SettaIconaStato();
				if (_statoCorrente == COSTANTI.StatoStrumento.Disabilitato
					|| _statoCorrente == COSTANTI.StatoStrumento.ErrorMode
					|| _statoCorrente == COSTANTI.StatoStrumento.ErrorRangeMode
					|| _statoCorrente == COSTANTI.StatoStrumento.NoLinlk)
				{
					ResettaIcone();
					ResettaMisure();
				}
			}
			get
			{
				return this._statoCorrente;
			}
		}
		/// <summary>
		/// Set di un allarme
		/// </summary>
		public bool Allarme
		{
			set
			{
				// Works on slot 10 (wt_ic11) through the normal, non-priority path. True draws
				// imgEnabled and false draws imgDisabled at that slot's nrIco, which the "A"
				// branch of SettaIcone sets to 9. It also caches bStato and restores the slot
				// tooltip.
				SettaIcona(10, value,false);
			}
		}

		/// <summary>
		/// Imposta icona di allarme nella control tpc
		/// </summary>
		private void SettaIcona_statoAllarme(int nrIcona, bool bAlarm)
		{
				// Chooses between the alarm list and the disabled list, and never uses imgEnabled.
				// Unlike SettaIcona, it leaves bStato, current_idVar and the tooltip untouched.
				CTRLIco ico = (CTRLIco)this._ctrlsIco[nrIcona];
				if (bAlarm == true) 
				{
				// nrIco indexes imgTWMIO_Alarms, whose entries 0-11 are all keyed NONE.JPG; only
				// 12-14 hold distinct alarm images.
				ico.ico.Image = imgTWMIO_Alarms.Images[ico.nrIco];
				}
				else
				{
				ico.ico.Image = imgDisabled.Images[ico.nrIco];
				}
				this._ctrlsIco[nrIcona] = ico;
		}
		/// <summary>
		/// Set dlle uscite :
		///	Se il valore è differente o non ce l'icona nel TPC si setta l'icona  (Nel not running lo fa lo strumento)
		///	Se il valore è uguale tengo in memoria lo stasto così nello statement successivo 
		///	non rianalizzo l'icona
		/// </summary>
		public System.Collections.Hashtable Uscite
		{
			set
			{
				try
				{
					// These are the states in which Stato has already blanked the icons, plus
					// None. Updates that arrive then are dropped, not queued.
					if (this._statoCorrente == COSTANTI.StatoStrumento.NoLinlk
						|| this._statoCorrente == COSTANTI.StatoStrumento.ErrorMode
						|| this._statoCorrente == COSTANTI.StatoStrumento.ErrorRangeMode
						|| this._statoCorrente == COSTANTI.StatoStrumento.Disabilitato
						|| this._statoCorrente == COSTANTI.StatoStrumento.None)
						return;

					// Slots 0-8 (wt_ic1 to wt_ic9) are outputs. Slot 9 and above belong to inputs
					// and the alarm.
					for (int i = 0; i < 9 && i < this._ctrlsIco.Count; i++)
					{
						// Slots that SettaIcone never bound are skipped, so their picture boxes
						// stay as they are.
						if (((CTRLIco)this._ctrlsIco[i]).idVar != Guid.Empty)
						{
							// Valuto l'icona prioritaria
							bool alarmSetted = false;
							// The priority variable wins only when it is present in this update
							// and its Valore is true. A false value, or a missing one, lets the
							// normal icon be evaluated below.
							if (((CTRLIco)this._ctrlsIco[i]).idVar_pr != Guid.Empty)
							{
								if (value.Contains(((CTRLIco)this._ctrlsIco[i]).idVar_pr))
								{
									if (((MDIMainForm.Stato)value[((CTRLIco)this._ctrlsIco[i]).idVar_pr]).Valore)
									{
										alarmSetted = true;
										// Redraw only when the tile is not already showing this
										// priority icon or has no image, so an unchanged alarm
										// costs nothing per update.
										if (((CTRLIco)this._ctrlsIco[i]).idVar_pr != ((CTRLIco)this._ctrlsIco[i]).current_idVar
											|| ((CTRLIco)this._ctrlsIco[i]).ico.Image == null)
										{
											this.SettaIcona(i, true, true);
										}
									}
								}
							}
							if (!alarmSetted)
							{
								// Redraw the normal icon when coming back from the priority icon,
								// when the value differs from the cached bStato, or when a reset
								// left no image.
								if (((CTRLIco)this._ctrlsIco[i]).current_idVar != ((CTRLIco)this._ctrlsIco[i]).idVar
									|| (value.Contains(((CTRLIco)this._ctrlsIco[i]).idVar)
									&& ((MDIMainForm.Stato)value[((CTRLIco)this._ctrlsIco[i]).idVar]).Valore != ((CTRLIco)this._ctrlsIco[i]).bStato)
									|| ((CTRLIco)this._ctrlsIco[i]).ico.Image == null)
								{
									// Example: the slot shows idVar with bStato false and an image
									// present. The update carries idVar with Valore true, so the
									// icon is redrawn as on. If the redraw is only triggered by
									// leaving the priority icon, and idVar is missing from the
									// update, the cached bStato is drawn again.
									this.SettaIcona(i, value.Contains(((CTRLIco)this._ctrlsIco[i]).idVar) ? ((MDIMainForm.Stato)value[((CTRLIco)this._ctrlsIco[i]).idVar]).Valore : ((CTRLIco)this._ctrlsIco[i]).bStato, false);
								}
							}
						}
					}
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// Set degli ingressi 
		/// 	
		/// </summary>
		public System.Collections.Hashtable Ingressi
		{
			set
			{
				try
				{
                    if (this._statoCorrente == COSTANTI.StatoStrumento.NoLinlk || this._statoCorrente == COSTANTI.StatoStrumento.ErrorMode || this._statoCorrente == COSTANTI.StatoStrumento.ErrorRangeMode || this._statoCorrente == COSTANTI.StatoStrumento.Disabilitato || this._statoCorrente == COSTANTI.StatoStrumento.None)
						return;

					// Keys are ignored here. Each entry is matched by the idVar stored inside its
					// Stato value.
					System.Collections.IDictionaryEnumerator enumerator = value.GetEnumerator();
					while (enumerator.MoveNext())
					{
						bool bFound = false;
						// Entries with nrIconaTPC -1 have no tile icon and are skipped.
						if (((MDIMainForm.Stato)enumerator.Value).nrIconaTPC != -1)
						{
							// Inputs use slot 9 only, or slots 7-9 when IsIO is set, which
							// overlaps the last two output slots.
							for (int i = 9 - (this._bIsIO ? 2 : 0); i < 10 && !bFound; i++)
							{
								// Both sides are Guids turned into strings, so equal Guids compare
								// equal. bFound stops the scan at the first matching slot, so a
								// variable bound to two input slots updates only the lower one.
								if (((CTRLIco)this._ctrlsIco[i]).idVar.ToString() == ((MDIMainForm.Stato)enumerator.Value).idVar.ToString())
								{
									bFound = true;
									this.SettaIcona(i, ((MDIMainForm.Stato)enumerator.Value).Valore, false);
								}
							}
						}
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Set dbil luualrme degli ingressi  TWMIO
		/// </summary>
		public System.Collections.Hashtable IngressiAllarme
		{
			set
			{
				try
				{
					// Unlike Uscite and Ingressi, this runs whatever the instrument state.
					for (int i = 9 - (this._bIsIO ? 2 : 0); i < 10; i++)
					{
						// This branch is for slots already marked as alarms. A bound alarm slot
						// whose key is missing from this update goes back to its disabled image.
						if (((CTRLIco)this._ctrlsIco[i]).idVar != Guid.Empty && ((CTRLIco)this._ctrlsIco[i]).isAlarm)
						{
							// Keys here are idVar strings, while the Uscite Hashtable is keyed by
							// Guid. The alarm image shows once the countdown reaches the prealarm
							// time, for example 4.5 minutes against a Prealarm_Time of 3.
							if (value.Contains(((CTRLIco)this._ctrlsIco[i]).idVar.ToString()))
							{

								MDIMainForm.Allarme alarm = (MDIMainForm.Allarme)value[((CTRLIco)this._ctrlsIco[i]).idVar.ToString()];
								SettaIcona_statoAllarme(i, (alarm.Timer_CountDown.TotalMinutes >= alarm.Prealarm_Time));
							}
							else
								SettaIcona_statoAllarme(i, false);
						}
						else
						{
							if (value.Contains(((CTRLIco)this._ctrlsIco[i]).idVar.ToString()))
							{
								CTRLIco ico = (CTRLIco)this._ctrlsIco[i];
								// The slot stays marked as an alarm; only AnnullaIcone clears
								// isAlarm.
								ico.isAlarm = true;
								this._ctrlsIco[i] = ico;
								MDIMainForm.Allarme alarm = (MDIMainForm.Allarme)value[((CTRLIco)this._ctrlsIco[i]).idVar.ToString()];
								SettaIcona_statoAllarme(i, (alarm.Timer_CountDown.TotalMinutes >= alarm.Prealarm_Time));
							}
							else if (((CTRLIco)this._ctrlsIco[i]).idVar != Guid.Empty && ((CTRLIco)this._ctrlsIco[i]).ico.Image == null)
							{
								// A bound, non-alarm slot left without an image (for example after
								// ResettaIcone in a blanking state) gets its disabled image again.
								// This happens even though Uscite and Ingressi are not running.
								SettaIcona_statoAllarme(i, false);
							}
						}
					}
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// Set delle misure da visualizzare
		/// </summary>
		public System.Collections.Hashtable Misure
		{
			set
			{
				try
				{
					// There is no state guard here, unlike Uscite and Ingressi, so readings are
					// written in any state, including right after Stato has cleared them.
					System.Collections.IDictionaryEnumerator enumerator = value.GetEnumerator();
					while (enumerator.MoveNext())
					{
						bool bFound = false;
						for (int i = 0; i < this._ctrlsMis.Count && !bFound; i++)
						{
							// Only the first slot with this id is written. Values whose id matches
							// no slot are ignored without error.
							if (((CTRLMis)this._ctrlsMis[i]).idVar.ToString() == ((MDIMainForm.Misura)enumerator.Value).idVar.ToString())
							{
								// mis refers to the label itself, so setting Text needs no
								// write-back of the struct. Decimali 0 rounds to an integer (12.6
								// shows "13"). Any other value shows one decimal (3.14159 shows
								// "3.1"), using the current culture's separator.
								bFound = true;
								((CTRLMis)this._ctrlsMis[i]).mis.Text = ((MDIMainForm.Misura)enumerator.Value).Decimali == 0 ? ((MDIMainForm.Misura)enumerator.Value).Valore.ToString("#0") : ((MDIMainForm.Misura)enumerator.Value).Valore.ToString("#0.0");
							}
						}
					}
				}
				catch
				{
				}
			}
		}
		/// <summary> 
		/// Set dei paramettri da visualizzare 
		/// </summary>
		public System.Collections.Hashtable Parametri
		{
			// Uses the same formatting rule as Misure but reads Parametro values. Both setters
			// write the same mis labels, so when an id is shared, whichever setter runs last
			// decides the shown text.
			set
			{
				try
				{
					System.Collections.IDictionaryEnumerator enumerator = value.GetEnumerator();
					while (enumerator.MoveNext())
					{
						bool bFound = false;
						for (int i = 0; i < this._ctrlsMis.Count && !bFound; i++)
						{
							if (((CTRLMis)this._ctrlsMis[i]).idVar.ToString() == ((MDIMainForm.Parametro)enumerator.Value).idVar.ToString())
							{
								bFound = true;
								((CTRLMis)this._ctrlsMis[i]).mis.Text = ((MDIMainForm.Parametro)enumerator.Value).Decimali == 0 ? ((MDIMainForm.Parametro)enumerator.Value).Valore.ToString("#0") : ((MDIMainForm.Parametro)enumerator.Value).Valore.ToString("#0.0");
							}
						}
					}
				}
				catch
				{
				}
			}
		}

		public int nr
		{
			set
			{
				// Zero padding source; the Substring length 3 - s.Length decides how many zeros
				// are kept.
				string sZeri = "000";
				string s = value.ToString();
				// Pads to three digits: 7 gives "007", 42 gives "042". Four or more characters,
				// such as 1000, make Substring throw, so values must stay within 0-999.
				this.lblNr.Text = sZeri.Substring(0, 3 - s.Length) + s;
			}
		}
		#endregion

		#region Funzioni private
		/// <summary>
		/// Imposta la giusta icona in base allo stato dello strumento
		/// </summary>
		private void SettaIconaStato()
		{
			// Values are indexes into imgConn. Abilitato shows 4 while a cycle runs and 2
			// otherwise. States not listed leave the image unchanged.
			switch (this._statoCorrente)
			{
				case COSTANTI.StatoStrumento.None:
					this.wt_lblStato.Appearance.Image = 0;
					break;

				case COSTANTI.StatoStrumento.Disabilitato:
					this.wt_lblStato.Appearance.Image = 1;
					break;

				case COSTANTI.StatoStrumento.Abilitato:
					if (!this._bCicloInCorso)
						this.wt_lblStato.Appearance.Image = 2;
					else
						this.wt_lblStato.Appearance.Image = 4;
					break;

				case COSTANTI.StatoStrumento.PreAllarme:
					this.wt_lblStato.Appearance.Image = 5;
					break;

				case COSTANTI.StatoStrumento.NoLinlk:
				case COSTANTI.StatoStrumento.Allarme:
				case COSTANTI.StatoStrumento.ErrorMode:
				case COSTANTI.StatoStrumento.ErrorRangeMode:
					this.wt_lblStato.Appearance.Image = 3;
					break;
			}
		}

		/// <summary>
		/// With bPriorityIcon false, the on/off value is cached, the icon comes from nrIco, and the
		/// main tooltip is restored when it differs. With true, the priority fields are used.
		/// Either way the edited copy is stored back at the end.
		/// </summary>
		private void SettaIcona(int nrIcona, bool bStato, bool bPriorityIcon)
		{
			CTRLIco ico = (CTRLIco)this._ctrlsIco[nrIcona];
			if (!bPriorityIcon)
			{
				ico.bStato = bStato;
				ico.ico.Image = bStato ? imgEnabled.Images[ico.nrIco] : imgDisabled.Images[ico.nrIco];
				// The tooltip is rewritten only when it has changed, because Uscite can call this
				// on many updates.
				if (this.toolTipPanel.GetUltraToolTip(ico.ico).ToolTipText != ico.toolTip)
				{
					this.toolTipPanel.GetUltraToolTip(ico.ico).ToolTipText = ico.toolTip;
				}
				ico.current_idVar = ico.idVar;
			}
			else
			{
				// The priority icon is always drawn on, from imgEnabled, with its own tooltip. The
				// current_idVar switch is what lets Uscite notice the return to the normal icon.
				ico.current_idVar = ico.idVar_pr;
				ico.bStato = true;
				ico.ico.Image = imgEnabled.Images[ico.nrIco_pr];
				this.toolTipPanel.GetUltraToolTip(ico.ico).ToolTipText = ico.toolTip_pr;
			}
			this._ctrlsIco[nrIcona] = ico;
		}
		/// <summary>
		/// Same as the normal branch of SettaIcona, but without the tooltip and current_idVar
		/// bookkeeping that Uscite depends on.
		/// </summary>
		private void SettaIconaOLD(int nrIcona, bool bStato)
		{
			CTRLIco ico = (CTRLIco)this._ctrlsIco[nrIcona];
			ico.bStato = bStato;
			ico.ico.Image = bStato ? imgEnabled.Images[ico.nrIco] : imgDisabled.Images[ico.nrIco];
			this._ctrlsIco[nrIcona] = ico;
		}

		/// <summary>
		/// Se ce doppio io per lo stesso strumento
		/// </summary>
		/// <param name="IDVar"></param>
		/// <returns></returns>
		public bool ExistMeasure(System.Guid IDVar)
		{
			// Any exception while scanning is swallowed and reported as false.
			bool bRet = false;
			try
			{
				bool bFound = false;
				// Unassigned slots hold Guid.Empty, so asking for Guid.Empty returns true while
				// any slot is still free.
				for (int i = 0; i < this._ctrlsMis.Count && !bFound; i++)
					if (((CTRLMis)this._ctrlsMis[i]).idVar == IDVar)
						bFound = true;
				bRet = bFound;
			}
			catch { }
			return bRet;
		}
		public bool NoneMeasure()
		{
			bool bRet = false;
			try
			{
				// The constructor adds three slots and nothing removes them, so this returns
				// false.
				bRet = (this._ctrlsMis.Count == 0);
			}
			catch { }
			return bRet;
		}
		/// <summary>
		/// Binds the measure slots in row order. It shows all three labels of a slot and blanks the
		/// value until Misure or Parametri supplies one. The finally block stores the slot back
		/// even when MIS_ID fails to parse.
		/// </summary>
		public void SettaMisure(System.Data.DataRow[] Dettagli)
		{
            for (int i = 0; i < Dettagli.GetLength(0) && i < this._ctrlsMis.Count; i++)
            {
                CTRLMis ctrMis = (CTRLMis)this._ctrlsMis[i];
                try
                {
                    // Rows map to the three measure slots by position, and extra rows are ignored.
                    // A bad MIS_ID throws before anything changes, so that slot stays as it was.
                    ctrMis.idVar = new Guid(Dettagli[i]["MIS_ID"].ToString());
                    ctrMis.descri.Visible = true;
                    ctrMis.descri.Text = Dettagli[i]["DESCRI"].ToString();
                    ctrMis.udm.Visible = true;
                    ctrMis.udm.Text = Dettagli[i]["UDM"].ToString();
                    ctrMis.mis.Visible = true;
                    ctrMis.mis.Text = String.Empty;
                }
                catch { }
                finally
                {
                    this._ctrlsMis[i] = ctrMis;
                }
            }
		}

		/// <summary>
		/// With sTipo "A", only the slot at iInizio is set up as the alarm slot, and infoIcone and
		/// iLen are ignored. Otherwise rows fill slots starting at iInizio, stopping once iLen
		/// slots are used. Example with iInizio 1 on an empty slot: a row with ICONAPR 5 and ID b
		/// sets idVar b, and i stays 1. A next row with ICONAPR 0 and ID c finds idVar set, so it
		/// stores c as idVar_pr, and i becomes 2.
		/// </summary>
		public void SettaIcone(System.Data.DataRow[] infoIcone, int iInizio, int iLen, string sTipo)
		{
			if (sTipo == "A")		// Settaggio allarme
			{
				CTRLIco ico = (CTRLIco)this._ctrlsIco[iInizio];
				try
				{
					ico.bStato = false;
					// The alarm slot always uses image 9 and is always drawn off, since bStato was
					// just cleared.
					ico.nrIco = 9;
					// While the state is None, the picture is left empty even though the slot is
					// configured. The next Uscite or Stato change can draw it.
					if (this._statoCorrente != COSTANTI.StatoStrumento.None)
					{
						if (ico.bStato)
							ico.ico.Image = imgEnabled.Images[ico.nrIco];
						else
							ico.ico.Image = imgDisabled.Images[ico.nrIco];
					}
					else
					{
						ico.ico.Image = null;
					}
				}
				catch { }
				finally
				{
					this._ctrlsIco[iInizio] = ico;
				}
			}
			else
			{
				int i = iInizio;
				// Declared outside the loop, so the value from the last processed row decides
				// whether i moves on.
				int iIconaPriority = 0;
				foreach (System.Data.DataRow riga in infoIcone)
				{
					if (i < iInizio + iLen)
					{
						CTRLIco ico = (CTRLIco)this._ctrlsIco[i];
						try
						{
							// Nuova gestione icone
							iIconaPriority = (riga["ICONAPR"] == System.DBNull.Value ? 0 : Convert.ToInt32(riga["ICONAPR"]));
							// A row with ICONAPR 0 fills the main icon only while the slot has no
							// idVar. Otherwise it becomes the slot's priority entry. Slots keep
							// idVar between calls, so AnnullaIcone has to run before icons are
							// reassigned.
							if (iIconaPriority != 0 || iIconaPriority == 0 && ico.idVar == Guid.Empty)
							{
								ico.idVar = new Guid(riga["ID"].ToString());
								Infragistics.Win.UltraWinToolTip.UltraToolTipInfo info = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
								info = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
								info.ToolTipText = riga["DESCRI"].ToString();
								toolTipPanel.SetUltraToolTip(ico.ico, info);
								ico.toolTip = riga["DESCRI"].ToString();
								// ICONATPCNR becomes the position in imgEnabled and imgDisabled.
								// The image above is picked from bStato as it stood before this
								// row's VALORE is read.
								ico.nrIco = Int32.Parse(riga["ICONATPCNR"].ToString());
								if (this._statoCorrente != COSTANTI.StatoStrumento.None)
								{
									if (ico.bStato)
										ico.ico.Image = imgEnabled.Images[ico.nrIco];
									else
										ico.ico.Image = imgDisabled.Images[ico.nrIco];
								}
								else
								{
									ico.ico.Image = null;
								}
							}
							else
							{
								ico.idVar_pr = new Guid(riga["ID"].ToString());
								ico.toolTip_pr = riga["DESCRI"].ToString();
								ico.nrIco_pr = Int32.Parse(riga["ICONATPCNR"].ToString());
							}
							// Only a VALORE of exactly -1 counts as on. DBNull or any other value
							// is off.
							ico.bStato = (riga["VALORE"] != System.DBNull.Value && (double)riga["VALORE"] == -1);
						}
						catch { }
						finally
						{
							// CTRLIco is a struct boxed in an ArrayList, so the edited copy must
							// be stored back. The finally block does this even when a row throws,
							// keeping whatever fields were set before the failure.
							this._ctrlsIco[i] = ico;
						}
						// Only ICONAPR 0 rows move on to the next slot, so a nonzero row and the 0
						// row after it share one slot. Rows past iInizio + iLen are skipped
						// without error.
						if (iIconaPriority == 0)
							i++;
					}
				}
			}
		}

		/// <summary>
		/// Clears only the shown values. Ids, descriptions, units and visibility stay, so readings
		/// reappear on the next Misure or Parametri update.
		/// </summary>
		public void ResettaMisure()
		{
			for (int i = 0; i < this._ctrlsMis.Count; i++)
				if (this._ctrlsMis[i] != null)
				{
					CTRLMis ctrMis = (CTRLMis)this._ctrlsMis[i];
					ctrMis.mis.Text = String.Empty;
					this._ctrlsMis[i] = ctrMis;
				}
		}

		/// <summary>
		/// Keeps every binding (idVar, nrIco, priority fields). Only the pictures change, so icons
		/// can be redrawn later without calling SettaIcone again.
		/// </summary>
		public void ResettaIcone()
		{
			for (int i = 0; i < this._ctrlsIco.Count; i++)
				if (this._ctrlsIco[i] != null)
				{
					CTRLIco ctrIco = (CTRLIco)this._ctrlsIco[i];
					// Outside the blanking states, icons that had an image fall back to the
					// disabled image, and icons with no image stay empty.
					if (this._statoCorrente != COSTANTI.StatoStrumento.None && this._statoCorrente != COSTANTI.StatoStrumento.ErrorMode && this._statoCorrente != COSTANTI.StatoStrumento.ErrorRangeMode && this._statoCorrente != COSTANTI.StatoStrumento.Disabilitato && this._statoCorrente != COSTANTI.StatoStrumento.NoLinlk && ctrIco.ico.Image != null) ctrIco.ico.Image = imgDisabled.Images[ctrIco.nrIco];
					else
						ctrIco.ico.Image = null;
					this._ctrlsIco[i] = ctrIco;
				}
		}
		/// <summary>
		/// Clears the pictures, idVar and isAlarm. nrIco, the tooltips and the priority fields
		/// stay, and the next SettaIcone overwrites whichever of them its rows supply.
		/// </summary>
		public void AnnullaIcone()
		{
			for (int i = 0; i < this._ctrlsIco.Count; i++)
				if (this._ctrlsIco[i] != null)
				{
					CTRLIco ctrIco = (CTRLIco)this._ctrlsIco[i];
					if (ctrIco.ico.Image != null) ctrIco.ico.Image = null;
					ctrIco.idVar = Guid.Empty;
					ctrIco.isAlarm = false;
					this._ctrlsIco[i] = ctrIco;
				}
		}
		#endregion

		#region MouseEvents
		/// <summary>
		/// Wired to the control itself and to most child labels and icons; wt_ic9 and lblNr are not
		/// wired, so double-clicking them raises nothing.
		/// </summary>
		private void wt_TPCCtrl_DoubleClick(object sender, System.EventArgs e)
		{
			// The host receives this control's Name as sID, so Name must be set to the identifier
			// the host expects back.
			if (this.OnApriStrumento != null)
				this.OnApriStrumento(this.Name);
		}
		#endregion
	}
}
