using System.Drawing;
using System.Windows.Forms;

namespace AlnoTia.ctrl
{
	/// <summary>
	/// Descrizione di riepilogo per wt_btn.
	/// </summary>
	/// 
	public class wt_btn : Infragistics.Win.Misc.UltraButton
	{
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Pulire le risorse in uso.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Codice della Creazione Componenti
		/// <summary> 
		/// Metodo necessario per il supporto della finestra di progettazione, non modificare
		/// il contenuto del metodo con l'editor di codice.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion Codice della Creazione Componenti

		public wt_btn()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			SettaAppearance();
		}

		/// <summary>
		/// The container must be non-null; it takes ownership of this button and disposes it with
		/// the form.
		/// </summary>
		public wt_btn(System.ComponentModel.IContainer container)
		{
			///
			/// Necessario per il supporto di Gestione componente di Windows.Forms
			///
			container.Add(this);
			InitializeComponent();

			SettaAppearance();
		}

		private void SettaAppearance()
		{
			#region Impostazione grafica
			// Ultrabutton Style 
			this.UseHotTracking	= Infragistics.Win.DefaultableBoolean.True;
			// usa il default win32 e non del SO
			this.UseOsThemes	= Infragistics.Win.DefaultableBoolean.False;	
			
			// Imposta ‘stile del bottone
			this.AutoSize = false;
			this.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Flat;
			// With AcceptsFocus false, clicking never moves focus off the field being edited, and
			// the button cannot be reached with Tab.
			this.AcceptsFocus = false;
			
			// Background normale
			this.Appearance.BackColor				= Color.FromArgb (81, 94, 102);
			// BackColor2 equals BackColor, so the ForwardDiagonal gradient renders as a flat fill;
			// changing either colour alone makes a visible gradient.
			this.Appearance.BackColor2				= Color.FromArgb (81, 94, 102);
			this.Appearance.BackColorAlpha			= Infragistics.Win.Alpha.Opaque;
			this.Appearance.BackGradientStyle		= Infragistics.Win.GradientStyle.ForwardDiagonal;
			// Bordi freccia
			this.Appearance.BorderColor				= Color.Transparent;
			// All three border colours are transparent, so the flat button shows no outline in any
			// state.
			this.Appearance.BorderColor2			= Color.Transparent;
			this.Appearance.BorderColor3DBase		= Color.Transparent;
			// Cambio cursore 
			this.Appearance.Cursor					= Cursors.Hand;
			// Font
			this.Appearance.FontData.BoldAsString	= true.ToString ();
			this.Appearance.ForeColor				= Color.White;

			// Background quando il bottone viene sfiorato
			this.HotTrackAppearance.BackColor		= Color.FromArgb (62, 75, 83);
			// Hover runs from the darker shade (62,75,83) to the normal colour, so only part of
			// the button darkens, along the diagonal.
			this.HotTrackAppearance.BackColor2		= Color.FromArgb (81, 94, 102);
			this.HotTrackAppearance.BackGradientStyle  =	Infragistics.Win.GradientStyle.ForwardDiagonal;

			
			// Background quando il bottone è pressato
			this.PressedAppearance.BackColor2		= Color.FromArgb (81, 94, 102);
			this.PressedAppearance.BackColor		= Color.FromArgb (62, 75, 83);
			this.PressedAppearance.BackColorAlpha   =	Infragistics.Win.Alpha.Opaque;
			// Pressed uses the same two colours as hover but a different gradient style, which is
			// the only thing telling pressed apart from hovered.
			this.PressedAppearance.BackGradientStyle =	Infragistics.Win.GradientStyle.BackwardDiagonalSlim;
			#endregion
		}
	}
}
