/*
 * Loads localized strings from an assembly's resources for a chosen culture and applies them to
 * Windows Forms control text, returning defaults whenever a lookup fails.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;


namespace PeltaDex
{
	/// <summary>
	/// Descrizione di riepilogo per clsResourceLanguageManagement.
	/// </summary>
	public class clsResourceLanguageManagement
	{
		private CultureInfo culture;
		private  ResourceManager rm;
		public clsResourceLanguageManagement(string name, string lingua, Assembly a)
		{
			try
			{
				// An unknown culture name falls back to the thread's current culture instead of
				// failing construction.
				culture =CultureInfo.CreateSpecificCulture(lingua);
			}
			catch
			{
				culture = CultureInfo.CurrentCulture; 
			}
			rm = new ResourceManager(name,a); 

		}
		/// <summary>
		/// Returns false and keeps the previous culture when the name is invalid.
		/// </summary>
		public bool setCulture(string lang)
		{
			try
			{
				culture=new CultureInfo(lang);
			}
			catch
			{
				return false;
			}

			return true;
		}
		public CultureInfo Culture 
		{
		  get{	return culture;}
		}

		public void adjustCulture(string sBase, Control cStart)
		{
			string sVariableName,sValue;
			foreach(Control c in cStart.Controls)
			{
				if (c.Name !="")
				{
					// Keys are the base plus the control name, so base "frmMain" and button
					// "btnOk" give "frmMain.btnOk"; nested controls reuse the same base, and
					// unnamed controls are skipped together with their children.
					sVariableName = sBase + "."+ c.Name;
					try
					{  
						if (c.Controls.Count >0)
						{
							adjustCulture(sBase, c);
						}
						sValue=rm.GetString(sVariableName,culture);
						if (sValue != null)
							c.Text =sValue; 
					}
					catch (Exception ){}
			 }  
			}
		}
		public string getString(string sVariableName, string defaultValue = "")
		{
			try
			{
				return rm.GetString(sVariableName,culture) ?? defaultValue;
			}
			catch (ThreadAbortException)
			{
				// ResetAbort cancels the thread's pending abort, and the default value is
				// returned.
				Thread.ResetAbort();
				return defaultValue;
			}
			catch (Exception ){return defaultValue;}
		}
		public string getString(System.Windows.Forms.Form frm,  string sVariableName, string defaultValue)
		{
			try
			{
				return rm.GetString(frm.Name+"."+sVariableName,culture) ?? defaultValue;
			}
			catch (Exception ){return defaultValue;}
		}
		
	}
}
