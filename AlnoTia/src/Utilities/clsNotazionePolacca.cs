using System;
using System.Collections;
using System.Linq;

namespace AlnoTia.Utilities
{
    /// <summary>
    /// Contiene le classi per la gestione della formula da utilizzare per il calcolo degli allarmi collegati ai gruppi
    /// di argomenti
    /// </summary>
    public class clsNotazionePolacca
    {
        /// <summary>
        /// Costruttore della Classe
        /// </summary>
        public clsNotazionePolacca()
        { }
        /// <summary>
        /// Classe per la gestione dei singoli valori dello stack
        /// </summary>
        public class ElementoFormula
        {
            /// <summary>
            /// Se al suo interno contiene un operatore (+,-,/,*,min), la posizione contente un valore specifico sarà vuota; al suo posto ci sarà una stringa vuota (string.Empty)
            /// </summary>
            public string op;
            /// <summary>
            /// Idetificativo dell'argomento nelle posizioni in cui l'operando non è pieno
            /// </summary>
            public Guid idArg;
            /// <summary>
            /// Valore dell'argomento nelle posizioni in cui l'operando non è pieno
            /// </summary>
            public double dVal;
            /// <summary>
            /// Effettua la verifica della tipologia del parametro e setta il valore corretto
            /// </summary>
            public void SetInfo(string sInfo)
            {
                try
                {
                    if (sInfo.Contains("+") || sInfo == "-" || sInfo.Contains("/") || sInfo.Contains("*") || sInfo.Contains("min") || sInfo.Contains("max"))
                    {
                        op = sInfo;
                    }
                    else
                    {
                        op = string.Empty;
                        dVal = Convert.ToDouble(sInfo);
                    }
                }
                catch{}
            }
        }
        /// <summary>
        /// La classe si occupa della formula che deve essere poi utilizzata per il calcolo degli allaerme
        /// </summary>
        public class NotazioneDiretta
        {
            private int iScan;
            /// <summary>
            /// Array delle istruzioni 
            /// </summary>
            public ArrayList formula;
            /// <summary>
            /// Effettua il calcolo complessivo di tutta la formula
            /// </summary>
            /// <returns>Valore da confrontare con la soglia di allarme per capire se è da attivare</returns>
            public double Calcola()
            {
                //Sembra un valore improponibile, ma è quello a cui fare riferimento
                //per verificare il ritorno di NaN da alcune operazoioni algebriche
                double dRit = 999999;

                iScan = 0;

                try
                {
                    dRit = PolaccaDiretta();
                }
                catch
                { dRit = 999999; }
                return dRit;
            }
            /// <summary>
            /// Setta il valore dell'argomento nello stack della formula
            /// </summary>
            /// <returns>vero se trova l'argomento nello stack</returns>
            public bool SettaArgomento(Guid idArgomento, double dVal)
            {
                bool bFind = false;

                for (int k = 0; k < formula.Count ; k++)
                {
                    bFind =  ((ElementoFormula)formula[k]).idArg == idArgomento;

                    if(bFind)
                    {
                        ((ElementoFormula)formula[k]).dVal = dVal;
                        break;
                    }
                } 
                return bFind;
            }
            /// <summary>
            /// Funzione ricorsiva che effettua il calcolo della formula
            /// </summary>
            private double PolaccaDiretta()
            {
                double res = 999999;
                double a, b;
                string op;

                if (((ElementoFormula)formula[iScan]).op == string.Empty)
                {
                    res = ((ElementoFormula)formula[iScan]).dVal;
                    iScan += 1;
                }
                else
                {
                    op = ((ElementoFormula)formula[iScan]).op;
                    iScan += 1;

                    a = PolaccaDiretta();
                    if (a == 999999)
                    {
                        return 999999;
                    }
                    b = PolaccaDiretta();
                    if (b == 999999)
                    {
                        return (999999);
                    }
                    switch (op)
                    {
                        case "min":
                            res = Math.Min(a, b);
                            break;
                        case "max":
                            res = Math.Max(a, b);
                            break;
                        case "+":
                            res = a + b;
                            break;
                        case "-":
                            res=a-b;
                            break;
                        case "*":
                            res=a*b;
                            break;
                        case "/":
                            res=a/b;
                            break;
                    }
                }
                return res;
            }
        }
    }
}
