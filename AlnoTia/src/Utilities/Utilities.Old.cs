/*
 * Static helpers for WinForms screens. Three methods walk only the direct child controls of a
 * panel and match each one by its runtime type name to hide it, clear its value, or switch editing
 * on or off. Other members build an Infragistics value list of four cell editors, compare two
 * ints, pause and resume painting of a control through the WM_SETREDRAW message, and convert
 * between DateTime and seconds since the Unix epoch. Every SuspendRefeshUI call needs a later
 * ResumeRefeshUI on the same control, because only that call turns drawing back on.
 */
using System;
using System.IO;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Windows.Forms;
using Microsoft.Win32;
using Infragistics.Excel;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using AlnoTia.ctrl;

namespace AlnoTia.Utilities
{
	public class Utilities
	{
		/// <summary>
		/// NascondiElementi leaves a control visible when its Tag text compares equal to this
		/// value.
		/// </summary>
		private const string SEMPRE_VIS = "ALWAYS";
		/// <summary>
		/// Windows message number sent to DefWndProc. A wParam of 0 stops redrawing and 1 restarts
		/// it.
		/// </summary>
		private const int WM_SETREDRAW = 11;

		public Utilities()
		{
		}


		#region NascondiElementi
		/// <summary>
		/// Hides each direct child whose Tag is null or whose Tag text differs from SEMPRE_VIS.
		/// Nested children are not visited, and this method never makes a control visible.
		/// </summary>
		public static void NascondiElementi(Control pnl)
		{
			for (int j = 0; j < pnl.Controls.Count; j++)
			{
				// The null test runs first, so ToString is never called on a missing Tag.
				if ((pnl.Controls[j].Tag==null)||
					(pnl.Controls[j].Tag.ToString().CompareTo(SEMPRE_VIS)!=0))
					pnl.Controls[j].Visible = false;
				
			}
		}
		#endregion

		#region ResettaPnl
		/// <summary>
		/// Matches on the exact type name, so subclasses of these types are skipped.
		/// wt_CheckAttribute is set to "N" rather than emptied, and any other control type is left
		/// as it is.
		/// </summary>
		public static void ResettaPnl(Control pnl)
		{
			for (int j = 0; j < pnl.Controls.Count; j++)
			{
				pnl.Controls[j].GetType().Name.ToString();
				if (pnl.Controls[j].GetType().Name.ToString().CompareTo("wt_SimpleAttribute")==0)
					((wt_SimpleAttribute)pnl.Controls[j]).Value= string.Empty;
				else
					if (pnl.Controls[j].GetType().Name.ToString().CompareTo("wt_CheckAttribute")==0)
						((wt_CheckAttribute)pnl.Controls[j]).CheckValue = "N";
					else
						if (pnl.Controls[j].GetType().Name.ToString().CompareTo("wt_ComboAttribute")==0)
							((wt_ComboAttribute)pnl.Controls[j]).SelectedValue = string.Empty;
				
			}
		}
		#endregion

		#region ConsentiModifica
		/// <summary>
		/// bVal is the wanted state. If bNew is false, a wt_SimpleAttribute or wt_ComboAttribute
		/// with EditLock set stays locked. If bNew is true, EditLock is ignored for those two.
		/// wt_CheckAttribute honours EditLock either way. For example, bVal true, bNew false and
		/// EditLock true give Editable false.
		/// </summary>
		public static void ConsentiModifica(Control pnl, bool bVal, bool bNew)
		{
			for (int j = 0; j < pnl.Controls.Count; j++)
			{
				if (pnl.Controls[j].GetType().Name.ToString().CompareTo("wt_SimpleAttribute")==0)
					((wt_SimpleAttribute)pnl.Controls[j]).Editable=bNew?bVal:bVal && !((wt_SimpleAttribute)pnl.Controls[j]).EditLock;
				else
					if (pnl.Controls[j].GetType().Name.ToString().CompareTo("wt_CheckAttribute")==0)
						((wt_CheckAttribute)pnl.Controls[j]).Enabled=bVal && !((wt_CheckAttribute)pnl.Controls[j]).EditLock;
					else
						if (pnl.Controls[j].GetType().Name.ToString().CompareTo("UltraGrid")==0)
							((UltraGrid)pnl.Controls[j]).Enabled=bVal;
						else
							if (pnl.Controls[j].GetType().Name.ToString().CompareTo("wt_ComboAttribute")==0)
							((wt_ComboAttribute)pnl.Controls[j]).Editable=bNew?bVal:bVal && !((wt_ComboAttribute)pnl.Controls[j]).EditLock;
						else
							if (pnl.Controls[j].GetType().Name.ToString().CompareTo("UltraComboEditor")==0)
								((UltraComboEditor)pnl.Controls[j]).Enabled = bNew?bVal:bVal;
							else
								if (pnl.Controls[j].GetType().Name.ToString().CompareTo("UltraNumericEditor")==0)
									((UltraNumericEditor)pnl.Controls[j]).Enabled=bVal;
								else
									if (pnl.Controls[j].GetType().Name.ToString().CompareTo("Button")==0)
										((Button)pnl.Controls[j]).Enabled=bVal;
									else
										if (pnl.Controls[j].GetType().Name.ToString().CompareTo("UltraButton")==0)
											((UltraButton)pnl.Controls[j]).Enabled=bVal;
										else
											if (pnl.Controls[j].GetType().Name.ToString().CompareTo("UltraDateTimeEditor")==0)
												((UltraDateTimeEditor)pnl.Controls[j]).Enabled=bVal;
											else
												if (pnl.Controls[j].GetType().Name.ToString().CompareTo("DateTimePicker")==0)
													((DateTimePicker)pnl.Controls[j]).Enabled=bVal;
			}
		}
		#endregion

