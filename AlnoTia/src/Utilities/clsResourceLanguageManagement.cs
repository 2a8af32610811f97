using System;
using System.Text;
using System.Reflection;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using System.Threading;

namespace AlnoTia.Utilities
{
    /// <summary>
    /// Questa classe si occcupa della gestione del cambio lingua
    /// </summary>
    public class clsResourceLanguageManagement
    {
        /// <summary>
        /// Culture che rappresenta la lingua con cui i Form debbano essere visualizzati.
        /// </summary>
        private CultureInfo culture;
        /// <summary>
        /// Resource Manager per individare nei moduli associati la porzione di risorse da utilizzare per l'operazione di localizzazione
        /// </summary>
        private ResourceManager rm;
        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="name">Nome della risorsa da caricare</param>
        /// <param name="lingua">lingua da utilizzare</param>
        /// <param name="a">assemblye</param>
        public clsResourceLanguageManagement(string name, string lingua, Assembly a)
        {
            try
            {
                culture = System.Globalization.CultureInfo.CreateSpecificCulture(lingua);
            }
            catch
            { culture = System.Globalization.CultureInfo.CurrentCulture; }

            rm = new ResourceManager(name, a);
        }
        /// <summary>
        /// Imposta la localization utilizzata per lacaricamento delle risorse
        /// </summary>
        /// <param name="lang">English,It,etc</param>
        public bool setCulture(string lang)
        {
            try
            {
                culture = new CultureInfo(lang);
            }
            catch
            { return false; }

            return true;
        }
        /// <summary>
        /// Culture attualmente in vigore
        /// </summary>
        public CultureInfo Culture
        {
            get { return culture; }
        }
        /// <summary>
        /// Localizza la culture di un Form
        /// </summary>
        /// <param name="sBase">prefisso da associare alle variabili di risorsa per definire
        ///     la stringa da caricare nel Form</param>
        /// <param name="cStart">control iniziale da cui far ripartire la verifica dei controlli</param>
        public void adjustCulture(string sBase, Control cStart)
        {
            foreach (Control c in cStart.Controls)
            {
                if (c.Name != "")
                {
                    string sVariableName = sBase + "." + c.Name;

                    try
                    {
                        if (c.Controls.Count > 0)
                        {
                            // se il controllo ha a disposizione controlli (child) al proprio interno, verificare anche i singoli controlli figli di quello corrente
                            this.adjustCulture(sBase, c);
                        }
                        string str = rm.GetString(sVariableName, culture);
                        if (str != null)
                            c.Text = str;
                    }
                    catch (Exception){}
                }
            }
        }
        /// <summary>
        /// legge ad una variabile di risorsa una stringa di testo
        /// </summary>
        /// <param name="sVariableName">Nome della variabile</param>
        /// <param name="defaultValue">Valore di Default da usare qualora non sia definita la variabile di risorsa al momento della richiesta</param>
        /// <returns>il valore della stringa letta</returns>
        public string getString(string sVariableName, string defaultValue)
        {
            try
            {
                return rm.GetString(sVariableName, culture) ?? defaultValue;
            }
            catch (ThreadAbortException)
            {
                Thread.ResetAbort();
                return defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
             
        }
        /// <summary>
        /// legge dalla resource manager il valore di una variabile
        /// </summary>
        /// <param name="frm">form che sta richiedendo informazione</param>
        /// <param name="sVariableName">nome della variabile</param>
        /// <param name="defaultValue">valore di default se non è stata definita la variabile nelle resource di lettura</param>
        /// <returns>stringa risultato</returns>
        public string getString(Form frm, string sVariableName, string defaultValue)
        {
            try
            {
                return rm.GetString(frm.Name + "." + sVariableName, culture) ?? defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
