/*
 * Entry point: on a single-threaded apartment thread, as Windows Forms needs, it enables visual
 * styles and GDI text rendering, then runs Main_Updater as the main form until that form closes.
 */
using System;
using System.Windows.Forms;

namespace Updater
{
    /// <summary>
    /// Classe generata che contiene il "main" del programma
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            //Abilito gli stili di Windows
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            //Eseguo l'applicazione passandogli la Main_Updater.
            Application.Run(new Main_Updater());
        }
    }
}
