/*
 * Sends e-mail through the Gmail API using OAuth2. Each public SendMail overload builds a
 * System.Net.Mail MailMessage from its inputs and passes it to SendGMail. SendGMail converts it to
 * MIME with MimeKit, base64url-encodes it into a Gmail Message, gets a UserCredential from Login
 * and calls users.messages.send for the sMittente address. Login runs Google's web authorization
 * flow under a timeout and keeps tokens in a gmailDataStore built from the constructor's
 * connection string. Errors do not reach the caller: each failure returns false, fills sErrMessage
 * and sets an ErrorCode.
 */
using System; 
using System.Collections; 
using System.Threading; 
using Google;
using Google.Apis;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Gmail.v1;
using Google.Apis.Gmail.v1.Data;
using Google.Apis.Http;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Util.Store;
using MimeKit;
using Microsoft.IdentityModel.Tokens;
using System.Data;
using System.Net.Mail;

namespace AlnoTia.Mail
{
    internal class clsGMailOAuth
    {
        /// <summary>
        /// Seconds allowed for authorization in Login; it is multiplied by 1000 for CancelAfter, so
        /// the default 60 gives 60000 ms.
        /// </summary>
        public int TIMEOUT { get; set; } = 60;
        /// <summary>
        /// Passed to a new gmailDataStore on every login; set only by the constructor.
        /// </summary>
        private string ConnString { get; set; } = string.Empty;
        /// <summary>
        /// Result codes set by the send methods; none (-1) means the send succeeded.
        /// </summary>
        public enum ErrorCode
        {
            none = -1,
            InvalidCredentials = 1,
            FailedAuth = 2,
            GenericError = 99
        }
        /// <summary>
        /// The single scope requested for every login and shared by all instances.
        /// </summary>
        private static string[] _scopes = new string[] { GmailService.Scope.GmailCompose };
        // your client id and client secret 
        private const string googleClientId = "<GOOGLE_CLIENT_ID>";
        private const string googleClientSecret = "<GOOGLE_CLIENT_SECRET>";
        public clsGMailOAuth(string sConn)
        {
            ConnString = sConn;
        }
        private UserCredential Login(string sMittente, string[] scopes)
        {
            // A null result is the failure signal SendGMail checks; any exception below, including
            // a timeout cancellation, leaves it null.
            UserCredential credential = null;
            try
            {
                // Set the client secrets 
                var clientSecret = new ClientSecrets();
                clientSecret.ClientId = googleClientId;
                clientSecret.ClientSecret = googleClientSecret;

                // Set the data store 
                gmailDataStore fds = new gmailDataStore(this.ConnString);

                // Set the cancellation token to timeout
                // when authorizing the client 
                using (CancellationTokenSource cts = new CancellationTokenSource())
                {
                    // Limits how long the authorization may wait, for example while the user
                    // completes the consent step.
                    cts.CancelAfter(this.TIMEOUT * 1000);
                    CancellationToken ct = cts.Token;

                    // Authorize the client 
                    credential = GoogleWebAuthorizationBroker.AuthorizeAsync(
                        clientSecret,
                        scopes,
                        sMittente,
                        ct,
                        fds).Result;
                }
            }
            catch(Exception)
            {
                credential = null;
            }
            return credential;
        }
        // Encode in UTF-8 Base64 
        private string Base64UrlEncode(string input)
        {
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(input));
        }
        // Utility function to send message 
        private bool SendGMail(string sMittente, MailMessage mail, ref string sErrMessage, out ErrorCode errorCode)
        {
            bool bRtn = true;
            // Preset so that a successful send reports none; each failure branch overwrites it.
            errorCode = ErrorCode.none;
            try
            {
                // MimeKit turns the MailMessage (addresses, subject, body, attachments) into a
                // full MIME message whose text becomes the raw payload.
                var mimeMessage = MimeMessage.CreateFromMailMessage(mail);

                var message = new Google.Apis.Gmail.v1.Data.Message();
                // The Gmail raw field takes base64url text; Base64UrlEncoder uses the URL-safe
                // alphabet and drops padding.
                message.Raw = Base64UrlEncoder.Encode(mimeMessage.ToString());
                // Login with OAuth2 
                UserCredential credential = this.Login(sMittente, _scopes);
                if (credential != null)
                {
                    using (GmailService gmailService = new GmailService(new BaseClientService.Initializer()
                    {
                        HttpClientInitializer = credential,
                        ApplicationName = "GMail API",
                    }))
                    {
                        UsersResource.MessagesResource.SendRequest request = gmailService.Users.Messages.Send(message, sMittente);
                        // Sends synchronously; an API rejection surfaces as the GoogleApiException
                        // caught below.
                        Google.Apis.Gmail.v1.Data.Message msg = request.Execute();
                    }
                }
                else
                {
                    // Login returned null, which also covers a timeout and a cancelled consent, so
                    // all of these are reported as InvalidCredentials.
                    bRtn = false;
                    sErrMessage = MDIMainForm.resourceMan.getString("Mail_OAuthServiceERR_InvalidLogin", "Credenziali non valide");
                    errorCode = ErrorCode.InvalidCredentials;
                }
            }
            catch (GoogleApiException e)
            {
                bRtn = false;
                sErrMessage = e.Message;
                errorCode = ErrorCode.GenericError;
            }
            catch (TokenResponseException)
            {
                // A rejected token exchange or refresh is reported as FailedAuth, distinct from
                // generic API errors.
                bRtn = false;
                sErrMessage = MDIMainForm.resourceMan.getString("Mail_OAuthServiceERR_ExpiredLogin", "Credenziali non valide o scadute");
                errorCode = ErrorCode.FailedAuth;
            }
            catch (Exception e)
            {
                bRtn = false;
                sErrMessage = e.Message;
                errorCode = ErrorCode.GenericError;
            }
            return bRtn;
        }
        /// <summary>
        /// Takes recipients from the "Destinatario" column of each row in dvDesti. If sMittente is
        /// not a valid address, the MailAddress constructor throws and the result is GenericError.
        /// </summary>
        public bool SendMail(string sMittente, DataView dvDesti, string sOggetto, string sTesto, ref string sErrMessage, out ErrorCode errorCode)
        {
            bool bRtn = true;
            try
            {
                //creazione del mail message
                MailMessage mail = new MailMessage();
                mail.Subject = sOggetto;
                mail.Body = sTesto;
                mail.From = new MailAddress(sMittente);
                foreach (DataRowView dr in dvDesti)
                {
                    // Each row is added on its own, so a value that fails to parse as a
                    // MailAddress is skipped and the remaining recipients still receive the mail.
                    try
                    {
                        if (dr["Destinatario"] != null)
                        {
                            mail.To.Add(new MailAddress(dr["Destinatario"].ToString()));
                        }
                    }
                    catch { }
                }
                // errorCode comes from SendGMail here; the catches below set it only when building
                // the message throws.
                bRtn = SendGMail(sMittente, mail, ref sErrMessage, out errorCode);
            }
            catch (GoogleApiException e)
            {
                bRtn = false;
                sErrMessage = e.Message;
                errorCode = ErrorCode.GenericError;
            }
            catch (Exception e)
            {
                bRtn = false;
                sErrMessage = e.Message;
                errorCode = ErrorCode.GenericError;
            }
            return bRtn;
        }
        /// <summary>
        /// arrDesti must hold MailAddress objects; any other element makes the cast throw and the
        /// result GenericError.
        /// </summary>
        public bool SendMail(string sMittente, ArrayList arrDesti, string sPathStrum, string sDescriStrum, string sDescriCompact, string sDescriAlarm, string sDataEvento, string sNomeAzienda, ref string sErrMessage, out ErrorCode errorCode)
        {
            bool bRtn = true;
            try
            {
                //creazione del mail message
                MailMessage mail = new MailMessage();
                mail.From = new MailAddress(sMittente);
                for (int i = 0; i < arrDesti.Count; i++)
                {
                    mail.To.Add((MailAddress)arrDesti[i]);
                }
                mail.Subject = sDescriStrum + " - " + sDescriCompact;
                // Example: sNomeAzienda "X", sDescriStrum "Pump", sPathStrum "A/B" and
                // sDescriAlarm "High" give "X\r\nPump (A/B) \r\nHigh". An empty sPathStrum drops
                // the parenthesised part.
                mail.Body = sNomeAzienda + "\r\n"
                    + sDescriStrum + (sPathStrum != string.Empty ? " (" + sPathStrum + ") " : "") + "\r\n"
                    + sDescriAlarm;
                mail.Priority = MailPriority.Normal;
                bRtn = SendGMail(sMittente, mail, ref sErrMessage, out errorCode);
            }
            catch (Exception e)
            {
                bRtn = false;
                sErrMessage = e.Message;
                errorCode = ErrorCode.GenericError;
            }
            return bRtn;
        }
        public bool SendMail(string sMittente, ArrayList arrDesti, string sSubject, string sText, string sDataEvento, string sPathAttachment, ref string sErrMessage, out ErrorCode errorCode)
        {
            bool bRtn = true;
            try
            {
                //creazione del mail message
                using (MailMessage mail = new MailMessage())
                {
                    mail.From = new MailAddress(sMittente);
                    for (int i = 0; i < arrDesti.Count; i++)
                    {
                        mail.To.Add((MailAddress)arrDesti[i]);
                    }
                    mail.Subject = sSubject;
                    mail.Body = sText;
                    // The attachment is read from the file path; a missing or unreadable file
                    // throws and the call returns GenericError.
                    mail.Attachments.Add(new Attachment(sPathAttachment));
                    mail.Priority = MailPriority.Normal;
                    bRtn = SendGMail(sMittente, mail, ref sErrMessage, out errorCode);
                }
            }
            catch (Exception e)
            {
                bRtn = false;
                sErrMessage = e.Message;
                errorCode = ErrorCode.GenericError;
            }
            return bRtn;
        }
        public bool SendMail(string sMittente, ArrayList arrDesti, string sSubject, string sText, string sNomeAzienda, ref string sErrMessage, out ErrorCode errorCode)
        {
            bool bRtn = true;
            try
            {
                //creazione del mail message
                MailMessage mail = new MailMessage();
                mail.From = new MailAddress(sMittente);
                for (int i = 0; i < arrDesti.Count; i++)
                {
                    mail.To.Add((MailAddress)arrDesti[i]);
                }
                mail.Subject = sSubject;
                // The body is sNomeAzienda on its own line followed by sText.
                mail.Body = sNomeAzienda + "\r\n" + sText;
                mail.Priority = MailPriority.Normal;
                bRtn = SendGMail(sMittente, mail, ref sErrMessage, out errorCode);
            }
            catch (Exception e)
            {
                bRtn = false;
                sErrMessage = e.Message;
                errorCode = ErrorCode.GenericError;
            }
            return bRtn;
        }
    }
}
