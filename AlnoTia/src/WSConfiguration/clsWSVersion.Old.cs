/*
 * Reports the remote data service's version string. It returns the NULL marker when no endpoint is
 * configured, and the ERR marker if reading the configuration, creating the proxy or calling it
 * throws.
 */
using System;

namespace AlnoTia.WSConfiguration
{
	/// <summary>
	/// Summary description for clsWSVersion.
	/// </summary>
	public class clsWSVersion
	{
		public const string WSVERSIONE_NULL	= "NULL";
		public const string WSVERSIONE_ERR	= "ERR";

		public static string GetWSVersion()
		{
			string _tdsVersion	= clsWSVersion.WSVERSIONE_NULL;
			try
			{
				string _sTDSEndpoint = clsWSConfiguration.AlnotiaDataService.Trim();
				// A blank or whitespace-only endpoint skips the call, so the result stays NULL.
				if ( _sTDSEndpoint.Length > 0 )
				{
					AlnotiaDataService.AlnotiaDataService tds = new AlnoTia.AlnotiaDataService.AlnotiaDataService();
					try
					{
						_tdsVersion = tds.Version();
					}
					catch
					{
						_tdsVersion = clsWSVersion.WSVERSIONE_ERR;
					}
					finally
					{
						// The proxy is disposed whether the version call succeeds or fails.
						tds.Dispose();
					}
				}
			}
			catch
			{
				_tdsVersion = clsWSVersion.WSVERSIONE_ERR;
			}

			return _tdsVersion;
		}
	}
	
}
