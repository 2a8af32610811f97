// Stand-in for Google.Apis.Gmail.v1 as AlnoTia/src/Mail/clsGMailOAuth.cs calls it (written
// from that caller, no vendor code): GmailService.Users.Messages.Send(message, user).Execute()
// hands the raw message to the local SMTP server (127.0.0.1:2525 unless the application settings
// GmailStandIn.SmtpHost / GmailStandIn.SmtpPort say otherwise). There is no sign-in: the
// credential the caller passes is kept, never used.
using System;
using System.Configuration;
using System.IO;
using Google;
using Google.Apis.Services;
using MimeKit;

namespace Google.Apis.Gmail.v1.Data
{
    public class Message
    {
        public string Id { get; set; }
        public string ThreadId { get; set; }
        public string Raw { get; set; }
    }
}

namespace Google.Apis.Gmail.v1
{
    using Google.Apis.Gmail.v1.Data;

    public class GmailService : IDisposable
    {
        public static class Scope
        {
            public const string GmailCompose = "https://www.googleapis.com/auth/gmail.compose";
            public const string GmailSend = "https://www.googleapis.com/auth/gmail.send";
        }

        /// <summary>
        /// Only the application name is kept and the credential in the initializer is never used,
        /// so no sign-in happens, unlike the real Gmail service.
        /// </summary>
        public GmailService(BaseClientService.Initializer initializer)
        {
            ApplicationName = initializer?.ApplicationName;
            Users = new UsersResource(this);
        }
        public string ApplicationName { get; }
        public UsersResource Users { get; }
        public string Name => "gmail";

        internal static string SmtpHost => ConfigurationManager.AppSettings["GmailStandIn.SmtpHost"] ?? "127.0.0.1";
        internal static int SmtpPort => int.TryParse(ConfigurationManager.AppSettings["GmailStandIn.SmtpPort"], out int p) ? p : 2525;

        public void Dispose() { }
    }

    public class UsersResource
    {
        internal UsersResource(GmailService service) { Messages = new MessagesResource(service); }
        public MessagesResource Messages { get; }

        public class MessagesResource
        {
            readonly GmailService _service;
            internal MessagesResource(GmailService service) { _service = service; }

            public SendRequest Send(Message body, string userId) => new SendRequest(_service, body, userId);

            public class SendRequest
            {
                readonly GmailService _service;
                internal SendRequest(GmailService service, Message body, string userId) { _service = service; Body = body; UserId = userId; }
                public Message Body { get; }
                public string UserId { get; }

                /// <summary>
                /// Sends the message over plain SMTP to the configured host with no authentication
                /// instead of through the Gmail API. It returns a random 16-character Id with the
                /// MIME Message-Id as ThreadId, where Gmail would return the ids it assigns.
                /// </summary>
                public Message Execute()
                {
                    if (string.IsNullOrEmpty(Body?.Raw)) throw new GoogleApiException(_service.Name, "Recipient address required");
                    MimeMessage mime;
                    using (var ms = new MemoryStream(FromBase64Url(Body.Raw))) mime = MimeMessage.Load(ms);
                    if (mime.From.Count == 0 && !string.IsNullOrEmpty(UserId) && UserId != "me") mime.From.Add(MailboxAddress.Parse(UserId));
                    try
                    {
                        using (var smtp = new MailKit.Net.Smtp.SmtpClient())
                        {
                            smtp.Connect(GmailService.SmtpHost, GmailService.SmtpPort, MailKit.Security.SecureSocketOptions.None);
                            smtp.Send(mime);
                            smtp.Disconnect(true);
                        }
                    }
                    catch (Exception e) when (!(e is GoogleApiException))
                    {
                        throw new GoogleApiException(_service.Name, e.Message, e);
                    }
                    return new Message { Id = Guid.NewGuid().ToString("N").Substring(0, 16), ThreadId = mime.MessageId, Raw = null };
                }

                static byte[] FromBase64Url(string s)
                {
                    s = s.Replace('-', '+').Replace('_', '/');
                    return Convert.FromBase64String(s.PadRight(s.Length + (4 - s.Length % 4) % 4, '='));
                }
            }
        }
    }
}
