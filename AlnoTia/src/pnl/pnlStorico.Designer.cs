using System.Data;
using System.Windows.Forms;

namespace AlnoTia.pnl
{
    partial class pnlStorico
    {
        // Infragistics configurazione UltraDropDown
        private void ConfigureUltraDropDown()
        {
            try
            {
                // Creo datatable con tipologie di stati e configuro l'UltraDropDown
                DataTable dt = new DataTable();
                dt.Columns.Add("ID", typeof(string));
                dt.Columns.Add("DESCRI", typeof(string));

                DataRow dRow = dt.NewRow();
                dRow["ID"] = "A";
                dRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_A", "Allarme");
                dt.Rows.Add(dRow);

                dRow = dt.NewRow();
                dRow["ID"] = "I";
                dRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_I", "Inizio Monitoraggio");
                dt.Rows.Add(dRow);

                dRow = dt.NewRow();
                dRow["ID"] = "F";
                dRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_F", "Fine Monitoraggio");
                dt.Rows.Add(dRow);

                dRow = dt.NewRow();
                dRow["ID"] = "IM";
                dRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_IM", "Inizio Monitoraggio");
                dt.Rows.Add(dRow);

                dRow = dt.NewRow();
                dRow["ID"] = "FM";
                dRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_FM", "Fine Monitoraggio");
                dt.Rows.Add(dRow);

                dRow = dt.NewRow();
                dRow["ID"] = "S";
                dRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_S", "Inizio No Link");
                dt.Rows.Add(dRow);

                dRow = dt.NewRow();
                dRow["ID"] = "E";
                dRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_E", "Fine No Link");
                dt.Rows.Add(dRow);

                dRow = dt.NewRow();
                dRow["ID"] = "0";
                dRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_0", "Disattivo");
                dt.Rows.Add(dRow);

                dRow = dt.NewRow();
                dRow["ID"] = "1";
                dRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_1", "No Link");
                dt.Rows.Add(dRow);

                dRow = dt.NewRow();
                dRow["ID"] = "2";
                dRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_2", "Standby");
                dt.Rows.Add(dRow);

                dRow = dt.NewRow();
                dRow["ID"] = "3";
                dRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_3", "Defrost");
                dt.Rows.Add(dRow);

                dRow = dt.NewRow();
                dRow["ID"] = "4";
                dRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_4", "Err. porta seriale");
                dt.Rows.Add(dRow);

                dRow = dt.NewRow();
                dRow["ID"] = "12";
                dRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_12", "Err. sonda");
                dt.Rows.Add(dRow);

                dRow = dt.NewRow();
                dRow["ID"] = "11";
                dRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_11", "Err. sonda aperta");
                dt.Rows.Add(dRow);

                dRow = dt.NewRow();
                dRow["ID"] = "10";
                dRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_10", "Stato normale");
                dt.Rows.Add(dRow);

                dRow = dt.NewRow();
                dRow["ID"] = "21";
                dRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_21", "Allarme minima");
                dt.Rows.Add(dRow);

                dRow = dt.NewRow();
                dRow["ID"] = "22";
                dRow["DESCRI"] = MDIMainForm.resourceMan.getString("pnlStorico_22", "Allarme massima");
                dt.Rows.Add(dRow);

                wt_grdStati.DataSource = dt;
                wt_grdStati.DisplayLayout.Bands[0].HeaderVisible = false;
                wt_grdStati.ValueMember = "ID";
                wt_grdStati.DisplayMember = "DESCRI";
                wt_ElencoEventi.DisplayLayout.Bands[1].Columns["STATO"].ValueList = wt_grdStati;
            }
            catch (System.Exception es)
            {
                string message = es.Message;
            }

        }

        //Stampa
        private void mn_Stampa_Click(object sender, System.EventArgs e)
        {
            // Stampa grafico
            wt_Grafico.PrintChart();
            // Stampa lista eventi
            wt_ElencoEventi.Print();
        }

        private void lblEsci_Click(object sender, System.EventArgs e)
        {
            // Chiudo panello
            ChiudiPanel();
        }

