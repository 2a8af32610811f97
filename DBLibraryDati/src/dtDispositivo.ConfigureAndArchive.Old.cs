/*
 * Copies a module's detail template onto a device and archives it inside a retried transaction,
 * copies a dataset into one of three local clones, and checks whether a device has HACCP enabled.
 * ConfiguraStrumento reads the device's module and loads its detail rows for the chosen VAL_MOD.
 * It builds one new DISPOSITIVI_CORRENTI_DETTAGLIO row per template row and remaps references
 * between template rows onto the new row IDs. It then writes everything in one transaction,
 * retrying after any exception. IsHACCP and CloneLocalDataset each work alone.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DBLibrary.Connessione;
namespace DBLibrary.Dati
{
	/// <summary>
	/// DATA ACCESS OBJECT 
	/// Table: DISPOSITIVI_CORRENTI_DETTAGLIO  
	/// </summary>
	public partial class dtDispositivo 
	{
		/// <summary>
		/// Returns -1 when nothing was committed, 0 when the details were committed without
		/// re-queueing in TPC, and 1 when TPC re-queueing also succeeded.
		/// </summary>
		public static int ConfiguraStrumento(string sConn, Guid	idDisp, int iValMOD)
		{
			// Any exception before the retry loop lands in the empty outer catch, so the method
			// then returns this -1.
			int ret	= -1;
			// Starts as null so the outer finally can tell whether a connection still needs
			// closing.
			DBConnection xConn	= null;

			try
			{
				xConn	= new DBConnection(sConn);
				if (xConn.State	!= ConnectionState.Open) xConn.Open();

				string sel			= "SELECT IDMODULO FROM DISPOSITIVI_CORRENTI WHERE (IDDISPOSITIVO = @IDDISPOSITIVO)";
				PeltaDex.WTCommand cmdMod			= new PeltaDex.WTCommand(sel, xConn);
				cmdMod.AddParameter("@IDDISPOSITIVO", System.Data.SqlDbType.UniqueIdentifier, 16, idDisp);
				// Unboxing a null scalar to Guid throws, so a device with no DISPOSITIVI_CORRENTI
				// row ends in the outer catch with -1.
				Guid	idModulo		= (System.Guid) cmdMod.ExecuteScalar();

				dtModuli	moduli			= new dtModuli(xConn);
				System.Data.DataTable tabMod= moduli.DaiDettagli(idModulo, iValMOD);

				// Maps each template detail ID (ModuloID) to the new device detail ID (DettID) and
				// its starting value, so the second pass can redirect cross-row references.
				System.Data.DataTable tabValori		= new System.Data.DataTable();
				tabValori.Columns.Add("ModuloID", typeof(System.Guid));
				tabValori.Columns.Add("DettID", typeof(System.Guid));
				tabValori.Columns.Add("Valore", typeof(Double));
				// The primary key makes Rows.Find usable later. A duplicate template ID would
				// throw ConstraintException on Rows.Add, which also ends as -1.
				System.Data.DataColumn[] pk			= new System.Data.DataColumn[1];
				pk[0]			= tabValori.Columns["ModuloID"];
				tabValori.PrimaryKey				= pk;

				// The IDDISPOSITIVO IS NULL filter gives tabDisp the table's column layout. The
				// Fill only loads rows that have no device.
				PeltaDex.WTDataAdapter ss			= new PeltaDex.WTDataAdapter("SELECT * FROM DISPOSITIVI_CORRENTI_DETTAGLIO WHERE (IDDISPOSITIVO IS NULL)", xConn);
				string strSQL		= INS_CONF;
				PeltaDex.WTCommand cmdI			= new PeltaDex.WTCommand(strSQL, xConn);
				// String arguments name the source column for each parameter, so ss.update binds
				// each added row to the INSERT through these mappings.
				cmdI.AddParameter("@ID",					System.Data.SqlDbType.UniqueIdentifier,	16,	"ID");
				cmdI.AddParameter("@NOME",					System.Data.SqlDbType.VarChar,		100,"NOME");
				cmdI.AddParameter("@IDDISPOSITIVO",			System.Data.SqlDbType.UniqueIdentifier,	16, "IDDISPOSITIVO");
				cmdI.AddParameter("@IDDESCRI",				System.Data.SqlDbType.UniqueIdentifier,	16, "IDDESCRI");
				cmdI.AddParameter("@TIPO",					System.Data.SqlDbType.Char,			1,	DETT_TIPO);
				cmdI.AddParameter("@IMPOSTAZIONI",			System.Data.SqlDbType.Char,			1,	DETT_IMPOSTAZIONI);
				cmdI.AddParameter("@FROMSTRUM",				System.Data.SqlDbType.Char,			1,	DETT_FROMSTRUM);
				cmdI.AddParameter("@TOSTRUM",				System.Data.SqlDbType.Char,			1,	DETT_TOSTRUM);
				cmdI.AddParameter("@IDVAR",					System.Data.SqlDbType.UniqueIdentifier,	16,	DETT_IDVAR);
				cmdI.AddParameter("@UDM",					System.Data.SqlDbType.VarChar,		20,	DETT_UDM);
				cmdI.AddParameter("@VISUALIZZA",			System.Data.SqlDbType.Char,			1,	DETT_VISUALIZZA);
				cmdI.AddParameter("@SALVA",					System.Data.SqlDbType.Char,			1,	DETT_SALVA);
				cmdI.AddParameter("@PRINCIPALE",			System.Data.SqlDbType.Char,			1,	DETT_PRINCIPALE);
				cmdI.AddParameter("@DECIMALI",				System.Data.SqlDbType.SmallInt,		1,	DETT_DECIMALI);
				cmdI.AddParameter("@ID_MAX",				System.Data.SqlDbType.UniqueIdentifier,	16,	DETT_ID_MAX);
				cmdI.AddParameter("@ID_MIN",				System.Data.SqlDbType.UniqueIdentifier,	16,	DETT_ID_MIN);
				cmdI.AddParameter("@VAL_MIN",				System.Data.SqlDbType.Float,		8,	"VAL_MIN");
				cmdI.AddParameter("@VAL_MAX",				System.Data.SqlDbType.Float,		8,	"VAL_MAX");
				cmdI.AddParameter("@ID_OFFSET",				System.Data.SqlDbType.UniqueIdentifier,	16,	DETT_ID_OFFSET);
				cmdI.AddParameter("@VAL_OFFSET",			System.Data.SqlDbType.Float,		8,	"VAL_OFFSET");
				cmdI.AddParameter("@ID_RITARDOALLARME",		System.Data.SqlDbType.UniqueIdentifier,	16,	DETT_IDRITARDO_ALLARME);
				cmdI.AddParameter("@RITARDO_ALLARME",		System.Data.SqlDbType.Int,			4,	"RITARDO_ALLARME");
				cmdI.AddParameter("@VALORE",				System.Data.SqlDbType.Float,		8,	"VALORE");
				cmdI.AddParameter("@DATA",					System.Data.SqlDbType.DateTime,		8,"DATA");
				cmdI.AddParameter("@STATO",					System.Data.SqlDbType.VarChar,		10,	"STATO");
				cmdI.AddParameter("@TIMER",					System.Data.SqlDbType.Int,			4,	"TIMER");
				cmdI.AddParameter("@STEP",					System.Data.SqlDbType.Float,		8,	DETT_STEP);
				cmdI.AddParameter("@INVERTI",				System.Data.SqlDbType.Bit,			1,	DETT_INVERTI);
				cmdI.AddParameter("@ORDINE_VIS",			System.Data.SqlDbType.SmallInt,		2,	DETT_NRORDER);
				cmdI.AddParameter("@AUT_CICLI",				System.Data.SqlDbType.Bit,			1,	DETT_AUTOCICLO);
				cmdI.AddParameter("@DISPLAYNR",				System.Data.SqlDbType.SmallInt,		2,	DETT_NRDISPLAY);
				cmdI.AddParameter("@ICONANR",				System.Data.SqlDbType.SmallInt,		2,	DETT_NRICONA);
				cmdI.AddParameter("@ICONATPCNR",			System.Data.SqlDbType.SmallInt,		2,	DETT_NRICONATPC);
				cmdI.AddParameter("@EVENTO_PER",			System.Data.SqlDbType.UniqueIdentifier,	16,	DETT_EVENT_FOR);
				cmdI.AddParameter("@SHARED_DATA",			System.Data.SqlDbType.Bit,			1,	DETT_SHDATA);
				cmdI.AddParameter("@FORM_MAX",				System.Data.SqlDbType.VarChar,		300,DETT_FORM_MAX);
				cmdI.AddParameter("@FORM_MIN",				System.Data.SqlDbType.VarChar,		300,DETT_FORM_MIN);
				cmdI.AddParameter("@SALVA_LOG",				System.Data.SqlDbType.VarChar,		1,	DETT_SALVALOG);
				cmdI.AddParameter("@ICONAPR",				System.Data.SqlDbType.VarChar,		1,	DETT_PRIORITA_ICONA);
				cmdI.AddParameter("@HACCP_ABILITATO",		System.Data.SqlDbType.Bit,			1,	"HACCP_ABILITATO");
				cmdI.AddParameter("@HACCP_CONSENTITO",		System.Data.SqlDbType.Char,			1,	"HACCP_CONSENTITO");
				cmdI.AddParameter("@AS_ALARM",				System.Data.SqlDbType.Char,			1,	DETT_AS_ALARM);
				cmdI.AddParameter("@CAN_CUSTOM_DESCRI",		System.Data.SqlDbType.Char,			1,	DETT_CAN_DESCRI_CUSTOM);

				ss.SetInsertCommand(cmdI);
				System.Data.DataTable tabDisp		= new System.Data.DataTable();	
				ss.Fill(tabDisp);
				foreach (DataRow r in tabMod.Rows)
				{
					System.Data.DataRow rr	= tabDisp.NewRow();
					// Each device detail gets a fresh ID; the template ID survives only in
					// tabValori.
					rr["ID"]				= Guid.NewGuid();
					rr["NOME"]				= r["NOME"];
					rr["IDDISPOSITIVO"]		= idDisp;
					rr["IDDESCRI"]			= r["IDDESCRI"];
					rr[DETT_TIPO]			= r[DETT_TIPO];
					rr[DETT_IMPOSTAZIONI]	= r[DETT_IMPOSTAZIONI];
					rr[DETT_FROMSTRUM]		= r[DETT_FROMSTRUM];
					rr[DETT_TOSTRUM]		= r[DETT_TOSTRUM];
					rr[DETT_IDVAR]			= r[DETT_IDVAR];
					rr[DETT_UDM]			= r[DETT_UDM];
					rr[DETT_DECIMALI]		= r[DETT_DECIMALI];
					rr[DETT_VISUALIZZA]		= r[DETT_VISUALIZZA];
					rr[DETT_SALVA]			= r[DETT_SALVA];
					rr[DETT_PRINCIPALE]		= r[DETT_PRINCIPALE];
					rr["VALORE"]			= r["VAL_DEFAULT"];
					rr[DETT_ID_MAX]			= r[DETT_ID_MAX];
					rr[DETT_ID_MIN]			= r[DETT_ID_MIN];
					rr["VAL_MAX"]			= r["VAL_MAX"];
					rr["VAL_MIN"]			= r["VAL_MIN"];
					rr[DETT_ID_OFFSET]		= r[DETT_ID_OFFSET];
					rr["VAL_OFFSET"]		= r["VAL_OFFSET"];
					// A missing alarm delay becomes 0 when the row is type "A" or has any min/max
					// reference or value; otherwise it stays DBNull. Example: RITARDO_ALLARME null
					// and VAL_MAX 50 gives 0, while RITARDO_ALLARME null with no limits stays
					// null.
					rr["RITARDO_ALLARME"]	= r["RITARDO_ALLARME"] == DBNull.Value ? ((r[DETT_TIPO].ToString() == "A" || r[DETT_ID_MIN] != DBNull.Value || r[DETT_ID_MAX] != DBNull.Value || r["VAL_MAX"] != DBNull.Value || r["VAL_MIN"] != DBNull.Value) ? 0 : r["RITARDO_ALLARME"]) : r["RITARDO_ALLARME"];
					rr[DETT_IDRITARDO_ALLARME]= r[DETT_IDRITARDO_ALLARME];
					rr[DETT_STEP]			= r[DETT_STEP];
					rr[DETT_INVERTI]		= r[DETT_INVERTI];
					rr[DETT_NRORDER]		= r[DETT_NRORDER];
					rr[DETT_AUTOCICLO]		= r[DETT_AUTOCICLO];
					rr[DETT_NRDISPLAY]		= r[DETT_NRDISPLAY];
					rr[DETT_NRICONA]		= r[DETT_NRICONA];
					rr[DETT_NRICONATPC]		= r[DETT_NRICONATPC];
					rr[DETT_PRIORITA_ICONA]	= r[DETT_PRIORITA_ICONA];
					rr[DETT_EVENT_FOR]		= r[DETT_EVENT_FOR];
					rr[DETT_SHDATA]			= false;
					rr[DETT_FORM_MAX]		= r[DETT_FORM_MAX];
					rr[DETT_FORM_MIN]		= r[DETT_FORM_MIN];
					rr[DETT_SALVALOG]		= r[DETT_SALVALOG];
					// A row that is not read from the instrument but is written to it starts with
					// STATO "10" and VALORE 0, overriding the template default copied above.
					if (rr[DETT_FROMSTRUM].ToString() == "N" && rr[DETT_TOSTRUM].ToString() == "S")
					{
						rr["STATO"]			= "10";
						rr["VALORE"]		= 0;
					}
					rr["HACCP_CONSENTITO"]	= r["HACCP_CONSENTITO"];
					// HACCP_DEFAULT "S" turns into true; any other value, DBNull included, gives
					// false.
					rr["HACCP_ABILITATO"]	= r["HACCP_DEFAULT"].ToString() == "S";
					rr[DETT_AS_ALARM]		= r[DETT_AS_ALARM];
					tabDisp.Rows.Add(rr);

					System.Data.DataRow tabRR	= tabValori.NewRow();
					tabRR["ModuloID"]		= r["ID"];
					tabRR["DettID"]			= rr["ID"];
					// Stores the value after the override above, so references to a write-only row
					// pick up 0.
					tabRR["Valore"]			= rr["VALORE"];
					tabValori.Rows.Add(tabRR);
				}

				// Second pass: every row now has a new ID, so references that still hold template
				// IDs can be translated.
				foreach (DataRow r in tabDisp.Rows)
				{
					if (r[DETT_ID_MAX] != DBNull.Value)
					{
						// Example: if ID_MAX holds template ID T, and T's new row is D with value
						// 80, then ID_MAX becomes D and VAL_MAX becomes 80. If T is not in the
						// module, the old ID is left unchanged.
						System.Data.DataRow rr		= tabValori.Rows.Find(r[DETT_ID_MAX]);
						if (rr != null)
						{
							r[DETT_ID_MAX]		= rr["DettID"];
							if (rr["Valore"] != DBNull.Value)
								r["VAL_MAX"]		= rr["Valore"];
						}
					}
					if (r[DETT_ID_MIN] != DBNull.Value)
					{
						System.Data.DataRow rr		= tabValori.Rows.Find(r[DETT_ID_MIN]);
						if (rr != null)
						{
							r[DETT_ID_MIN]		= rr["DettID"];
							if (rr["Valore"] != DBNull.Value)
								r["VAL_MIN"]		= rr["Valore"];
						}
					}
					if (r[DETT_ID_OFFSET] != DBNull.Value)
					{
						System.Data.DataRow rr		= tabValori.Rows.Find(r[DETT_ID_OFFSET]);
						if (rr != null)
						{
							r[DETT_ID_OFFSET]	= rr["DettID"];
							if (rr["Valore"] != DBNull.Value)
								r["VAL_OFFSET"]		= rr["Valore"];
						}
					}
					// Event targets are remapped but, unlike the limits, take no value.
					if (r[DETT_EVENT_FOR] != DBNull.Value)
					{
						DataRow rr		= tabValori.Rows.Find(r[DETT_EVENT_FOR]);
						if (rr != null)
							r[DETT_EVENT_FOR]	= rr["DettID"];
					}
					if (r[DETT_FORM_MAX] != DBNull.Value)
					{
						string formule		= r[DETT_FORM_MAX].ToString();
						// Formulas are passed the whole mapping table so Utilities.TraduciFormula
						// can rewrite the references they contain.
						r[DETT_FORM_MAX]		= Utilities.TraduciFormula(formule, tabValori);
					}
					if (r[DETT_FORM_MIN] != DBNull.Value)
					{
						string formule		= r[DETT_FORM_MIN].ToString();
						r[DETT_FORM_MIN]	= Utilities.TraduciFormula(formule, tabValori);
					}
				}
				sel					= "SELECT COUNT(POS) AS Expr1 FROM TPC_ROW WHERE (IDDISPOSITIVO = @IDDISPOSITIVO)";
				cmdMod				= new PeltaDex.WTCommand(sel, xConn);
				cmdMod.AddParameter("@IDDISPOSITIVO", System.Data.SqlDbType.UniqueIdentifier, 16, idDisp);
				// TPC re-queueing below runs only when the device has exactly one TPC_ROW row.
				int nroTPC			= (int) cmdMod.ExecuteScalar();

				PeltaDex.WTTransaction tr			= null;
				int	tries							= 0;
				bool ok								= false;
				// Keeps a snapshot of tabDisp so a failed attempt's partial update can be undone
				// before the next try.
				ss.DataBackup_Backup(tabDisp);
				// Allows up to 301 attempts (tries 0 through 300). After the last failure, tries
				// reaches 301 and the loop ends with ret at -1.
				while (!ok && tries <= 300)
				{
					// The finally below disposes and nulls the connection after every attempt, so
					// each pass reopens it here.
					if (xConn == null)	xConn	= new DBConnection( sConn );
					if (xConn.State != ConnectionState.Open)	xConn.Open();
					tr				= xConn.BeginTrans();

					try
					{
						// Reset each attempt so a failure after an earlier partial success cannot
						// leak a stale result.
						ret			= -1;
						sel			= "UPDATE DISPOSITIVI_CORRENTI SET " + " VAL_MOD=@VAL_MOD " + " WHERE (IDDISPOSITIVO=@IDDISPOSITIVO)";
						cmdMod		= new PeltaDex.WTCommand(sel, xConn, tr);
						cmdMod.AddParameter("@IDDISPOSITIVO",		SqlDbType.UniqueIdentifier, 16, idDisp);
						cmdMod.AddParameter("@VAL_MOD", SqlDbType.Int, 4, iValMOD);
						int num		= cmdMod.ExecuteNonQuery();
						// Only exactly one matched device row proceeds; otherwise the transaction
						// is rolled back, ret stays -1 and no retry happens.
						if (num == 1)
						{
							// Existing details are deleted before the inserts so the device ends
							// with only the new set.
							sel				= "DELETE DISPOSITIVI_CORRENTI_DETTAGLIO WHERE (IDDISPOSITIVO=@IDDISPOSITIVO)";
							cmdMod				= new PeltaDex.WTCommand(sel, xConn, tr);
							cmdMod.AddParameter("@IDDISPOSITIVO",		SqlDbType.UniqueIdentifier, 16, idDisp);
							cmdMod.ExecuteNonQuery();

							if (tries > 0)
								ss.DataBackup_Restore(ref tabDisp);
							ss.SetConnection(xConn);
							ss.SetTransaction(tr);
							ss.update(tabDisp);

							if (nroTPC == 1)
							{
								Guid idTPCRWO_DEL	= Guid.Empty;
								// The deleted TPC row ID comes back by ref so map entries can be
								// moved to the replacement row.
								dtTPC.EliminaStrumento(idDisp, xConn, tr, ref idTPCRWO_DEL);
								if (dtTPC.AccodaNuovoStrumento(idDisp, xConn, tr))
								{
									Guid idTPCRWO_ADD	= Guid.Empty;
									dtTPC.GetIDTPCROW(idDisp, xConn, tr, out idTPCRWO_ADD);
									// If no new TPC row ID is found, the device's map entries are
									// removed instead of being redirected.
									if (System.Guid.Empty != idTPCRWO_ADD)
									{
										dtMaps.SostituisciIDRowTPC(idTPCRWO_DEL, idTPCRWO_ADD, xConn, tr);
									}
									
									else
									{
										dtMaps.EliminaStrumento(idDisp, xConn, tr);
									}
									
									ret				= 1;
								}
							}

							tr.Commit();
							// A commit without TPC re-queueing turns the -1 into 0.
							ret			= ret == 1 ? 1 : 0;
						}
						else
						{
							tr.Rollback();
						}
						ok			= true;
					}
					catch (SqlException) //DEADLOCK
					{
						if (tr != null)	tr.Rollback();
						if (tries < 300)
						{
							// The event is never signalled, so WaitOne simply pauses for the
							// timeout: 2 seconds and 10 milliseconds.
							System.Threading.AutoResetEvent ev	= new System.Threading.AutoResetEvent(false);
							System.TimeSpan t	= new System.TimeSpan(0, 0, 0, 2, 10);
							ev.WaitOne(t, false);
							tries++;
						}
						else
							tries++;
					}				
					catch (DBConcurrencyException)// ERRORI DI AGGIORNAMENTO
					{
						if (tr != null)	tr.Rollback();
						if (tries < 300)
						{
							System.Threading.AutoResetEvent ev	= new System.Threading.AutoResetEvent(false);
							System.TimeSpan t	= new System.TimeSpan(0, 0, 0, 2, 10);
							ev.WaitOne(t, false);
							tries++;
						}
						else
							tries++;
					}
					catch (Exception)		// ALTRI ERRORI
					{
						if (tr != null)	tr.Rollback();
						if (tries < 300)
						{
							System.Threading.AutoResetEvent ev	= new System.Threading.AutoResetEvent(false);
							System.TimeSpan t	= new System.TimeSpan(0, 0, 0, 2, 10);
							ev.WaitOne(t, false);
							tries++;
						}
						else
							tries++;
					}
					finally
					{
						tr.Dispose();
						tr					= null;
						if (xConn.State == ConnectionState.Open)	xConn.Close();
						xConn.Dispose();
						xConn	= null;
					}
				}
				// Clears the snapshot once the loop ends, whether or not an attempt succeeded.
				ss.DataBackup_Reset();
			}
			catch {}
			finally
			{
				if (xConn != null)
				{
					if (xConn.State != ConnectionState.Closed)	xConn.Close();
					xConn.Dispose();
				}
			}
			return ret;
		}

		/// <summary>
		/// An enum value with no case leaves every clone unchanged.
		/// </summary>
		public void CloneLocalDataset(CLONE_TYPE t)
		{
			switch (t)
			{
				// Clear runs on the old clone before the reference is replaced, so any other
				// holder of that DataSet sees it emptied. The new clone is a full copy of _ds,
				// data included.
				case CLONE_TYPE.refresh: if (_dsLocalClone_REFRESH != null)	_dsLocalClone_REFRESH.Clear();			_dsLocalClone_REFRESH		= _ds.Copy();		break;
				case CLONE_TYPE.singlerefresh: if (_dsLocalClone_SINGLEREFRESH != null)	_dsLocalClone_SINGLEREFRESH.Clear();	_dsLocalClone_SINGLEREFRESH	= _ds.Copy();	break;
				case CLONE_TYPE.log:			if (_dsLocalClone_LOG != null)			_dsLocalClone_LOG.Clear();				_dsLocalClone_LOG			= _ds.Copy();		break;
			}
		}

		/// <summary>
		/// Returns true only when the device row has both HACCP_ABILITATO and HACCP_CONSENTITO set
		/// to 'S'. A missing row, a null result or any exception all give false.
		/// </summary>
		public static bool IsHACCP(string sConn, System.Guid idDisp)
		{
			bool ret							= false;
			DBConnection conn					= new DBConnection(sConn);
			try
			{
				if (conn.State					!= ConnectionState.Open) conn.Open();
				PeltaDex.WTCommand cmdHACCP	= new PeltaDex.WTCommand("SELECT HACCP_ABILITATO FROM DISPOSITIVI_CORRENTI WHERE (IDDISPOSITIVO=@IDDISPOSITIVO) AND (HACCP_ABILITATO='S') AND (HACCP_CONSENTITO='S')", conn);
				cmdHACCP.AddParameter("@IDDISPOSITIVO", System.Data.SqlDbType.UniqueIdentifier, 16, idDisp);

				object ris						= cmdHACCP.ExecuteScalar();
				if (ris != null && ris.ToString() == "S") ret = true;
			}
			catch {ret = false;}
			finally
			{
				if (conn.State != ConnectionState.Closed) 	conn.Close();
			}
			return ret;
		}
	}
}
