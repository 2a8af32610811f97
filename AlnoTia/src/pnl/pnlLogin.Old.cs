/*
 * A WinForms user control that checks a typed login and password against a user record and, on
 * success, records the user's id, display name and authorization ids before raising OK. The
 * constructor builds a DBConnection from the configured connection string. wt_OK_Click first
 * checks that the database is reachable, offering the setup dialog when it is not, and then runs
 * the lookup and password comparison. Enter and Escape in the text boxes lead to the same handlers
 * as the two buttons, and Accedi drives the same OK path without user input. After OK fires,
 * callers read the Connessione, userName, userId and Autorizzazioni properties.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Windows;
using System.Data.SqlClient;
using Infragistics.Win;
using hwin = Infragistics.Win;


namespace AlnoTia.pnl
{
	/// <summary>
	/// Summary description for pnlLogin.
	/// </summary>
	public class pnlLogin : System.Windows.Forms.UserControl
	{
		private Infragistics.Win.Misc.UltraLabel wt_lblLogin;
		private Infragistics.Win.Misc.UltraLabel wt_lblPsw;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor wt_txtLogin;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor wt_txtPsw;
		private System.Windows.Forms.ToolTip toolTip_pnlLogin;
		private System.Windows.Forms.PictureBox pictureBox1;
		private string _connString;
		private DBLibrary.Connessione.DBConnection _conn;
		/// <summary>
		/// Filled only after a password match, with one int per authorization row of the user; it
		/// is exposed directly by Autorizzazioni.
		/// </summary>
		private System.Collections.ArrayList _autorizzazioni=new System.Collections.ArrayList();
		private string _loginDescription;
		/// <summary>
		/// Remains Guid.Empty until a login succeeds.
		/// </summary>
		private System.Guid _userId;
		private Infragistics.Win.Misc.UltraButton wt_OK;
		private Infragistics.Win.Misc.UltraButton wt_annulla;

		/// <summary>
		/// Both events carry no arguments, so subscribers read the public properties to learn who
		/// logged in.
		/// </summary>
		public event OKEvent OK;
		public event CancelEvent Annulla;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public pnlLogin()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// A failure here shows the connection string and error text, then passes this control
			// to NascondiElementi; the constructor still continues.
			try
			{
				_connString=AlnoTia.MDIMainForm.configFile.DaiConnstring();
				_conn=new DBLibrary.Connessione.DBConnection(_connString);
			}
			catch (Exception e)
			{
				MessageBox.Show(MDIMainForm.resourceMan.getString("pnlLogin_ErrConn","Errore: impossibile stabilire una connessione con il database. Verificare la stringa di connessione.")+Environment.NewLine+_connString+Environment.NewLine+e.Message,MDIMainForm.resourceMan.getString("pnlLogin_Caption","Login"),MessageBoxButtons.OK,MessageBoxIcon.Error);
				AlnoTia.Utilities.Utilities.NascondiElementi(this);
			}
			// Runs even after a failed connection setup, so labels and tooltips always get
			// localized text.
			SettaLingua();
		}

		#region Component Designer generated code

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(pnlLogin));
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			this.wt_lblLogin = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblPsw = new Infragistics.Win.Misc.UltraLabel();
			this.wt_txtLogin = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.wt_txtPsw = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.toolTip_pnlLogin = new System.Windows.Forms.ToolTip(this.components);
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.wt_OK = new Infragistics.Win.Misc.UltraButton();
			this.wt_annulla = new Infragistics.Win.Misc.UltraButton();
			((System.ComponentModel.ISupportInitialize)(this.wt_txtLogin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.wt_txtPsw)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// wt_lblLogin
			// 
			this.wt_lblLogin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			appearance1.ForeColor = System.Drawing.Color.Transparent;
			appearance1.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance1.ImageBackground")));
			appearance1.TextHAlignAsString = "Right";
			this.wt_lblLogin.Appearance = appearance1;
			this.wt_lblLogin.BackColorInternal = System.Drawing.Color.Transparent;
			this.wt_lblLogin.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_lblLogin.Location = new System.Drawing.Point(736, 667);
			this.wt_lblLogin.Name = "wt_lblLogin";
			this.wt_lblLogin.Size = new System.Drawing.Size(118, 25);
			this.wt_lblLogin.TabIndex = 1;
			// 
			// wt_lblPsw
			// 
			this.wt_lblPsw.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			appearance2.ForeColor = System.Drawing.Color.Transparent;
			appearance2.ImageBackground = ((System.Drawing.Image)(resources.GetObject("appearance2.ImageBackground")));
			appearance2.TextHAlignAsString = "Right";
			this.wt_lblPsw.Appearance = appearance2;
			this.wt_lblPsw.BackColorInternal = System.Drawing.Color.Transparent;
			this.wt_lblPsw.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_lblPsw.Location = new System.Drawing.Point(736, 705);
			this.wt_lblPsw.Name = "wt_lblPsw";
			this.wt_lblPsw.Size = new System.Drawing.Size(118, 25);
			this.wt_lblPsw.TabIndex = 1;
			// 
			// wt_txtLogin
			// 
			this.wt_txtLogin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.wt_txtLogin.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_txtLogin.Location = new System.Drawing.Point(858, 667);
			this.wt_txtLogin.Name = "wt_txtLogin";
			this.wt_txtLogin.Size = new System.Drawing.Size(160, 25);
			this.wt_txtLogin.TabIndex = 0;
			this.wt_txtLogin.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.pnlLogin_KeyPress);
			// 
			// wt_txtPsw
			// 
			this.wt_txtPsw.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.wt_txtPsw.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_txtPsw.Location = new System.Drawing.Point(858, 705);
			this.wt_txtPsw.Name = "wt_txtPsw";
			this.wt_txtPsw.PasswordChar = '*';
			this.wt_txtPsw.Size = new System.Drawing.Size(160, 25);
			this.wt_txtPsw.TabIndex = 1;
			this.wt_txtPsw.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.pnlLogin_KeyPress);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(209)), ((System.Byte)(214)), ((System.Byte)(218)));
			this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(1024, 768);
			this.pictureBox1.TabIndex = 4;
			this.pictureBox1.TabStop = false;
			// 
			// wt_OK
			// 
			this.wt_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			appearance3.ForeColor = System.Drawing.Color.Transparent;
			appearance3.Image = ((object)(resources.GetObject("appearance3.Image")));
			this.wt_OK.Appearance = appearance3;
			this.wt_OK.AutoSize = true;
			this.wt_OK.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
			this.wt_OK.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
			this.wt_OK.HotTrackAppearance = appearance4;
			this.wt_OK.ImageSize = new System.Drawing.Size(33, 26);
			this.wt_OK.Location = new System.Drawing.Point(858, 736);
			this.wt_OK.Name = "wt_OK";
			appearance5.Image = ((object)(resources.GetObject("appearance5.Image")));
			this.wt_OK.PressedAppearance = appearance5;
			this.wt_OK.ShowFocusRect = false;
			this.wt_OK.ShowOutline = false;
			this.wt_OK.Size = new System.Drawing.Size(35, 28);
			this.wt_OK.TabIndex = 2;
			this.wt_OK.UseAppStyling = false;
			this.wt_OK.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			this.wt_OK.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.wt_OK.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_OK.Click += new System.EventHandler(this.wt_OK_Click);
			// 
			// wt_annulla
			// 
			this.wt_annulla.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			appearance6.ForeColor = System.Drawing.Color.Transparent;
			appearance6.Image = ((object)(resources.GetObject("appearance6.Image")));
			this.wt_annulla.Appearance = appearance6;
			this.wt_annulla.AutoSize = true;
			this.wt_annulla.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
			this.wt_annulla.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_annulla.DialogResult = System.Windows.Forms.DialogResult.Abort;
			appearance7.Image = ((object)(resources.GetObject("appearance7.Image")));
			this.wt_annulla.HotTrackAppearance = appearance7;
			this.wt_annulla.ImageSize = new System.Drawing.Size(33, 26);
			this.wt_annulla.Location = new System.Drawing.Point(983, 736);
			this.wt_annulla.Name = "wt_annulla";
			appearance8.Image = ((object)(resources.GetObject("appearance8.Image")));
			this.wt_annulla.PressedAppearance = appearance8;
			this.wt_annulla.ShowFocusRect = false;
			this.wt_annulla.ShowOutline = false;
			this.wt_annulla.Size = new System.Drawing.Size(35, 28);
			this.wt_annulla.TabIndex = 3;
			this.wt_annulla.UseAppStyling = false;
			this.wt_annulla.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			this.wt_annulla.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.wt_annulla.Click += new System.EventHandler(this.wt_annulla_Click);
			// 
			// pnlLogin
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(209)), ((System.Byte)(214)), ((System.Byte)(218)));
			this.Controls.Add(this.wt_annulla);
			this.Controls.Add(this.wt_OK);
			this.Controls.Add(this.wt_txtLogin);
			this.Controls.Add(this.wt_lblLogin);
			this.Controls.Add(this.wt_lblPsw);
			this.Controls.Add(this.wt_txtPsw);
			this.Controls.Add(this.pictureBox1);
			this.Name = "pnlLogin";
			this.Size = new System.Drawing.Size(1024, 768);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.pnlLogin_KeyPress);
			((System.ComponentModel.ISupportInitialize)(this.wt_txtLogin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.wt_txtPsw)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Does nothing if no handler is attached to Annulla.
		/// </summary>
		private void wt_annulla_Click(object sender, System.EventArgs e)
		{
			if (Annulla!=null)
				Annulla();
		}

		private void wt_OK_Click(object sender, System.EventArgs e)
		{
			//****************************************
			// PRELIEVO IMPOSTAZIONI CONNESSIONE
			//****************************************
			if (_conn.connectionString==String.Empty)
			{
				// With no connection string, the setup dialog is shown and a new connection is
				// built from the saved configuration if the user confirms; the method then
				// returns, so the user must press OK again to log in.
				AlnoTia.Dlg.dlgSetupExtended oDlg=new AlnoTia.Dlg.dlgSetupExtended();
				oDlg.CaricaDati();
				if(oDlg.ShowDialog()==DialogResult.OK)
				{
					_connString=AlnoTia.MDIMainForm.configFile.DaiConnstring();
					_conn=new DBLibrary.Connessione.DBConnection(_connString);
				}
				return;
			}
			// When the setting is "S", the database file path is cut out of the connection string:
			// it starts 12 characters after "Data Source=" and ends at the next ';' or at the end
			// of the string. For "Data Source=\db\a.sdf;Password=x", iStart is 12 and the path is
			// "\db\a.sdf".
			if (AlnoTia.MDIMainForm.configFile.DaiSDCardOnly()=="S")
			{
				int iStart=_connString.IndexOf("Data Source=")+12;
				int iEnd=_connString.IndexOf(";",iStart);
				if (iEnd==-1)
					iEnd=_connString.Length;
				string sDBSDCard=_connString.Substring(iStart,iEnd-iStart);
				if (!System.IO.File.Exists(sDBSDCard))
				{
					System.Windows.Forms.MessageBox.Show(String.Format(MDIMainForm.resourceMan.getString("NoDB","Attention: I can't find {0}!"),sDBSDCard),MDIMainForm.resourceMan.getString("pnlLogin_Caption","Login"),MessageBoxButtons.OK,MessageBoxIcon.Error);
					AlnoTia.Dlg.dlgSetupExtended oDlg=new AlnoTia.Dlg.dlgSetupExtended();
					oDlg.CaricaDati();
					if(oDlg.ShowDialog()==DialogResult.OK)
					{
						_connString=AlnoTia.MDIMainForm.configFile.DaiConnstring();
						_conn=new DBLibrary.Connessione.DBConnection(_connString);
					}
					return;
				}
			}

			//****************************************
			// PRELIEVO UTENTE
			//****************************************
			System.Windows.Forms.Cursor.Current=Cursors.WaitCursor;
			AlnoTia.Dlg.dlgSetupExtended oDlg2;
			// The connection is opened only to test that it is reachable; the finally block closes
			// it whether or not that succeeds, so the user lookup below gets _conn in the closed
			// state.
			try
			{
				if (_conn.State != System.Data.ConnectionState.Open)
				{
					_conn.Open();
				}
			}
			catch(SqlException ex)
			{
				System.Windows.Forms.Cursor.Current=Cursors.Default;
				System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("pnlLogin_GenericError","Errore generico:") + ex.Message,MDIMainForm.resourceMan.getString("pnlLogin_Caption","Login"),MessageBoxButtons.OK,MessageBoxIcon.Error);
				if (MessageBox.Show(MDIMainForm.resourceMan.getString("ConfigDBAsk","Errore generico:"),MDIMainForm.resourceMan.getString("pnlLogin_Caption","Login"),MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.Yes)
				{
					oDlg2=new AlnoTia.Dlg.dlgSetupExtended();
					oDlg2.CaricaDati();
					if(oDlg2.ShowDialog()==DialogResult.OK)
					{
						_connString=AlnoTia.MDIMainForm.configFile.DaiConnstring();
						_conn=new DBLibrary.Connessione.DBConnection(_connString);
					}
				}
				return;
			}
			catch(Exception ex)
			{
				System.Windows.Forms.Cursor.Current=Cursors.Default;
				System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("pnlLogin_GenericError","Errore generico:") + ex.Message,MDIMainForm.resourceMan.getString("pnlLogin_Caption","Login"),MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			finally
			{
				if (_conn.State == System.Data.ConnectionState.Open)
				{
					_conn.Close();
				}
			}

			string strUsername=this.wt_txtLogin.Text;
			string strPsw=this.wt_txtPsw.Text;
			// Only an empty login is rejected here; an empty password goes on to the comparison.
			if (strUsername=="")
			{
				System.Windows.Forms.Cursor.Current=Cursors.Default;
				System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("pnlLogin_Login_ErrReq","Login è richiesto") ,MDIMainForm.resourceMan.getString("pnlLogin_Caption","Login"),MessageBoxButtons.OK,MessageBoxIcon.Error);
				this.wt_txtLogin.Focus();
				return;
			}
			try
			{
				DBLibrary.Dati.dtUser oT_USER=new DBLibrary.Dati.dtUser(_conn);
				oT_USER.CaricaLogin(this.wt_txtLogin.Text);
				bool bOK=false;
				// Only the first returned row is used. It must have INUSO equal to "S", and its
				// decrypted PASSWORD must equal the typed text exactly. Each failed check shows
				// its own warning and leaves bOK false.
				if (oT_USER.Utente.Rows.Count>0)
				{
					string strInUso=oT_USER.Utente.Rows[0]["INUSO"].ToString();
					if (strInUso=="S")
					{
						string strPwd=oT_USER.Utente.Rows[0]["PASSWORD"].ToString();
						if (strPwd==" ") // per problemi di controllo su SQL CE 3.0, se la password è vuota per mannare uno spazio e qui lo riconverto in stringa vuota
							strPwd="";
						string strEncPwd=AlnoTia.Utilities.cryptSupport.decript(strPwd);
						if (strEncPwd==strPsw)
						{
							bOK=true;
							// IDUTENTE must parse as a Guid; otherwise the exception reaches the
							// catch below and is shown as a generic error.
							_userId=new Guid(oT_USER.Utente.Rows[0]["IDUTENTE"].ToString());
							_loginDescription=oT_USER.Utente.Rows[0]["COGNOME"].ToString()+" "+oT_USER.Utente.Rows[0]["NOME"].ToString();
							for (int i=0; i<oT_USER.Autorizzazioni.Rows.Count;i++)
							{
								_autorizzazioni.Add(System.Convert.ToInt32(oT_USER.Autorizzazioni.Rows[i]["IDAUTORIZZAZIONE"]));
							}
						}
						else
							System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("pnlLogin_Login_InvalidPsw","Password non valida"),MDIMainForm.resourceMan.getString("pnlLogin_Caption","Login"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
					}
					else
						System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("pnlLogin_Login_InvalidUsr","Utente non autorizzato") ,MDIMainForm.resourceMan.getString("pnlLogin_Caption","Login"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
				}
				else
					System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("pnlLogin_Login_NotFound","Login non trovato"),MDIMainForm.resourceMan.getString("pnlLogin_Caption","Login"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
				System.Windows.Forms.Cursor.Current=Cursors.Default;
				// A match with no OK subscriber sets the user fields but leaves the buttons
				// visible and raises nothing.
				if (bOK)
				{
					if (OK!=null)
					{
						// The buttons are hidden before OK is raised, so they cannot be clicked
						// again while subscribers react.
						wt_OK.Visible=false;
						wt_annulla.Visible=false;
						OK();
					}
				}
			}
			catch(Exception ex)
			{
				// Any failure during lookup or comparison resets the cursor and shows the message;
				// no event is raised.
				System.Windows.Forms.Cursor.Current=Cursors.Default;
				System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("pnlLogin_GenericError","Errore generico: ") + ex.Message,MDIMainForm.resourceMan.getString("pnlLogin_Caption","Login"),MessageBoxButtons.OK,MessageBoxIcon.Error);
			}			
		}


		/// <summary>
		/// Each getString call takes a resource key and a fallback text.
		/// </summary>
		private void SettaLingua()
		{
			this.wt_lblLogin.Text=MDIMainForm.resourceMan.getString("pnlLogin_Login","Login");
			this.wt_lblPsw.Text=MDIMainForm.resourceMan.getString("pnlLogin_Password","Password");
			CaricaToolTip();
		}
		private void CaricaToolTip()
		{
			this.toolTip_pnlLogin.SetToolTip(this.wt_OK,MDIMainForm.resourceMan.getString("pnlLogin_OK_ToolTip","OK"));
			this.toolTip_pnlLogin.SetToolTip(this.wt_annulla,MDIMainForm.resourceMan.getString("pnlLogin_Annulla_ToolTip","Annulla"));
			this.toolTip_pnlLogin.SetToolTip(this.wt_txtLogin,MDIMainForm.resourceMan.getString("pnlLogin_Login_ToolTip","Login"));
			this.toolTip_pnlLogin.SetToolTip(this.wt_txtPsw,MDIMainForm.resourceMan.getString("pnlLogin_Password_ToolTip","Password"));
		}
		//***** PROPERTIES
		public DBLibrary.Connessione.DBConnection Connessione
		{
			get{return _conn;}
		}
		public string userName
		{
			// Holds "COGNOME NOME" joined by one space; it is null until a login succeeds.
			get{return _loginDescription;}
		}
		public System.Guid userId
		{
			get{return _userId;}
		}
		public ArrayList Autorizzazioni
		{
			get {return _autorizzazioni;}
		}

		/// <summary>
		/// Attached to both text boxes and to the control itself. Character '\r' (Enter) runs the
		/// full OK path and 27 (Escape) raises Annulla if it has a handler.
		/// </summary>
		private void pnlLogin_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar=='\r')
			{
				this.wt_OK_Click(sender,new EventArgs());
				return;
			}
			if (e.KeyChar==27)
			{
				if(Annulla!=null)
					Annulla();
			}
		}

		/// <summary>
		/// When WM_QUERYENDSESSION is trapped DoEvents may not work
		/// This function allow to force login when Terminal Server Session shut down, for example.
		/// </summary>
		/// <param name="sUsr">login of the user</param>
		/// <param name="sPsw">password of the user</param>
		public void Accedi(string sUsr, string sPsw)
		{
			// Fills the fields and hides every input and button, then runs the same OK path.
			// Failures therefore still appear as message boxes, and success still depends on an OK
			// subscriber.
			wt_txtLogin.Text=sUsr;
			wt_txtLogin.Visible=false;
			wt_lblLogin.Visible=false;
			wt_txtPsw.Text=sPsw;
			wt_txtPsw.Visible=false;
			wt_lblPsw.Visible=false;
			wt_OK.Visible=false;
			wt_annulla.Visible=false;
			this.wt_OK_Click(this,new EventArgs());
		}

		/// <summary>
		/// Neither delegate takes parameters; the outcome of a login is read from the control's
		/// properties.
		/// </summary>
		public delegate void OKEvent(); 
		public delegate void CancelEvent();
		
		
	}
}
