using System;
using System.Data;
using System.Collections;
using System.Net.Mail;
using System.Web; 

using wt_Bridge;
using wt_Bridge.RiferimentiCS;
using AlnoTia.Resource;
using DBLibrary.Connessione;
using DBLibrary.Dati;

namespace AlnoTia.Mail
{
	/// <summary>
	/// Gestisce l'invio delle mail in caso di allarme.
	/// </summary>
	public class clsMail
	{
		bool _bMailAbilitata=false;
		DataRow _dr;
		DataSet _ds;

		public clsMail()
		{
		}

		#region InformazioniMail
		public void AccediInfoMail(string sconn)
		{
			DBConnection conn = new DBConnection(sconn);
			dtInfoMail dtInfo = new dtInfoMail(conn);
			_ds = dtInfo.Load();
			
			// Alarm mail is enabled only when an INFO row exists and its IDNODO_SERVER is not
			// Guid.Empty. Otherwise _bMailAbilitata stays false and _dr stays unset.
			if(_ds.Tables.Contains("INFO") && _ds.Tables["INFO"].Rows.Count > 0 && (Guid)_ds.Tables["INFO"].Rows[0]["IDNODO_SERVER"]!=Guid.Empty)
			{
				_bMailAbilitata = true;
				_dr=_ds.Tables["INFO"].Rows[0];
			}
		}

		public void AccediInfoMail(DBConnection conn)
		{
			dtInfoMail dtInfo = new dtInfoMail(conn);
			_ds = dtInfo.Load();
			
			if(_ds.Tables.Contains("INFO") && _ds.Tables["INFO"].Rows.Count > 0 && (Guid)_ds.Tables["INFO"].Rows[0]["IDNODO_SERVER"]!=Guid.Empty)
			{
				_bMailAbilitata = true;
				_dr=_ds.Tables["INFO"].Rows[0];
			}
		}

		/// <summary>
		/// This loads the INFO row without setting _bMailAbilitata. After it, SendWarningMail can
		/// send, but the alarm SendMail overloads still return false.
		/// </summary>
		public void AccediInfoMailForAlive(string sconn)
		{
			DBConnection conn = new DBConnection(sconn);
			dtInfoMail dtInfo = new dtInfoMail(conn);
			_ds = dtInfo.Load();
			if(_ds.Tables.Contains("INFO") && _ds.Tables["INFO"].Rows.Count > 0)
			{
				_dr=_ds.Tables["INFO"].Rows[0];
			}
		}
		#endregion

		#region InvioMail
		/// <summary>
		/// Invia un messaggio di posta elettronica.
		/// </summary>
		/// <param name="sMittente">Indirizzo e-mail del mittente</param>
		/// <param name="sServer">Non indicare l'indirizzo del server o, con "http://" o "ftp://"</param>
		/// <param name="bAut">Indica se il server richiede autenticazione</param>
		/// <param name="sUser">Indirizzo mittente sul server</param>
		/// <param name="sPsw">Password di accesso al server</param>
		/// <param name="dvDesti">Una lista di indirizzi destinatari validi</param>
		/// <param name="sOggetto">Oggetto del messaggio</param>
		/// <param name="sTesto">Testo del messaggio</param>
		/// <param name="sErrMessage">Exception.Message nel caso in cui fallisca l'invio</param>
		/// <returns>Messaggio inviato o meno</returns>
		public bool SendMail(string sMittente,string sServer, int iPorta, bool bAut, string sUser, string sPsw, DataView dvDesti, string sOggetto, string sTesto, bool bSSLEnabeld, ref string sErrMessage)
		{
			bool b=false;
			try
 			{
				//Preparo liste indirizzi destinatari

				ArrayList al_desti = new ArrayList();
				// Addresses that MailAddress rejects are dropped silently. If none remain, the
				// method returns false without setting sErrMessage.
				foreach(DataRowView drvDesti in dvDesti)
				{
					//Tento di inserire il destinatario, se fallisce vuol dire che il destinatario è scritto male
					try
					{
						al_desti.Add(new MailAddress(drvDesti["Destinatario"].ToString()));
					}
					catch{}
				}

				if(al_desti.Count>0)
				{
					try
					{
						//
						// Creazione del messaggio
						// 
						MailMessage mailMsg = new MailMessage();
						mailMsg.From = new MailAddress(sMittente);
						for (int i = 0; i < (al_desti.Count);i++)
							mailMsg.To.Add((MailAddress)al_desti[i]);
						mailMsg.Subject = sOggetto ;
						mailMsg.Body = sTesto;
						mailMsg.Priority = MailPriority.Normal ;

						try
						{
							//
							// Creazione dell SMTPclient
							//
							SmtpClient smtpC = new SmtpClient(sServer);

							//
							// Autentico se necessario
							//
							if(bAut) 
							{
								smtpC.UseDefaultCredentials = false;
								smtpC.Credentials = new System.Net.NetworkCredential(sUser, sPsw);
							}

							//
							// Abilito il flag SSL
							//
							if(bSSLEnabeld)
							{
								// The 20-second timeout is applied only when SSL is on; plain
								// connections keep the SmtpClient default.
								smtpC.EnableSsl = true;
								//TimeOut di 20 secondi: su gmail con il valore di default crasha
								smtpC.Timeout = 20000;
							}

							//
							// Creo la connessione
							//
							smtpC.Port = iPorta;
							smtpC.Send(mailMsg);
							b=true;
						}
						catch(SmtpException se)
						{
							sErrMessage = "SmtpException: " + se.Message;
							if (se.InnerException != null)
								sErrMessage += se.InnerException.Message + " InnerException is: " + se.InnerException;
							b= false;
						}
						catch(HttpException e)
						{
							sErrMessage = "HttpException: " + e.Message;
							b=false;
						}
						catch(Exception e1)
						{
							sErrMessage = "Mail Exception: " + e1.Message;
							b=false;
						}
					}
					catch(Exception)
					{
						b=false;
					}
				}
				else
				{
					b=false;
				}
 			}
			catch
			{
				b=false;
			}

			return b;
		}

