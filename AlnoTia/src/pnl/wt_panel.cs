using System.ComponentModel;
using System.Web;
using System.Windows.Forms;

namespace AlnoTia.pnl
{
	/// <summary>
	/// Summary description for wt_panel.
	/// </summary>
    public class wt_panel : System.Windows.Forms.UserControl
    {
        #region Attributi

        private bool _bModificato;
        private System.ComponentModel.Container components;
        private string _sTipo = string.Empty;

        #endregion;

        public wt_panel()
        {
            InitializeComponent();
        }

        #region Gestione Designer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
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
		}
		#endregion

        #endregion

        /// <summary>
        /// Gestione Modifica
        /// </summary>
        public bool Modificato
        {
            get{return this._bModificato;}
            set{this._bModificato=value;}
        }
        /// <summary>
        /// Tipo del Pannell (se presente evento)
        /// </summary>
        public string Tipo
        {
            get { return this._sTipo; }
            set { this._sTipo = value; }
        }

        /// <summary>
        /// Evento di Aggiornamento richiesto dalla centralina verso quelli figli (si è eseguita una modifica su tabella collegata)
        /// </summary>
        public event AggiornamentoElencoEvent AggiornamentoRichiesto;
        /// <summary>
        /// Evento di Richiesta Cancellazione da un elenco (di mail, sms, call)
        /// </summary>
        public event EliminaDaElencoEvent EliminazioneRichiesta;
        /// <summary>
        /// Evento di chiusura pannello richiesto
        /// </summary>
        public event ChiudiEvent Chiudi;

        public event ChiudiTNet ChiudiTutto;
        /// <summary>
        /// Evento di apertura pannello di setup
        /// </summary>
        public event ApertoEvent ApertoPnl;
        /// <summary>
        /// Evento di chiusura 
        /// </summary>
        public event ClosingEvent ClosingPnl;
        public event ShowMessageEvent OnShowMessage;
        public event RequestIsMailNode OnRequestIsMailNode;
        /// <summary>
        /// Chiudo il pannello
        /// </summary>
        protected void ChiudiPanel()
        {
            if (Chiudi != null)
            {
                Chiudi();
            }
        }
        /// <summary>
        /// Apro il pannello di setup 
        /// </summary>
        /// <param name="tp"></param>
        protected void ApriPanel(TIPO_PNL tp)
        {
            if (ApertoPnl != null)
            {
                ApertoPnl(tp);
            }
        }
        /// <summary>
        /// Notifico la chiusura del pannello di Setup
        /// </summary>
        /// <param name="tp"></param>
        protected void ClosingPanel(TIPO_PNL tp)
        {
            if (ClosingPnl != null)
            {
                ClosingPnl(tp);
            }
        }
        /// <summary>
        /// Il pannello ha richeisto un aggiornamento (eccita il caricamento in hotplug)
        /// </summary>
        /// <param name="sTipo"></param>
        protected void RichiediAggiornamento(string sTipo)
        {
            if (AggiornamentoRichiesto != null)
            {
                AggiornamentoRichiesto(sTipo);
            }
        }

        protected bool RichiedeIsMailNode()
        {
            bool bRtn = true;
            if (OnRequestIsMailNode != null)
                bRtn = OnRequestIsMailNode();

            return bRtn;
        }
        /// <summary>
        /// Il pannello ha richiesto una eliminazione
        /// </summary>
        /// <param name="sTipo">Tipo di somministrazione</param>
        /// <param name="sID">ID della somministrazione</param>
        protected void RichiediElinimazione(string sTipo, string sID)
        {
            if (EliminazioneRichiesta != null)
            {
                EliminazioneRichiesta(sTipo, sID);
            }
        }
        protected void ChiudiAlnotia(bool bRiavvia)
        {
            if (ChiudiTutto != null)
            {
                ChiudiTutto(bRiavvia);
            }
        }

        /// <summary>
        /// Metodo virtual che eccita l'apertura del pannello
        /// </summary>
        /// <param name="tp"></param>
        public virtual void EccitaApertura(TIPO_PNL tp)
        {
            this.ApriPanel(tp);
        }
        /// <summary>
        /// Mostro un determinato messaggio
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="bShow"></param>
        public virtual void ShowMessage(string msg, bool bShow)
        {
            if (OnShowMessage != null)
                this.OnShowMessage(msg, bShow);
        }
        /// <summary>
        /// Tipi di pannello
        /// </summary>
        public enum TIPO_PNL { Setup }

        #region Delegati

        public delegate void ChiudiEvent();
        public delegate void EliminaDaElencoEvent(string sTipo, string sID);
        public delegate void AggiornamentoElencoEvent(string sTipo);
        public delegate void ChiudiTNet(bool bRiavvia);
        public delegate void ApertoEvent(TIPO_PNL pnl);
        public delegate void ClosingEvent(TIPO_PNL pnl);
        public delegate bool RequestIsMailNode();
        public delegate void ShowMessageEvent(string msg, bool bShow);
        #endregion;
    }
}
