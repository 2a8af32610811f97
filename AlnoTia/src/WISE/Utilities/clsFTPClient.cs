/*
 * FTP client used by clsApplicationUpdate to look for and download software updates. Built on
 * FtpWebRequest: the host is given as "ftp://server/" (or a bare server name), paths are taken
 * relative to CurrentDirectory, and Download reports the bytes received so far through
 * OnStatoDownload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace WISE.Utilities.FTP
{
	public class clsFTPClient
	{
		public delegate void StatoDownload(long iPerc);
		public event StatoDownload OnStatoDownload;

		private string _hostname;
		public string Username = "anonymous";
		public string Password = string.Empty;

		private string _currentDirectory = "/";
		public string CurrentDirectory
		{
			get { return _currentDirectory; }
			set { _currentDirectory = string.IsNullOrEmpty(value) ? "/" : (value.StartsWith("/") ? value : "/" + value); }
		}

		public clsFTPClient(string Hostname)
		{
			_hostname = Hostname.StartsWith("ftp://", StringComparison.OrdinalIgnoreCase) ? Hostname : "ftp://" + Hostname;
			_hostname = _hostname.TrimEnd('/');
		}

		// percorso completo di un file o cartella rispetto alla cartella corrente
		private string Uri(string sPath)
		{
			if (!sPath.StartsWith("/"))
				sPath = _currentDirectory.TrimEnd('/') + "/" + sPath;
			return _hostname + sPath;
		}

		private FtpWebRequest Request(string sUri, string sMethod)
		{
			FtpWebRequest ftp = (FtpWebRequest)WebRequest.Create(sUri);
			ftp.Credentials = new NetworkCredential(Username, Password);
			ftp.Method = sMethod;
			ftp.UseBinary = true;
			ftp.KeepAlive = false;
			return ftp;
		}

		public List<string> ListDirectory()
		{
			return ListDirectory(_currentDirectory);
		}

		/// <summary>
		/// Nomi dei file contenuti nella cartella (comando NLST)
		/// </summary>
		public List<string> ListDirectory(string sDirectory)
		{
			List<string> result = new List<string>();
			string sUri = Uri(sDirectory);
			if (!sUri.EndsWith("/"))
				sUri += "/";
			using (FtpWebResponse response = (FtpWebResponse)Request(sUri, WebRequestMethods.Ftp.ListDirectory).GetResponse())
			using (StreamReader sr = new StreamReader(response.GetResponseStream()))
			{
				string sLine;
				while ((sLine = sr.ReadLine()) != null)
				{
					if (sLine.Trim() != string.Empty)
						result.Add(Path.GetFileName(sLine.Trim()));
				}
			}
			return result;
		}

		public bool FtpFileExists(string sFilename)
		{
			try
			{
				GetFileSize(sFilename);
				return true;
			}
			catch (WebException)
			{
				return false;
			}
		}

		public long GetFileSize(string sFilename)
		{
			using (FtpWebResponse response = (FtpWebResponse)Request(Uri(sFilename), WebRequestMethods.Ftp.GetFileSize).GetResponse())
			{
				return response.ContentLength;
			}
		}

		/// <summary>
		/// Scarica sSourceFilename nel file locale sLocalFilename; false se il file locale esiste e
		/// non si può sovrascrivere
		/// </summary>
		public bool Download(string sSourceFilename, string sLocalFilename, bool bPermitOverwrite)
		{
			if (File.Exists(sLocalFilename) && !bPermitOverwrite)
				return false;

			string sTemp = sLocalFilename + ".tmp";
			long lTotal = 0;
			using (FtpWebResponse response = (FtpWebResponse)Request(Uri(sSourceFilename), WebRequestMethods.Ftp.DownloadFile).GetResponse())
			using (Stream rs = response.GetResponseStream())
			using (FileStream fs = new FileStream(sTemp, FileMode.Create))
			{
				byte[] buffer = new byte[8192];
				int iRead;
				while ((iRead = rs.Read(buffer, 0, buffer.Length)) > 0)
				{
					fs.Write(buffer, 0, iRead);
					lTotal += iRead;
					if (OnStatoDownload != null)
						OnStatoDownload(lTotal);
				}
			}
			if (File.Exists(sLocalFilename))
				File.Delete(sLocalFilename);
			File.Move(sTemp, sLocalFilename);
			return true;
		}
	}
}
