/*
 * Checks an FTP host for a newer application release, downloads it into an updater folder under
 * the current directory, and launches it as an installer. The caller builds the dialog with the
 * local DB and EXE release strings and calls VerificaAggiornamento, which starts the background
 * worker; DoWork picks the job from _iCurrentStep, which begins at start (the enum's zero value)
 * and is switched to download by the download button, which reruns the same worker.
 * VerificaDisponibilita stores the remote file name and size that Download and the install button
 * later read. Code on the worker thread touches controls only through Scrivi, ChangeIcon,
 * ShowDownload and ShowInstall, which re-post themselves to the UI thread with BeginInvoke.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AlnoTia.Dlg
{
    public partial class dlgUpdateApplications : Form
    {
        /// <summary>
        /// Indices into imgList, shown by the img label through ChangeIcon; the order matches the
        /// keys set on imgList in the designer.
        /// </summary>
        public const Int32 ICON_START = 0;
        public const Int32 ICON_FTPSEARCH = 1;
        public const Int32 ICON_FTPOK = 2;
        public const Int32 ICON_FTPERR = 3;
        public const Int32 ICON_DOWNLOAD = 4;
        public const Int32 ICON_DOWNLOAD_ERR = 5;
        public const Int32 ICON_ALREADY_UP = 6;
        public const Int32 ICON_READY_TOUP = 7;

        /// <summary>
        /// Selects what the worker runs: start checks availability, download fetches the file;
        /// update and end are not tested by DoWork, so either makes the worker do nothing.
        /// </summary>
        private enum Update_STEP
        {
            start,
            download,
            update,
            end
        }
        /// <summary>
        /// Remote file size in bytes from the availability check, used as the divisor for the
        /// download percentage.
        /// </summary>
        private double _dFileDim = 0.0;



        Update_STEP _iCurrentStep;
        /// <summary>
        /// Local releases passed to the constructor and sent with both the check and the download.
        /// </summary>
        string _sDBRel = string.Empty;
        string _sEXERel = string.Empty;
        /// <summary>
        /// Set only when an update is found; Download refuses to run while it is empty or holds
        /// anything but a bare file name.
        /// </summary>
        string _sFileNameUpdate = string.Empty;

        /// <summary>
        /// Loads localized captions, falling back to the given defaults, and keeps the release
        /// strings for both worker steps.
        /// </summary>
        public dlgUpdateApplications(string sDBRel, string sEXERel)
        {
            InitializeComponent();

            this.wt_caption.Text = MDIMainForm.resourceMan.getString("wt_AlnotiaUpdate_Caption", "Messaggi di AlnoTia");
            this.wt_txt.Text = string.Empty;
            this.lblUPDescri.Text = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_UPDescri", "...");
            this.lblUPrelEXE.Text = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_UPRelEXE", "...");
            this.lblUPrelDB.Text = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_UPRelDB", "...");
            this.lblUPDim.Text = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_UPDim", "...");
            this.lblUPDownload.Text = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_UPDownload", "...");
            this.wt_UPDescri.Text = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_UPUpdate", "...");

            _sDBRel = sDBRel;
            _sEXERel = sEXERel;
        }

        private void dlgMessage_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.wt_txt.Text = string.Empty;
        }

        private void lblEsci_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void lblCopia_Click(object sender, EventArgs e)
        {
            Clipboard.SetDataObject(this.wt_txt.Text, true);
        }

        /// <summary>
        /// Must be called once after construction; calling it again while the worker is still busy
        /// makes RunWorkerAsync throw.
        /// </summary>
        public void VerificaAggiornamento()
        {
            Scrivi(MDIMainForm.resourceMan.getString("wt_TeleneUpdate_Start", "Avvio verifica disponibilità aggiornamenti Software."), false);
            this.pnlAvanzamentoComandi.Visible = true;
            this.wt_lavoratore.RunWorkerAsync();
        }

        private delegate void ShowDownloadCbk(Boolean bShow, string sRelEXE, string sRelDB, string sDim);
        /// <summary>
        /// When bShow is false, only the panel is hidden and the value labels keep their old text.
        /// </summary>
        private void ShowDownload(Boolean bShow, string sRelEXE, string sRelDB, string sDim)
        {
            if (this.InvokeRequired)
            {
                ShowDownloadCbk d = new ShowDownloadCbk(ShowDownload);
                // BeginInvoke queues the call without waiting, so the worker thread continues
                // before the panel changes.
                this.BeginInvoke(d, new object[] { bShow,sRelEXE,sRelDB,sDim });
            }
            else
            {
                if (bShow)
                {
                    this.wt_UPDim.Text = sDim;
                    this.wt_UPrelDB.Text = sRelDB;
                    this.wt_UPrelEXE.Text = sRelEXE;
                    this.wt_UPDownload.Text = "0%";
                }
                this.pnlDownload.Visible = bShow;
            }
        }

        private delegate void ShowInstallCbk(Boolean bShow);
        private void ShowInstall(Boolean bShow)
        {
            if (this.InvokeRequired)
            {
                ShowInstallCbk d = new ShowInstallCbk(ShowInstall);
                this.BeginInvoke(d, new object[] { bShow });
            }
            else
            {
                this.btnInstall.Visible = bShow;
            }
        }

        private delegate void ChangeIconCbk(int iNr);
        private void ChangeIcon(int iNr)
        {
            if (this.InvokeRequired)
            {
                ChangeIconCbk d = new ChangeIconCbk(ChangeIcon);
                this.BeginInvoke(d, new object[] { iNr });
            }
            else
            {
                // If the index cannot be assigned, the label falls back to the first image.
                try
                {
                    this.img.ImageIndex = iNr;
                }
                catch
                {
                    this.img.ImageIndex = 0;
                }
            }
        }


        private delegate void ScriviCbk(string sTxt, Boolean OnlyLog);
        /// <summary>
        /// Builds the log newest-first: a timestamp line, then the text, then all earlier text.
        /// With OnlyLog true the text goes only to the log; otherwise it also replaces the lblInfo
        /// message.
        /// </summary>
        private void Scrivi(string sTxt, Boolean OnlyLog)
        {
            if (this.InvokeRequired)
            {
                ScriviCbk d = new ScriviCbk(Scrivi);
                this.BeginInvoke(d, new object[] {sTxt, OnlyLog});
            }
            else
            {
                string sPrec = this.wt_txt.Text;
                this.wt_txt.Text = DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + "\r\n";
                this.wt_txt.Text += sTxt + "\r\n";
                this.wt_txt.Text += sPrec;

                if (!OnlyLog)
                {
                    this.lblInfo.Text = sTxt;
                }

            }
        }

        /// <summary>
        /// Runs on the worker thread. On success it shows the download panel with the remote
        /// releases and size and remembers the file name and size; on failure bUpToDate chooses
        /// between the already-up-to-date icon and the FTP error icon.
        /// </summary>
        private void VerificaDisponibilita()
        {
            Boolean bUpToDate = false;
            ChangeIcon(ICON_FTPSEARCH);
            //Verifica aggiornamenti
            WISE.Utilities.clsApplicationUpdate au = new WISE.Utilities.clsApplicationUpdate();
            au.Hostname = Properties.Settings.Default.FTP_Host;
            au.RemoteFolder = "/";
            au.LocalDBRel = _sDBRel;
            au.LocalExeRel = _sEXERel;

            if (!au.UpdateAvailable("<FTP_USER>", "<FTP_PASSWORD>", out bUpToDate))
            {
                Scrivi(au.Description, false);
                if (bUpToDate)
                {
                    ChangeIcon(ICON_ALREADY_UP);
                }
                else
                {
                    ChangeIcon(ICON_FTPERR);
                }
            }
            else
            {
                Scrivi(au.Description, false);
                ChangeIcon(ICON_FTPOK);
                // Divides by 1048576 (2^20) to get megabytes: 47185920 bytes gives "45.00Mb"; with
                // this format a size under one megabyte, such as 524288 bytes, prints as ".50Mb".
                string sDim = ((double)au.RemoteFileDim / 1048576).ToString("#,###.00") + "Mb";
                this.ShowDownload(true, au.RemoteExeRel, au.RemoteDBRel, sDim);


                _sFileNameUpdate = au.RemoteFilename;
                _dFileDim = au.RemoteFileDim;
            }

        }

        /// <summary>
        /// Runs on the worker thread after btnDownload_Click. It uses a fresh updater object
        /// configured like the one in the check, plus the remembered file name, and on success
        /// reveals the install button.
        /// </summary>
        private void Download()
        {
            if (_sFileNameUpdate == string.Empty || !IsPlainFileName(_sFileNameUpdate))
            {
                Scrivi(MDIMainForm.resourceMan.getString("wt_TeleneUpdate_FilenameEmpty", "Non è specificato il nema del file da scaricare"), false);
                ChangeIcon(ICON_FTPERR);
                return;
            }

            // Creates the updater folder on first use so the download has a target directory.
            if(!System.IO.Directory.Exists(System.IO.Directory.GetCurrentDirectory()+@"\updater")){
                System.IO.Directory.CreateDirectory(System.IO.Directory.GetCurrentDirectory() + @"\updater");
            }

            ChangeIcon(ICON_DOWNLOAD);
            WISE.Utilities.clsApplicationUpdate au = new WISE.Utilities.clsApplicationUpdate();
            au.Hostname = Properties.Settings.Default.FTP_Host;
            au.RemoteFolder = "/";
            au.LocalDBRel = _sDBRel;
            au.LocalExeRel = _sEXERel;
            au.RemoteFilename = _sFileNameUpdate;

            // Progress events feed au_OnStatoDownload, which turns byte counts into worker
            // progress reports.
            au.OnStatoDownload +=new WISE.Utilities.clsApplicationUpdate.StatoDownload(au_OnStatoDownload);

            if (!au.Download("<FTP_USER>", "<FTP_PASSWORD>", System.IO.Directory.GetCurrentDirectory() + @"\updater"))
            {
                Scrivi(au.Description, false);
                ChangeIcon(ICON_DOWNLOAD_ERR);
            }
            else
            {
                Scrivi(au.Description, false);
                ChangeIcon(ICON_READY_TOUP);
                this.ShowInstall(true);
            }

        }

        /// <summary>
        /// Accepts only a bare name: null, empty, "." and "..", names with invalid file-name
        /// characters, and names whose file-name part differs from the whole (such as
        /// sub\setup.exe) are refused, so the path built under updater cannot leave that folder.
        /// </summary>
        private static bool IsPlainFileName(string sName)
        {
            if (string.IsNullOrEmpty(sName) || sName == "." || sName == "..")
                return false;
            if (sName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
                return false;
            return sName == System.IO.Path.GetFileName(sName);
        }

        /// <summary>
        /// Converts bytes received into a percentage of _dFileDim: 23592960 of 47185920 bytes gives
        /// 50. Convert.ToInt32 rounds to the nearest whole number.
        /// </summary>
        void au_OnStatoDownload(long iDimensioni)
        {
            Double nPerc = ((Double)(100 * iDimensioni) / _dFileDim);
            this.wt_lavoratore.ReportProgress(System.Convert.ToInt32(nPerc));
            
        }

        #region Worker
        /// <summary>
        /// Exceptions are written to the log and not rethrown, so RunWorkerCompleted runs the same
        /// way whether the step succeeded or failed.
        /// </summary>
        private void wt_lavoratore_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (_iCurrentStep == Update_STEP.start)
                {
                    VerificaDisponibilita();
                }
                else if (_iCurrentStep == Update_STEP.download)
                {
                    Download();
                }
            }
            catch (Exception err)
            {
                Scrivi(err.Message, false);
            }
            e.Result = true;
        }

        /// <summary>
        /// Runs on the UI thread after either step; it hides the progress panel and re-enables the
        /// download button disabled by btnDownload_Click.
        /// </summary>
        private void wt_lavoratore_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.pnlAvanzamentoComandi.Visible = false;
            this.btnDownload.Enabled = true;
        }

        private void wt_lavoratore_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

            // Progress is shown only during the download step.
            if (_iCurrentStep == Update_STEP.download)
            {
                this.wt_UPDownload.Text = e.ProgressPercentage.ToString() + "%";
            }

        }
        #endregion

        private void btnUpdate_MouseEnter(object sender, EventArgs e)
        {
            // Indices 2 and 1 in continueList are the hover and normal download button images.
            this.btnDownload.ImageIndex = 2;
        }

        private void btnUpdate_MouseLeave(object sender, EventArgs e)
        {
            this.btnDownload.ImageIndex = 1;
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            // Disabling the button keeps a second click from calling RunWorkerAsync while the
            // worker is busy.
            this.btnDownload.Enabled = false;
            this._iCurrentStep = Update_STEP.download;
            Scrivi(MDIMainForm.resourceMan.getString("wt_TeleneUpdate_Download", "Download degli aggiornamenti Software."), false);
            this.wt_lavoratore.RunWorkerAsync();
        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            // While monitoring is active, the user must confirm; answering No shows the
            // installer's full path and leaves it unstarted.
            if (MDIMainForm.InMonitoraggio &&
                System.Windows.Forms.MessageBox.Show(MDIMainForm.resourceMan.getString("wt_TeleneUpdate_Monitoraggio", "..."), "", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
            {

                System.Windows.Forms.MessageBox.Show(
                    string.Format(MDIMainForm.resourceMan.getString("wt_TeleneUpdate_MonitoraggioInfo", "..."),
                    System.IO.Directory.GetCurrentDirectory()+@"\updater\" + _sFileNameUpdate));
                return;
            }


            // Starts the installer only if the name is still a bare file name and the file exists;
            // otherwise nothing more happens.
            if(IsPlainFileName(_sFileNameUpdate) && System.IO.File.Exists(System.IO.Directory.GetCurrentDirectory()+@"\updater\"+_sFileNameUpdate)){
                System.Diagnostics.Process p = new System.Diagnostics.Process();
                p.EnableRaisingEvents = false; 
                p.StartInfo.FileName = System.IO.Directory.GetCurrentDirectory() + @"\updater\" + _sFileNameUpdate;
                p.Start();
            }
            else
            {
                return;
            }

            // After starting the installer, ends every running process whose name contains
            // AlnoTia, which includes this application when its process name matches.
            System.Diagnostics.Process[] lst = System.Diagnostics.Process.GetProcesses();
            for (int iN = 0; iN < lst.Length; iN++)
            {
                if (lst[iN].ProcessName.Contains("AlnoTia"))
                {
                    lst[iN].Kill();
                }
            }

        }

        private void btnInstall_MouseEnter(object sender, EventArgs e)
        {
            // Indices 5 and 4 in continueList are the hover and normal install button images.
            this.btnInstall.ImageIndex = 5;
        }

        private void btnInstall_MouseLeave(object sender, EventArgs e)
        {
            this.btnInstall.ImageIndex = 4;
        }
    }
}
