/*
 * Sends alarm, attachment and warning e-mails using mail settings loaded from the database. An
 * AccediInfoMail overload must run first. It loads the data set whose INFO, DESTI and FASCE tables
 * the class reads, keeps the first INFO row in _dr and the connection string in _conn, and turns
 * mail on only when that row names a server node. The alarm senders then check that this node is
 * that server, choose today's recipients through DestinatariMailAllarme, and send either through
 * clsGMailOAuth or through SmtpClient with the stored server, port, credentials and SSL flag.
 * Every path reports failure by returning false.
 */
using System;
using System.Collections;
using System.Management;
using System.Net;  
using System.Net.Mail;
using System.Data;
using System.Threading;


using DBLibrary.Dati;
using DBLibrary.Connessione;

namespace AlnoTia.Mail
{
	public class clsMail
   {
#region parametri obbligatori

		/// <summary>
		/// True only after an AccediInfoMail overload finds an INFO row with a non-empty
		/// IDNODO_SERVER; the alarm and attachment senders return false while it is false.
		/// </summary>
		private bool _bMailAbilitata;
    /// <summary>
    /// First INFO row, holding the sender, SMTP server, port, credentials, SSL and OAuth settings;
    /// null until a load finds a row.
    /// </summary>
    private DataRow _dr;
    /// <summary>
    /// Data set from dtInfoMail.Load; DestinatariMailAllarme reads its DESTI recipient rows and
    /// FASCE exclusion bands.
    /// </summary>
    private DataSet _ds;
    private Thread t;

      /// <summary>
      /// Connection string handed to clsGMailOAuth; the first AccediInfoMail call sets it and later
      /// calls never replace it.
      /// </summary>
      private string _conn = string.Empty;
      /// <summary>
      /// Receives the error code from the last clsGMailOAuth send.
      /// </summary>
      private clsGMailOAuth.ErrorCode _mailError  = clsGMailOAuth.ErrorCode.none;

#endregion



#region Costruttori

   /// <summary>
   /// Creates a mailer with no settings; an AccediInfoMail overload must run before any send that
   /// reads _dr.
   /// </summary>
   public clsMail()
   {

      
   }

#endregion
		

#region metodi pubblici

      public bool MailAbilitata
      {
         get
         {
            return _bMailAbilitata;
         }
      }

      /// <summary>
      /// Server node from the first INFO row, or Guid.Empty before any row has been loaded.
      /// </summary>
      public Guid IDNodoAbilitato
      {
         get
         {
            // Tests _dr but reads the row from _ds, so after AccediInfoMailForAlive it returns
            // whatever INFO holds, even Guid.Empty.
            if (_dr != null) 
               return (Guid)_ds.Tables["INFO"].Rows[0]["IDNODO_SERVER"];
            else
               return Guid.Empty;
         }
      }

      /// <summary>
      /// Loads the settings through a new DBConnection built from sconn. When the check below
      /// fails, _bMailAbilitata and _dr keep their earlier values while _ds is replaced.
      /// </summary>
      public void AccediInfoMail(string sconn) // per MasterServerAlive ed altro che ha proprie connessioni di lunga durata
      {
      // Only the first connection string is kept, so a later call with another string still sends
      // OAuth mail through the first one.
      if (string.IsNullOrEmpty (_conn))
         {
         _conn = sconn;
         }

      var conn = new DBConnection(sconn);

      dtInfoMail dtI = new dtInfoMail (conn); // non fa il join con ANAGR_MAIL_ALERT_DESTI

			_ds = dtI.Load(true);				

			// The tests run left to right, so a missing INFO table or an empty one stops before
			// the row's IDNODO_SERVER is read.
			if ((_ds.Tables.Contains("INFO")) && (_ds.Tables["INFO"].Rows.Count > 0) && ((Guid)_ds.Tables["INFO"].Rows[0]["IDNODO_SERVER"] != Guid.Empty))
			{
				_bMailAbilitata = true;
				_dr = _ds.Tables["INFO"].Rows[0];
				// ed ora ci imposto la _dr che poi uso x la sended mail
			}
		}

