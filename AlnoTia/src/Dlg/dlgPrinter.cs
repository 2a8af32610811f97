/*
 * Lets the caller pick either the default printer or one installed printer, plus colour and
 * landscape flags. After the dialog closes with OK or Cancel, the caller reads Default, Printer
 * and PageSetting. The constructor fills in the localized texts and checks the first option. Load
 * creates the settings objects and fills the printer list. Choosing the second option enables the
 * list and both check boxes, and their handlers write straight into the shared printer and
 * pageSetting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace AlnoTia.Dlg
{
    public class dlgPrinter : Form
    {
        /// <summary>
        /// Stays null until Load runs. The list handler and the Printer property read this same
        /// instance.
        /// </summary>
        private PrinterSettings printer;
        private PageSettings pageSetting;
        private ListBox wt_Printers;
        private Infragistics.Win.Misc.UltraButton btnPrint;
        private Infragistics.Win.Misc.UltraButton btnCancel;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet wt_PrintOptions;
        private ctrl.wt_CheckAttribute wt_Color;
        private ctrl.wt_CheckAttribute wt_Orientamento; 
        private Infragistics.Win.Misc.UltraLabel lblStampa;
        private Infragistics.Win.Misc.UltraLabel wt_btnCancel;
        private System.ComponentModel.Container components;

        public dlgPrinter()
        {
            this.InitializeComponent();
            this.SettaPanel();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(dlgPrinter));
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            this.wt_Printers = new System.Windows.Forms.ListBox();
            this.btnPrint = new Infragistics.Win.Misc.UltraButton();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.wt_PrintOptions = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.wt_Color = new AlnoTia.ctrl.wt_CheckAttribute();
            this.wt_Orientamento = new AlnoTia.ctrl.wt_CheckAttribute();
            this.lblStampa = new Infragistics.Win.Misc.UltraLabel();
            this.wt_btnCancel = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.wt_PrintOptions)).BeginInit();
            this.SuspendLayout();
            // 
            // wt_Printers
            // 
            this.wt_Printers.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.wt_Printers.Enabled = false;
            this.wt_Printers.Location = new System.Drawing.Point(18, 58);
            this.wt_Printers.Name = "wt_Printers";
            this.wt_Printers.Size = new System.Drawing.Size(262, 119);
            this.wt_Printers.TabIndex = 0;
            this.wt_Printers.SelectedIndexChanged += new System.EventHandler(this.wt_Printers_SelectedIndexChanged);
            // 
            // btnPrint
            // 
            ((System.Windows.Forms.Control)this.btnPrint).Enabled = false;
            ((System.Windows.Forms.Control)this.btnPrint).Location = new System.Drawing.Point(190, 238);
            ((System.Windows.Forms.Control)this.btnPrint).Name = "btnPrint";
            ((System.Windows.Forms.Control)this.btnPrint).Size = new System.Drawing.Size(96, 24);
            ((System.Windows.Forms.Control)this.btnPrint).TabIndex = 1;
            ((System.Windows.Forms.Control)this.btnPrint).Text = "ultraButton1";
            ((System.Windows.Forms.Control)this.btnPrint).Visible = false;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnCancel
            // 
            ((System.Windows.Forms.Control)this.btnCancel).Location = new System.Drawing.Point(6, 238);
            ((System.Windows.Forms.Control)this.btnCancel).Name = "btnCancel";
            ((System.Windows.Forms.Control)this.btnCancel).Size = new System.Drawing.Size(96, 24);
            ((System.Windows.Forms.Control)this.btnCancel).TabIndex = 1;
            ((System.Windows.Forms.Control)this.btnCancel).Text = "ultraButton1";
            ((System.Windows.Forms.Control)this.btnCancel).Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // wt_PrintOptions
            // 
            appearance1.ForeColor = System.Drawing.Color.White;
            this.wt_PrintOptions.Appearance = appearance1;
            ((System.Windows.Forms.Control)this.wt_PrintOptions).BackColor = System.Drawing.Color.Transparent;
            this.wt_PrintOptions.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.wt_PrintOptions.ItemOrigin = new System.Drawing.Point(5, 0);
            valueListItem1.DataValue = "Default Item";
            valueListItem1.DisplayText = "Stampante predefinita";
            valueListItem2.DataValue = "ValueListItem1";
            valueListItem2.DisplayText = "Imposta...";
            this.wt_PrintOptions.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2});
            this.wt_PrintOptions.ItemSpacingHorizontal = 10;
            this.wt_PrintOptions.ItemSpacingVertical = 10;
            ((System.Windows.Forms.Control)this.wt_PrintOptions).Location = new System.Drawing.Point(8, 8);
            ((System.Windows.Forms.Control)this.wt_PrintOptions).Name = "wt_PrintOptions";
            ((System.Windows.Forms.Control)this.wt_PrintOptions).Size = new System.Drawing.Size(264, 46);
            ((System.Windows.Forms.Control)this.wt_PrintOptions).TabIndex = 2;
            this.wt_PrintOptions.ValueChanged += new System.EventHandler(this.wt_PrintOptions_ValueChanged);
            // 
            // wt_Color
            // 
            appearance2.ForeColor = System.Drawing.Color.White;
            this.wt_Color.Appearance = appearance2;
            ((System.Windows.Forms.Control)this.wt_Color).BackColor = System.Drawing.Color.Transparent;
            this.wt_Color.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_Color.CheckValue = "False";
            ((System.Windows.Forms.Control)this.wt_Color).Enabled = false;
            ((System.Windows.Forms.Control)this.wt_Color).Location = new System.Drawing.Point(18, 182);
            ((System.Windows.Forms.Control)this.wt_Color).Name = "wt_Color";
            ((System.Windows.Forms.Control)this.wt_Color).Size = new System.Drawing.Size(262, 20);
            ((System.Windows.Forms.Control)this.wt_Color).TabIndex = 3;
            ((System.Windows.Forms.Control)this.wt_Color).Text = "wt_CheckAttribute1";
            this.wt_Color.TRUEValue = "";
            this.wt_Color.Value = false;
            this.wt_Color.CheckedChanged += new System.EventHandler(this.wt_Color_CheckedChanged);
            // 
            // wt_Orientamento
            // 
            appearance3.ForeColor = System.Drawing.Color.White;
            this.wt_Orientamento.Appearance = appearance3;
            ((System.Windows.Forms.Control)this.wt_Orientamento).BackColor = System.Drawing.Color.Transparent;
            this.wt_Orientamento.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_Orientamento.CheckValue = "False";
            ((System.Windows.Forms.Control)this.wt_Orientamento).Enabled = false;
            ((System.Windows.Forms.Control)this.wt_Orientamento).Location = new System.Drawing.Point(18, 210);
            ((System.Windows.Forms.Control)this.wt_Orientamento).Name = "wt_Orientamento";
            ((System.Windows.Forms.Control)this.wt_Orientamento).Size = new System.Drawing.Size(262, 20);
            ((System.Windows.Forms.Control)this.wt_Orientamento).TabIndex = 3;
            ((System.Windows.Forms.Control)this.wt_Orientamento).Text = "wt_CheckAttribute1";
            this.wt_Orientamento.TRUEValue = "";
            this.wt_Orientamento.Value = false;
            this.wt_Orientamento.CheckedChanged += new System.EventHandler(this.wt_Orientamento_CheckedChanged);
            // 
            // lblStampa
            // 
            ((System.Windows.Forms.Control)this.lblStampa).Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right))); 
            appearance4.Image = ((object)(componentResourceManager.GetObject("appearance4.Image")));
            ((Infragistics.Win.Misc.ControlBase)this.lblStampa).Appearance = appearance4;
            ((System.Windows.Forms.Control)this.lblStampa).Cursor = Cursors.Hand;
            appearance5.Image = ((object)(componentResourceManager.GetObject("appearance5.Image")));
            ((Infragistics.Win.Misc.ControlBase)this.lblStampa).HotTrackAppearance = appearance5;
            ((Infragistics.Win.Misc.ControlBase)this.lblStampa).ImageSize = new System.Drawing.Size(33, 26);
            ((System.Windows.Forms.Control)this.lblStampa).Location = new System.Drawing.Point(253, 238);
            ((System.Windows.Forms.Control)this.lblStampa).Name = "lblStampa";
            ((System.Windows.Forms.Control)this.lblStampa).Size = new System.Drawing.Size(33, 26);
            ((System.Windows.Forms.Control)this.lblStampa).TabIndex = 42;
            ((Infragistics.Win.Misc.ControlBase)this.lblStampa).UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            ((Infragistics.Win.UltraControlBase)this.lblStampa).UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.lblStampa.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // wt_btnCancel
            // 
            appearance6.Image = ((object)(componentResourceManager.GetObject("appearance6.Image")));
            ((Infragistics.Win.Misc.ControlBase)this.wt_btnCancel).Appearance = appearance6;
            ((System.Windows.Forms.Control)this.wt_btnCancel).Cursor = Cursors.Hand;
            appearance7.Image = ((object)(componentResourceManager.GetObject("appearance7.Image")));
            ((Infragistics.Win.Misc.ControlBase)this.wt_btnCancel).HotTrackAppearance = appearance7;
            ((Infragistics.Win.Misc.ControlBase)this.wt_btnCancel).ImageSize = new System.Drawing.Size(33, 26);
            ((System.Windows.Forms.Control)this.wt_btnCancel).Location = new System.Drawing.Point(6, 238);
            ((System.Windows.Forms.Control)this.wt_btnCancel).Name = "wt_btnCancel";
            ((System.Windows.Forms.Control)this.wt_btnCancel).Size = new System.Drawing.Size(33, 26);
            ((System.Windows.Forms.Control)this.wt_btnCancel).TabIndex = 43;
            ((Infragistics.Win.Misc.ControlBase)this.wt_btnCancel).UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            ((Infragistics.Win.UltraControlBase)this.wt_btnCancel).UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.wt_btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // dlgPrinter
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = Color.FromArgb(107, 116, 121);
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.ControlBox = false;
            this.Controls.Add(this.wt_btnCancel);
            this.Controls.Add(this.lblStampa);
            this.Controls.Add(this.wt_Color);
            this.Controls.Add(this.wt_PrintOptions);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.wt_Printers);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.wt_Orientamento);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "dlgPrinter";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.dlgPrinter_Load);
            ((System.ComponentModel.ISupportInitialize)(this.wt_PrintOptions)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The first option is checked in SettaPanel, so this is true unless the user picks the
        /// second option.
        /// </summary>
        public bool Default
        {
            get
            {
                return this.wt_PrintOptions.CheckedIndex == 0;
            }
        }

        public PrinterSettings Printer
        {
            get
            {
                return this.printer;
            }
        }

        public PageSettings PageSetting
        {
            get
            {
                return this.pageSetting;
            }
        }

        private void dlgPrinter_Load(object sender, EventArgs e)
        {
            this.printer = new PrinterSettings();
            this.pageSetting = new PageSettings(this.printer);
            // Margins count in hundredths of an inch, so 10 is a tenth of an inch on every side.
            // Colour starts off, matching the unchecked wt_Color.
            this.pageSetting.Margins = new Margins(10, 10, 10, 10);
            this.pageSetting.Color = false;
            // With no installed printers the list stays empty and btnPrint stays disabled.
            if (PrinterSettings.InstalledPrinters.Count > 0)
            {
                ((Control)this.btnPrint).Enabled = true;
                foreach (string InstalledPrinter in PrinterSettings.InstalledPrinters)
                {
                    this.wt_Printers.Items.Add((object)InstalledPrinter);
                }
                // Setting the index raises SelectedIndexChanged, which copies the first listed
                // printer's name into printer. That is why printer must be created above first.
                this.wt_Printers.SelectedIndex = 0;
            }
        }

        private void SettaPanel()
        {
            ((Control)this.btnCancel).Text = MDIMainForm.resourceMan.getString("Cancel", "Annulla");
            ((Control)this.btnPrint).Text = MDIMainForm.resourceMan.getString("Print", "Stampa");
            ((Control)this.wt_Color).Text = MDIMainForm.resourceMan.getString("Print_Colore", "Colori");
            ((Control)this.wt_Orientamento).Text = MDIMainForm.resourceMan.getString("Print_Orientamento", "Landscape");
            this.wt_PrintOptions.Items[0].DisplayText = MDIMainForm.resourceMan.getString("Print_Default", "Stampante predefinita");
            this.wt_PrintOptions.Items[1].DisplayText = MDIMainForm.resourceMan.getString("Print_Setup", "Imposta...");
            // Setting this raises ValueChanged before Load runs. The handler only toggles Enabled,
            // so it does not need printer yet.
            this.wt_PrintOptions.CheckedIndex = 0;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // lblStampa is wired to this same handler.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void wt_PrintOptions_ValueChanged(object sender, EventArgs e)
        {
            ((Control)this.wt_Color).Enabled = this.wt_PrintOptions.CheckedIndex == 1;
            // Moving back to the first option only disables the controls. Any printer name, colour
            // or landscape value already chosen stays in printer and pageSetting.
            this.wt_Printers.Enabled = this.wt_PrintOptions.CheckedIndex == 1;
            ((Control)this.wt_Orientamento).Enabled = this.wt_PrintOptions.CheckedIndex == 1;
        }

        private void wt_Printers_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.printer.PrinterName = this.wt_Printers.Items[this.wt_Printers.SelectedIndex].ToString();
        }

        private void wt_Color_CheckedChanged(object sender, EventArgs e)
        {
            // pageSetting is created in Load, and this box stays disabled until the second option
            // is picked after the form is shown.
            this.pageSetting.Color = wt_Color.Checked;
        }

        private void wt_Orientamento_CheckedChanged(object sender, EventArgs e)
        {
            this.pageSetting.Landscape = wt_Orientamento.Checked;
        }
    }
}
