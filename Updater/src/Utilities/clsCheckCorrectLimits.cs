using System;
using Updater.Dati;

namespace Updater.Utilities
{
	/// <summary>
	/// Questa classe serve ad adeguare il database, a partire dalle release del 2008.10.14 in poi, in particolare ciascuna condizione evidenzia un passaggio tra due release
	/// In questa classe i dati sensibili sono: Database => Tele.NET, tabelle => DISPOSITIVI_CORRENTI, DISPOSITIVI_CORRENTI_DETTAGLIO, MODULI_DETTAGLIO, DBREL
	/// </summary>
	public class clsCheckCorrectLimits
	{
		/// <summary>
		/// The adapter and table are kept as fields because DaiDettagliCompleti loads them and
		/// SalvaDettagliConForLimits writes the same rows back later. The two calls must happen in
		/// that order on the same instance.
		/// </summary>
		private WTDataAdapter _daDetails;
		private System.Data.DataTable _dtDetails;
		/// <summary>
		/// Formulas name a detail record as ID(&lt;guid&gt;). This prefix marks where each
		/// reference starts.
		/// </summary>
		private string IDGUID="ID(";

		public clsCheckCorrectLimits()
		{
		}

		/// <summary>
		/// Runs only when the DBREL value is exactly "2011.07.01". Any other value, an empty table
		/// or a failed read (empty string) leaves the database untouched. For each device, it
		/// rewrites the MODULI_DETTAGLIO ids in FORM_MIN and FORM_MAX into that device's own
		/// DISPOSITIVI_CORRENTI_DETTAGLIO ids.
		/// </summary>
		public void CheckLimits_rel20110701(string sConn){
			//elabora la versione del db in questione
			string sRel=DaiRel(sConn);
			if (sRel=="2011.07.01"){
				WTConnection theDB = new WTConnection(sConn);
				// This call also fills _dtDetails and prepares its update command. The loop below
				// edits those rows, so it must come first.
				DaiDettagliCompleti(theDB);

				System.Data.DataTable dtStrum= DaiElencoStrumenti(theDB);
				System.Data.DataTable dtModelloDett = DaiModelloDettaglioCompleti(theDB);
			
				//leggo la tabella degli strumenti
				foreach (System.Data.DataRow drStrum in dtStrum.Rows){
					// The device id is put inside quotes in a RowFilter expression. A quote
					// character inside the id would break the filter.
					System.Data.DataView dvDettStrum = new System.Data.DataView(_dtDetails,"IDDISPOSITIVO='"+ drStrum["IDDISPOSITIVO"].ToString() +"'","",System.Data.DataViewRowState.CurrentRows);
					System.Data.DataView dvModello = new System.Data.DataView(dtModelloDett,"IDDISPOSITIVO='"+ drStrum["IDDISPOSITIVO"].ToString() +"'","",System.Data.DataViewRowState.CurrentRows);
			
					foreach(System.Data.DataRowView drvStrum in dvDettStrum){ 
						if (drvStrum["FORM_MIN"]!=System.DBNull.Value){ 
							string sFormula = drvStrum["FORM_MIN"].ToString(); 
							// On a parse error TraduciFormula returns an empty string, and that
							// empty value is written back to the row.
							drvStrum["FORM_MIN"] = TraduciFormula(sFormula,dvModello); 
						} 
		 
						if (drvStrum["FORM_MAX"]!=System.DBNull.Value){ 
							string sFormula = drvStrum["FORM_MAX"].ToString();
							drvStrum["FORM_MAX"] = TraduciFormula(sFormula,dvModello); 
						} 
					}	
				}

				// Only rows changed above are sent to the database. The adapter sends just
				// modified rows, so unchanged formulas cause no UPDATE.
				SalvaDettagliConForLimits();
			}
		}


