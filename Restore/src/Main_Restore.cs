/*
 * Start window of the restore tool. It looks for the installation in its own folder and the
 * folders above (the first holding AlnoTia.exe), or lets the user browse for it, and reads its
 * Configurazione.xml in the configured language. Start runs Ripristina, listing each step with
 * its icon and message: it refuses while AlnoTia runs or when the Backup folder that the updater
 * made before the last update is missing (NOBAKCUP), restores ALNOTIA from Backup\ALNOTIA.dat_bak
 * on the configured SQL Server, copies the saved program files back and ends with END_OK or
 * END_NO.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Restore.Dati;
using Restore.Utilities;

namespace Restore
{
    public class Main_Restore : Form
    {
        /// <summary>
        /// Scrive un passo del ripristino con la sua icona
        /// </summary>
        public delegate void Messaggio(int iIcona, string sTesto);

        private clsMessages _msg = new clsMessages("EN");
        private Label lblPath = new Label();
        private TextBox txtPath = new TextBox();
        private Button btnSearch = new Button(), btnStart = new Button(), btnCopy = new Button(), btnClose = new Button();
        private ListView lvMessaggi = new ListView();
        private ImageList imgIcone = new ImageList();
        private ToolTip ttBottoni = new ToolTip();

        public Main_Restore()
        {
            // icone dell'avanzamento (ICON_START ... ICON_LICENZE): segnaposto vuoti
            for (int i = 0; i <= COSTANTI.ICON_LICENZE; i++)
                imgIcone.Images.Add(new Bitmap(16, 16));
            ClientSize = new Size(600, 400);
            lblPath.SetBounds(10, 12, 110, 20);
            txtPath.SetBounds(120, 10, 420, 20);
            btnSearch.SetBounds(545, 8, 45, 24);
            lvMessaggi.SetBounds(10, 40, 580, 310);
            lvMessaggi.View = View.Details;
            lvMessaggi.HeaderStyle = ColumnHeaderStyle.None;
            lvMessaggi.Columns.Add(string.Empty, 1000);
            lvMessaggi.SmallImageList = imgIcone;
            btnStart.SetBounds(10, 360, 140, 30);
            btnCopy.SetBounds(160, 360, 140, 30);
            btnClose.SetBounds(450, 360, 140, 30);
            Controls.AddRange(new Control[] { lblPath, txtPath, btnSearch, lvMessaggi, btnStart, btnCopy, btnClose });
            btnSearch.Click += delegate { Sfoglia(); };
            btnStart.Click += delegate { Avvia(); };
            btnCopy.Click += delegate { Copia(); };
            btnClose.Click += delegate { Close(); };
            Load += delegate { Cerca(); };
        }

        private void ImpostaTesti()
        {
            Text = _msg.GetMessage(clsMessages.LAB_CAPTION);
            lblPath.Text = _msg.GetMessage(clsMessages.LAB_PATH);
            btnSearch.Text = "...";
            ttBottoni.SetToolTip(btnSearch, _msg.GetMessage(clsMessages.TT_BTN_SEARCH));
            btnStart.Text = _msg.GetMessage(clsMessages.TT_BTN_UPDATE);
            btnCopy.Text = _msg.GetMessage(clsMessages.TT_BTN_COPY);
            btnClose.Text = _msg.GetMessage(clsMessages.TT_BTN_CLOSE);
        }

        private void Scrivi(int iIcona, string sTesto)
        {
            lvMessaggi.Items.Add(sTesto, iIcona).EnsureVisible();
            Application.DoEvents();
        }

        /// <summary>
        /// Shows what the tool does and looks for the installation: the restore tool stands in it
        /// or below it.
        /// </summary>
        private void Cerca()
        {
            ImpostaTesti();
            Scrivi(COSTANTI.ICON_START, _msg.GetMessage(_msg.MSG_INI));
            Scrivi(COSTANTI.ICON_SEARCH, _msg.GetMessage(_msg.MSG_FIND));
            for (DirectoryInfo di = new DirectoryInfo(Application.StartupPath); di != null && txtPath.Text == string.Empty; di = di.Parent)
                if (File.Exists(Path.Combine(di.FullName, COSTANTI.MAIN_APP)))
                    txtPath.Text = di.FullName;
            ApriConfigurazione();
        }

        /// <summary>
        /// Reports the installation found and shows the texts in the language of its
        /// configuration.
        /// </summary>
        private void ApriConfigurazione()
        {
            if (!File.Exists(Path.Combine(txtPath.Text, COSTANTI.MAIN_APP)))
            {
                Scrivi(COSTANTI.ICON_ERR, _msg.GetMessage(_msg.MSG_NO_FIND));
                return;
            }
            Scrivi(COSTANTI.ICON_OK, _msg.GetMessage(_msg.MSG_OK_FIND) + txtPath.Text);
            XMLConfig config = new XMLConfig();
            if (config.Open(Path.Combine(txtPath.Text, COSTANTI.CONFIG)))
            {
                _msg.CurrLang = config.GetKey(COSTANTI.KEY_LANG, COSTANTI.CONFIG_TABLE).ToUpper();
                ImpostaTesti();
            }
            else
                Scrivi(COSTANTI.ICON_ERR, _msg.GetMessage(_msg.MSG_NO_CONFIG));
        }

        private void Sfoglia()
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                txtPath.Text = dlg.SelectedPath;
                ApriConfigurazione();
            }
        }

        private void Avvia()
        {
            if (!File.Exists(Path.Combine(txtPath.Text, COSTANTI.MAIN_APP)))
            {
                Scrivi(COSTANTI.ICON_ERR, _msg.GetMessage(_msg.MSG_NO_FIND));
                return;
            }
            btnStart.Enabled = false;
            Ripristina(txtPath.Text, _msg, new Messaggio(Scrivi));
        }

        private void Copia()
        {
            string sTesto = string.Empty;
            foreach (ListViewItem it in lvMessaggi.Items)
                sTesto += it.Text + Environment.NewLine;
            if (sTesto != string.Empty)
                Clipboard.SetText(sTesto);
        }

        /// <summary>
        /// Restores the installation in sPathApp and its database from the Backup folder the
        /// updater made, writing each step; false when it stops or a step fails.
        /// </summary>
        public static bool Ripristina(string sPathApp, clsMessages msg, Messaggio scrivi)
        {
            XMLConfig config = new XMLConfig();
            string sPathBak = Path.Combine(sPathApp, COSTANTI.BACKUP_FOLDER);
            string sStop = null;
            if (!config.Open(Path.Combine(sPathApp, COSTANTI.CONFIG)))
                sStop = msg.MSG_NO_CONFIG;
            else if (Process.GetProcessesByName(COSTANTI.MAIN_Process).Length > 0)
                sStop = msg.MSG_APPSTART;
            else if (!Directory.Exists(sPathBak))
                sStop = msg.MSG_NOBAKCUP;
            if (sStop != null)
            {
                scrivi(COSTANTI.ICON_ERR, msg.GetMessage(sStop));
                scrivi(COSTANTI.ICON_ERR, msg.GetMessage(msg.MSG_ABORT));
                return false;
            }
            scrivi(COSTANTI.ICON_START, msg.GetMessage(msg.MSG_START));

            bool bOK = true;
            try
            {
                scrivi(COSTANTI.ICON_UPDATE, msg.GetMessage(msg.MSG_RESTORE_DB));
                // ALNOTIA can't be restored through a connection to itself: the restore runs from master
                SqlConnection conn = new SqlConnection("Data Source=" + config.GetKey(COSTANTI.KEY_SRVNAME, COSTANTI.CONFIG_TABLE) + ";Initial Catalog=master;User ID=" +
                    config.GetKey(COSTANTI.KEY_USR, COSTANTI.CONFIG_TABLE) + ";pwd=" + config.GetKey(COSTANTI.KEY_PWD, COSTANTI.CONFIG_TABLE));
                try
                {
                    conn.Open();
                    SqlCommand cmd = new SqlCommand("RESTORE DATABASE " + COSTANTI.DBName + " FROM DISK = @file WITH REPLACE", conn);
                    cmd.CommandTimeout = 0;
                    cmd.Parameters.AddWithValue("@file", Path.Combine(sPathBak, COSTANTI.DBName + ".dat_bak"));
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    conn.Close();
                }

                scrivi(COSTANTI.ICON_UPDATE, msg.GetMessage(msg.MSG_RESTORE_EXE));
                CopiaCartella(sPathBak, sPathApp);
            }
            catch (Exception ex)
            {
                scrivi(COSTANTI.ICON_ERR, msg.GetMessage(msg.MSG_ERR) + ex.Message);
                bOK = false;
            }
            scrivi(bOK ? COSTANTI.ICON_OK : COSTANTI.ICON_ERR, msg.GetMessage(bOK ? msg.MSG_END_OK : msg.MSG_END_NO));
            return bOK;
        }

        /// <summary>
        /// Copies the saved files of sDa back into sA, subfolders included, leaving out the
        /// extensions of EstensioniNoBackup (the database files and ALNOTIA.dat_bak).
        /// </summary>
        private static void CopiaCartella(string sDa, string sA)
        {
            Directory.CreateDirectory(sA);
            foreach (string sFile in Directory.GetFiles(sDa))
                if (!COSTANTI.EstensioniNoBackup().Contains(Path.GetExtension(sFile)))
                    File.Copy(sFile, Path.Combine(sA, Path.GetFileName(sFile)), true);
            foreach (string sDir in Directory.GetDirectories(sDa))
                CopiaCartella(sDir, Path.Combine(sA, Path.GetFileName(sDir)));
        }
    }
}
