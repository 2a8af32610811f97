/*
 * Entry point: on a single-threaded apartment thread, as Windows Forms needs, it enables visual
 * styles and GDI text rendering, then runs Main_Restore as the main form until that form closes.
 */
using System;
using System.Windows.Forms;

namespace Restore
{
    /// <summary>
    /// Classe generata che contiene il "main" del programma
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Funzione che rappresenta la funzione "main" del programma. 
        /// Nel caso di un' applicazione Windows occore far partire una Form
        /// </summary>
        [STAThread]
        static void Main()
        {
            //Abilito gli stili di Windows
            Application.EnableVisualStyles();
            // Must run before any window is created.
            Application.SetCompatibleTextRenderingDefault(false);
            //Eseguo l'applicazione passandogli la Main_Restore.
            //Per cambiare finestra eseguire il cast nella relativa finestra o direttamente una new della Form
            Application.Run(new Main_Restore());
        }
    }
}