      /// <summary>
      /// Same as the string overload, but reuses the caller's DBConnection; its connectionString
      /// becomes _conn when none is stored yet.
      /// </summary>
      public void AccediInfoMail(DBConnection conn) // per Main
      {
      if (string.IsNullOrEmpty (_conn))
         {
         _conn = conn.connectionString;
         }

      dtInfoMail dtI = new dtInfoMail (conn); // non fa il join con ANAGR_MAIL_ALERT_DESTI

			_ds = dtI.Load(true);				

			if ((_ds.Tables.Contains("INFO")) && (_ds.Tables["INFO"].Rows.Count > 0) && ((Guid)_ds.Tables["INFO"].Rows[0]["IDNODO_SERVER"] != Guid.Empty))
			{
				_bMailAbilitata = true;
				_dr = _ds.Tables["INFO"].Rows[0];
				// ed ora ci imposto la _dr che poi uso x la sended mail
			}
		}

      /// <summary>
      /// Loads the settings and sets _dr without checking IDNODO_SERVER and without turning mail
      /// on. Because the alarm and attachment senders test _bMailAbilitata, only SendWarningMail
      /// can use settings loaded this way.
      /// </summary>
      public void AccediInfoMailForAlive(string sconn) // per MasterServerAlive ed altro che ha proprie connessioni di lunga durata
      {
      if (string.IsNullOrEmpty (_conn))
         {
         _conn = sconn;
         }

      var conn = new DBConnection(sconn);

      var dtI = new dtInfoMail (conn); // non fa il join con ANAGR_MAIL_ALERT_DESTI

			_ds = dtI.Load(true);

			if ((_ds.Tables.Contains("INFO")) && (_ds.Tables["INFO"].Rows.Count > 0))
			{
				_dr = _ds.Tables["INFO"].Rows[0];
			}
		}

		/// <summary>
		///  Send Email to Destinations
		/// </summary>
		/// <param name="sOggetto">subject of the Email</param>
		/// <param name="sTesto">text of the Email</param>						
		/// <param name="sErrMessage">error from SMTP</param>
		public bool SendMail(string sMittente, string sServer, int iPorta, bool bAut, string sUser, string sPsw, DataView dvDesti, string sOggetto, string sTesto, bool bSSLEnabeld, ref string sErrMessage)
		{
			// Sends using only the values passed in and never reads _dr or the loaded state. It
			// returns true only after SmtpClient.Send completes without an exception.
			bool bRetVal = false;
			try
			{
				ArrayList addrColl = new ArrayList();
				// Each row of dvDesti needs a Destinatario column. A malformed address drops only
				// that row, and if no row survives the method returns false without contacting the
				// server.
				foreach (DataRowView oDrvD in dvDesti)
				{
					try
					{
						addrColl.Add(new MailAddress(oDrvD["Destinatario"].ToString()));
					}
					catch
					{
						// MailAddress exceptions
						// gestire l'indirizzo mal formato (fuori dalle addrColl)
					}
				}
				if (addrColl.Count > 0)
				{
					try
					{                              
                  MailMessage mailMessage = new MailMessage();

                  mailMessage.From = new MailAddress(sMittente);
						
						for (int i = 0 ; i < addrColl.Count; i++)
						{
							mailMessage.To.Add((MailAddress)addrColl[i]);
						}
								
						mailMessage.Subject = sOggetto;
						mailMessage.Body = sTesto;

						mailMessage.Priority = MailPriority.Normal;

						try 
						{	
							SmtpClient mailClient = new SmtpClient(sServer);
                     
							if (bAut)
							{
								mailClient.UseDefaultCredentials = false;
								mailClient.Credentials = new NetworkCredential(sUser, sPsw);
							}

                     if (bSSLEnabeld)
                     {
                        mailClient.EnableSsl = true;
                        // The 20-second timeout is set only when SSL is on; without SSL the client
                        // keeps its default timeout.
                        mailClient.Timeout = 20000;
                     }

                     // SmtpClient rejects a port of zero or less, so such an iPorta throws here
                     // and the general catch turns it into a "Mail Exception:" message.
                     mailClient.Port = iPorta;
                     mailClient.Send(mailMessage);
							bRetVal = true;
						}
						catch(SmtpException exc)
						{
							// SMTP exceptions
                     sErrMessage = "SmtpException: " + exc.Message;
                     if (exc.InnerException != null)
                     {
                        // Adds the inner message followed by the full ToString text of the inner
                        // exception, so sErrMessage can run long.
                        sErrMessage = sErrMessage + exc.InnerException.Message + " InnerException is: " + exc.InnerException.ToString();
                     }
							bRetVal = false;
						}
                  catch (System.Web.HttpException exh)
                  {
                     // SMTP exceptions
                     sErrMessage = "HttpException: " + exh.Message;
                     bRetVal = false;                     
                  }
						catch(Exception exc)
						{
							// SMTP exceptions
							sErrMessage = "Mail Exception: " + exc.Message;
							bRetVal = false;
						}
					}
					catch(Exception exc) 
					{
						sErrMessage = "Mail Exception: " + exc.Message;
						bRetVal = false;
					}
				}
				else
				{
					bRetVal = false;
				}
			}
			catch
			{
				bRetVal = false;
			}
			return bRetVal;
		}
#region METODO DA USARE (2 in tutto: con e senza immagine allegata)


