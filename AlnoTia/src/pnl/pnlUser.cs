/*
 * Shows one user's surname, name, login, password and enabled flag in the "Info utente" group and
 * a runtime-built set of permission checkboxes in the "Autorizzazioni" group, and saves them
 * through a dtUser data object. The caller sets Connessione and IDUser, then calls Accedi for a
 * stored user or Nuovo for a new one. Accedi loads the row and passes it to CaricaDati, which
 * fills the controls and leaves the panel read-only. The modify button calls Modifica to switch to
 * edit mode. The save button runs VerificaCompilazione, writes the fields into the user row,
 * replaces the permission rows with the ticked boxes and calls Save. Edits to fields and
 * checkboxes set Modificato through wt_txtChange, and loading detaches those handlers first so
 * that filling the controls does not count as a change.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Infragistics.Win;

namespace AlnoTia.pnl
{
    /// <summary>
    /// Pannello per la memorizzazione dei dati utente.
    /// </summary>
    public class pnlUser : wt_panel
    {
        /// <summary>
        /// Top bar docked above the explorer bar, holding the caption and the five action labels.
        /// </summary>
        private System.Windows.Forms.Panel pnlTabs;
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar ultraExplorerBar1;
        /// <summary>
        /// Container of the "Info utente" group, holding the fixed user fields and their labels.
        /// </summary>
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_InfoUtenteContainer;
        private Infragistics.Win.Misc.UltraLabel lblNome;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_Nome;
        private Infragistics.Win.Misc.UltraLabel lblCognome;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_Cognome;
        private Infragistics.Win.Misc.UltraLabel lblLogin;
        private AlnoTia.ctrl.wt_SimpleAttribute wt_Login;
        private Infragistics.Win.Misc.UltraLabel lblChangePsw;
        private Infragistics.Win.Misc.UltraLabel lblPassword;
        private Infragistics.Win.Misc.UltraLabel lblRptPassword;
        private Infragistics.Win.Misc.UltraLabel lblAbilitato;
        /// <summary>
        /// Container of the "Autorizzazioni" group. It is empty in the designer and is filled at
        /// runtime by CaricaAutorizzazioni with one label and one checkbox per permission, which is
        /// why code finds its checkboxes by name and type.
        /// </summary>
        private Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl wt_AutUtenteContainer;
        /// <summary>
        /// New password. It starts disabled and is enabled only while wt_ChangePsw is ticked.
        /// </summary>
        private AlnoTia.ctrl.wt_SimpleAttribute wt_psw;
        /// <summary>
        /// Repeat of the new password. On save it must equal wt_psw whenever wt_ChangePsw is
        /// ticked.
        /// </summary>
        private AlnoTia.ctrl.wt_SimpleAttribute wt_rptPsw;
        /// <summary>
        /// When ticked, it enables both password fields and makes save encrypt and store the new
        /// password.
        /// </summary>
        private AlnoTia.ctrl.wt_CheckAttribute wt_ChangePsw;
        private AlnoTia.ctrl.wt_CheckAttribute wt_Abilitato;
        /// <summary>
        /// Owned by components, so Dispose releases it.
        /// </summary>
        private ToolTip toolTipPanel;
        private Infragistics.Win.Misc.UltraLabel lblEsci;
        private Infragistics.Win.Misc.UltraLabel lblElimina;
        private Infragistics.Win.Misc.UltraLabel lblModify;
        private Infragistics.Win.Misc.UltraLabel lblUndo;
        private Infragistics.Win.Misc.UltraLabel lblSave;
        /// <summary>
        /// Shows "COGNOME NOME" of the loaded user, the new-user text, or nothing after Resetta. It
        /// is also the title of this panel's warning boxes.
        /// </summary>
        private Infragistics.Win.Misc.UltraLabel wt_caption;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Name prefix of the generated permission labels. The permission id follows it.
        /// </summary>
        private string AUTO_PREFIXLBL = "AUT_LBL_";
        /// <summary>
        /// Name prefix of the generated permission checkboxes. Code takes Substring of its length
        /// to get the permission id back from a checkbox name.
        /// </summary>
        private string AUTO_PREFIXCHECK = "AUT_CHECK_";

        /// <summary>
        /// Set only through Connessione, which also passes it to both data objects.
        /// </summary>
        private DBLibrary.Connessione.DBConnection _conn;
        /// <summary>
        /// Holds the user table (Utente) and that user's permission rows (Autorizzazioni). Accedi
        /// and CaricaDati read it and lblSave_Click writes it.
        /// </summary>
        private DBLibrary.Dati.dtUser _dtUser;
        /// <summary>
        /// Used only by CaricaAutorizzazioni to list every available permission.
        /// </summary>
        private DBLibrary.Dati.dtAut _dtAut;
        /// <summary>
        /// Id of the user shown. It is empty for a new user until the first successful save fills
        /// it, and Modifica will not enter edit mode while it is empty.
        /// </summary>
        private string _sID = string.Empty;
        /// <summary>
        /// True while a new user is being entered. It is passed to ConsentiModifica and decides
        /// whether Undo clears or reloads.
        /// </summary>
        private bool _bNew;

        /// <summary>
        /// Costruttore di default.
        /// </summary>
        public pnlUser()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Must follow InitializeComponent, because it sets tooltips and texts on controls the
            // designer creates.
            SettaPanel();
            // Both data objects start without a connection, and Connessione supplies it later.
            // Until then Accedi, Nuovo and CaricaAutorizzazioni do nothing but warn or skip.
            _dtUser = new DBLibrary.Dati.dtUser();
            _dtAut = new DBLibrary.Dati.dtAut();
            // The enabled box reads "S" as checked, matching the INUSO value written on save.
            wt_Abilitato.TRUEValue = "S";
            // The same "UTENTE" string is passed to RichiediAggiornamento after a save or a
            // delete.
            this.Tipo = "UTENTE";
            this.Modificato = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components owns toolTipPanel, which InitializeComponent created with it.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlUser));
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
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup ultraExplorerBarGroup2 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            this.wt_InfoUtenteContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.wt_ChangePsw = new AlnoTia.ctrl.wt_CheckAttribute();
            this.lblAbilitato = new Infragistics.Win.Misc.UltraLabel();
            this.lblRptPassword = new Infragistics.Win.Misc.UltraLabel();
            this.wt_rptPsw = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lblPassword = new Infragistics.Win.Misc.UltraLabel();
            this.wt_psw = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lblChangePsw = new Infragistics.Win.Misc.UltraLabel();
            this.lblLogin = new Infragistics.Win.Misc.UltraLabel();
            this.wt_Login = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_Nome = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.lblNome = new Infragistics.Win.Misc.UltraLabel();
            this.lblCognome = new Infragistics.Win.Misc.UltraLabel();
            this.wt_Cognome = new AlnoTia.ctrl.wt_SimpleAttribute();
            this.wt_Abilitato = new AlnoTia.ctrl.wt_CheckAttribute();
            this.wt_AutUtenteContainer = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarContainerControl();
            this.pnlTabs = new System.Windows.Forms.Panel();
            this.wt_caption = new Infragistics.Win.Misc.UltraLabel();
            this.lblEsci = new Infragistics.Win.Misc.UltraLabel();
            this.lblElimina = new Infragistics.Win.Misc.UltraLabel();
            this.lblModify = new Infragistics.Win.Misc.UltraLabel();
            this.lblUndo = new Infragistics.Win.Misc.UltraLabel();
            this.lblSave = new Infragistics.Win.Misc.UltraLabel();
            this.ultraExplorerBar1 = new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar();
            this.toolTipPanel = new System.Windows.Forms.ToolTip(this.components);
            this.wt_InfoUtenteContainer.SuspendLayout();
            this.pnlTabs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraExplorerBar1)).BeginInit();
            this.ultraExplorerBar1.SuspendLayout();
            this.SuspendLayout();
            // 
            // wt_InfoUtenteContainer
            // 
            this.wt_InfoUtenteContainer.Controls.Add(this.wt_ChangePsw);
            this.wt_InfoUtenteContainer.Controls.Add(this.lblAbilitato);
            this.wt_InfoUtenteContainer.Controls.Add(this.lblRptPassword);
            this.wt_InfoUtenteContainer.Controls.Add(this.wt_rptPsw);
            this.wt_InfoUtenteContainer.Controls.Add(this.lblPassword);
            this.wt_InfoUtenteContainer.Controls.Add(this.wt_psw);
            this.wt_InfoUtenteContainer.Controls.Add(this.lblChangePsw);
            this.wt_InfoUtenteContainer.Controls.Add(this.lblLogin);
            this.wt_InfoUtenteContainer.Controls.Add(this.wt_Login);
            this.wt_InfoUtenteContainer.Controls.Add(this.wt_Nome);
            this.wt_InfoUtenteContainer.Controls.Add(this.lblNome);
            this.wt_InfoUtenteContainer.Controls.Add(this.lblCognome);
            this.wt_InfoUtenteContainer.Controls.Add(this.wt_Cognome);
            this.wt_InfoUtenteContainer.Controls.Add(this.wt_Abilitato);
            this.wt_InfoUtenteContainer.Location = new System.Drawing.Point(-10000, -10000);
            this.wt_InfoUtenteContainer.Name = "wt_InfoUtenteContainer";
            this.wt_InfoUtenteContainer.Size = new System.Drawing.Size(544, 318);
            this.wt_InfoUtenteContainer.TabIndex = 1;
            this.wt_InfoUtenteContainer.Visible = false;
            // 
            // wt_ChangePsw
            // 
            this.wt_ChangePsw.BackColor = System.Drawing.Color.Transparent;
            this.wt_ChangePsw.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_ChangePsw.CheckValue = "False";
            this.wt_ChangePsw.EditLock = false;
            this.wt_ChangePsw.Location = new System.Drawing.Point(177, 87);
            this.wt_ChangePsw.Name = "wt_ChangePsw";
            this.wt_ChangePsw.Size = new System.Drawing.Size(16, 20);
            this.wt_ChangePsw.TabIndex = 19;
            this.wt_ChangePsw.TRUEValue = "";
            this.wt_ChangePsw.Value = false;
            this.wt_ChangePsw.CheckedChanged += new System.EventHandler(this.wt_ChangePsw_CheckedChanged);
            // 
            // lblAbilitato
            // 
            appearance20.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(207)), ((System.Byte)(212)), ((System.Byte)(215)));
            appearance20.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
            appearance20.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance20.TextHAlignAsString = "Right";
            appearance20.TextVAlignAsString = "Middle";
            this.lblAbilitato.Appearance = appearance20;
            this.lblAbilitato.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblAbilitato.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblAbilitato.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Raised;
            this.lblAbilitato.Location = new System.Drawing.Point(5, 168);
            this.lblAbilitato.Name = "lblAbilitato";
            this.lblAbilitato.Size = new System.Drawing.Size(164, 21);
            this.lblAbilitato.TabIndex = 17;
            this.lblAbilitato.Text = "Abilitato";
            this.lblAbilitato.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblRptPassword
            // 
            appearance1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(207)), ((System.Byte)(212)), ((System.Byte)(215)));
            appearance1.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance1.TextHAlignAsString = "Right";
            appearance1.TextVAlignAsString = "Middle";
            this.lblRptPassword.Appearance = appearance1;
            this.lblRptPassword.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblRptPassword.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblRptPassword.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Raised;
            this.lblRptPassword.Location = new System.Drawing.Point(5, 141);
            this.lblRptPassword.Name = "lblRptPassword";
            this.lblRptPassword.Size = new System.Drawing.Size(164, 21);
            this.lblRptPassword.TabIndex = 15;
            this.lblRptPassword.Text = "Ripeti password";
            this.lblRptPassword.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // wt_rptPsw
            // 
            this.wt_rptPsw.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_rptPsw.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(191)), ((System.Byte)(191)), ((System.Byte)(200)));
            this.wt_rptPsw.BackColorTxt = System.Drawing.Color.White;
            this.wt_rptPsw.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_rptPsw.Editable = true;
            this.wt_rptPsw.EditLock = false;
            this.wt_rptPsw.Enabled = false;
            this.wt_rptPsw.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.wt_rptPsw.Location = new System.Drawing.Point(177, 141);
            this.wt_rptPsw.MaxLength = 32;
            this.wt_rptPsw.MultilineText = false;
            this.wt_rptPsw.Name = "wt_rptPsw";
            this.wt_rptPsw.PasswordChar = '*';
            this.wt_rptPsw.Required = false;
            this.wt_rptPsw.Size = new System.Drawing.Size(160, 21);
            this.wt_rptPsw.StringValue = "ultraTextEditor1";
            this.wt_rptPsw.TabIndex = 16;
            this.wt_rptPsw.TextWidth = 159;
            this.wt_rptPsw.Value = "ultraTextEditor1";
            // 
            // lblPassword
            // 
            appearance2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(207)), ((System.Byte)(212)), ((System.Byte)(215)));
            appearance2.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance2.TextHAlignAsString = "Right";
            appearance2.TextVAlignAsString = "Middle";
            this.lblPassword.Appearance = appearance2;
            this.lblPassword.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblPassword.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblPassword.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Raised;
            this.lblPassword.Location = new System.Drawing.Point(5, 114);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(164, 21);
            this.lblPassword.TabIndex = 13;
            this.lblPassword.Text = "Password";
            this.lblPassword.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // wt_psw
            // 
            this.wt_psw.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_psw.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(191)), ((System.Byte)(191)), ((System.Byte)(200)));
            this.wt_psw.BackColorTxt = System.Drawing.Color.White;
            this.wt_psw.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_psw.Editable = true;
            this.wt_psw.EditLock = false;
            this.wt_psw.Enabled = false;
            this.wt_psw.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.wt_psw.Location = new System.Drawing.Point(177, 114);
            this.wt_psw.MaxLength = 32;
            this.wt_psw.MultilineText = false;
            this.wt_psw.Name = "wt_psw";
            this.wt_psw.PasswordChar = '*';
            this.wt_psw.Required = false;
            this.wt_psw.Size = new System.Drawing.Size(160, 21);
            this.wt_psw.StringValue = "ultraTextEditor1";
            this.wt_psw.TabIndex = 14;
            this.wt_psw.TextWidth = 159;
            this.wt_psw.Value = "ultraTextEditor1";
            // 
            // lblChangePsw
            // 
            appearance3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(207)), ((System.Byte)(212)), ((System.Byte)(215)));
            appearance3.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance3.TextHAlignAsString = "Right";
            appearance3.TextVAlignAsString = "Middle";
            this.lblChangePsw.Appearance = appearance3;
            this.lblChangePsw.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblChangePsw.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblChangePsw.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Raised;
            this.lblChangePsw.Location = new System.Drawing.Point(5, 87);
            this.lblChangePsw.Name = "lblChangePsw";
            this.lblChangePsw.Size = new System.Drawing.Size(164, 21);
            this.lblChangePsw.TabIndex = 11;
            this.lblChangePsw.Text = "Cambia password";
            this.lblChangePsw.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblLogin
            // 
            appearance33.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(207)), ((System.Byte)(212)), ((System.Byte)(215)));
            appearance33.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
            appearance33.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance33.TextHAlignAsString = "Right";
            appearance33.TextVAlignAsString = "Middle";
            this.lblLogin.Appearance = appearance33;
            this.lblLogin.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblLogin.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblLogin.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Raised;
            this.lblLogin.Location = new System.Drawing.Point(5, 60);
            this.lblLogin.Name = "lblLogin";
            this.lblLogin.Size = new System.Drawing.Size(164, 21);
            this.lblLogin.TabIndex = 9;
            this.lblLogin.Text = "Login";
            this.lblLogin.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // wt_Login
            // 
            this.wt_Login.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Login.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(191)), ((System.Byte)(191)), ((System.Byte)(200)));
            this.wt_Login.BackColorTxt = System.Drawing.Color.LightYellow;
            this.wt_Login.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_Login.Editable = true;
            this.wt_Login.EditLock = false;
            this.wt_Login.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.wt_Login.Location = new System.Drawing.Point(177, 60);
            this.wt_Login.MaxLength = 32;
            this.wt_Login.MultilineText = false;
            this.wt_Login.Name = "wt_Login";
            this.wt_Login.PasswordChar = '\0';
            this.wt_Login.Required = true;
            this.wt_Login.Size = new System.Drawing.Size(160, 21);
            this.wt_Login.StringValue = "ultraTextEditor1";
            this.wt_Login.TabIndex = 10;
            this.wt_Login.TextWidth = 159;
            this.wt_Login.Value = "ultraTextEditor1";
            // 
            // wt_Nome
            // 
            this.wt_Nome.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Nome.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(191)), ((System.Byte)(191)), ((System.Byte)(200)));
            this.wt_Nome.BackColorTxt = System.Drawing.Color.LightYellow;
            this.wt_Nome.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_Nome.Editable = true;
            this.wt_Nome.EditLock = false;
            this.wt_Nome.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.wt_Nome.Location = new System.Drawing.Point(177, 6);
            this.wt_Nome.MaxLength = 100;
            this.wt_Nome.MultilineText = false;
            this.wt_Nome.Name = "wt_Nome";
            this.wt_Nome.PasswordChar = '\0';
            this.wt_Nome.Required = true;
            this.wt_Nome.Size = new System.Drawing.Size(310, 21);
            this.wt_Nome.StringValue = "ultraTextEditor1";
            this.wt_Nome.TabIndex = 8;
            this.wt_Nome.TextWidth = 309;
            this.wt_Nome.Value = "ultraTextEditor1";
            this.wt_Nome.txtEditDoneEvent += new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(this.wt_txtChange);
            // 
            // lblNome
            // 
            appearance28.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(207)), ((System.Byte)(212)), ((System.Byte)(215)));
            appearance28.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
            appearance28.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance28.TextHAlignAsString = "Right";
            appearance28.TextVAlignAsString = "Middle";
            this.lblNome.Appearance = appearance28;
            this.lblNome.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblNome.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblNome.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Raised;
            this.lblNome.Location = new System.Drawing.Point(5, 6);
            this.lblNome.Name = "lblNome";
            this.lblNome.Size = new System.Drawing.Size(164, 21);
            this.lblNome.TabIndex = 7;
            this.lblNome.Text = "Nome";
            this.lblNome.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblCognome
            // 
            appearance29.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(207)), ((System.Byte)(212)), ((System.Byte)(215)));
            appearance29.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
            appearance29.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance29.TextHAlignAsString = "Right";
            appearance29.TextVAlignAsString = "Middle";
            this.lblCognome.Appearance = appearance29;
            this.lblCognome.BackColorInternal = System.Drawing.Color.Transparent;
            this.lblCognome.BorderStyleInner = Infragistics.Win.UIElementBorderStyle.Solid;
            this.lblCognome.BorderStyleOuter = Infragistics.Win.UIElementBorderStyle.Raised;
            this.lblCognome.Location = new System.Drawing.Point(5, 33);
            this.lblCognome.Name = "lblCognome";
            this.lblCognome.Size = new System.Drawing.Size(164, 21);
            this.lblCognome.TabIndex = 7;
            this.lblCognome.Text = "Cognome";
            this.lblCognome.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // wt_Cognome
            // 
            this.wt_Cognome.AnchorTxt = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.wt_Cognome.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(191)), ((System.Byte)(191)), ((System.Byte)(200)));
            this.wt_Cognome.BackColorTxt = System.Drawing.Color.LightYellow;
            this.wt_Cognome.DataType = AlnoTia.ctrl.TextBoxDataType.WT_text;
            this.wt_Cognome.Editable = true;
            this.wt_Cognome.EditLock = false;
            this.wt_Cognome.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.wt_Cognome.Location = new System.Drawing.Point(177, 33);
            this.wt_Cognome.MaxLength = 100;
            this.wt_Cognome.MultilineText = false;
            this.wt_Cognome.Name = "wt_Cognome";
            this.wt_Cognome.PasswordChar = '\0';
            this.wt_Cognome.Required = true;
            this.wt_Cognome.Size = new System.Drawing.Size(310, 21);
            this.wt_Cognome.StringValue = "ultraTextEditor1";
            this.wt_Cognome.TabIndex = 8;
            this.wt_Cognome.TextWidth = 309;
            this.wt_Cognome.Value = "ultraTextEditor1";
            // 
            // wt_Abilitato
            // 
            this.wt_Abilitato.BackColor = System.Drawing.Color.Transparent;
            this.wt_Abilitato.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_Abilitato.CheckValue = "False";
            this.wt_Abilitato.EditLock = false;
            this.wt_Abilitato.Location = new System.Drawing.Point(177, 168);
            this.wt_Abilitato.Name = "wt_Abilitato";
            this.wt_Abilitato.Size = new System.Drawing.Size(16, 20);
            this.wt_Abilitato.TabIndex = 19;
            this.wt_Abilitato.TRUEValue = "";
            this.wt_Abilitato.Value = false;
            // 
            // wt_AutUtenteContainer
            // 
            this.wt_AutUtenteContainer.Location = new System.Drawing.Point(1, 55);
            this.wt_AutUtenteContainer.Name = "wt_AutUtenteContainer";
            this.wt_AutUtenteContainer.Size = new System.Drawing.Size(544, 318);
            this.wt_AutUtenteContainer.TabIndex = 2;
            // 
            // pnlTabs
            // 
            this.pnlTabs.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(102)));
            this.pnlTabs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlTabs.Controls.Add(this.wt_caption);
            this.pnlTabs.Controls.Add(this.lblEsci);
            this.pnlTabs.Controls.Add(this.lblElimina);
            this.pnlTabs.Controls.Add(this.lblModify);
            this.pnlTabs.Controls.Add(this.lblUndo);
            this.pnlTabs.Controls.Add(this.lblSave);
            this.pnlTabs.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTabs.Location = new System.Drawing.Point(0, 0);
            this.pnlTabs.Name = "pnlTabs";
            this.pnlTabs.Size = new System.Drawing.Size(546, 30);
            this.pnlTabs.TabIndex = 28;
            // 
            // wt_caption
            // 
            this.wt_caption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance32.ForeColor = System.Drawing.Color.White;
            appearance32.TextVAlignAsString = "Middle";
            this.wt_caption.Appearance = appearance32;
            this.wt_caption.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_caption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.wt_caption.Location = new System.Drawing.Point(6, 3);
            this.wt_caption.Name = "wt_caption";
            this.wt_caption.Size = new System.Drawing.Size(380, 22);
            this.wt_caption.TabIndex = 45;
            this.wt_caption.Text = "... NODO ....";
            this.wt_caption.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_caption.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // lblEsci
            // 
            this.lblEsci.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEsci.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance10.Image = ((object)(resources.GetObject("appearance10.Image")));
            this.lblEsci.HotTrackAppearance = appearance10;
            appearance9.Image = ((object)(resources.GetObject("appearance9.Image")));
            this.lblEsci.Appearance = appearance9;
            this.lblEsci.ImageSize = new System.Drawing.Size(33, 26);
            this.lblEsci.Location = new System.Drawing.Point(510, 1);
            this.lblEsci.Name = "lblEsci";
            this.lblEsci.Size = new System.Drawing.Size(33, 26);
            this.lblEsci.TabIndex = 44;
            this.lblEsci.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblEsci.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblEsci.Click += new System.EventHandler(this.lblEsci_Click);
            // 
            // lblElimina
            // 
            this.lblElimina.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblElimina.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance12.Image = ((object)(resources.GetObject("appearance12.Image")));
            this.lblElimina.HotTrackAppearance = appearance12;
            appearance11.Image = ((object)(resources.GetObject("appearance11.Image")));
            this.lblElimina.Appearance = appearance11;
            this.lblElimina.ImageSize = new System.Drawing.Size(33, 26);
            this.lblElimina.Location = new System.Drawing.Point(438, 1);
            this.lblElimina.Name = "lblElimina";
            this.lblElimina.Size = new System.Drawing.Size(36, 26);
            this.lblElimina.TabIndex = 42;
            this.lblElimina.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblElimina.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblElimina.Visible = false;
            this.lblElimina.Click += new System.EventHandler(this.lblElimina_Click);
            // 
            // lblModify
            // 
            this.lblModify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblModify.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance14.Image = ((object)(resources.GetObject("appearance14.Image")));
            this.lblModify.HotTrackAppearance = appearance14;
            appearance13.Image = ((object)(resources.GetObject("appearance13.Image")));
            this.lblModify.Appearance = appearance13;
            this.lblModify.ImageSize = new System.Drawing.Size(33, 26);
            this.lblModify.Location = new System.Drawing.Point(475, 1);
            this.lblModify.Name = "lblModify";
            this.lblModify.Size = new System.Drawing.Size(36, 26);
            this.lblModify.TabIndex = 43;
            this.lblModify.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblModify.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblModify.Click += new System.EventHandler(this.lblModify_Click);
            // 
            // lblUndo
            // 
            this.lblUndo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUndo.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance16.Image = ((object)(resources.GetObject("appearance16.Image")));
            this.lblUndo.HotTrackAppearance = appearance16;
            appearance15.Image = ((object)(resources.GetObject("appearance15.Image")));
            this.lblUndo.Appearance = appearance15;
            this.lblUndo.ImageSize = new System.Drawing.Size(33, 26);
            this.lblUndo.Location = new System.Drawing.Point(399, 1);
            this.lblUndo.Name = "lblUndo";
            this.lblUndo.Size = new System.Drawing.Size(36, 26);
            this.lblUndo.TabIndex = 40;
            this.lblUndo.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblUndo.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblUndo.Visible = false;
            this.lblUndo.Click += new System.EventHandler(this.lblUndo_Click);
            // 
            // lblSave
            // 
            this.lblSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSave.Cursor = System.Windows.Forms.Cursors.Hand;
            appearance18.Image = ((object)(resources.GetObject("appearance18.Image")));
            this.lblSave.HotTrackAppearance = appearance18;
            appearance17.Image = ((object)(resources.GetObject("appearance17.Image")));
            this.lblSave.Appearance = appearance17;
            this.lblSave.ImageSize = new System.Drawing.Size(33, 26);
            this.lblSave.Location = new System.Drawing.Point(475, 1);
            this.lblSave.Name = "lblSave";
            this.lblSave.Size = new System.Drawing.Size(36, 26);
            this.lblSave.TabIndex = 41;
            this.lblSave.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.lblSave.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblSave.Visible = false;
            this.lblSave.Click += new System.EventHandler(this.lblSave_Click);
            // 
            // ultraExplorerBar1
            // 
            this.ultraExplorerBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance19.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
            appearance19.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
            this.ultraExplorerBar1.Appearance = appearance19;
            this.ultraExplorerBar1.Controls.Add(this.wt_InfoUtenteContainer);
            this.ultraExplorerBar1.Controls.Add(this.wt_AutUtenteContainer);
            ultraExplorerBarGroup1.Container = this.wt_InfoUtenteContainer;
            ultraExplorerBarGroup1.Key = "InfoUtente";
            appearance4.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(123)), ((System.Byte)(133)), ((System.Byte)(138)));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(102)));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Microsoft Sans Serif";
            appearance4.FontData.SizeInPoints = 9F;
            appearance4.ForeColor = System.Drawing.Color.White;
            ultraExplorerBarGroup1.Settings.AppearancesSmall.HeaderAppearance = appearance4;
            ultraExplorerBarGroup1.Settings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
            ultraExplorerBarGroup1.Text = "Info utente";
            ultraExplorerBarGroup2.Container = this.wt_AutUtenteContainer;
            ultraExplorerBarGroup2.Key = "Autorizzazioni";
            appearance5.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(123)), ((System.Byte)(133)), ((System.Byte)(138)));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((System.Byte)(81)), ((System.Byte)(94)), ((System.Byte)(102)));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
            appearance5.FontData.BoldAsString = "True";
            appearance5.FontData.Name = "Microsoft Sans Serif";
            appearance5.FontData.SizeInPoints = 9F;
            appearance5.ForeColor = System.Drawing.Color.White;
            ultraExplorerBarGroup2.Settings.AppearancesSmall.HeaderAppearance = appearance5;
            ultraExplorerBarGroup2.Settings.Style = Infragistics.Win.UltraWinExplorerBar.GroupStyle.ControlContainer;
            ultraExplorerBarGroup2.Text = "Autorizzazioni";
            this.ultraExplorerBar1.Groups.AddRange(new Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarGroup[] {
                        ultraExplorerBarGroup1,
                        ultraExplorerBarGroup2});
            appearance6.BorderColor = System.Drawing.Color.Transparent;
            appearance6.BorderColor2 = System.Drawing.Color.Transparent;
            this.ultraExplorerBar1.GroupSettings.AppearancesSmall.HeaderHotTrackAppearance = appearance6;
            this.ultraExplorerBar1.GroupSettings.BorderStyleItemArea = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraExplorerBar1.GroupSettings.HotTracking = Infragistics.Win.DefaultableBoolean.False;
            this.ultraExplorerBar1.GroupSettings.ItemAreaOuterMargins.Bottom = 0;
            this.ultraExplorerBar1.GroupSettings.ItemAreaOuterMargins.Left = 0;
            this.ultraExplorerBar1.GroupSettings.ItemAreaOuterMargins.Right = 0;
            this.ultraExplorerBar1.GroupSettings.ItemAreaOuterMargins.Top = 0;
            this.ultraExplorerBar1.Location = new System.Drawing.Point(0, 30);
            this.ultraExplorerBar1.Name = "ultraExplorerBar1";
            this.ultraExplorerBar1.ShowDefaultContextMenu = false;
            this.ultraExplorerBar1.Size = new System.Drawing.Size(546, 374);
            this.ultraExplorerBar1.Style = Infragistics.Win.UltraWinExplorerBar.UltraExplorerBarStyle.ExplorerBarFullWidth;
            this.ultraExplorerBar1.TabIndex = 29;
            this.ultraExplorerBar1.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.ultraExplorerBar1.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // pnlUser
            // 
            this.Controls.Add(this.ultraExplorerBar1);
            this.Controls.Add(this.pnlTabs);
            this.Name = "pnlUser";
            this.Size = new System.Drawing.Size(546, 404);
            this.wt_InfoUtenteContainer.ResumeLayout(false);
            this.pnlTabs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraExplorerBar1)).EndInit();
            this.ultraExplorerBar1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Identificatore dell'utente della pagina.
        /// </summary>
        /// <value>
        /// Stringa.
        /// </value>
		public string IDUser
		{
			get 
			{
				return _sID;
			}
			set 
			{
				// Setting the id loads nothing, so Accedi must be called afterwards to show the
				// user.
				_sID = value;
			}
		}
        /// <summary>
        /// Identifica la didascalia del pannello.
        /// </summary>
        /// <value>
        /// Stringa.
        /// </value>
        public string Caption
        {
            get 
            {
                return wt_caption.Text;
            }
            set
            {
                // CaricaDati, Resetta, Nuovo and a successful save all overwrite this text.
                wt_caption.Text = value;
            }
        }
		/// <summary>
		/// Connessione necessaria al salvataggio dei dati del pannello.
		/// </summary>
		/// <value>
		/// Classe di tipo <see cref="DBConnection"/>
		/// </value>
		public DBLibrary.Connessione.DBConnection Connessione
		{
			get 
			{
				return _conn;
			}
			set 
			{
				_conn = value;
				// The same connection is handed to both data objects. CaricaAutorizzazioni and
				// Nuovo check for it before doing anything.
				_dtUser.Connection = value;
                _dtAut.Connection = value;
			}
		}

        /// <summary>
        /// Setta le comunicazioni a video per il pannello.
        /// </summary>
        private void SettaPanel()
        {
            // The action labels carry only images, so the tooltips are what tell the user their
            // meaning.
            toolTipPanel.SetToolTip(lblElimina, MDIMainForm.resourceMan.getString("ToolTip_Elimina", "Elimina"));
            toolTipPanel.SetToolTip(lblEsci,MDIMainForm.resourceMan.getString("ToolTip_Esci", "Esci"));
            toolTipPanel.SetToolTip(lblModify, MDIMainForm.resourceMan.getString("ToolTip_Modifica", "Modifica"));
            toolTipPanel.SetToolTip(lblSave, MDIMainForm.resourceMan.getString("ToolTip_Salva", "Salva"));
            toolTipPanel.SetToolTip(lblUndo, MDIMainForm.resourceMan.getString("ToolTip_Annulla","Annulla"));

            // Each text falls back to its default when the resource key is missing.
            ultraExplorerBar1.Groups["InfoUtente"].Text = MDIMainForm.resourceMan.getString("pnlUser_TabInfo", "Info utente");
            // Groups are looked up by the Key strings set in InitializeComponent ("InfoUtente",
            // "Autorizzazioni"). Renaming either key breaks this lookup.
            ultraExplorerBar1.Groups["Autorizzazioni"].Text = MDIMainForm.resourceMan.getString("pnlUser_TabAuto", "Autorizzazioni");
            lblNome.Text = MDIMainForm.resourceMan.getString("pnlUser_Nome", "Nome");
            lblCognome.Text = MDIMainForm.resourceMan.getString("pnlUser_Cognome", "Cognome");
            lblLogin.Text = MDIMainForm.resourceMan.getString("pnlUser_Login", "Login");
            lblChangePsw.Text = MDIMainForm.resourceMan.getString("pnlUser_CambiaPassword", "Cambia password");
            lblPassword.Text = MDIMainForm.resourceMan.getString("pnlUser_Password", "Password");
            lblRptPassword.Text = MDIMainForm.resourceMan.getString("pnlUser_RipetiPassword", "Ripeti password");
            lblAbilitato.Text = MDIMainForm.resourceMan.getString("pnlUser_Abilitato", "Abilitato");
        }

        /// <summary>
        /// Setta i controlli di autorizzazioni con i valori corretti.
        /// </summary>
        private void CaricaAutorizzazioni()
        {
            // The checkboxes are built only once, on the first call that has a connection. Later
            // calls keep the existing controls and their state.
            if (wt_AutUtenteContainer.Controls.Count == 0 && _dtAut.Connection != null)
            {
                // One label and checkbox pair is built per returned row, and each row must carry
                // IDAUTORIZZAZIONE.
                DataTable dtAut = _dtAut.DaiElenco(true);
                for (int i = 0; i < dtAut.Rows.Count; i++)
                {
                    // Rows are spaced 27 pixels apart from a top margin of 6: row 0 at 6, row 1 at
                    // 33, row 2 at 60.
                    int iPos = 6 + 27 * i;
                    Infragistics.Win.Misc.UltraLabel lblAut = new Infragistics.Win.Misc.UltraLabel();
                    this.wt_AutUtenteContainer.Controls.Add(lblAut);
                    // The label and checkbox names carry the permission id after a fixed prefix.
                    // Saving and validation read the id back by stripping AUTO_PREFIXCHECK, so
                    // these prefixes must not change.
                    lblAut.Name = AUTO_PREFIXLBL + dtAut.Rows[i]["IDAUTORIZZAZIONE"].ToString();
                    lblAut.BackColor = System.Drawing.Color.Transparent;
                    lblAut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
                    // The label text is looked up by "AutoID" plus the id. For example, id 3 uses
                    // key "AutoID3" and falls back to "<autorizzazione>".
                    lblAut.Text = MDIMainForm.resourceMan.getString("AutoID" + dtAut.Rows[i]["IDAUTORIZZAZIONE"].ToString(), "<autorizzazione>");
                    // The label sits at x 8 with width 200, so it ends just before the checkbox
                    // placed at x 212 on the same row.
                    lblAut.Location = new System.Drawing.Point(8, iPos);
                    lblAut.Size = new System.Drawing.Size(200, 21);
                    lblAut.Appearance.TextVAlign = VAlign.Middle;
                    lblAut.Appearance.TextHAlign = HAlign.Right;

                    AlnoTia.ctrl.wt_CheckAttribute wt_aut = new AlnoTia.ctrl.wt_CheckAttribute();
                    this.wt_AutUtenteContainer.Controls.Add(wt_aut);
                    wt_aut.Name = AUTO_PREFIXCHECK + dtAut.Rows[i]["IDAUTORIZZAZIONE"].ToString();
                    wt_aut.BackColor = System.Drawing.Color.Transparent;
                    wt_aut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
                    wt_aut.Text = string.Empty;
                    // New boxes start unchecked. CaricaDati ticks the granted ones afterwards.
                    wt_aut.Checked = false;
                    wt_aut.Enabled = true;
                    wt_aut.Location = new System.Drawing.Point(212, iPos);
                    wt_aut.Size = new System.Drawing.Size(16, 21);
                    wt_aut.Appearance.TextVAlign = VAlign.Middle;
                    wt_aut.Appearance.TextHAlign = HAlign.Right;
                    // Matches the "S" that CaricaDati writes into CheckValue for each granted
                    // permission.
                    wt_aut.TRUEValue = "S";
                }
            }
        }

        #region Metodi Private

        /// <summary>
        /// Toglie il collegamento dei delegati dei controlli del pannello.
        /// </summary>
        private void DisassociaDelegati()
        {
            // Each handler removed here is added back by AssociaDelegati, so the two lists must
            // stay the same. The designer already attaches the wt_ChangePsw and wt_Nome handlers,
            // and running this before every AssociaDelegati keeps them from being attached twice.
            wt_ChangePsw.CheckedChanged -= new System.EventHandler(wt_ChangePsw_CheckedChanged);
            wt_Cognome.txtEditDoneEvent -= new ctrl.wt_SimpleAttribute.txtEditDone(wt_txtChange);
            wt_Nome.txtEditDoneEvent -= new ctrl.wt_SimpleAttribute.txtEditDone(wt_txtChange);
            wt_Login.txtEditDoneEvent -= new ctrl.wt_SimpleAttribute.txtEditDone(wt_txtChange);
            wt_Abilitato.CheckedChanged -= new System.EventHandler(wt_txtChange);
            // Only checkboxes that exist now are reached. On the first CaricaDati the boxes are
            // created after this call, so they get their handlers only from the AssociaDelegati at
            // the end.
            for (int i = 0; i < this.wt_AutUtenteContainer.Controls.Count; i++)
            {
                // Only the checkboxes are touched. The labels in the same container are skipped by
                // comparing type names.
                if (this.wt_AutUtenteContainer.Controls[i].GetType().Name.ToString().CompareTo("wt_CheckAttribute") == 0)
                {
                    (this.wt_AutUtenteContainer.Controls[i] as AlnoTia.ctrl.wt_CheckAttribute).CheckedChanged -= new System.EventHandler(wt_txtChange);
                }
            }
        }

        /// <summary>
        /// Associa i delegati dei controlli del pannello.
        /// </summary>
        private void AssociaDelegati()
        {
            // Must be paired with a prior DisassociaDelegati. Calling it twice in a row attaches
            // each handler twice, so one edit would raise wt_txtChange twice.
            wt_ChangePsw.CheckedChanged += new System.EventHandler(wt_ChangePsw_CheckedChanged);
            wt_Cognome.txtEditDoneEvent += new ctrl.wt_SimpleAttribute.txtEditDone(wt_txtChange);
            wt_Nome.txtEditDoneEvent += new AlnoTia.ctrl.wt_SimpleAttribute.txtEditDone(wt_txtChange);
            wt_Login.txtEditDoneEvent += new ctrl.wt_SimpleAttribute.txtEditDone(wt_txtChange);
            wt_Abilitato.CheckedChanged += new System.EventHandler(wt_txtChange);
            for (int i = 0; i < this.wt_AutUtenteContainer.Controls.Count; i++)
            {
                // Labels in the container are skipped by comparing the runtime type name with
                // "wt_CheckAttribute".
                if (this.wt_AutUtenteContainer.Controls[i].GetType().Name.ToString().CompareTo("wt_CheckAttribute") == 0)
                {
                    (this.wt_AutUtenteContainer.Controls[i] as AlnoTia.ctrl.wt_CheckAttribute).CheckedChanged += new System.EventHandler(wt_txtChange);
                }
            }
        }

        /// <summary>
        /// Verifica che tutti i controlli interessati alla compilazione del pannello lo siano.
        /// </summary>
        /// <returns><c>true</c>, se tutti i controlli sono compilati.</returns>
        /// <returns><c>false</c>, se NON tutti i controlli sono compilati.</returns>
        private bool VerificaCompilazione()
        {
            // It stays true only when every check below passes.
            bool bOk = true;

            // Checks stop at the first failure, so only one warning is shown per save attempt. The
            // order is surname, name, login, password repeat, then permissions.
            if (wt_Cognome.StringValue == string.Empty)
            {
                MessageBox.Show(MDIMainForm.resourceMan.getString("pnlUser_CognomeReq", "Attenzione: il cognome dell'utente è un requisito essenziale!"), this.wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                bOk = false;
            }
            else if (wt_Nome.StringValue == string.Empty)
            {
                MessageBox.Show(MDIMainForm.resourceMan.getString("pnlUser_NomeReq", "Attenzione: il nome dell'utente è un requisito essenziale!"), this.wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                bOk = false;
            }
            else if (wt_Login.StringValue == string.Empty)
            {
                MessageBox.Show(MDIMainForm.resourceMan.getString("pnlUser_LoginReq", "Attenzione: il login dell'utente è un requisito essenziale!"), this.wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                bOk = false;
            }
            else if ((bool)wt_ChangePsw.Value && wt_rptPsw.StringValue.CompareTo(wt_psw.StringValue) != 0)
            {
                MessageBox.Show(MDIMainForm.resourceMan.getString("pnlUser_PswEqual", "Attenzione: se richiesta la modifica della password, la password e la sua ripetizione devono essere uguali!"), this.wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                bOk = false;
            }
            else
            {
                // Counts the ticked permission boxes and notes whether the box for id "5" is among
                // them.
                int iAutorizzazioni = 0;
                bool bAmmNodi = false;
                for (int i = 0; i < this.wt_AutUtenteContainer.Controls.Count; i++)
                {
                    if (this.wt_AutUtenteContainer.Controls[i].GetType().Name.ToString().CompareTo("wt_CheckAttribute") == 0)
                    {
                        // Value is cast to bool, so every generated checkbox must hold a bool
                        // Value.
                        if ((bool)(this.wt_AutUtenteContainer.Controls[i] as AlnoTia.ctrl.wt_CheckAttribute).Value)
                        {
                            iAutorizzazioni++;
                            // A checked box's name minus the prefix is the permission id, so
                            // "AUT_CHECK_5" yields "5". When that permission is checked together
                            // with any other, saving is refused; on its own it passes.
                            if(this.wt_AutUtenteContainer.Controls[i].Name.Substring(AUTO_PREFIXCHECK.Length)=="5")
                            {
                                bAmmNodi=true;
                            }
                        }
                    }
                }
                // At least one permission must be ticked.
                if(iAutorizzazioni==0)
                {
                    MessageBox.Show(MDIMainForm.resourceMan.getString("pnlUser_NoAuto", "Attenzione: affinchè l'utente possa accedere alle funzioni del AlnoTia occorre specificare almeno un'autorizzazione"),this.wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    bOk = false;
                }
                else if (iAutorizzazioni > 1)
                {
                    // For example, boxes 5 and 2 ticked give a count of 2 with bAmmNodi true, so
                    // saving is refused. Boxes 2 and 3 give a count of 2 with bAmmNodi false, so
                    // saving passes.
                    if (bAmmNodi)
                    {
                        MessageBox.Show(MDIMainForm.resourceMan.getString("pnlUser_EliminaNodo", "Attenzione: all'utente è associata l'autorizzazione di super-amministrazione dei nodi. Non è possibile associare all'utente altra autorizzazione!"), this.wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        bOk = false;
                    }
                }  
            }

            // Callers stop the save on false, after the warning has already been shown.
            return bOk;
        }

        #endregion

        #region Procedure di Eventi dei controlli del pannello

        /// <summary>
        /// Shared by the text fields and all checkboxes to mark the panel as changed.
        /// </summary>
        private void wt_txtChange(object sender, System.EventArgs ce)
        {
            // This is the only place that sets the flag to true. CaricaDati, save, undo and delete
            // clear it.
            this.Modificato = true;
        }

        #endregion

        #region Metodi Pubblici
        /// <summary>
        /// Accede ai dati dell'utente di identificatore impostato.
        /// </summary>
        public bool Accedi()
        {
            // It becomes true only when exactly one user row was found and loaded into the panel.
            bool bOk = false;

            // Both an id and a connection are required; without either, only a warning is shown.
            if (_sID != string.Empty && _dtUser.Connection!=null)
            {
                // The user is reloaded only when no row is cached or the cached row belongs to
                // another id, so repeated calls for the same user reuse the loaded data.
                if (_dtUser.Utente == null || _dtUser.Utente.Rows.Count == 0 || _dtUser.Utente.Rows[0]["IDUTENTE"].ToString().CompareTo(_sID) != 0)
                {
                    // Replaces both the user table and its permission rows in _dtUser for the
                    // given id.
                    _dtUser.CaricaUser(_sID);
                }

                // Exactly one row is needed to fill the panel. A null table clears the panel,
                // while zero or several rows leave the fields as they are.
                if (_dtUser.Utente == null)
                {
                    // Clearing the panel leaves bOk false, so the caller learns that nothing was
                    // loaded.
                    this.Resetta();
                }
                else if (_dtUser.Utente.Rows.Count == 1)
                {
                    // CaricaDati also leaves the panel read-only with only the modify button
                    // showing.
                    CaricaDati(_dtUser.Utente.Rows[0]);
                    bOk = true;
                }
            }
            else
            {
                // Only a warning is shown, and the method returns false.
                MessageBox.Show(MDIMainForm.resourceMan.getString("pnlUser_ErrAccedi", "ERRORE: si sta tentando di accedere ad un utente senza prima esprimerne l'identificatore e/o specificare la connessione al database."), this.wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return bOk;
        }

        /// <summary>
        /// Carica e formatta dati caricati.
        /// </summary>
        /// <param name="dr">Datarow contenente i dati utente.</param>
        public void CaricaDati(DataRow dr)
        {
            // Handlers are detached while values are loaded, so filling the fields does not raise
            // Modificato. They are attached again only after Modificato is cleared.
            DisassociaDelegati();
            // Runs before Resetta so that the permission checkboxes exist and are cleared along
            // with the info fields.
            CaricaAutorizzazioni();
            // With a null row, the permissions are still built and the panel is set read-only, but
            // the fields are not cleared, because Resetta is skipped.
            if (dr != null)
            {
                Resetta();

                // For example, surname "X" and name "Y" give the caption "X Y".
                wt_caption.Text = dr["COGNOME"].ToString() + " " + dr["NOME"].ToString();
                wt_Cognome.Value = dr["COGNOME"].ToString();
                wt_Nome.Value = dr["NOME"].ToString();
                wt_Login.Value = dr["LOGIN"].ToString();
                // The password kept in the row is shown masked. Save replaces it only when the
                // change box is ticked.
                wt_psw.Value = dr["PASSWORD"].ToString();
                wt_Abilitato.CheckValue = dr["INUSO"].ToString();

                // The permission rows come from the same CaricaUser call as the user row. Each row
                // is compared with every control in the container.
                foreach (DataRow d in _dtUser.Autorizzazioni.Rows)
                {
                    for (int i = 0; i < this.wt_AutUtenteContainer.Controls.Count; i++)
                    {
                        // Boxes are matched by name, so a permission row whose id has no generated
                        // checkbox leaves nothing ticked.
                        if (this.wt_AutUtenteContainer.Controls[i].Name.ToString().CompareTo(AUTO_PREFIXCHECK + d["IDAUTORIZZAZIONE"].ToString()) == 0)
                        {
                            (this.wt_AutUtenteContainer.Controls[i] as AlnoTia.ctrl.wt_CheckAttribute).CheckValue = "S";
                        }
                    }
                }      

            }
            // Any load means a stored user, so the new-user state ends here.
            _bNew = false;
            Modificato = false;
            // Runs before AssociaDelegati, so that changing the edit state does not mark the panel
            // as changed.
            SolaLettura();
            AssociaDelegati();
        }

        /// <summary>
        /// Resetta il contenuto del pannello a valori iniziali.
        /// </summary>
        public void Resetta()
        {
            // Handlers are off while both containers are cleared, so clearing does not set
            // Modificato. Resetta does not clear Modificato itself.
            DisassociaDelegati();
            Utilities.Utilities.ResettaPnl(wt_InfoUtenteContainer);
            Utilities.Utilities.ResettaPnl(wt_AutUtenteContainer);
            wt_caption.Text = string.Empty;
            AssociaDelegati();
            // It always ends read-only. Nuovo turns editing back on afterwards.
            SolaLettura();
        }

        /// <summary>
        /// Imposta il pannello a modalità di sola lettura.
        /// </summary>
        public void SolaLettura()
        {
            // The second argument is false here, while Modifica and Nuovo pass true. _bNew is
            // passed along in both cases.
            AlnoTia.Utilities.Utilities.ConsentiModifica(wt_InfoUtenteContainer, false, _bNew);
            AlnoTia.Utilities.Utilities.ConsentiModifica(wt_AutUtenteContainer, false, _bNew);

            lblUndo.Visible = false;
            lblSave.Visible = false;
            // In read-only mode only the modify and exit labels are visible.
            lblModify.Visible = true;
            lblElimina.Visible = false;
        }

        /// <summary>
        /// Imposta il pannello a modalità di modifica.
        /// </summary>
        public void Modifica()
        {
            // Without an id there is no stored user to edit, so edit mode is not entered.
            if (_sID == string.Empty)
            {
                return;
            }

            // Undo, save and delete are shown and modify is hidden, which is the reverse of
            // SolaLettura.
            AlnoTia.Utilities.Utilities.ConsentiModifica(wt_InfoUtenteContainer, true, _bNew);
            AlnoTia.Utilities.Utilities.ConsentiModifica(wt_AutUtenteContainer, true, _bNew);

            lblUndo.Visible = true;
            lblSave.Visible = true;
            lblModify.Visible = false;
            lblElimina.Visible = true;

            // impedisce la modifica dei dati dell'utente amministratore predefinito (che possiede tutti i diritti)
            if(_sID.ToUpper()=="F018E504-E15B-4659-86FE-F5A1CD3AFC6E".ToUpper())
            {
                // For this one id, only the login and the delete button are locked, and the other
                // fields stay editable. Both ids are upper-cased, so the comparison ignores case.
                wt_Login.Editable = false;
                lblElimina.Visible=false;
            }
        }

        /// <summary>
        /// Imposta il pannello in modalità di inserimento di un nuovo utente.
        /// </summary>
        public void Nuovo()
        {
            if (_dtUser.Connection != null)
            {
                // _bNew must be set before Resetta and ConsentiModifica, which receive it to
                // decide what becomes editable.
                _bNew = true;
                this.Resetta();
                // Builds the permission checkboxes on the first use of the panel. On later calls
                // the boxes already exist and Resetta has just cleared them.
                CaricaAutorizzazioni();
                // Loading with an empty id prepares empty tables. One row with a new GUID is
                // added, and the save path will reuse it.
                _dtUser.CaricaUser(string.Empty);
                DataRow dr = _dtUser.Utente.NewRow();
                dr["IDUTENTE"] = System.Guid.NewGuid();
                _dtUser.Utente.Rows.Add(dr);

                // Stays empty until the first save, which copies the new row's id here.
                _sID = string.Empty;
                wt_caption.Text = MDIMainForm.resourceMan.getString("pnlUser_NuovoUtente", "Nuovo utente ...");
                // Unlike Modifica, this enables editing with an empty _sID.
                AlnoTia.Utilities.Utilities.ConsentiModifica(wt_InfoUtenteContainer, true, _bNew);
                AlnoTia.Utilities.Utilities.ConsentiModifica(wt_AutUtenteContainer, true, _bNew);

                // A new user can only be saved. Undo and delete stay hidden until the user has
                // been stored and reopened.
                lblUndo.Visible = false;
                lblSave.Visible = true;
                lblModify.Visible = false;
                lblElimina.Visible = false;
            }
            else
            {
                // Nothing is reset when there is no connection, and only the warning is shown.
                MessageBox.Show(MDIMainForm.resourceMan.getString("pnlUser_ErrAccedi", "ERRORE: si sta tentando di accedere ad un articolo senza prima esprimerne l'identificatore e/o specificare la connessione al database."), this.wt_caption.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        

        #endregion

        #region Procedure di Eventi dei controlli del pannello

        private void lblEsci_Click(object sender, System.EventArgs e)
        {
            // ChiudiPanel is called directly, with no check of Modificato here.
            ChiudiPanel();
        }

        /// <summary>
        /// The password fields are enabled only while the change box is ticked.
        /// </summary>
        private void wt_ChangePsw_CheckedChanged(object sender, System.EventArgs e)
        {
            // The fields follow the checkbox, so unticking it disables them again.
            wt_psw.Enabled = (bool)wt_ChangePsw.Value;
            wt_rptPsw.Enabled = (bool)wt_ChangePsw.Value;
        }

        /// <summary>
        /// Evento di salvataggio dei dati nel database.
        /// </summary>
        /// <param name="sender">Mittente dell'evento</param>
        /// <param name="e">Parametri inviati all'evento</param>
        private void lblSave_Click(object sender, System.EventArgs e)
        {
            // When a check fails, its warning has already been shown and nothing is written.
            if (!VerificaCompilazione())
            {
                return;
            }
            try
            {
                // The row that receives the field values. It is either the single loaded or
                // prepared row or a newly added one.
                DataRow dr;
                // Nuovo leaves exactly one prepared row. Any other count gets a fresh row with its
                // own new id.
                if (_dtUser.Utente.Rows.Count == 1)
                {
                    dr = _dtUser.Utente.Rows[0];
                }
                else
                {
                    dr = _dtUser.Utente.NewRow();
                    dr["IDUTENTE"] = System.Guid.NewGuid();
                    _dtUser.Utente.Rows.Add(dr);
                }
                // A new user has an empty _sID. It takes the row's generated id, so the permission
                // rows and later Modifica calls refer to the saved record.
                if (_sID.CompareTo(string.Empty) == 0)
                {
                    _sID = dr["IDUTENTE"].ToString();
                }
                // Writes the editor Value objects into the row as they are.
                dr["COGNOME"] = wt_Cognome.Value;
                dr["NOME"] = wt_Nome.Value;
                dr["LOGIN"] = wt_Login.Value;
                // The stored password is replaced only when the change box is ticked. Otherwise
                // the loaded value in the row is kept as it was.
                if ((bool)wt_ChangePsw.Value)
                {
                    // Encrypts wt_psw only. The repeat field has already been checked to match it.
                    dr["PASSWORD"] = AlnoTia.Utilities.cryptSupport.encrypt(wt_psw.StringValue);
                }
                // The enabled flag is stored as "S" or "N", matching the TRUEValue set in the
                // constructor.
                dr["INUSO"] = (bool)wt_Abilitato.Value ? "S" : "N";
                // Every existing permission row is marked deleted and only the checked boxes are
                // added back, so saving the data layer replaces the whole set rather than merging
                // it.
                for (int j = _dtUser.Autorizzazioni.Rows.Count - 1; j >= 0; j--)
                {
                    // The loop walks from the last index down because Delete on a row added since
                    // the last accept removes it from Rows at once, which would shift the indexes
                    // of a forward loop. Rows already Deleted are skipped.
                    DataRow d = _dtUser.Autorizzazioni.Rows[j];
                    if (d.RowState != DataRowState.Deleted)
                    {
                        d.Delete();
                    }
                }
                for (int i = 0; i < this.wt_AutUtenteContainer.Controls.Count; i++)
                {
                    if (this.wt_AutUtenteContainer.Controls[i].GetType().Name.ToString().CompareTo("wt_CheckAttribute") == 0)
                    {
                        if ((bool)(this.wt_AutUtenteContainer.Controls[i] as AlnoTia.ctrl.wt_CheckAttribute).Value)
                        {
                            DataRow dr2 = _dtUser.Autorizzazioni.NewRow();
                            // _sID must already hold a GUID string here. For a new user it was
                            // taken from the row id just above, so the permission rows point to
                            // the same user row.
                            dr2["IDUTENTE"] = new System.Guid(_sID);
                            // The permission id is the checkbox name after the prefix, so
                            // "AUT_CHECK_12" stores "12".
                            dr2["IDAUTORIZZAZIONE"] = this.wt_AutUtenteContainer.Controls[i].Name.Substring(AUTO_PREFIXCHECK.Length);
                            _dtUser.Autorizzazioni.Rows.Add(dr2);
                        }
                    }
                }      
                // The panel is closed and a refresh is requested only when saving succeeds. On
                // failure it stays open in edit mode.
                if (_dtUser.Save())
                {
                    Modificato = false;
                    _bNew = false;
                    wt_caption.Text = dr["COGNOME"].ToString() + " " + dr["NOME"].ToString();

                    // Shown before the refresh request and before the panel is closed.
                    MessageBox.Show(MDIMainForm.resourceMan.getString("SaveMsg", "Salvataggio eseguito."), this.Caption, MessageBoxButtons.OK, MessageBoxIcon.None);
                    RichiediAggiornamento("UTENTE");
                    ChiudiPanel();
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a FormatException from new Guid when _sID is not a
                // GUID, ends up here. The panel stays open with the user's edits kept.
                MessageBox.Show(MDIMainForm.resourceMan.getString("GenericError", "Errore generico: ") + ex.Message, this.Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Evento di eliminazione delle modifiche apportate.
        /// </summary>
        /// <param name="sender">Mittente dell'evento</param>
        /// <param name="e">Parametri inviati all'evento</param>
        private void lblUndo_Click(object sender, System.EventArgs e)
        {
            // A new user has nothing stored to go back to, so the fields are cleared. An existing
            // user is reloaded from the data layer.
            if (_bNew == true)
            {
                // _bNew stays true, and Resetta leaves the panel read-only.
                Resetta();
            }
            else
            {
                // Accedi reuses the cached row when the id matches and passes it to CaricaDati.
                // SolaLettura runs again to cover the case where Accedi did not find exactly one
                // row.
                Accedi();
                SolaLettura();
            }
            // Cleared in both cases, because the shown values no longer carry unsaved edits.
            Modificato = false;
        }

        /// <summary>
        /// Evento di richiesta di modifica.
        /// </summary>
        /// <param name="sender">Mittente dell'evento</param>
        /// <param name="e">Parametri inviati all'evento</param>
        private void lblModify_Click(object sender, System.EventArgs e)
        {
            Modifica();
        }

        /// <summary>
        /// Evento di eliminazione del pannello corrente e di tutti i dati associati alllo stesso.
        /// </summary>
        /// <param name="sender">Mittente dell'evento.</param>
        /// <param name="e">Parametri inviati all'evento.</param>
        private void lblElimina_Click(object sender, EventArgs e)
        {
            // Nothing is deleted unless the user answers Yes.
            if (MessageBox.Show(MDIMainForm.resourceMan.getString("pnlUser_QuestionDelete", "Sei sicuro di eliminare l'utente corrente?"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The panel is closed only when the data layer reports that the user was deleted.
                if (_dtUser.Delete(_sID))
                {
                    Modificato = false;
                    RichiediAggiornamento("UTENTE");
                    ChiudiPanel();
                }
            }
        }
        #endregion

    }
}
