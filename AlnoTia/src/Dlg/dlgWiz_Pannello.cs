/*
 * Base of the wizard dialogs: hosts a detail panel (pnlWiz_...) over its whole area and closes with
 * the panel's result when the panel asks to close.
 */
using System;
using System.Windows.Forms;

namespace AlnoTia.Dlg
{
	public class dlgWiz_Pannello : System.Windows.Forms.Form
	{
		private readonly Func<DialogResult> _risultato;

		protected dlgWiz_Pannello(AlnoTia.pnl.wt_panel pnl, Func<DialogResult> risultato)
		{
			_risultato = risultato;
			pnl.Dock = DockStyle.Fill;
			pnl.Chiudi += new AlnoTia.pnl.wt_panel.ChiudiEvent(this.pnl_Chiudi);
			this.ClientSize = pnl.Size;
			this.Controls.Add(pnl);
			this.ControlBox = false;
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
		}

		private void pnl_Chiudi()
		{
			// Prima di Close, così ShowDialog restituisce il risultato del pannello.
			this.DialogResult = _risultato();
			this.Close();
		}
	}
}