		/// <summary>
		/// Replaces each ID(x) whose x matches an IDDETT (case-insensitive) with the matching
		/// detail ID. Example: "ID(A1)+2", with a row IDDETT=a1 and ID=B7, becomes "ID(B7)+2".
		/// Unmatched ids are left as they are. A reference without a closing ")" ends the scan,
		/// and the formula is returned with the replacements made so far.
		/// </summary>
		private string TraduciFormula(string sValFormula, System.Data.DataView dtRel) {
			string sRet = string.Empty;
			try {
				int startIndex = sValFormula.IndexOf(IDGUID);
				while (startIndex >=0) {
					startIndex += IDGUID.Length;
					int endIndex = sValFormula.IndexOf(")",startIndex);
					if (endIndex < 0) break;
					string sGUID = sValFormula.Substring(startIndex,endIndex-startIndex);

					foreach (System.Data.DataRowView dvrRel in dtRel) {
						if (dvrRel["IDDETT"].ToString().ToUpper() == sGUID.ToUpper()) {
							// String.Replace changes every occurrence of the id text in the
							// formula, not only the one being read now.
							sValFormula = sValFormula.Replace(sGUID,dvrRel["ID"].ToString());
							break;
						}
					}
					// The search restarts from endIndex of the text before replacement. A
					// replacement id of a different length shifts positions in the string.
					startIndex = sValFormula.IndexOf(IDGUID,endIndex);
				}
				sRet = sValFormula;
			}
			catch { sRet = string.Empty; }
			return sRet;
		}

		
		public System.Data.DataTable DaiModelloDettaglioCompleti(WTConnection conn){
			// For every detail record of a device, pairs its own ID with the ID of the module
			// detail row that has the same IDVAR. This gives the old-to-new id map per device.
			string sqlSelect="SELECT DISPOSITIVI_CORRENTI.IDDISPOSITIVO, DISPOSITIVI_CORRENTI_DETTAGLIO.ID, MODULI_DETTAGLIO.ID AS IDDETT FROM DISPOSITIVI_CORRENTI_DETTAGLIO INNER JOIN DISPOSITIVI_CORRENTI ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO INNER JOIN MODULI_DETTAGLIO ON DISPOSITIVI_CORRENTI.IDMODULO = MODULI_DETTAGLIO.IDMODULO AND DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR = MODULI_DETTAGLIO.IDVAR";

			System.Data.DataTable dtCustom = new System.Data.DataTable();
			WTDataAdapter tmpDA = new WTDataAdapter(sqlSelect,conn);
			tmpDA.Fill(dtCustom);
			return dtCustom;
		} 

		public System.Data.DataTable DaiDettagliCompleti(WTConnection conn){
			string sqlSelect="SELECT ID,IDDISPOSITIVO,IDVAR,FORM_MIN,FORM_MAX FROM DISPOSITIVI_CORRENTI_DETTAGLIO ";
			string sqlUpdate="UPDATE DISPOSITIVI_CORRENTI_DETTAGLIO SET FORM_MIN=@FORM_MIN, FORM_MAX=@FORM_MAX WHERE (ID=@ID)";
			_daDetails = new WTDataAdapter(sqlSelect,conn);
			WTCommand cmdUpdate = new WTCommand(sqlUpdate,conn);
			
			// The parameter names and sizes must match the UPDATE text above. The last argument
			// binds each parameter to the DataTable column of that name.
			cmdUpdate.AddParameter("@FORM_MIN",System.Data.SqlDbType.VarChar,100,"FORM_MIN");
			cmdUpdate.AddParameter("@FORM_MAX",System.Data.SqlDbType.VarChar,100,"FORM_MAX");
			cmdUpdate.AddParameter("@ID",System.Data.SqlDbType.UniqueIdentifier,16,"ID");
			
			_daDetails.SetUpdateCommand(cmdUpdate);
			_dtDetails = new System.Data.DataTable();
			_daDetails.Fill(_dtDetails);
			return _dtDetails;
		} 
		
		public System.Data.DataTable DaiElencoStrumenti(WTConnection conn){
			//IDDISPOSITIVO,IDMODULO
		
			System.Data.DataTable dtReturn = new System.Data.DataTable();
			WTDataAdapter tmpDA = new WTDataAdapter("SELECT IDDISPOSITIVO,IDMODULO FROM DISPOSITIVI_CORRENTI ",conn );
			tmpDA.Fill(dtReturn);
			return dtReturn;
		} 


		public static string DaiRel(string sConn){
			try{
				System.Data.DataTable dtMain = new System.Data.DataTable();
				WTConnection conn= new WTConnection(sConn);
				// Only the first row's DBREL column is read. The table is expected to hold a
				// single row.
				WTDataAdapter tmpAdapter = new WTDataAdapter("SELECT * FROM DBREL " ,conn);
				tmpAdapter.Fill(dtMain);
				if (dtMain.Rows.Count>0){
					return dtMain.Rows[0]["DBREL"].ToString();
				}
				else {
					return string.Empty;
				}
			}
			catch{
				return string.Empty;
			}
		}
		
		
		public bool SalvaDettagliConForLimits()
		{
			// Returns true even when no row was written. A failure throws out of this method.
			_daDetails.update(_dtDetails);
			return true;
		}
	}
}
