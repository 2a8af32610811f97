/*
 * Provides the static SystemBackup hook that cUpdate calls before downloading.
 */
namespace WISE.Utilities
{
	public class clsApplicationUtilities
	{
		public static void SystemBackup()
		{
		}
	}
} 
