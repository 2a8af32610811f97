/*
 * Start window of the updater, run from the folder of the update package. It looks for the
 * installation in the folders above its own (the first holding AlnoTia.exe), or lets the user
 * browse for it, and reads its Configurazione.xml in the configured language. Start runs the
 * steps of Aggiorna in order, listing each with its icon and message: backup of the installation
 * and of ALNOTIA into its Backup folder (what Restore restores), attach of the reference
 * database ALNOTIA_MASTER shipped in the package, structure sync with the one-off fixes, content
 * sync of the catalogue, index rebuild, detach, copy of the new program files, END_OK or END_NO.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Updater.Dati;
using Updater.Utilities;

namespace Updater
{
    public class Main_Updater : Form
    {
        /// <summary>
        /// Scrive un passo dell'aggiornamento con la sua icona
        /// </summary>
        public delegate void Messaggio(int iIcona, string sTesto);

        /// <summary>
        /// Tables whose rows ship with each release ("TABELLA|chiavi"): rows missing from ALNOTIA
        /// are added; DBREL is replaced, so that the next run finds the DB already updated.
        /// </summary>
        private static readonly string[] TABELLE_CONTENUTO = { "SERIE|IDSERIE", "PROTOCOLLO|IDPROTOCOLLO",
            "VARIABILI|IDVAR", "MODULI|IDMODULO", "MODULI_DESCRI|IDMODULO,IDLINGUA", "DETTAGLIO_DESCRI|IDDESCRI,IDLINGUA",
            "MODULI_DETTAGLIO|ID", "MODULI_DETTAGLIO_MOD|ID,VAL_MOD", "MODULI_AUTORICONOSCIMENTO|IDAUTO",
            "SDCARD_EXT|IDMODULO,ESTENSIONE", "COMANDI|IDCOMANDO", "COMANDI_SERIE|IDCOMANDO,IDSERIE",
            "ELEMENTO_PROTOCOLLO|IDELEMENTO", "ELEMENTI_VARIABILI|IDELEMENTO,IDVAR", "CODIFICA_STATO|IDELEMENTO,IDVAR",
            "MODBUS_REGISTER|ID", COSTANTI.DBREL_TableName + "|DBREL" };

        private clsMessages _msg = new clsMessages("EN");
        private Label lblPath = new Label();
        private TextBox txtPath = new TextBox();
        private Button btnSearch = new Button(), btnUpdate = new Button(), btnCopy = new Button(), btnClose = new Button();
        private ListView lvMessaggi = new ListView();
        private ImageList imgIcone = new ImageList();
        private ToolTip ttBottoni = new ToolTip();

        public Main_Updater()
        {
            // icone dell'avanzamento (ICON_START ... ICON_ERR): segnaposto vuoti
            for (int i = 0; i <= COSTANTI.ICON_ERR; i++)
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
            btnUpdate.SetBounds(10, 360, 140, 30);
            btnCopy.SetBounds(160, 360, 140, 30);
            btnClose.SetBounds(450, 360, 140, 30);
            Controls.AddRange(new Control[] { lblPath, txtPath, btnSearch, lvMessaggi, btnUpdate, btnCopy, btnClose });
            btnSearch.Click += new EventHandler(btnSearch_Click);
            btnUpdate.Click += new EventHandler(btnUpdate_Click);
            btnCopy.Click += new EventHandler(btnCopy_Click);
            btnClose.Click += new EventHandler(btnClose_Click);
            Load += new EventHandler(Main_Updater_Load);
        }

        private void ImpostaTesti()
        {
            Text = _msg.GetMessage(clsMessages.LAB_CAPTION);
            lblPath.Text = _msg.GetMessage(clsMessages.LAB_PATH);
            btnSearch.Text = "...";
            ttBottoni.SetToolTip(btnSearch, _msg.GetMessage(clsMessages.TT_BTN_SEARCH));
            btnUpdate.Text = _msg.GetMessage(clsMessages.TT_BTN_UPDATE);
            btnCopy.Text = _msg.GetMessage(clsMessages.TT_BTN_COPY);
            btnClose.Text = _msg.GetMessage(clsMessages.TT_BTN_CLOSE);
        }

        private void Scrivi(int iIcona, string sTesto)
        {
            lvMessaggi.Items.Add(sTesto, iIcona).EnsureVisible();
            Application.DoEvents();
        }

        private void Main_Updater_Load(object sender, EventArgs e)
        {
            ImpostaTesti();
            Scrivi(COSTANTI.ICON_SEARCH, _msg.GetMessage(_msg.MSG_FIND));
            txtPath.Text = CercaInstallazione(Application.StartupPath);
            ApriConfigurazione();
        }

        /// <summary>
        /// Returns the first folder above sPathUpd that holds AlnoTia.exe (the package holds a new
        /// one of its own), or an empty string.
        /// </summary>
        public static string CercaInstallazione(string sPathUpd)
        {
            for (DirectoryInfo di = Directory.GetParent(sPathUpd); di != null; di = di.Parent)
                if (File.Exists(Path.Combine(di.FullName, COSTANTI.MAIN_APP)))
                    return di.FullName;
            return string.Empty;
        }

        /// <summary>
        /// Reports the installation found and shows the texts in the language of its
        /// configuration.
        /// </summary>
        private void ApriConfigurazione()
        {
            if (txtPath.Text == string.Empty || !File.Exists(Path.Combine(txtPath.Text, COSTANTI.MAIN_APP)))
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

        private void btnSearch_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                txtPath.Text = dlg.SelectedPath;
                ApriConfigurazione();
            }
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (!File.Exists(Path.Combine(txtPath.Text, COSTANTI.MAIN_APP)))
            {
                Scrivi(COSTANTI.ICON_ERR, _msg.GetMessage(_msg.MSG_NO_FIND));
                return;
            }
            // un backup già presente viene rifatto solo se l'utente lo chiede
            bool bBackup = !Directory.Exists(Path.Combine(txtPath.Text, COSTANTI.BACKUP_FOLDER)) ||
                MessageBox.Show(_msg.GetMessage(_msg.MSG_ALREADYBACK), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            btnUpdate.Enabled = false;
            Aggiorna(txtPath.Text, Application.StartupPath, bBackup, _msg, new Messaggio(Scrivi));
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            string sTesto = string.Empty;
            foreach (ListViewItem it in lvMessaggi.Items)
                sTesto += it.Text + Environment.NewLine;
            if (sTesto != string.Empty)
                Clipboard.SetText(sTesto);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs the update of the installation in sPathApp from the package in sPathUpd, writing
        /// each step; false when it stops or a step fails.
        /// </summary>
        public static bool Aggiorna(string sPathApp, string sPathUpd, bool bBackup, clsMessages msg, Messaggio scrivi)
        {
            XMLConfig config = new XMLConfig();
            string sStop = null;
            if (!config.Open(Path.Combine(sPathApp, COSTANTI.CONFIG)))
                sStop = msg.MSG_NO_CONFIG;
            else if (Process.GetProcessesByName(COSTANTI.MAIN_Process).Length > 0)
                sStop = msg.MSG_APPSTART;
            if (sStop != null)
            {
                scrivi(COSTANTI.ICON_ERR, msg.GetMessage(sStop));
                scrivi(COSTANTI.ICON_ERR, msg.GetMessage(msg.MSG_ABORT));
                return false;
            }
            scrivi(COSTANTI.ICON_START, msg.GetMessage(msg.MSG_START));

            string sConn = config.GetKey(COSTANTI.KEY_CONN, COSTANTI.CONFIG_TABLE);
            string sConnMaster = "Data Source=" + config.GetKey(COSTANTI.KEY_SRVNAME, COSTANTI.CONFIG_TABLE) + ";Initial Catalog=" + COSTANTI.DBName_MASTER +
                ";User ID=" + config.GetKey(COSTANTI.KEY_USR, COSTANTI.CONFIG_TABLE) + ";pwd=" + config.GetKey(COSTANTI.KEY_PWD, COSTANTI.CONFIG_TABLE);
            bool bOK = true, bAttached = false;
            string sMsgCode;
            try
            {
                if (bBackup)
                {
                    scrivi(COSTANTI.ICON_UPDATE, msg.GetMessage(msg.MSG_BACKUP));
                    Backup(sPathApp, sConn);
                }

                scrivi(COSTANTI.ICON_UPDATE, msg.GetMessage(msg.MSG_ATT_DB));
                // il database di riferimento è il file ALNOTIA_MASTER.* del pacchetto
                string[] aFile = Directory.GetFiles(sPathUpd, COSTANTI.DBName_MASTER + ".*");
                if (aFile.Length == 0)
                    throw new FileNotFoundException(COSTANTI.DBName_MASTER, sPathUpd);
                Esegui(sConn, "EXEC sp_attach_db @dbname = N'" + COSTANTI.DBName_MASTER + "', @filename1 = @file", aFile[0]);
                bAttached = true;

                scrivi(COSTANTI.ICON_UPDATE, msg.GetMessage(msg.MSG_SINCRO_STR));
                // tables whose layout changed in 2014.09.20 are dropped, so the sync below creates them anew
                new clsSpecificUpdate().Update_20140920(sConn);
                bool bAlreadyUpdated;
                if (!clsSincro.SincroStruttura(sConnMaster, sConn, COSTANTI.DBREL_TableName, COSTANTI.DBTYPE, out sMsgCode, out bAlreadyUpdated))
                    throw new Exception(sMsgCode);
                if (bAlreadyUpdated)
                    scrivi(COSTANTI.ICON_OK, msg.GetMessage(msg.MSG_ALREADYUPD));
                else
                {
                    if (!clsSincro.UpdateStrutturaLOG_Dispositivi(sConn))
                        throw new Exception("LOG_DISPOSITIVI");
                    new clsCheckCorrectLimits().CheckLimits_rel20110701(sConn);

                    scrivi(COSTANTI.ICON_UPDATE, msg.GetMessage(msg.MSG_SINCRO_CONT));
                    foreach (string sTabella in TABELLE_CONTENUTO)
                    {
                        string[] aTab = sTabella.Split('|');
                        if (!clsSincro.SincroContenuto(sConnMaster, sConn, aTab[0], COSTANTI.DBTYPE, aTab[0] == COSTANTI.DBREL_TableName ? clsSincro.DBUpdate.substitute : clsSincro.DBUpdate.add,
                                aTab[1].Split(','), new string[0], out sMsgCode))
                            throw new Exception(aTab[0] + ": " + sMsgCode);
                    }

                    scrivi(COSTANTI.ICON_UPDATE, msg.GetMessage(msg.MSG_SINCRO_INDEX));
                    clsSincro.RicostruisciIndici(sConn);
                }
            }
            catch (Exception ex)
            {
                scrivi(COSTANTI.ICON_ERR, msg.GetMessage(msg.MSG_ERR) + ex.Message);
                bOK = false;
            }

            if (bAttached)
            {
                scrivi(COSTANTI.ICON_UPDATE, msg.GetMessage(msg.MSG_DET_DB));
                try
                {
                    // le connessioni rimaste nel pool tengono in uso ALNOTIA_MASTER
                    System.Data.SqlClient.SqlConnection.ClearAllPools();
                    Esegui(sConn, "EXEC sp_detach_db @dbname = N'" + COSTANTI.DBName_MASTER + "'", null);
                }
                catch (Exception ex)
                {
                    scrivi(COSTANTI.ICON_ERR, msg.GetMessage(msg.MSG_ERR) + ex.Message);
                    bOK = false;
                }
            }

            if (bOK)
            {
                scrivi(COSTANTI.ICON_UPDATE, msg.GetMessage(msg.MSG_UPDATE_CLIENT));
                try
                {
                    CopiaCartella(sPathUpd, sPathApp, null);
                }
                catch (Exception ex)
                {
                    scrivi(COSTANTI.ICON_ERR, msg.GetMessage(msg.MSG_ERR) + ex.Message);
                    bOK = false;
                }
            }
            scrivi(bOK ? COSTANTI.ICON_OK : COSTANTI.ICON_ERR, msg.GetMessage(bOK ? msg.MSG_END_OK : msg.MSG_END_NO));
            return bOK;
        }

        /// <summary>
        /// Saves the installation's files in its Backup folder (made anew) and ALNOTIA in
        /// Backup\ALNOTIA.dat_bak, as Restore expects them.
        /// </summary>
        public static void Backup(string sPathApp, string sConn)
        {
            string sPathBak = Path.Combine(sPathApp, COSTANTI.BACKUP_FOLDER);
            if (Directory.Exists(sPathBak))
                Directory.Delete(sPathBak, true);
            CopiaCartella(sPathApp, sPathBak, sPathBak);
            Esegui(sConn, "BACKUP DATABASE " + COSTANTI.DBName + " TO DISK = @file", Path.Combine(sPathBak, COSTANTI.DBName + ".dat_bak"));
        }

        /// <summary>
        /// Copies the files of sDa into sA, subfolders but sEscludi included, leaving out the
        /// extensions of EstensioniNoBackup and an AlnoTia.exe.config already there.
        /// </summary>
        private static void CopiaCartella(string sDa, string sA, string sEscludi)
        {
            Directory.CreateDirectory(sA);
            foreach (string sFile in Directory.GetFiles(sDa))
            {
                string sDest = Path.Combine(sA, Path.GetFileName(sFile));
                if (!COSTANTI.EstensioniNoBackup().Contains(Path.GetExtension(sFile)) && !(Path.GetFileName(sFile) == COSTANTI.MAIN_WSCONFIG && File.Exists(sDest)))
                    File.Copy(sFile, sDest, true);
            }
            foreach (string sDir in Directory.GetDirectories(sDa))
                if (sDir != sEscludi)
                    CopiaCartella(sDir, Path.Combine(sA, Path.GetFileName(sDir)), sEscludi);
        }

        /// <summary>
        /// Runs one statement on sConn, with sFile (when given) as its @file parameter.
        /// </summary>
        private static void Esegui(string sConn, string sSql, string sFile)
        {
            WTConnection conn = new WTConnection(sConn);
            try
            {
                conn.Open();
                WTCommand cmd = new WTCommand(sSql, conn);
                cmd.sqlCommand.CommandTimeout = 0;
                if (sFile != null)
                    cmd.AddParameter("@file", SqlDbType.NVarChar, 260, (object)sFile);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                conn.Close();
            }
        }
    }
}