		#region Invia una mail allo scatenarsi/Rientro di un singolo allarme
		
		/// <summary>
		/// Invia un messaggio di posta elettronica per lo scatenarsi/rientro di un allarme.
		/// </summary>
		/// <param name="sPathStrum">Percorso dello strumento (non viene mostrato se è vuoto)</param>
		/// <param name="sDescriStrum"> Descrizione dello strumento</param>
		/// <param name="sDescriCompact">Descrizione del modello (es: TMA40)</param>
		/// <param name="sDescriAlarm">Descrizione dell'allarmeche si è scatenato o rientrato</param>
		/// <param name="bAlarm">Indica se è in corso un allarme o un rientro</param>
		/// <param name="sDataEvento">Data/Ora in cui è avvenuto l'evento</param>
		/// <param name="sNomeAzienda">Testo iniziale del messaggio</param>
		/// <returns></returns>
		public bool SendMail(string sPathStrum,string sDescriStrum, string sDescriCompact,string sDescriAlarm,bool bAlarm ,string sDataEvento,string sNomeAzienda, ref string sErrMessage)
		{
			// The method starts as true and turns false on any failure or skipped send.
			// sErrMessage is written only when the SMTP send itself throws.
			bool b=true;
			// Only the node whose id matches IDNODO_SERVER sends alarm mail, so the same notice is
			// not sent by every node.
			if(_bMailAbilitata && (Guid)_dr["IDNODO_SERVER"]==MDIMainForm.IDNodo)
			{
				try
				{
					//Preparo liste indirizzi destinatari

					ArrayList al_desti = new ArrayList();

					// Alarms go to recipients with AbilitoAllarmi = 1, and alarm returns go to
					// those with RientroAllarmi = 1.
					DataView dvDesti = new DataView(_ds.Tables["DESTI"],(bAlarm?"AbilitoAllarmi":"RientroAllarmi") + " = 1","",DataViewRowState.CurrentRows);

					DayOfWeek day= DateTime.Today.DayOfWeek;
					foreach(DataRowView drvDesti in dvDesti)
					{
						bool bEscludi=false;

						try
						{
							switch(day)
							{					
								case(DayOfWeek.Monday):
									// bEscludi is true when today's day column is null or false.
									// In that case the recipient is added with no time-of-day
									// check. The hour window applies only on days that are ticked.
									bEscludi = drvDesti["Lunedì"]==DBNull.Value || !(bool)drvDesti["Lunedì"];
									break;
								case(DayOfWeek.Tuesday):
									bEscludi = drvDesti["Martedì"]==DBNull.Value || !(bool)drvDesti["Martedì"];
									break;
								case(DayOfWeek.Wednesday):
									bEscludi = drvDesti["Mercoledì"]==DBNull.Value || !(bool)drvDesti["Mercoledì"];
									break;
								case(DayOfWeek.Thursday):
									bEscludi = drvDesti["Giovedì"]==DBNull.Value || !(bool)drvDesti["Giovedì"];
									break;
								case(DayOfWeek.Friday):
									bEscludi = drvDesti["Venerdì"]==DBNull.Value || !(bool)drvDesti["Venerdì"];
									break;							
								case(DayOfWeek.Saturday):
									bEscludi = drvDesti["Sabato"]==DBNull.Value || !(bool)drvDesti["Sabato"];
									break;	
								case(DayOfWeek.Sunday):
									bEscludi = drvDesti["Domenica"]==DBNull.Value || !(bool)drvDesti["Domenica"];
									break;	
							}
							if(bEscludi)
							{
								//Il giorno non è selezionato: la mail viene aggiunta senza controllo orario
								al_desti.Add(new MailAddress(drvDesti["Destinatario"].ToString()));
							}
							else
							{
								//Controllo orario di esclusione
								DateTime dtIniEsclu = drvDesti["OraInizioEsclusione"]==DBNull.Value ? new DateTime(2009,1,1,23,59,59,DateTimeKind.Unspecified):DateTime.Parse(drvDesti["OraInizioEsclusione"].ToString());
								// The null defaults give a start of 23:59:59 and an end of
								// 00:00:01. With these, the condition below sends at every moment
								// except the last second of the day. Only the time part of these
								// dates is compared.
								DateTime dtFinEsclu = drvDesti["OraFineEsclusione"]==DBNull.Value ? new DateTime(2009,1,1,0,0,1,DateTimeKind.Unspecified):DateTime.Parse(drvDesti["OraFineEsclusione"].ToString());

								// The recipient is held back only when now lies between start and
								// end on the same day. For example, with a start of 22:00 and an
								// end of 06:00, every time of day passes this test, so a window
								// that crosses midnight never holds the recipient back.
								if(DateTime.Now.TimeOfDay < dtIniEsclu.TimeOfDay || DateTime.Now.TimeOfDay > dtFinEsclu.TimeOfDay)
								{
									//Se l'ora di inizio esclusione è successiva all'ora attuale,
									//oppure se l'ora attuale è successiva all'ora di fine esclusione, 
									//allora l'allarme viene comunque inviato
									al_desti.Add(new MailAddress(drvDesti["Destinatario"].ToString()));
								}
							}
						}
						catch
						{}
					}

					if(al_desti.Count>0)
					{
						try
						{
							//
							// Creazione del messaggio
							// 
							MailMessage mailMsg = new MailMessage();
							mailMsg.From = new MailAddress(_dr["Mittente"].ToString());
							for (int i = 0; i < (al_desti.Count);i++)
								mailMsg.To.Add((MailAddress)al_desti[i]);
							mailMsg.Subject = sDescriStrum + " - " + sDescriCompact;
							// The body is the intro text, then the instrument description with its
							// path in brackets when the path is not empty, then the alarm text.
							// For example: "Acme\r\nPump 3 (Site/A) \r\nHigh level". sDataEvento
							// is not used in the message.
							mailMsg.Body = sNomeAzienda + "\r\n" + sDescriStrum + (sPathStrum!=string.Empty?" (" + sPathStrum + ") ":"" ) + "\r\n"+ sDescriAlarm;
							mailMsg.Priority = MailPriority.Normal ;

							//
							// Creazione dell'SMTPclient
							//
							try
							{
								SmtpClient smtpC = new SmtpClient(_dr["ServerName"].ToString());
								if(_dr["Aut"] != DBNull.Value && (bool)_dr["Aut"])
								{
									string sUser = _dr["Usr"].ToString();
									string sPsw = _dr["Pwd"].ToString();
									smtpC.UseDefaultCredentials = false;
									smtpC.Credentials = new System.Net.NetworkCredential(sUser, sPsw);
								}
								if(_dr["SSLEnable"] != DBNull.Value && (bool)_dr["SSLEnable"])
								{
									smtpC.EnableSsl = true;
								}
								// The port is set only when one is stored; otherwise SmtpClient
								// keeps its default port. No timeout is set here, unlike the
								// overload that takes explicit server settings.
								if(_dr["Porta"] != DBNull.Value)
								{
									smtpC.Port = Convert.ToInt32(_dr["Porta"]);
								}
								smtpC.Send(mailMsg);
							}
							catch(SmtpException se)
							{
								sErrMessage = "SmtpException: " + se.Message;
								b=false;
							}
							catch(HttpException e)
							{
								sErrMessage = "HttpException: " + e.Message;
								b=false;
							}
							catch(Exception e1)
							{
								sErrMessage = "Mail Exception: " + e1.Message;
								b=false;
							}
						}
						catch(Exception)
						{
							b=false;
						}
					}
					else
					{
						// The method returns false when no recipient passes the day and hour
						// filters, with sErrMessage left unchanged.
						b=false;
					}
				}
				catch{b=false;}
			}
			else
			{
				b=false;
			}
			return b;
		}
		/// <summary>
		/// Invia un messaggio di posta elettronica per lo scatenarsi di un allarme.
		/// </summary>
		/// <param name="sPathStrum">Percorso dello strumento (non viene mostrato se è vuoto)</param>
		/// <param name="sDescriStrum"> Descrizione dello strumento</param>
		/// <param name="sDescriCompact">Descrizione del modello (es: TMA40)</param>
		/// <param name="sDescriAlarm">Descrizione dell'allarmeche si è scatenato</param>
		/// <param name="sDataEvento">Data/Ora in cui è avvenuto l'evento</param>
		/// <param name="sNomeAzienda">Testo iniziale del messaggio</param>
		/// <returns></returns>
		public bool SendMail(string sPathStrum,string sDescriStrum, string sDescriCompact,string sDescriAlarm,string sDataEvento,string sNomeAzienda, ref string sErrMessage)
		{
			bool b=true;
			if(_bMailAbilitata && (Guid)_dr["IDNODO_SERVER"]==MDIMainForm.IDNodo)
			{
				try
				{
					//Preparo liste indirizzi destinatari

					ArrayList al_desti = new ArrayList();

					// This overload ignores the AbilitoAllarmi and RientroAllarmi flags and
					// applies only the day and hour filters to every recipient.
					DataView dvDesti = new DataView(_ds.Tables["DESTI"],"","",DataViewRowState.CurrentRows);

					DayOfWeek day= DateTime.Today.DayOfWeek;
					foreach(DataRowView drvDesti in dvDesti)
					{
						bool bEscludi=false;

						try
						{
							switch(day)
							{					
								case(DayOfWeek.Monday):
									bEscludi = drvDesti["Lunedì"]==DBNull.Value || !(bool)drvDesti["Lunedì"];
									break;
								case(DayOfWeek.Tuesday):
									bEscludi = drvDesti["Martedì"]==DBNull.Value || !(bool)drvDesti["Martedì"];
									break;
								case(DayOfWeek.Wednesday):
									bEscludi = drvDesti["Mercoledì"]==DBNull.Value || !(bool)drvDesti["Mercoledì"];
									break;
								case(DayOfWeek.Thursday):
									bEscludi = drvDesti["Giovedì"]==DBNull.Value || !(bool)drvDesti["Giovedì"];
									break;
								case(DayOfWeek.Friday):
									bEscludi = drvDesti["Venerdì"]==DBNull.Value || !(bool)drvDesti["Venerdì"];
									break;							
								case(DayOfWeek.Saturday):
									bEscludi = drvDesti["Sabato"]==DBNull.Value || !(bool)drvDesti["Sabato"];
									break;	
								case(DayOfWeek.Sunday):
									bEscludi = drvDesti["Domenica"]==DBNull.Value || !(bool)drvDesti["Domenica"];
									break;	
							}
							if(bEscludi)
							{
								//Il giorno non è selezionato: la mail viene aggiunta senza controllo orario
								al_desti.Add(new MailAddress(drvDesti["Destinatario"].ToString()));
							}
							else
							{
								//Controllo orario di esclusione
								DateTime dtIniEsclu = drvDesti["OraInizioEsclusione"]==DBNull.Value ? new DateTime(2009,1,1,23,59,59,DateTimeKind.Unspecified):DateTime.Parse(drvDesti["OraInizioEsclusione"].ToString());
								DateTime dtFinEsclu = drvDesti["OraFineEsclusione"]==DBNull.Value ? new DateTime(2009,1,1,0,0,1,DateTimeKind.Unspecified):DateTime.Parse(drvDesti["OraFineEsclusione"].ToString());

								if(DateTime.Now.TimeOfDay < dtIniEsclu.TimeOfDay || DateTime.Now.TimeOfDay > dtFinEsclu.TimeOfDay)
								{
									//Se l'ora di inizio esclusione è successiva all'ora attuale,
									//oppure se l'ora attuale è successiva all'ora di fine esclusione, 
									//allora l'allarme viene comunque inviato
									al_desti.Add(new MailAddress(drvDesti["Destinatario"].ToString()));
								}
							}
						}
						catch
						{}
					}

					if(al_desti.Count>0)
					{
						try
						{
							//
							// Creazione del messaggio
							// 
							MailMessage mailMsg = new MailMessage();
							mailMsg.From = new MailAddress(_dr["Mittente"].ToString());
							for (int i = 0; i < (al_desti.Count);i++)
								mailMsg.To.Add((MailAddress)al_desti[i]);
							mailMsg.Subject = sDescriStrum + " - " + sDescriCompact;
							mailMsg.Body = sNomeAzienda + "\r\n" + sDescriStrum + (sPathStrum!=string.Empty?" (" + sPathStrum + ") ":"" ) + "\r\n"+ sDescriAlarm;
							mailMsg.Priority = MailPriority.Normal ;

							//
							// Creazione dell'SMTPclient
							//
							try
							{
								SmtpClient smtpC = new SmtpClient(_dr["ServerName"].ToString());
								if(_dr["Aut"] != DBNull.Value && (bool)_dr["Aut"])
								{
									string sUser = _dr["Usr"].ToString();
									string sPsw = _dr["Pwd"].ToString();
									smtpC.UseDefaultCredentials = false;
									smtpC.Credentials = new System.Net.NetworkCredential(sUser, sPsw);
								}
								if(_dr["SSLEnable"] != DBNull.Value && (bool)_dr["SSLEnable"])
								{
									smtpC.EnableSsl = true;
								}
								if(_dr["Porta"] != DBNull.Value)
								{
									smtpC.Port = Convert.ToInt32(_dr["Porta"]);
								}
								smtpC.Send(mailMsg);
							}
							catch(SmtpException se)
							{
								sErrMessage = "SmtpException: " + se.Message;
								b=false;
							}
							catch(HttpException e)
							{
								sErrMessage = "HttpException: " + e.Message;
								b=false;
							}
							catch(Exception e1)
							{
								sErrMessage = "Mail Exception: " + e1.Message;
								b=false;
							}
						}
						catch(Exception)
						{
							b=false;
						}
					}
					else
					{
						b=false;
					}
				}
				catch{b=false;}
			}
			else
			{
				b=false;
			}
			return b;
		}
		#endregion