      /// <summary>
      /// Sends an alarm to today's recipients only when mail is on and MDIMainForm.IDNodo equals
      /// the server node stored in the settings; on any other node it returns false without
      /// sending, so a single node sends the mail.
      /// </summary>
      public bool SendMail(string sPathStrum, string sDescriStrum, string sDescriCompact, string sDescriAlarm, bool bAlarm, string sDataEvento, string sNomeAzienda, ref string sErrMessage)
      {      
         // Starts as true and only failures change it, so a completed SMTP send returns true
         // without setting it again.
         bool bRetVal = true;

         if (_bMailAbilitata && ((Guid)_dr["IDNODO_SERVER"] == MDIMainForm.IDNodo))
         {
            try
            {
               // Recipients depend on the weekday and the time of this call, so the same alarm can
               // reach different people at different hours.
               ArrayList arrDesti = DestinatariMailAllarme();
               if (arrDesti.Count > 0)
               {
                  // With OAuthEnable set, only the GMail service can send; the SMTP settings in
                  // _dr are then not used.
                  if ((bool)_dr["OAuthEnable"])
                  {
                     if (_dr["OAuthService"].ToString() == "GMail")
                     {
                        clsGMailOAuth f = new clsGMailOAuth(_conn);             
                        // A null OAuthTimeOut falls back to 60, which is passed as it stands to
                        // clsGMailOAuth.TIMEOUT.
                        f.TIMEOUT = (_dr["OAuthTimeOut"] == System.DBNull.Value ? 60 : System.Convert.ToInt32(_dr["OAuthTimeOut"]));

                        bRetVal = f.SendMail(_dr["Mittente"].ToString(), arrDesti, sPathStrum, sDescriStrum, sDescriCompact, sDescriAlarm, sDataEvento, sNomeAzienda, ref sErrMessage, out _mailError);
                     }
                     else
                     {
                        // Any other OAuth service fails, with sErrMessage set to the localized
                        // text of MNU_SYNOPTIC.
                        sErrMessage = MDIMainForm.resourceMan.getString("MNU_SYNOPTIC", "Sinottico");
                        bRetVal = false;
                     }
                  }
                  else
                  {
                     try
                     {
                        MailMessage mailMessage = new MailMessage();

                        mailMessage.From = new MailAddress(_dr["Mittente"].ToString());
						
                        for (int i = 0 ; i < arrDesti.Count; i++)
                        {
                           mailMessage.To.Add((MailAddress)arrDesti[i]);
                        }
								
                        // Example: instrument "Pump 3" with compact text "High level" gives the
                        // subject "Pump 3 - High level".
                        mailMessage.Subject = sDescriStrum + " - " + sDescriCompact;
                        // Example: company "ACME", instrument "Pump 3", path "Plant/A" and alarm
                        // "Level over 90" give the lines "ACME", "Pump 3 (Plant/A) " and "Level
                        // over 90", separated by CRLF. With an empty path the brackets are left
                        // out.
                        mailMessage.Body = sNomeAzienda + "\r\n" + sDescriStrum + ((sPathStrum != string.Empty) ? " (" + sPathStrum + ") " : "") + "\r\n" + sDescriAlarm;

                        mailMessage.Priority = MailPriority.Normal;

                        try 
                        {	
                           // The server, credentials, SSL flag and port all come from _dr. Each
                           // optional column is tested for DBNull before it is used, so a null
                           // Porta keeps the client's default port.
                           SmtpClient mailClient = new SmtpClient(_dr["ServerName"].ToString());

                           // Credentials are set only when Aut is non-null and true; otherwise the
                           // client keeps its default credential setting.
                           if ((_dr["Aut"] != System.DBNull.Value) && (bool)_dr["Aut"])
                           {
                              string strUsr = _dr["Usr"].ToString();
                              string strPsw = _dr["Pwd"].ToString();
                              mailClient.UseDefaultCredentials = false;
                              mailClient.Credentials = new NetworkCredential(strUsr, strPsw);
                           }

                           if ((_dr["SSLEnable"] != System.DBNull.Value) && (bool)_dr["SSLEnable"])
                           {
                              mailClient.EnableSsl = true;
                           }

                           if (_dr["Porta"] != System.DBNull.Value)
                           {
                              mailClient.Port = System.Convert.ToInt32(_dr["Porta"]);
                           }
                           // sDataEvento reaches only the OAuth path; the SMTP message carries no
                           // event time.
                           mailClient.Send(mailMessage);
                        }
                        catch (SmtpException exc)
                        {
                           // SMTP exceptions
                           sErrMessage = "SmtpException: " + exc.Message;
                           bRetVal = false;
                        }
                        catch (System.Web.HttpException exh)
                        {
                           // SMTP exceptions
                           sErrMessage = "HttpException: " + exh.Message;
                           bRetVal = false;
                        }
                        catch (Exception exc)
                        {
                           // SMTP exceptions
                           sErrMessage = "Mail Exception: " + exc.Message;
                           bRetVal = false;
                        }
                     }
                     catch (Exception exc) 
                     {
                        sErrMessage = "Mail Exception: " + exc.Message;
                        bRetVal = false;
                     }
                  }
               }
               else
               {
                  bRetVal = false;
               }

            }
            catch
            {
               bRetVal = false;
            }
         }
         else
         {
            bRetVal = false;
         }
         return bRetVal;
      }

