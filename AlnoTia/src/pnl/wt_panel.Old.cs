/*
 * Base user control for panels that report to their host through events. Derived panels call the
 * protected helpers, each of which raises its event only when a handler is attached, to ask for a
 * list refresh or deletion, to close the panel or the whole application, and to show messages. The
 * control also stores a modified flag and a type string that it never reads itself.
 */
using System.ComponentModel;
using C1.Win.C1Command;



namespace AlnoTia.pnl
{
	public class wt_panel : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Setup is the only panel kind, and it is what ApertoPnl and ClosingPnl handlers receive.
		/// </summary>
		public enum TIPO_PNL
		{
			Setup
		};

		public delegate void AggiornamentoElencoEvent(string sTipo);
		public delegate void EliminaDaElencoEvent(string sTipo,string sID);
		public delegate void ChiudiEvent();
		public delegate void ChiudiTNet(bool bRiavvia);
		public delegate void ApertoEvent(TIPO_PNL pnl);
		public delegate void ClosingEvent(TIPO_PNL pnl);
		public delegate void ShowMessageEvent(string msg,bool bShow);

		private bool _bModificato = false;
		private string _sTipo = string.Empty;

		public event AggiornamentoElencoEvent AggiornamentoRichiesto;
		public event EliminaDaElencoEvent EliminazioneRichiesta;
		public event ChiudiEvent Chiudi;
		public event ChiudiTNet ChiudiTutto;
		public event ApertoEvent ApertoPnl;
		public event ClosingEvent ClosingPnl;
		public event ShowMessageEvent OnShowMessage;
		

       
		public wt_panel()
		{
			InitializeComponent();
			
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null ) components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		#region Proprieta' 

		public bool Modificato
		{
			get{return _bModificato;}
			set{_bModificato = value;}
		}
		public string Tipo
		{
			get{return _sTipo;}
			set{_sTipo = value;}
		}

		#endregion

		#region Funzioni e Sub
		
		protected void ChiudiPanel()
		{
			// Raising an event with no subscribers would throw NullReferenceException, hence the
			// null check in every helper.
			if(Chiudi!=null)
				Chiudi();
		}
		protected void ApriPanel(TIPO_PNL tp)
		{
			if(ApertoPnl!=null)
				ApertoPnl(tp);
		}
		protected void ClosingPanel(TIPO_PNL tp)
		{
			if(ClosingPnl!=null)
				ClosingPnl(tp);
		}
		protected void RichiediAggiornamento(string sTipo)
		{
			if(AggiornamentoRichiesto!=null)
				AggiornamentoRichiesto(sTipo);
		}
		protected void RichiediElinimazione(string sTipo,string sID)
		{
			if(EliminazioneRichiesta!=null)
				EliminazioneRichiesta(sTipo,sID);
		}
		protected void ChiudiAlnotia(bool bRiavvia)
		{
			if(ChiudiTutto!=null)
				ChiudiTutto(bRiavvia);
		}

		
		/// <summary>
		/// Lets code outside the panel raise ApertoPnl; an override that skips the base call raises
		/// nothing.
		/// </summary>
		public virtual void EccitaApertura(TIPO_PNL tp)
		{
			ApriPanel(tp);
		}


		/// <summary>
		/// Overrides can change how messages are handled; the base forwards msg and bShow
		/// unchanged.
		/// </summary>
		public virtual  void ShowMessage(string msg,bool bShow)
		{
			if(OnShowMessage!=null)
				OnShowMessage(msg,bShow);
		}

		#endregion
	}
}