		#region Invia una mail allo scatenarsi/Rientro di allarmi multipli specifici per ciascun destinatario
		
		/// <summary>
		/// Invia un messaggio di posta elettronica per lo scatenarsi/rientro di una lista di allarmi di un singolo strumento.
		/// </summary>
		/// <param name="sPathStrum">Percorso dello strumento (non viene mostrato se è vuoto)</param>
		/// <param name="sDescriStrum"> Descrizione dello strumento</param>
		/// <param name="sDescriCompact">Descrizione del modello (es: TMA40)</param>
		/// <param name="sDescriAlarm">Descrizione degli allarmi che si sono scatenati o rientrato</param>
		/// <param name="bAlarm">Indica se è in corso un allarme o un rientro</param>
		/// <param name="sDataEvento">Data/Ora in cui è avvenuto l'evento</param>
		/// <param name="sNomeAzienda">Testo iniziale del messaggio</param>
		/// <returns></returns>
		public bool SendMail(ArrayList arrDesti, string sPathStrum,string sDescriStrum, string sDescriCompact,string sDescriAlarm,bool bAlarm ,string sDataEvento,string sNomeAzienda, ref string sErrMessage)
		{
			// arrDesti must already hold MailAddress objects, chosen for each recipient by the
			// caller. A wrong element type is caught, and the method returns false.
			bool b=true;
			if(_bMailAbilitata && (Guid)_dr["IDNODO_SERVER"]==MDIMainForm.IDNodo)
			{
				try
				{
					//
					// Creazione del messaggio
					// 
					if(arrDesti.Count > 0)
					{
						try
						{
							MailMessage mailMsg = new MailMessage();
							mailMsg.From = new MailAddress(_dr["Mittente"].ToString());
							for (int i = 0; i < (arrDesti.Count);i++)
								mailMsg.To.Add((MailAddress)arrDesti[i]);
							mailMsg.Subject = sDescriStrum + " - " + sDescriCompact;
							mailMsg.Body = sNomeAzienda + "\r\n" + sDescriStrum + (sPathStrum!=string.Empty?" (" + sPathStrum + ") ":"" ) + "\r\n"+ sDescriAlarm;
							mailMsg.Priority = MailPriority.Normal ;

							//
							// Creazione dell'SMTPclient
							//
							try
							{
								SmtpClient smtpC = new SmtpClient(_dr["ServerName"].ToString());
								if(_dr["Aut"] != DBNull.Value && (bool)_dr["Aut"])
								{
									string sUser = _dr["Usr"].ToString();
									string sPsw = _dr["Pwd"].ToString();
									smtpC.UseDefaultCredentials = false;
									smtpC.Credentials = new System.Net.NetworkCredential(sUser, sPsw);
								}
								if(_dr["SSLEnable"] != DBNull.Value && (bool)_dr["SSLEnable"])
								{
									smtpC.EnableSsl = true;
								}
								if(_dr["Porta"] != DBNull.Value)
								{
									smtpC.Port = Convert.ToInt32(_dr["Porta"]);
								}
								smtpC.Send(mailMsg);
							}
							catch(SmtpException se)
							{
								sErrMessage = "SmtpException: " + se.Message;
								b=false;
							}
							catch(HttpException e)
							{
								sErrMessage = "HttpException: " + e.Message;
								b=false;
							}
							catch(Exception e1)
							{
								sErrMessage = "Mail Exception: " + e1.Message;
								b=false;
							}
						}
						catch(Exception)
						{
							b=false;
						}
					}
					else
					{
						b=false;
					}
				}
				catch{b=false;}
			}
			else
			{
				b=false;
			}
			return b;
		}
		#endregion

