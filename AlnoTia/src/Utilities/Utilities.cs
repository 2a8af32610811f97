/*
 * Provides static helpers for WinForms panels, Infragistics editors, Unix-time conversion and
 * symmetric string encryption. The panel helpers walk only the direct children of the given
 * control and pick an action by each child's runtime type name or Tag. The time helpers convert in
 * both directions, and the cryptSupport pair round-trips a string by encrypting with a fixed key
 * and returning the result as Base64. None of the methods keep state between calls.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text; 
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using AlnoTia.ctrl;

namespace AlnoTia.Utilities
{
    public class Utilities
    {
        /// <summary>
        /// Tag text that exempts a child control from NascondiElementi; the match is on the whole
        /// text and is case-sensitive.
        /// </summary>
        const string SEMPRE_VIS = "ALWAYS";
        /// <summary>
        /// Win32 message id that turns window redrawing off when wParam is 0 and back on when
        /// wParam is 1.
        /// </summary>
        const int WM_SETREDRAW = 0x000B;
        public Utilities()
        {
        }
        /// <summary>
        /// Nasconde tutti gli elementi del panel passato come parametro
        /// </summary>
        /// <param name="pnl">Pannello da gestire</param>
        public static void NascondiElementi(System.Windows.Forms.Control pnl)
        {
            // Only the immediate children are visited, so controls inside nested containers keep
            // their visibility.
            for (int i = 0; i < pnl.Controls.Count; i++)
            {
                // A child with no Tag, or with any Tag other than the exempt text, is hidden.
                if (pnl.Controls[i].Tag == null || pnl.Controls[i].Tag.ToString().CompareTo(SEMPRE_VIS) != 0)
                    pnl.Controls[i].Visible = false;
            }
        }

        /// <summary>
        /// Resetta i campi del pannello e degli oggetti in esso contenuti
        /// </summary>
        public static void ResettaPnl(System.Windows.Forms.Control pnl)
        {
            for (int i = 0; i < pnl.Controls.Count; i++)
            {
                string Con;    
                Con = pnl.Controls[i].GetType().Name.ToString();

                // Matching is on the exact runtime type name, so a subclass with a different name
                // is left as it is, and control types not named here are skipped.
                if (pnl.Controls[i].GetType().Name.ToString().CompareTo("wt_SimpleAttribute") == 0)
                {
                    ((wt_SimpleAttribute)pnl.Controls[i]).Value = "";
                }
                else if (pnl.Controls[i].GetType().Name.ToString().CompareTo("wt_CheckAttribute") == 0)
                {
                    ((wt_CheckAttribute)pnl.Controls[i]).CheckValue = "N";
                }
                else if (pnl.Controls[i].GetType().Name.ToString().CompareTo("wt_ComboAttribute") == 0)
                {
                    ((wt_ComboAttribute)pnl.Controls[i]).SelectedValue = string.Empty;
                }
            }
        }

        /// <summary>
        /// Abilita/Disabilita i controlli contenuti nel pannello pnl. I controlli il cui attributo EditLock
        /// è impostato su true non verranno abilitati
        /// </summary>
        /// <param name="pnl">Pannello cui appartengono i campi da gestire</param>
        /// <param name="bVal">Boleano rappresentante lo stato di abilitazione o meno (true/false)</param>
        /// <param name="bNew">Flag che indica se l'aggiornamento è in modalità nuovo inserimento (true) o modifica (false)</param>
        public static void ConsentiModifica(System.Windows.Forms.Control pnl, bool bVal, bool bNew)
        {
            // Types not listed below are left untouched. With bNew true, the simple and combo
            // attributes ignore EditLock and take bVal directly. The check attribute always
            // honours EditLock, and every other listed type gets bVal in either mode.
            for (int i = 0; i < pnl.Controls.Count; i++)
            {
                if (pnl.Controls[i].GetType().Name.ToString().CompareTo("wt_SimpleAttribute") == 0)
                {
                    ((wt_SimpleAttribute)pnl.Controls[i]).Editable = bNew ? bVal : (bVal && !((wt_SimpleAttribute)pnl.Controls[i]).EditLock);
                }
                else if (pnl.Controls[i].GetType().Name.ToString().CompareTo("wt_CheckAttribute") == 0)
                {
                    ((wt_CheckAttribute)pnl.Controls[i]).Enabled = (bVal && !((wt_CheckAttribute)pnl.Controls[i]).EditLock);
                }
                else if (pnl.Controls[i].GetType().Name.ToString().CompareTo("UltraGrid") == 0)
                {
                    ((Infragistics.Win.UltraWinGrid.UltraGrid)pnl.Controls[i]).Enabled = bVal;
                }
                else if (pnl.Controls[i].GetType().Name.ToString().CompareTo("wt_ComboAttribute") == 0)
                {
                    ((wt_ComboAttribute)pnl.Controls[i]).Editable = bNew ? bVal : (bVal && !((wt_ComboAttribute)pnl.Controls[i]).EditLock);
                }
                else if (pnl.Controls[i].GetType().Name.ToString().CompareTo("UltraComboEditor") == 0)
                {
                    ((Infragistics.Win.UltraWinEditors.UltraComboEditor)pnl.Controls[i]).Enabled = bNew ? bVal : (bVal);
                }
                else if (pnl.Controls[i].GetType().Name.ToString().CompareTo("UltraNumericEditor") == 0)
                {
                    ((Infragistics.Win.UltraWinEditors.UltraNumericEditor)pnl.Controls[i]).Enabled = (bVal);
                }                
                else if (pnl.Controls[i].GetType().Name.ToString().CompareTo("Button") == 0)
                {
                    ((System.Windows.Forms.Button)pnl.Controls[i]).Enabled = (bVal);
                }
                else if (pnl.Controls[i].GetType().Name.ToString().CompareTo("UltraButton") == 0)
                {
                    ((Infragistics.Win.Misc.UltraButton)pnl.Controls[i]).Enabled = (bVal);
                }
                else if (pnl.Controls[i].GetType().Name.ToString().CompareTo("UltraDateTimeEditor") == 0)
                {
                    ((Infragistics.Win.UltraWinEditors.UltraDateTimeEditor)pnl.Controls[i]).Enabled = (bVal);
                }
                else if (pnl.Controls[i].GetType().Name.ToString().CompareTo("DateTimePicker") == 0)
                {
                    ((System.Windows.Forms.DateTimePicker)pnl.Controls[i]).Enabled = (bVal);
                }
            }
        }

        /// <summary>
        /// Crea una ValueList con gli elementi grafici richiesti
        /// </summary>
        public static ValueList GetEditorsValueList()
        {
            EmbeddableEditorBase editor = null;

            // Creo la value list dato che NON esiste
            ValueList list = new ValueList();
            // Contiene solo gli editor delle variabili NON ANALOGICHE e analogiche
            // con le qualifiche di cui alla funzione chiamante
            editor = new EditorWithMask(new DefaultEditorOwner(new DefaultEditorOwnerSettings
                    {
                        DataType = typeof(double)
                        ,MaskInput = "-nnnnnnnn.nnnn"
                    }));
               list.ValueListItems.Add(editor, "DECIMALI").Tag = editor;
               DefaultEditorOwnerSettings esValori;
               esValori= new DefaultEditorOwnerSettings()
                    {
                        DataType = typeof(int)
                    };

                editor = new EditorWithMask(new DefaultEditorOwner(esValori));
                // The mask is set on the settings object after the editor has been built from it.
                esValori.MaskInput="-nnnnnnnn";
                list.ValueListItems.Add(editor, "NODECIMALI").Tag = editor;
      
            
            editor = new CheckEditor(new DefaultEditorOwner(new DefaultEditorOwnerSettings
                    {
                        DataType = typeof(bool)
                    }));
                list.ValueListItems.Add(editor, "I").Tag = editor;

                editor = new CheckEditor(new DefaultEditorOwner(new DefaultEditorOwnerSettings
                    {
                        DataType = typeof(bool)
                    }));
                list.ValueListItems.Add(editor, "O").Tag = editor;
            
            return list;
        }
        public static int Max(int i1, int i2)
        {
            return (i1 > i2) ? i1 : i2;
        }
        public static int min(int i1, int i2)
        {
            return (i1 < i2) ? i1 : i2;
        }
        public static void SuspendRefeshUI(Control control)
        {

            // Sends WM_SETREDRAW with wParam 0 through the default window procedure, so the
            // control stops painting. Every call needs a matching ResumeRefeshUI, or the control
            // stays frozen on screen. Reading Handle creates the window handle if none exists yet.
            Message paintMsg = Message.Create(control.Handle, WM_SETREDRAW, System.IntPtr.Zero, IntPtr.Zero);
            System.Windows.Forms.NativeWindow win = NativeWindow.FromHandle(control.Handle);
            win.DefWndProc(ref paintMsg);
        }
        public static void ResumeRefeshUI(Control control)
        {
            // wParam 1 turns redrawing back on. Invalidate is still needed because changes made
            // while drawing was off were never painted.
            IntPtr wparam = new IntPtr(1);
            Message msg = Message.Create(control.Handle, WM_SETREDRAW, wparam, IntPtr.Zero);
            System.Windows.Forms.NativeWindow win = NativeWindow.FromHandle(control.Handle);
            win.DefWndProc(ref msg);
            control.Invalidate();
        }

        public static Int64 ToUnixTime(DateTime dateTime)
        {
            // A tick is 100 ns, so dividing by 10,000,000 gives seconds; for example, 1970-01-01
            // 00:01:30 gives 90. No time-zone conversion is done, because Ticks ignores Kind.
            // Integer division truncates toward zero, which drops fractional seconds, including
            // for dates before 1970.
            return (dateTime.Ticks - (new DateTime(1970, 1, 1, 0, 0, 0)).Ticks) / 10000000;
        }    

        public static DateTime ToDateTimeFromUnixTime(Int64 intDate)
        {
            // Reverses ToUnixTime: 90 becomes 900,000,000 ticks, which is 00:01:30 on 1970-01-01.
            // The result has Kind Unspecified. Inputs outside the DateTime range make AddTicks
            // throw.
            long iTicks = intDate * 10000000;

            return new DateTime(1970, 1, 1, 0, 0, 0).AddTicks(iTicks);

        }    

    }
    public class cryptSupport
    {
        /// <summary>
        /// Metodo che cripta la stringa passata ne ripporta un valore criptato
        /// </summary>
        public static string encrypt(string readableValue)
        {
            // Empty input short-circuits to an empty result. A null input fails this test and
            // throws later, at GetBytes.
            if (readableValue=="")
                return "";
            string sChiave = "ENCRYPTION_KEY_PLACEHOLDER";
            TripleDESCryptoServiceProvider crypt = new TripleDESCryptoServiceProvider();
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // MD5 of the key text yields 16 bytes, which Triple DES accepts as a two-key key. Both
            // methods derive it the same way, and a round trip depends on that.
            crypt.Key = md5.ComputeHash(Encoding.ASCII.GetBytes(sChiave));
            // ECB uses no IV, so the default random IV of each new provider does not affect the
            // output. Equal plaintexts therefore always give equal ciphertexts.
            crypt.Mode = CipherMode.ECB;
            ICryptoTransform crptr = crypt.CreateEncryptor();
            byte[] buffer = Encoding.UTF8.GetBytes(readableValue);
            // The provider's default padding fills out the last 8-byte block, and Base64 makes the
            // result safe to store as text.
            return Convert.ToBase64String(
                crptr.TransformFinalBlock(buffer, 0, buffer.Length));            
        }
        /// <summary>
        /// Metodo che decripta la stringa criptata in input
        /// </summary>
        public static string decript(string cryptedValue)
        {
            if (cryptedValue == "")
                return "";
            string sChiave = "ENCRYPTION_KEY_PLACEHOLDER";
            TripleDESCryptoServiceProvider crypt = new TripleDESCryptoServiceProvider();
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            crypt.Key = md5.ComputeHash(Encoding.ASCII.GetBytes(sChiave));
                crypt.Mode = CipherMode.ECB;
                ICryptoTransform crptr = crypt.CreateDecryptor();
                // Input that is not valid Base64 throws FormatException. Data not produced by
                // encrypt usually fails the padding check with a CryptographicException.
                byte[] buffer = Convert.FromBase64String(cryptedValue);
                // The bytes are decoded as UTF-8, which mirrors the encoding used in encrypt.
                return Encoding.UTF8.GetString(
                    crptr.TransformFinalBlock(buffer, 0, buffer.Length));

        }
    }
}