        private void lblStampa_Click(object sender, System.EventArgs e)
        {
            // Stampa
            AlnoTia.Dlg.dlgPrinter dg = new Dlg.dlgPrinter();
            switch (wt_Risultati.SelectedTab.Key)
            {
                case "Grafico":
                    // Stampa il grafico creato
                    // Mostro finestra dei parametri di stampa
                    //By Default stampante, Dim_Carta, e orientamento 
                    if (dg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        //Se cliccato su default
                        if (dg.Default)
                            wt_Grafico.PrintChart();
                        else
                        {
                            //Recupero le seguenti informazioni
                            System.Drawing.Printing.PrinterSettings ps = dg.Printer;
                            System.Drawing.Printing.PageSettings pgs = dg.PageSetting;
                            wt_Grafico.PrintChart(ps, pgs);
                        }
                    }
                    break;
                case "Eventi":
                    // Stampa Anteprima eventi
                    Infragistics.Win.UltraWinGrid.UltraGridLayout myLayout = new Infragistics.Win.UltraWinGrid.UltraGridLayout();

                    // Copia il layout della griglia
                    myLayout.CopyFrom(wt_ElencoEventi.DisplayLayout);

                    // Imposta sfondo bianco
                    myLayout.Appearance.BackColor = System.Drawing.Color.Transparent;
                    myLayout.Appearance.BackColor2 = System.Drawing.Color.Transparent;
                    myLayout.Override.RowSelectorHeaderAppearance.BackColor = System.Drawing.Color.Transparent;
                    myLayout.Override.HeaderAppearance.BorderColor = System.Drawing.Color.Transparent;

                    // Enumera tutte le bande ed itera su di esse
                    using (Infragistics.Win.UltraWinGrid.BandEnumerator bE = myLayout.Bands.GetEnumerator())
                    {
                        while (bE.MoveNext())
                        {
                            // Converte in banda 
                            Infragistics.Win.UltraWinGrid.UltraGridBand band = bE.Current;

                            // Enumera le colonne nella band ed itera su di esse
                            using (Infragistics.Win.UltraWinGrid.ColumnEnumerator cE = band.Columns.GetEnumerator())
                            {
                                while (cE.MoveNext())
                                {
                                    // Converte in colonna
                                    Infragistics.Win.UltraWinGrid.UltraGridColumn col = cE.Current;

                                    // Sfondo trasparente e bordi neri
                                    col.Header.Appearance.BackColor = System.Drawing.Color.Transparent;
                                    col.Header.Appearance.ForeColor = System.Drawing.Color.Black;
                                    col.Header.Appearance.BorderColor = System.Drawing.Color.Transparent;

                                    col.CellAppearance.BackColor = System.Drawing.Color.Transparent;
                                    col.CellAppearance.BackColor2 = System.Drawing.Color.Transparent;
                                    col.CellAppearance.BorderColor = System.Drawing.Color.Black;

                                }
                            }

                            // Setto alcune impostazioni varie su banda
                            band.Override.RowSpacingBefore = 0;
                            band.Override.CellSpacing = 0;
                            band.Override.RowSelectorWidth = 0;
                            band.Override.RowSelectorAppearance.BackColor = System.Drawing.Color.White;
                            band.Override.RowSelectorAppearance.BorderColor = System.Drawing.Color.White;
                            band.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.Opaque;
                        }
                    }

                    // Setto override a livello di layout
                    myLayout.Override.CellAppearance.BackColor = System.Drawing.Color.White;

                    // Visualizza l'anteprima
                    wt_ElencoEventi.PrintPreview(myLayout);
                    break;
                case "Dati":
                    // Stampa Anteprima dati
                    Infragistics.Win.UltraWinGrid.UltraGridLayout myLayout1 = new Infragistics.Win.UltraWinGrid.UltraGridLayout();

                    // Copia il layout della griglia
                    myLayout1.CopyFrom(wt_ElencoDati.DisplayLayout);

                    // Imposta sfondo bianco
                    myLayout1.Appearance.BackColor = System.Drawing.Color.Transparent;
                    myLayout1.Appearance.BackColor2 = System.Drawing.Color.Transparent;
                    myLayout1.Override.RowSelectorHeaderAppearance.BackColor = System.Drawing.Color.Transparent;

                    // Enumera tutte le bande ed itera su di esse
                    using (Infragistics.Win.UltraWinGrid.BandEnumerator bE = myLayout1.Bands.GetEnumerator())
                    {
                        while (bE.MoveNext())
                        {
                            // Converte in banda 
                            Infragistics.Win.UltraWinGrid.UltraGridBand band = bE.Current;

                            // Enumera le colonne nella band ed itera su di esse
                            using (Infragistics.Win.UltraWinGrid.ColumnEnumerator cE = band.Columns.GetEnumerator())
                            {
                                while (cE.MoveNext())
                                {
                                    // Converte in colonna
                                    Infragistics.Win.UltraWinGrid.UltraGridColumn col = cE.Current;

                                    // Sfondo trasparente e bordi neri
                                    col.Header.Appearance.BackColor = System.Drawing.Color.Transparent;
                                    col.Header.Appearance.ForeColor = System.Drawing.Color.Black;
                                    col.Header.Appearance.BorderColor = System.Drawing.Color.Black;

                                    col.CellAppearance.BackColor = System.Drawing.Color.Transparent;
                                    col.CellAppearance.BackColor2 = System.Drawing.Color.Transparent;
                                    col.CellAppearance.BorderColor = System.Drawing.Color.Black;


                                }
                            }

                            // Setto alcune impostazioni varie su banda
                            band.Override.RowSpacingBefore = 0;
                            band.Override.CellSpacing = 0;
                            band.Override.RowSelectorWidth = 0;
                            band.Override.RowSelectorAppearance.BackColor = System.Drawing.Color.White;
                            band.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.Opaque;
                        }
                    }

                    // Setto override a livello di layout
                    myLayout1.Override.CellAppearance.BackColor = System.Drawing.Color.White;

                    // Visualizza l'anteprima
                    wt_ElencoDati.PrintPreview(myLayout1);
                    break;

                default:
                    break;
            }
            dg.Dispose();
        }

        private void wt_Risultati_SelectedTabChanged(object sender, Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventArgs e)
        {
            // se il tab selezionato è diverso dal tab grafico allora visualizzo label Excel
            lblExcel.Visible = (wt_Risultati.SelectedTab.Key != "Grafico");
        }

        private void lblExcel_Click(object sender, System.EventArgs e)
        {
            // Conversione Excel
            if (saveFileExcel.ShowDialog() == DialogResult.OK)
            {
                switch (wt_Risultati.SelectedTab.Key)
                {
                    case "Eventi":
                        // Converto in Excel l'elenco degli eventi
                        wt_ExcelExporter.Export(wt_ElencoEventi, saveFileExcel.FileName);
                        break;
                    case "Dati":
                        // Converto in Excel l'elenco dei dati
                        wt_ExcelExporter.Export(wt_ElencoDati, saveFileExcel.FileName);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
