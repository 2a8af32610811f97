/*
 * Turns recipient IDs into one PDF report each, then mails the reports in a second pass.
 * CreateReport_SendMail reads the mail settings, the recipient rows and the instrument list, and
 * picks each recipient's analysis date and instrument set. It then calls CreateHACCP_PdfReport,
 * which loads the layout, fills its parameters and data, and exports a uniquely named PDF. Every
 * handled recipient gets a SendResults entry, and the mail pass sends or flags each entry. Both
 * methods share ConnectionString, which must be set first, and the error string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;



using AlnoTia.Properties;




namespace AlnoTia.Report
{

    class clsReport
    {


        /// <summary>
        /// Used for every database call in both methods, so it must be set before either method is
        /// called.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Outcome record for one recipient. ReportGenerated and EmailSent start true and are only
        /// ever cleared on failure. AnalysisDate keeps MinValue and ReportPath stays empty unless
        /// the PDF was written.
        /// </summary>
        public class SendResults
        {
            public Guid IDDest { get; set; } = Guid.Empty;
            public string AddressMail { get; set; } = string.Empty;
            public bool ReportGenerated { get; set; } = true;
            public DateTime AnalysisDate { get; set; } = DateTime.MinValue;
            public string ReportPath { get; set; } = string.Empty;
            public bool EmailSent { get; set; } = true;
            public string Error { get; set; } = string.Empty;
        }

        /// <summary>
        /// Returns true only if every entry in results ended with a mailed report. Recipient IDs
        /// missing from DESTI are skipped and get no entry. htDTAnalysis maps a recipient Guid to
        /// its report DateTime; a missing key falls back to yesterday.
        /// </summary>
        public bool CreateReport_SendMail(Guid[] idDest, ref List<SendResults> results, ref string sErrMSG, Hashtable htDTAnalysis = null, bool bPreview = false)
        {
            bool bReturn = true;
            try
            {

                DBLibrary.Dati.dtInfoMailHACCP dti;
                DateTime dtAnalysis;
                string sSourceFolder;
                string sReportNameTemplate;
                string sDestiFolder;

                DBLibrary.Dati.dtDispositivo dtdisp = new DBLibrary.Dati.dtDispositivo(this.ConnectionString);

               

                DataTable dtDevStrum = dtdisp.DaiStrumentiHACCP();

                dti = new DBLibrary.Dati.dtInfoMailHACCP(new DBLibrary.Connessione.DBConnection(this.ConnectionString));
                // The INFO, DESTI and DEVICE tables of this set drive the whole run. INFO is read
                // from its first row only, so an empty INFO table throws and ends in the catch.
                DataSet dsResult = dti.Load();

                //Folder mail e HACCP
                if (string.IsNullOrEmpty(dsResult.Tables["INFO"].Rows[0]["Mail_FolderSource"].ToString()))
                    sSourceFolder = Path.Combine(Environment.CurrentDirectory, "Report");
                else
                    sSourceFolder = dsResult.Tables["INFO"].Rows[0]["Mail_FolderSource"].ToString();

                if (string.IsNullOrEmpty(dsResult.Tables["INFO"].Rows[0]["Mail_FolderDesti"].ToString()))
                    sDestiFolder = Path.Combine(Environment.CurrentDirectory, "HACCP");
                else
                    sDestiFolder = dsResult.Tables["INFO"].Rows[0]["Mail_FolderDesti"].ToString();

                //Creo cartella HACCP se non esiste
                if (!Directory.Exists(sDestiFolder))
                    Directory.CreateDirectory(sDestiFolder);


                sReportNameTemplate = @"DailyHACCP.repx";




                foreach (Guid iddst in idDest)
                {
                    DataRow[] dr = dsResult.Tables["DESTI"].Select("IDDesti = '" + iddst + "'");
                    if (dr.Length > 0)
                    {

                        // Serarch per Data Analisi
                        if (htDTAnalysis != null && htDTAnalysis.ContainsKey(new Guid(dr[0]["IDDesti"].ToString())))
                            dtAnalysis = (DateTime)htDTAnalysis[new Guid(dr[0]["IDDesti"].ToString())];
                        else
                            dtAnalysis = DateTime.Today.AddDays(-1);


                        SendResults r = new SendResults();
                        r.IDDest = new Guid(dr[0]["IDDesti"].ToString());
                        r.AddressMail = dr[0]["Destinatario"].ToString();


                        //Ricezione impostazioni per il destinatario, prendo lo strumento associato se non è tutti
                        Guid[] idDisp = new Guid[] { };

                        // The nullable cast turns DBNull or a non-boolean value into false, which
                        // selects the per-recipient DEVICE rows.
                        if (dr[0]["Tutti"] as bool? == true)
                        {
                            int i = 0;
                            // idDisp starts empty and is resized to the exact row count, so its
                            // length equals the number of instruments added.
                            Array.Resize(ref idDisp, dtDevStrum.Rows.Count);

                            foreach (DataRow item in dtDevStrum.Rows)
                            {
                                idDisp[i] = (Guid)item["IDDISPOSITIVO"];
                                i++;
                            };

                        }
                        else
                        {
                            DataRow[] drDest = dsResult.Tables["DEVICE"].Select("IDDesti = '" + iddst + "'");

                            if (drDest.Length > 0)
                            {
                                int i = 0;
                                Array.Resize(ref idDisp, drDest.Length);
                                foreach (DataRow item in drDest)
                                {
                                    idDisp[i] = (Guid)item["IDDISPOSITIVO"];
                                    i++;
                                };
                            }


                        }

                        // An empty list (no DEVICE rows, or no HACCP instruments when Tutti is
                        // set) gives a failed result with its own message instead of an empty
                        // report.
                        if (idDisp.Length > 0)
                        {
                            // Base name without extension: the address, an underscore, then the
                            // analysis date as eight digits. The called method adds a counter if
                            // needed plus .pdf, and returns the final file name through the ref
                            // argument.
                            string sReportName = r.AddressMail + "_" + dtAnalysis.ToString("yyyyMMdd");
                            //Create Report PDF
                            bool bGenerato = CreateHACCP_PdfReport(idDisp, dtAnalysis, sSourceFolder, sReportNameTemplate, sDestiFolder, ref sReportName, ref sErrMSG, bPreview);
                            // On failure Error stays empty here; the mail pass fills it with the
                            // no-report message.
                            if (bGenerato)
                            {
                                // sReportName now includes .pdf and any counter, so this is the
                                // full path of the exported file.
                                r.ReportPath = Path.Combine(sDestiFolder, sReportName);
                                r.AnalysisDate = dtAnalysis;
                            }
                            else
                                r.ReportGenerated = false;

                        }
                        else
                        {
                            r.ReportGenerated = false;
                            r.Error = String.Format(MDIMainForm.resourceMan.getString("pnlHACCP_NoInstrument", "ATTENZIONE: nessuno strumento associato a '{0}'!"), r.AddressMail);
                        }


                        // Results are appended to the caller's list, which is never cleared, so
                        // entries already in it are also handled by the mail pass.
                        results.Add(r);
                    }

                }

                //MAIL
                AlnoTia.Mail.clsMail mail = new AlnoTia.Mail.clsMail();
                mail.AccediInfoMail(this.ConnectionString);

                // Runs only after every report has been attempted. Any entry without a report, or
                // whose send fails, makes the method return false.
                foreach (var result in results)
                {

                    if (result.ReportGenerated)
                    {
                        ArrayList m_listMailTo = new ArrayList();
                        try
                        {
                            m_listMailTo.Add(new System.Net.Mail.MailAddress(result.AddressMail));
                        }
                        catch
                        {
                            // A malformed address leaves the list empty, so the send below fails
                            // for this recipient alone and the loop goes on to the next.
                        }
                        string filenameTemp = string.Empty;

                        // Subject is the configured subject plus the analysis date. Body is the
                        // configured text plus the current date and time. The report path is
                        // passed along with them.
                        if (!mail.SendMail(m_listMailTo,
                                            dsResult.Tables["INFO"].Rows[0]["Mail_Subject"].ToString() + " - " + result.AnalysisDate.ToShortDateString(),
                                            dsResult.Tables["INFO"].Rows[0]["Mail_Text"].ToString() + System.Environment.NewLine + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString()
                                            , DateTime.Now.ToString(),
                                            result.ReportPath,
                                            ref sErrMSG))
                        {
                            result.EmailSent = false;
                            result.Error = String.Format(MDIMainForm.resourceMan.getString("pnlHACCP_MailDoesNotSent", "ATTENZIONE: mail non inviata a '{0}'!"), result.AddressMail);
                            bReturn = false;
                        }
                    }
                    else
                    {
                        result.Error = String.Format(MDIMainForm.resourceMan.getString("pnlHACCP_ReortDoesNotGenerated", "ATTENZIONE: nessuno report generato per '{0}'!"), result.AddressMail);
                        bReturn = false;
                    }

                }
            }
            catch (Exception ex)
            {

                // Appends rather than overwrites, so earlier messages are kept. Entries added
                // before the exception stay in results.
                sErrMSG += "clsReport-CreateReport_SendMail: " + ex.Message;
                bReturn = false;
            }
            return bReturn;
        }

        /// <summary>
        /// Returns true only when the PDF was exported. sReportName comes in without an extension
        /// and goes back as the chosen file name with .pdf, even if a later step fails.
        /// </summary>
        public bool CreateHACCP_PdfReport(Guid[] idDisp, DateTime dtAnalysis, string sSourceFolder, string sReportNameTemplate, string sDestiFolder, ref string sReportName, ref string sErrMSG, bool bPreview = false)
        {
            bool bReturn = false;

            try
            {

                string sTemplate = Path.Combine(sSourceFolder, sReportNameTemplate);
                string sPdf = Path.Combine(sDestiFolder, sReportName + ".pdf");

                // Avoids overwriting an earlier PDF. With R.pdf and R_0.pdf present, the loop
                // tries R_0 (taken) then R_1 (free), writes R_1.pdf, and returns "R_1.pdf".
                if (File.Exists(sPdf))
                {
                    int i = 0;
                    string sTemp = sReportName;
                    while (File.Exists(sPdf))
                    {
                        sTemp = sReportName + "_" + i++.ToString();
                        sPdf = Path.Combine(sDestiFolder, sTemp + ".pdf");

                    }

                    sReportName = sTemp + ".pdf";

                }
                else
                {
                    sReportName = sReportName + ".pdf";
                }

                // A missing template or destination folder sets a localized message and returns
                // false without exporting.
                if (!File.Exists(sTemplate))
                    sErrMSG = MDIMainForm.resourceMan.getString("HACCP_Report_DoesntFind", "");
                else if (!Directory.Exists(sDestiFolder))
                    sErrMSG = MDIMainForm.resourceMan.getString("HACCP_Report_DestiFolderDoesntExist", "");
                else
                {

                    //DEVEXPRESS REPORT
                    // Configuration
                    using (DevExpress.XtraReports.UI.XtraReport report = new DevExpress.XtraReports.UI.XtraReport())
                    {


                        // Replaces the empty report with the template's layout, so the parameters
                        // set below must be defined in that file.
                        report.LoadLayout(sTemplate);

                        DBLibrary.Connessione.DBConnection db = new DBLibrary.Connessione.DBConnection(this.ConnectionString);

                        // Turns off the parameter prompt so the report can be built without user
                        // input.
                        report.RequestParameters = false;


                        DataTable dtaz = new DBLibrary.Dati.dtAzienda(db).Accedi();

                        string sAzienda = "TITOLO";
                        string ss_title = string.Format(MDIMainForm.resourceMan.getString("HACCP_ReportHeader", "Report HACCP del {0}"), dtAnalysis.ToShortDateString());

                        // Without a company row the caption's first line is the literal TITOLO.
                        // Otherwise it joins NOME, INDIRIZZO, CAP, CITTA and PROVINCIA with
                        // spaces.
                        if (dtaz.Rows.Count > 0)
                        {

                            sAzienda = dtaz.Rows[0]["NOME"].ToString() + " " +
                                    dtaz.Rows[0]["INDIRIZZO"].ToString() + " " +
                                    dtaz.Rows[0]["CAP"].ToString() + " " +
                                    dtaz.Rows[0]["CITTA"].ToString() + " " +
                                    dtaz.Rows[0]["PROVINCIA"].ToString();

                        }

                        // Two-line caption: the company line, a newline, then the localized title
                        // with the analysis date.
                        string cap = string.Format("{0} \n{1}", sAzienda, ss_title);



                        report.RequestParameters = false;
                        report.Parameters["CAPTION"].Value = cap;
                        // Each parameter is filled in code and hidden, so none appears as an input
                        // field.
                        report.Parameters["CAPTION"].Visible = false;
                        report.Parameters["DATE_PRINT"].Value = string.Format(MDIMainForm.resourceMan.getString("Report_Generated", "Generato il {0}"), DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
                        report.Parameters["DATE_PRINT"].Visible = false;
                        report.Parameters["Label_Measure"].Value = MDIMainForm.resourceMan.getString("pnlHACCP_Misura", "misura");
                        report.Parameters["Label_Measure"].Visible = false;
                        report.Parameters["Label_udm"].Value = MDIMainForm.resourceMan.getString("pnlHACCP_UdM", "UdM");
                        report.Parameters["Label_udm"].Visible = false;
                        report.Parameters["Label_MAX"].Value = MDIMainForm.resourceMan.getString("pnlHACCP_MAX", "MAX");
                        report.Parameters["Label_MAX"].Visible = false;
                        report.Parameters["Label_min"].Value = MDIMainForm.resourceMan.getString("pnlHACCP_min", "min");
                        report.Parameters["Label_min"].Visible = false;

                        // Clears any data binding stored in the layout, so the table assigned
                        // below is the report's only source.
                        report.DataAdapter = null;
                        report.DataMember = string.Empty;


                        DataSet ds = new DataSet();


                        // Only the first table of the returned set is bound; it is queried for the
                        // chosen instruments and the analysis date.
                        ds = new DBLibrary.Dati.dtDispositivo(this.ConnectionString).DaiHACCP(idDisp, dtAnalysis);

                        report.DataSource = ds.Tables[0];

                        // The preview is modal, so the PDF export happens only after the user
                        // closes the dialog.
                        if (bPreview)
                        {
                            DevExpress.XtraReports.UI.ReportPrintTool printTool = new DevExpress.XtraReports.UI.ReportPrintTool(report);
                            printTool.PreviewForm.SaveState = false;
                            printTool.PreviewForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                            printTool.PreviewForm.WindowState = System.Windows.Forms.FormWindowState.Maximized;
                            printTool.ShowPreviewDialog();
                        }


                        // PDF Options.
                        PdfExportOptions pdfOptions = report.ExportOptions.Pdf;
                        pdfOptions.ConvertImagesToJpeg = false;
                        pdfOptions.ImageQuality = PdfJpegImageQuality.Medium;
                        pdfOptions.PdfACompatibility = PdfACompatibility.PdfA1b;
                        // Here is some document information for the saved file.           
                        pdfOptions.DocumentOptions.Application = "";
                        pdfOptions.DocumentOptions.Author = "DX Documentation Team";
                        pdfOptions.DocumentOptions.Keywords = "HACCP";
                        pdfOptions.DocumentOptions.Producer = "Tele.NET";
                        pdfOptions.DocumentOptions.Subject = "HACCP";
                        pdfOptions.DocumentOptions.Title = "";

                        //// PDF Export.
                        if (pdfOptions.Validate().Count > 0)
                        { sErrMSG = ""; }
                        else
                        {

                            // Reached only when Validate reports no problems; otherwise nothing is
                            // written and the method returns false.
                            report.ExportToPdf(sPdf, pdfOptions);
                            bReturn = true;

                        }

                    }



                }
            }
            catch (Exception)
            {
                // Layout, parameter, query and export failures all end here and return false
                // without setting sErrMSG.
                bReturn = false;
            }

            return bReturn;
        }
    }
}
