/*
 * Checks an FTP folder for a newer application release, downloads it into a local Patch folder and
 * launches it. Connect creates the FTP client and probes the server by listing it. Check and the
 * two-argument Download use that client, so Connect must succeed first. Check treats the last
 * sorted file name as the newest, parses two release numbers from it, and compares them with
 * LocalExeRel and LocalDBRel. UpdateAvailable, cUpdate and the three-argument Download chain these
 * steps and report the outcome in Description using localized strings, while FTP progress is
 * relayed through OnStatoDownload.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;

using AlnoTia;
using WISE.Utilities.FTP;

namespace WISE.Utilities
{
	public class clsApplicationUpdate
	{
		// riferimenti al server
		public string Hostname		= null;
		/// <summary>
		/// Server directory that Check lists and that both Download overloads set as the current
		/// FTP directory.
		/// </summary>
		public string RemoteFolder	= null;  
	
		public string LocalFilename		= null;
		public string RemoteFilename	= null;
		/// <summary>
		/// User-facing outcome text, set by UpdateAvailable, cUpdate and the three-argument
		/// Download; the other methods leave it unchanged.
		/// </summary>
		public string Description		= null;

		/// <summary>
		/// Set by the constructor to the Patch subfolder of the startup path, ending in a backslash
		/// so file names can be appended directly.
		/// </summary>
		public string LocalFolder	= null;

		/// <summary>
		/// Check strips the dots and parses the rest as a long, e.g. "2021.01.02" becomes 20210102,
		/// so both local releases must be set before Check and must leave only digits.
		/// </summary>
		public string LocalExeRel	= null;
		public string LocalDBRel	= null;
		public string RemoteExeRel	= null;
		public string RemoteDBRel	= null;
		/// <summary>
		/// Size the FTP client reports for the chosen file, set only when Check finds a newer file
		/// that exists.
		/// </summary>
		public double RemoteFileDim	= 0;

		/// <summary>
		/// Created anew by each Connect call. Check and Download(ref string) use it without
		/// connecting, so without a prior successful Connect they fail inside their own try blocks.
		/// </summary>
		private WISE.Utilities.FTP.clsFTPClient ftp;
		/// <summary>
		/// Exception text from the last Exec, cleared when Exec starts; cUpdate appends it to
		/// Description.
		/// </summary>
		private string execErrMsg = string.Empty;

		public clsApplicationUpdate()
		{
			// A failure to create the folder is rethrown, so construction fails instead of leaving
			// no download folder.
			try
			{
				// predispone il percorso per il download
				LocalFolder = Application.StartupPath + @"\Patch\";
				// ... lo crea qualora non esista
				if (!Directory.Exists(LocalFolder))
				{
					Directory.CreateDirectory(LocalFolder);
				}
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Lists the server directory as a reachability probe; any exception becomes false with its
		/// message in serrmsg, and serrmsg is left unchanged on success.
		/// </summary>
		public bool Connect(ref string serrmsg, string usr, string psw)
		{
			bool ret = true;
			try
			{
				ftp = new clsFTPClient (this.Hostname);
				ftp.Username = usr;
				ftp.Password = psw;

				// verifica la disponibilità del server (mi connetto)
				ftp.ListDirectory();
			}
			catch(System.Exception ex)
			{
				serrmsg = ex.Message;
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// True only when a newer release exists and its file is present. False with serrmsg
		/// unchanged means nothing newer or no file, while false with serrmsg set means an
		/// exception; UpdateAvailable and cUpdate rely on this distinction.
		/// </summary>
		public bool Check(ref string serrmsg)
		{
			bool ret = true;
			try
			{
				ftp.CurrentDirectory = RemoteFolder;

				// trova l'ultimo file
				List<string> ltemp = new List<string>();
				ltemp = ftp.ListDirectory(RemoteFolder);
				// ... se esiste
				if(ltemp.Count > 0) 
				{
					// Names are compared as strings, so the last entry is the newest only if every
					// name starts with equal-width digit fields.
					ltemp.Sort();
					string strLastFile = ltemp[ltemp.Count - 1];
					// ... verifica la release
					long lLocalExeRel, lLocalDBRel;
					long lRemoteExeRel, lRemoteDBRel;
					// Characters 0-7 and 9-16 are read as the program and database releases, e.g.
					// "20210102_20200501.exe" gives 20210102 and 20200501; a shorter or
					// non-numeric name throws and ends in the catch.
					lRemoteExeRel = Convert.ToInt64(strLastFile.Substring(0, 8));
					lRemoteDBRel  = Convert.ToInt64(strLastFile.Substring(9, 8));
					lLocalExeRel = Convert.ToInt64(LocalExeRel.Replace(".",""));
					lLocalDBRel = Convert.ToInt64(LocalDBRel.Replace(".",""));
					// A newer program or a newer database release is enough on its own, even if
					// the other release is lower.
					if(lRemoteDBRel > lLocalDBRel || lRemoteExeRel > lLocalExeRel)
					{
						RemoteFilename = strLastFile;

						// verifica la sua esistenza
						if(ftp.FtpFileExists(RemoteFilename))
						{
							// leggo i suoi dati
							RemoteExeRel = strLastFile.Substring(0, 8);
							RemoteDBRel  = strLastFile.Substring(9, 8);
							RemoteFileDim   = ftp.GetFileSize(RemoteFilename);
							ret = true;
						}
						else
						{ret = false;} // file non scaricabile!
					}
					else
					{ret = false;} // non ci sono release successive
				}
				else
				{ret = false;} // nessun file di aggiornamento
			}
			catch(Exception ex)
			{
				serrmsg = ex.Message;
				ret = false;
			}
			return ret;
		}

		public bool Download(ref string serrmsg)
		{
			bool ret=true; // ok
			// Once set, LocalFilename is kept on later calls even if RemoteFilename changes.
			if (string.IsNullOrEmpty(LocalFilename))
			{LocalFilename = RemoteFilename;}
			try
			{
				// specifica la posizione sorgente
				ftp.CurrentDirectory = RemoteFolder;

				// download dei file
				ftp.Download(RemoteFilename, LocalFolder + LocalFilename, true);
			}
			catch(Exception ex)
			{
				serrmsg = ex.Message;
				ret = false;
			}
			return ret;
		}

		/// <summary>
		/// Progress is raised with whatever value the FTP client reports; only the three-argument
		/// Download attaches the client's handler.
		/// </summary>
		public delegate void StatoDownload (long iPerc);
		public event StatoDownload OnStatoDownload;

		/// <summary>
		/// Connects on its own and downloads RemoteFilename into sPath rather than LocalFolder, so
		/// RemoteFilename must already be set, for example by an earlier Check.
		/// </summary>
		public bool Download(string sUsr, string sPsw, string sPath)
		{
			bool bRetVal=true;
			string serrmsg= string.Empty;
			try
			{
				if (Connect(ref serrmsg, sUsr, sPsw))
				{
					// specifico la posizione sorgente
					ftp.CurrentDirectory = this.RemoteFolder;

					// Each Connect builds a new client, so the handler must be attached again here
					// for this download's progress to reach OnStatoDownload.
					ftp.OnStatoDownload +=new clsFTPClient.StatoDownload(ftp_OnStatoDownload);

					// download dei file
					if (ftp.Download(RemoteFilename, sPath +"\\" + RemoteFilename, true))
					{ 
						this.Description = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_DownloadOK","....");
					}
					else
					{
						this.Description = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_ErrDownload","....");
						bRetVal = false;
					}
				}
				else
				{
					bRetVal = false;
					this.Description = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_ErrConn","Connessione per l'aggiornamento del software non disponibile") + ((serrmsg!=string.Empty) ? " \r\n "+serrmsg : "");
				}
			}
			catch(Exception ex)
			{
				bRetVal = false;
				this.Description = MDIMainForm.resourceMan.getString("MDIMainFormGenericError","Errore generico:")+ex.Message;
			}

			return bRetVal;
		}

		/// <summary>
		/// Forwards progress only when there is a subscriber, which avoids invoking a null
		/// delegate.
		/// </summary>
		void ftp_OnStatoDownload(long iPerc)
		{
			if (OnStatoDownload!=null)
			{				
				OnStatoDownload(iPerc);
			}		
		}


		/// <summary>
		/// True means a newer release was found. False with bAlreadyUpdated set means the check ran
		/// cleanly and found nothing newer; any other false is a connection or check error
		/// described in Description.
		/// </summary>
		public bool UpdateAvailable(string sUsr, string sPsw, out bool bAlreadyUpdated)
		{
			bool bRetVal=true;
			string serrmsg= string.Empty;		
			bAlreadyUpdated=false;
			try
			{
				if (Connect(ref serrmsg, sUsr, sPsw))
				{
					// check della release
					if(Check(ref serrmsg))
					{
						this.Description = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_Ask","Sono disponibili aggiornamenti Software. ");
					}
					else
					{
						bRetVal=false;
						if (serrmsg!=string.Empty)
						{
							this.Description = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_ErrCheck","Errore nel check di versione") +" \r\n "+serrmsg;
						}
						else
						{
							this.Description = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_RelOK","Versione Software aggiornata.");
							bAlreadyUpdated =true;
						}
					}
				}
				else
				{
					bRetVal = false;
					this.Description = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_ErrConn","Connessione per l'aggiornamento del software non disponibile") + ((serrmsg!=string.Empty) ? " \r\n "+serrmsg : "");
				}
			}
			catch(Exception ex)
			{
				bRetVal = false;
				this.Description = MDIMainForm.resourceMan.getString("MDIMainFormGenericError","Errore generico:")+ex.Message;
			}

			return bRetVal;
		}

		/// <summary>
		/// Runs connect, check, a Yes/No prompt, backup, download into LocalFolder and Exec in that
		/// order. Returns true only once the downloaded file has been started, and has no try block
		/// of its own.
		/// </summary>
		public bool cUpdate(string sUsr, string sPsw)
		{
			bool bRetVal=true;
			string serrmsg= string.Empty;		
			if (Connect(ref serrmsg, sUsr, sPsw))
			{
			// check della release
				if(Check(ref serrmsg))
				{
					DialogResult dr = MessageBox.Show(MDIMainForm.resourceMan.getString("wt_TeleneUpdate_Ask","Sono disponibili aggiornamenti Software. Vuoi procedere con l'installazione?"),Application.ProductName,MessageBoxButtons.YesNo);
					if(dr == DialogResult.Yes)
					{	
						// esegue il backup di sicurezza dell'installazione
						clsApplicationUtilities.SystemBackup();

						// download dell'aggiornamento					
						if(Download(ref serrmsg))
						{
							// ok scaricato, lo eseguo!
							if(!Exec())
							{
								bRetVal = false;
								this.Description = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_ErrUpdate","Si sono verificati problemi durante l'installazione dell'aggiornamento Software") + ((execErrMsg!=string.Empty) ? " \r\n "+execErrMsg : "");
							}
						}
						else
						{
							bRetVal=false;
							this.Description = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_ErrDownload","Si sono verificati problemi durante il download dell'aggiornamento Software") +" \r\n "+serrmsg;
						}
					}
					else
					{
						bRetVal=false;
						this.Description = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_CancelUpdate","Aggiornamento Software annullato dall'utente");
					}
				}
				else
				{
					bRetVal=false;
					if (serrmsg!=string.Empty)
					{
						this.Description = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_ErrCheck","Errore nel check di versione") +" \r\n "+serrmsg;
					}
					else
					{
						this.Description = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_RelOK","Versione Software aggiornata.");
					}
				}
			}
			else
			{
				bRetVal = false;
				this.Description = MDIMainForm.resourceMan.getString("wt_TeleneUpdate_ErrConn","Connessione per l'aggiornamento del software non disponibile") + ((serrmsg!=string.Empty) ? " \r\n "+serrmsg : "");
			}

			return bRetVal;
		}

		/// <summary>
		/// Starts the downloaded file and returns without waiting for it. A missing file returns
		/// false with execErrMsg empty, so cUpdate then shows only the generic message.
		/// </summary>
		private bool Exec()
		{
			bool ret = false;
			execErrMsg = string.Empty;

			// start setup file
			string downloadedFile = this.LocalFolder + this.LocalFilename;
			try
			{
				if (File.Exists(downloadedFile))
				{
					Process.Start(downloadedFile);
					ret = true;
				}
			}
			catch(Exception ex)
			{
				execErrMsg = ex.Message;
				ret = false;
			}

			return ret;
		}
	}
}