      /// <summary>
      /// Follows the same path as the overload with bAlarm and builds the same subject and body, so
      /// the two overloads send identical mail for the same arguments.
      /// </summary>
      public bool SendMail(string sPathStrum, string sDescriStrum, string sDescriCompact, string sDescriAlarm,
         string sDataEvento, string sNomeAzienda, ref string sErrMessage)
      {      
         bool bRetVal = true;

      // The same enabled-and-server-node check applies, so this overload also sends nothing on any
      // node but the configured server.
      if (_bMailAbilitata && ((Guid)_dr["IDNODO_SERVER"] == MDIMainForm.IDNodo))
         {
            try
            {
               ArrayList arrDesti = DestinatariMailAllarme();
               if (arrDesti.Count > 0)
               {
                  if ((bool)_dr["OAuthEnable"])
                  {
                     if (_dr["OAuthService"].ToString() == "GMail")
                     {
                        clsGMailOAuth f = new clsGMailOAuth(_conn);             
                        f.TIMEOUT = (_dr["OAuthTimeOut"] == System.DBNull.Value ? 60 : System.Convert.ToInt32(_dr["OAuthTimeOut"]));

                        // clsGMailOAuth gets the raw parts rather than a built message, so it
                        // composes the OAuth subject and body itself.
                        bRetVal = f.SendMail(_dr["Mittente"].ToString(), arrDesti, sPathStrum, sDescriStrum, sDescriCompact, sDescriAlarm, sDataEvento, sNomeAzienda, ref sErrMessage, out _mailError);
                     }
                     else
                     {
                        sErrMessage = MDIMainForm.resourceMan.getString("MNU_SYNOPTIC", "Sinottico");
                        bRetVal = false;
                     }
                  }
                  else
                  {
                     try
                     {
                        MailMessage mailMessage = new MailMessage();

                        mailMessage.From = new MailAddress(_dr["Mittente"].ToString());
						
                        for (int i = 0 ; i < arrDesti.Count; i++)
                        {
                           mailMessage.To.Add((MailAddress)arrDesti[i]);
                        }
								
                        mailMessage.Subject = sDescriStrum + " - " + sDescriCompact;
                        // Same body layout as the other alarm overload: company, then instrument
                        // with an optional bracketed path, then alarm text, separated by CRLF.
                        mailMessage.Body = sNomeAzienda + "\r\n" + sDescriStrum + ((sPathStrum != string.Empty) ? " (" + sPathStrum + ") " : "") + "\r\n" + sDescriAlarm;
                        mailMessage.Priority = MailPriority.Normal;

                        try 
                        {	
                           SmtpClient mailClient = new SmtpClient(_dr["ServerName"].ToString());

                           if ((_dr["Aut"] != System.DBNull.Value) && (bool)_dr["Aut"])
                           {
                              string strUsr = _dr["Usr"].ToString();
                              string strPsw = _dr["Pwd"].ToString();
                              mailClient.UseDefaultCredentials = false;
                              mailClient.Credentials = new NetworkCredential(strUsr, strPsw);
                           }

                           if ((_dr["SSLEnable"] != System.DBNull.Value) && (bool)_dr["SSLEnable"])
                           {
                              mailClient.EnableSsl = true;
                           }

                           if (_dr["Porta"] != System.DBNull.Value)
                           {
                              mailClient.Port = System.Convert.ToInt32(_dr["Porta"]);
                           }
                           mailClient.Send(mailMessage);
                        }
                        catch (SmtpException exc)
                        {
                           // SMTP exceptions
                           sErrMessage = "SmtpException: " + exc.Message;
                           bRetVal = false;
                        }
                        catch (System.Web.HttpException exh)
                        {
                           // SMTP exceptions
                           sErrMessage = "HttpException: " + exh.Message;
                           bRetVal = false;
                        }
                        catch (Exception exc)
                        {
                           // SMTP exceptions
                           sErrMessage = "Mail Exception: " + exc.Message;
                           bRetVal = false;
                        }
                     }
                     catch (Exception exc) 
                     {
                        sErrMessage = "Mail Exception: " + exc.Message;
                        bRetVal = false;
                     }
                  }
               }
               else
               {
                  bRetVal = false;
               }

            }
            catch
            {
               bRetVal = false;
            }
         }
         else
         {
            bRetVal = false;
         }
         return bRetVal;
      }