		/// <summary>
		/// Unlike the alarm overloads, this method checks neither _bMailAbilitata nor the server
		/// node id. It only needs _dr to be loaded; with no loaded row, the exception is caught and
		/// the method returns false.
		/// </summary>
		public bool SendWarningMail(ArrayList arrDesti , string sSubject, string sText,string sNomeAzienda, ref string sErrMessage)
		{
			bool b=true;
			try
			{
				//Se il mittente è vuoto non tento neanche di inviare la mail
				if(_dr["Mittente"] != DBNull.Value && string.IsNullOrEmpty(_dr["Mittente"].ToString()))
				{
					b=false;
					return b;
				}

				//Preparo liste indirizzi destinatari
				if(arrDesti.Count > 0)
				{
					try
					{
						//
						// Creazione del messaggio
						// 
						MailMessage mailMsg = new MailMessage();
						mailMsg.From = new MailAddress(_dr["Mittente"].ToString());
						for (int i = 0; i < (arrDesti.Count);i++)
							mailMsg.To.Add((MailAddress)arrDesti[i]);
						mailMsg.Subject = sSubject;
						mailMsg.Body = sNomeAzienda + "\r\n" + sText;
						mailMsg.Priority = MailPriority.Normal ;

						//
						// Creazione dell'SMTPclient
						//
						try
						{
							SmtpClient smtpC = new SmtpClient(_dr["ServerName"].ToString());
							if(_dr["Aut"] != DBNull.Value && (bool)_dr["Aut"])
							{
								string sUser = _dr["Usr"].ToString();
								string sPsw = _dr["Pwd"].ToString();
								smtpC.UseDefaultCredentials = false;
								smtpC.Credentials = new System.Net.NetworkCredential(sUser, sPsw);
							}
							if(_dr["SSLEnable"] != DBNull.Value && (bool)_dr["SSLEnable"])
							{
								smtpC.EnableSsl = true;
							}
							if(_dr["Porta"] != DBNull.Value)
							{
								smtpC.Port = Convert.ToInt32(_dr["Porta"]);
							}
							smtpC.Send(mailMsg);
						}
						catch(SmtpException se)
						{
							sErrMessage = "SmtpException: " + se.Message;
							b=false;
						}
						catch(HttpException e)
						{
							sErrMessage = "HttpException: " + e.Message;
							b=false;
						}
						catch(Exception e1)
						{
							sErrMessage = "Mail Exception: " + e1.Message;
							b=false;
						}
					}
					catch(Exception)
					{
						b=false;
					}
				}
				else
				{
					b=false;
				}
			
			}
			catch
			{
				b=false;
			}
			return b;
		}

		#endregion
	}
}
