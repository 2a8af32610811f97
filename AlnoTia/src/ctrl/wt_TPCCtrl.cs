/*
 * Shows one instrument as a tile of three measurement slots and eleven icon slots, all kept in two
 * ArrayLists of structs. The host first binds slots to variable ids with SettaMisure and
 * SettaIcone, then keeps pushing hashtables of live values through the write-only properties.
 * Those setters match entries by Guid and repaint only the matching labels and pictures. Stato and
 * CicloInCorso drive the status image; some Stato values also blank the icons and values. The
 * structs are value types, so every change is cast out, edited and stored back at the same index.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace AlnoTia.ctrl
{
	public class wt_TPCCtrl : System.Windows.Forms.UserControl
	{
		// Delegates
		public delegate void ApriStrumentoEvent(string sID);
		// Events
		public event ApriStrumentoEvent OnApriStrumento;

		/// <summary>
		/// Starts at None; Uscite and Ingressi ignore updates while this is None or one of the
		/// error or disabled states.
		/// </summary>
		private AlnoTia.Dati.COSTANTI.StatoStrumento _statoCorrente = AlnoTia.Dati.COSTANTI.StatoStrumento.None;
		/// <summary>
		/// Only affects the Abilitato case of SettaIconaStato, choosing image 4 instead of 2.
		/// </summary>
		private bool _bCicloInCorso = false;
		/// <summary>
		/// When true, Ingressi and IngressiAllarme scan icon slots 7 to 9 instead of slot 9 alone.
		/// </summary>
		private bool _bIsIO = false; // V2.0.9
		private System.ComponentModel.IContainer components;

		// struttura per parametri
		public struct CTRLMis
		{
			/// <summary>
			/// Guid.Empty means the slot has no variable bound yet.
			/// </summary>
			public System.Guid idVar;
			/// <summary>
			/// The label references are shared, so a copied struct still drives the same on-screen
			/// labels.
			/// </summary>
			public Infragistics.Win.Misc.UltraLabel mis;
			public Infragistics.Win.Misc.UltraLabel udm;
			public Infragistics.Win.Misc.UltraLabel descri;
		}
		/// <summary>
		/// Index order matches the rows passed to SettaMisure: row i goes to slot i.
		/// </summary>
		ArrayList _ctrlsMis = new ArrayList(3);


		// struttura per icone
		public struct CTRLIco
		{
			/// <summary>
			/// Main variable shown by this icon; Guid.Empty marks an unused slot.
			/// </summary>
			public System.Guid idVar;
			/// <summary>
			/// Once set, IngressiAllarme draws this slot from imgTWMIO_Alarms instead of the
			/// enabled/disabled lists.
			/// </summary>
			public bool isAlarm;
			public Infragistics.Win.UltraWinEditors.UltraPictureBox ico;
			/// <summary>
			/// Last value drawn for the main variable; Uscite compares incoming values against it
			/// to skip redundant repaints.
			/// </summary>
			public bool bStato;
			/// <summary>
			/// Index into imgEnabled, imgDisabled and imgTWMIO_Alarms alike, so those lists must
			/// stay aligned.
			/// </summary>
			public int nrIco;
			public string toolTip;

			/// <summary>
			/// Optional priority variable; while its value is true, its icon replaces the main one.
			/// </summary>
			public System.Guid idVar_pr;
			public string toolTip_pr;
			public int nrIco_pr;
			/// <summary>
			/// Which of idVar or idVar_pr is currently drawn, so a switch between them forces a
			/// repaint.
			/// </summary>
			public System.Guid current_idVar;
		}
		/// <summary>
		/// Slots 0-8 are driven by Uscite, slot 9 (or 7-9 when IsIO) by Ingressi and
		/// IngressiAllarme, and slot 10 by Allarme.
		/// </summary>
		ArrayList _ctrlsIco = new ArrayList(10);

		private System.Windows.Forms.ImageList imgConn;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipPanel;
		private System.Windows.Forms.ImageList imgEnabled;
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
		private System.Windows.Forms.ImageList imgTWMIO_Alarms;

		/// <summary>
		/// The order of Add calls fixes which label trio and picture box each slot index drives.
		/// </summary>
		public wt_TPCCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// gestione parametri
			CTRLMis ctrl;

			// One local is reused for all three slots; each Add boxes a separate copy, so later
			// edits don't leak between slots.
			ctrl.idVar = Guid.Empty;
			ctrl.mis = this.wt_lblMis1;
			ctrl.descri = this.wt_Descri1;
			ctrl.udm = this.wt_lblUdM1;

			this._ctrlsMis.Add(ctrl);

			ctrl.idVar = Guid.Empty;
			ctrl.mis = this.wt_lblMis2;
			ctrl.descri = this.wt_Descri2;
			ctrl.udm = this.wt_lblUdM2;

			this._ctrlsMis.Add(ctrl);

			ctrl.idVar = Guid.Empty;
			ctrl.mis = this.wt_lblMis3;
			ctrl.descri = this.wt_Descri3;
			ctrl.udm = this.wt_lblUdM3;

			this._ctrlsMis.Add(ctrl);

			// gestione icone
			CTRLIco sIco = new CTRLIco();
			sIco.idVar = Guid.Empty;
			sIco.isAlarm = false;
			sIco.bStato = false;
			// -1 means no image index until SettaIcone assigns one.
			sIco.nrIco = -1;
			sIco.ico = this.wt_ic1;

			this._ctrlsIco.Add(sIco);

			sIco.idVar = Guid.Empty;
			sIco.isAlarm = false;
			sIco.bStato = false;
			sIco.nrIco = -1;
			sIco.ico = this.wt_ic2;

			this._ctrlsIco.Add(sIco);

			sIco.idVar = Guid.Empty;
			sIco.isAlarm = false;
			sIco.bStato = false;
			sIco.nrIco = -1;
			sIco.ico = this.wt_ic3;

			this._ctrlsIco.Add(sIco);

			sIco.idVar = Guid.Empty;
			sIco.isAlarm = false;
			sIco.bStato = false;
			sIco.nrIco = -1;
			sIco.ico = this.wt_ic4;

			this._ctrlsIco.Add(sIco);

			sIco.idVar = Guid.Empty;
			sIco.isAlarm = false;
			sIco.bStato = false;
			sIco.nrIco = -1;
			sIco.ico = this.wt_ic5;

			this._ctrlsIco.Add(sIco);

			sIco.idVar = Guid.Empty;
			sIco.isAlarm = false;
			sIco.bStato = false;
			sIco.nrIco = -1;
			sIco.ico = this.wt_ic6;

			this._ctrlsIco.Add(sIco);

			sIco.idVar = Guid.Empty;
			sIco.isAlarm = false;
			sIco.bStato = false;
			sIco.nrIco = -1;
			sIco.ico = this.wt_ic7;

			this._ctrlsIco.Add(sIco);

			sIco.idVar = Guid.Empty;
			sIco.isAlarm = false;
			sIco.bStato = false;
			sIco.nrIco = -1;
			sIco.ico = this.wt_ic8;

			this._ctrlsIco.Add(sIco);

			sIco.idVar = Guid.Empty;
			sIco.isAlarm = false;
			sIco.bStato = false;
			sIco.nrIco = -1;
			sIco.ico = this.wt_ic9;

			this._ctrlsIco.Add(sIco);

			sIco.idVar = Guid.Empty;
			sIco.isAlarm = false;
			sIco.bStato = false;
			sIco.nrIco = -1;
			sIco.ico = this.wt_ic10;

			this._ctrlsIco.Add(sIco);

			sIco.idVar = Guid.Empty;
			sIco.isAlarm = false;
			sIco.bStato = false;
			sIco.nrIco = -1;
			sIco.ico = this.wt_ic11;

			this._ctrlsIco.Add(sIco);

		}

		/// <summary>
		/// Set before pushing inputs or alarms, because it changes which slots those setters scan.
		/// </summary>
		public bool IsIO
		{
			get { return this._bIsIO; }
			set { this._bIsIO = value; }
		}
		
		/// <summary>
		/// The tooltip repeats the name because the caption doesn't wrap and may cut long text.
		/// </summary>
		public string Nome
		{
			set
			{
				this.wt_caption.Text = value;

				Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ti = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
				ti = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
				ti.ToolTipText = value;
				this.toolTipPanel.SetUltraToolTip(this.wt_caption, ti);
			}
		}
		/// <summary>
		/// Shown only as the tooltip of the status label.
		/// </summary>
		public string Path
		{
			set
			{
				Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ti = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
				ti = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
				ti.ToolTipText = value;
				this.toolTipPanel.SetUltraToolTip(this.wt_lblStato, ti);
			}
		}

		public bool CicloInCorso
		{
			get {return this._bCicloInCorso; }
			set 
			{
				this._bCicloInCorso = value; 
				// Repaints at once so the Abilitato image follows the cycle flag.
				SettaIconaStato();
			}
		}
		public AlnoTia.Dati.COSTANTI.StatoStrumento Stato
		{
			get {return this._statoCorrente; }
			set 
			{
				this._statoCorrente = value; 
				// The field is assigned before the resets because ResettaIcone reads it; in these
				// four states it sets every icon image to null.
				SettaIconaStato();
				if((this._statoCorrente == AlnoTia.Dati.COSTANTI.StatoStrumento.Disabilitato) ||
					(this._statoCorrente == AlnoTia.Dati.COSTANTI.StatoStrumento.ErrorMode) ||
					(this._statoCorrente == AlnoTia.Dati.COSTANTI.StatoStrumento.ErrorRangeMode) ||
					(this._statoCorrente == AlnoTia.Dati.COSTANTI.StatoStrumento.NoLinlk))
				{
					this.ResettaIcone();
					this.ResettaMisure();
				}
			}
		}

		public bool Allarme
		{ 
			set 
			{
				// Drives slot 10 as a plain (non-priority) icon.
				SettaIcona(10, value, false);
			}
		}

		/// <summary>
		/// Entries are keyed by the variable Guid and hold MDIMainForm.Stato values. Example: slot
		/// 2 has main A and priority B; {B: true} shows B's enabled icon and records current_idVar
		/// = B. A later {B: false, A: true} fails the priority test, and current_idVar B != A
		/// forces SettaIcona(2, true, false). Any exception is swallowed, leaving the icons as they
		/// were.
		/// </summary>
		public Hashtable Uscite
		{
			set 
			{
				try
				{
					if((this._statoCorrente == AlnoTia.Dati.COSTANTI.StatoStrumento.NoLinlk) || 
						(this._statoCorrente == AlnoTia.Dati.COSTANTI.StatoStrumento.ErrorMode) ||
						(this._statoCorrente == AlnoTia.Dati.COSTANTI.StatoStrumento.ErrorRangeMode) ||
						(this._statoCorrente == AlnoTia.Dati.COSTANTI.StatoStrumento.Disabilitato) ||
						(this._statoCorrente == AlnoTia.Dati.COSTANTI.StatoStrumento.None))
					{
						// No updates while not live, so icons keep what ResettaIcone left.
						return;
					}

					// Stops at 9 so input and alarm slots are never touched here.
					for(int i=0; (i < 9) && (i<this._ctrlsIco.Count); i++)
					{
						if( ((CTRLIco) this._ctrlsIco[i]).idVar != Guid.Empty )
						{
							bool bExistEnabledPriority = false;

							if( (((CTRLIco) this._ctrlsIco[i]).idVar_pr != Guid.Empty) &&
								(value.Contains(((CTRLIco) this._ctrlsIco[i]).idVar_pr)) && 
								(((MDIMainForm.Stato)value[((CTRLIco) this._ctrlsIco[i]).idVar_pr]).Valore))
							{
								bExistEnabledPriority = true;

								// Repaints only on a switch to the priority icon or when nothing
								// is drawn.
								if( (((CTRLIco) this._ctrlsIco[i]).idVar_pr != ((CTRLIco) this._ctrlsIco[i]).current_idVar) || (((CTRLIco) this._ctrlsIco[i]).ico.Image == null))
								{
									SettaIcona(i, true, true);
								}
							}

							if(!bExistEnabledPriority)
							{
								// Repaints when the shown id differs, the value changed, or the
								// picture is empty.
								if((((CTRLIco) this._ctrlsIco[i]).current_idVar != ((CTRLIco) this._ctrlsIco[i]).idVar) || 
									(value.Contains(((CTRLIco) this._ctrlsIco[i]).idVar) && 
									(bool)(((MDIMainForm.Stato)value[((CTRLIco) this._ctrlsIco[i]).idVar]).Valore != ((CTRLIco) this._ctrlsIco[i]).bStato)) ||
									(((CTRLIco) this._ctrlsIco[i]).ico.Image == null))
								{
									// The Hashtable indexer gives null for a missing key, so
									// without the main variable in this update the slot is left
									// alone.
									if(value[((CTRLIco) this._ctrlsIco[i]).idVar] != null)
										SettaIcona(i, ((MDIMainForm.Stato)value[((CTRLIco) this._ctrlsIco[i]).idVar]).Valore, false);
								}
							}
						}
					}
				}
				catch {}
			}
		}
	
		/// <summary>
		/// Walks the entries rather than the slots and matches each value's idVar to a slot by its
		/// string form. Entries whose nrIconaTPC is -1 are skipped.
		/// </summary>
		public Hashtable Ingressi
		{
			set 
			{
				try
				{
					if((this._statoCorrente == AlnoTia.Dati.COSTANTI.StatoStrumento.NoLinlk) || 
						(this._statoCorrente == AlnoTia.Dati.COSTANTI.StatoStrumento.ErrorMode) ||
						(this._statoCorrente == AlnoTia.Dati.COSTANTI.StatoStrumento.ErrorRangeMode) ||
						(this._statoCorrente == AlnoTia.Dati.COSTANTI.StatoStrumento.Disabilitato) ||
						(this._statoCorrente == AlnoTia.Dati.COSTANTI.StatoStrumento.None))
					{
						return;
					}

					IDictionaryEnumerator en = value.GetEnumerator();
					while (en.MoveNext())
					{
						bool bExist = false;
						if(((MDIMainForm.Stato)en.Value).nrIconaTPC != -1)
						{
							// Start index: 9 normally, 7 when IsIO, so the scan covers slot 9 only
							// or slots 7, 8 and 9.
							for(int i=9 - (this._bIsIO ? 2 : 0); (i < 10) && (!bExist); i++)
							{						
								if(((CTRLIco)this._ctrlsIco[i]).idVar.ToString() == ((MDIMainForm.Stato)en.Value).idVar.ToString())
								{
									bExist = true;
									SettaIcona(i, ((MDIMainForm.Stato)en.Value).Valore, false);
								}
							}
						}
					}
				}
				catch {}
			}
		}
		/// <summary>
		/// Unlike Uscite, keys here are the Guid's string form, and the setter runs whatever the
		/// instrument state is. Slots already marked isAlarm show the alarm image when the alarm is
		/// present and due, and the disabled image otherwise. Unmarked slots found in the table
		/// become alarm slots. Other bound slots get the disabled image only when nothing is drawn.
		/// </summary>
		public Hashtable IngressiAllarme
		{
			set 
			{
				try
				{
					for(int i=9 - (this._bIsIO ? 2 : 0); (i < 10); i++)
					{
						if( (((CTRLIco) this._ctrlsIco[i]).idVar != Guid.Empty) && ((CTRLIco) this._ctrlsIco[i]).isAlarm)
						{
							// se attivo, allora sarà propietario il controllo padre
							if(value.Contains(((CTRLIco) this._ctrlsIco[i]).idVar.ToString()))
							{
								MDIMainForm.Allarme qq = (MDIMainForm.Allarme)value[((CTRLIco) this._ctrlsIco[i]).idVar.ToString()];
								// Due when the countdown reaches the prealarm threshold: for
								// example, 12.5 minutes against a Prealarm_Time of 10 gives true
								// and imgTWMIO_Alarms[nrIco].
								this.SettaIcona_statoAllarme(i, (qq.Timer_CountDown.TotalMinutes >= qq.Prealarm_Time));
							}
							else
							{
								this.SettaIcona_statoAllarme(i, false);
							}
						}
							// se non attivo, devo verificare che non sia proprietà del padre
						else if((value.Contains(((CTRLIco) this._ctrlsIco[i]).idVar.ToString())))
						{
							// The struct copy must be written back, or the isAlarm flag would be
							// lost at the next update.
							CTRLIco qqqq = (CTRLIco)_ctrlsIco[i];
							qqqq.isAlarm = true;
							_ctrlsIco[i] = qqqq;

							MDIMainForm.Allarme qq = (MDIMainForm.Allarme)value[((CTRLIco) this._ctrlsIco[i]).idVar.ToString()];
							this.SettaIcona_statoAllarme(i, (qq.Timer_CountDown.TotalMinutes >= qq.Prealarm_Time));
						}
						else if( (((CTRLIco) this._ctrlsIco[i]).idVar != Guid.Empty) && (((CTRLIco) this._ctrlsIco[i]).ico.Image == null))
						{
							// normale icona
							this.SettaIcona_statoAllarme(i, false);
						}
					}
				}
				catch {}
			}
		}

		/// <summary>
		/// Each entry is matched to a measurement slot by idVar string, and only the value label
		/// changes. A nonzero Decimali gives one decimal, so 23.46 shows "23.5"; zero gives "#0",
		/// so it shows "23". Formatting follows the current culture.
		/// </summary>
		public Hashtable Misure
		{
			set 
			{
				try
				{
					IDictionaryEnumerator en = value.GetEnumerator();
					while (en.MoveNext())
					{
						bool bExistForMis = false;
						for(int i=0; (i < this._ctrlsMis.Count) && (!bExistForMis); i++)
						{						
							if(((CTRLMis)this._ctrlsMis[i]).idVar.ToString() == ((MDIMainForm.Misura)en.Value).idVar.ToString())
							{
								bExistForMis = true;

								((CTRLMis)this._ctrlsMis[i]).mis.Text = (((MDIMainForm.Misura)en.Value).Decimali != 0) ? ((MDIMainForm.Misura)en.Value).Valore.ToString("#0.0") : ((MDIMainForm.Misura)en.Value).Valore.ToString("#0");
							}
						}
					}
				}
				catch {}
			}
		}

		//V2.1.3
		public Hashtable Parametri
		{
			// Same matching and formatting as Misure, but reads MDIMainForm.Parametro values.
			set 
			{
				try
				{
					IDictionaryEnumerator en = value.GetEnumerator();
					while (en.MoveNext())
					{
						bool bExistForMis = false;
						for(int i=0; (i < this._ctrlsMis.Count) && (!bExistForMis); i++)
						{						
							if(((CTRLMis)this._ctrlsMis[i]).idVar.ToString() == ((MDIMainForm.Parametro)en.Value).idVar.ToString())
							{
								bExistForMis = true;

								((CTRLMis)this._ctrlsMis[i]).mis.Text = (((MDIMainForm.Parametro)en.Value).Decimali != 0) ? ((MDIMainForm.Parametro)en.Value).Valore.ToString("#0.0") : ((MDIMainForm.Parametro)en.Value).Valore.ToString("#0");
							}
						}
					}
				}
				catch {}
			}
		}

		public int nr
		{
			set 
			{
				string sZeri = "000";
				string sVal = value.ToString();

				// Left-pads to three digits: 7 gives "007", 42 gives "042", and 1234 gives a pad
				// length of Max(0, -1) = 0, so it shows "1234".
				this.lblNr.Text = sZeri.Substring(0, Math.Max(0, 3-sVal.Length)) + sVal;
			}
		}
		private void SettaIconaStato()
		{
			// The integers are indexes into imgConn, the ImageList of wt_lblStato; states not
			// listed leave the image unchanged.
			switch (this._statoCorrente)
			{
				case AlnoTia.Dati.COSTANTI.StatoStrumento.None: // G: strumento non diagnostico
					this.wt_lblStato.Appearance.Image = 0;
					break;
				case AlnoTia.Dati.COSTANTI.StatoStrumento.Disabilitato:
					this.wt_lblStato.Appearance.Image = 1;
					break;
				case AlnoTia.Dati.COSTANTI.StatoStrumento.Abilitato:
					if(!this._bCicloInCorso)
						this.wt_lblStato.Appearance.Image = 2;
					else // in ciclo: colore azzurro
						this.wt_lblStato.Appearance.Image = 4;

					break;
				case AlnoTia.Dati.COSTANTI.StatoStrumento.PreAllarme:
					this.wt_lblStato.Appearance.Image = 5;
					break;
				case AlnoTia.Dati.COSTANTI.StatoStrumento.NoLinlk: //V2.0.5 -> G:  Disconesso
				case AlnoTia.Dati.COSTANTI.StatoStrumento.Allarme:
				case AlnoTia.Dati.COSTANTI.StatoStrumento.ErrorMode:
				case AlnoTia.Dati.COSTANTI.StatoStrumento.ErrorRangeMode:
					this.wt_lblStato.Appearance.Image = 3;
					break;
			}
		}

		/// <summary>
		/// On the priority path the icon is always imgEnabled[nrIco_pr] with toolTip_pr. Otherwise
		/// bStato picks the enabled or disabled list and the slot's own tooltip. current_idVar
		/// records which path ran, for Uscite's change test. The tooltip object is read from the
		/// manager, so SettaIcone must have set one on this picture box first.
		/// </summary>
		private void SettaIcona(int nrIcona, bool bStato, bool bPriorityIcon)
		{
			CTRLIco ctrl = (CTRLIco)this._ctrlsIco[nrIcona];

			if(bPriorityIcon == true)
			{
				ctrl.current_idVar = ctrl.idVar_pr;
				ctrl.bStato = true;
				ctrl.ico.Image = this.imgEnabled.Images[ctrl.nrIco_pr];

				Infragistics.Win.UltraWinToolTip.UltraToolTipInfo uToolTip = this.toolTipPanel.GetUltraToolTip(ctrl.ico);
				uToolTip.ToolTipText = ctrl.toolTip_pr;
			}
			else
			{
				ctrl.bStato = bStato;
				ctrl.ico.Image = (bStato ? this.imgEnabled.Images[ctrl.nrIco] : this.imgDisabled.Images[ctrl.nrIco] );

				Infragistics.Win.UltraWinToolTip.UltraToolTipInfo uToolTip = this.toolTipPanel.GetUltraToolTip(ctrl.ico);
				// The text is assigned only when it differs.
				if(uToolTip.ToolTipText != ctrl.toolTip)
				{
					uToolTip.ToolTipText = ctrl.toolTip;
				}
				ctrl.current_idVar = ctrl.idVar;
			}

			this._ctrlsIco[nrIcona] = ctrl;
		}
		/// <summary>
		/// Sets only the state and image, without touching the tooltip or current_idVar.
		/// </summary>
		private void SettaIconaOLD(int nrIcona, bool bStato)
		{
			CTRLIco ctrl = (CTRLIco)this._ctrlsIco[nrIcona];
			ctrl.bStato = bStato;
			ctrl.ico.Image = (bStato ? this.imgEnabled.Images[ctrl.nrIco] : this.imgDisabled.Images[ctrl.nrIco] );
			this._ctrlsIco[nrIcona] = ctrl;
		}

		private void SettaIcona_statoAllarme(int nrIcona, bool bAlarm)
		{
			// bStato, utilizzato solo come colore in quanto lo stato della variabile viene gestita dall'abilitaizone dello strumento
			CTRLIco ctrl = (CTRLIco)this._ctrlsIco[nrIcona];
			// Leaves bStato and current_idVar unchanged, so Uscite's comparisons are unaffected.
			ctrl.ico.Image = (bAlarm ? this.imgTWMIO_Alarms.Images[ctrl.nrIco] : this.imgDisabled.Images[ctrl.nrIco] );
			this._ctrlsIco[nrIcona] = ctrl;
		}

		// Valore
		public bool ExistMeasure(System.Guid  IDVar)
		{
			// Linear scan of the three slots; passing Guid.Empty returns true while any slot is
			// still unbound.
			bool bRet = false;
			try
			{
				bool bExist = false;
				for(int i=0; i < this._ctrlsMis.Count && !bExist; i++)
				{
					if(((CTRLMis) this._ctrlsMis[i]).idVar == IDVar)
						bExist = true;
				}

				bRet = bExist;
			}
			catch
			{
			}

			return bRet;
		}
		public bool NoneMeasure()
		{
			bool bRet = false;
			try
			{
				// The constructor puts three entries in the list and nothing here removes them.
				bRet = (this._ctrlsMis.Count == 0);
			}
			catch
			{
			}
			return bRet;
		}
		/// <summary>
		/// Binds rows to slots in order: extra rows beyond three are ignored, and slots past the
		/// last row keep their previous binding. The value text is cleared until the next Misure or
		/// Parametri push. If reading a row throws, the partly updated struct is still stored by
		/// the finally block.
		/// </summary>
		public void SettaMisure(System.Data.DataRow[] Dettagli)
		{
			CTRLMis ctrl;
			for(int i=0; (i < Dettagli.GetLength(0)) && (i<this._ctrlsMis.Count); i++)
			{
				ctrl = (CTRLMis)this._ctrlsMis[i];
				try
				{
					ctrl.idVar = new Guid(Dettagli[i]["MIS_ID"].ToString());
					ctrl.descri.Visible = true;
					ctrl.descri.Text = Dettagli[i]["DESCRI"].ToString();
					ctrl.udm.Visible = true;
					ctrl.udm.Text = Dettagli[i]["UDM"].ToString();

					ctrl.mis.Visible = true;
					ctrl.mis.Text = string.Empty;
				}
				catch
				{
					// nothing to do
				}
				finally
				{
					this._ctrlsMis[i] = ctrl;
				}
			}
		}
		/// <summary>
		/// For sTipo "A", slot iInizio becomes an icon with image index 9, drawn disabled, or blank
		/// while the state is None. For any other sTipo, rows are consumed in order into slots
		/// iInizio..iInizio+iLen-1.
		/// </summary>
		public void SettaIcone(DataRow[] infoIcone, int iInizio, int iLen, string sTipo)
		{
			CTRLIco ctrl;
			if (sTipo=="A")
			{
				ctrl = (CTRLIco)this._ctrlsIco[iInizio];
				try
				{
					ctrl.bStato = false;
					ctrl.nrIco = 9;
					if(this._statoCorrente != AlnoTia.Dati.COSTANTI.StatoStrumento.None)
					{
						if(ctrl.bStato)
							ctrl.ico.Image = this.imgEnabled.Images[ctrl.nrIco];
						else
							ctrl.ico.Image = this.imgDisabled.Images[ctrl.nrIco];
					}
					else
						ctrl.ico.Image = null;
				}
				catch
				{
					// nothing to do
				}
				finally
				{
					this._ctrlsIco[iInizio] = ctrl;
				}
			}
			else	// modifica x eliminazione colonne inutili nella tabella
			{
				// G:
				/*
				 * - non entro in questo caso se iLen == 0, ovvero non ho icone da impostare, ma ho la ridondanza dell'ID nell'IconaTPC_DET
				 * - entro con iLen = 1 in presenza della sola ICONA principale
				 * - entro con iLen = 1 in presenza di icona sostitutiva
				 */

				int iConta = iInizio;
				CTRLIco unClsIco;
				int iIconaPR = 0;
				foreach(DataRow riga in infoIcone)
				{
					if(iConta < (iInizio+iLen))
					{
						unClsIco = (CTRLIco)this._ctrlsIco[iConta];
						try
						{
							iIconaPR = ( (riga["ICONAPR"] == System.DBNull.Value) ? 0 : System.Convert.ToInt32(riga["ICONAPR"]));
							// A nonzero ICONAPR, or a zero one on an unbound slot, makes the row
							// the main icon. A zero one on an already bound slot makes it the
							// priority icon. AnnullaIcone must run first, or leftover ids turn
							// main rows into priority ones.
							if(iIconaPR != 0 || (iIconaPR == 0 && unClsIco.idVar == Guid.Empty))
							{
								unClsIco.idVar = new Guid(riga["ID"].ToString());
								Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ti = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();
								ti.ToolTipText = riga["DESCRI"].ToString();
								this.toolTipPanel.SetUltraToolTip(unClsIco.ico, ti);
								unClsIco.toolTip = riga["DESCRI"].ToString();
								unClsIco.nrIco=int.Parse(riga["ICONATPCNR"].ToString());
								if(this._statoCorrente != AlnoTia.Dati.COSTANTI.StatoStrumento.None)
								{
									// Draws with bStato as it stood before this row; the VALORE
									// read below affects later Uscite comparisons.
									if(unClsIco.bStato)
										unClsIco.ico.Image = this.imgEnabled.Images[unClsIco.nrIco];
									else
										unClsIco.ico.Image = this.imgDisabled.Images[unClsIco.nrIco];
								}
								else
								{
									unClsIco.ico.Image = null;
								}
							}
							else
							{
								unClsIco.idVar_pr = new Guid(riga["ID"].ToString());
								unClsIco.toolTip_pr = riga["DESCRI"].ToString();
								unClsIco.nrIco_pr = int.Parse(riga["ICONATPCNR"].ToString());
							}

							// -1 means active; other numbers and DBNull mean inactive. A column
							// that isn't double throws here and is caught, keeping the fields set
							// above.
							unClsIco.bStato = ((riga["VALORE"] == System.DBNull.Value) ? false : ((double)riga["VALORE"] == -1) );


							/*
							 * -1 = luesso attivato [ canale acquisito ]
							 * -2 = lampeggio       [ canale non acquisito ]      
							 */
						}
						catch
						{
							// nothing to do
						}
						finally
						{
							this._ctrlsIco[iConta] = unClsIco;
						}

						// Example with iInizio 2, iLen 2 and ICONAPR values 0, 5, 0: the first row
						// fills slot 2 and advances. The second fills slot 3's main icon without
						// advancing. The third becomes slot 3's priority icon and advances to 4,
						// after which further rows are ignored.
						if(iIconaPR == 0)
							iConta++;
					}
				}
			}
		}
		public void ResettaMisure()
		{
			for(int i=0; i<this._ctrlsMis.Count; i++)
			{
				if(this._ctrlsMis[i] != null)
				{
					CTRLMis ctrl;
					ctrl = (CTRLMis)this._ctrlsMis[i];
					// Only the value text is cleared; descriptions, units and bindings stay.
					ctrl.mis.Text = string.Empty;
					this._ctrlsMis[i] = ctrl;
				}
			}
		}
		public void ResettaIcone()
		{
			for(int i=0; i<this._ctrlsIco.Count; i++)
			{
				if(this._ctrlsIco[i] != null)
				{
					CTRLIco ctrl;
					ctrl = (CTRLIco)this._ctrlsIco[i];
					// In a live state, icons that are drawn revert to the disabled image and blank
					// ones stay blank. Otherwise every image is cleared. Bindings are kept.
					if( (this._statoCorrente != AlnoTia.Dati.COSTANTI.StatoStrumento.None) && 
						(this._statoCorrente != AlnoTia.Dati.COSTANTI.StatoStrumento.ErrorMode) && 
						(this._statoCorrente != AlnoTia.Dati.COSTANTI.StatoStrumento.ErrorRangeMode) && 
						(this._statoCorrente != AlnoTia.Dati.COSTANTI.StatoStrumento.Disabilitato) && 
						(this._statoCorrente != AlnoTia.Dati.COSTANTI.StatoStrumento.NoLinlk))
					{
						if(ctrl.ico.Image != null)
							ctrl.ico.Image = this.imgDisabled.Images[ctrl.nrIco];
					}
					else
					{
						ctrl.ico.Image = null;
					}
					this._ctrlsIco[i] = ctrl;
				}
			}
		}
		public void AnnullaIcone()
		{
			for(int i=0; i<this._ctrlsIco.Count; i++)
			{
				if(this._ctrlsIco[i] != null)
				{
					CTRLIco ctrl;
					ctrl = (CTRLIco)this._ctrlsIco[i];
					if(ctrl.ico.Image != null)
						ctrl.ico.Image = null;

					// Unbinding makes the next SettaIcone treat ICONAPR 0 rows as main icons
					// again.
					ctrl.idVar = Guid.Empty;
					ctrl.isAlarm = false;

					this._ctrlsIco[i] = ctrl;
				}
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns the image lists and tooltip manager created in InitializeComponent.
			if( disposing && components != null )
			{
				components.Dispose();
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
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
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
			this.imgEnabled.Images.SetKeyName(34, "77-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(35, "78-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(36, "79-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(37, "80-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(38, "81-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(39, "82-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(40, "83-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(41, "84-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(42, "42.jpg");
			this.imgEnabled.Images.SetKeyName(43, "43-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(44, "44-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(45, "45-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(46, "46-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(47, "47-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(48, "48-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(49, "49-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(50, "50-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(51, "90-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(52, "91-TPC.jpg");
			this.imgEnabled.Images.SetKeyName(53, "1.jpg");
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
			this.imgDisabled.Images.SetKeyName(34, "77.jpg");
			this.imgDisabled.Images.SetKeyName(35, "78.jpg");
			this.imgDisabled.Images.SetKeyName(36, "79.jpg");
			this.imgDisabled.Images.SetKeyName(37, "80.jpg");
			this.imgDisabled.Images.SetKeyName(38, "81.jpg");
			this.imgDisabled.Images.SetKeyName(39, "82.jpg");
			this.imgDisabled.Images.SetKeyName(40, "3.jpg");
			this.imgDisabled.Images.SetKeyName(41, "84-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(42, "42.JPG");
			this.imgDisabled.Images.SetKeyName(43, "43-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(44, "44-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(45, "45-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(46, "46-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(47, "47_TPC.jpg");
			this.imgDisabled.Images.SetKeyName(48, "48-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(49, "49-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(50, "50-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(51, "90-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(52, "91-TPC.jpg");
			this.imgDisabled.Images.SetKeyName(53, "1.jpg");
			// 
			// wt_lblStato
			// 
			this.wt_lblStato.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance21.BackColor = System.Drawing.Color.Transparent;
            appearance21.Image = 0;
            appearance21.ImageHAlign = Infragistics.Win.HAlign.Right;
            appearance21.ImageVAlign = Infragistics.Win.VAlign.Top;
            this.wt_lblStato.Appearance = appearance21;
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
			this.wt_caption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			appearance26.ForeColor = System.Drawing.Color.White;
			appearance26.TextVAlignAsString = "Middle";
			this.wt_caption.Appearance = appearance26;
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
            appearance22.BackColor = System.Drawing.Color.Transparent;
			appearance22.FontData.BoldAsString = "True";
			appearance22.FontData.SizeInPoints = 7F;
            appearance22.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(217)))));
			appearance22.TextVAlignAsString = "Bottom";
            this.wt_Descri1.Appearance = appearance22;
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
            appearance5.BackColor = System.Drawing.Color.Transparent;
            appearance5.FontData.BoldAsString = "True";
			appearance5.FontData.ItalicAsString = "False";
			appearance5.FontData.Name = "LcdD";
			appearance5.FontData.SizeInPoints = 25F;
			appearance5.ForeColor = System.Drawing.Color.Black;
			appearance5.TextHAlignAsString = "Right";
			appearance5.TextVAlignAsString = "Middle";
            this.wt_lblMis1.Appearance = appearance5;
			this.wt_lblMis1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_lblMis1.Font = new System.Drawing.Font("LcdD", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
            appearance6.BackColor = System.Drawing.Color.Transparent;
            appearance6.FontData.BoldAsString = "True";
			appearance6.FontData.SizeInPoints = 8F;
			appearance6.ForeColor = System.Drawing.Color.Gray;
			appearance6.TextHAlignAsString = "Left";
			appearance6.TextVAlignAsString = "Middle";
            this.wt_lblUdM1.Appearance = appearance6;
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
            appearance28.BackColor = System.Drawing.Color.Transparent;
            appearance28.FontData.BoldAsString = "True";
			appearance28.FontData.ItalicAsString = "False";
			appearance28.FontData.Name = "LcdD";
			appearance28.FontData.SizeInPoints = 18F;
			appearance28.ForeColor = System.Drawing.Color.Black;
			appearance28.TextHAlignAsString = "Right";
			appearance28.TextVAlignAsString = "Middle";
            this.wt_lblMis2.Appearance = appearance28;
			this.wt_lblMis2.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_lblMis2.Font = new System.Drawing.Font("LcdD", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
            appearance27.BackColor = System.Drawing.Color.Transparent;
			appearance27.FontData.BoldAsString = "True";
			appearance27.FontData.SizeInPoints = 7F;
            appearance27.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(217)))));
			appearance27.TextVAlignAsString = "Bottom";
            this.wt_Descri2.Appearance = appearance27;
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
            appearance2.BackColor = System.Drawing.Color.Transparent;
            appearance2.FontData.BoldAsString = "True";
			appearance2.FontData.SizeInPoints = 8F;
			appearance2.ForeColor = System.Drawing.Color.Gray;
			appearance2.TextHAlignAsString = "Left";
			appearance2.TextVAlignAsString = "Middle";
            this.wt_lblUdM2.Appearance = appearance2;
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
            appearance3.BackColor = System.Drawing.Color.Transparent;
            appearance3.FontData.BoldAsString = "True";
			appearance3.FontData.ItalicAsString = "False";
			appearance3.FontData.Name = "LcdD";
			appearance3.FontData.SizeInPoints = 18F;
			appearance3.ForeColor = System.Drawing.Color.Black;
			appearance3.TextHAlignAsString = "Right";
			appearance3.TextVAlignAsString = "Middle";
            this.wt_lblMis3.Appearance = appearance3;
			this.wt_lblMis3.Cursor = System.Windows.Forms.Cursors.Hand;
			this.wt_lblMis3.Font = new System.Drawing.Font("LcdD", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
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
            appearance4.BackColor = System.Drawing.Color.Transparent;
			appearance4.FontData.BoldAsString = "True";
			appearance4.FontData.SizeInPoints = 7F;
            appearance4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(209)))), ((int)(((byte)(214)))), ((int)(((byte)(217)))));
			appearance4.TextVAlignAsString = "Bottom";
            this.wt_Descri3.Appearance = appearance4;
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
            appearance29.BackColor = System.Drawing.Color.Transparent;
            appearance29.FontData.BoldAsString = "True";
			appearance29.FontData.SizeInPoints = 8F;
			appearance29.ForeColor = System.Drawing.Color.Gray;
			appearance29.TextHAlignAsString = "Left";
			appearance29.TextVAlignAsString = "Middle";
            this.wt_lblUdM3.Appearance = appearance29;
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
			this.wt_ic10.ScaleImage = Infragistics.Win.ScaleImage.Always;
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
            appearance1.BackColor = System.Drawing.Color.Transparent;
			appearance1.FontData.Name = "Microsoft Sans Serif";
			appearance1.FontData.SizeInPoints = 7F;
			appearance1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
			appearance1.TextHAlignAsString = "Right";
			appearance1.TextVAlignAsString = "Middle";
            this.lblNr.Appearance = appearance1;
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
			// wt_TPCCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(182)))), ((int)(((byte)(187)))));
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
		/// <summary>
		/// Shared by most child labels and icons; it passes the tile's own Name, not the sender's,
		/// and does nothing without a subscriber.
		/// </summary>
		private void wt_TPCCtrl_DoubleClick(object sender, System.EventArgs e)
		{
			if(this.OnApriStrumento != null)
			{
				this.OnApriStrumento(this.Name);
			}
		}
	}
}