		/// <summary>
		/// Picks the recipients for the present moment from the DESTI rows. A row is taken only
		/// when today's weekday column is null or false; rows whose flag for today is true are left
		/// out. A row with exclusion bands is then dropped if the present time lies inside any of
		/// its bands.
		/// </summary>
		private ArrayList DestinatariMailAllarme()
		{
			ArrayList arrDesti = new ArrayList();
			try
			{
				// Empty filter and sort strings make the view cover every current row of DESTI in
				// table order.
				DataView DTDestDatView = new DataView(_ds.Tables["DESTI"], "", "", DataViewRowState.CurrentRows);
				// The day and the time are read once before the loop, so every row is judged at
				// the same moment.
				DayOfWeek dow = DateTime.Today.DayOfWeek;
				TimeSpan tsora = DateTime.Now.TimeOfDay;
				// presi in neg nel sel precedente dalla tabella ANAGR_MAIL_ALERT (e non dalla join nel sel iniziale)
            foreach (DataRowView oDrvDatiDest in DTDestDatView)
				{
					bool bNonInclusoOggi = false;
					// vedere se va inviato oggi
					try
					{
						// Each DayOfWeek value maps to one Italian weekday column, so DESTI must
						// have all seven columns; a missing column throws and drops that row
						// through the catch below.
						switch (dow)
						{
							case DayOfWeek.Monday:
								bNonInclusoOggi = (oDrvDatiDest["Lunedì"] == System.DBNull.Value || !(bool)oDrvDatiDest["Lunedì"]);
								break;
							case DayOfWeek.Tuesday:
								bNonInclusoOggi = (oDrvDatiDest["Martedì"] == System.DBNull.Value || !(bool)oDrvDatiDest["Martedì"]);
								break;
							case DayOfWeek.Wednesday:
								bNonInclusoOggi = (oDrvDatiDest["Mercoledì"] == System.DBNull.Value || !(bool)oDrvDatiDest["Mercoledì"]);
								break;
							case DayOfWeek.Thursday:
								bNonInclusoOggi = (oDrvDatiDest["Giovedì"] == System.DBNull.Value || !(bool)oDrvDatiDest["Giovedì"]);
								break;
							case DayOfWeek.Friday:
								bNonInclusoOggi = (oDrvDatiDest["Venerdì"] == System.DBNull.Value || !(bool)oDrvDatiDest["Venerdì"]);
								break;
							case DayOfWeek.Saturday:
								bNonInclusoOggi = (oDrvDatiDest["Sabato"] == System.DBNull.Value || !(bool)oDrvDatiDest["Sabato"]);
								break;
							case DayOfWeek.Sunday:
								bNonInclusoOggi = (oDrvDatiDest["Domenica"] == System.DBNull.Value || !(bool)oDrvDatiDest["Domenica"]);
								break;
						}
						if (bNonInclusoOggi)
						{
							// vedere orario esclusione x ogni gg
							bool bVaInviato = true;
							// Bands are used only when FasceOrarieEsclusione is non-null and true;
							// without it the recipient is added at any hour.
							if (oDrvDatiDest["FasceOrarieEsclusione"] != System.DBNull.Value && (bool)oDrvDatiDest["FasceOrarieEsclusione"])
							{
								DataView DTFasceEsclusDView;

                        // A null or true FasceGiornaliere applies every band of the recipient on
                        // every day; false keeps only bands whose GiornoSettimana matches today.
                        if (oDrvDatiDest["FasceGiornaliere"] == System.DBNull.Value || (bool)oDrvDatiDest["FasceGiornaliere"])
                        {
                           DTFasceEsclusDView = new DataView(_ds.Tables["FASCE"], "IDDesti = '" + oDrvDatiDest["IDDesti"].ToString() + "'", "OraInizioEsclusione", DataViewRowState.CurrentRows);
                        }
                        else
                        {
                           // GiornoSettimana is compared with the DayOfWeek number, Sunday 0
                           // through Saturday 6; a Wednesday call filters on '3'.
                           DTFasceEsclusDView = new DataView(_ds.Tables["FASCE"], "IDDesti = '" + oDrvDatiDest["IDDesti"].ToString() + "' AND GiornoSettimana = '" + (int)dow + "'", "OraInizioEsclusione", DataViewRowState.CurrentRows);
                        }
								
								
								foreach (DataRowView dvFascia in DTFasceEsclusDView)
								{
									// Only the time of day is compared, and both ends count. A
									// band from 12:00 to 14:00 excludes 13:30 and 14:00:00 but not
									// 14:00:01. A null start becomes 23:59:59 and a null end
									// 00:00:01, so a band missing either end matches no time. A
									// band from 22:00 to 06:00 also matches nothing, because its
									// start is later than its end.
									DateTime dtInizioEsclus = (dvFascia["OraInizioEsclusione"] == System.DBNull.Value ? new DateTime(2009, 1, 1, 23, 59, 59) : DateTime.Parse(dvFascia["OraInizioEsclusione"].ToString()));
									DateTime dtFineEsclus = (dvFascia["OraFineEsclusione"] == System.DBNull.Value ? new DateTime(2009, 1, 1, 0, 0, 1) : DateTime.Parse(dvFascia["OraFineEsclusione"].ToString()));

									if (tsora >= dtInizioEsclus.TimeOfDay && tsora <= dtFineEsclus.TimeOfDay)
									{
										bVaInviato = false;
										break;
									}
								}										
							}
							if (bVaInviato)
							{
								// A malformed Destinatario throws here and drops only this
								// recipient; the list keeps the earlier ones.
								arrDesti.Add(new MailAddress(oDrvDatiDest["Destinatario"].ToString()));
							}
						}
					}
					catch
					{
						// MailAddress exceptions
						// gestire l'indirizzo mal formato (fuori dalle addrColl)
					}
				}
			}
			catch
			{
			}
			// If a step outside the loop throws, the list collected so far is returned, which may
			// be empty.
			return arrDesti;
		}
      #endregion 
              
