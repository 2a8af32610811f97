/*
 * A two-step setup dialog. Step 1 uses two radio buttons to choose the full edition or the
 * SD/USB-only datalogger edition, and step 2 edits server, user and password. The field _iStep
 * records the current step: GestioneStep validates the step, moves it and sets the caption and
 * Save state, and VisualizzaStep then shows the right panel and pager buttons. CaricaDati must run
 * before the dialog is shown, because it loads the values from MDIMainForm.configFile and enters
 * step 1. Save writes everything back to the same config object, and the dialog closes with OK
 * only when that save succeeds.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.Misc;

namespace AlnoTia.Dlg
{
	/// <summary>
	/// Descrizione di riepilogo per dlgSetupExtended.
	/// </summary>
	public class dlgSetupExtended : System.Windows.Forms.Form
	{

		#region DICHIARAZIONI
		//-----------------------------------------------------------------------------------
		private int _iStep;
		/// <summary>
		/// Created on the components container, so it is disposed together with the form.
		/// </summary>
		private System.Windows.Forms.ToolTip toolTipPanel;
		private AlnoTia.ctrl.wt_SimpleAttribute wt_UserID;
		private Infragistics.Win.Misc.UltraLabel lblUserID;
		private AlnoTia.ctrl.wt_SimpleAttribute wt_Pwd;
		private Infragistics.Win.Misc.UltraLabel lblPwd;
		private System.Windows.Forms.Panel pnlHeads;
		private Infragistics.Win.Misc.UltraLabel lblSalva;
		private Infragistics.Win.Misc.UltraLabel lblChiudi;
		private Infragistics.Win.Misc.UltraLabel wt_caption;
		/// <summary>
		/// Holds the edition choice: the two radio buttons and their descriptive labels.
		/// </summary>
		private System.Windows.Forms.Panel pnlStep1;
		/// <summary>
		/// Holds the server, user and password fields, and is shown only at step 2.
		/// </summary>
		private System.Windows.Forms.Panel pnlStep2;
		private System.Windows.Forms.Panel pnlCommand;
		/// <summary>
		/// The pager buttons are labels with click handlers; Prec goes back a step and Next goes
		/// forward.
		/// </summary>
		private Infragistics.Win.Misc.UltraLabel wt_btnPrec;
		private Infragistics.Win.Misc.UltraLabel wt_btnNext;
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.Misc.UltraLabel lblServer;
		private Infragistics.Win.Misc.UltraLabel lblSDCardOnly;
		private Infragistics.Win.Misc.UltraLabel lblVersioneMaster;
		private AlnoTia.ctrl.wt_SimpleAttribute wt_Server;
		/// <summary>
		/// Both radios sit in pnlStep1, so WinForms keeps exactly one checked once either is set.
		/// </summary>
		private System.Windows.Forms.RadioButton rdSDOnly;
		private System.Windows.Forms.RadioButton rdFull;
		//-----------------------------------------------------------------------------------
		#endregion

		#region COSTRUTTORE E DISTRUTTORE
		//-----------------------------------------------------------------------------------
		public dlgSetupExtended()
		{
			//
			// Necessario per il supporto della finestra di progettazione Windows Form
			InitializeComponent();
			// Runs after InitializeComponent because it overwrites the designer texts of controls
			// that must already exist.
			SettaPanel();
		}
        
		/// <summary> 
		/// Pulire le risorse in uso.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					// Disposing the container also disposes toolTipPanel, which was registered on
					// it.
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		//-----------------------------------------------------------------------------------
		#endregion

		#region Codice generato da Progettazione Windows Form
		//-----------------------------------------------------------------------------------
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgSetupExtended));
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			this.toolTipPanel = new System.Windows.Forms.ToolTip(this.components);
			this.lblServer = new Infragistics.Win.Misc.UltraLabel();
			this.lblUserID = new Infragistics.Win.Misc.UltraLabel();
			this.lblPwd = new Infragistics.Win.Misc.UltraLabel();
			this.pnlHeads = new System.Windows.Forms.Panel();
			this.lblSalva = new Infragistics.Win.Misc.UltraLabel();
			this.lblChiudi = new Infragistics.Win.Misc.UltraLabel();
			this.wt_caption = new Infragistics.Win.Misc.UltraLabel();
			this.pnlStep1 = new System.Windows.Forms.Panel();
			this.lblSDCardOnly = new Infragistics.Win.Misc.UltraLabel();
			this.rdSDOnly = new System.Windows.Forms.RadioButton();
			this.rdFull = new System.Windows.Forms.RadioButton();
			this.lblVersioneMaster = new Infragistics.Win.Misc.UltraLabel();
			this.pnlStep2 = new System.Windows.Forms.Panel();
			this.pnlCommand = new System.Windows.Forms.Panel();
			this.wt_btnPrec = new Infragistics.Win.Misc.UltraLabel();
			this.wt_btnNext = new Infragistics.Win.Misc.UltraLabel();
			this.wt_Server = new AlnoTia.ctrl.wt_SimpleAttribute();
			this.wt_Pwd = new AlnoTia.ctrl.wt_SimpleAttribute();
			this.wt_UserID = new AlnoTia.ctrl.wt_SimpleAttribute();
			this.pnlHeads.SuspendLayout();
			this.pnlStep1.SuspendLayout();
			this.pnlStep2.SuspendLayout();
			this.pnlCommand.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblServer
			// 
			appearance1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(207)), ((System.Byte)(212)), ((System.Byte)(215)));
			appearance1.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(183)));
			appearance1.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
			appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance1.TextHAlignAsString = "Right";
			appearance1.TextVAlignAsString = "Middle";
			this.lblServer.Appearance = appearance1;
			this.lblServer.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblServer.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Dashed;
			this.lblServer.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Solid;
			this.lblServer.Location = new System.Drawing.Point(10, 12);
			this.lblServer.Name = "lblServer";
			this.lblServer.Padding = new System.Drawing.Size(4, 0);
			this.lblServer.Size = new System.Drawing.Size(114, 21);
			this.lblServer.TabIndex = 60;
			this.lblServer.Text = "Server";
			// 
			// lblUserID
			// 
			appearance8.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(207)), ((System.Byte)(212)), ((System.Byte)(215)));
			appearance8.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(183)));
			appearance8.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
			appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance8.TextHAlignAsString = "Right";
			appearance8.TextVAlignAsString = "Middle";
			this.lblUserID.Appearance = appearance8;
			this.lblUserID.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblUserID.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Dashed;
			this.lblUserID.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Solid;
			this.lblUserID.Location = new System.Drawing.Point(10, 37);
			this.lblUserID.Name = "lblUserID";
			this.lblUserID.Padding = new System.Drawing.Size(4, 0);
			this.lblUserID.Size = new System.Drawing.Size(114, 21);
			this.lblUserID.TabIndex = 68;
			this.lblUserID.Text = "User";
			// 
			// lblPwd
			// 
			appearance9.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(207)), ((System.Byte)(212)), ((System.Byte)(215)));
			appearance9.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(183)));
			appearance9.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
			appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance9.TextHAlignAsString = "Right";
			appearance9.TextVAlignAsString = "Middle";
			this.lblPwd.Appearance = appearance9;
			this.lblPwd.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblPwd.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Dashed;
			this.lblPwd.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Solid;
			this.lblPwd.Location = new System.Drawing.Point(10, 63);
			this.lblPwd.Name = "lblPwd";
			this.lblPwd.Padding = new System.Drawing.Size(4, 0);
			this.lblPwd.Size = new System.Drawing.Size(114, 21);
			this.lblPwd.TabIndex = 70;
			this.lblPwd.Text = "Password";
			// 
			// pnlHeads
			// 
			this.pnlHeads.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(102)));
			this.pnlHeads.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlHeads.Controls.Add(this.lblSalva);
			this.pnlHeads.Controls.Add(this.lblChiudi);
			this.pnlHeads.Controls.Add(this.wt_caption);
			this.pnlHeads.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlHeads.Location = new System.Drawing.Point(0, 0);
			this.pnlHeads.Name = "pnlHeads";
			this.pnlHeads.Size = new System.Drawing.Size(542, 34);
			this.pnlHeads.TabIndex = 72;
			// 
			// lblSalva
			// 
			this.lblSalva.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
			this.lblSalva.Appearance = appearance4;
			this.lblSalva.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance5.Image = ((object)(resources.GetObject("appearance5.Image")));
			this.lblSalva.HotTrackAppearance = appearance5;
			this.lblSalva.ImageSize = new System.Drawing.Size(33, 26);
			this.lblSalva.Location = new System.Drawing.Point(467, 3);
			this.lblSalva.Name = "lblSalva";
			this.lblSalva.Size = new System.Drawing.Size(36, 26);
			this.lblSalva.TabIndex = 44;
			this.lblSalva.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.lblSalva.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.lblSalva.Click += new System.EventHandler(this.lblSave_Click);
			// 
			// lblChiudi
			// 
			this.lblChiudi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			appearance6.Image = ((object)(resources.GetObject("appearance6.Image")));
			this.lblChiudi.Appearance = appearance6;
			this.lblChiudi.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance7.Image = ((object)(resources.GetObject("appearance7.Image")));
			this.lblChiudi.HotTrackAppearance = appearance7;
			this.lblChiudi.ImageSize = new System.Drawing.Size(33, 26);
			this.lblChiudi.Location = new System.Drawing.Point(506, 3);
			this.lblChiudi.Name = "lblChiudi";
			this.lblChiudi.Size = new System.Drawing.Size(33, 26);
			this.lblChiudi.TabIndex = 43;
			this.lblChiudi.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.lblChiudi.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.lblChiudi.Click += new System.EventHandler(this.lblEsci_Click);
			// 
			// wt_caption
			// 
			this.wt_caption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance17.ForeColor = System.Drawing.Color.White;
			appearance17.TextVAlignAsString = "Middle";
			this.wt_caption.Appearance = appearance17;
			this.wt_caption.BackColorInternal = System.Drawing.Color.Transparent;
			this.wt_caption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_caption.Location = new System.Drawing.Point(6, 6);
			this.wt_caption.Name = "wt_caption";
			this.wt_caption.Size = new System.Drawing.Size(458, 22);
			this.wt_caption.TabIndex = 26;
			this.wt_caption.Text = "... Strumento ....";
			this.wt_caption.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			// 
			// pnlStep1
			// 
			this.pnlStep1.Controls.Add(this.lblSDCardOnly);
			this.pnlStep1.Controls.Add(this.rdSDOnly);
			this.pnlStep1.Controls.Add(this.rdFull);
			this.pnlStep1.Controls.Add(this.lblVersioneMaster);
			this.pnlStep1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlStep1.Location = new System.Drawing.Point(0, 34);
			this.pnlStep1.Name = "pnlStep1";
			this.pnlStep1.Size = new System.Drawing.Size(542, 101);
			this.pnlStep1.TabIndex = 73;
			// 
			// lblSDCardOnly
			// 
			appearance18.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(207)), ((System.Byte)(212)), ((System.Byte)(215)));
			appearance18.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance18.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance18.TextHAlignAsString = "Right";
			appearance18.TextVAlignAsString = "Middle";
			this.lblSDCardOnly.Appearance = appearance18;
			this.lblSDCardOnly.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblSDCardOnly.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Dashed;
			this.lblSDCardOnly.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Solid;
			this.lblSDCardOnly.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSDCardOnly.Location = new System.Drawing.Point(10, 38);
			this.lblSDCardOnly.Name = "lblSDCardOnly";
			this.lblSDCardOnly.Size = new System.Drawing.Size(491, 21);
			this.lblSDCardOnly.TabIndex = 68;
			this.lblSDCardOnly.Text = "Version Datalogger: uniquement déchargement manuel des données via USB / SD Card";
			// 
			// rdSDOnly
			// 
			this.rdSDOnly.AutoSize = true;
			this.rdSDOnly.Location = new System.Drawing.Point(507, 41);
			this.rdSDOnly.Name = "rdSDOnly";
			this.rdSDOnly.Size = new System.Drawing.Size(14, 13);
			this.rdSDOnly.TabIndex = 70;
			this.rdSDOnly.TabStop = true;
			this.rdSDOnly.UseVisualStyleBackColor = true;
			this.rdSDOnly.CheckedChanged += new System.EventHandler(this.rd_CheckedChanged);
			// 
			// rdFull
			// 
			this.rdFull.AutoSize = true;
			this.rdFull.Location = new System.Drawing.Point(507, 12);
			this.rdFull.Name = "rdFull";
			this.rdFull.Size = new System.Drawing.Size(14, 13);
			this.rdFull.TabIndex = 70;
			this.rdFull.TabStop = true;
			this.rdFull.UseVisualStyleBackColor = true;
			this.rdFull.CheckedChanged += new System.EventHandler(this.rd_CheckedChanged);
			// 
			// lblVersioneMaster
			// 
			appearance10.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(207)), ((System.Byte)(212)), ((System.Byte)(215)));
			appearance10.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance10.TextHAlignAsString = "Right";
			appearance10.TextVAlignAsString = "Middle";
			this.lblVersioneMaster.Appearance = appearance10;
			this.lblVersioneMaster.BackColorInternal = System.Drawing.Color.Transparent;
			this.lblVersioneMaster.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Dashed;
			this.lblVersioneMaster.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Solid;
			this.lblVersioneMaster.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblVersioneMaster.Location = new System.Drawing.Point(10, 12);
			this.lblVersioneMaster.Name = "lblVersioneMaster";
			this.lblVersioneMaster.Size = new System.Drawing.Size(491, 21);
			this.lblVersioneMaster.TabIndex = 69;
			this.lblVersioneMaster.Text = "Version complète: surveillance en temps réel et enregistreur de données (interfac" +
				"e requise)";
			// 
			// pnlStep2
			// 
			this.pnlStep2.Controls.Add(this.lblUserID);
			this.pnlStep2.Controls.Add(this.lblServer);
			this.pnlStep2.Controls.Add(this.wt_Server);
			this.pnlStep2.Controls.Add(this.wt_Pwd);
			this.pnlStep2.Controls.Add(this.wt_UserID);
			this.pnlStep2.Controls.Add(this.lblPwd);
			this.pnlStep2.Location = new System.Drawing.Point(35, 35);
			this.pnlStep2.Name = "pnlStep2";
			this.pnlStep2.Size = new System.Drawing.Size(578, 100);
			this.pnlStep2.TabIndex = 73;
			// 
			// pnlCommand
			// 
			this.pnlCommand.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(102)));
			this.pnlCommand.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlCommand.Controls.Add(this.wt_btnPrec);
			this.pnlCommand.Controls.Add(this.wt_btnNext);
			this.pnlCommand.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlCommand.Location = new System.Drawing.Point(0, 135);
			this.pnlCommand.Name = "pnlCommand";
			this.pnlCommand.Size = new System.Drawing.Size(542, 38);
			this.pnlCommand.TabIndex = 74;
			// 
			// wt_btnPrec
			// 
			this.wt_btnPrec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			appearance11.Image = ((object)(resources.GetObject("appearance11.Image")));
			this.wt_btnPrec.Appearance = appearance11;
			this.wt_btnPrec.AutoSize = true;
			this.wt_btnPrec.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance12.Image = ((object)(resources.GetObject("appearance12.Image")));
			this.wt_btnPrec.HotTrackAppearance = appearance12;
			this.wt_btnPrec.ImageSize = new System.Drawing.Size(60, 26);
			this.wt_btnPrec.Location = new System.Drawing.Point(414, 5);
			this.wt_btnPrec.Name = "wt_btnPrec";
			this.wt_btnPrec.Size = new System.Drawing.Size(60, 26);
			this.wt_btnPrec.TabIndex = 35;
			this.wt_btnPrec.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.wt_btnPrec.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_btnPrec.Click += new System.EventHandler(this.wt_btnPrec_Click);
			// 
			// wt_btnNext
			// 
			this.wt_btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			appearance13.Image = ((object)(resources.GetObject("appearance13.Image")));
			this.wt_btnNext.Appearance = appearance13;
			this.wt_btnNext.AutoSize = true;
			this.wt_btnNext.Cursor = System.Windows.Forms.Cursors.Hand;
			appearance14.Image = ((object)(resources.GetObject("appearance14.Image")));
			this.wt_btnNext.HotTrackAppearance = appearance14;
			this.wt_btnNext.ImageSize = new System.Drawing.Size(60, 26);
			this.wt_btnNext.Location = new System.Drawing.Point(475, 5);
			this.wt_btnNext.Name = "wt_btnNext";
			this.wt_btnNext.Size = new System.Drawing.Size(60, 26);
			this.wt_btnNext.TabIndex = 34;
			this.wt_btnNext.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.wt_btnNext.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_btnNext.Click += new System.EventHandler(this.wt_btnNext_Click);
			// 
			// wt_Server
			// 
			this.wt_Server.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.wt_Server.BackColor = System.Drawing.Color.White;
			this.wt_Server.BackColorTxt = System.Drawing.Color.White;
			this.wt_Server.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
			this.wt_Server.Editable = true;
			this.wt_Server.EditLock = false;
			this.wt_Server.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_Server.Location = new System.Drawing.Point(128, 12);
			this.wt_Server.MaxLength = 32767;
			this.wt_Server.MultilineText = false;
			this.wt_Server.Name = "wt_Server";
			this.wt_Server.PasswordChar = '\0';
			this.wt_Server.Required = false;
			this.wt_Server.Size = new System.Drawing.Size(408, 21);
			this.wt_Server.StringValue = "";
			this.wt_Server.TabIndex = 67;
			this.wt_Server.TextWidth = 408;
			this.wt_Server.Value = "";
			// 
			// wt_Pwd
			// 
			this.wt_Pwd.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.wt_Pwd.BackColor = System.Drawing.Color.White;
			this.wt_Pwd.BackColorTxt = System.Drawing.Color.White;
			this.wt_Pwd.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
			this.wt_Pwd.Editable = true;
			this.wt_Pwd.EditLock = false;
			this.wt_Pwd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_Pwd.Location = new System.Drawing.Point(128, 63);
			this.wt_Pwd.MaxLength = 32767;
			this.wt_Pwd.MultilineText = false;
			this.wt_Pwd.Name = "wt_Pwd";
			this.wt_Pwd.PasswordChar = '\0';
			this.wt_Pwd.Required = false;
			this.wt_Pwd.Size = new System.Drawing.Size(408, 21);
			this.wt_Pwd.StringValue = "";
			this.wt_Pwd.TabIndex = 71;
			this.wt_Pwd.TextWidth = 408;
			this.wt_Pwd.Value = "";
			// 
			// wt_UserID
			// 
			this.wt_UserID.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.wt_UserID.BackColor = System.Drawing.Color.White;
			this.wt_UserID.BackColorTxt = System.Drawing.Color.White;
			this.wt_UserID.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
			this.wt_UserID.Editable = true;
			this.wt_UserID.EditLock = false;
			this.wt_UserID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_UserID.Location = new System.Drawing.Point(128, 37);
			this.wt_UserID.MaxLength = 32767;
			this.wt_UserID.MultilineText = false;
			this.wt_UserID.Name = "wt_UserID";
			this.wt_UserID.PasswordChar = '\0';
			this.wt_UserID.Required = false;
			this.wt_UserID.Size = new System.Drawing.Size(408, 21);
			this.wt_UserID.StringValue = "";
			this.wt_UserID.TabIndex = 69;
			this.wt_UserID.TextWidth = 408;
			this.wt_UserID.Value = "";
			// 
			// dlgSetupExtended
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(107)), ((System.Byte)(116)), ((System.Byte)(121)));
			this.ClientSize = new System.Drawing.Size(542, 173);
			this.ControlBox = false;
			this.Controls.Add(this.pnlStep1);
			this.Controls.Add(this.pnlStep2);
			this.Controls.Add(this.pnlHeads);
			this.Controls.Add(this.pnlCommand);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "dlgSetupExtended";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.TopMost = true;
			this.pnlHeads.ResumeLayout(false);
			this.pnlStep1.ResumeLayout(false);
			this.pnlStep1.PerformLayout();
			this.pnlStep2.ResumeLayout(false);
			this.pnlCommand.ResumeLayout(false);
			this.pnlCommand.PerformLayout();
			this.ResumeLayout(false);

		}
		//-----------------------------------------------------------------------------------
		#endregion

		#region GESTIONE STEP
		//-----------------------------------------------------------------------------------
		private void GestioneStep(bool bAvanti)
		{
			// Validates the step being left, before _iStep changes; only step 1 has a rule.
			switch(_iStep)
			{
					// VERSIONE
				case 1:
					// VisualizzaStep re-enables Next at step 1 whatever radio is checked, so this
					// check is what keeps an SD-only choice from reaching step 2. The step does
					// not change.
					if (rdSDOnly.Checked)
					{
						MessageBox.Show(MDIMainForm.resourceMan.getString("Storico_DateIncoerenti", "Non è possibile effettuare l'analisi con le date indicate."), wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.None);
						// Returning early leaves _iStep, the panels and the buttons as they are.
						return;
					}
					break;
			}
			//
			_iStep += (bAvanti ? 1 : -1);
			//
			switch(_iStep)
			{
					// VERSIONE
				case 1:
					// Each label text comes from resourceMan, with the second argument as the
					// fallback text.
					wt_caption.Text		= MDIMainForm.resourceMan.getString("VersioneSeleziona", "Select release");
					pnlStep1.Dock		= DockStyle.Fill;
					// At step 1 Save is enabled only for SD-only, so the full edition must pass
					// through step 2 before saving.
					lblSalva.Enabled	= rdSDOnly.Checked;
					break;
					// SERVER
				case 2:
					// Save is enabled at step 2 whatever edition is chosen.
					lblSalva.Enabled = true;
					wt_caption.Text		= MDIMainForm.resourceMan.getString("VersioneSetupServer", "Setup server");
					// pnlStep2 is not docked in the designer and gets Fill here on its first
					// visit.
					pnlStep2.Dock		= DockStyle.Fill;
					break;
			}
			//
			VisualizzaStep();
		}
		//-----------------------------------------------------------------------------------
		#endregion

		#region SET - GET
		//-----------------------------------------------------------------------------------
		private void SettaPanel()
		{
			lblVersioneMaster.Text		= MDIMainForm.resourceMan.getString("VersioneMaster", "Release Full");
			lblSDCardOnly.Text			= MDIMainForm.resourceMan.getString("VersioneDataLogger", "Release Only DL");
			lblServer.Text				= MDIMainForm.resourceMan.getString("Server", "Server");
			lblUserID.Text				= MDIMainForm.resourceMan.getString("UserID", "User");
			lblPwd.Text					= MDIMainForm.resourceMan.getString("PwdID", "Password");
			//---
			toolTipPanel.SetToolTip(lblChiudi,MDIMainForm.resourceMan.getString("ToolTip_Esci", "Esci"));
			toolTipPanel.SetToolTip(lblSalva,MDIMainForm.resourceMan.getString("ToolTip_Salva", "Salva"));
		}
		//-----------------------------------------------------------------------------------
		private void VisualizzaStep()
		{
			// Both panels stay in Controls, and only their visibility switches between steps.
			pnlStep1.Visible	= (_iStep == 1);
			pnlStep2.Visible	= (_iStep == 2);
			//
			wt_btnPrec.Enabled	= (_iStep > 1);
			// There are only two steps, so Next is disabled at step 2.
			wt_btnNext.Enabled	= (_iStep < 2);
		}
		//-----------------------------------------------------------------------------------
		private void lblEsci_Click(object sender, System.EventArgs e)
		{
			// ControlBox is off, so this and Save are the only ways to close the dialog.
			this.DialogResult = DialogResult.Cancel;
			this.Close();		
		}
		//-----------------------------------------------------------------------------------
		private void lblSave_Click(object sender, System.EventArgs e)
		{
			// Covers the config setters and Save, so any exception ends in the catch below instead
			// of leaving the dialog open.
			try
			{
				// Written as "S" or "N". CaricaDati treats only "S" as SD-only.
				MDIMainForm.configFile.SettaSDCardOnly(rdSDOnly.Checked ? "S" : "N");
				// Server, user and password are saved even for SD-only, taking whatever the fields
				// hold, which are the loaded values unless edited.
				MDIMainForm.configFile.SettaServer(wt_Server.Value.ToString());
				MDIMainForm.configFile.SettaUser(wt_UserID.Value.ToString());
				MDIMainForm.configFile.SettaPwd(wt_Pwd.Value.ToString());
				// Runs only after server, user and password have been set on configFile.
				MDIMainForm.configFile.SettaConnstring();
				// A failed save closes with Cancel and shows no message; an exception is shown to
				// the user before closing with Cancel.
				if (MDIMainForm.configFile.Save())
				{
					// The caller can treat OK as meaning the configuration was written.
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
				else
				{
					this.DialogResult = DialogResult.Cancel;
					this.Close();
				}
			}
			catch(System.Exception ex)
			{
				// The exception text is shown with the dialog caption as the title.
				MessageBox.Show(ex.Message, wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}
		}
		//-----------------------------------------------------------------------------------
		private void wt_Versione_Changed(bool SDOnly)
		{
			// Applies the same rule as rd_CheckedChanged and reads only the radios.
			wt_btnNext.Enabled = rdFull.Checked;
			lblSalva.Enabled = rdSDOnly.Checked;
		}
		//-----------------------------------------------------------------------------------
		#endregion

		#region BOTTONI PAGINATORE
		//-----------------------------------------------------------------------------------
		private void wt_btnPrec_Click(object sender, System.EventArgs e)
		{
			// Going back never triggers a blocking check, because only step 1 has one and Prec is
			// disabled there.
			GestioneStep(false);
		}
		//-----------------------------------------------------------------------------------
		private void wt_btnNext_Click(object sender, System.EventArgs e)
		{
			GestioneStep(true);
		}
		//-----------------------------------------------------------------------------------
		#endregion

		#region 
		//-----------------------------------------------------------------------------------
		public void CaricaDati()
		{
			// Any value other than "S", including an empty one, loads as the full edition.
			bool SDOnly = (MDIMainForm.configFile.DaiSDCardOnly() == "S");

			// Setting Checked raises rd_CheckedChanged, which sets Next and Save before
			// GestioneStep runs.
			rdFull.Checked = !SDOnly;
			rdSDOnly.Checked = SDOnly;
			// These are the values that Save writes back unless the user edits them at step 2.
			wt_Server.Value	= MDIMainForm.configFile.DaiServer();
			wt_UserID.Value = MDIMainForm.configFile.DaiUser();
			wt_Pwd.Value    = MDIMainForm.configFile.DaiPwd();
			// _iStep starts at 0, so this moves to step 1 and skips the step-1 check above. Until
			// this runs, both panels are visible and no step is selected.
			GestioneStep(true);
		}
		/// <summary>
		/// Both radios share pnlStep1, so they are mutually exclusive. This fires for the one
		/// unchecked and the one checked, and both calls give the same result.
		/// </summary>
		private void rd_CheckedChanged(object sender, EventArgs e)
		{
			// At step 1 this allows Next only for the full edition and Save only for SD-only; at
			// step 2 the radios are hidden, so it does not fire there.
			wt_btnNext.Enabled = rdFull.Checked;
			lblSalva.Enabled = rdSDOnly.Checked;
		}
		//-----------------------------------------------------------------------------------
		#endregion
	}
}
