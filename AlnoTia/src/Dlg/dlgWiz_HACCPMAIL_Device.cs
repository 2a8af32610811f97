/*
 * Dialog that hosts pnlWiz_HACCPMAIL_Device, the choice of the devices tied to a HACCP mail recipient
 * (pnlSetup); like the other wizard dialogs it closes with the panel's result when the panel asks to
 * close (dlgWiz_Pannello).
 */
using System.Data;

namespace AlnoTia.Dlg
{
	public class dlgWiz_HACCPMAIL_Device : dlgWiz_Pannello
	{
		private readonly AlnoTia.pnl.pnlWiz_HACCPMAIL_Device pnlDevice;

		public dlgWiz_HACCPMAIL_Device() : this(new AlnoTia.pnl.pnlWiz_HACCPMAIL_Device())
		{
		}

		private dlgWiz_HACCPMAIL_Device(AlnoTia.pnl.pnlWiz_HACCPMAIL_Device pnl) : base(pnl, () => pnl.Risultato)
		{
			pnlDevice = pnl;
		}

		public DataRow Destinatario
		{
			set { this.pnlDevice.Destinatario = value; }
		}

		public DataTable DispositiviAssociati
		{
			set { this.pnlDevice.DispositiviAssociati = value; }
		}

		public DataTable ElencoDispositivi
		{
			set { this.pnlDevice.ElencoDispositivi = value; }
		}

		public bool SettaPanel()
		{
			return this.pnlDevice.SettaPanel();
		}
	}
}