      #region onlyTEstoAllegato
      /// <param name="sPathAttachment">complete full filepath of the attachment</param>
		public bool SendMail(ArrayList arrDesti, string sSubject, string sText, string sDataEvento, string sPathAttachment, ref string sErrMessage)
		{
			bool bRetVal = true;
         if (_bMailAbilitata && ((Guid)_dr["IDNODO_SERVER"] == MDIMainForm.IDNodo))
         {
            try
            {
                
               if (arrDesti.Count > 0)
               {
                  if ((bool)_dr["OAuthEnable"])
                  {
                     if (_dr["OAuthService"].ToString() == "GMail")
                     {
                        clsGMailOAuth f = new clsGMailOAuth(_conn);             
                        f.TIMEOUT = (_dr["OAuthTimeOut"] == System.DBNull.Value ? 60 : System.Convert.ToInt32(_dr["OAuthTimeOut"]));

                        // The OAuth path gets the attachment path and sDataEvento; the SMTP path
                        // below uses the path but never sDataEvento.
                        bRetVal = f.SendMail(_dr["Mittente"].ToString(), arrDesti, sSubject, sText, sDataEvento, sPathAttachment, ref sErrMessage, out _mailError);
                     }
                     else
                     {
                        sErrMessage = MDIMainForm.resourceMan.getString("MNU_SYNOPTIC", "Sinottico");
                        bRetVal = false;
                     }
                  }
                  else
                  {
                     try
                     {
                        MailMessage mailMessage = new MailMessage();

                        mailMessage.From = new MailAddress(_dr["Mittente"].ToString());
						
                        for (int i = 0 ; i < arrDesti.Count; i++)
                        {
                           mailMessage.To.Add((MailAddress)arrDesti[i]);
                        }
								
                        mailMessage.Subject = sSubject;
                        mailMessage.Body = sText;
                        // Attachment opens the file at once, so a missing file throws here and the
                        // outer catch returns false with the cause in sErrMessage.
                        mailMessage.Attachments.Add(new Attachment(sPathAttachment));
                        mailMessage.Priority = MailPriority.Normal;

                        try 
                        {	
                           SmtpClient mailClient = new SmtpClient(_dr["ServerName"].ToString());

                           if ((_dr["Aut"] != System.DBNull.Value) && (bool)_dr["Aut"])
                           {
                              string strUsr = _dr["Usr"].ToString();
                              string strPsw = _dr["Pwd"].ToString();
                              mailClient.UseDefaultCredentials = false;
                              mailClient.Credentials = new NetworkCredential(strUsr, strPsw);
                           }

                           if ((_dr["SSLEnable"] != System.DBNull.Value) && (bool)_dr["SSLEnable"])
                           {
                              mailClient.EnableSsl = true;
                           }

                           if (_dr["Porta"] != System.DBNull.Value)
                           {
                              mailClient.Port = System.Convert.ToInt32(_dr["Porta"]);
                           }
                           mailClient.Send(mailMessage);
                        }
                        catch (SmtpException exc)
                        {
                           // SMTP exceptions
                           sErrMessage = "SmtpException: " + exc.Message;
                           bRetVal = false;
                        }
                        catch (System.Web.HttpException exh)
                        {
                           // SMTP exceptions
                           sErrMessage = "HttpException: " + exh.Message;
                           bRetVal = false;
                        }
                        catch (Exception exc)
                        {
                           // SMTP exceptions
                           sErrMessage = "Mail Exception: " + exc.Message;
                           bRetVal = false;
                        }
                        finally
                        {
                           mailMessage.Dispose();
                        }
                     }
                     catch (Exception exc) 
                     {
                        sErrMessage = "Mail Exception: " + exc.Message;
                        bRetVal = false;
                     }
                  }
               }
               else
               {
                  bRetVal = false;
               }
            }
            catch
            {
               bRetVal = false;
            }
         }
         else
         {
            bRetVal = false;
         }
			
			return bRetVal;
		}

