/*
 * Shows one instrument as a small panel with a caption, a status icon and a measure with its unit.
 * The constructor builds the slot list `_ctrlsMis` with one slot bound to the designer labels.
 * `SettaMisure` gives slots their IDs and units from data rows, and then `Misure` and `Parametri`
 * write values into the slots whose `idVar` matches. `Stato` and `CicloInCorso` both feed
 * `SettaIconaStato`, which picks the status icon. Mouse events, including those forwarded from the
 * child labels, drag the control when `Movable` is true and raise `OnChangePosition`; clicks raise
 * `OnSelection`. `Selected` switches the custom orange border that `OnPaint` redraws.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using Infragistics.Win.UltraWinToolTip;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.Misc;

namespace AlnoTia.ctrl
{
	/// <summary>
	/// Synoptic panel showing the state and the measure of an instrument.
	/// </summary>
	public class wt_SynopticCtrl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// One slot per displayed measure. Because it is a struct, any change to idVar must be
		/// written back into _ctrlsMis or it is lost.
		/// </summary>
		public struct CTRLMis
		{
			/// <summary>
			/// `Misure` and `Parametri` compare this ID by its string form, while `ExistMeasure`
			/// compares the Guid values directly.
			/// </summary>
			public Guid idVar;
			public UltraLabel mis;
			public UltraLabel udm;
			public UltraToolTipInfo descri;
		}

		/// <summary>
		/// Owns `imgConn` and `toolTipPanel`, which are created against it, so disposing it
		/// releases both.
		/// </summary>
		private System.ComponentModel.IContainer components;
        private ImageList imgConn;
		private string _sPath = string.Empty;
		/// <summary>
		/// Holds boxed `CTRLMis` values, so each read gives a copy. The label and tooltip fields
		/// are references, so text set through a copy still reaches the real label.
		/// </summary>
		private ArrayList _ctrlsMis = new ArrayList();

		/// <summary>
		/// Read only by `SettaIconaStato`.
		/// </summary>
		private AlnoTia.Dati.COSTANTI.StatoStrumento _statoCorrente;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipPanel;
		/// <summary>
		/// Colour of the selection border drawn by `DisegnaBordo`.
		/// </summary>
		private System.Drawing.Color _ColorSelection = System.Drawing.Color.Orange;
		private System.Drawing.Color _ColorMoving = System.Drawing.Color.Red;
		private bool _bCicloInCorso;

		public wt_SynopticCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The control starts with one slot bound to the designer labels. Until SettaMisure
			// assigns an ID, only an empty Guid matches it.
			CTRLMis ctrlMis = new CTRLMis();
			ctrlMis.idVar = Guid.Empty;
			ctrlMis.mis = this.wt_lblMis;
			ctrlMis.udm = this.wt_lblUdM;
			ctrlMis.descri = new UltraToolTipInfo();
			_ctrlsMis.Add(ctrlMis);
		}

		/// <summary>
		/// In this point, X carries `Top` and Y carries `Left`, both when read and when written.
		/// The point passed to `OnChangePosition` uses the same order.
		/// </summary>
		public Point Location
		{
			get { return new Point(this.Top, this.Left); }
			set { this.Top = value.X; this.Left = value.Y;}
		}

        /// <summary>
        /// Write-only: puts the same text in the caption and in its balloon tooltip.
        /// </summary>
        public string Nome
        {
            set
            {
                this.wt_caption.Text = value;
                UltraToolTipInfo Tip = new UltraToolTipInfo();
                Tip.ToolTipText = value;

                toolTipPanel.SetUltraToolTip(wt_caption, Tip);
            }
        }
        /// <summary>
        /// Write-only: the value becomes the tooltip of the status icon label.
        /// </summary>
        public string Path
        {
            set
            {
                UltraToolTipInfo Tip = new UltraToolTipInfo();
                Tip = new UltraToolTipInfo();
                Tip.ToolTipText = value;
                toolTipPanel.SetUltraToolTip(this.wt_lblStato, Tip);
            }
        }

        public bool CicloInCorso
        {
            set
            {
                // Store the flag first, because `SettaIconaStato` reads the field and not the
                // incoming value.
                _bCicloInCorso = value;
                SettaIconaStato();

            }
            get { return _bCicloInCorso; }
        }

        public AlnoTia.Dati.COSTANTI.StatoStrumento Stato
        {
            set 
            {
                _statoCorrente = value;
                SettaIconaStato(); 
            }
            get { return _statoCorrente; }
        }

		/// <summary>
		/// Write-only. The keys are not used; each value must be an `MDIMainForm.Misura`, and the
		/// first one of another type ends the update.
		/// </summary>
		public Hashtable Misure
		{
            set
            {

                // A null table or a value of another type ends the update silently, leaving labels
                // partly updated.
                try
                {
                                       // Counts the entries that matched a slot, for the early
                                       // exit below.
                                       int iT = 0;
                    IDictionaryEnumerator e = value.GetEnumerator();
                    while (e.MoveNext())
                    {
                        bool bFound = false;
                        for (int j = 0; j < this._ctrlsMis.Count && !bFound; j++)
                        {
                            // ID match decides which label receives the value. Entries with no
                            // matching slot are ignored.
                            if (((wt_SynopticCtrl.CTRLMis)_ctrlsMis[j]).idVar.ToString() == ((MDIMainForm.Misura)e.Value).idVar.ToString())
                            {
                                bFound = true;
                                iT++;
                                // No write-back is needed here, because only the referenced label
                                // changes and not the copy's own fields.
                                wt_SynopticCtrl.CTRLMis ctrlMis = (wt_SynopticCtrl.CTRLMis)this._ctrlsMis[j];
                                // Decimali 0 shows an integer, anything else shows one decimal,
                                // e.g. 21.46 shows as "21" or "21.5".
                                ctrlMis.mis.Text = ((MDIMainForm.Misura)e.Value).Decimali == 0 ? ((MDIMainForm.Misura)e.Value).Valore.ToString("#0") : ((MDIMainForm.Misura)e.Value).Valore.ToString("#0.0");
                            }
                        }
                        // Stops scanning once every slot has been updated, since later entries
                        // cannot match anything.
                        if (iT >= this._ctrlsMis.Count)
                            break;
                    }
                }
                catch {}
            }
		}
        /// <summary>
        /// Same matching and formatting as `Misure`, but the values must be
        /// `MDIMainForm.Parametro`.
        /// </summary>
        public Hashtable Parametri
        {
            set
            {
                try
                {
                    int iT = 0;
                    IDictionaryEnumerator e = value.GetEnumerator();
                    // Unlike Misure, this scans every entry even after all slots have matched.
                    while (e.MoveNext())
                    {
                        bool bFound = false;
                        for (int j = 0; j < this._ctrlsMis.Count && !bFound; j++)
                        {
                            if (((wt_SynopticCtrl.CTRLMis)_ctrlsMis[j]).idVar.ToString() == ((MDIMainForm.Parametro)e.Value).idVar.ToString())
                            {
                                bFound = true;
                                iT++;
                                wt_SynopticCtrl.CTRLMis ctrlMis = (wt_SynopticCtrl.CTRLMis)this._ctrlsMis[j];
                                ctrlMis.mis.Text = ((MDIMainForm.Parametro)e.Value).Decimali == 0 ? ((MDIMainForm.Parametro)e.Value).Valore.ToString("#0") : ((MDIMainForm.Parametro)e.Value).Valore.ToString("#0.0");
                            }
                        }

                    }
                }
                catch { }
            }
        }
		private void SettaIconaStato()
		{
			// Values are indexes into imgConn. States not listed keep the previous icon.
			switch(_statoCorrente)
			{
				case AlnoTia.Dati.COSTANTI.StatoStrumento.None:
					this.wt_lblStato.Appearance.Image = 0;
					break;
				case AlnoTia.Dati.COSTANTI.StatoStrumento.Disabilitato:
					this.wt_lblStato.Appearance.Image = 1;
					break;
				case AlnoTia.Dati.COSTANTI.StatoStrumento.Abilitato:
					// Enabled shows one icon when idle and another while a cycle is in progress.
					// CicloInCorso and Stato both recompute, so they can be set in either order.
					if(!this._bCicloInCorso)
						this.wt_lblStato.Appearance.Image = 2;
					else
						this.wt_lblStato.Appearance.Image = 4;
					break;
				case AlnoTia.Dati.COSTANTI.StatoStrumento.PreAllarme:
					this.wt_lblStato.Appearance.Image = 5;
					break;
				case AlnoTia.Dati.COSTANTI.StatoStrumento.Allarme:
				case AlnoTia.Dati.COSTANTI.StatoStrumento.ErrorMode:
				case AlnoTia.Dati.COSTANTI.StatoStrumento.ErrorRangeMode:
				case AlnoTia.Dati.COSTANTI.StatoStrumento.NoLinlk:
					this.wt_lblStato.Appearance.Image = 3;
					break;
			}
		}

		/// <summary>
		/// Returns true if any slot holds this ID. Before `SettaMisure` runs, passing `Guid.Empty`
		/// matches the constructor's slot.
		/// </summary>
		public bool ExistMeasure(System.Guid IDVar)
		{
			bool bFound = false;
			try
			{
				bool find = false;
				for (int iT = 0; iT < this._ctrlsMis.Count && !find; iT++)
				{
					if (((wt_SynopticCtrl.CTRLMis)_ctrlsMis[iT]).idVar == IDVar)
						find = true;
				}
				bFound = find;


			}
			catch
			{
			}
			return bFound;

		}
		/// <summary>
		/// True only when the slot list is empty.
		/// </summary>
		public bool NoneMeasure()
		{
			bool bOk = false;
			try
			{
				bOk = (this._ctrlsMis.Count == 0);
			}
			catch
			{
			}
			return bOk;
		}
		/// <summary>
		/// Each row needs `MIS_ID`, `DESCRI` and `UDM` columns. With one slot and three rows, only
		/// the first row is used. A null array throws from `GetLength`, because that call is
		/// outside the try.
		/// </summary>
		public void SettaMisure(DataRow[] Dettagli)
		{
			wt_SynopticCtrl.CTRLMis ctrlMis;
			// Rows beyond the number of slots are ignored, as are slots beyond the number of rows.
			for(int iR=0; iR< Dettagli.GetLength(0) && iR < _ctrlsMis.Count;iR++)
			{
				ctrlMis = (CTRLMis)(this._ctrlsMis[iR]);
				try
				{
					// A MIS_ID that is not a valid Guid throws here, and the rest of this slot's
					// setup is skipped.
					ctrlMis.idVar = new Guid(Dettagli[iR]["MIS_ID"].ToString());
					// The tooltip object is shared through the struct copy, so its text and its
					// binding to the measure label persist.
					ctrlMis.descri.ToolTipText = Dettagli[iR]["DESCRI"].ToString();
					this.toolTipPanel.SetUltraToolTip(ctrlMis.mis, ctrlMis.descri);
					ctrlMis.udm.Visible = true;
					ctrlMis.udm.Text = Dettagli[iR]["UDM"].ToString();
					ctrlMis.mis.Visible = true;
					// Shows the unit and the measure label, with the measure blank until a value
					// arrives through `Misure` or `Parametri`.
					ctrlMis.mis.Text = string.Empty;
				}
				catch
				{
				}
				// Write the modified struct copy back so the new idVar takes effect. This also
				// runs when the try failed part way, keeping whatever was set before the
				// exception.
				this._ctrlsMis[iR] = ctrlMis;
			}

		}
		/// <summary>
		/// Clears only the measure text; IDs, units, tooltips and visibility stay as `SettaMisure`
		/// left them.
		/// </summary>
		public void ResettaMisure()
		{
			wt_SynopticCtrl.CTRLMis ctrlMis;
			for(int iR=0; iR< _ctrlsMis.Count;iR++)
			{
				if(this._ctrlsMis[iR] != null)
				{
					ctrlMis = (CTRLMis)(this._ctrlsMis[iR]);
					ctrlMis.mis.Text = string.Empty;
					this._ctrlsMis[iR] = ctrlMis;
				}
			}
		}

		/// <remarks>
		/// Occurs when double-clicked
		/// </remarks>
		public delegate void ApriStrumentoEvent(string sID);
		public event ApriStrumentoEvent OnApriStrumento;

		/// <summary>
		/// Wired to the double-click of the control and of all four labels.
		/// </summary>
		private void wt_TPCCtrl_DoubleClick(object sender, System.EventArgs e)
		{
			// Passes the control's Name as the instrument identifier.
			if(this.OnApriStrumento != null)
				OnApriStrumento(this.Name);
		}
		
		public delegate void ApriZoomEvent(string sID);
		public event ApriZoomEvent OnApriZoom;

		/// <summary>
		/// Raises `OnApriZoom` with the control's `Name`, in the same way as the double-click.
		/// </summary>
		private void wt_TPCCtrl_Click(object sender, System.EventArgs e)
		{
			if(OnApriZoom != null)
				OnApriZoom(this.Name);
		}

		/// <remarks>
		/// Occurs when this control changes its position
		/// </remarks>
		public delegate void ChangePosition(wt_SynopticCtrl ctrl, Point p);
		/// <summary>
		/// The point carries `Top` in X and `Left` in Y, matching `Location`.
		/// </summary>
		public event ChangePosition OnChangePosition;
		public delegate void Selection(wt_SynopticCtrl ctrl);
		public event Selection OnSelection;

		/// <summary>
		/// Grab point set on mouse down and used as the reference offset on each move.
		/// </summary>
		Point _lastPos;

		bool _movable = false;

		[
		Description("Determine wheter or not the control can be moved by the user"),
		DefaultValue(false)
		]
		public bool Movable	{
			get {
				return _movable;
				
			}
			set { 
				_movable = value;

				// The hand cursor marks a movable control. Turning `Movable` off restores the
				// default cursor.
				this.Cursor = _movable ? Cursors.Hand : Cursors.Default;
				// Dragging only reacts to the left button and only when Movable is true.
				this.AllowDrop = value;
			}
		}
		bool _bSelected = false;
		[
		Description("Determine wheter or not the control was selected"),
		DefaultValue(false)
		]
		public bool Selected	{
			get {
				return _bSelected;
				
			}
			set { 
				_bSelected = value;
				// Routes through the `BorderStyle` override below, so selecting draws the orange
				// border and deselecting removes the native border.
				BorderStyle = value ? System.Windows.Forms.BorderStyle.FixedSingle : System.Windows.Forms.BorderStyle.None;
				this.Invalidate();
			}
		}
		private BorderStyle _BorderStyle = BorderStyle.None;
		public System.Windows.Forms.BorderStyle BorderStyle
		{
			get{return _BorderStyle;}
			set
			{
				_BorderStyle = value;
				// Instead of the native border, an orange border is drawn on the client area. It
				// must be redrawn on every paint, because drawing done outside OnPaint is erased.
				if(value == BorderStyle.FixedSingle)
				{
					// Suppresses the native border so that only the orange rectangle is visible.
					base.BorderStyle = BorderStyle.None;
					DisegnaBordo();
				}
				else
					base.BorderStyle = value;
			}
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Redraws the custom selection border after each repaint.
			DisegnaBordo();
		}
		private void DisegnaBordo()
		{
			if(_BorderStyle == BorderStyle.FixedSingle)
			{
				// Draws straight on the client area with its own `Graphics`, which is disposed
				// right after drawing.
				using(Graphics g = this.CreateGraphics())
					ControlPaint.DrawBorder(g, this.ClientRectangle, this._ColorSelection, ButtonBorderStyle.Solid);
			}
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			if(_movable && e.Button == MouseButtons.Left)
			{
				// Remembers the grab point in control coordinates, so each move shifts the control
				// by the pointer's offset from it.
				_lastPos = e.Location;
				this.Cursor = Cursors.Hand;
				// The background turns red while the button is held, and `OnMouseUp` sets it to
				// transparent.
				this.BackColor = Color.Red;
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);

			if(_movable && e.Button == MouseButtons.Left)
			{
				this.Cursor = Cursors.Default;
				// Restores the transparent background after the red used while dragging.
				this.BackColor = Color.Transparent;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			if(_movable && e.Button == MouseButtons.Left)
			{
				// Example: grabbed at X 10, pointer now at X 14, so Left grows by 4.
				this.Left = e.X + this.Left - _lastPos.X;
				// Same offset rule for the vertical axis: grabbed at Y 5, pointer now at Y 2, so
				// `Top` shrinks by 3.
				this.Top = e.Y + this.Top - _lastPos.Y;

				if(this.OnChangePosition != null)
					this.OnChangePosition.Invoke(this, new Point(this.Top, this.Left));
			}
		}

		private Infragistics.Win.Misc.UltraLabel wt_lblStato;
		private Infragistics.Win.Misc.UltraLabel wt_caption;
		private Infragistics.Win.Misc.UltraLabel wt_lblUdM;
		private Infragistics.Win.Misc.UltraLabel wt_lblMis;
		/// <summary>
		/// Wired to the click of the control and of each label, and passes this control to
		/// `OnSelection`.
		/// </summary>
		private void wt_SelectCtrl(object sender, System.EventArgs e)
		{
			if(this.OnSelection != null)
				this.OnSelection(this);

		}

		/// <summary>
		/// The child labels cover most of the surface, so their mouse events are forwarded to drive
		/// dragging.
		/// </summary>
		private void wt_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Forwarded coordinates are relative to the label that raised the event. Because mouse
			// down and the following moves come from the same label, the offset arithmetic in
			// `OnMouseMove` still gives the right shift.
			this.OnMouseDown(e);
		}

		private void wt_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.OnMouseMove(e);
		}

		private void wt_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.OnMouseUp(e);
		}
		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child labels belong to `Controls` and are disposed by `base.Dispose`. The component
			// container handles the image list and the tooltip manager.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(wt_SynopticCtrl));
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            this.imgConn = new System.Windows.Forms.ImageList(this.components);
            this.toolTipPanel = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.wt_lblStato = new Infragistics.Win.Misc.UltraLabel();
            this.wt_caption = new Infragistics.Win.Misc.UltraLabel();
            this.wt_lblMis = new Infragistics.Win.Misc.UltraLabel();
            this.wt_lblUdM = new Infragistics.Win.Misc.UltraLabel();
            this.SuspendLayout();
            // 
            // imgConn
            // 
            this.imgConn.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgConn.ImageStream")));
            this.imgConn.TransparentColor = System.Drawing.Color.Transparent;
            this.imgConn.Images.SetKeyName(0, "spenta mini.png");
            this.imgConn.Images.SetKeyName(1, "grigio mini.png");
            this.imgConn.Images.SetKeyName(2, "verde mini.png");
            this.imgConn.Images.SetKeyName(3, "rosso mini.png");
            this.imgConn.Images.SetKeyName(4, "azzurro mini.png");
            this.imgConn.Images.SetKeyName(5, "arancio mini.png");
            // 
            // toolTipPanel
            // 
            appearance13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.toolTipPanel.Appearance = appearance13;
            this.toolTipPanel.ContainingControl = this;
            this.toolTipPanel.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.BalloonTip;
            // 
            // wt_lblStato
            // 
            this.wt_lblStato.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance16.BackColor = System.Drawing.Color.Transparent;
            appearance16.Image = 0;
            appearance16.ImageHAlign = Infragistics.Win.HAlign.Right;
            appearance16.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.wt_lblStato.Appearance = appearance16;
            this.wt_lblStato.Cursor = System.Windows.Forms.Cursors.Hand;
            this.wt_lblStato.ImageList = this.imgConn;
            this.wt_lblStato.ImageSize = new System.Drawing.Size(19, 8);
            this.wt_lblStato.Location = new System.Drawing.Point(104, 2);
            this.wt_lblStato.Name = "wt_lblStato";
            this.wt_lblStato.Size = new System.Drawing.Size(19, 8);
            this.wt_lblStato.TabIndex = 30;
            this.wt_lblStato.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
            this.wt_lblStato.MouseMove += new System.Windows.Forms.MouseEventHandler(this.wt_MouseMove);
            this.wt_lblStato.Click += new System.EventHandler(this.wt_SelectCtrl);
            this.wt_lblStato.MouseDown += new System.Windows.Forms.MouseEventHandler(this.wt_MouseDown);
            this.wt_lblStato.MouseUp += new System.Windows.Forms.MouseEventHandler(this.wt_MouseUp);
            // 
            // wt_caption
            // 
            this.wt_caption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance9.ForeColor = System.Drawing.Color.White;
            appearance9.TextVAlignAsString = "Middle";
            this.wt_caption.Appearance = appearance9;
            this.wt_caption.BackColorInternal = System.Drawing.Color.Transparent;
            this.wt_caption.Cursor = System.Windows.Forms.Cursors.Hand;
            this.wt_caption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_caption.Location = new System.Drawing.Point(2, 2);
            this.wt_caption.Name = "wt_caption";
            this.wt_caption.Size = new System.Drawing.Size(102, 12);
            this.wt_caption.TabIndex = 31;
            this.wt_caption.Text = "... Strumento ....";
            this.wt_caption.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.wt_caption.WrapText = false;
            this.wt_caption.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
            this.wt_caption.MouseMove += new System.Windows.Forms.MouseEventHandler(this.wt_MouseMove);
            this.wt_caption.Click += new System.EventHandler(this.wt_SelectCtrl);
            this.wt_caption.MouseDown += new System.Windows.Forms.MouseEventHandler(this.wt_MouseDown);
            this.wt_caption.MouseUp += new System.Windows.Forms.MouseEventHandler(this.wt_MouseUp);
            // 
            // wt_lblMis
            // 
            appearance15.BackColor = System.Drawing.Color.Transparent;
            appearance15.FontData.BoldAsString = "True";
            appearance15.FontData.ItalicAsString = "False";
            appearance15.FontData.Name = "LcdD";
            appearance15.FontData.SizeInPoints = 16F;
            appearance15.ForeColor = System.Drawing.Color.Black;
            appearance15.TextHAlignAsString = "Center";
            appearance15.TextVAlignAsString = "Middle";
            this.wt_lblMis.Appearance = appearance15;
            this.wt_lblMis.Cursor = System.Windows.Forms.Cursors.Hand;
            this.wt_lblMis.Font = new System.Drawing.Font("LcdD", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wt_lblMis.Location = new System.Drawing.Point(42, 16);
            this.wt_lblMis.Name = "wt_lblMis";
            this.wt_lblMis.Size = new System.Drawing.Size(80, 23);
            this.wt_lblMis.TabIndex = 37;
            this.wt_lblMis.Text = "-44.4";
            this.wt_lblMis.Visible = false;
            this.wt_lblMis.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
            this.wt_lblMis.MouseMove += new System.Windows.Forms.MouseEventHandler(this.wt_MouseMove);
            this.wt_lblMis.Click += new System.EventHandler(this.wt_SelectCtrl);
            this.wt_lblMis.MouseDown += new System.Windows.Forms.MouseEventHandler(this.wt_MouseDown);
            this.wt_lblMis.MouseUp += new System.Windows.Forms.MouseEventHandler(this.wt_MouseUp);
            // 
            // wt_lblUdM
            // 
            appearance17.BackColor = System.Drawing.Color.Transparent;
            appearance17.FontData.BoldAsString = "True";
            appearance17.FontData.SizeInPoints = 8F;
            appearance17.ForeColor = System.Drawing.Color.Gray;
            appearance17.TextHAlignAsString = "Right";
            appearance17.TextVAlignAsString = "Middle";
            this.wt_lblUdM.Appearance = appearance17;
            this.wt_lblUdM.Cursor = System.Windows.Forms.Cursors.Hand;
            this.wt_lblUdM.Location = new System.Drawing.Point(2, 25);
            this.wt_lblUdM.Name = "wt_lblUdM";
            this.wt_lblUdM.Size = new System.Drawing.Size(40, 12);
            this.wt_lblUdM.TabIndex = 39;
            this.wt_lblUdM.Text = "RH%";
            this.wt_lblUdM.Visible = false;
            this.wt_lblUdM.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
            this.wt_lblUdM.MouseMove += new System.Windows.Forms.MouseEventHandler(this.wt_MouseMove);
            this.wt_lblUdM.Click += new System.EventHandler(this.wt_SelectCtrl);
            this.wt_lblUdM.MouseDown += new System.Windows.Forms.MouseEventHandler(this.wt_MouseDown);
            this.wt_lblUdM.MouseUp += new System.Windows.Forms.MouseEventHandler(this.wt_MouseUp);
            // 
            // wt_SynopticCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.wt_lblStato);
            this.Controls.Add(this.wt_lblUdM);
            this.Controls.Add(this.wt_caption);
            this.Controls.Add(this.wt_lblMis);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "wt_SynopticCtrl";
            this.Size = new System.Drawing.Size(125, 40);
            this.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
            this.Click += new System.EventHandler(this.wt_SelectCtrl);
            this.ResumeLayout(false);

		}
		#endregion
				
	}
}
