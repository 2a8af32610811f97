using System.Drawing;
using System.Windows.Forms;

namespace AlnoTia.pnl
{
    partial class pnlSetup
    {
        /// <summary>
        /// Initializes the layout of the grdMailAlive_Hours grid
        /// </summary>
        private void grdMailAlive_Hours_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            Infragistics.Win.UltraWinGrid.UltraGrid oGrid = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;

            oGrid.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            oGrid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
            oGrid.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = System.Windows.Forms.Cursors.Hand;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = System.Windows.Forms.Cursors.Hand;

            e.Layout.Override.RowSelectorWidth = 18;
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
            e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Override.RowSelectorAppearance.AlphaLevel = (short)1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.RowSpacingBefore = 5;
            e.Layout.Bands[0].Override.CellSpacing = 2;
            e.Layout.Bands[0].Override.CellPadding = 0;
            e.Layout.Bands[0].RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.Top;
            e.Layout.Bands[0].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;
            e.Layout.Bands[0].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            e.Layout.Bands[0].Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;


            for (int i = 0;i<24;i++)
            {
                e.Layout.Bands[0].Columns["H" + ( i < 10 ? "0" : "") + i.ToString()].Hidden = false;
                e.Layout.Bands[0].Columns["H" + ( i < 10 ? "0" : "") + i.ToString()].Header.Caption = ( i < 10 ? "0" : "") + i.ToString();
            }
        }
                
        /// <summary>
        /// Initializes the layout of the grdMailAlive_weekDay grid
        /// </summary>
        private void grdMailAlive_weekDay_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            Infragistics.Win.UltraWinGrid.UltraGrid oGrid = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;

            oGrid.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            oGrid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
            oGrid.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = System.Windows.Forms.Cursors.Hand;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = System.Windows.Forms.Cursors.Hand;

            e.Layout.Override.RowSelectorWidth = 18;
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
            e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Override.RowSelectorAppearance.AlphaLevel = (short)1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.RowSpacingBefore = 5;
            e.Layout.Bands[0].Override.CellSpacing = 2;
            e.Layout.Bands[0].Override.CellPadding = 0;
            e.Layout.Bands[0].RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.Top;
            e.Layout.Bands[0].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;
            e.Layout.Bands[0].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            e.Layout.Bands[0].Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;


            for (int i = 0; i < 7; i++)
            {
                e.Layout.Bands[0].Columns["D" + i.ToString()].Hidden = false;
            }

