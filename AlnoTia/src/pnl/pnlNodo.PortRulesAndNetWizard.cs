using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using AlnoTia.ctrl;
using AlnoTia.Dlg;
using DBLibrary.Connessione;
using PeltaDex;
using DBLibrary.Dati;

namespace AlnoTia.pnl
{
	/// <summary>
	/// Form che gestisce la visualizzazione dei parametri del nodo.
	/// </summary>
	public partial class pnlNodo:wt_panel
	{
		#region Funzionalità pubbliche
		
		public delegate void AggiornamentoTPCEvent();

		#endregion

		#region Funzionalità private
		/// <summary>
		/// Validates a port row before the grid commits it. The save is cancelled when the port is
		/// the TWMA port and is marked Modbus, or when an existing port switches protocol while an
		/// enabled device on it still uses the old protocol.
		/// </summary>
		private void wt_ElencoPorte_BeforeRowUpdate(object sender, CancelableRowEventArgs e)
		{
			DataRowView drv = e.Row.ListObject as DataRowView;
			if(drv.Row.RowState == DataRowState.Added && drv.Row["ISMODBUS"] == DBNull.Value)
			{
				//Se è stata aggiunta una nuova porta appare di default in protocollo AlnoTia sulla grid (che in questa situazione non mostra il checkbox)
				//oppure quando faccio un salva dopo aggiunto riga
				drv.Row["ISMODBUS"]=false;
			}

			if(drv.Row["ISMODBUS"] != DBNull.Value && drv.Row["PORTA"] != DBNull.Value)
			{
				// Ports are compared case-insensitively. An empty TWMA selection (DBNull) skips
				// this check.
				if(wt_TWMAPorta.SelectedValue != DBNull.Value && drv.Row["PORTA"].ToString().ToUpper() == wt_TWMAPorta.SelectedValue.ToString().ToUpper() && Convert.ToBoolean(drv.Row["ISMODBUS"]))
				{
					//Non si può assegnare a una porta porta sia l'indicazione che essa è modbus
					//sia il fatto che su di essa viene collegata una twma
					MessageBox.Show(string.Format(MDIMainForm.resourceMan.getString("wt_MailNodo","ATTENZIONE: la porta {0} non può essere configurata come porta Modbus in quanto impiegata per inviare messaggi allo strumento TWMA."),drv.Row["PORTA"].ToString().ToUpper()),string.Empty,MessageBoxButtons.OK,MessageBoxIcon.Error);
					e.Cancel = true;
					return;
				}

				if(drv.Row.RowState != DataRowState.Added)
				{
					// DataRowVersion.Original only exists for rows that were already saved, so
					// this comparison sits inside the check that the row is not Added. The check
					// also needs at least one enabled device on the node.
					if(_dtNodo.Nodo_DispositiviAbilitati!=null && _dtNodo.Nodo_DispositiviAbilitati.Rows.Count>0 && Convert.ToBoolean(drv.Row["ISMODBUS", DataRowVersion.Original]) != Convert.ToBoolean(drv.Row["ISMODBUS"]))
					{
						//Se è stato cambiato isModbus su una porta 
						//occorre verificare se la porta stava gestendo un dispositivo abilitato (stato in ALLARME; base addr > 0; ABILITATO)
						//con l'altro protocollo: in tal caso non può essere cambiato lasciando una porta configurata in modo anomalo
						string iscb = Convert.ToBoolean(drv.Row["ISMODBUS"])?"N":"S";

						// Single quotes in the port name are doubled so the value stays one string
						// literal inside the DataTable.Select filter.
						DataRow[] drNodoDispAbil = _dtNodo.Nodo_DispositiviAbilitati.Select("PORTA = '" + drv.Row["PORTA"].ToString().Replace("'", "''") + "' AND MODBUS_ABILITATO = '" + iscb + "'");
						if(drNodoDispAbil.Length>0)
						{
							if(iscb=="N")
							{
								//La porta che stava gestendo lo strumento viene cambiata in Modbus
								MessageBox.Show(string.Format(MDIMainForm.resourceMan.getString("pnlNodo_Err_Porta_2","ATTENZIONE: la porta {0} non può essere configurata come porta Modbus in quanto impiegata per la comunicazione con protocollo AlnoTia."),drv.Row["PORTA"].ToString().ToUpper()),string.Empty,MessageBoxButtons.OK,MessageBoxIcon.Error);
							}
							else
							{
								//La porta che stava gestendo Modbus viene cambiata in AlnoTia
								MessageBox.Show(string.Format(MDIMainForm.resourceMan.getString("pnlNodo_Err_Porta_3","ATTENZIONE: la porta {0} non può essere configurata come porta AlnoTia in quanto impiegata per la comunicazione con protocollo Modbus."),drv.Row["PORTA"].ToString().ToUpper()),string.Empty,MessageBoxButtons.OK,MessageBoxIcon.Error);
							}
							e.Cancel = true;
						}
					}
				}
			}
		}

		private void btnLoadNet_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The wizard gets the node id, the name from the first node row, the connection,
				// the upper-case language code and the wait time from wt_Attesa.
				dlgWiz_Net_Config dlgNet = new dlgWiz_Net_Config(_sID,_dtNodo.Nodo.Rows[0]["NOME"].ToString(),_conn,MDIMainForm.configFile.DaiLingua().ToUpper(),Convert.ToInt32(wt_Attesa.Value));
				if(dlgNet.ShowDialog()==DialogResult.OK)
				{		
					RichiediAggiornamento("STRUMENTO");
					// The TPC_UP command is queued for all devices only when a handler is attached
					// to AggiornaTPC. Any failure in the wizard or here is swallowed and the panel stays as
					// it was.
					if(AggiornaTPC!=null) 
					{
						AggiornaTPC();
						dtComandiAttesa.AddCommandAll(_conn.connectionString,_sID,"TPC_UP");
					}

				}
			}
			catch
			{}
		}

		private void wt_ElencoPorte_BeforeEnterEditMode(object sender, CancelEventArgs e)
		{
			UltraGridCell ugc = (sender as UltraGrid).ActiveCell;
			if(ugc==null)
			{
				//Cella non valida
				return;
			}
			// Baud rate, data bits, stop bits and parity can be edited only on Modbus ports. A
			// null ISMODBUS counts as not Modbus, so on AlnoTia rows these cells stay read-only.
			if(ugc.Column.Key=="BAUDRATE" || ugc.Column.Key=="DATABIT" || ugc.Column.Key=="STOP" || ugc.Column.Key=="PATITY")
			{
				DataRowView drv = ugc.Row.ListObject as DataRowView;
				if(drv["ISMODBUS"]==DBNull.Value || Convert.ToBoolean(drv["ISMODBUS"])==false)
				{
					e.Cancel=true;
				}
			}
		}

		#endregion
	}
}