		#region GetEditorsValueList
		public static ValueList GetEditorsValueList()
		{
			ValueList vlEditors=null;
			EmbeddableEditorBase editorTemp=null;
			DefaultEditorOwnerSettings settings = null;
				
			// Create the value list.
			vlEditors = new ValueList();

			// Create the double editor.
			settings = new DefaultEditorOwnerSettings();
			settings.DataType = typeof(double);
			// Eight integer digit positions followed by four decimal positions.
			settings.MaskInput = "-nnnnnnnn.nnnn";
			editorTemp = new EditorWithMask(new DefaultEditorOwner(settings) );
				
			// Add the editor to the value list.
			vlEditors.ValueListItems.Add(editorTemp, "DECIMALI").Tag = editorTemp;
			
			// Create the numeric editor.
			settings = new DefaultEditorOwnerSettings();
			settings.DataType = typeof(int);
			editorTemp = new EditorWithMask(new DefaultEditorOwner(settings) );
			settings.MaskInput = "-nnnnnnnn";
				
			// Add the editor to the value list.
			vlEditors.ValueListItems.Add(editorTemp, "NODECIMALI").Tag = editorTemp;

			// Create the check editor.
			settings = new DefaultEditorOwnerSettings();
			settings.DataType = typeof(bool);
			editorTemp = new CheckEditor(new DefaultEditorOwner(settings) );
				
			
			// Add the editor to the value list.
			vlEditors.ValueListItems.Add(editorTemp, "I").Tag = editorTemp;

			// Create the check editor.
			settings = new DefaultEditorOwnerSettings();
			// This is the same kind of bool check editor as item I, added again under the text O.
			settings.DataType = typeof(bool);
			editorTemp = new CheckEditor(new DefaultEditorOwner(settings) );

			// Add the editor to the value list.
			vlEditors.ValueListItems.Add(editorTemp, "O").Tag = editorTemp;

			return vlEditors;
		}
		#endregion

		#region Max
		public static int Max(int i1, int i2)
		{
			return i1>i2?i1:i2;
		}
		#endregion

		#region min
		public static int min(int i1, int i2)
		{
			return i1<i2?i1:i2;
		}
		#endregion

		#region Redraw
		/// <summary>
		/// Reading Handle creates the native window if it does not exist yet. The message goes
		/// straight to the default window procedure, so painting stays off until ResumeRefeshUI
		/// runs.
		/// </summary>
		public static void SuspendRefeshUI(Control control)
		{
			Message msgSuspendRef = Message.Create(control.Handle, WM_SETREDRAW, (System.IntPtr) 0, (System.IntPtr) 0);
			NativeWindow Myhandle = NativeWindow.FromHandle(control.Handle);
			Myhandle.DefWndProc (ref msgSuspendRef);
		}

		public static void ResumeRefeshUI(Control control)
		{
			System.IntPtr resuming = new IntPtr(1);
			Message msgResumeRef = Message.Create(control.Handle, WM_SETREDRAW, resuming, (System.IntPtr) 0);
			NativeWindow Myhandle = NativeWindow.FromHandle(control.Handle);
			Myhandle.DefWndProc (ref msgResumeRef);
			// The resume message alone does not repaint anything changed while drawing was off, so
			// Invalidate forces a repaint.
			control.Invalidate();
		}
		#endregion
		public static Int64 ToUnixTime(DateTime dateTime)
		{
			// Integer division drops the fraction of a second, rounding toward zero. So 1.5
			// seconds before the epoch gives -1. The DateTime is used as given, with no time-zone
			// conversion.
			Int64 retval = dateTime.Ticks - new DateTime(1970, 1, 1, 0, 0, 0).Ticks;
			Int64 seconds = retval/TimeSpan.TicksPerSecond;
			return seconds;
		}

		public static DateTime ToDateTimeFromUnixTime(Int64 intDate)
		{
			// There are 10,000,000 ticks per second. For example, 86400 becomes 864,000,000,000
			// ticks, one day after the epoch. The result's Kind is Unspecified.
			Int64 ticks = intDate * 10000000;
			DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0);
			return dt.AddTicks(ticks);
		}
	}
}