            e.Layout.Bands[0].Columns["D" + 1.ToString()].Header.Caption = MDIMainForm.resourceMan.getString("mail_lun", "");
            e.Layout.Bands[0].Columns["D" + 2.ToString()].Header.Caption = MDIMainForm.resourceMan.getString("mail_mar", "");
            e.Layout.Bands[0].Columns["D" + 3.ToString()].Header.Caption = MDIMainForm.resourceMan.getString("mail_mer", "");
            e.Layout.Bands[0].Columns["D" + 4.ToString()].Header.Caption = MDIMainForm.resourceMan.getString("mail_gio", "");
            e.Layout.Bands[0].Columns["D" + 5.ToString()].Header.Caption = MDIMainForm.resourceMan.getString("mail_ven", "");
            e.Layout.Bands[0].Columns["D" + 6.ToString()].Header.Caption = MDIMainForm.resourceMan.getString("mail_sab", "");
            e.Layout.Bands[0].Columns["D" + 0.ToString()].Header.Caption = MDIMainForm.resourceMan.getString("mail_dom", "");

        }
        private void grdMailAlive_Change(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
        {
            ModificaDatiMailAlive(null,null);
        }

        #region MailAlive Destinatari
        
        /// <summary>
        /// Initializes the layout of the grdMailAlive_Desti grid
        /// </summary>
        private void grdMailAlive_Desti_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            Infragistics.Win.UltraWinGrid.UltraGrid oGrid = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;

            oGrid.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            oGrid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
            oGrid.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor = Color.Transparent;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.BorderColor3DBase = Color.Transparent;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceHorizontal.Cursor = System.Windows.Forms.Cursors.Hand;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor = Color.Transparent;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.BorderColor3DBase = Color.Transparent;
            oGrid.DisplayLayout.ScrollBarLook.ButtonAppearanceVertical.Cursor = System.Windows.Forms.Cursors.Hand;

            e.Layout.Override.RowSelectorWidth = 18;
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColor2 = Color.FromArgb(81, 94, 102);
            e.Layout.Bands[0].Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.HeaderAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.HeaderAppearance.ForeColor = Color.White;
            e.Layout.Bands[0].Override.HeaderAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Override.HeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Override.RowSelectorAppearance.AlphaLevel = (short)1;
            e.Layout.Override.RowSelectorAppearance.BackColorAlpha = Infragistics.Win.Alpha.UseAlphaLevel;
            e.Layout.Override.RowSelectorAppearance.Image = 0;
            e.Layout.Override.RowSelectorAppearance.ImageAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.RowSpacingBefore = 5;
            e.Layout.Bands[0].Override.CellSpacing = 2;
            e.Layout.Bands[0].Override.CellPadding = 0;
            e.Layout.Bands[0].RowLayoutLabelPosition = Infragistics.Win.UltraWinGrid.LabelPosition.Top;
            e.Layout.Bands[0].RowLayoutLabelStyle = Infragistics.Win.UltraWinGrid.RowLayoutLabelStyle.Separate;
            e.Layout.Bands[0].Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.RaisedSoft;
            e.Layout.Bands[0].Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.None;
            e.Layout.Bands[0].Override.CellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.CellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.CellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.CellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.CellAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[0].Override.CellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.CellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.CellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Bands[0].Override.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.SelectedCellAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[0].Override.SelectedCellAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.SelectedCellAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.SelectedCellAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.SelectedCellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BorderColor3DBase = Color.White;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor = Color.FromArgb(207, 212, 215);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColor2 = Color.FromArgb(173, 182, 187);
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            e.Layout.Bands[0].Override.ActiveRowAppearance.AlphaLevel = (short)0;
            e.Layout.Bands[0].Override.ActiveRowAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Bands[0].Override.ActiveRowAppearance.ForeColor = Color.Black;
            e.Layout.Bands[0].Override.ActiveRowAppearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Override.ActiveRowAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            e.Layout.Bands[0].Override.RowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.RowAppearance.BorderColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BackColor = Color.Transparent;
            e.Layout.Bands[0].Override.SelectedRowAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
            e.Layout.Override.RowSelectorHeaderAppearance.BackColor = Color.FromArgb(173, 182, 187);
            e.Layout.Override.RowSelectorHeaderAppearance.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor = Color.Transparent;
            e.Layout.Override.RowSelectorHeaderAppearance.BorderColor3DBase = Color.Transparent;

            e.Layout.Bands[0].Columns["DESTI"].Hidden = false;
            e.Layout.Bands[0].Columns["DESTI"].Width = 200;
            e.Layout.Bands[0].Columns["DESTI"].Header.Caption = MDIMainForm.resourceMan.getString("mail_Desti", "");

        }

        private void grdMailAlive_Desti_BeforeRowsDeleted(object sender, Infragistics.Win.UltraWinGrid.BeforeRowsDeletedEventArgs e)
        {
            e.DisplayPromptMsg = false;
            if (MessageBox.Show(MDIMainForm.resourceMan.getString("pnlSetup_QuestionDelete", "Sei sicuro il destinatario selezionato?"), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                e.Cancel = true;
                return;
            }
            ModificaDatiMailAlive(null,null);
        }

        private void grdMailAlive_Desti_AfterRowActivate(object sender, System.EventArgs e)
        {
            grdMailAlive_Desti.ActiveRow.RowSelectorAppearance.Image = 1;
        }

        private void grdMailAlive_Desti_BeforeRowDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            grdMailAlive_Desti.ActiveRow.RowSelectorAppearance.Image = 0;
        }

        private void grdMailAlive_Desti_AfterEnterEditMode(object sender, System.EventArgs e)
        {
            grdMailAlive_Desti.ActiveRow.RowSelectorAppearance.Image = 4;
        }        
        
        private void AggiungiRigaVuota_MailAliveDesti()
        {
            System.Data.DataRow oRow = _dtMailAlive_Destinations.NewRow();
            _dtMailAlive_Destinations.Rows.Add(oRow);
        }

        private void EliminaRigaVuota_MailAliveDesti()
        {
            if (_dtMailAlive_Destinations.Rows[_dtMailAlive_Destinations.Rows.Count - 1]["DESTI"] == System.DBNull.Value)
            {
                _dtMailAlive_Destinations.Rows[_dtMailAlive_Destinations.Rows.Count - 1].Delete();
            }
        }

        #endregion


    }
}
