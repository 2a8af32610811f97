/*
 * Shows a read-only numeric editor with jump, page and step buttons on both sides. Each button
 * click reads the current value, moves it to MinVal or MaxVal, or by one or ten Steps, then clamps
 * it into that range and writes it back. Any value change raises ValoreCambiato. When
 * GridContainer is set, Tab is redirected to cell-by-cell navigation in that grid. DaiValore reads
 * the value back as a double.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;

namespace AlnoTia.ctrl
{
	/// <summary>
	/// wt_Spin is a User Control that displays a text box with
	/// up-down buttons.
	/// </summary>
	public class wt_Spin : System.Windows.Forms.UserControl
	{
		private double _dMin;
		private short _iDecimanli;
		private double _dMAX;
		private double _dStep;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor spin;
		private System.ComponentModel.Container components = null;

		#region Properties

		/// <summary>Minimum value of the wt_Spin.</summary>
		public double MinVal
		{
			get{return _dMin;}
			set{_dMin = value;}
		}

		/// <summary>Maximum value of the wt_Spin.</summary>
		public double MaxVal
		{
			get{return _dMAX;}
			set{_dMAX = value;}
		}

		/// <summary>Decimanli della variabile.</summary>
		public short Decimanli
		{
			get{return _iDecimanli;}
			set{_iDecimanli = value;}
		}

		/// <summary>Sets the decrement value of the wt_spin.</summary>
		public double Step
		{
			get{return _dStep;}
			set{_dStep = value;}
		}

		public double Valore
		{
			// Write-only, and it bypasses the MinVal/MaxVal clamp; read the value back through
			// DaiValore.
			set{spin.Value = value;}
		}


		private UltraGrid _grdParent;

		/// <summary>Grid organization.</summary>
		public UltraGrid GridContainer
		{
			get{return _grdParent;}
			set{_grdParent = value;}
		}
		#endregion

		/// <summary>Event Handler for the ValoreCambiato event.</summary>
		public delegate void ValoreCambiatoEvent ();

		public event ValoreCambiatoEvent ValoreCambiato;

		private void spin_ValueChanged(object sender, EventArgs e)
		{
			if (ValoreCambiato != null)
				ValoreCambiato();
		}


		/// <summary>Override the PreProcessMessage method of the parent.</summary>
		public override bool PreProcessMessage(ref Message msg)
		{
			const int WM_KEYDOWN = 0x0100;
			// Check if this is a KeyDown message?
			if(WM_KEYDOWN == msg.Msg)
			{
				// Check if Tab key was pressed?
				int wParam = msg.WParam.ToInt32();
				// 9 is the virtual-key code of Tab. Without a GridContainer the key is not handled
				// here.
				if(9 == wParam && null != _grdParent)
				{
        
					// Set focus to grid
					_grdParent.Focus();

					// Check Shift key is down?
					if(0 != (ModifierKeys & Keys.Shift))
						// Move to previous cell
						_grdParent.PerformAction(UltraGridAction.PrevCellByTab);
					else
						// Move to next cell
						_grdParent.PerformAction(UltraGridAction.NextCellByTab);

					// We handled it, so return true
					return true;
				}
			}
			
			return base.PreProcessMessage(ref msg);
		}

		public wt_Spin()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>Required method for the Designer support.</summary>
		private void InitializeComponent()
		{
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton("FIRST");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(wt_Spin));
            Infragistics.Win.UltraWinEditors.EditorButton editorButton2 = new Infragistics.Win.UltraWinEditors.EditorButton("PREVPAGE");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.AutoRepeatEditorButton autoRepeatEditorButton1 = new Infragistics.Win.UltraWinEditors.AutoRepeatEditorButton("PREV");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.AutoRepeatEditorButton autoRepeatEditorButton2 = new Infragistics.Win.UltraWinEditors.AutoRepeatEditorButton("NEXT");
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton3 = new Infragistics.Win.UltraWinEditors.EditorButton("NEXTPAGE");
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton4 = new Infragistics.Win.UltraWinEditors.EditorButton("LAST");
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            this.spin = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ((System.ComponentModel.ISupportInitialize)(this.spin)).BeginInit();
            this.SuspendLayout();
            // 
            // spin
            // 
            appearance2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance2.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance2.BackColorAlpha = Infragistics.Win.Alpha.Opaque;
            appearance2.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(212)))), ((int)(((byte)(215)))));
            appearance2.BackColorDisabled2 = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.TextHAlignAsString = "Center";
            appearance2.TextVAlignAsString = "Middle";
            this.spin.Appearance = appearance2;
            this.spin.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            appearance3.Image = ((object)(resources.GetObject("appearance2.Image")));
            editorButton1.Appearance = appearance3;
            editorButton1.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007Button;
            editorButton1.Key = "FIRST";
            appearance4.BackColor = System.Drawing.Color.Transparent;
            appearance4.Image = ((object)(resources.GetObject("appearance3.Image")));
            editorButton2.Appearance = appearance4;
            editorButton2.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007Button;
            editorButton2.Key = "PREVPAGE";
            appearance5.BackColor = System.Drawing.Color.Transparent;
            appearance5.Image = ((object)(resources.GetObject("appearance4.Image")));
            autoRepeatEditorButton1.Appearance = appearance5;
            autoRepeatEditorButton1.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007Button;
            autoRepeatEditorButton1.Interval = 100;
            autoRepeatEditorButton1.Key = "PREV";
            this.spin.ButtonsLeft.Add(editorButton1);
            this.spin.ButtonsLeft.Add(editorButton2);
            this.spin.ButtonsLeft.Add(autoRepeatEditorButton1);
            appearance6.BackColor = System.Drawing.Color.Transparent;
            appearance6.Image = ((object)(resources.GetObject("appearance5.Image")));
            autoRepeatEditorButton2.Appearance = appearance6;
            autoRepeatEditorButton2.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007Button;
            autoRepeatEditorButton2.Interval = 100;
            autoRepeatEditorButton2.Key = "NEXT";
            appearance7.BackColor = System.Drawing.Color.Transparent;
            appearance7.Image = ((object)(resources.GetObject("appearance6.Image")));
            editorButton3.Appearance = appearance7;
            editorButton3.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007Button;
            editorButton3.Key = "NEXTPAGE";
            appearance8.BackColor = System.Drawing.Color.Transparent;
            appearance8.Image = ((object)(resources.GetObject("appearance7.Image")));
            editorButton4.Appearance = appearance8;
            editorButton4.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007Button;
            editorButton4.Key = "LAST";
            this.spin.ButtonsRight.Add(autoRepeatEditorButton2);
            this.spin.ButtonsRight.Add(editorButton3);
            this.spin.ButtonsRight.Add(editorButton4);
            this.spin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spin.Location = new System.Drawing.Point(0, 0);
            this.spin.Name = "spin";
            this.spin.ReadOnly = true;
            this.spin.Size = new System.Drawing.Size(196, 17);
            this.spin.TabIndex = 0;
            this.spin.Text = "0";
            this.spin.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.spin.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.spin.ValueChanged += new System.EventHandler(this.spin_ValueChanged);
            this.spin.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.spin_EditorButtonClick);
            // 
            // wt_Spin
            // 
            this.Controls.Add(this.spin);
            this.Name = "wt_Spin";
            this.Size = new System.Drawing.Size(196, 17);
            ((System.ComponentModel.ISupportInitialize)(this.spin)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>Chiamato quando viene premuto un bottone dello spin..</summary>
		private void spin_EditorButtonClick(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
		{
			double min = _dMin;
			double max = _dMAX;

			// If the editor value does not parse, stepping starts from MinVal.
			double val = min;
			try
			{
				val = double.Parse(e.Button.Editor.Value.ToString());
			}
			catch
			{
			}

			switch(e.Button.Key)
			{
				case "FIRST":
					val = min; 
					break;
				case "LAST":
					val = max;
					break;
				case "NEXT":
					val += _dStep;
					break;
				case "PREV":
					val -= _dStep;
					break;
				case "PREVPAGE":
					// A page is ten steps: with Step 0.5, PREVPAGE from 8 gives 3.
					val -= 10 * _dStep;
					break;
				case "NEXTPAGE":
					val += 10 * _dStep;
					break;
			}

			// Clamps the result: with MinVal 0, MaxVal 10 and Step 1, NEXTPAGE from 7 gives 17,
			// which becomes 10.
			if (val < _dMin)
			{
				val = _dMin;
			}
			else if (val > _dMAX)
			{
				val = _dMAX;
			}

			e.Button.Editor.Value = val;
		}

		/// <summary>Ritorna il valore.</summary>
		public double DaiValore()
		{
			double valore = 0;
			try
			{
				// Parsing uses the current culture. Failure yields 0, not MinVal.
				valore = double.Parse(spin.Value.ToString());
			}
			catch
			{
				valore = 0;
			}
			return valore;
		}
	}
}
