/*
 * Displays one instrument as a small draggable tile with a caption, a status lamp whose image
 * depends on Stato and CicloInCorso, and one reading label with its unit. The host first calls
 * SettaMisure to bind the reading slot to a variable id and unit, then pushes values through
 * Misure or Parametri, which find the slot by id and format the number. Slots live in _ctrlsMis as
 * boxed CTRLMis structs, so a change to a field such as idVar must be written back into the list.
 * Mouse events from the child labels are forwarded to the tile, so dragging, selecting and
 * double-clicking work anywhere on it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using AlnoTia.Dati;

namespace AlnoTia.ctrl
{
	/// <summary>
	/// Descrizione di riepilogo per wt_SynopticCtrl.
	/// </summary>
	public class wt_SynopticCtrl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Both delegates carry the control's Name as the identifier passed to the host.
		/// </summary>
		public delegate void ApriStrumentoEvent(string sID);
		public delegate void ApriZoomEvent(string sID);
		/// <summary>
		/// Ties one variable id to the labels that show its value and unit and to the tooltip that
		/// shows its description; idVar stays Guid.Empty until SettaMisure binds it.
		/// </summary>
		public struct CTRLMis
		{
			public Guid idVar;
			public Infragistics.Win.Misc.UltraLabel mis;
			public Infragistics.Win.Misc.UltraLabel udm;
			public Infragistics.Win.UltraWinToolTip.UltraToolTipInfo descri;
		}

		#region Membri privati
			// Definizione delle variabili private per la gestione delle finestre 
			private string		_sPath	= string.Empty;	
			/// <summary>
			/// Holds CTRLMis values boxed as objects; reading an entry gives a copy, so changed
			/// struct fields only persist after assigning the copy back to the same index.
			/// </summary>
			private ArrayList	_ctrlsMis	=	new ArrayList();
			private AlnoTia.Dati.COSTANTI.StatoStrumento _statoCorrente = AlnoTia.Dati.COSTANTI.StatoStrumento.None;
			private bool		_bCicloInCorso	=	false;
			#endregion Membri privati

		#region Costruttore
			//Costruttore di classe
			public wt_SynopticCtrl()
			{
				// Inizializzazione delle componenti
				InitializeComponent();

				//Inserimento delle coordinate di default dei controlli
				CTRLMis ctrlMis		= new CTRLMis();
				ctrlMis.idVar	= Guid.Empty;
				ctrlMis.mis		= wt_lblMis;
				ctrlMis.udm		= wt_lblUdM;
				ctrlMis.descri	= new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo(); 

				_ctrlsMis.Add (ctrlMis);
			}
		#endregion Costruttore

		#region Metodi pubblici
			public Point Location 
			{
				get{ return new Point(Top, Left);}
				set{Top = value.X;Left = value.Y;}
			}
			/// <summary>
			/// The caption does not wrap and is 102 pixels wide, so a long name is clipped; the
			/// same text is set as the caption's tooltip so the full name can still be read.
			/// </summary>
			public string Nome
			{
				set
				{
					wt_caption.Text = value;

					Infragistics.Win.UltraWinToolTip.UltraToolTipInfo pNome = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
					pNome.ToolTipText = value;

					toolTipPanel.SetUltraToolTip(wt_caption, pNome);
				}
			}
			/// <summary>
			/// The value is only shown as the lamp's tooltip; it is not stored.
			/// </summary>
			public string Path
			{
				set
				{
					//Percorso del panel
					Infragistics.Win.UltraWinToolTip.UltraToolTipInfo pPath = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
					pPath = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
					pPath.ToolTipText = value;

					toolTipPanel.SetUltraToolTip(wt_lblStato, pPath);
				}
			}
			
			//Gestione del ciclo in corso e delle variabili allineate
			public bool CicloInCorso
			{
				get{return _bCicloInCorso;}
				set
				{
					// The flag only changes the lamp while the state is Abilitato, where it
					// selects the light blue image instead of the green one.
					_bCicloInCorso = value;
					//Setta l'icona di ciclo in corso
					SettaIconaStato();
				}
			}
			public AlnoTia.Dati.COSTANTI.StatoStrumento Stato
			{
				get{return _statoCorrente;}
				set
				{
					// The lamp is refreshed before the readings are cleared, so a disabled,
					// failing or unreachable instrument shows its lamp and a blank value together.
					_statoCorrente = value;
					//Setta l'icona di ciclo in corso
					SettaIconaStato();

					//Gestione stato strumento
					if(_statoCorrente == AlnoTia.Dati.COSTANTI.StatoStrumento.Disabilitato ||
						_statoCorrente == AlnoTia.Dati.COSTANTI.StatoStrumento.ErrorMode ||
						_statoCorrente == AlnoTia.Dati.COSTANTI.StatoStrumento.ErrorRangeMode ||
						_statoCorrente == AlnoTia.Dati.COSTANTI.StatoStrumento.NoLinlk)
					{
						ResettaMisure();
					}
				}
			}

			/// <summary>
			/// Walks every incoming entry and compares its idVar, as a string, with each bound
			/// slot; a match writes the value with one decimal when Decimali is non-zero, otherwise
			/// none, so 7 with Decimali 2 shows "7.0". Any exception, such as a value that is not a
			/// Misura, ends the update silently and keeps what was already written.
			/// </summary>
			public Hashtable Misure
			{
				set
				{
					try 
					{
						int iTot =0;

						IDictionaryEnumerator enumerator = value.GetEnumerator();
						while(enumerator.MoveNext())
						{
							bool b = false;
                            //Controlla se esiste la variabile 
                            for (int i = 0; i < _ctrlsMis.Count && b == false; i++)
                            {
                                CTRLMis pItem = (CTRLMis)_ctrlsMis[i];
                                string var = pItem.idVar.ToString();
                                MDIMainForm.Misura val = (MDIMainForm.Misura)enumerator.Value;
                                if (var == val.idVar.ToString())
                                {
                                    b = true;
                                    iTot++;
                                    // Only the label reached through the copy is changed; the
                                    // label is a reference, so no write-back into the list is
                                    // needed here.
                                    if (((MDIMainForm.Misura)enumerator.Value).Decimali != 0)
                                        ((CTRLMis)_ctrlsMis[i]).mis.Text = ((MDIMainForm.Misura)enumerator.Value).Valore.ToString("#0.0");
                                    else
                                        ((CTRLMis)_ctrlsMis[i]).mis.Text = ((MDIMainForm.Misura)enumerator.Value).Valore.ToString("#0");
                                }
                            }
							// Stops scanning the table once every slot has been matched; with one
							// slot, the first matching entry ends the loop.
							if (iTot >= _ctrlsMis.Count) break;
						}
					}
					catch
					{
					}
				}
			}

			/// <summary>
			/// Same matching and formatting as Misure, but the table values are Parametro objects.
			/// </summary>
			public Hashtable Parametri
			{
				set
				{
					try 
					{
						int iTot =0;

						IDictionaryEnumerator enumerator = value.GetEnumerator();
						while(enumerator.MoveNext())
						{
                            bool b = false;
                            //Controlla se esiste la variabile 
                            for (int i = 0; i < _ctrlsMis.Count && b == false; i++)
                            {
                                CTRLMis pItem = (CTRLMis)_ctrlsMis[i];
                                string var = pItem.idVar.ToString();
                                MDIMainForm.Parametro val = (MDIMainForm.Parametro)enumerator.Value;
                                if (var == val.idVar.ToString())
                                {
                                    b = true;
                                    iTot++;
                                    if (((MDIMainForm.Parametro)enumerator.Value).Decimali != 0)
                                        ((CTRLMis)_ctrlsMis[i]).mis.Text = ((MDIMainForm.Parametro)enumerator.Value).Valore.ToString("#0.0");
                                    else
                                        ((CTRLMis)_ctrlsMis[i]).mis.Text = ((MDIMainForm.Parametro)enumerator.Value).Valore.ToString("#0");
                                }
                            }
                        }
					}
					catch
					{
					}
				}
			}
		#endregion Metodi pubblici

		#region Metodi privati
			/// <summary>
			/// The numbers are indexes into imgConn, whose images are named spenta, grigio, verde,
			/// rosso, azzurro and arancio for indexes 0 to 5; a state without a case leaves the
			/// current image.
			/// </summary>
			private void SettaIconaStato()
			{
				switch (_statoCorrente)
				{
					case AlnoTia.Dati.COSTANTI.StatoStrumento.None:
						//Spenta
						wt_lblStato.Appearance.Image = 0;
						break;				
					case AlnoTia.Dati.COSTANTI.StatoStrumento.Disabilitato:
						//Grigia
						wt_lblStato.Appearance.Image = 1;
						break;				
					case AlnoTia.Dati.COSTANTI.StatoStrumento.Abilitato:
						if (_bCicloInCorso == false)
						{
							//Verde
							wt_lblStato.Appearance.Image = 2;
						}
						else
						{
							//Azzurra
							wt_lblStato.Appearance.Image = 4;
						}
						break;				
					case AlnoTia.Dati.COSTANTI.StatoStrumento.PreAllarme:
						//Arancio
						wt_lblStato.Appearance.Image = 5;
						break;				
					case AlnoTia.Dati.COSTANTI.StatoStrumento.Allarme:
					case AlnoTia.Dati.COSTANTI.StatoStrumento.ErrorMode:
					case AlnoTia.Dati.COSTANTI.StatoStrumento.ErrorRangeMode:
                    case AlnoTia.Dati.COSTANTI.StatoStrumento.NoLinlk:
						//Rossa
						wt_lblStato.Appearance.Image = 3;
						break;				
				}
			}

			/// <summary>
			/// Compares against the ids set by SettaMisure; before that call the only slot holds
			/// Guid.Empty, so ExistMeasure(Guid.Empty) returns true.
			/// </summary>
			public bool ExistMeasure(Guid IDVar)
			{
				bool bOk = false;

				try
				{
                    bool b = false;
                    //Controlla se esiste la variabile 
                    for (int i = 0; i < _ctrlsMis.Count && b == false; i++)
                    {
                        if (((CTRLMis)_ctrlsMis[i]).idVar == IDVar)
                        {
                            b = true;
                        }
                    }

                    bOk = b;
                }
				catch
				{
				}
			
				return bOk;
			}

			/// <summary>
			/// True only when no slot exists; the constructor always adds one.
			/// </summary>
			public bool NoneMeasure()
			{
				bool bOk = false;

				try
				{
					bOk = _ctrlsMis.Count == 0;
				}
				catch
				{
				}
			
				return bOk;
			}

			#region Ridimensionamento del C:\PROGETTI\ALNOTIA\AlnoTiaClient\alnotia\ctrl\wt_SynopticCtrl.cs

			/// <summary>
			/// Metodo che ridimenziona le label delle misure sulla base della quantità dei parametri gestibili dallo strumento
			/// </summary>
			/// <param name="Dettagli">DataRow dei dettagli</param>
			public void SettaMisure(DataRow[] Dettagli)
			{
				//Recupera tutte le variabili associate a questo strumento
				CTRLMis pItem;
				// Binds rows to slots in order and stops at the shorter of the two, so with the
				// single slot created by the constructor only the first row is used.
				for (int i = 0; i < Dettagli.GetLength(0) && i < _ctrlsMis.Count; i++)
				{
					pItem = (CTRLMis)_ctrlsMis[i];
					try
					{
						// A row whose MIS_ID is not a valid Guid throws here; the catch skips the
						// rest, so that slot keeps its labels hidden and its previous id.
						pItem.idVar = new Guid(Dettagli[i]["MIS_ID"].ToString());
						pItem.descri.ToolTipText = Dettagli[i]["DESCRI"].ToString();

						toolTipPanel.SetUltraToolTip(pItem.mis, pItem.descri);

						pItem.udm.Visible = true;
						pItem.udm.Text = Dettagli[i]["UDM"].ToString();
						pItem.mis.Visible = true;
						pItem.mis.Text = string.Empty;
					}
					catch
					{
					}
					finally
					{
						// Runs even after a failure, storing back the copy so that an id assigned
						// before the failure is kept.
						_ctrlsMis[i] = pItem;
					}
				}
			}

			#endregion Ridimensionamento del C:\PROGETTI\ALNOTIA\AlnoTiaClient\alnotia\ctrl\wt_SynopticCtrl.cs

			/// <summary>
			/// Blanks only the value text; the id, unit and visibility stay as SettaMisure left
			/// them.
			/// </summary>
			public void ResettaMisure()
			{
				CTRLMis pItem;
				for (int i = 0; i < _ctrlsMis.Count; i++)
				{
					if(_ctrlsMis[i] != null)
					{
						pItem = (CTRLMis)_ctrlsMis[i];
						pItem.mis.Text = string.Empty;
						_ctrlsMis[i] = pItem;
					}
				}
			}
		#endregion Metodi privati
		#region Eventi e dichiarazioni di delegati
			///<summary>
			///Evento che indica l'apertura dello strumento
			///</summary>
			public event ApriStrumentoEvent OnApriStrumento;
			private void wt_TPCCtrl_DoubleClick(object sender, System.EventArgs e)
			{
				// A double-click also raises Click first, so the host receives OnSelection before
				// this event.
				if(OnApriStrumento != null) OnApriStrumento(Name);
			}

			///<summary>
			///Evento che indica l'apertura dello zoom
			///</summary>
			public event ApriZoomEvent OnApriZoom;
			private void wt_TPCCtrl_Click(object sender, System.EventArgs e)
			{
				if(OnApriZoom != null) OnApriZoom(Name);
			}

			#region Gestione Spostamento - ChangePosition evento

			/// <summary>
			/// Raised on every mouse move while a drag is in progress, not only when the button is
			/// released.
			/// </summary>
			public delegate void ChangePosition(wt_SynopticCtrl ctrl, Point p);
			public event ChangePosition OnChangePosition;
			public delegate void Selection(wt_SynopticCtrl ctrl);
			public event Selection OnSelection;

			#region Movimento

			[Description("Determine wheter or not the control can be moved by the user")]
			[DefaultValue(false)]
			public bool Movable{
				get{ return _movable; }
				set{ 
					_movable = value;
					// AllowDrop follows the same flag, so a movable tile also accepts
					// drag-and-drop.
					this.Cursor = _movable? System.Windows.Forms.Cursors.Hand : Cursors.Default;
					this.AllowDrop = value;
				} 
			}
			private bool _movable = false;
			
			[Description("Determine wheter or not the control was selected")]
			[DefaultValue(false)]
			public bool Selected{
				get{ return _bSelected; }
				set{ 
					_bSelected = value; 
					// Goes through this class's BorderStyle, which draws the orange selection
					// frame itself instead of the standard single border.
					BorderStyle = value? BorderStyle.FixedSingle : BorderStyle.None;
					this.Invalidate();
					
				} 
			}
			private bool _bSelected =false;
			#endregion Movimento

			protected override void OnMouseDown( MouseEventArgs e)
			{
				base.OnMouseDown( e );
				if( !_movable )
					return;
				 
				// The grab point is kept in the coordinates of whichever child label received the
				// press; that label keeps the mouse capture, so later moves arrive in the same
				// coordinates.
				if( e.Button == MouseButtons.Left   ){
					this._lastPos = e.Location;
					this.Cursor = System.Windows.Forms.Cursors.Hand;
					this.BackColor = _ColorMoving;
					return;
				}
			}

			protected override void OnMouseUp(MouseEventArgs e)
			{
				base.OnMouseUp (e);
				if( !_movable )
					return;

				if( e.Button == MouseButtons.Left    ){
					this.Cursor = Cursors.Default;
					this.BackColor = Color.Transparent;
					return;
				}
			}


			protected override void OnMouseMove( MouseEventArgs e)
			{
				base.OnMouseMove( e );
				if( !_movable )
					return;

				if( e.Button == MouseButtons.Left ){
					// Shifts the tile by how far the pointer moved from the grab point: grabbed at
					// X 10, pointer now at X 14 moves Left by 4. After the move the pointer sits
					// at the grab point again, so _lastPos needs no update.
					this.Left = e.X + this.Left - this._lastPos.X; 
					this.Top  = e.Y + this.Top - this._lastPos.Y; 
					if (OnChangePosition != null) OnChangePosition(this, new Point(Top, Left));
				} 
			}
			private Point _lastPos;


			#endregion Gestione Spostamento - ChangePosition evento

			/// <summary>
			/// Evento per Click su control, per selezionare un parametro
			/// </summary>
			private void wt_SelectCtrl(object sender, EventArgs e)
			{
				// Wired to the Click of the tile and of every child label, so a click anywhere on
				// the tile selects it.
				if (OnSelection != null) OnSelection(this);
			}

			//Inoltro degli eventi del mouse delle label al controllo
			private void wt_MouseDown(object sender, MouseEventArgs e)
			{
				// Calls the tile's override directly, so the tile's handlers see coordinates
				// relative to the label that was pressed.
				OnMouseDown(e);
			}

			private void wt_MouseMove(object sender, MouseEventArgs e)
			{
				OnMouseMove(e);
			}

			private void wt_MouseUp(object sender, MouseEventArgs e)
			{
				OnMouseUp(e);
			}

            #region Selezione

			/// <summary>
			/// FixedSingle is never passed to the base control; base stays borderless and the frame
			/// is drawn in _ColorSelection instead, while other styles go straight to the base.
			/// </summary>
			public BorderStyle BorderStyle 
			{
				get { return _BorderStyle; }
				set	{ 
				    _BorderStyle = value;
                    if (value == BorderStyle.FixedSingle)
                    {
                        base.BorderStyle = BorderStyle.None;
                        DisegnaBordo();
                    }
                    else
                    {
                        base.BorderStyle = value;
                    }
				}
			}

			/// <summary>
			/// Redraws the selection frame after every paint, since the base paint would otherwise
			/// cover it.
			/// </summary>
			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint (e);
				DisegnaBordo();
			}
			private void DisegnaBordo()
			{
				if (_BorderStyle == BorderStyle.FixedSingle)
				{
					using (Graphics g = this.CreateGraphics())
					{
						ControlPaint.DrawBorder(
							g,
							this.ClientRectangle,
							_ColorSelection,
							System.Windows.Forms.ButtonBorderStyle.Solid);
					}
				}
			}
			BorderStyle _BorderStyle = BorderStyle.None;
			Color _ColorSelection = Color.Orange;
			Color _ColorMoving = Color.Red;

			#endregion Selezione

		#endregion Eventi e dichiarazioni di delegati

		#region Codice generato da Progettazione Windows Form
			/// <summary>
			/// Liberare le risorse in uso.
			/// </summary>
			protected override void Dispose( bool disposing )
			{
				// The container owns imgConn and toolTipPanel, so disposing it releases both.
				if( disposing )
				{
					if(components != null)
					{
						components.Dispose();
					}
				}
				base.Dispose( disposing );
			}

			#region Codice generato da Progettazione componenti
			/// <summary>
			/// Metodo necessario per il supporto della finestra di progettazione.
			/// Non modificare il contenuto del metodo con l'editor di codice.
			/// </summary>
			private void InitializeComponent()
			{
                this.components = new System.ComponentModel.Container();
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(wt_SynopticCtrl));
                Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
                Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
                Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
                Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
                Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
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
                appearance2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
                this.toolTipPanel.Appearance = appearance2;
                this.toolTipPanel.ContainingControl = this;
                this.toolTipPanel.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Standard;
                // 
                // wt_lblStato
                // 
                this.wt_lblStato.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
                appearance3.BackColor = System.Drawing.Color.Transparent;
                appearance3.Image = 0;
                appearance3.ImageHAlign = Infragistics.Win.HAlign.Right;
                appearance3.ImageVAlign = Infragistics.Win.VAlign.Top;
                this.wt_lblStato.Appearance = appearance3;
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
                appearance5.ForeColor = System.Drawing.Color.White;
                appearance5.TextVAlign = Infragistics.Win.VAlign.Middle;
                this.wt_caption.Appearance = appearance5;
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
                appearance6.BackColor = System.Drawing.Color.Transparent;
                appearance6.FontData.BoldAsString = "True";
                appearance6.FontData.ItalicAsString = "False";
                appearance6.FontData.Name = "LcdD";
                appearance6.FontData.SizeInPoints = 16F;
                appearance6.ForeColor = System.Drawing.Color.Black;
                appearance6.TextHAlign = Infragistics.Win.HAlign.Center;
                appearance6.TextVAlign = Infragistics.Win.VAlign.Middle;
                this.wt_lblMis.Appearance = appearance6;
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
                appearance9.BackColor = System.Drawing.Color.Transparent;
                appearance9.FontData.BoldAsString = "True";
                appearance9.FontData.SizeInPoints = 8F;
                appearance9.ForeColor = System.Drawing.Color.Gray;
                appearance9.TextHAlign = Infragistics.Win.HAlign.Right;
                appearance9.TextVAlign = Infragistics.Win.VAlign.Middle;
                this.wt_lblUdM.Appearance = appearance9;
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
			#endregion Codice generato da Progettazione componenti
            #endregion Codice generato da Progettazione Windows Form
            /// <summary>
            /// Created in InitializeComponent; the four labels are the tile's children, and
            /// wt_lblMis and wt_lblUdM are the parts the constructor puts into the first slot.
            /// </summary>
            private System.ComponentModel.IContainer components;
            private System.Windows.Forms.ImageList imgConn;
            private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipPanel;
            private Infragistics.Win.Misc.UltraLabel wt_lblStato;
            private Infragistics.Win.Misc.UltraLabel wt_caption;
            private Infragistics.Win.Misc.UltraLabel wt_lblUdM;
            private Infragistics.Win.Misc.UltraLabel wt_lblMis;
        }
}
