/*
 * Drives one instrument tile: a status image, a caption, three numeric readings and eleven icon
 * slots. The constructor binds the designer's labels and picture boxes into two ArrayLists of
 * structs, and SettaMisure and SettaIcone then give those slots variable Guids, texts and image
 * numbers taken from DataRows. After that the caller pushes Hashtables through the write-only
 * properties Uscite, Ingressi, IngressiAllarme, Misure and Parametri, which match each slot's Guid
 * and redraw an image or a label. Stato picks the status image and, in the disabled, error and
 * no-link states, clears icons and readings, while Uscite and Ingressi drop updates in those
 * states. Slots are structs boxed in ArrayLists, so each change reads a copy, edits it and writes
 * it back. Double-clicks raise OnApriStrumento with the control's Name.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using AlnoTia.Dati;
using System.Data;

namespace AlnoTia.ctrl
{
	/// <summary>
	/// Per-slot state lives in _ctrlsMis and _ctrlsIco rather than in the controls, and every
	/// method reaches a control through its slot index.
	/// </summary>
	public class wt_SynopticZoomCtrl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Status strip images, indexed 0 to 5 by SettaIconaStato and shown in wt_lblStato.
		/// </summary>
		private System.Windows.Forms.ImageList imgConn;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipPanel;
		/// <summary>
		/// On images. The same nrIco indexes this list and imgDisabled, so both lists must keep
		/// matching positions.
		/// </summary>
		private System.Windows.Forms.ImageList imgEnabled;
		/// <summary>
		/// Off images, indexed by nrIco exactly like imgEnabled, and also used as the no-alarm
		/// image by SettaIcona_statoAllarme.
		/// </summary>
		private System.Windows.Forms.ImageList imgDisabled;
		private Infragistics.Win.Misc.UltraLabel wt_lblStato;
		private Infragistics.Win.Misc.UltraLabel wt_caption;
		private Infragistics.Win.Misc.UltraLabel wt_lblUdM1;
		private Infragistics.Win.Misc.UltraLabel wt_Descri1;
		private Infragistics.Win.Misc.UltraLabel wt_lblMis1;
		private Infragistics.Win.Misc.UltraLabel wt_lblUdM2;
		private Infragistics.Win.Misc.UltraLabel wt_Descri2;
		private Infragistics.Win.Misc.UltraLabel wt_lblMis2;
		private Infragistics.Win.Misc.UltraLabel wt_lblMis3;
		private Infragistics.Win.Misc.UltraLabel wt_Descri3;
		private Infragistics.Win.Misc.UltraLabel wt_lblUdM3;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic10;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic8;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic7;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic5;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic11;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic6;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic4;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic3;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic2;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic1;
		private System.Windows.Forms.ImageList imgNone;
		private Infragistics.Win.UltraWinEditors.UltraPictureBox wt_ic9;
		private Infragistics.Win.Misc.UltraLabel lblNr;
		/// <summary>
		/// Alarm images, indexed by the slot's nrIco when SettaIcona_statoAllarme draws an active
		/// alarm.
		/// </summary>
		private System.Windows.Forms.ImageList imgTWMIO_Alarms;

		/// <summary>
		/// Changed only through Stato, and read by every method that decides whether to draw or
		/// clear an image.
		/// </summary>
		private AlnoTia.Dati.COSTANTI.StatoStrumento _statoCorrente;
		/// <summary>
		/// Only used by SettaIconaStato to choose between the two enabled images.
		/// </summary>
		private bool _bCicloInCorso = false;

		#region strutture di comodo
		/// <summary>
		/// One icon slot. idVar, nrIco and toolTip describe the normal variable, and the _pr fields
		/// an optional priority variable. current_idVar records which of the two the image shows,
		/// so Uscite can tell when to switch.
		/// </summary>
		public struct CTRLIco
		{
			/// <summary>
			/// Guid.Empty marks an unassigned slot; Uscite skips such slots and AnnullaIcone resets
			/// every slot to it.
			/// </summary>
			public System.Guid idVar;
			/// <summary>
			/// Set by IngressiAllarme when the alarm table holds this slot's idVar, and cleared by
			/// AnnullaIcone.
			/// </summary>
			public bool isAlarm;

			public Infragistics.Win.UltraWinEditors.UltraPictureBox ico;
			/// <summary>
			/// Last on/off value drawn. Uscite compares the incoming value with it to avoid
			/// redrawing an unchanged icon.
			/// </summary>
			public bool bStato;
			/// <summary>
			/// Index into the image lists. The constructor sets -1, so a slot cannot be drawn until
			/// SettaIcone assigns a number.
			/// </summary>
			public int nrIco;
			public string toolTip;

			//ICONA PRIORITARIA
			public System.Guid idVar_pr;
			public string toolTip_pr;
			public int nrIco_pr;

			/// <summary>
			/// Equal to idVar_pr after a priority draw and to idVar after a normal draw.
			/// </summary>
			public System.Guid current_idVar;
		}

		/// <summary>
		/// One reading: its variable plus the value, unit and description labels.
		/// </summary>
		public struct CTRLMis
		{
			/// <summary>
			/// Guid.Empty until SettaMisure assigns a variable to this reading.
			/// </summary>
			public System.Guid idVar;
			public Infragistics.Win.Misc.UltraLabel mis;
			public Infragistics.Win.Misc.UltraLabel udm;
			public Infragistics.Win.Misc.UltraLabel descri;
		}
		#endregion

		#region variabili di comodo
		/// <summary>
		/// Capacities only; the constructor adds three measure slots and eleven icon slots, and the
		/// position in the list is the slot number.
		/// </summary>
		private System.Collections.ArrayList _ctrlsMis = new System.Collections.ArrayList(3);
		private System.Collections.ArrayList _ctrlsIco = new System.Collections.ArrayList(10);

		#endregion

		#region proprietà
		private bool _bIsIO =false;
		/// <summary>
		/// Widens the input slots from slot 9 alone to slots 7 to 9.
		/// </summary>
		public bool IsIO 
		{
			get{return _bIsIO;}
			set{_bIsIO = value;}
		}

		/// <summary>
		/// Write-only; the caption text and its tooltip always hold the same string.
		/// </summary>
		public string Nome
		{
			set
			{
				this.wt_caption.Text = value;
				// The tooltip shows the full name, since the caption does not wrap.
				Infragistics.Win.UltraWinToolTip.UltraToolTipInfo toolTip =new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
				toolTip = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
				toolTip.ToolTipText = value;
				toolTipPanel.SetUltraToolTip(this.wt_caption ,toolTip);
			}
		}
        /// <summary>
        /// Write-only and not stored anywhere else in the control.
        /// </summary>
        public string Path
        {
            set
            {
                Infragistics.Win.UltraWinToolTip.UltraToolTipInfo toolTip = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
                toolTip = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
                toolTip.ToolTipText = value;
                // Path is shown only as the status icon's tooltip.
                toolTipPanel.SetUltraToolTip(this.wt_lblStato, toolTip);
            }
        }
		/// <summary>
		/// Setting it redraws the status image at once, but only the Abilitato state shows a
		/// difference.
		/// </summary>
		public bool CicloInCorso
		{
			get {return _bCicloInCorso;}
			set
			{
				_bCicloInCorso = value;
				SettaIconaStato();
			}

		}
		public AlnoTia.Dati.COSTANTI.StatoStrumento Stato
		{
			get{return _statoCorrente;}
			set
			{
				// The status image is set first, then icons and readings are cleared in the
				// disabled, error and no-link states. None clears nothing, but Uscite and Ingressi
				// ignore updates in None.
				this._statoCorrente = value;
				SettaIconaStato();
				if (_statoCorrente == COSTANTI.StatoStrumento.Disabilitato ||
					_statoCorrente == COSTANTI.StatoStrumento.ErrorMode ||
					_statoCorrente == COSTANTI.StatoStrumento.ErrorRangeMode ||
					_statoCorrente == COSTANTI.StatoStrumento.NoLinlk)
				{
					ResettaIcone();
					ResettaMisure();
				}
			}
		}

		/// <summary>
		/// Not gated by Stato and not wrapped in a try. Slot 10 needs an image number from
		/// SettaIcone first, because the constructor leaves nrIco at -1.
		/// </summary>
		public bool Allarme
		{
			set
			{
				// Slot 10 is the rightmost icon, wt_ic11.
				SettaIcona(10, value,false);
			}
		}
		
		/// <summary>
		/// Keys are variable Guids and values are MDIMainForm.Stato. A slot whose variable is
		/// missing from the table keeps its current image.
		/// </summary>
		public System.Collections.Hashtable Uscite
		{
			set
			{
				// An exception on any slot ends the whole update silently, and later slots keep
				// their old images. The other setters here behave the same way.
				try
				{
					// Updates are dropped in these states so they cannot redraw icons that Stato
					// has just cleared.
					if (_statoCorrente == COSTANTI.StatoStrumento.NoLinlk ||
						_statoCorrente == COSTANTI.StatoStrumento.ErrorMode ||
						_statoCorrente == COSTANTI.StatoStrumento.ErrorRangeMode ||
						_statoCorrente == COSTANTI.StatoStrumento.Disabilitato ||
						_statoCorrente == COSTANTI.StatoStrumento.None )
						return;

                    // Only slots 0 to 8 are handled here; slot 9 is driven by Ingressi and slot 10
                    // by Allarme.
                    for (int i = 0; i < 9 && i < _ctrlsIco.Count; i++)
                    {
                        if (((CTRLIco)_ctrlsIco[i]).idVar != System.Guid.Empty)
                        {
                            // Set when the priority icon has taken the slot, so the normal icon
                            // check is skipped.
                            bool done = false;

                            #region verifico se c'e' l'icona prioritaria
                            // A priority variable that is present and true wins over the normal
                            // one. The image is redrawn only when the slot is not already showing
                            // it.
                            if (((CTRLIco)_ctrlsIco[i]).idVar_pr != System.Guid.Empty && 
                                value.Contains(((CTRLIco)_ctrlsIco[i]).idVar_pr) && 
                                ((MDIMainForm.Stato)value[((CTRLIco)_ctrlsIco[i]).idVar_pr]).Valore)
                            {
                                done = true;
                                // If the priority icon is already shown with an image, nothing is
                                // redrawn, even when the normal value changed underneath.
                                if (((CTRLIco)_ctrlsIco[i]).idVar_pr != ((CTRLIco)_ctrlsIco[i]).current_idVar ||
                                    ((CTRLIco)_ctrlsIco[i]).ico.Image == null)
                                {
                                    SettaIcona(i, true, true);
                                }
                            }
                            #endregion

                            if (!done)
                            {
                                #region icona normale
                                // When the table holds the variable, redraw when the slot last
                                // showed the priority icon, when the value changed, or when the
                                // slot has no image.
                                if (value.Contains(((CTRLIco)_ctrlsIco[i]).idVar) &&
                                    (((CTRLIco)_ctrlsIco[i]).current_idVar != ((CTRLIco)_ctrlsIco[i]).idVar ||
                                    ((MDIMainForm.Stato)value[((CTRLIco)_ctrlsIco[i]).idVar]).Valore !=
                                    ((CTRLIco)_ctrlsIco[i]).bStato ||
                                    ((CTRLIco)_ctrlsIco[i]).ico.Image == null))
                                {
                                    // Example: bStato false and an incoming Valore of true redraws
                                    // the slot with its imgEnabled image and stores true in
                                    // bStato.
                                    SettaIcona(i, ((MDIMainForm.Stato)value[((CTRLIco)_ctrlsIco[i]).idVar]).Valore, false);
                                }
                                #endregion normale
                            }
                        }
                    }
				}
				catch{}
			}
		}

		/// <summary>
		/// Keys are not read; each MDIMainForm.Stato value carries the idVar that is matched
		/// against the slots.
		/// </summary>
		public System.Collections.Hashtable Ingressi
		{
			set
			{
				try
				{
					if ( _statoCorrente == COSTANTI.StatoStrumento.NoLinlk ||
						_statoCorrente == COSTANTI.StatoStrumento.ErrorMode ||
						_statoCorrente == COSTANTI.StatoStrumento.ErrorRangeMode ||
						_statoCorrente == COSTANTI.StatoStrumento.Disabilitato ||
						_statoCorrente == COSTANTI.StatoStrumento.None)
						return;

					// Every entry is tested against slots 7 to 9 at most, so entries for other
					// slots are passed over.
					System.Collections.IDictionaryEnumerator enumerator = value.GetEnumerator();
					while (enumerator.MoveNext())
					{
						bool done = false;
						// Entries with nrIconaTPC -1 have no icon on the tile.
						if (((MDIMainForm.Stato)enumerator.Value).nrIconaTPC != -1)
						{
							// With IsIO false only slot 9 takes inputs; with IsIO true slots 7 to
							// 9 do. The first slot with the same idVar wins.
							for (int i=9-(_bIsIO?2:0);i<10 && !done;i++)
							{
								// Compares the Guids by their string form, which matches whenever
								// the Guids are equal.
								if (((CTRLIco)_ctrlsIco[i]).idVar.ToString() == ((MDIMainForm.Stato)enumerator.Value).idVar.ToString())
								{
									done = true;
									// Unlike Uscite, this redraws every time, even when the value
									// did not change.
									SettaIcona(i,((MDIMainForm.Stato)enumerator.Value).Valore,false);
								}
							}
						}
					}
				}
				catch{}
			}
		}

		/// <summary>
		/// Values are MDIMainForm.Allarme, keyed by the slot's idVar as a string.
		/// </summary>
		public System.Collections.Hashtable IngressiAllarme
		{
			set
			{
				try
				{
					// Same slot range as Ingressi. This setter is not gated by Stato, so alarm
					// icons still change while the instrument has no link.
					for (int i=9-(_bIsIO?2:0);i<10;i++)
					{
                        // Slots already flagged as alarms are redrawn on every call, so an alarm
                        // that has left the table returns to the off image.
                        if (((CTRLIco)_ctrlsIco[i]).idVar != System.Guid.Empty && ((CTRLIco)_ctrlsIco[i]).isAlarm)
                        {
                            // Keys here are idVar strings, while Uscite looks up Guid keys. A
                            // table keyed by Guid makes every alarm read as absent.
                            if (value.Contains(((CTRLIco)_ctrlsIco[i]).idVar.ToString()))
                            {
                                MDIMainForm.Allarme all = (MDIMainForm.Allarme)value[((CTRLIco)_ctrlsIco[i]).idVar.ToString()];
                                // The alarm image appears once the countdown in minutes reaches
                                // Prealarm_Time. For example, 4.5 minutes against 5 still draws
                                // the off image.
                                this.SettaIcona_statoAllarme(i, (all.Timer_CountDown.TotalMinutes >= all.Prealarm_Time));
                            }
                            else
                            {
                                this.SettaIcona_statoAllarme(i, false);
                            }
                        }
                        else
                        {
                            //SE L' IDVAR E' FFFFFG MA L'ALLARME E' PRESENTE DISEGNO E IMPOSTO alarm=TRUE
                            if (value.Contains(((CTRLIco)_ctrlsIco[i]).idVar.ToString()))
                            {
                                // CTRLIco is a struct, so the flag only sticks once the copy is
                                // written back to the list.
                                CTRLIco tempAlarmIco = (CTRLIco)_ctrlsIco[i];
                                tempAlarmIco.isAlarm = true;
                                _ctrlsIco[i] = tempAlarmIco;
                                // Reads the slot back after the write, so the lookup uses the
                                // stored idVar.
                                MDIMainForm.Allarme al1 = (MDIMainForm.Allarme)value[((CTRLIco)_ctrlsIco[i]).idVar.ToString()];
                                this.SettaIcona_statoAllarme(i, (al1.Timer_CountDown.TotalMinutes >= al1.Prealarm_Time));
                            }
                            else if (((CTRLIco)_ctrlsIco[i]).idVar != System.Guid.Empty && ((CTRLIco)_ctrlsIco[i]).ico.Image == null)
                            {
                                // A non-alarm slot that has a variable but no image gets its off
                                // image, so it is not left blank.
                                this.SettaIcona_statoAllarme(i, false);
                            }
                        }
					}
				}
				catch{}
			}
		}

		public System.Collections.Hashtable Misure
		{
			set
			{
				try
				{
					// Keys are not read; each MDIMainForm.Misura value carries its own idVar,
					// matched against the three reading slots.
					System.Collections.IDictionaryEnumerator enumerator = value.GetEnumerator();
					while (enumerator.MoveNext())
					{
						bool done = false;
						// The first slot with the same idVar takes the value, and entries without
						// a slot are ignored. Unlike the icon setters, this runs in every state.
						for (int i=0;i<_ctrlsMis.Count && !done;i++)
						{
							// An unassigned slot has Guid.Empty, so a value whose idVar is
							// Guid.Empty lands in the first such slot.
							if (((CTRLMis)_ctrlsMis[i]).idVar.ToString() == ((MDIMainForm.Misura)enumerator.Value).idVar.ToString())
							{
								done=true;
								Infragistics.Win.Misc.UltraLabel lblMisura = ((CTRLMis)_ctrlsMis[i]).mis;
								// Any nonzero Decimali shows one decimal, so 21.46 gives "21.5";
								// zero gives "21". The decimal separator follows the current
								// culture.
								if (((MDIMainForm.Misura)enumerator.Value).Decimali != 0)
									lblMisura.Text = ((MDIMainForm.Misura)enumerator.Value).Valore.ToString("#0.0");
								else
									lblMisura.Text = ((MDIMainForm.Misura)enumerator.Value).Valore.ToString("#0");
							}
						}
					}
				}
				catch{}			
			}
		}

		/// <summary>
		/// Same matching and formatting as Misure, but for MDIMainForm.Parametro values.
		/// </summary>
		public System.Collections.Hashtable Parametri
		{
			set
			{
				try
				{
					System.Collections.IDictionaryEnumerator enumerator = value.GetEnumerator();
					while (enumerator.MoveNext())
					{
						bool done = false;
						for (int i=0;i<_ctrlsMis.Count && !done;i++)
						{
							// Writes into the same labels as Misure, so whichever setter runs last
							// wins.
							if (((CTRLMis)_ctrlsMis[i]).idVar.ToString() == ((MDIMainForm.Parametro)enumerator.Value).idVar.ToString())
							{
								done = true;
								Infragistics.Win.Misc.UltraLabel lblMisura = ((CTRLMis)_ctrlsMis[i]).mis;
								if (((MDIMainForm.Parametro)enumerator.Value).Decimali != 0)
									lblMisura.Text = ((MDIMainForm.Parametro)enumerator.Value).Valore.ToString("#0.0");
								else
									lblMisura.Text = ((MDIMainForm.Parametro)enumerator.Value).Valore.ToString("#0");
							}
						}
					}
				}
				catch{}
			}
		}

		/// <summary>
		/// Write-only; it sets the three-digit number shown at the top right of the tile.
		/// </summary>
		public int nr
		{
			set
			{
				string sTemp = "000";
				string strNrPage = value.ToString();
				// Pads to three digits: 7 gives "007" and 42 gives "042". A value of 1000 or more
				// makes Substring throw, and -5 gives "0-5".
				lblNr.Text = sTemp.Substring(0,3-strNrPage.Length) + strNrPage;
			}
		}

		#endregion
		#region costruttori
		/// <summary>
		/// The order of the Add calls sets the slot numbers. Measure slot 0 is the large readout,
		/// and icon slot i is wt_ic(i+1), left to right on the tile. Add boxes a copy, so reusing
		/// TempMis and TempIco does not tie slots together.
		/// </summary>
		public wt_SynopticZoomCtrl()
		{
			// Must run first, so the labels and picture boxes exist before the slots store
			// references to them.
			InitializeComponent();

			// Declared without new; all four fields are assigned before the first Add, which
			// satisfies definite assignment.
			CTRLMis TempMis;

			TempMis.idVar = System.Guid.Empty;
			TempMis.mis = wt_lblMis1;
			TempMis.descri = wt_Descri1;
			TempMis.udm = wt_lblUdM1;
			_ctrlsMis.Add(TempMis);

			TempMis.idVar = Guid.Empty;
			TempMis.mis = wt_lblMis2;
			TempMis.descri = wt_Descri2;
			TempMis.udm = wt_lblUdM2;
			_ctrlsMis.Add(TempMis);

			TempMis.idVar = Guid.Empty;
			TempMis.mis=wt_lblMis3;
			TempMis.descri=wt_Descri3;
			TempMis.udm=wt_lblUdM3;
			_ctrlsMis.Add(TempMis);

			// Reused for all eleven slots; each Add boxes the current field values.
			CTRLIco TempIco = new CTRLIco();
			
			TempIco.idVar = Guid.Empty;
			TempIco.isAlarm=false;
			TempIco.bStato = false;
			// -1 marks the slot as having no image number yet.
			TempIco.nrIco = -1;
			TempIco.ico = wt_ic1;
			_ctrlsIco.Add(TempIco);

			TempIco.idVar = Guid.Empty;
			TempIco.isAlarm=false;
			TempIco.bStato = false;
			TempIco.nrIco = -1;
			TempIco.ico = wt_ic2;
			_ctrlsIco.Add(TempIco);
			
			TempIco.idVar = Guid.Empty;
			TempIco.isAlarm=false;
			TempIco.bStato = false;
			TempIco.nrIco = -1;
			TempIco.ico = wt_ic3;
			_ctrlsIco.Add(TempIco);
	
			TempIco.idVar = Guid.Empty;
			TempIco.isAlarm=false;
			TempIco.bStato = false;
			TempIco.nrIco = -1;
			TempIco.ico = wt_ic4;
			_ctrlsIco.Add(TempIco);
			
			TempIco.idVar = Guid.Empty;
			TempIco.isAlarm=false;
			TempIco.bStato = false;
			TempIco.nrIco = -1;
			TempIco.ico = wt_ic5;
			_ctrlsIco.Add(TempIco);
			
			TempIco.idVar = Guid.Empty;
			TempIco.isAlarm=false;
			TempIco.bStato = false;
			TempIco.nrIco = -1;
			TempIco.ico = wt_ic6;
			_ctrlsIco.Add(TempIco);
			
			TempIco.idVar = Guid.Empty;
			TempIco.isAlarm=false;
			TempIco.bStato = false;
			TempIco.nrIco = -1;
			TempIco.ico = wt_ic7;
			_ctrlsIco.Add(TempIco);
			
			TempIco.idVar = Guid.Empty;
			TempIco.isAlarm=false;
			TempIco.bStato = false;
			TempIco.nrIco = -1;
			TempIco.ico = wt_ic8;
			_ctrlsIco.Add(TempIco);
			
			TempIco.idVar = Guid.Empty;
			TempIco.isAlarm=false;
			TempIco.bStato = false;
			TempIco.nrIco = -1;
			TempIco.ico = wt_ic9;
			_ctrlsIco.Add(TempIco);
			
			TempIco.idVar = Guid.Empty;
			TempIco.isAlarm=false;
			TempIco.bStato = false;
			TempIco.nrIco = -1;
			TempIco.ico = wt_ic10;
			_ctrlsIco.Add(TempIco);

			TempIco.idVar = Guid.Empty;
			TempIco.isAlarm=false;
			TempIco.bStato = false;
			TempIco.nrIco = -1;
			// The eleventh slot, index 10, is the one Allarme drives.
			TempIco.ico = wt_ic11;
			_ctrlsIco.Add(TempIco);
		}
		#endregion
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer's components container is disposed here; the controls are released
			// by base.Dispose.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(wt_TPCCtrl));
			Infragistics.Win.Appearance wt_lblStatoAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance wt_captionAppearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance wt_Descri1Appearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance wt_lblMis1Appearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance wt_lblUdM1Appearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance wt_lblMis2Appearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance wt_Descri2Appearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance wt_lblUdM2Appearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance wt_lblMis3Appearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance wt_Descri3Appearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance wt_lblUdM3Appearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance lblNrAppearance = new Infragistics.Win.Appearance();
			this.imgConn = new System.Windows.Forms.ImageList(this.components);
			this.toolTipPanel = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			this.imgEnabled = new System.Windows.Forms.ImageList(this.components);
			this.imgDisabled = new System.Windows.Forms.ImageList(this.components);
			this.wt_lblStato = new Infragistics.Win.Misc.UltraLabel();
			this.wt_caption = new Infragistics.Win.Misc.UltraLabel();
			this.wt_Descri1 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblMis1 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblUdM1 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblMis2 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_Descri2 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblUdM2 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblMis3 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_Descri3 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_lblUdM3 = new Infragistics.Win.Misc.UltraLabel();
			this.wt_ic10 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic8 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic7 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic5 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic11 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic6 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic4 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic3 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic2 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.wt_ic1 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.imgNone = new System.Windows.Forms.ImageList(this.components);
			this.wt_ic9 = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.lblNr = new Infragistics.Win.Misc.UltraLabel();
			this.imgTWMIO_Alarms = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// imgConn
			// 
			this.imgConn.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgConn.ImageStream")));
			this.imgConn.TransparentColor = System.Drawing.Color.Transparent;
			this.imgConn.Images.SetKeyName(0, "");
			this.imgConn.Images.SetKeyName(1, "");
			this.imgConn.Images.SetKeyName(2, "");
			this.imgConn.Images.SetKeyName(3, "");
            this.imgConn.Images.SetKeyName(4, "icostato-tcp-azzurra.jpg");
            this.imgConn.Images.SetKeyName(5, "icostato-tcp-gialla.jpg");
			// 
			// toolTipPanel
			// 
			this.toolTipPanel.ContainingControl = this;
			this.toolTipPanel.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Office2007;
			// 
			// imgEnabled
			// 
			this.imgEnabled.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgEnabled.ImageStream")));
			this.imgEnabled.TransparentColor = System.Drawing.Color.Magenta;
			this.imgEnabled.Images.SetKeyName(0, "1.jpg");
			this.imgEnabled.Images.SetKeyName(1, "2.jpg");
			this.imgEnabled.Images.SetKeyName(2, "3.jpg");
			this.imgEnabled.Images.SetKeyName(3, "4.jpg");
			this.imgEnabled.Images.SetKeyName(4, "5.jpg");
			this.imgEnabled.Images.SetKeyName(5, "6.jpg");
			this.imgEnabled.Images.SetKeyName(6, "7.jpg");
			this.imgEnabled.Images.SetKeyName(7, "8.jpg");
			this.imgEnabled.Images.SetKeyName(8, "9.jpg");
			this.imgEnabled.Images.SetKeyName(9, "10.jpg");
			this.imgEnabled.Images.SetKeyName(10, "4A.jpg");
			this.imgEnabled.Images.SetKeyName(11, "11.jpg");
			this.imgEnabled.Images.SetKeyName(12, "12.jpg");
			this.imgEnabled.Images.SetKeyName(13, "13.jpg");
			this.imgEnabled.Images.SetKeyName(14, "14.jpg");
			this.imgEnabled.Images.SetKeyName(15, "15.jpg");
			this.imgEnabled.Images.SetKeyName(16, "16.jpg");
			this.imgEnabled.Images.SetKeyName(17, "17.jpg");
			this.imgEnabled.Images.SetKeyName(18, "18.jpg");
			this.imgEnabled.Images.SetKeyName(19, "19.jpg");
			this.imgEnabled.Images.SetKeyName(20, "20.jpg");
			this.imgEnabled.Images.SetKeyName(21, "21.jpg");
			this.imgEnabled.Images.SetKeyName(22, "22.jpg");
            this.imgEnabled.Images.SetKeyName(23, "56-TPC.jpg");
            this.imgEnabled.Images.SetKeyName(24, "58-TPC.jpg");
            this.imgEnabled.Images.SetKeyName(25, "60-TPC.jpg");
            this.imgEnabled.Images.SetKeyName(26, "62-TPC.jpg");
            this.imgEnabled.Images.SetKeyName(27, "63.jpg");
            this.imgEnabled.Images.SetKeyName(28, "64.jpg");
            this.imgEnabled.Images.SetKeyName(29, "68-TPC.jpg");
            this.imgEnabled.Images.SetKeyName(30, "70-TPC.jpg");
            this.imgEnabled.Images.SetKeyName(31, "72-TPC.jpg");
            this.imgEnabled.Images.SetKeyName(32, "74-TPC.jpg");
            this.imgEnabled.Images.SetKeyName(33, "76-TPC.jpg");
            this.imgEnabled.Images.SetKeyName(34, "77-TPC.jpg");     //Ingresso Idrico
            this.imgEnabled.Images.SetKeyName(35, "78-TPC.jpg");     //Ingresso Gassoso
            this.imgEnabled.Images.SetKeyName(36, "79-TPC.jpg");    //Compressore
            this.imgEnabled.Images.SetKeyName(37, "80-TPC.jpg");     //Refrigerante
            this.imgEnabled.Images.SetKeyName(38, "81-TPC.jpg");    //Vuoto
            this.imgEnabled.Images.SetKeyName(39, "82-TPC.jpg");    //Scarico
            this.imgEnabled.Images.SetKeyName(40, "83-TPC.jpg");     //Soffiaggio
            this.imgEnabled.Images.SetKeyName(41, "84-TPC.jpg");     //Campione Gassoso
            //PER TWMIO
            this.imgEnabled.Images.SetKeyName(42, "42.jpg");        //temp sgassaggio       
            this.imgEnabled.Images.SetKeyName(43, "43-TPC.jpg");    //pressione di sgassaggio
            this.imgEnabled.Images.SetKeyName(44, "44-TPC.jpg");    //allarme pressione sgassaggio
            this.imgEnabled.Images.SetKeyName(45, "45-TPC.jpg");    //temp. mod. cond. int.
            this.imgEnabled.Images.SetKeyName(46, "46-TPC.jpg");    //pressione del contatore
            this.imgEnabled.Images.SetKeyName(47, "47-TPC.jpg");    //allarme press. contatore
            this.imgEnabled.Images.SetKeyName(48, "48-TPC.jpg");    //bassa temp. scambiatore
            this.imgEnabled.Images.SetKeyName(49, "49-TPC.jpg");    //temp aria
            this.imgEnabled.Images.SetKeyName(50, "50-TPC.jpg");    //bassa temp x freon
            this.imgEnabled.Images.SetKeyName(51, "90-TPC.jpg");     //Scarico condensa
            this.imgEnabled.Images.SetKeyName(52, "91-TPC.jpg");     //Condensazione presente
            this.imgEnabled.Images.SetKeyName(53, "1.jpg");         //on_off loop is closed

			// 
			// imgDisabled
			// 
			this.imgDisabled.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgDisabled.ImageStream")));
			this.imgDisabled.TransparentColor = System.Drawing.Color.Magenta;
			this.imgDisabled.Images.SetKeyName(0, "1.jpg");
			this.imgDisabled.Images.SetKeyName(1, "2.jpg");
			this.imgDisabled.Images.SetKeyName(2, "3.jpg");
			this.imgDisabled.Images.SetKeyName(3, "4.jpg");
			this.imgDisabled.Images.SetKeyName(4, "5.jpg");
			this.imgDisabled.Images.SetKeyName(5, "6.jpg");
			this.imgDisabled.Images.SetKeyName(6, "7.jpg");
			this.imgDisabled.Images.SetKeyName(7, "8.jpg");
			this.imgDisabled.Images.SetKeyName(8, "9.jpg");
			this.imgDisabled.Images.SetKeyName(9, "10.jpg");
			this.imgDisabled.Images.SetKeyName(10, "4A.jpg");
			this.imgDisabled.Images.SetKeyName(11, "11.jpg");
			this.imgDisabled.Images.SetKeyName(12, "12.jpg");
			this.imgDisabled.Images.SetKeyName(13, "13.jpg");
			this.imgDisabled.Images.SetKeyName(14, "14.jpg");
			this.imgDisabled.Images.SetKeyName(15, "15.jpg");
			this.imgDisabled.Images.SetKeyName(16, "16.jpg");
			this.imgDisabled.Images.SetKeyName(17, "17.jpg");
			this.imgDisabled.Images.SetKeyName(18, "18.jpg");
			this.imgDisabled.Images.SetKeyName(19, "19.jpg");
			this.imgDisabled.Images.SetKeyName(20, "20.jpg");
			this.imgDisabled.Images.SetKeyName(21, "21.jpg");
			this.imgDisabled.Images.SetKeyName(22, "22.jpg");
            this.imgDisabled.Images.SetKeyName(23, "55-TPC.jpg");
            this.imgDisabled.Images.SetKeyName(24, "57-TPC.jpg");
            this.imgDisabled.Images.SetKeyName(25, "59-TPC.jpg");
            this.imgDisabled.Images.SetKeyName(26, "61-TPC.jpg");
            this.imgDisabled.Images.SetKeyName(27, "63.jpg");
            this.imgDisabled.Images.SetKeyName(28, "64.jpg");
            this.imgDisabled.Images.SetKeyName(29, "67-TPC.jpg");
            this.imgDisabled.Images.SetKeyName(30, "69-TPC.jpg");
            this.imgDisabled.Images.SetKeyName(31, "71-TPC.jpg");
            this.imgDisabled.Images.SetKeyName(32, "73-TPC.jpg");
            this.imgDisabled.Images.SetKeyName(33, "75-TPC.jpg");
            this.imgDisabled.Images.SetKeyName(34, "77.jpg");   //Ingresso Idrico
            this.imgDisabled.Images.SetKeyName(35, "78.jpg");   //Ingresso Gassoso
            this.imgDisabled.Images.SetKeyName(36, "79.jpg");    //Compressore
            this.imgDisabled.Images.SetKeyName(37, "80.jpg");   //Refrigerante
            this.imgDisabled.Images.SetKeyName(38, "81.jpg");    //Vuoto
            this.imgDisabled.Images.SetKeyName(39, "82.jpg");    //Scarico
            this.imgDisabled.Images.SetKeyName(40, "3.jpg");    //Soffiaggio
            this.imgDisabled.Images.SetKeyName(41, "84-TPC.jpg");    //Campione Gassoso
            //PER TWMIO
            this.imgDisabled.Images.SetKeyName(42, "42.JPG");           //temp sgassaggio       
            this.imgDisabled.Images.SetKeyName(43, "43-TPC.jpg");       //pressione di sgassaggio
            this.imgDisabled.Images.SetKeyName(44, "44-TPC.jpg");       //allarme pressione sgassaggio
            this.imgDisabled.Images.SetKeyName(45, "45-TPC.jpg");       //temp. mod. cond. int.
            this.imgDisabled.Images.SetKeyName(46, "46-TPC.jpg");       //pressione del contatore
            this.imgDisabled.Images.SetKeyName(47, "47_TPC.jpg");       //allarme press. contatore
            this.imgDisabled.Images.SetKeyName(48, "48-TPC.jpg");       //bassa temp. scambiatore
            this.imgDisabled.Images.SetKeyName(49, "49-TPC.jpg");       //temp aria
            this.imgDisabled.Images.SetKeyName(50, "50-TPC.jpg");       //bassa temp x freon
            this.imgDisabled.Images.SetKeyName(51, "90-TPC.jpg");     //Scarico condensa
            this.imgDisabled.Images.SetKeyName(52, "91-TPC.jpg");     //Condensazione presente
            this.imgDisabled.Images.SetKeyName(53, "1.jpg");        //on_off loop is closed

			// 
			// wt_lblStato
			// 
			this.wt_lblStato.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			wt_lblStatoAppearance.BackColor = System.Drawing.Color.Transparent;
			wt_lblStatoAppearance.Image = 0;
			wt_lblStatoAppearance.ImageHAlign = Infragistics.Win.HAlign.Center;
			wt_lblStatoAppearance.ImageVAlign = Infragistics.Win.VAlign.Top;
			this.wt_lblStato.Appearance = wt_lblStatoAppearance;
			this.wt_lblStato.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_lblStato.ImageList = this.imgConn;
			this.wt_lblStato.ImageSize = new System.Drawing.Size(32, 10);
			this.wt_lblStato.Location = new System.Drawing.Point(170, 4);
			this.wt_lblStato.Name = "wt_lblStato";
			this.wt_lblStato.Size = new System.Drawing.Size(33, 13);
			this.wt_lblStato.TabIndex = 30;
			this.wt_lblStato.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_caption
			// 
			this.wt_caption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			wt_captionAppearance.ForeColor = System.Drawing.Color.White;
			wt_captionAppearance.TextVAlignAsString = "Middle";
			this.wt_caption.Appearance = wt_captionAppearance;
			this.wt_caption.BackColorInternal = System.Drawing.Color.Transparent;
			this.wt_caption.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_caption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_caption.Location = new System.Drawing.Point(9, 8);
			this.wt_caption.Name = "wt_caption";
			this.wt_caption.Size = new System.Drawing.Size(157, 14);
			this.wt_caption.TabIndex = 31;
			this.wt_caption.Text = "... Strumento ....";
			this.wt_caption.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
			this.wt_caption.WrapText = false;
			this.wt_caption.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_Descri1
			// 
			wt_Descri1Appearance.BackColor = System.Drawing.Color.Transparent;
			wt_Descri1Appearance.FontData.BoldAsString = "True";
			wt_Descri1Appearance.FontData.SizeInPoints = 7F;
			wt_Descri1Appearance.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(209)), ((System.Byte)(214)), ((System.Byte)(217)));
			wt_Descri1Appearance.TextVAlignAsString = "Bottom";
			this.wt_Descri1.Appearance = wt_Descri1Appearance;
			this.wt_Descri1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_Descri1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_Descri1.Location = new System.Drawing.Point(120, 48);
			this.wt_Descri1.Name = "wt_Descri1";
			this.wt_Descri1.Size = new System.Drawing.Size(80, 33);
			this.wt_Descri1.TabIndex = 38;
			this.wt_Descri1.Text = "Temperatura Ambiente";
			this.wt_Descri1.Visible = false;
			this.wt_Descri1.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_lblMis1
			// 
			wt_lblMis1Appearance.BackColor = System.Drawing.Color.Transparent;
			wt_lblMis1Appearance.FontData.BoldAsString = "True";
			wt_lblMis1Appearance.FontData.ItalicAsString = "False";
			wt_lblMis1Appearance.FontData.Name = "LcdD";
			wt_lblMis1Appearance.FontData.SizeInPoints = 25F;
			wt_lblMis1Appearance.ForeColor = System.Drawing.Color.Black;
			wt_lblMis1Appearance.TextHAlignAsString = "Right";
			wt_lblMis1Appearance.TextVAlignAsString = "Middle";
			this.wt_lblMis1.Appearance = wt_lblMis1Appearance;
			this.wt_lblMis1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_lblMis1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_lblMis1.Location = new System.Drawing.Point(28, 46);
			this.wt_lblMis1.Name = "wt_lblMis1";
			this.wt_lblMis1.Size = new System.Drawing.Size(85, 35);
			this.wt_lblMis1.TabIndex = 37;
			this.wt_lblMis1.Text = "-44.4";
			this.wt_lblMis1.Visible = false;
			this.wt_lblMis1.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_lblUdM1
			// 
			wt_lblUdM1Appearance.BackColor = System.Drawing.Color.Transparent;
			wt_lblUdM1Appearance.FontData.BoldAsString = "True";
			wt_lblUdM1Appearance.FontData.SizeInPoints = 8F;
			wt_lblUdM1Appearance.ForeColor = System.Drawing.Color.Gray;
			wt_lblUdM1Appearance.TextHAlignAsString = "Left";
			wt_lblUdM1Appearance.TextVAlignAsString = "Middle";
			this.wt_lblUdM1.Appearance = wt_lblUdM1Appearance;
			this.wt_lblUdM1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_lblUdM1.Location = new System.Drawing.Point(8, 67);
			this.wt_lblUdM1.Name = "wt_lblUdM1";
			this.wt_lblUdM1.Size = new System.Drawing.Size(41, 11);
			this.wt_lblUdM1.TabIndex = 39;
			this.wt_lblUdM1.Text = "RH%";
			this.wt_lblUdM1.Visible = false;
			this.wt_lblUdM1.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_lblMis2
			// 
			wt_lblMis2Appearance.BackColor = System.Drawing.Color.Transparent;
			wt_lblMis2Appearance.FontData.BoldAsString = "True";
			wt_lblMis2Appearance.FontData.ItalicAsString = "False";
			wt_lblMis2Appearance.FontData.Name = "LcdD";
			wt_lblMis2Appearance.FontData.SizeInPoints = 18F;
			wt_lblMis2Appearance.ForeColor = System.Drawing.Color.Black;
			wt_lblMis2Appearance.TextHAlignAsString = "Right";
			wt_lblMis2Appearance.TextVAlignAsString = "Middle";
			this.wt_lblMis2.Appearance = wt_lblMis2Appearance;
			this.wt_lblMis2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_lblMis2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_lblMis2.Location = new System.Drawing.Point(30, 84);
			this.wt_lblMis2.Name = "wt_lblMis2";
			this.wt_lblMis2.Size = new System.Drawing.Size(79, 26);
			this.wt_lblMis2.TabIndex = 37;
			this.wt_lblMis2.Text = "-10.5";
			this.wt_lblMis2.Visible = false;
			this.wt_lblMis2.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_Descri2
			// 
			wt_Descri2Appearance.BackColor = System.Drawing.Color.Transparent;
			wt_Descri2Appearance.FontData.BoldAsString = "True";
			wt_Descri2Appearance.FontData.SizeInPoints = 7F;
			wt_Descri2Appearance.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(209)), ((System.Byte)(214)), ((System.Byte)(217)));
			wt_Descri2Appearance.TextVAlignAsString = "Bottom";
			this.wt_Descri2.Appearance = wt_Descri2Appearance;
			this.wt_Descri2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_Descri2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_Descri2.Location = new System.Drawing.Point(120, 85);
			this.wt_Descri2.Name = "wt_Descri2";
			this.wt_Descri2.Size = new System.Drawing.Size(80, 23);
			this.wt_Descri2.TabIndex = 38;
			this.wt_Descri2.Text = "Temperatura Ambiente";
			this.wt_Descri2.Visible = false;
			this.wt_Descri2.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_lblUdM2
			// 
			wt_lblUdM2Appearance.BackColor = System.Drawing.Color.Transparent;
			wt_lblUdM2Appearance.FontData.BoldAsString = "True";
			wt_lblUdM2Appearance.FontData.SizeInPoints = 8F;
			wt_lblUdM2Appearance.ForeColor = System.Drawing.Color.Gray;
			wt_lblUdM2Appearance.TextHAlignAsString = "Left";
			wt_lblUdM2Appearance.TextVAlignAsString = "Middle";
			this.wt_lblUdM2.Appearance = wt_lblUdM2Appearance;
			this.wt_lblUdM2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_lblUdM2.Location = new System.Drawing.Point(8, 94);
			this.wt_lblUdM2.Name = "wt_lblUdM2";
			this.wt_lblUdM2.Size = new System.Drawing.Size(41, 11);
			this.wt_lblUdM2.TabIndex = 39;
			this.wt_lblUdM2.Text = "RH%";
			this.wt_lblUdM2.Visible = false;
			this.wt_lblUdM2.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_lblMis3
			// 
			wt_lblMis3Appearance.BackColor = System.Drawing.Color.Transparent;
			wt_lblMis3Appearance.FontData.BoldAsString = "True";
			wt_lblMis3Appearance.FontData.ItalicAsString = "False";
			wt_lblMis3Appearance.FontData.Name = "LcdD";
			wt_lblMis3Appearance.FontData.SizeInPoints = 18F;
			wt_lblMis3Appearance.ForeColor = System.Drawing.Color.Black;
			wt_lblMis3Appearance.TextHAlignAsString = "Right";
			wt_lblMis3Appearance.TextVAlignAsString = "Middle";
			this.wt_lblMis3.Appearance = wt_lblMis3Appearance;
			this.wt_lblMis3.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_lblMis3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_lblMis3.Location = new System.Drawing.Point(30, 113);
			this.wt_lblMis3.Name = "wt_lblMis3";
			this.wt_lblMis3.Size = new System.Drawing.Size(79, 26);
			this.wt_lblMis3.TabIndex = 40;
			this.wt_lblMis3.Text = "-10.5";
			this.wt_lblMis3.Visible = false;
			this.wt_lblMis3.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_Descri3
			// 
			wt_Descri3Appearance.BackColor = System.Drawing.Color.Transparent;
			wt_Descri3Appearance.FontData.BoldAsString = "True";
			wt_Descri3Appearance.FontData.SizeInPoints = 7F;
			wt_Descri3Appearance.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(209)), ((System.Byte)(214)), ((System.Byte)(217)));
			wt_Descri3Appearance.TextVAlignAsString = "Bottom";
			this.wt_Descri3.Appearance = wt_Descri3Appearance;
			this.wt_Descri3.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_Descri3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.wt_Descri3.Location = new System.Drawing.Point(120, 115);
			this.wt_Descri3.Name = "wt_Descri3";
			this.wt_Descri3.Size = new System.Drawing.Size(80, 23);
			this.wt_Descri3.TabIndex = 41;
			this.wt_Descri3.Text = "Temperatura Ambiente";
			this.wt_Descri3.Visible = false;
			this.wt_Descri3.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_lblUdM3
			// 
			wt_lblUdM3Appearance.BackColor = System.Drawing.Color.Transparent;
			wt_lblUdM3Appearance.FontData.BoldAsString = "True";
			wt_lblUdM3Appearance.FontData.SizeInPoints = 8F;
			wt_lblUdM3Appearance.ForeColor = System.Drawing.Color.Gray;
			wt_lblUdM3Appearance.TextHAlignAsString = "Left";
			wt_lblUdM3Appearance.TextVAlignAsString = "Middle";
			this.wt_lblUdM3.Appearance = wt_lblUdM3Appearance;
			this.wt_lblUdM3.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_lblUdM3.Location = new System.Drawing.Point(8, 123);
			this.wt_lblUdM3.Name = "wt_lblUdM3";
			this.wt_lblUdM3.Size = new System.Drawing.Size(41, 11);
			this.wt_lblUdM3.TabIndex = 39;
			this.wt_lblUdM3.Text = "RH%";
			this.wt_lblUdM3.Visible = false;
			this.wt_lblUdM3.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_ic10
			// 
			this.wt_ic10.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.wt_ic10.AutoSize = true;
			this.wt_ic10.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic10.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic10.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_ic10.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic10.Location = new System.Drawing.Point(167, 25);
			this.wt_ic10.Name = "wt_ic10";
			this.wt_ic10.ScaleImage = Infragistics.Win.ScaleImage.Never;
			this.wt_ic10.Size = new System.Drawing.Size(18, 19);
			this.wt_ic10.TabIndex = 51;
			this.wt_ic10.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_ic8
			// 
			this.wt_ic8.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.wt_ic8.AutoSize = true;
			this.wt_ic8.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic8.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic8.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_ic8.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic8.Location = new System.Drawing.Point(131, 25);
			this.wt_ic8.Name = "wt_ic8";
			this.wt_ic8.Size = new System.Drawing.Size(18, 19);
			this.wt_ic8.TabIndex = 50;
			this.wt_ic8.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_ic7
			// 
			this.wt_ic7.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.wt_ic7.AutoSize = true;
			this.wt_ic7.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic7.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic7.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_ic7.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic7.Location = new System.Drawing.Point(113, 25);
			this.wt_ic7.Name = "wt_ic7";
			this.wt_ic7.Size = new System.Drawing.Size(18, 19);
			this.wt_ic7.TabIndex = 49;
			this.wt_ic7.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_ic5
			// 
			this.wt_ic5.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.wt_ic5.AutoSize = true;
			this.wt_ic5.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic5.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic5.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_ic5.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic5.Location = new System.Drawing.Point(77, 25);
			this.wt_ic5.Name = "wt_ic5";
			this.wt_ic5.Size = new System.Drawing.Size(18, 19);
			this.wt_ic5.TabIndex = 48;
			this.wt_ic5.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_ic11
			// 
			this.wt_ic11.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.wt_ic11.AutoSize = true;
			this.wt_ic11.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic11.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic11.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_ic11.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic11.Location = new System.Drawing.Point(185, 25);
			this.wt_ic11.Name = "wt_ic11";
			this.wt_ic11.Size = new System.Drawing.Size(18, 19);
			this.wt_ic11.TabIndex = 47;
			this.wt_ic11.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_ic6
			// 
			this.wt_ic6.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.wt_ic6.AutoSize = true;
			this.wt_ic6.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic6.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic6.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_ic6.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic6.Location = new System.Drawing.Point(95, 25);
			this.wt_ic6.Name = "wt_ic6";
			this.wt_ic6.Size = new System.Drawing.Size(18, 19);
			this.wt_ic6.TabIndex = 46;
			this.wt_ic6.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_ic4
			// 
			this.wt_ic4.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.wt_ic4.AutoSize = true;
			this.wt_ic4.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic4.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic4.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_ic4.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic4.Location = new System.Drawing.Point(59, 25);
			this.wt_ic4.Name = "wt_ic4";
			this.wt_ic4.Size = new System.Drawing.Size(18, 19);
			this.wt_ic4.TabIndex = 45;
			this.wt_ic4.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_ic3
			// 
			this.wt_ic3.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.wt_ic3.AutoSize = true;
			this.wt_ic3.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic3.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic3.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_ic3.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic3.Location = new System.Drawing.Point(41, 25);
			this.wt_ic3.Name = "wt_ic3";
			this.wt_ic3.Size = new System.Drawing.Size(18, 19);
			this.wt_ic3.TabIndex = 42;
			this.wt_ic3.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_ic2
			// 
			this.wt_ic2.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.wt_ic2.AutoSize = true;
			this.wt_ic2.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic2.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_ic2.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic2.Location = new System.Drawing.Point(23, 25);
			this.wt_ic2.Name = "wt_ic2";
			this.wt_ic2.Size = new System.Drawing.Size(18, 19);
			this.wt_ic2.TabIndex = 43;
			this.wt_ic2.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// wt_ic1
			// 
			this.wt_ic1.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.wt_ic1.AutoSize = true;
			this.wt_ic1.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic1.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_ic1.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic1.Location = new System.Drawing.Point(5, 25);
			this.wt_ic1.Name = "wt_ic1";
			this.wt_ic1.Size = new System.Drawing.Size(18, 19);
			this.wt_ic1.TabIndex = 44;
			this.wt_ic1.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			// 
			// imgNone
			// 
			this.imgNone.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgNone.ImageStream")));
			this.imgNone.TransparentColor = System.Drawing.Color.Magenta;
			this.imgNone.Images.SetKeyName(0, "NONE.JPG");
			// 
			// wt_ic9
			// 
			this.wt_ic9.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.wt_ic9.AutoSize = true;
			this.wt_ic9.BackColor = System.Drawing.Color.Transparent;
			this.wt_ic9.BorderShadowColor = System.Drawing.Color.Empty;
			this.wt_ic9.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_ic9.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.wt_ic9.Location = new System.Drawing.Point(149, 25);
			this.wt_ic9.Name = "wt_ic9";
			this.wt_ic9.Size = new System.Drawing.Size(18, 19);
			this.wt_ic9.TabIndex = 52;
			// 
			// lblNr
			// 
			lblNrAppearance.BackColor = System.Drawing.Color.Transparent;
			lblNrAppearance.FontData.Name = "Microsoft Sans Serif";
			lblNrAppearance.FontData.SizeInPoints = 7F;
			lblNrAppearance.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			lblNrAppearance.TextHAlignAsString = "Right";
			lblNrAppearance.TextVAlignAsString = "Middle";
			this.lblNr.Appearance = lblNrAppearance;
			this.lblNr.Location = new System.Drawing.Point(182, 14);
			this.lblNr.Name = "lblNr";
			this.lblNr.Size = new System.Drawing.Size(20, 10);
			this.lblNr.TabIndex = 53;
			this.lblNr.Text = "001";
			// 
			// imgTWMIO_Alarms
			// 
			this.imgTWMIO_Alarms.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgTWMIO_Alarms.ImageStream")));
			this.imgTWMIO_Alarms.TransparentColor = System.Drawing.Color.Magenta;
			this.imgTWMIO_Alarms.Images.SetKeyName(0, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(1, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(2, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(3, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(4, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(5, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(6, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(7, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(8, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(9, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(10, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(11, "NONE.JPG");
			this.imgTWMIO_Alarms.Images.SetKeyName(12, "I_alarm_1.jpg");
			this.imgTWMIO_Alarms.Images.SetKeyName(13, "I_alarm_2.jpg");
			this.imgTWMIO_Alarms.Images.SetKeyName(14, "I_alarm_3.jpg");
			// 
			// wt_SynopticZoomCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(182)), ((System.Byte)(187)));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.Controls.Add(this.lblNr);
			this.Controls.Add(this.wt_ic9);
			this.Controls.Add(this.wt_lblUdM3);
			this.Controls.Add(this.wt_lblUdM2);
			this.Controls.Add(this.wt_lblUdM1);
			this.Controls.Add(this.wt_ic10);
			this.Controls.Add(this.wt_ic8);
			this.Controls.Add(this.wt_ic7);
			this.Controls.Add(this.wt_ic5);
			this.Controls.Add(this.wt_ic11);
			this.Controls.Add(this.wt_ic6);
			this.Controls.Add(this.wt_ic4);
			this.Controls.Add(this.wt_ic3);
			this.Controls.Add(this.wt_ic2);
			this.Controls.Add(this.wt_ic1);
			this.Controls.Add(this.wt_Descri3);
			this.Controls.Add(this.wt_lblMis3);
			this.Controls.Add(this.wt_Descri2);
			this.Controls.Add(this.wt_lblMis2);
			this.Controls.Add(this.wt_Descri1);
			this.Controls.Add(this.wt_lblMis1);
			this.Controls.Add(this.wt_caption);
			this.Controls.Add(this.wt_lblStato);
			this.Name = "wt_TPCCtrl";
			this.Size = new System.Drawing.Size(217, 156);
			this.DoubleClick += new System.EventHandler(this.wt_TPCCtrl_DoubleClick);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region metodi privati

		/// <summary>
		/// Called from Stato and CicloInCorso after the field they change has been updated, so it
		/// always sees the new value.
		/// </summary>
		private void SettaIconaStato()
		{
			// Maps the state to an imgConn index: 0 none, 1 disabled, 2 enabled, 4 enabled with a
			// cycle running, 3 no link, alarm or error, 5 prealarm. Any other state keeps the
			// current image.
			switch (_statoCorrente)
			{
				case COSTANTI.StatoStrumento.None:
					wt_lblStato.Appearance.Image = 0;
					break;
				case COSTANTI.StatoStrumento.Disabilitato:
					wt_lblStato.Appearance.Image = 1;
					break;
				case COSTANTI.StatoStrumento.Abilitato:
					// Example: Abilitato with CicloInCorso true shows image 4, and with it false
					// shows image 2.
					if (!_bCicloInCorso)
						wt_lblStato.Appearance.Image = 2;
					else
						wt_lblStato.Appearance.Image = 4;
					break;
				case COSTANTI.StatoStrumento.NoLinlk:
				case COSTANTI.StatoStrumento.Allarme:
				case COSTANTI.StatoStrumento.ErrorMode:
				case COSTANTI.StatoStrumento.ErrorRangeMode:
					wt_lblStato.Appearance.Image = 3;
					break;
				case COSTANTI.StatoStrumento.PreAllarme:
					wt_lblStato.Appearance.Image = 5;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// nrIcona is the slot index, not the image number; the image number comes from the slot's
		/// nrIco or nrIco_pr.
		/// </summary>
		private void SettaIcona(int nrIcona,bool bStato,bool bPriorityIcon)
		{
			// Reading a struct out of the ArrayList gives a copy. The copy must be written back at
			// the end, or bStato and current_idVar are lost. The image is set either way because
			// ico is a reference.
			CTRLIco temp = (CTRLIco)_ctrlsIco[nrIcona];
			
			//icona PRIOR
            if (bPriorityIcon)
            {
                // A priority icon always uses the enabled image and counts as on.
                temp.current_idVar = temp.idVar_pr;
                temp.bStato = true;
                temp.ico.Image = imgEnabled.Images[temp.nrIco_pr];
                // The priority tooltip is written on every priority draw, while the normal branch
                // compares before writing.
                toolTipPanel.GetUltraToolTip(temp.ico).ToolTipText = temp.toolTip_pr;
            } 
            else 
            {
                temp.bStato = bStato;
                temp.ico.Image =(bStato ? imgEnabled.Images[temp.nrIco] : imgDisabled.Images[temp.nrIco]);
                // Relies on SettaIcone having set a tooltip for this control through
                // SetUltraToolTip.
                if (toolTipPanel.GetUltraToolTip(temp.ico).ToolTipText != temp.toolTip)
                {
                    toolTipPanel.GetUltraToolTip(temp.ico).ToolTipText = temp.toolTip;
                }
                // Recording idVar here lets Uscite tell that a slot has left priority mode and
                // must be redrawn.
                temp.current_idVar = temp.idVar;
            }			
			_ctrlsIco[nrIcona] = temp;
		}

         /// <summary>
         /// Matches the normal branch of SettaIcona but leaves the tooltip and current_idVar as
         /// they are.
         /// </summary>
         private void SettaIconaOLD(int nrIcona,bool bStato)
		{
			CTRLIco temp = (CTRLIco)_ctrlsIco[nrIcona];
			temp.bStato = bStato;
			temp.ico.Image =(bStato ? imgEnabled.Images[temp.nrIco] : imgDisabled.Images[temp.nrIco]);
			_ctrlsIco[nrIcona] = temp;
		}
        
        
		/// <summary>
		/// Changes only the image; bStato, current_idVar and the tooltip stay as they were.
		/// </summary>
		private void SettaIcona_statoAllarme(int nrIcona,bool bAlarm)
		{
			CTRLIco temp = (CTRLIco)_ctrlsIco[nrIcona];
            // nrIco indexes both imgTWMIO_Alarms and imgDisabled, so it must be valid in both
            // lists.
            temp.ico.Image = (bAlarm? imgTWMIO_Alarms.Images[temp.nrIco] : imgDisabled.Images[temp.nrIco]);
			_ctrlsIco[nrIcona] = temp;
		}
		#endregion

		#region metodi pubblici
		/// <summary>
		/// Unassigned slots hold Guid.Empty, so asking for Guid.Empty returns true while any slot
		/// is unassigned.
		/// </summary>
		public bool ExistMeasure(System.Guid IDVar)
		{
			// Stays false on any exception, so a failed lookup reads as not found.
			bool ris = false;
			try
			{
				bool done = false;
				// Stops at the first matching slot through done.
				for (int i=0;i<_ctrlsMis.Count && !done;i++)
				{
					if (((CTRLMis)_ctrlsMis[i]).idVar == IDVar)
					{
						done = true;
					} 
				}
				ris = done;
			} catch {}
			return ris;
		}

		/// <summary>
		/// The constructor adds three slots and nothing here removes any, so this returns false.
		/// </summary>
		public bool NoneMeasure()
		{
			// Returns true only if the list were empty.
			bool ris = false;
			try
			{
				ris = (_ctrlsMis.Count == 0);
			}
			catch{}
			return ris;

		}
 
		/// <summary>
		/// Rows fill the measure slots in order, and rows after the third are ignored. Slots past
		/// the last row keep their earlier variable and visibility.
		/// </summary>
		public void SettaMisure(DataRow[] Dettagli)
		{	
			CTRLMis tempInfo;
			// Dettagli must not be null, because the loop bound is evaluated outside the try.
			for (int i=0;i<Dettagli.GetLength(0) && i < _ctrlsMis.Count;i++)
			{			
				tempInfo = (CTRLMis)_ctrlsMis[i];

				try
				{
					// A MIS_ID that is not a Guid throws here and leaves the slot unchanged. A
					// failure on a later line keeps the new idVar, because finally writes the copy
					// back.
					tempInfo.idVar = new System.Guid(Dettagli[i]["MIS_ID"].ToString());
					tempInfo.descri.Visible = true;
					tempInfo.descri.Text= Dettagli[i]["DESCRI"].ToString(); 
					tempInfo.udm.Visible = true;
					tempInfo.udm.Text = Dettagli[i]["UDM"].ToString();
					tempInfo.mis.Visible = true;
					// Stays blank until Misure or Parametri delivers a value.
					tempInfo.mis.Text = String.Empty;
				}
				catch {}
				finally
				{
					// Runs even after an exception, so whatever fields the copy received before
					// the failure are kept.
					_ctrlsMis[i]=tempInfo;
				}		
			}
		}

		/// <summary>
		/// Rows fill icon slots from iInizio on. A row with ICONAPR 0 moves on to the next slot. A
		/// nonzero ICONAPR keeps the same slot, so the next ICONAPR 0 row finds idVar already set
		/// and becomes that slot's priority icon. Example from slot 0 with rows A(1), B(0), C(0): A
		/// is slot 0's icon, B is slot 0's priority icon, C is slot 1's icon.
		/// </summary>
		public void SettaIcone(DataRow[] infoIcone,int iInizio,int iLen,string sTipo)
		{
			// Type "A" ignores infoIcone and iLen. It only sets slot iInizio to image 9 in the off
			// state and leaves idVar as it is.
			if (sTipo == "A") 
			{
				// iInizio must be a valid slot index; this read is outside the try, so a bad index
				// throws to the caller.
				CTRLIco tempIco = (CTRLIco)_ctrlsIco[iInizio];
				try
				{
					tempIco.bStato=false;
					// Fixed image number for this type, independent of any row.
					tempIco.nrIco = 9;
					if (_statoCorrente != COSTANTI.StatoStrumento.None)
					{
						// bStato was just set to false, so this branch draws the imgDisabled
						// image.
						if (tempIco.bStato == true)
							tempIco.ico.Image = imgEnabled.Images[tempIco.nrIco];
						else
							tempIco.ico.Image = imgDisabled.Images[tempIco.nrIco];
					} 
					else
						tempIco.ico.Image = null;
				}
				catch{}
				finally
				{
					_ctrlsIco[iInizio]=tempIco;
				}
			}
			else
			{
                // i walks the slots; priority rows do not advance it, so they do not count toward
                // iLen.
                int i = iInizio;
				CTRLIco tempIco;
				// Declared outside the loop, so if reading ICONAPR throws, the previous row's
				// value still decides whether i advances.
				int iIconaPR = 0;
				foreach (DataRow dr in infoIcone) 
				{
					// Rows beyond the iLen slots are skipped, but the loop still walks every row.
					if (i < iInizio+iLen)
					{
						tempIco = (CTRLIco)_ctrlsIco[i];
						try
						{
                            iIconaPR = (dr["ICONAPR"] == System.DBNull.Value) ? 0 : Convert.ToInt32(dr["ICONAPR"]);
                            // A slot whose idVar is still set from an earlier call sends even an
                            // ICONAPR 0 row to the priority branch, so AnnullaIcone has to clear
                            // the slots before this runs.
                            if (iIconaPR != 0 || (iIconaPR == 0 && tempIco.idVar == System.Guid.Empty))
                            {
                                tempIco.idVar = new System.Guid(dr["ID"].ToString());
                                Infragistics.Win.UltraWinToolTip.UltraToolTipInfo toolTip = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
                                toolTip = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
                                toolTip.ToolTipText = dr["DESCRI"].ToString();
                                toolTipPanel.SetUltraToolTip(tempIco.ico, toolTip);
                                tempIco.toolTip = dr["DESCRI"].ToString();
                                // A non-numeric ICONATPCNR throws into the catch; idVar and the
                                // tooltip set above stay in the slot through finally.
                                tempIco.nrIco = int.Parse(dr["ICONATPCNR"].ToString());
                                // While the state is None the slot gets no image, so nothing shows
                                // until Stato is set.
                                if (_statoCorrente != COSTANTI.StatoStrumento.None)
                                {
                                    if (tempIco.bStato == true)
                                        tempIco.ico.Image = imgEnabled.Images[tempIco.nrIco];
                                    else
                                        tempIco.ico.Image = imgDisabled.Images[tempIco.nrIco];
                                } 
                                else
                                    tempIco.ico.Image = null;
                            }
                            else
                            {
                                // The priority icon keeps the slot's normal image; it is only
                                // drawn when Uscite sees its variable true.
                                tempIco.idVar_pr = new System.Guid(dr["ID"].ToString());
                                tempIco.toolTip_pr = dr["DESCRI"].ToString();
                                tempIco.nrIco_pr = int.Parse(dr["ICONATPCNR"].ToString());
                            }
							// VALORE -1 means on; any other value or DBNull means off.
							tempIco.bStato = (((dr["VALORE"] != System.DBNull.Value) && (double)dr["VALORE"] == -1) ? true : false);
						}
                        catch { }
                        finally
                        {
                            _ctrlsIco[i] = tempIco;
                        }
                        // Example with iInizio 0 and iLen 2: rows A(0), B(0), C(0) fill slots 0
                        // and 1, and C is skipped.
                        if (iIconaPR == 0) 
                        {
                            i++;
                        }
					}
				}				
			}
		}

		/// <summary>
		/// Only the value text is cleared; descriptions, units and idVar stay, so the next Misure
		/// or Parametri call refills the labels.
		/// </summary>
		public void ResettaMisure()
		{
			CTRLMis tempInfo;
			for (int i=0;i<_ctrlsMis.Count;i++)
			{			
				if (_ctrlsMis[i] != null)
				{
					tempInfo = (CTRLMis)_ctrlsMis[i];
					tempInfo.mis.Text = String.Empty;
					_ctrlsMis[i]=tempInfo;
				}
			}
		}

		/// <summary>
		/// In a live state, icons that have an image switch to their off image and empty slots stay
		/// empty. In None, error, disabled and no-link states every image is cleared. Stato calls
		/// this only in the latter states.
		/// </summary>
		public void ResettaIcone()
		{
			CTRLIco tempIco;
			for (int i=0;i<_ctrlsIco.Count;i++)
			{
				if (_ctrlsIco[i] != null)
				{
					tempIco = (CTRLIco)_ctrlsIco[i];
					// Example: in Abilitato, a slot showing its on image switches to
					// imgDisabled[nrIco], and a slot with no image stays empty.
					if ((_statoCorrente != COSTANTI.StatoStrumento.None) &&
						(_statoCorrente != COSTANTI.StatoStrumento.ErrorMode) &&
						(_statoCorrente != COSTANTI.StatoStrumento.ErrorRangeMode) && 
						(_statoCorrente != COSTANTI.StatoStrumento.Disabilitato) && 
						(_statoCorrente != COSTANTI.StatoStrumento.NoLinlk) && 
						(tempIco.ico.Image != null)				             )
					{
						tempIco.ico.Image = imgDisabled.Images[tempIco.nrIco];
					} 
					else
						tempIco.ico.Image = null;
					_ctrlsIco[i] = tempIco;
				}
			}
		}

		/// <summary>
		/// Clears idVar and isAlarm but keeps idVar_pr, nrIco and the tooltips. Uscite skips a slot
		/// with an empty idVar until SettaIcone fills it again.
		/// </summary>
		public void AnnullaIcone()
		{
			// Clearing idVar is what lets the next SettaIcone call treat ICONAPR 0 rows as normal
			// icons again.
			CTRLIco tempIco;
			for (int i=0;i<_ctrlsIco.Count;i++)
			{
				if (_ctrlsIco[i] != null)
				{
					tempIco = (CTRLIco)_ctrlsIco[i];
					if (tempIco.ico.Image != null)
					{
						tempIco.ico.Image = null;
					}
					tempIco.idVar = System.Guid.Empty;
					tempIco.isAlarm = false;
					_ctrlsIco[i] = tempIco;
				}
			}
		}
		#endregion

		#region evento doppio-click per visualizzatore multialarm
		/// <summary>
		/// The string passed to handlers is the control's Name.
		/// </summary>
		public delegate void ApriStrumentoEvent(string sID);
		private ApriStrumentoEvent _onApriStrumento;
		/// <summary>
		/// The synchronized accessors lock on the control instance.
		/// </summary>
		public event ApriStrumentoEvent OnApriStrumento
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add{_onApriStrumento += value;}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove{_onApriStrumento -= value;}
		}

		/// <summary>
		/// Passes the control's Name, not the Nome caption. The designer sets every tile's Name to
		/// "wt_TPCCtrl", so each tile needs its own Name for the handler to tell tiles apart.
		/// Double-clicks on wt_ic9 and lblNr do not reach here.
		/// </summary>
		private void wt_TPCCtrl_DoubleClick(object sender, System.EventArgs e)
		{
			if (_onApriStrumento != null)
			{
				// Handlers run synchronously on the thread that raised the double-click.
				_onApriStrumento(this.Name);
			}
		}


		#endregion

	}
}
