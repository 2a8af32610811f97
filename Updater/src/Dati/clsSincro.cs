/*
 * Compares a reference database with a target database and brings the target into line, either in
 * table structure or in the rows of one table, for SQL Server through the WT* wrappers and for
 * Access through the schema collections of the connection's oleDb member. SincroStruttura first
 * checks a one-row version table on both sides. It then reads each side's table, column and index
 * catalog, queues DDL statements in an array and runs them on the target in order, stopping at the
 * first failure and writing a log file. SincroContenuto copies rows of one table from the
 * reference to the target inside a single transaction, matched on key columns the caller gives.
 * The other public methods are fixed maintenance steps: reading the server major version,
 * rebuilding LOG_DISPOSITIVI with an NR column and a three-column primary key, and rebuilding
 * indexes and shrinking the database; the methods keep no shared state and each one opens its own
 * connections.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
namespace Updater.Dati
{
	/// <summary>
	/// Sincronizza le strutture delle tabelle e ne aggiorna il contenuto a parità dell'indice rimangono in memoria
	/// </summary>
	public class clsSincro
	{
		/// <summary>
		/// Record kept per reference table in the dictionary keyed by table name: the catalog
		/// object id on each side and whether the target has a table of that name. A target id of 0
		/// means the table is missing there. In the Access branch both ids stay 0 and only the
		/// existence flag is read.
		/// </summary>
		private class AnalyseTable
		{
			internal bool _ExistsInSlave;
			internal int _DBMasterTableID;
			internal int _DBSlaveTableID;

			internal AnalyseTable(int DBMasterTableID, int DBSlaveTableID, bool bExistInSlave)
			{
				_DBMasterTableID = DBMasterTableID;
				_DBSlaveTableID = DBSlaveTableID;
				_ExistsInSlave = bExistInSlave;
			}
		}

		/// <summary>
		/// Normalizes default-expression text for comparison, and only when it starts with "((":
		/// every "((" becomes "(" and every "))" becomes ")". Example: "((0))" gives "(0)" and
		/// "((getdate()))" gives "(getdate())", while "(N'x')" comes back unchanged. Both sides
		/// pass through it before they are compared, so the same default written with one or with
		/// two levels of parentheses counts as equal. Callers turn DBNull into an empty string
		/// first and never pass null.
		/// </summary>
		private static string GetCorrectlyDefault(string sDef)
		{
			string sOut;
			if (sDef.StartsWith("(("))
			{
				sOut = sDef.Replace("((", "(");
				sOut = sOut.Replace("))", ")");
			}
			else
			{
				sOut = sDef;
			}

			return sOut;

		}

		/// <summary>
		/// "[name] [type](length) NULL" of a catalog column row, as CREATE TABLE, ALTER COLUMN and ADD
		/// write it. A length of -1 is written as (max): varchar with length -1 gives [varchar](max).
		/// </summary>
		private static string GetColumnDef(DataRow dr, bool bIsString, string sFieldNull)
		{
			return "[" + dr["name"].ToString() + "] [" + dr["tipo"].ToString() + "]" + (bIsString ? ("(" + (dr["length"].ToString() == "-1" ? "max" : dr["length"].ToString()) + ") ") : " ") + sFieldNull;
		}

		/// <summary>
		/// Maps an OLE DB type code, cast to COSTANTI.OleDbType, to the type keyword written into
		/// the Access DDL. Codes with no case, and the four cases whose body is empty, keep the
		/// "ERRO_DATATYPE" text, which is then written into the column definition as it is.
		/// </summary>
		private static string GetCorrectlyType(int iType)
		{
			string sRes = "ERRO_DATATYPE";
			switch ((COSTANTI.OleDbType)iType)
			{
				case COSTANTI.OleDbType.BigInt:
					sRes = "LONG";
					break;
				case COSTANTI.OleDbType.Integer:
					sRes = "INTEGER";
					break;
				case COSTANTI.OleDbType.WChar:
					sRes = "TEXT";
					break;
				case COSTANTI.OleDbType.Boolean:
					sRes = "BIT";
					break;
				case COSTANTI.OleDbType.Date:
					sRes = "DATETIME";
					break;
				case COSTANTI.OleDbType.Double:
					sRes = "FLOAT";
					break;
				case COSTANTI.OleDbType.Single:
					sRes = "SINGLE";
					break;
				case COSTANTI.OleDbType.Currency:
					break;
				case COSTANTI.OleDbType.BSTR:
					break;
				case COSTANTI.OleDbType.IDispatch:
					break;
				case COSTANTI.OleDbType.Error:
					break;
			}
			return sRes;
		}
		/// <summary>
		/// Chooses the branch in SincroStruttura and SincroContenuto. A value that matches neither
		/// branch runs nothing, and SincroStruttura then returns true after writing only the log.
		/// </summary>
		public enum DBTipo
		{
			Access,
			MSSQL
		}

		/// <summary>
		/// How SincroContenuto merges rows. add inserts reference rows whose key is missing from
		/// the target. add_update also copies the listed columns into target rows that match.
		/// substitute marks every target row deleted before the merge.
		/// </summary>
		public enum DBUpdate
		{
			add = 0,
			add_update = 1,
			substitute = 2
		}

		/// <summary>
		///  Se true viene eseguita la sincronizzazione delle strutture
		/// </summary>
		public static bool SincroStruttura(string sConnMaster, string sConnSlave, string sTABLENAME_DBRel, clsSincro.DBTipo tipo, out string sMsgCode, out bool bAlreadyUpdated)
		{
			// Returns true when the target needed nothing or every queued statement ran. It
			// returns false, with sMsgCode set, on an undefined or downgraded version, a failed
			// statement or any exception. bAlreadyUpdated is true only when the two version values
			// match. sMessage collects the progress text that goes to the log file at the end; the
			// early returns skip the log, because they leave before the logging code runs.
			string sMessage = string.Empty;
			bool bOK = true;
			sMsgCode = string.Empty;
			bAlreadyUpdated = false;

			// Both connections are closed and disposed in the finally block, and that block also
			// runs on the early returns.
			WTConnection connMaster = new WTConnection(sConnMaster);
			WTConnection connSlave = new WTConnection(sConnSlave);

			// Filled only from the reference catalog, so a table that exists only in the target is
			// never visited and never dropped.
			Dictionary<string, AnalyseTable> dict = new Dictionary<string, AnalyseTable>();

			try
			{
				if (tipo == DBTipo.MSSQL)
				{
					// versioneSQL starts at 9 and drops to 8 only when the target reports a major
					// version below 9. It chooses between the sys.* catalog queries and the older
					// ones. Only the target is asked, and the same chosen queries are also sent to
					// the reference.
					int versioneSQL = 9;
					string sq = "SELECT @@version AS Version;";
					WTDataAdapter da = new WTDataAdapter(sq, connSlave);
					DataTable tbU = new DataTable();
					da.Fill(tbU);
					if (tbU.Rows.Count > 0)
					{
						string ris = tbU.Rows[0][0].ToString();
						// The major version is the number between " - " and the next dot in the
						// @@version text. For a text such as "... - 10.50.1600.1 ..." the
						// substring is "10", sc is 10 and versioneSQL stays 9.
						int iIni = ris.IndexOf(" - ");
						int iFin = ris.IndexOf(".", iIni + 3);
						int sc = Int32.Parse(ris.Substring(iIni + 3, iFin - (iIni + 3)).Trim());
						if (sc < 9)
						{
							versioneSQL = 8;
						}

						sMessage += String.Format("******** VERSIONE: {0} \n\r", (sc == 8 ? "SQL 2000" : "SQL 2005 o superiore"));

					}

					// An empty sTABLENAME_DBRel skips the version gate and goes straight to the
					// catalog comparison.
					if (sTABLENAME_DBRel != string.Empty)
					{
						string sql = "SELECT * FROM " + sTABLENAME_DBRel;
						WTDataAdapter daSlave = new WTDataAdapter(sql, connSlave);
						WTDataAdapter daMaster = new WTDataAdapter(sql, connMaster);

						DataTable dtSlave = new DataTable();
						DataTable dtMaster = new DataTable();
						// A target database newer than the reference is a downgrade and stops the
						// run.
						daSlave.Fill(dtSlave);
						daMaster.Fill(dtMaster);
						daMaster.Dispose();
						daSlave.Dispose();

						// Each version table must hold exactly one row, and the first column of
						// that row is the version text compared below. Zero rows or several rows
						// on either side end the run with false.
						if (dtSlave.Rows.Count == 1 && dtMaster.Rows.Count == 1)
						{
							string sSlaveVer = dtSlave.Rows[0][0].ToString();
							string sMasterVer = dtMaster.Rows[0][0].ToString();

							// Identical text means nothing to do: the method returns true with
							// bAlreadyUpdated set, and it neither runs DDL nor writes the log
							// file.
							if (sMasterVer == sSlaveVer)
							{
								bAlreadyUpdated = true;
								return true;
							}
							else
							{
								//confrontare le versioni da numero a numero e controllare se c'è un downgrade
								int PuntoMsIniSl = sSlaveVer.IndexOf(".");
								// The version is read as major.minor.revision, with each part
								// converted by Convert.ToInt16. Example: target 2.3.10 against
								// reference 2.4.1 has equal majors and a target minor of 3, below
								// 4, so there is no downgrade and the sync goes on. Target 2.5.0
								// against 2.4.1 sets bDowngrade. A missing or non-numeric part, or
								// a value above 32767, throws once that part is read, and the
								// outer catch returns false with the exception text.
								int valMsSlave = Convert.ToInt16(sSlaveVer.Substring(0, PuntoMsIniSl));
								int PuntoMsIni = sMasterVer.IndexOf(".");
								int valMsMaster = Convert.ToInt16(sMasterVer.Substring(0, PuntoMsIni));

								bool bDowngrade = false;
								if (valMsSlave == valMsMaster)
								{
									int PuntoMiIniSl = sSlaveVer.IndexOf(".", PuntoMsIniSl + 1);
									int valMiSlave = Convert.ToInt16(sSlaveVer.Substring(PuntoMsIniSl + 1, PuntoMiIniSl - 1 - PuntoMsIniSl));
									int PuntoMiIni = sMasterVer.IndexOf(".", PuntoMsIni + 1);
									int valMiMaster = Convert.ToInt16(sMasterVer.Substring(PuntoMsIni + 1, PuntoMiIni - 1 - PuntoMsIni));
									if (valMiSlave == valMiMaster)
									{
										int valReSlave = Convert.ToInt16(sSlaveVer.Substring(PuntoMiIniSl + 1));
										int valReMaster = Convert.ToInt16(sMasterVer.Substring(PuntoMiIni + 1));
										// Numbers that are equal while the text differs, such as
										// 2.4.01 against 2.4.1, also count as already updated.
										if (valReMaster == valReSlave)
										{
											bAlreadyUpdated = true;
											return true;
										}
										else if (valReSlave > valReMaster)
											bDowngrade = true;
									}
									else if (valMiSlave > valMiMaster)
										bDowngrade = true;
								}
								else if (valMsSlave > valMsMaster)
									bDowngrade = true;

								if (bDowngrade)
								{
									sMsgCode = "ERROR: try to DB downgrade!";
									return false;
								}

							}



						}
						else
						{
							sMsgCode = "ERROR: dbrel indefined";
							return false;
						}

					}


					string sQry = string.Empty;

					switch (tipo)
					{
						case DBTipo.MSSQL:
							// Lists user tables only, and their object ids drive every later
							// catalog query for that table.
							sQry = "select id, Name from sysobjects where xType='U'";
							break;
						case DBTipo.Access:
							break;
					}

					// Only tbSlave gets a key, because lookups go from reference names into the
					// target.
					WTDataAdapter adMaster = new WTDataAdapter(sQry, connMaster);
					WTDataAdapter adSlave = new WTDataAdapter(sQry, connSlave);
					DataTable tbMaster = new DataTable();
					DataTable tbSlave = new DataTable();

					adMaster.Fill(tbMaster);
					adSlave.Fill(tbSlave);

					DataColumn[] keys = new DataColumn[1];
					keys[0] = tbSlave.Columns["Name"];
					tbSlave.PrimaryKey = keys;
					adMaster.Dispose();
					adSlave.Dispose();

					foreach (DataRow drTable in tbMaster.Rows)
					{
						//Confronto tabelle
						string sTableName = drTable["Name"].ToString();
						// drTableSlave is null when the target has no table of that name. The
						// record then keeps target id 0 and a false existence flag. A name that
						// the reference catalog listed twice would make dict.Add throw into the
						// outer catch.
						DataRow drTableSlave = tbSlave.Rows.Find(sTableName);

						dict.Add(sTableName, new AnalyseTable(Convert.ToInt32(drTable["id"].ToString()), drTableSlave != null ? Convert.ToInt32(drTableSlave["id"].ToString()) : 0, drTableSlave != null));

					}

					int iQryIndx = 0;
					// The DDL for every table is queued here before anything runs. Tables follow
					// the dictionary order. Within an existing table the order is index drops,
					// column changes and additions, column drops, then new primary keys. The array
					// holds 1000 statements, and a run that queues more throws at the assignment,
					// so the outer catch returns false before any statement is executed.
					string[] cmdSql = new string[1000];


					// These four tables are reused for every table and are cleared at the start of
					// each pass.
					DataTable dtColumns = new DataTable();
					DataTable dtColumnsCompare = new DataTable();

					DataTable dtIndexes = new DataTable();
					DataTable dtIndexesSlave = new DataTable();

					foreach (string sTabKey in dict.Keys)
					{
						// A name that changes under ToUpper is skipped: CLIENTI is synchronized,
						// while Clienti or Log_x are not.
						if (sTabKey.ToUpper() == sTabKey)//Solo tabelle maiuscole
						{
							dtColumns.Clear();
							dtColumnsCompare.Clear();
							dtIndexes.Clear();
							dtIndexesSlave.Clear();

							if (versioneSQL >= 9)
							{
								// Column catalog of the reference table in colid order: name, type
								// name, xtype code, length, nullability, default object id and
								// default text. The condition user_type_id = system_type_id keeps
								// one type row per system type, so each column gives one row.
								adMaster = new WTDataAdapter("SELECT  a.name, b.name AS tipo, a.xtype, a.length, a.isnullable, a.cdefault, a.collation, c.text AS def  FROM sys.syscolumns AS a INNER JOIN sys.types AS b ON a.xtype = b.system_type_id AND b.user_type_id = b.system_type_id LEFT OUTER JOIN sys.syscomments AS c ON a.cdefault = c.id WHERE     (a.id = " + dict[sTabKey]._DBMasterTableID + ") ORDER BY a.colid", connMaster);
							}
							else
							{
								adMaster = new WTDataAdapter("SELECT  a.name, b.name AS tipo, a.xtype, a.length, a.isnullable, a.cdefault, a.collation, c.text AS def FROM syscolumns a INNER JOIN systypes b ON a.xtype = b.xtype AND b.xusertype = b.xtype LEFT OUTER JOIN syscomments c ON a.cdefault = c.id WHERE     (a.id = " + dict[sTabKey]._DBMasterTableID + ") ORDER BY a.colid", connMaster);
							}

							adMaster.Fill(dtColumns);
							// Keying dtColumns by name lets the target pass look up reference
							// columns with Rows.Find, and lets the drop pass find target columns
							// that are missing from the reference.
							DataColumn[] keyColumns = new DataColumn[1];
							keyColumns[0] = dtColumns.Columns["name"];
							dtColumns.PrimaryKey = keyColumns;

							string sIndexes;
							if (versioneSQL >= 9)
							{
								// One row per index key column. The primary key's rows come first,
								// and the rows of each index sit together in key order. The drop
								// and create loops below depend on that grouping.
								sIndexes = "SELECT sys.indexes.name, sys.indexes.type_desc, sys.indexes.is_unique, sys.indexes.ignore_dup_key, sys.indexes.is_primary_key, ";
								sIndexes += "sys.indexes.is_unique_constraint, sys.indexes.is_disabled, sys.sysindexkeys.colid, sys.sysindexkeys.keyno, ";
								sIndexes += "sys.index_columns.is_descending_key, ";
								sIndexes += "sys.syscolumns.name AS colName ";
								sIndexes += "FROM         sys.indexes INNER JOIN ";
								sIndexes += " sys.sysindexkeys ON sys.indexes.object_id = sys.sysindexkeys.id AND sys.indexes.index_id = sys.sysindexkeys.indid INNER JOIN ";
								sIndexes += " sys.index_columns ON sys.sysindexkeys.id = sys.index_columns.object_id AND sys.sysindexkeys.indid = sys.index_columns.index_id AND ";
								sIndexes += "  sys.sysindexkeys.colid = sys.index_columns.column_id INNER JOIN ";
								sIndexes += " sys.syscolumns ON sys.sysindexkeys.id = sys.syscolumns.id AND sys.sysindexkeys.colid = sys.syscolumns.colid ";
								sIndexes += " WHERE     (sys.indexes.object_id = " + dict[sTabKey]._DBMasterTableID + ") ";
								sIndexes += " ORDER BY sys.indexes.is_primary_key DESC, sys.indexes.name, sys.sysindexkeys.keyno ";
							}
							else
							{
								// On the older catalog, clustered is taken from indid 1, and
								// uniqueness and primary key are taken from status bits. Only
								// primary keys and indexes whose name starts with IX_ are
								// returned. is_descending_key is always 0, so every column is
								// written ASC.
								sIndexes = "SELECT i.name, CASE i.indid WHEN 1 THEN 'CLUSTERED' ELSE 'NONCLUSTERED' END AS type_desc, ";
								sIndexes += " CASE i.status & 2 WHEN 2 THEN -1 ELSE 0 END AS is_unique, c.name AS colName, c.colid, ";
								sIndexes += " CASE i.status & 2048 WHEN 2048 THEN -1 ELSE 0 END AS is_primary_key, CASE i.status & 2 WHEN 2 THEN -1 ELSE 0 END AS is_unique, ";
								sIndexes += " 0 AS is_descending_key ";
								sIndexes += " FROM         dbo.sysindexes i INNER JOIN ";
								sIndexes += " sysobjects t ON i.id = t .id AND i.id = t .id AND i.id = t .id INNER JOIN ";
								sIndexes += " sysindexkeys k ON i.indid = k.indid AND i.id = k.id INNER JOIN ";
								sIndexes += " syscolumns c ON c.id = t .id AND c.colid = k.colid ";
								sIndexes += " WHERE ((t.id = " + dict[sTabKey]._DBMasterTableID + ") AND (i.indid BETWEEN 1 AND 254) AND (i.status & 2048 = 2048)) OR ";
								sIndexes += "   ((t.id = " + dict[sTabKey]._DBMasterTableID + ") AND (i.indid BETWEEN 1 AND 254) AND (i.name LIKE N'IX_%')) ";
								sIndexes += " ORDER BY i.name, k.keyno";
							}

							WTDataAdapter adIndex = new WTDataAdapter(sIndexes, connMaster);
							adIndex.Fill(dtIndexes);

							if (dict[sTabKey]._ExistsInSlave)
							{

								if (versioneSQL >= 9)
								{
									adSlave = new WTDataAdapter("SELECT  a.name, b.name AS tipo, a.xtype, a.length, a.isnullable, a.cdefault, a.collation, c.text AS def  FROM sys.syscolumns AS a INNER JOIN sys.types AS b ON a.xtype = b.system_type_id AND b.user_type_id = b.system_type_id LEFT OUTER JOIN sys.syscomments AS c ON a.cdefault = c.id WHERE     (a.id = " + dict[sTabKey]._DBSlaveTableID + ") ORDER BY a.colid", connSlave);
								}
								else
								{
									adSlave = new WTDataAdapter("SELECT  a.name, b.name AS tipo, a.xtype, a.length, a.isnullable, a.cdefault, a.collation, c.text AS def FROM syscolumns a INNER JOIN systypes b ON a.xtype = b.xtype AND b.xusertype = b.xtype LEFT OUTER JOIN syscomments c ON a.cdefault = c.id WHERE     (a.id = " + dict[sTabKey]._DBSlaveTableID + ") ORDER BY a.colid", connSlave);
								}
								adSlave.Fill(dtColumnsCompare);
								keyColumns[0] = dtColumnsCompare.Columns["name"];
								dtColumnsCompare.PrimaryKey = keyColumns;
								object[] key = new object[1];

								if (versioneSQL >= 9)
								{
									sIndexes = "SELECT sys.indexes.name, sys.indexes.type_desc, sys.indexes.is_unique, sys.indexes.ignore_dup_key, sys.indexes.is_primary_key, ";
									sIndexes += "sys.indexes.is_unique_constraint, sys.indexes.is_disabled, sys.sysindexkeys.colid, sys.sysindexkeys.keyno, ";
									sIndexes += "sys.index_columns.is_descending_key, ";
									sIndexes += "sys.syscolumns.name AS colName ";
									sIndexes += "FROM         sys.indexes INNER JOIN ";
									sIndexes += " sys.sysindexkeys ON sys.indexes.object_id = sys.sysindexkeys.id AND sys.indexes.index_id = sys.sysindexkeys.indid INNER JOIN ";
									sIndexes += " sys.index_columns ON sys.sysindexkeys.id = sys.index_columns.object_id AND sys.sysindexkeys.indid = sys.index_columns.index_id AND ";
									sIndexes += "  sys.sysindexkeys.colid = sys.index_columns.column_id INNER JOIN ";
									sIndexes += " sys.syscolumns ON sys.sysindexkeys.id = sys.syscolumns.id AND sys.sysindexkeys.colid = sys.syscolumns.colid ";
									sIndexes += " WHERE     (sys.indexes.object_id = " + dict[sTabKey]._DBSlaveTableID + ") ";
									sIndexes += " ORDER BY sys.indexes.is_primary_key DESC, sys.indexes.name, sys.sysindexkeys.keyno ";
								}
								else
								{


									sIndexes = "SELECT i.name, CASE i.indid WHEN 1 THEN 'CLUSTERED' ELSE 'NONCLUSTERED' END AS type_desc, ";
									sIndexes += " CASE i.status & 2 WHEN 2 THEN -1 ELSE 0 END AS is_unique, c.name AS colName, c.colid, ";
									sIndexes += " CASE i.status & 2048 WHEN 2048 THEN -1 ELSE 0 END AS is_primary_key, CASE i.status & 2 WHEN 2 THEN -1 ELSE 0 END AS is_unique, ";
									sIndexes += " 0 AS is_descending_key ";
									sIndexes += " FROM         dbo.sysindexes i INNER JOIN ";
									sIndexes += " sysobjects t ON i.id = t .id AND i.id = t .id AND i.id = t .id INNER JOIN ";
									sIndexes += " sysindexkeys k ON i.indid = k.indid AND i.id = k.id INNER JOIN ";
									sIndexes += " syscolumns c ON c.id = t .id AND c.colid = k.colid ";
									sIndexes += " WHERE ((t.id = " + dict[sTabKey]._DBSlaveTableID + ") AND (i.indid BETWEEN 1 AND 254) AND (i.status & 2048 = 2048)) OR ";
									sIndexes += "   ((t.id = " + dict[sTabKey]._DBSlaveTableID + ") AND (i.indid BETWEEN 1 AND 254) AND (i.name LIKE N'IX_%')) ";
									sIndexes += " ORDER BY i.name, k.keyno";
								}

								WTDataAdapter adIndexSlave = new WTDataAdapter(sIndexes, connSlave);
								adIndexSlave.Fill(dtIndexesSlave);

								#region drop overwritten indexes
								string sIndexName = string.Empty;
								// sIndexName remembers the last index name handled, so an index
								// with several columns is checked only once, on its first row.
								foreach (DataRow drIndexSlave in dtIndexesSlave.Rows)
								{

									bool bExist = false;
									if (sIndexName != drIndexSlave["name"].ToString())
									{
										foreach (DataRow drIndex in dtIndexes.Rows)
										{
											if (drIndexSlave["name"].ToString() == drIndex["name"].ToString())
											{
												bExist = true;
											}
										}
										if (!bExist)
										{
											// Drops are queued before any column change, so that
											// columns covered by an index missing from the
											// reference can be altered or dropped afterwards. A
											// constraint name is used without brackets, and anything
											// that is not a constraint is dropped as an index.
											cmdSql[iQryIndx++] = "IF OBJECT_ID('" + drIndexSlave["name"].ToString() + "') IS NOT NULL ALTER TABLE [" + sTabKey + "] DROP CONSTRAINT  " + drIndexSlave["name"].ToString() + " ELSE DROP INDEX [" + sTabKey + "].[" + drIndexSlave["name"].ToString() + "]";
										}
										sIndexName = drIndexSlave["name"].ToString();

									}
								}
								#endregion

								// Columns are compared by name. A column whose type name, length,
								// nullability or normalized default differs is altered to the
								// reference definition, and a column missing from the target is
								// added.
								foreach (DataRow dr in dtColumns.Rows)
								{
									key[0] = dr["name"].ToString();
									DataRow drSlave = dtColumnsCompare.Rows.Find(key);
									if (drSlave != null)
									{
										// A missing default compares as empty text, so a column
										// with no default on either side matches.
										string sDef = drSlave["def"] == System.DBNull.Value ? string.Empty : GetCorrectlyDefault(drSlave["def"].ToString());
										string sMasterDef = dr["def"] == System.DBNull.Value ? string.Empty : GetCorrectlyDefault(dr["def"].ToString());


										//La colonna della tabella esiste già
										bool bExistIdentical = (dr["tipo"].ToString() == drSlave["tipo"].ToString()) && (dr["length"].ToString() == drSlave["length"].ToString()) && (dr["isnullable"].ToString() == drSlave["isnullable"].ToString()) && (sDef == sMasterDef);
										// Length is compared as text, so -1, which is written as
										// (max), against 8000 counts as a difference.
										if (!bExistIdentical)
										{
											// bIsString marks the xtype codes whose definition
											// carries a length. Other types are written without a
											// length.
											bool bIsString = dr["xtype"].ToString() == "35" || dr["xtype"].ToString() == "99" || dr["xtype"].ToString() == "167" || dr["xtype"].ToString() == "175" || dr["xtype"].ToString() == "231" || dr["xtype"].ToString() == "239";
											string sFieldNull = (dr["isnullable"].ToString() == "0" ? " NOT " : " ") + "NULL";
											// The ALTER COLUMN carries no default clause. A changed
											// default is dropped and added with separate statements.
											string sDefaultVal = dr["def"] != System.DBNull.Value ? " DEFAULT " + sMasterDef : "";
											string sSQLModColum = GetColumnDef(dr, bIsString, sFieldNull);
											// The target's current default is found through its
											// constraint id in cdefault and turned into a name
											// with OBJECT_NAME. It is then dropped through EXEC,
											// because ALTER TABLE DROP CONSTRAINT needs a literal
											// constraint name.
											if (sDef != sMasterDef && sDefaultVal != "" && drSlave["def"] != System.DBNull.Value)
												cmdSql[iQryIndx++] = "DECLARE @df sysname SELECT @df = OBJECT_NAME(" + drSlave["cdefault"].ToString() + ") EXEC('ALTER TABLE [" + sTabKey + "] DROP CONSTRAINT [' + @df + ']')";
											cmdSql[iQryIndx++] = "ALTER TABLE [" + sTabKey + "] ALTER COLUMN " + sSQLModColum;
											// The new default is added without a constraint name,
											// so the server gives it a generated name.
											if (sDef != sMasterDef && sDefaultVal != "")
												cmdSql[iQryIndx++] = "ALTER TABLE [" + sTabKey + "] ADD" + sDefaultVal + " FOR [" + dr["name"].ToString() + "]";
										}
									}
									else
									{
										//La colonna non esiste
										bool bIsString = dr["xtype"].ToString() == "35" || dr["xtype"].ToString() == "99" || dr["xtype"].ToString() == "167" || dr["xtype"].ToString() == "175" || dr["xtype"].ToString() == "231" || dr["xtype"].ToString() == "239";
										string sFieldNull = (dr["isnullable"].ToString() == "0" ? " NOT " : " ") + "NULL";

										string sDefaultVal = dr["def"] != System.DBNull.Value ? " DEFAULT " + dr["def"].ToString() : string.Empty;

										// A NOT NULL column added without a default gets one for
										// two types so that rows already in the table can be
										// filled: newid() for uniqueidentifier and 0 for int.
										if (sDefaultVal == string.Empty && dr["isnullable"].ToString() == "0")
										{
											switch (dr["tipo"].ToString())
											{
												case "uniqueidentifier":
													sDefaultVal = " DEFAULT (newid()) ";
													break;
												case "int":
													sDefaultVal = " DEFAULT 0 ";
													break;
											}
										}


										string sSQLAddColum = GetColumnDef(dr, bIsString, sFieldNull) + sDefaultVal;
										// Example: a reference column CODICE of type varchar,
										// length 20, NOT NULL, with default text ('') gives ALTER
										// TABLE [T] ADD [CODICE] [varchar](20)  NOT NULL DEFAULT
										// ('').
										cmdSql[iQryIndx++] = "ALTER TABLE [" + sTabKey + "] ADD " + sSQLAddColum;
									}

								}
								// Every target column that has no reference column of the same
								// name is dropped together with its data.
								foreach (DataRow dr in dtColumnsCompare.Rows)
								{
									key[0] = dr["name"].ToString();
									DataRow drMaster = dtColumns.Rows.Find(key);
									if (drMaster == null)
									{
										cmdSql[iQryIndx++] = "ALTER TABLE [" + sTabKey + "] DROP COLUMN " + dr["name"].ToString();
									}
								}

								//Crea nuovi indici
								string sPkQueued = string.Empty;
								// Indexes are matched by name only, so an index present on both
								// sides with different columns is left as it is.
								foreach (DataRow drIndex in dtIndexes.Rows)
								{

									bool bExist = false;
									foreach (DataRow drIndexSlave in dtIndexesSlave.Rows)
									{
										if (drIndexSlave["name"].ToString() == drIndex["name"].ToString())
										{
											bExist = true;
										}
									}
									if (!bExist)
									{
										// Only primary keys are created on existing tables. Other
										// new indexes are not recreated here. The constraint is
										// always CLUSTERED, is built from the colname of every row
										// of that index, and is queued once.
										if (Convert.ToBoolean(drIndex["is_primary_key"]) && sPkQueued != drIndex["name"].ToString())
										{
											string sPkCols = string.Empty;
											foreach (DataRow drPkCol in dtIndexes.Rows)
											{
												if (drPkCol["name"].ToString() == drIndex["name"].ToString())
													sPkCols += (sPkCols != string.Empty ? ", " : "") + drPkCol["colname"].ToString();
											}
											sPkQueued = drIndex["name"].ToString();
											cmdSql[iQryIndx++] = "ALTER TABLE [" + sTabKey + "] ADD CONSTRAINT " + drIndex["name"].ToString() + "  PRIMARY KEY CLUSTERED (" + sPkCols + ")";
										}
									}
								}

							}
							else
							{
								// A table missing from the target is created in one batch. The
								// batch holds CREATE TABLE with every reference column and the
								// primary key constraint written inline, followed by the CREATE
								// INDEX statements, all wrapped in BEGIN ... END.
								sMessage += String.Format("******** TABELLA {0} non c'è \n\r", sTabKey);

								string sql = string.Empty;
								string sIdx = string.Empty;
								if (dtIndexes.Rows.Count > 0)
								{
									string sColIdxMaster = string.Empty;
									bool bPrimaryKeyMaster = false;

									// Rows arrive grouped by index name. The first row of a group
									// closes the previous group's column list and opens a new one,
									// and later rows add a comma. Example: PK_T on (A, B) and then
									// IX_T on (C) give sql = CONSTRAINT [PK_T] PRIMARY KEY
									// CLUSTERED ( [A] ASC, [B] ASC ) and sIdx = CREATE
									// NONCLUSTERED INDEX [IX_T] ON [T] ( [C] ASC ), shown here
									// without the newlines.
									foreach (DataRow drIndex in dtIndexes.Rows)
									{
										if (sColIdxMaster != drIndex["name"].ToString())
										{
											if (sColIdxMaster != string.Empty)
											{
												if (bPrimaryKeyMaster)
												{
													sql += "\n ) \n";
												}
												else
												{
													sIdx += "\n ) \n";
												}
											}

											sColIdxMaster = drIndex["name"].ToString();
											if (Convert.ToBoolean(drIndex["is_primary_key"]))
											{
												bPrimaryKeyMaster = true;
												sql += " CONSTRAINT [" + drIndex["name"].ToString() + "] PRIMARY KEY " + drIndex["type_desc"].ToString() + " ( \n";
											}
											else
											{
												bPrimaryKeyMaster = false;
												sIdx += " CREATE " + drIndex["type_desc"].ToString() + " INDEX [" + drIndex["name"].ToString() + "] ON [" + sTabKey + "] ( \n";
											}

										}
										else
										{
											if (bPrimaryKeyMaster)
											{
												sql += ", \n";
											}
											else
											{
												sIdx += ", \n";
											}
										}
										if (bPrimaryKeyMaster)
										{
											sql += ("[" + drIndex["colName"].ToString() + "] " + (Convert.ToBoolean(drIndex["is_descending_key"]) ? "DESC" : "ASC"));
										}
										else
										{
											sIdx += ("[" + drIndex["colName"].ToString() + "] " + (Convert.ToBoolean(drIndex["is_descending_key"]) ? "DESC" : "ASC"));
										}


									}
									// No row follows the last group to close it, so its
									// parenthesis is added here, to sql or to sIdx depending on
									// that group's kind.
									if (bPrimaryKeyMaster)
									{
										sql += "\n ) \n";
									}
									else
									{
										sIdx += "\n ) \n";
									}
								}

								string sQrySQL = "BEGIN \n";
								sQrySQL += "CREATE TABLE [" + sTabKey + "] (\n";

								bool bIsString = false;

								sMessage += String.Format(" nr colonne: {0}  \n\r", dtColumns.Rows.Count.ToString() );

								foreach (DataRow dr in dtColumns.Rows)
								{
									bIsString = dr["xtype"].ToString() == "35" || dr["xtype"].ToString() == "99" || dr["xtype"].ToString() == "165" || dr["xtype"].ToString() == "167" || dr["xtype"].ToString() == "175" || dr["xtype"].ToString() == "231" || dr["xtype"].ToString() == "239";
									string sFieldNull = (dr["isnullable"].ToString() == "0" ? " NOT " : " ") + "NULL";
									// Defaults are written here as the raw catalog text, without
									// GetCorrectlyDefault.
									string sDefaultVal = dr["def"] != System.DBNull.Value ? " DEFAULT " + dr["def"].ToString() : "";

									string sCol = GetColumnDef(dr, bIsString, sFieldNull) + sDefaultVal;
									sQrySQL += sCol + ", \n";
									sMessage += String.Format(" script colonna: {0}  \n\r", sCol);
								}
								// Every column line ends with a comma. The primary key clause,
								// when there is one, follows the last column inside the
								// parentheses of CREATE TABLE.
								sQrySQL += sql + " \n";
								sQrySQL += ") \n";
								sQrySQL += sIdx + " \n";
								sQrySQL += "END \n";
								cmdSql[iQryIndx++] = sQrySQL;

							}

						}
					}

					if (iQryIndx > 0)
					{
						// Statements run one at a time on the target, each in its own command with
						// no enclosing transaction. The loop stops at the first failure:
						// statements already run stay applied and the rest are not tried. The
						// failing message goes to sMsgCode and to the log.
						for (int i = 0; bOK && i < iQryIndx; i++)
						{
							if (cmdSql[i] != null)
							{
								// The target connection is opened only when it is not already
								// open, before the first statement runs.
								if (connSlave.State != ConnectionState.Open)
									connSlave.Open();
								WTCommand sqlCmd = new WTCommand(cmdSql[i], connSlave);
								try
								{
									sMessage += String.Format("**** SCRIPT **** \n {0}", cmdSql[i]);
									sqlCmd.ExecuteNonQuery();
								}
								catch (Exception ex)
								{
									bOK = false;
									sMsgCode = ex.Message;
									sMessage += String.Format("**** ERROR **** \n {0}", ex.Message);
								}
							}
						}

					}

					//svuota lo spazio libero nel database
					if (connSlave.State != ConnectionState.Open)
						connSlave.Open();
					// The shrink runs even when a script failed. It names the database ALNOTIA
					// regardless of the connection string, and an error here reaches the outer
					// catch.
					WTCommand cmdShrink = new WTCommand("DBCC SHRINKDATABASE(ALNOTIA, TRUNCATEONLY)", connSlave);
					cmdShrink.ExecuteNonQuery();
				}
				else if (tipo == DBTipo.Access)
				{
					//Analizza struttura MASTER

					if (sTABLENAME_DBRel != string.Empty)
					{
						// The same one-row version gate as the SQL Server branch, with the same
						// ToInt16 parsing and the same early returns.
						string sql = "SELECT * FROM " + sTABLENAME_DBRel;
						WTDataAdapter daSlave = new WTDataAdapter(sql, connSlave);
						WTDataAdapter daMaster = new WTDataAdapter(sql, connMaster);

						DataTable dtSlave = new DataTable();
						DataTable dtMaster = new DataTable();
						// As in the SQL Server branch, the downgrade check flags a target database
						// that is newer than the reference.
						daSlave.Fill(dtSlave);
						daMaster.Fill(dtMaster);
						daMaster.Dispose();
						daSlave.Dispose();

						if (dtSlave.Rows.Count == 1 && dtMaster.Rows.Count == 1)
						{
							string sSlaveVer = dtSlave.Rows[0][0].ToString();
							string sMasterVer = dtMaster.Rows[0][0].ToString();

							if (sMasterVer == sSlaveVer)
							{
								bAlreadyUpdated = true;
								return true;
							}
							else
							{
								//confrontare le versioni da numero a numero e controllare se c'è un downgrade
								int PuntoMsIniSl = sSlaveVer.IndexOf(".");
								int valMsSlave = Convert.ToInt16(sSlaveVer.Substring(0, PuntoMsIniSl));
								int PuntoMsIni = sMasterVer.IndexOf(".");
								int valMsMaster = Convert.ToInt16(sMasterVer.Substring(0, PuntoMsIni));

								bool bDowngrade = false;
								if (valMsSlave == valMsMaster)
								{
									int PuntoMiIniSl = sSlaveVer.IndexOf(".", PuntoMsIniSl + 1);
									int valMiSlave = Convert.ToInt16(sSlaveVer.Substring(PuntoMsIniSl + 1, PuntoMiIniSl - 1 - PuntoMsIniSl));
									int PuntoMiIni = sMasterVer.IndexOf(".", PuntoMsIni + 1);
									int valMiMaster = Convert.ToInt16(sMasterVer.Substring(PuntoMsIni + 1, PuntoMiIni - 1 - PuntoMsIni));
									if (valMiSlave == valMiMaster)
									{
										int valReSlave = Convert.ToInt16(sSlaveVer.Substring(PuntoMiIniSl + 1));
										int valReMaster = Convert.ToInt16(sMasterVer.Substring(PuntoMiIni + 1));
										if (valReMaster == valReSlave)
										{
											bAlreadyUpdated = true;
											return true;
										}
										else if (valReSlave > valReMaster)
											bDowngrade = true;
									}
									else if (valMiSlave > valMiMaster)
										bDowngrade = true;
								}
								else if (valMsSlave > valMsMaster)
									bDowngrade = true;

								if (bDowngrade)
								{
									sMsgCode = "ERROR: try to DB downgrade!";
									return false;
								}


							}
						}
						else
						{
							sMsgCode = "ERROR: dbrel undefined";
							return false;
						}

					}

					//Inizializza l'accesso a tutti i database
					if (connMaster.oleDb.State != ConnectionState.Open)
						connMaster.oleDb.Open();
					// Table lists come from the schema collection of each connection. The target
					// list is keyed by TABLE_NAME so that Find can test whether each reference
					// table exists.
					DataTable objmasTbl = connMaster.oleDb.GetSchema("Tables");

					//Inizializza l'accesso a tutti i database
					if (connSlave.oleDb.State != ConnectionState.Open)
						connSlave.oleDb.Open();
					DataTable objslTbl = connSlave.oleDb.GetSchema("Tables");
					DataColumn[] keys = new DataColumn[1];
					keys[0] = objslTbl.Columns["TABLE_NAME"];
					objslTbl.PrimaryKey = keys;

					foreach (DataRow drTable in objmasTbl.Rows)
					{
						//Confronto tabelle
						string sTableName = drTable["TABLE_NAME"].ToString();
						DataRow drTableSlave = objslTbl.Rows.Find(sTableName);

						// Object ids mean nothing here and stay 0; only the existence flag is
						// used.
						dict.Add(sTableName, new AnalyseTable(0, 0, drTableSlave != null));

					}

					int iQryIndx = 0;
					string[] cmdSql = new string[1000];
					DataTable dtColumns = new DataTable();

					DataTable dtIndexes = new DataTable();
					// The index schema is loaded once for the whole database on each side and is
					// filtered per table with Select below.
					dtIndexes = connMaster.oleDb.GetSchema("Indexes");
					DataTable dtColumnsCompare = new DataTable();
					DataTable dtIndexesSlave = new DataTable();
					dtIndexesSlave = connSlave.oleDb.GetSchema("Indexes");

					foreach (string sTabKey in dict.Keys)
					{
						if (sTabKey.ToUpper() == sTabKey)//Solo tabelle maiuscole
						{
							dtColumns.Clear();
							dtColumnsCompare.Clear();
							// Restriction slot 2 of the OLE DB Columns collection is the table
							// name, so each GetSchema call returns only that table's columns.
							// Slots 0, 1 and 3 stay null and do not filter.
							string[] arColOraRest = new string[4];
							arColOraRest[2] = sTabKey;

							dtColumns = connMaster.oleDb.GetSchema("Columns", arColOraRest);
							DataColumn[] keyColumns = new DataColumn[1];
							keyColumns[0] = dtColumns.Columns["COLUMN_NAME"];
							dtColumns.PrimaryKey = keyColumns;

							// dtIndex holds the reference index rows for this table, one row for
							// each indexed column.
							DataRow[] dtIndex = dtIndexes.Select("[TABLE_NAME] = '" + sTabKey + "'");
							if (dict[sTabKey]._ExistsInSlave)
							{
								dtColumnsCompare = connSlave.oleDb.GetSchema("Columns", arColOraRest);
								keyColumns[0] = dtColumnsCompare.Columns["COLUMN_NAME"];
								dtColumnsCompare.PrimaryKey = keyColumns;

								DataRow[] dtIndexSlave = dtIndexesSlave.Select("[TABLE_NAME] = '" + sTabKey + "'");

								object[] key = new object[1];

								#region drop overwritten indexes
								string sIndexName = string.Empty;
								// The same loop that skips repeated names as in the SQL Server
								// branch, except that every index missing from the reference is
								// dropped as a constraint.
								foreach (DataRow drIndexSlave in dtIndexSlave)
								{
									bool bExist = false;
									if (sIndexName != drIndexSlave["INDEX_NAME"].ToString())
									{
										foreach (DataRow drIndex in dtIndex)
										{
											if (drIndexSlave["INDEX_NAME"].ToString() == drIndex["INDEX_NAME"].ToString())
											{
												bExist = true;
											}
										}
										if (!bExist)
										{
											cmdSql[iQryIndx++] = "ALTER TABLE [" + sTabKey + "] DROP CONSTRAINT  " + drIndexSlave["INDEX_NAME"].ToString();
										}
										sIndexName = drIndexSlave["INDEX_NAME"].ToString();

									}

								}
								#endregion

								foreach (DataRow dr in dtColumns.Rows)
								{
									// bProfondita marks the character types whose definition
									// carries a length. For those types CHARACTER_MAXIMUM_LENGTH
									// is part of the comparison and of the written type.
									int iDataType = Convert.ToInt32(dr["DATA_TYPE"]);

									bool bProfondita = iDataType == (int)COSTANTI.OleDbType.Char ||
									   iDataType == (int)COSTANTI.OleDbType.WChar ||
									   iDataType == (int)COSTANTI.OleDbType.VarChar ||
									   iDataType == (int)COSTANTI.OleDbType.LongVarChar ||
									   iDataType == (int)COSTANTI.OleDbType.VarWChar ||
									   iDataType == (int)COSTANTI.OleDbType.LongVarWChar;
									// Default text counts only when COLUMN_HASDEFAULT is true;
									// otherwise it is compared as empty text.
									string sDefaultMaster = (!Convert.ToBoolean(dr["COLUMN_HASDEFAULT"])) ? string.Empty : dr["COLUMN_DEFAULT"].ToString();
									//RECUPERO I DATI PER LA COLONNA CORRENTE
									key[0] = dr["COLUMN_NAME"].ToString();
									DataRow drSlave = dtColumnsCompare.Rows.Find(key);
									if (drSlave != null)
									{
										//La colonna della tabella esiste già
										string sDefaultSlave = (!Convert.ToBoolean(drSlave["COLUMN_HASDEFAULT"])) ? string.Empty : drSlave["COLUMN_DEFAULT"].ToString();
										// b is true only for character columns whose maximum
										// lengths differ. For other types the length is not
										// compared.
										bool b = bProfondita && Convert.ToInt64(dr["CHARACTER_MAXIMUM_LENGTH"]) != Convert.ToInt64(drSlave["CHARACTER_MAXIMUM_LENGTH"]);

										bool bExistIdentical = ((Convert.ToInt32(dr["DATA_TYPE"]) == Convert.ToInt32(drSlave["DATA_TYPE"])) && b != true && (Convert.ToBoolean(dr["IS_NULLABLE"]) == Convert.ToBoolean(drSlave["IS_NULLABLE"])) && (sDefaultSlave == sDefaultMaster));
										if (!bExistIdentical)
										{
											string sFieldNull = (!Convert.ToBoolean(dr["IS_NULLABLE"])) ? " NOT NULL" : "";
											string sDefaultVal = Convert.ToBoolean(dr["COLUMN_HASDEFAULT"]) ? " DEFAULT " + sDefaultMaster : "";
											// Example: a WChar column NOME of length 50 that is
											// not nullable gives [NOME] TEXT (50)  NOT NULL.
											string sSQLModColum = "[" + dr["COLUMN_NAME"].ToString() + "] " + GetCorrectlyType(Convert.ToInt32(dr["DATA_TYPE"])) + " " + (bProfondita ? ("(" + dr["CHARACTER_MAXIMUM_LENGTH"].ToString() + ") ") : " ") + sFieldNull;
											cmdSql[iQryIndx++] = "ALTER TABLE [" + sTabKey + "] ALTER COLUMN " + sSQLModColum;
										}
									}
									else
									{
										//La colonna non esiste
										string sFieldNull = (!Convert.ToBoolean(dr["IS_NULLABLE"])) ? " NOT NULL" : "";
										string sDefaultVal = Convert.ToBoolean(dr["COLUMN_HASDEFAULT"]) ? " DEFAULT " + sDefaultMaster : "";
										if (sDefaultVal == string.Empty && !Convert.ToBoolean(dr["IS_NULLABLE"]))
										{
											switch ((COSTANTI.OleDbType)iDataType)
											{
												case COSTANTI.OleDbType.UnsignedTinyInt:
												case COSTANTI.OleDbType.UnsignedSmallInt:
												case COSTANTI.OleDbType.UnsignedInt:
													sDefaultVal = " DEFAULT 0 ";
													break;
												case COSTANTI.OleDbType.UnsignedBigInt:
												case COSTANTI.OleDbType.SmallInt:
												case COSTANTI.OleDbType.Integer:
												case COSTANTI.OleDbType.Single:
												case COSTANTI.OleDbType.Double:
												case COSTANTI.OleDbType.Decimal:
												case COSTANTI.OleDbType.Numeric:
												case COSTANTI.OleDbType.BigInt:
												case COSTANTI.OleDbType.TinyInt:
													sDefaultVal = " DEFAULT 0 ";
													break;
												case COSTANTI.OleDbType.Guid:
													sDefaultVal = " DEFAULT (newid()) ";
													break;
											}
										}
										string sSQLAddColum = "[" + dr["COLUMN_NAME"].ToString() + "] " + GetCorrectlyType(Convert.ToInt32(dr["DATA_TYPE"])) + " " + (bProfondita ? ("(" + dr["CHARACTER_MAXIMUM_LENGTH"].ToString() + ") ") : " ") + sFieldNull;
										cmdSql[iQryIndx++] = "ALTER TABLE [" + sTabKey + "] ADD " + sSQLAddColum;

									}

								}

								// As in the SQL Server branch, any target column with no reference
								// column of the same name is dropped.
								foreach (DataRow dr in dtColumnsCompare.Rows)
								{
									key[0] = dr["COLUMN_NAME"].ToString();
									DataRow drMaster = dtColumns.Rows.Find(key);
									if (drMaster == null)
									{
										cmdSql[iQryIndx++] = "ALTER TABLE [" + sTabKey + "] DROP COLUMN " + dr["COLUMN_NAME"].ToString();
									}
								}

								//CREATE INDICI
								foreach (DataRow dr in dtIndex)
								{
									bool bExist = false;
									foreach (DataRow drSlave in dtIndexSlave)
									{
										if (drSlave["INDEX_NAME"].ToString() == dr["INDEX_NAME"].ToString())
										{
											bExist = true;
										}
									}
									if (!bExist)
									{
										if (Convert.ToBoolean(dr["PRIMARY_KEY"]))
										{
											cmdSql[iQryIndx++] = "ALTER TABLE [" + sTabKey + "] ADD CONSTRAINT " + dr["INDEX_NAME"].ToString() + "  PRIMARY KEY CLUSTERED (" + dr["COLUMN_NAME"].ToString() + ")";
										}
									}
								}

							}
							else
							{
								//La tabella non esiste
								sMessage += String.Format("******** TABELLA {0} non c'è \n\r", sTabKey);

								string sql = string.Empty;
								string sIdx = string.Empty;
								// lstIdx collects one CREATE INDEX statement for each index that
								// is not a key. These are queued after the CREATE TABLE so that
								// the table exists before its indexes.
								ArrayList lstIdx = new ArrayList();
								if (dtIndex.Length > 0)
								{
									string sColIdxMaster = string.Empty;
									bool bPrimaryKeyMaster = false;
									// The grouping works as in the SQL Server branch, but Select
									// keeps the schema row order. The rows of one index must
									// already be next to each other for that index to be built
									// once.
									foreach (DataRow drIndex in dtIndex)
									{
										if (sColIdxMaster != drIndex["INDEX_NAME"].ToString())
										{
											if (sColIdxMaster != string.Empty)
											{
												if (bPrimaryKeyMaster)
												{
													sql += "\n ) \n";
												}
												else if (sIdx != string.Empty)
												{
													sIdx += "\n ) \n";
													lstIdx.Add(sIdx);
													sIdx = string.Empty;
												}
											}

											sColIdxMaster = drIndex["INDEX_NAME"].ToString();
											if (Convert.ToBoolean(drIndex["PRIMARY_KEY"]))
											{
												bPrimaryKeyMaster = true;
												// The Access key clause carries no CLUSTERED keyword
												// and no ASC or DESC on its columns.
												sql += " CONSTRAINT [" + drIndex["INDEX_NAME"].ToString() + "] PRIMARY KEY ( \n";
											}
											else
											{
												bPrimaryKeyMaster = false;
												sIdx += " CREATE " + (Convert.ToBoolean(drIndex["UNIQUE"]) ? "UNIQUE " : "") + "INDEX " + drIndex["INDEX_NAME"].ToString() + " ON [" + sTabKey + "] ( \n";

											}

										}
										else
										{
											if (bPrimaryKeyMaster)
											{
												sql += ", \n";
											}
											else
											{
												sIdx += ", \n";
											}
										}
										if (bPrimaryKeyMaster)
										{
											sql += ("[" + drIndex["COLUMN_NAME"].ToString() + "] ");
										}
										else
										{
											sIdx += ("[" + drIndex["COLUMN_NAME"].ToString() + "] ");
										}
									}
									if (bPrimaryKeyMaster)
									{
										sql += "\n ) \n";
									}
									else if (sIdx != string.Empty)
									{
										sIdx += "\n ) \n";
										lstIdx.Add(sIdx);
										sIdx = string.Empty;
									}
								}

								string sQrySQL = string.Empty;


								sQrySQL += "CREATE TABLE [" + sTabKey + "] (\n";

								bool bProfondita = false;

								sMessage += String.Format(" nr colonne: {0}  \n\r", dtColumns.Rows.Count.ToString());
								foreach (DataRow dr in dtColumns.Rows)
								{
									int iDataType = Convert.ToInt32(dr["DATA_TYPE"]);
									string sFieldNull = (!Convert.ToBoolean(dr["IS_NULLABLE"])) ? " NOT NULL" : "";
									string sDefaultVal = Convert.ToBoolean(dr["COLUMN_HASDEFAULT"]) ? (" DEFAULT " + (dr["COLUMN_DEFAULT"].ToString())) : string.Empty;

									bProfondita = iDataType == (int)COSTANTI.OleDbType.Char ||
											iDataType == (int)COSTANTI.OleDbType.WChar ||
											iDataType == (int)COSTANTI.OleDbType.VarChar ||
											iDataType == (int)COSTANTI.OleDbType.LongVarChar ||
											iDataType == (int)COSTANTI.OleDbType.VarWChar ||
											iDataType == (int)COSTANTI.OleDbType.LongVarWChar;
									string sCol = "[" + dr["COLUMN_NAME"].ToString() + "] " + GetCorrectlyType(Convert.ToInt32(dr["DATA_TYPE"])) + " " + (bProfondita ? ("(" + dr["CHARACTER_MAXIMUM_LENGTH"].ToString() + ") ") : " ") + sFieldNull;
									sQrySQL += sCol + ", \n";

									sMessage += String.Format(" script colonna: {0}  \n\r", sCol);
								}

								sQrySQL += sql + " \n";
								sQrySQL += ") \n";

								sQrySQL += sIdx + " \n";

								// The CREATE TABLE is queued first and then each statement from
								// lstIdx. A failing CREATE therefore stops the run before any
								// index for that table is tried.
								cmdSql[iQryIndx++] = sQrySQL;
								foreach (string sIdxQry in lstIdx)
								{
									cmdSql[iQryIndx++] = sIdxQry;
								}
							}
						}
					}

					// The same loop as the SQL Server branch, which stops at the first failure. No
					// shrink follows for Access.
					if (iQryIndx > 0)
					{
						for (int i = 0; bOK && i < iQryIndx; i++)
						{
							if (cmdSql[i] != null)
							{
								if (connSlave.State != ConnectionState.Open)
									connSlave.Open();
								WTCommand sqlCmd = new WTCommand(cmdSql[i], connSlave);
								try
								{

									sMessage += String.Format("**** SCRIPT **** \n {0}", cmdSql[i]);
									sqlCmd.ExecuteNonQuery();
								}
								catch (Exception ex)
								{
									bOK = false;
									sMsgCode = ex.Message;
									sMessage += String.Format("**** ERROR **** \n {0}", ex.Message);
								}
							}
						}

					}

				}


			}
			catch (Exception e)
			{
				// Any exception in either branch ends here, including parse errors and more than
				// 1000 queued statements. The method returns false with the exception text, and
				// the log is still written afterwards.
				sMsgCode = e.Message;
				bOK = false;
			}
			finally
			{
				connMaster.Close();
				connMaster.Dispose();
				connSlave.Close();
				connSlave.Dispose();
			}

			// The log goes to a fixed folder, which is created if missing, and replaces any
			// earlier log. It therefore holds only the last run that got this far.
			string sAppPath = "c:\\Updater";
			if (!System.IO.Directory.Exists(sAppPath))
			{
				System.IO.Directory.CreateDirectory(sAppPath);
			}
			if (File.Exists(sAppPath + "\\logSQL.txt")) File.Delete(sAppPath + "\\logSQL.txt");
			try
			{
				// The header is written and closed first, and the body is then appended with a
				// second writer. Any IO error is swallowed and does not change the result.
				using (StreamWriter sw = File.CreateText(sAppPath + "\\logSQL.txt"))
				{
					sw.WriteLine("Start log");
					sw.WriteLine("{0} {1}", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
				}
				StreamWriter w = File.AppendText(sAppPath + "\\logSQL.txt");
				w.WriteLine(sMessage);
				w.Flush();
				w.Close();
			}
			catch
			{
			}
			return bOK;
		}

		public static int GetVersioneSQL(string sConn)
		{
			int versioneSQL = 9;
			string sq = "SELECT @@version AS Version;";
			WTConnection conn = new WTConnection(sConn);
			if (conn.State != ConnectionState.Open)
				conn.Open();

			WTDataAdapter da = new WTDataAdapter(sq, conn);
			DataTable tbU = new DataTable();
			try
			{
				da.Fill(tbU);
			}
			finally
			{
				da.Dispose();
				conn.Close();
				conn.Dispose();
			}
			if (tbU.Rows.Count > 0)
			{
				string ris = tbU.Rows[0][0].ToString();
				int iIni = ris.IndexOf(" - ");
				int iFin = ris.IndexOf(".", iIni + 3);
				int sc = Int32.Parse(ris.Substring(iIni + 3, iFin - (iIni + 3)).Trim());
				if (sc < 9)
				{
					versioneSQL = 8;
				}
			}
			return versioneSQL;
		}

		/// <summary>
		/// Brings LOG_DISPOSITIVI to a layout with a NOT NULL NR column and a clustered primary key
		/// on IDDISPOSITIVO, DATA and NR. It reads the table's columns and key, then takes one of
		/// three paths: no NR column, NR present but no primary key, or both present, in which case
		/// nothing runs. Each step opens its own connection. Any failure is rethrown with only its
		/// message, shown in a message box and turned into false.
		/// </summary>
		public static bool UpdateStrutturaLOG_Dispositivi(string sConn)
		{
			bool bRis = true;

			try 
			{
				//CONTROLLO SE ESISTE IL PRIMO CAMPO NR DALLA QUERY QUALSIASI FINTANTO CHE NON LANCIA ECCEZIONE DOVUTO A NON COMPLETO AD AGGIORNAZIONE
				string sql = "SELECT * FROM LOG_DISPOSITIVI WHERE (IDDISPOSITIVO IS NULL)";
				int versioneSQL = GetVersioneSQL(sConn);

				System.Data.SqlClient.SqlCommand com = new System.Data.SqlClient.SqlCommand(sql, new System.Data.SqlClient.SqlConnection(sConn));
				com.Connection.Open();
				DataTable dtRec = new DataTable();
				// With CommandBehavior.KeyInfo, DataTable.Load sets dtRec.PrimaryKey from the
				// table's key, which the else branch reads. CloseConnection closes the connection
				// when the reader is disposed.
				using (IDataReader rdRec = com.ExecuteReader(CommandBehavior.KeyInfo | CommandBehavior.CloseConnection))
					dtRec.Load(rdRec);
				com.Dispose();

				if (!dtRec.Columns.Contains("NR"))
				{
					string sqlTry = string.Empty;
					try 
					{
						WTConnection conn = new WTConnection(sConn);
						if (conn.State != ConnectionState.Open)
							conn.Open();
						// The primary key and the DATA default are dropped first because the
						// rebuilt table reuses both names, and constraint names must be unique
						// within the schema.
						sqlTry = "BEGIN TRANSACTION \n\r ";
						sqlTry += "SET QUOTED_IDENTIFIER ON \n\r ";
						sqlTry += "SET ARITHABORT ON \n\r ";
						sqlTry += "SET NUMERIC_ROUNDABORT OFF \n\r ";
						sqlTry += "SET CONCAT_NULL_YIELDS_NULL ON \n\r ";
						sqlTry += "SET ANSI_NULLS ON \n\r ";
						sqlTry += "SET ANSI_PADDING ON \n\r ";
						sqlTry += "SET ANSI_WARNINGS ON \n\r ";
						sqlTry += "COMMIT \n\r ";
						sqlTry += "BEGIN TRANSACTION \n\r ";
						sqlTry += "ALTER TABLE LOG_DISPOSITIVI \n\r ";
						sqlTry += "    DROP CONSTRAINT PK_LOG_DISPOSITIVI_1 \n\r ";
						sqlTry += "ALTER TABLE LOG_DISPOSITIVI \n\r ";
						sqlTry += "    DROP CONSTRAINT DF_LOG_DISPOSITIVI_DATA \n\r ";
						sqlTry += "COMMIT \n\r ";

						WTCommand cmd = new WTCommand(sqlTry, conn);
                        // Sets the wrapped command's timeout to 0, which for ADO.NET commands
                        // means no time limit.
                        cmd.sqlCommand.CommandTimeout = 0;
						cmd.ExecuteNonQuery();
						conn.Close();
					}
					catch (Exception ext)
					{
						throw new Exception(ext.Message);
					}

					//3. MODIFICA STRUTTURA TABELLA LOG_DISPOSITIVI
					try
					{
						WTConnection conn = new WTConnection(sConn);
						if (conn.State != ConnectionState.Open)
							conn.Open();
						sqlTry = "BEGIN TRANSACTION \n\r ";
						sqlTry += "SET QUOTED_IDENTIFIER ON \n\r ";
						sqlTry += "SET ARITHABORT ON \n\r ";
						sqlTry += "SET NUMERIC_ROUNDABORT OFF \n\r ";
						sqlTry += "SET CONCAT_NULL_YIELDS_NULL ON \n\r ";
						sqlTry += "SET ANSI_NULLS ON \n\r ";
						sqlTry += "SET ANSI_PADDING ON \n\r ";
						sqlTry += "SET ANSI_WARNINGS ON \n\r ";
						sqlTry += "COMMIT \n\r ";
						sqlTry += "BEGIN TRANSACTION \n\r ";
						// NR is added as nullable first so that existing rows can take it. It is
						// set to 0 in the next step, before the rebuilt table requires NOT NULL.
						sqlTry += "ALTER TABLE LOG_DISPOSITIVI ADD \n\r ";
						sqlTry += "NR int NULL \n\r ";
						sqlTry += "COMMIT \n\r ";

						WTCommand cmd = new WTCommand(sqlTry, conn);
						cmd.ExecuteNonQuery();
						conn.Close();

					}
					catch (Exception ext)
					{
						throw new Exception(ext.Message);
					}

					//4. INIZIALIZZAZIONE NUOVO CAMPO NR
					try 
					{
						WTConnection conn = new WTConnection(sConn);
						if (conn.State != ConnectionState.Open)
							conn.Open();
						sqlTry = "UPDATE [LOG_DISPOSITIVI] SET [NR] = 0";

						WTCommand cmd = new WTCommand(sqlTry, conn);
                        cmd.sqlCommand.CommandTimeout = 0;
						cmd.ExecuteNonQuery();
						conn.Close();
					}
					catch (Exception ext)
					{
						throw new Exception(ext.Message);
					}

					//5. CONFIGURAZIONE NUOVA STRUTTURA
					try 
					{
						WTConnection conn = new WTConnection(sConn);
						if (conn.State != ConnectionState.Open)
							conn.Open();
						sqlTry = "BEGIN TRANSACTION \n\r ";
						sqlTry += "SET QUOTED_IDENTIFIER ON \n\r ";
						sqlTry += "SET ARITHABORT ON \n\r ";
						sqlTry += "SET NUMERIC_ROUNDABORT OFF \n\r ";
						sqlTry += "SET CONCAT_NULL_YIELDS_NULL ON \n\r ";
						sqlTry += "SET ANSI_NULLS ON \n\r ";
						sqlTry += "SET ANSI_PADDING ON \n\r ";
						sqlTry += "SET ANSI_WARNINGS ON \n\r ";
						sqlTry += "COMMIT \n\r ";
						sqlTry += "BEGIN TRANSACTION \n\r ";
						//CREAZIONSE SSTRUTTURA E CAMBIO NOMI
						sqlTry += "CREATE TABLE Tmp_LOG_DISPOSITIVI \n\r ";
						sqlTry += "    ( \n\r ";
						sqlTry += "    IDDISPOSITIVO uniqueidentifier NOT NULL, \n\r ";
						sqlTry += "    DATA datetime NOT NULL, \n\r ";
						sqlTry += "    IDMODULO uniqueidentifier NOT NULL, \n\r ";
						sqlTry += "    IDNODO uniqueidentifier NOT NULL, \n\r ";
						sqlTry += "    PORTA varchar(10) NOT NULL, \n\r ";
						sqlTry += "    INDIRIZZO_NR int NOT NULL, \n\r ";
						sqlTry += "    DESCRI varchar(500) NULL, \n\r ";
						sqlTry += "    STATO varchar(10) NULL, \n\r ";
						sqlTry += "    MAILSEND bit NULL, \n\r ";
						sqlTry += "    NR int NOT NULL \n\r ";
						sqlTry += "    )  ON [PRIMARY] \n\r ";

                        //CREAZIONE CONSTRAINS TRA CAMPI PER DEFAULT VALUES A DATABASE
						sqlTry += "ALTER TABLE Tmp_LOG_DISPOSITIVI ADD CONSTRAINT \n\r ";
						sqlTry += "    DF_LOG_DISPOSITIVI_DATA DEFAULT (getdate()) FOR DATA \n\r ";
						sqlTry += "ALTER TABLE Tmp_LOG_DISPOSITIVI ADD CONSTRAINT \n\r ";
						sqlTry += "    DF_LOG_DISPOSITIVI_NR DEFAULT ((0)) FOR NR \n\r ";

						//CONTROLLO SE CI SONO DATI IN TABELLA E SI SALVA DESTINAZIONE DEI DATI
						sqlTry += "IF EXISTS(SELECT * FROM LOG_DISPOSITIVI) \n\r ";
						// EXEC runs the copy as its own batch, which is compiled only when the IF
						// finds rows. The HOLDLOCK TABLOCKX hint keeps an exclusive lock on the
						// old table while it is read.
						sqlTry += "     EXEC('INSERT INTO Tmp_LOG_DISPOSITIVI (IDDISPOSITIVO, DATA, IDMODULO, IDNODO, PORTA, INDIRIZZO_NR, DESCRI, STATO, MAILSEND, NR) \n\r ";
						sqlTry += "        SELECT IDDISPOSITIVO, DATA, IDMODULO, IDNODO, PORTA, INDIRIZZO_NR, DESCRI, STATO, MAILSEND, NR FROM LOG_DISPOSITIVI WITH (HOLDLOCK TABLOCKX)') \n\r ";
						sqlTry += "DROP TABLE LOG_DISPOSITIVI \n\r ";
						sqlTry += "EXECUTE sp_rename N'Tmp_LOG_DISPOSITIVI', N'LOG_DISPOSITIVI', 'OBJECT'  \n\r ";
						sqlTry += "COMMIT \n\r ";

						WTCommand cmd = new WTCommand(sqlTry, conn);
                        cmd.sqlCommand.CommandTimeout = 0;
						cmd.ExecuteNonQuery();

                        //6. Creazione primary keyin base versione di sqlserver utilizzato
                        if (versioneSQL > 8)
                        {
                            // Servers above version 8 get the WITH index options. The older form
                            // leaves them out and sets SERIALIZABLE isolation instead.
                            sqlTry = "BEGIN TRANSACTION \n\r ";
                            sqlTry += "SET QUOTED_IDENTIFIER ON \n\r ";
                            sqlTry += "SET ARITHABORT ON \n\r ";
                            sqlTry += "SET NUMERIC_ROUNDABORT OFF \n\r ";
                            sqlTry += "SET CONCAT_NULL_YIELDS_NULL ON \n\r ";
                            sqlTry += "SET ANSI_NULLS ON \n\r ";
                            sqlTry += "SET ANSI_PADDING ON \n\r ";
                            sqlTry += "SET ANSI_WARNINGS ON \n\r ";
                            sqlTry += "COMMIT \n\r ";
                            sqlTry += "BEGIN TRANSACTION \n\r ";
                            sqlTry += "ALTER TABLE LOG_DISPOSITIVI ADD CONSTRAINT \n\r ";
                            sqlTry += "    PK_LOG_DISPOSITIVI_1 PRIMARY KEY CLUSTERED  \n\r ";
                            sqlTry += "    ( \n\r ";
                            sqlTry += "    IDDISPOSITIVO, \n\r ";
                            sqlTry += "    DATA, \n\r ";
                            sqlTry += "    NR \n\r ";
                            sqlTry += "    ) WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY] \n\r ";
                            sqlTry += "COMMIT \n\r ";
                        }
                        else
                        {
                            sqlTry = "BEGIN TRANSACTION  \n\r ";
                            sqlTry += "SET QUOTED_IDENTIFIER ON  \n\r ";
                            sqlTry += "SET TRANSACTION ISOLATION LEVEL SERIALIZABLE  \n\r ";
                            sqlTry += "SET ARITHABORT ON  \n\r ";
                            sqlTry += "SET NUMERIC_ROUNDABORT OFF  \n\r ";
                            sqlTry += "SET CONCAT_NULL_YIELDS_NULL ON  \n\r ";
                            sqlTry += "SET ANSI_NULLS ON  \n\r ";
                            sqlTry += "SET ANSI_PADDING ON  \n\r ";
                            sqlTry += "SET ANSI_WARNINGS ON  \n\r ";
                            sqlTry += "COMMIT  \n\r ";
                            sqlTry += "BEGIN TRANSACTION  \n\r ";
                            sqlTry += "ALTER TABLE dbo.LOG_DISPOSITIVI ADD CONSTRAINT  \n\r ";
                            sqlTry += "   PK_LOG_DISPOSITIVI_1 PRIMARY KEY CLUSTERED   \n\r ";
                            sqlTry += "\t(  \n\r ";
                            sqlTry += "\tIDDISPOSITIVO,  \n\r ";
                            sqlTry += "\tDATA,  \n\r ";
                            sqlTry += "\tNR  \n\r ";
                            sqlTry += "\t) ON [PRIMARY]  \n\r ";
                            sqlTry += "COMMIT  \n\r "; 
                        }

						// The primary key is added in a second batch on the same connection, after
						// the rename has been committed.
						cmd = new WTCommand(sqlTry, conn);
                        cmd.sqlCommand.CommandTimeout = 0;
						cmd.ExecuteNonQuery();
						conn.Close();

					}
					catch (Exception ext) 
					{
						throw new Exception(ext.Message);
					}

				}
				else
				{
					//1. CONTROLLO SE ESISTE CONSTRAINS PRIMARIA
					bool bPrimaryKeyOK = dtRec.PrimaryKey != null ? dtRec.PrimaryKey.GetLength(0) > 0 : false;
					// dtRec.PrimaryKey is empty when the table has no key, and this branch then
					// rebuilds the table. When NR and a key are both present, nothing is done.
					if (!bPrimaryKeyOK)
					{
						//1b. INIZIALIZZAZIONE NUOVO CAMPO NR
						string sqlTry = string.Empty;
						try 
						{
							WTConnection conn = new WTConnection(sConn);
							if (conn.State != ConnectionState.Open)
								conn.Open();
							// Every row gets NR = 0 here. The new key on IDDISPOSITIVO, DATA and
							// NR therefore needs each IDDISPOSITIVO and DATA pair to be unique
							// already, or the ADD CONSTRAINT fails.
							sqlTry = "UPDATE [LOG_DISPOSITIVI] SET [NR] = 0";
							WTCommand cmd = new WTCommand(sqlTry, conn);
                            cmd.sqlCommand.CommandTimeout = 0;
							cmd.ExecuteNonQuery();
							conn.Close();

						}  
						catch (Exception ext) 
						{
							throw new Exception(ext.Message);
						}
						//2. CREAZIONE NUOVA STRUTTURA
						try 
						{
							WTConnection conn = new WTConnection(sConn);
							if (conn.State != ConnectionState.Open)
								conn.Open();
							sqlTry = "BEGIN TRANSACTION \n\r ";
							sqlTry += "SET QUOTED_IDENTIFIER ON \n\r ";
							sqlTry += "SET ARITHABORT ON \n\r ";
							sqlTry += "SET NUMERIC_ROUNDABORT OFF \n\r ";
							sqlTry += "SET CONCAT_NULL_YIELDS_NULL ON \n\r ";
							sqlTry += "SET ANSI_NULLS ON \n\r ";
							sqlTry += "SET ANSI_PADDING ON \n\r ";
							sqlTry += "SET ANSI_WARNINGS ON \n\r ";
							sqlTry += "COMMIT \n\r ";
							//eliminazione constraints 
							sqlTry += "BEGIN TRANSACTION \n\r ";
							sqlTry += "IF OBJECT_ID('DF_LOG_DISPOSITIVI_DATA') IS NOT NULL \n\r ";
							sqlTry += "ALTER TABLE LOG_DISPOSITIVI \n\r ";
							// Each default constraint is dropped only when it exists, because an
							// interrupted earlier run may have dropped or never created it.
							sqlTry += "   DROP CONSTRAINT DF_LOG_DISPOSITIVI_DATA \n\r ";
							sqlTry += "IF OBJECT_ID('DF_LOG_DISPOSITIVI_NR') IS NOT NULL \n\r ";
							sqlTry += "ALTER TABLE LOG_DISPOSITIVI \n\r ";
							sqlTry += "\tDROP CONSTRAINT DF_LOG_DISPOSITIVI_NR \n\r ";
							//creazione nuova struttura
							sqlTry += "CREATE TABLE Tmp_LOG_DISPOSITIVI \n\r ";
							sqlTry += "    ( \n\r ";
							sqlTry += "    IDDISPOSITIVO uniqueidentifier NOT NULL, \n\r ";
							sqlTry += "    DATA datetime NOT NULL, \n\r ";
							sqlTry += "    IDMODULO uniqueidentifier NOT NULL, \n\r ";
							sqlTry += "    IDNODO uniqueidentifier NOT NULL, \n\r ";
							sqlTry += "    PORTA varchar(10) NOT NULL, \n\r ";
							sqlTry += "    INDIRIZZO_NR int NOT NULL, \n\r ";
							sqlTry += "    DESCRI varchar(500) NULL, \n\r ";
							sqlTry += "    STATO varchar(10) NULL, \n\r ";
							sqlTry += "    MAILSEND bit NULL, \n\r ";
							sqlTry += "    NR int NOT NULL \n\r ";
							sqlTry += "    )  ON [PRIMARY] \n\r ";
							sqlTry += "ALTER TABLE Tmp_LOG_DISPOSITIVI ADD CONSTRAINT \n\r ";
							sqlTry += "    DF_LOG_DISPOSITIVI_DATA DEFAULT (getdate()) FOR DATA \n\r ";
							sqlTry += "ALTER TABLE Tmp_LOG_DISPOSITIVI ADD CONSTRAINT \n\r ";
							sqlTry += "    DF_LOG_DISPOSITIVI_NR DEFAULT ((0)) FOR NR \n\r ";
							//CONTROLLO SE CI SONO DATI IN TABELLA E SI SALVA DESTINAZIONE DEI DATI
							sqlTry += "IF EXISTS(SELECT * FROM LOG_DISPOSITIVI) \n\r ";
							sqlTry += "     EXEC('INSERT INTO Tmp_LOG_DISPOSITIVI (IDDISPOSITIVO, DATA, IDMODULO, IDNODO, PORTA, INDIRIZZO_NR, DESCRI, STATO, MAILSEND, NR) \n\r ";
							sqlTry += "        SELECT IDDISPOSITIVO, DATA, IDMODULO, IDNODO, PORTA, INDIRIZZO_NR, DESCRI, STATO, MAILSEND, NR FROM LOG_DISPOSITIVI WITH (HOLDLOCK TABLOCKX)') \n\r ";
							sqlTry += "DROP TABLE LOG_DISPOSITIVI \n\r ";
							sqlTry += "EXECUTE sp_rename N'Tmp_LOG_DISPOSITIVI', N'LOG_DISPOSITIVI', 'OBJECT'  \n\r ";
							sqlTry += "COMMIT \n\r ";

							WTCommand cmd = new WTCommand(sqlTry, conn);
                            cmd.sqlCommand.CommandTimeout = 0;
							cmd.ExecuteNonQuery();

                            //6. Creazione primary keyin base versione di sqlserver utilizzato
                            if (versioneSQL > 8)
                            {
                                sqlTry = "BEGIN TRANSACTION \n\r ";
                                sqlTry += "SET QUOTED_IDENTIFIER ON \n\r ";
                                sqlTry += "SET ARITHABORT ON \n\r ";
                                sqlTry += "SET NUMERIC_ROUNDABORT OFF \n\r ";
                                sqlTry += "SET CONCAT_NULL_YIELDS_NULL ON \n\r ";
                                sqlTry += "SET ANSI_NULLS ON \n\r ";
                                sqlTry += "SET ANSI_PADDING ON \n\r ";
                                sqlTry += "SET ANSI_WARNINGS ON \n\r ";
                                sqlTry += "COMMIT \n\r ";
                                sqlTry += "BEGIN TRANSACTION \n\r ";
                                sqlTry += "ALTER TABLE LOG_DISPOSITIVI ADD CONSTRAINT \n\r ";
                                sqlTry += "    PK_LOG_DISPOSITIVI_1 PRIMARY KEY CLUSTERED  \n\r ";
                                sqlTry += "    ( \n\r ";
                                sqlTry += "    IDDISPOSITIVO, \n\r ";
                                sqlTry += "    DATA, \n\r ";
                                sqlTry += "    NR \n\r ";
                                sqlTry += "    ) WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY] \n\r ";
                                sqlTry += "COMMIT \n\r ";
                            }
                            else
                            {
                                sqlTry = "BEGIN TRANSACTION  \n\r ";
                                sqlTry += "SET QUOTED_IDENTIFIER ON  \n\r ";
                                sqlTry += "SET TRANSACTION ISOLATION LEVEL SERIALIZABLE  \n\r ";
                                sqlTry += "SET ARITHABORT ON  \n\r ";
                                sqlTry += "SET NUMERIC_ROUNDABORT OFF  \n\r ";
                                sqlTry += "SET CONCAT_NULL_YIELDS_NULL ON  \n\r ";
                                sqlTry += "SET ANSI_NULLS ON  \n\r ";
                                sqlTry += "SET ANSI_PADDING ON  \n\r ";
                                sqlTry += "SET ANSI_WARNINGS ON  \n\r ";
                                sqlTry += "COMMIT  \n\r ";
                                sqlTry += "BEGIN TRANSACTION  \n\r ";
                                sqlTry += "ALTER TABLE dbo.LOG_DISPOSITIVI ADD CONSTRAINT  \n\r ";
                                sqlTry += "   PK_LOG_DISPOSITIVI_1 PRIMARY KEY CLUSTERED   \n\r ";
                                sqlTry += "\t(  \n\r ";
                                sqlTry += "\tIDDISPOSITIVO,  \n\r ";
                                sqlTry += "\tDATA,  \n\r ";
                                sqlTry += "\tNR  \n\r ";
                                sqlTry += "\t) ON [PRIMARY]  \n\r ";
                                sqlTry += "COMMIT  \n\r ";
                            }

							cmd = new WTCommand(sqlTry, conn);
                            cmd.sqlCommand.CommandTimeout = 0;
							cmd.ExecuteNonQuery();
							conn.Close();

						}
						catch (Exception ext) 
						{
							throw new Exception(ext.Message);
						}
					}
				}

			}
			catch (Exception ex)
			{
				// A failure in any step shows its message prefixed with the method name and
				// returns false. Steps that already committed are not undone.
				MessageBox.Show("UpdateStrutturaLOG_Dispositivi - " + ex.Message);
				bRis = false;
			}

			return bRis;
		}

		/// <summary>
		/// Rebuilds every index of LOG_DISPOSITIVI_DETTAGLIO on the target, then shrinks the
		/// database and its data file. Errors are swallowed: the first failing step ends the method
		/// silently, and the connection is closed in finally.
		/// </summary>
		public static void RicostruisciIndici(string sConnSlave)
		{
			WTConnection connSlave = null;
			try 
			{
				connSlave = new WTConnection(sConnSlave);
				if (connSlave.State != ConnectionState.Open)
					connSlave.Open();
				WTCommand cmd = new WTCommand("ALTER INDEX ALL ON LOG_DISPOSITIVI_DETTAGLIO REBUILD", connSlave);
                cmd.sqlCommand.CommandTimeout = 0;
				cmd.ExecuteNonQuery();

				if (connSlave.State != ConnectionState.Open)
					connSlave.Open();

				//svuota lo spazio libero nel file del database
				cmd = new WTCommand("DBCC SHRINKDATABASE(ALNOTIA, TRUNCATEONLY)", connSlave);
				cmd.ExecuteNonQuery();

				if (connSlave.State != ConnectionState.Open)
					connSlave.Open();

				cmd = new WTCommand("DBCC SHRINKFILE (ALNOTIA_Data, TRUNCATEONLY)", connSlave);
				cmd.ExecuteNonQuery();
			}
			catch {
			}
			finally
			{
				if (connSlave != null)
				{
					connSlave.Close();
					connSlave.Dispose();
				}
			}
		}

		/// <summary>
		/// Copies rows of one table from the reference to the target, matched on the sColsID
		/// columns, and writes every change inside one transaction. It returns false with sMsgCode
		/// set when loading, merging or writing throws, and a failed write is rolled back.
		/// </summary>
		public static bool SincroContenuto(string sConnMaster, string sConnSlave, string sTABLENAME, clsSincro.DBTipo tipo, clsSincro.DBUpdate tipoUpdate, string[] sColsID, string[] sColsToUpdate, out string sMsgCode)
		{
			bool bOK = true;
			sMsgCode = string.Empty;
			try
			{
				if (tipo == DBTipo.MSSQL)
				{
					DataTable dtMaster = new DataTable();
					DataTable dtSlave = new DataTable();
					WTConnection connMaster = new WTConnection(sConnMaster);
					WTConnection connSlave = new WTConnection(sConnSlave);

					// The name is wrapped in brackets and every ] is doubled, so a name like A]B
					// becomes [A]]B].
					string sql = "SELECT * FROM [" + sTABLENAME.Replace("]", "]]") + "]";
					WTDataAdapter daMaster = new WTDataAdapter(sql, connMaster);
					WTDataAdapter daSlave = new WTDataAdapter(sql, connSlave);
					daMaster.Fill(dtMaster);
					daSlave.Fill(dtSlave);
					// The builder generates INSERT, UPDATE and DELETE commands for daSlave, which
					// reads and writes the target through connSlave.
					WTCommandBuilder builder = new WTCommandBuilder(daSlave);


					bool bPrimaryKeyOK = false;
					object[] key;
					// The key columns become dtSlave's primary key so that Rows.Find can match
					// reference rows. With no key columns nothing is merged or deleted, and the
					// update that follows writes no change.
					if (sColsID.Length > 0)
					{
						DataColumn[] keysCol = new DataColumn[sColsID.Length];
						key = new object[sColsID.Length];
						for (int i = 0; i < sColsID.Length; i++)
						{
							keysCol[i] = dtSlave.Columns[sColsID[i]];
						}
						dtSlave.PrimaryKey = keysCol;
						bPrimaryKeyOK = true;
					}
					else
					{
						key = null;
					}

					// For substitute every target row is marked deleted before the merge. Without
					// key columns this step does not run.
					if (tipoUpdate == DBUpdate.substitute && bPrimaryKeyOK)
						for (int i = dtSlave.Rows.Count - 1; i >= 0; i--)
							dtSlave.Rows[i].Delete();
					foreach (DataRow drMaster in dtMaster.Rows)
					{
						if (bPrimaryKeyOK)
						{
							for (int i = 0; i < sColsID.Length; i++)
							{
								// Key values are taken from the reference row in sColsID order,
								// the same order as the primary key set on dtSlave.
								key[i] = (drMaster[sColsID[i]]);
							}
							DataRow drSlave = dtSlave.Rows.Find(key);
							// add_update with an empty sColsToUpdate leaves matching rows
							// unchanged, just like add.
							if (drSlave != null && tipoUpdate == DBUpdate.add_update && sColsToUpdate.Length > 0)
							{
								drSlave.BeginEdit();
								for (int i = 0; i < sColsToUpdate.Length; i++)
								{
									drSlave[sColsToUpdate[i]] = drMaster[sColsToUpdate[i]];
								}
								drSlave.EndEdit();
							}
							else if (drSlave == null)
							{
								// A new row copies every reference column by name. A reference
								// column missing from the target throws, and the outer catch
								// returns false before anything is written.
								drSlave = dtSlave.NewRow();
								foreach (DataColumn dc in dtMaster.Columns)
								{
									drSlave[dc.ColumnName] = drMaster[dc.ColumnName];
								}
								dtSlave.Rows.Add(drSlave);
							}
						}
					}
					if (connSlave.State == ConnectionState.Closed)
						connSlave.Open();

					// All deletes, updates and inserts go through one transaction. Either the
					// whole set is committed, or on the first error everything is rolled back and
					// false is returned.
					WTTransaction Trans1 = connSlave.BeginTrans();
					try
					{
						daSlave.SetTransaction(Trans1);
						daSlave.update(dtSlave);
						Trans1.Commit();
					}
					catch (Exception e)
					{
						sMsgCode = e.Message;
						Trans1.Rollback();
						bOK = false;
					}
					Trans1.Dispose();
					daSlave.Dispose();
					daMaster.Dispose();
					connSlave.Close();
					connSlave.Dispose();
					connMaster.Close();
					connMaster.Dispose();
				}
				else if (tipo == DBTipo.Access)
				{
					// The Access branch runs the same merge code as the SQL Server branch, with
					// the same key, substitute and transaction rules.
					DataTable dtMaster = new DataTable();
					DataTable dtSlave = new DataTable();
					WTConnection connMaster = new WTConnection(sConnMaster);
					WTConnection connSlave = new WTConnection(sConnSlave);

					string sql = "SELECT * FROM [" + sTABLENAME.Replace("]", "]]") + "]";
					WTDataAdapter daMaster = new WTDataAdapter(sql, connMaster);
					WTDataAdapter daSlave = new WTDataAdapter(sql, connSlave);
					daMaster.Fill(dtMaster);
					daSlave.Fill(dtSlave);
					WTCommandBuilder builder = new WTCommandBuilder(daSlave);


					bool bPrimaryKeyOK = false;
					object[] key;
					if (sColsID.Length > 0)
					{
						DataColumn[] keysCol = new DataColumn[sColsID.Length];
						key = new object[sColsID.Length];
						for (int i = 0; i < sColsID.Length; i++)
						{
							keysCol[i] = dtSlave.Columns[sColsID[i]];
						}
						dtSlave.PrimaryKey = keysCol;
						bPrimaryKeyOK = true;
					}
					else
					{
						key = null;
					}

					if (tipoUpdate == DBUpdate.substitute && bPrimaryKeyOK)
						for (int i = dtSlave.Rows.Count - 1; i >= 0; i--)
							dtSlave.Rows[i].Delete();
					foreach (DataRow drMaster in dtMaster.Rows)
					{
						if (bPrimaryKeyOK)
						{
							for (int i = 0; i < sColsID.Length; i++)
							{
								key[i] = (drMaster[sColsID[i]]);
							}
							DataRow drSlave = dtSlave.Rows.Find(key);
							if (drSlave != null && tipoUpdate == DBUpdate.add_update && sColsToUpdate.Length > 0)
							{
								drSlave.BeginEdit();
								for (int i = 0; i < sColsToUpdate.Length; i++)
								{
									drSlave[sColsToUpdate[i]] = drMaster[sColsToUpdate[i]];
								}
								drSlave.EndEdit();
							}
							else if (drSlave == null)
							{
								drSlave = dtSlave.NewRow();
								foreach (DataColumn dc in dtMaster.Columns)
								{
									drSlave[dc.ColumnName] = drMaster[dc.ColumnName];
								}
								dtSlave.Rows.Add(drSlave);
							}
						}
					}
					if (connSlave.State == ConnectionState.Closed)
						connSlave.Open();

					WTTransaction Trans1 = connSlave.BeginTrans();
					try
					{
						daSlave.SetTransaction(Trans1);
						daSlave.update(dtSlave);
						Trans1.Commit();
					}
					catch (Exception e)
					{
						sMsgCode = e.Message;
						Trans1.Rollback();
						bOK = false;
					}
					Trans1.Dispose();
					daSlave.Dispose();
					daMaster.Dispose();
					connSlave.Close();
					connSlave.Dispose();
					connMaster.Close();
					connMaster.Dispose();
				}
			}
			catch (Exception e)
			{
				// Exceptions raised before the transaction, such as a failed load or a missing
				// column, end here with false and the exception text.
				sMsgCode = e.Message;
				bOK = false;
			}
			return bOK;
		}
	}
}
