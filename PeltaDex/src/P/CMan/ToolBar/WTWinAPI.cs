/*
 * Declares entry points into the Windows visual-styles library for reading the active theme's
 * file, colour and size names and whether the application is themed.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace P.CMan.ToolBar
{
  /// <summary>
  /// Summary description for WinAPI.
  /// </summary>
  public class WTWinAPI
  {
    [DllImport("UxTheme.dll", CharSet=CharSet.Unicode)]
    public static extern int GetCurrentThemeName(StringBuilder pszThemeFileName,
      int dwMaxNameChars, StringBuilder pszColorBuff, int cchMaxColorChars,
      StringBuilder pszSizeBuff, int cchMaxSizeChars);

    [DllImport("UxTheme.dll")]
    public static extern bool IsAppThemed();
    
  }
}