      /// <summary>
      /// Sends a warning without checking _bMailAbilitata or the server node, so it works after
      /// AccediInfoMailForAlive as well. With no settings loaded _dr is null, and the catch at the
      /// end returns false.
      /// </summary>
      public bool SendWarningMail(ArrayList arrDesti, string sSubject, string sText, string sNomeAzienda, ref string sErrMessage)
      {
         bool bRetVal = true;
         try
         {
            // An empty sender stops here with false and writes nothing into sErrMessage.
            if (_dr["Mittente"] != System.DBNull.Value && string.IsNullOrEmpty(_dr["Mittente"].ToString()))
            {
               bRetVal = false;
            }
            else if (arrDesti.Count > 0)
            {
               if ((bool)_dr["OAuthEnable"])
               {
                  if (_dr["OAuthService"].ToString() == "GMail")
                  {
                     clsGMailOAuth f = new clsGMailOAuth(_conn);             
                     f.TIMEOUT = (_dr["OAuthTimeOut"] == System.DBNull.Value ? 60 : System.Convert.ToInt32(_dr["OAuthTimeOut"]));

                     // The company name goes to clsGMailOAuth as its own argument, while the SMTP
                     // path puts it into the body.
                     bRetVal = f.SendMail(_dr["Mittente"].ToString(), arrDesti, sSubject, sText, sNomeAzienda, ref sErrMessage, out _mailError);
                  }
                  else
                  {
                     sErrMessage = MDIMainForm.resourceMan.getString("MNU_SYNOPTIC", "Sinottico");
                     bRetVal = false;
                  }
               }
               else
               {
                  try
                  {
                     MailMessage mailMessage = new MailMessage();

                     mailMessage.From = new MailAddress(_dr["Mittente"].ToString());
						
                     for (int i = 0 ; i < arrDesti.Count; i++)
                     {
                        mailMessage.To.Add((MailAddress)arrDesti[i]);
                     }
								
                     mailMessage.Subject = sSubject;
                     // Example: company "ACME" and text "Disk almost full" give the body "ACME",
                     // CRLF, "Disk almost full".
                     mailMessage.Body = sNomeAzienda + "\r\n" + sText;

                     mailMessage.Priority = MailPriority.Normal;

                     try 
                     {	
                        SmtpClient mailClient = new SmtpClient(_dr["ServerName"].ToString());

                        if ((_dr["Aut"] != System.DBNull.Value) && (bool)_dr["Aut"])
                        {
                           string strUsr = _dr["Usr"].ToString();
                           string strPsw = _dr["Pwd"].ToString();
                           mailClient.UseDefaultCredentials = false;
                           mailClient.Credentials = new NetworkCredential(strUsr, strPsw);
                        }

                        if ((_dr["SSLEnable"] != System.DBNull.Value) && (bool)_dr["SSLEnable"])
                        {
                           mailClient.EnableSsl = true;
                        }

                        if (_dr["Porta"] != System.DBNull.Value)
                        {
                           mailClient.Port = System.Convert.ToInt32(_dr["Porta"]);
                        }

                        mailClient.Send(mailMessage);
                     }
                     catch (SmtpException exc)
                     {
                        // SMTP exceptions
                        sErrMessage = "SmtpException: " + exc.Message;
                        bRetVal = false;
                     }
                     catch (System.Web.HttpException exh)
                     {
                        // SMTP exceptions
                        sErrMessage = "HttpException: " + exh.Message;
                        bRetVal = false;
                     }
                     catch (Exception exc)
                     {
                        // SMTP exceptions
                        sErrMessage = "Mail Exception: " + exc.Message;
                        bRetVal = false;
                     }
                  }
                  catch (Exception exc) 
                  {
                     sErrMessage = "Mail Exception: " + exc.Message;
                     bRetVal = false;
                  }
               }
            }
            else
            {
               bRetVal = false;
            }
         }
         catch
         {
            bRetVal = false;
         }
         
         return bRetVal;
      }
      #endregion
      #endregion
   }      
}
