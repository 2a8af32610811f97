/*
 * Starts the real main form with a chosen LINGUA and checks the texts it shows. It also drives the
 * mail time-slot wizard panel to check its Italian warning. Both tests watch the UI from a Windows
 * Forms Timer that ticks on the UI thread. The timer reads the message text from each message
 * form's private msgbox_text field by reflection, then closes that form. The configuration file is
 * rewritten in place and restored in a finally, so a failing test does not leave another language
 * for later tests.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlnoTia.pnl;
using Xunit;
using static AlnoTia.Tests.AlnoTiaPanelsTests;

namespace AlnoTia.Tests
{
    /// <summary>
    /// The language texts (AlnoTia.AlnoTia, Italian with an English satellite) as the program
    /// chooses them from LINGUA in Configurazione.xml, and the checks that rest on them.
    /// </summary>
    public class LanguageTests
    {
        /// <summary>
        /// Starts the program as MDIMainForm.Main does with -U/-P, with LINGUA set to sLingua in
        /// the Configurazione.xml it reads (put back afterwards). Returns the first message box
        /// text, or on a login the caption of the users panel's surname label, opened from the
        /// menu item "new user".
        /// </summary>
        static string Avvia(string sLingua, string sUser, string sPsw)
        {
            // The configuration used is the one beside the test assembly; that folder is also made
            // the current directory, from which the form reads it.
            string sDir = Path.GetDirectoryName(typeof(LanguageTests).Assembly.Location);
            string sConfig = Path.Combine(sDir, "Configurazione.xml");
            string sOriginale = File.ReadAllText(sConfig);
            try
            {
                // Only the exact text <LINGUA>IT</LINGUA> is replaced, so the file must hold IT to
                // begin with; with "IT" the file is written unchanged.
                File.WriteAllText(sConfig, sOriginale.Replace("<LINGUA>IT</LINGUA>", "<LINGUA>" + sLingua + "</LINGUA>"));
                Environment.CurrentDirectory = sDir;
                MDIMainForm frm = new MDIMainForm(sUser, sPsw, false);
                string sRisultato = null;
                int iTick = 0;
                // Ticks every 250 ms inside the loop Application.Run starts; the limit of 240
                // ticks comes to about 60 s.
                Timer t = new Timer { Interval = 250 };
                t.Tick += delegate
                {
                    iTick++;
                    // Any other visible form is taken as the result: its msgbox_text when it has
                    // that field, otherwise its title. The form is closed and the tick ends.
                    foreach (Form o in Application.OpenForms.Cast<Form>().Where(o => o != frm && o.Visible).ToArray())
                    {
                        FieldInfo fi = o.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        sRisultato = fi != null ? (string)fi.GetValue(o) : o.Text;
                        o.Close();
                        return;
                    }
                    // A title containing " Mode - (" is taken as a completed login. The "new user"
                    // item is then clicked through its private Link control, and the surname
                    // label's text becomes the result.
                    if (sRisultato == null && frm.Text.Contains(" Mode - ("))
                    {
                        var menu = (Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar)typeof(MDIMainForm).GetField("wt_mnuExplorer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm);
                        var voce = menu.Groups["MNU_CONFIG_USER"].Items["MNU_CONFIG_USER_NEW"];
                        Clic((Control)voce.GetType().GetField("Link", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(voce));
                        sRisultato = frm.Controls.Find("lblCognome", true).Single().Text;
                    }
                    else if (sRisultato != null || iTick > 240)
                    {
                        // The loop ends one tick after a result is found or after 240 ticks;
                        // closing the main form makes Application.Run return.
                        t.Stop();
                        frm.Close();
                    }
                };
                t.Start();
                Application.Run(frm);
                return sRisultato;
            }
            finally
            {
                // Written back in every case, so later tests read the original language.
                File.WriteAllText(sConfig, sOriginale);
            }
        }

        [Fact]
        public void TheConfiguredLanguageGivesTheTextsOfLoginAndUsersPanel()
        {
            // A wrong password must give the login error in each language, and an empty one must
            // reach the users panel's label.
            Assert.Equal("Invalid password", Avvia("EN", "admin", "sbagliata"));
            Assert.Equal("Last name", Avvia("EN", "admin", ""));
            Assert.Equal("Password non valida", Avvia("IT", "admin", "sbagliata"));
            Assert.Equal("Cognome", Avvia("IT", "admin", ""));
        }

        [Fact]
        public void MailTimeSlotEndingBeforeItsStartIsRefusedAndNotSaved()
        {
            // No main form starts here, so the resource manager is set by hand; the panel's texts
            // then come from the Italian resources.
            MDIMainForm.resourceMan = new PeltaDex.clsResourceLanguageManagement("AlnoTia.AlnoTia", "IT", typeof(MDIMainForm).Assembly);
            MDIMainForm.resourceMan.setCulture("IT");
            // A recipient row with the columns the panel reads: the two slot flags and one column
            // per weekday, named in Italian.
            DataTable desti = new DataTable();
            desti.Columns.Add("IDDesti", typeof(Guid));
            desti.Columns.Add("Destinatario", typeof(string));
            desti.Columns.Add("FasceOrarieEsclusione", typeof(bool));
            desti.Columns.Add("FasceGiornaliere", typeof(bool));
            foreach (string g in new[] { "Domenica", "Lunedì", "Martedì", "Mercoledì", "Giovedì", "Venerdì", "Sabato" })
                desti.Columns.Add(g, typeof(bool));
            // Rows.Add fills the first four columns; the weekday columns stay DBNull.
            DataRow d = desti.Rows.Add(Guid.NewGuid(), "mario@example.org", true, true);
            // The slot table starts empty; the last assert checks that it is still empty.
            DataTable fasce = new DataTable();
            fasce.Columns.Add("IDDestiDisable", typeof(Guid));
            fasce.Columns.Add("IDDesti", typeof(Guid));
            fasce.Columns.Add("OraInizioEsclusione", typeof(string));
            fasce.Columns.Add("OraFineEsclusione", typeof(string));
            fasce.Columns.Add("GiornoSettimana", typeof(string));

            var p = new pnlWiz_MAIL_FasceOrarie { Destinatario = d, FasceOrarie = fasce };
            using (var f = new Form())
            {
                f.Controls.Add(p);
                f.Show();
                // Called after Show, with Destinatario and FasceOrarie already set; it gives the
                // grid the DataTable the test writes into.
                p.SettaPanel();
                // The slot as the time editor writes it into the grid: 12:00 to 08:00, every day.
                var griglia = (Infragistics.Win.UltraWinGrid.UltraGrid)p.Controls.Find("grdSource", true).Single();
                ((DataTable)griglia.DataSource).Rows.Add(Guid.NewGuid(), "12:00", "08:00", DBNull.Value);
                string sMessaggio = null;
                // The end button shows its message modally, so the ticks run in that dialog's own
                // loop. Each tick keeps the modal form's msgbox_text and closes the form.
                using (var t = new Timer { Interval = 50 })
                {
                    t.Tick += (s, e) =>
                    {
                        foreach (Form o in Application.OpenForms.Cast<Form>().Where(o => o.Modal).ToList())
                        {
                            sMessaggio = (string)o.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
                            o.Close();
                        }
                    };
                    t.Start();
                    Clic(p.Controls.Find("wt_btnEnd", true).Single());
                }
                // 12:00 to 08:00 must be refused with the warning, Risultato must be Cancel, and
                // nothing may be copied into fasce.
                Assert.Equal("Attenzione: in ogni fascia oraria l'ora di fine deve seguire l'ora di inizio.", sMessaggio);
                Assert.Equal(DialogResult.Cancel, p.Risultato);
                Assert.Equal(0, fasce.Rows.Count);
            }
        }
    }
}
