/*
 * Loads, edits and saves one TPC configuration kept in TPC_HEAD, TPC_ROW and TPC_ROW_DETAILS. An
 * instance loads a head with its rows and row details into a shared DataSet and three adapters;
 * Save later writes them back and Undo reverts them. Static methods add or remove one device's row
 * and details straight in the database, either inside a caller's transaction or in their own retry
 * loop that reopens a connection after each failure. Strumenti splits the current devices into
 * those inside and outside the loaded head, each as a DataSet of nodes, ports, devices and
 * readings tied by relations. A successful Load(string, bool, string) must come before Save, Undo
 * and Strumenti can do any work.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using PeltaDex;
using DBLibrary.Connessione;
using System.Threading;

namespace DBLibrary.Dati
{
	/// <summary>
	/// One instance holds one loaded head at a time: _ds, the three adapters, _sID, _bReadOnly and
	/// _sLingua are shared by Load, Save, Undo and Strumenti, and each new Load replaces what the
	/// previous one left.
	/// </summary>
	public class dtTPC
	{
        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="conn">connessione</param>
        public dtTPC(DBConnection conn)
        {
            // Only the connection object is kept here and nothing is opened; Load(string, bool,
            // string), Save and AccediInfoStr open fresh connections from its connection string,
            // while Load(bool) and LoadIcone use it directly.
            _conn = conn;
        }

        /// <summary>
        /// ADD STRUMENTO
        /// </summary>
        public static bool Add(String idStrumento, DBConnection conn)
        {
            Boolean bRis = true;
            

            return bRis;
        }

		/// <summary>
        /// carica l'elenco delle testate TPC
		/// </summary>
        /// <param name="bOnlyActive">true: solo le testate attive</param>
        /// <returns>tabella delle testate, null in caso di errore</returns>
        public DataTable Load(bool bOnlyActive)
		{
            // Returns null, not an empty table, when _conn is null or any step throws, so callers
            // can tell an empty head list (zero rows) from a failure (null).
            DataTable dtMain = new DataTable();

            try
            {
                if (_conn != null)
                {

                    // HEAD_SEL_ALL ends with a space, so the pieces join correctly: with
                    // bOnlyActive true the text is SELECT * FROM TPC_HEAD  WHERE ( TPC_ATTIVA =
                    // 'S') ORDER BY TPC_DESCRI, with false only the ORDER BY is appended.
                    string s =  HEAD_SEL_ALL + (bOnlyActive? " WHERE ( TPC_ATTIVA = 'S')" : "") + " ORDER BY TPC_DESCRI"; 
                    // The cast needs _conn to be a WTConnection at runtime; any other DBConnection
                    // throws InvalidCastException here, which the catch turns into a null result.
                    WTDataAdapter da = new WTDataAdapter(s, (WTConnection)_conn);
                    da.Fill(dtMain);
                }
                else
                {
                    dtMain = null;
                }
            }
            catch
            {
                dtMain = null;
            }

            return dtMain;
        }

        /// <summary>
        /// Returns the icon rows of a single device within head idTPC, using the same filters as
        /// the read-only icon table built by Load, or null when anything fails, including a null or
        /// non-WTConnection _conn.
        /// </summary>
        public DataTable LoadIcone(Guid idTPC, Guid ID, string sLingua)
        {
            DataTable dtMain = new DataTable();

            try
            {
                string s = SEL_ICONS_DISP;
                WTDataAdapter da = new WTDataAdapter(s, (WTConnection)_conn);
                // The parameter names carry the @ prefix here, while Load(string, bool, string)
                // passes them without it; both forms are used with AddSelectParameter in this
                // class.
                da.AddSelectParameter("@TPC_ID", SqlDbType.UniqueIdentifier, idTPC);
                da.AddSelectParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, ID);
                da.AddSelectParameter("@IDLingua", SqlDbType.VarChar, sLingua);

                da.Fill(dtMain);
            }
            catch
            {
                dtMain = null;
            }

            return dtMain;
        }

		/// <summary>
        /// carica testata, righe e dettagli del TPC
		/// </summary>
		/// <param name="sID">id testata TPC</param>
		/// <param name="bOnlyRead">true: ReadOnly (select con join eventaule per tirare già tutto insieme)</param>
		/// <param name="sLingua">lingua descrizione parametri</param>
		/// <returns>dataset caricato, null in caso di errore</returns>
		public DataSet Load(string sID, bool bOnlyRead, string sLingua)
		{
			// Cleared before anything else so that a failed load leaves the instance with no ID
			// and read-only: Save then returns false and Strumenti returns an empty list until a
			// later Load succeeds.
			_sID         = string.Empty;
			_bReadOnly   = true;

			try
			{
				if (_conn != null)
				{
					WTConnection conn = null;

					try
					{
						// A dedicated connection is opened and then closed in the finally block,
						// so the adapters created below keep a reference to a closed connection;
						// Save binds them to a fresh connection before writing.
						conn = new WTConnection(_conn.connectionString);
						if (conn.State != ConnectionState.Open)
							conn.Open();

						// A reused DataSet keeps its tables but loses its relations and all rows;
						// clearing the relations first lets the ROW to DET relation be added again
						// below without clashing with the one from the previous load.
						if (_ds == null)
							_ds = new DataSet();
						else
						{
							_ds.Relations.Clear();
							_ds.Clear();
						}
                        string s = HEAD_SEL_SINGLE;
						_daHead = new WTDataAdapter(s, conn);
						// new Guid(sID) throws FormatException for a string that is not a GUID;
						// the inner catch then disposes _ds and the method returns null.
						_daHead.AddSelectParameter("TPC_ID", SqlDbType.UniqueIdentifier, new Guid(sID));

                        s = ROW_SEL;
                        _daRow = new WTDataAdapter(s, conn);
						_daRow.AddSelectParameter("TPC_ID", SqlDbType.UniqueIdentifier, new Guid(sID));

                        // Read-only loads use DETAIL_SEL_FORTPC, which keeps only visible readings
                        // and adds UDM but returns no MIS_VISIBLE; editable loads use DETAIL_SEL
                        // because the detail commands below write MIS_VISIBLE back.
                        s = bOnlyRead ? DETAIL_SEL_FORTPC : DETAIL_SEL;
                        _daDetail = new WTDataAdapter(s, conn);
						_daDetail.AddSelectParameter("TPC_ID", SqlDbType.UniqueIdentifier, new Guid(sID));
						_daDetail.AddSelectParameter("IDLingua", SqlDbType.VarChar, sLingua);

                        string sIns, sUp, sDel;
                        // Only editable loads get insert, update and delete commands; each
                        // parameter is tied to a column name ("TPC_ID", TPC_HEAD_DESCRI,
                        // TPC_ROW_POS and so on) that must match a column returned by the select
                        // queries for Save to find its value.
                        if (!bOnlyRead)
                        {
                            #region Head

                            sIns = HEAD_INS;
                            WTCommand cmd = new WTCommand(sIns, conn);
                            cmd.AddParameter("@TPC_ID",  SqlDbType.UniqueIdentifier, 16,"TPC_ID");
                            cmd.AddParameter("@TPC_DESCRI", SqlDbType.VarChar, 1000, TPC_HEAD_DESCRI);
                            cmd.AddParameter("@TPC_ATTIVA", SqlDbType.VarChar, 1, TPC_HEAD_ATTIVA);
                            _daHead.SetInsertCommand(cmd);

                            sUp = HEAD_UP;
                            cmd = new WTCommand(sUp, conn);
                            cmd.AddParameter("@TPC_ID",  SqlDbType.UniqueIdentifier, 16,"TPC_ID");
                            cmd.AddParameter("@TPC_DESCRI", SqlDbType.VarChar, 1000, TPC_HEAD_DESCRI);
                            cmd.AddParameter("@TPC_ATTIVA", SqlDbType.VarChar, 1, TPC_HEAD_ATTIVA);
                            _daHead.SetUpdateCommand(cmd);

                            // Deleting a head is keyed by TPC_ID alone; its rows and details are
                            // handled by their own adapters in Save.
                            sDel = HEAD_DEL;
                            cmd = new WTCommand(sDel, conn);
                            cmd.AddParameter("@TPC_ID", SqlDbType.UniqueIdentifier, 16,"TPC_ID");
                            _daHead.SetDeleteCommand(cmd);

                            #endregion

                            #region Row

                            // Row inserts and updates send all four stored columns, so a row can
                            // be moved to another head or device by editing TPC_ID or
                            // IDDISPOSITIVO in the table.
                            sIns = ROW_INS;
                            cmd = new WTCommand(sIns, conn);
                            cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
                            cmd.AddParameter("@TPC_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ID");
                            cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, TPC_ROW_IDDISP);
                            cmd.AddParameter("@POS", SqlDbType.Int, 4, TPC_ROW_POS);
                            _daRow.SetInsertCommand(cmd);

                            sUp = ROW_UP;
                            cmd = new WTCommand(sUp, conn);
                            cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
                            cmd.AddParameter("@TPC_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ID");
                            cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, TPC_ROW_IDDISP);
                            cmd.AddParameter("@POS", SqlDbType.Int, 4, TPC_ROW_POS);
                            _daRow.SetUpdateCommand(cmd);

                            sDel = ROW_DEL;
                            cmd = new WTCommand(sDel, conn);
                            cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
                            _daRow.SetDeleteCommand(cmd);

                            #endregion

                            #region Detail

                            // Details are identified by the pair TPC_ROW_ID and MIS_ID, which is
                            // why the update and delete commands below both carry these two
                            // parameters.
                            sIns = DETAIL_INS;
                            cmd = new WTCommand(sIns, conn);
                            cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
                            cmd.AddParameter("@MIS_ID", SqlDbType.UniqueIdentifier, 16, TPC_ROW_DETAILS_MIS);
                            cmd.AddParameter("@MIS_POS", SqlDbType.Int, 4, TPC_ROW_DETAILS_POS);
                            cmd.AddParameter("@MIS_VISIBLE", SqlDbType.Bit, 1, TPC_ROW_DETAILS_VIS);
                            _daDetail.SetInsertCommand(cmd);

                            sUp = DETAIL_UP;
                            cmd = new WTCommand(sUp, conn);
                            cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
                            cmd.AddParameter("@MIS_ID", SqlDbType.UniqueIdentifier, 16, TPC_ROW_DETAILS_MIS);
                            cmd.AddParameter("@MIS_POS", SqlDbType.Int, 4, TPC_ROW_DETAILS_POS);
                            cmd.AddParameter("@MIS_VISIBLE", SqlDbType.Bit, 1, TPC_ROW_DETAILS_VIS);
                            _daDetail.SetUpdateCommand(cmd);

                            sDel = DETAIL_DEL;
                            cmd = new WTCommand(sDel, conn);
                            cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
                            cmd.AddParameter("@MIS_ID", SqlDbType.UniqueIdentifier, 16, TPC_ROW_DETAILS_MIS);
                            _daDetail.SetDeleteCommand(cmd);

                            #endregion
                        }
                        else
                        {
                            #region Icone solo in lettura
                            // The icon table is filled only on read-only loads; after an editable
                            // load a TABLE_ICONE from an earlier read-only load can still sit in
                            // _ds, but with no rows because of the Clear above.
                            s = SEL_ICONS;
                            WTDataAdapter daIcone = new WTDataAdapter(s, conn);
                            daIcone.AddSelectParameter("TPC_ID", SqlDbType.UniqueIdentifier, new Guid(sID));
                            daIcone.AddSelectParameter("IDLingua", SqlDbType.VarChar, sLingua);
                            daIcone.Fill(_ds, TABLE_ICONE);
                            #endregion
                        }

                        // Key and relation are added only after all three fills, so the fill order
                        // does not affect constraint checks.
                        _daRow.Fill(_ds, TABLE_ROW);
						_daDetail.Fill(_ds, TABLE_DETAIL);
						_daHead.Fill(_ds, TABLE_HEAD);

						//aggiungo la chiave primaria
						DataColumn[] dcPK = new DataColumn[1];
                        // IDDISPOSITIVO is made the key of the row table: a device may appear only
                        // once in a head, and if the fill returns it twice this line throws and
                        // the load returns null.
                        dcPK[0] = _ds.Tables[TABLE_ROW].Columns[TPC_ROW_IDDISP];
                        _ds.Tables[TABLE_ROW].PrimaryKey = dcPK;

                        // Relations.Add with two columns also creates constraints: TPC_ROW_ID
                        // becomes unique in ROW, and a detail row whose TPC_ROW_ID has no row in
                        // ROW makes this throw, so the load returns null.
                        _ds.Relations.Add(_ds.Tables[TABLE_ROW].Columns["TPC_ROW_ID"], _ds.Tables[TABLE_DETAIL].Columns["TPC_ROW_ID"]);


						// Stored only after every step has succeeded; _bReadOnly follows
						// bOnlyRead, so a read-only load can never be saved.
						_bReadOnly = bOnlyRead;
						_sID       = sID;
						_sLingua   = sLingua;
					}
					catch
					{
						// Any failure discards the whole DataSet, including data from an earlier
						// successful load, and the method returns null.
						if (_ds != null)
						{
							_ds.Clear();
							_ds.Dispose();
							_ds = null;
						}
					}
					finally
					{
						if (conn != null)
						{
							conn.Close();
							conn.Dispose();
							conn = null;
						}
					}
				}
				else
				{
					// A null _conn also drops any earlier data, so the result is null in every
					// failure case.
					if (_ds != null)
					{
						_ds.Clear();
						_ds.Dispose();
						_ds = null;
					}
				}
			}
			catch
			{
				if (_ds != null)
				{
					_ds.Clear();
					_ds.Dispose();
					_ds = null;
				}
			}

			return _ds;
		}

		/// <summary>
		/// Save delle modifiche
		/// </summary>
		/// <returns>true se tutto è andato bene</returns>
		public bool Save()
		{
			// Needs a prior editable Load: _bReadOnly starts true, is set true again at the start
			// of every Load and is false only after a successful Load with bOnlyRead false;
			// otherwise Save returns false without touching the database.
			bool bRis = true;


			if (!_bReadOnly)
			{
				try
				{
					// If a failed Load left _ds null, this access throws and the outer catch makes
					// Save return false.
					if (!_ds.Tables.Contains(TABLE_HEAD))
						bRis = false;
					else
					{
						// Each pass opens a new connection and transaction; a caught exception
						// rolls back, waits 2 s 10 ms while the counter is below 300 and then
						// raises it. The loop stops once bProcessato is true or the counter passes
						// 300, so if every pass throws there are 301 passes and 300 waits, about
						// 603 seconds of waiting.
						WTTransaction t  = null;
						int nTentativi   = 0;
						bool bProcessato = false;
                        // --------------------
						_daDetail.DataBackup_Backup(_ds);
						// --------------------

						while (!bProcessato && nTentativi <= 300)
						{
							//ogni volta rifaccio la connessione
							WTConnection conn = new WTConnection(_conn.connectionString);
							// Opening the connection and beginning the transaction happen outside
							// the inner try, so a failure here is not retried: it leaves the loop,
							// reaches the outer catch and Save returns false.
							if (conn.State != ConnectionState.Open)
								conn.Open();
							// ------------------------
							t = conn.BeginTrans();

							//transazione
							try
							{
								// --------------------
								if (nTentativi > 0)
									_daDetail.DataBackup_Restore(ref _ds);
								// --------------------

								if (_daDetail != null) { _daDetail.SetConnection(conn); _daDetail.SetTransaction(t); }
								// Every pass rebinds all three adapters to this pass's connection
								// and transaction, since the ones built in Load refer to the
								// connection Load closed. On passes after the first, the DataSet
								// first goes through DataBackup_Restore, matching the
								// DataBackup_Backup call made once before the loop.
								if (_daRow != null)    { _daRow.SetConnection(conn);    _daRow.SetTransaction(t); }
								if (_daHead != null)   { _daHead.SetConnection(conn);   _daHead.SetTransaction(t); }

								// Head first, then rows, then details, so inserted rows reach the
								// database after their head and inserted details after their row.
								if (_daHead != null)   _daHead.update(_ds.Tables[TABLE_HEAD]);
								if (_daRow != null)    _daRow.update(_ds.Tables[TABLE_ROW]);
								// After the three updates, dtMaps.EliminaStrumento runs on the
								// same connection and transaction; its boolean result alone
								// decides whether the pass commits or rolls back, and it becomes
								// bProcessato.
								if (_daDetail != null) _daDetail.update(_ds.Tables[TABLE_DETAIL]);

                                // ------------------------
                                // garbage collector
                                bProcessato = dtMaps.EliminaStrumento(Guid.Empty, conn, t);
                                // ------------------------


								//THE END
                                if(bProcessato)
								    t.Commit();
                                else
                                    t.Rollback();

								//transazione
							}
                            catch (System.Data.SqlClient.SqlException)
                            {
                                // Rollback discards this pass's writes; the three catch blocks are
                                // identical, so SQL errors, concurrency errors and any other
                                // exception are retried in the same way.
                                if (t != null)  t.Rollback();
                                if (nTentativi < 300)
                                {
                                    AutoResetEvent oEvent = new System.Threading.AutoResetEvent(false);
                                    // TimeSpan(0, 0, 0, 2, 10) is 2 seconds and 10 milliseconds;
                                    // waiting on a new AutoResetEvent that nobody signals just
                                    // blocks the thread for that span.
                                    TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                                    oEvent.WaitOne(span, false);
                                    ++nTentativi;
                                }
                                else
                                {
                                    // At counter 300 there is no wait: the counter goes to 301 and
                                    // the loop condition ends the retries.
                                    ++nTentativi;
                                }
                            }
                            catch (DBConcurrencyException)
							{
								if (t != null)  t.Rollback();
								if (nTentativi < 300)
								{
									AutoResetEvent oEvent = new AutoResetEvent(false);
									TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
									oEvent.WaitOne(span, false);
									++nTentativi;
								}
								else
								{
									++nTentativi;
								}
							}
							catch (Exception)
							{
								if (t != null)  t.Rollback();
								if (nTentativi < 300)
								{
									AutoResetEvent oEvent = new AutoResetEvent(false);
									TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
									oEvent.WaitOne(span, false);
									++nTentativi;
								}
								else
								{
									++nTentativi;
								}
							}
							finally
							{
								// Runs after every pass, so each pass's transaction and connection
								// are released before the next pass opens new ones.
								if (t != null)
								{
									t.Dispose();
									t = null;
								}

								if (conn != null && conn.State == ConnectionState.Open)
									conn.Close();
                                if (conn != null)
                                    conn.Dispose();
                                conn = null;
							}
						}
						// Reached once the loop has ended, whether it succeeded or not;
						// bProcessato false here means every pass ended in an exception.
						_daDetail.DataBackup_Reset();
						bRis = bProcessato;
					}
				}
				catch
				{
					bRis = false;
				}
			}
			else
				bRis = false;

			return bRis;
		}

		/// <summary>
		/// Undo delle modifiche
		/// </summary>
		/// <returns>true se tutto è andato bene</returns>
		public bool Undo()
		{
			// Reverts each loaded table to its values at the last AcceptChanges, which a Fill
			// performs by default; edits never saved are lost.
			bool bRis = true;
			try
			{
                // Each table is looked up by name first, so a DataSet lacking one of them does not
                // throw; a null _ds does throw and Undo returns false.
                if (_ds.Tables.Contains(TABLE_HEAD)) _ds.Tables[TABLE_HEAD].RejectChanges();
                if (_ds.Tables.Contains(TABLE_ROW)) _ds.Tables[TABLE_ROW].RejectChanges();
                if (_ds.Tables.Contains(TABLE_DETAIL)) _ds.Tables[TABLE_DETAIL].RejectChanges();
			}
			catch
			{
				bRis = false;
			}

			return bRis;
		}


		/// <summary>
		/// Strumenti fuori e dentro la mappa
		/// </summary>
		/// <returns>lista con il dataset degli strumenti fuori e quello degli strumenti dentro la mappa</returns>
		public ArrayList Strumenti()
		{
            // Returns an empty list when no head is loaded, when _conn is null or when either
            // query set fails; otherwise exactly two DataSets.
            ArrayList sr = new ArrayList();

			try
			{
				// _sID is non-empty only after a successful Load(string, bool, string), so this
				// checks that a head is loaded.
				if (_sID != string.Empty && _conn != null)
				{
                    //tutti gli strumenti dentro la mappa
                    DataSet dsIN = new DataSet();
                    // Each call opens its own connection. A failure inside AccediInfoStr is
                    // passed on here, and the list is returned empty.
                    AccediInfoStr(dsIN, true, _sLingua);

                    //in questo caso sono tutti gli altri strumenti fuori dalla mappa
                    DataSet dsOUT = new DataSet();
                    AccediInfoStr(dsOUT, false, _sLingua);

                    // The order is fixed: index 0 holds devices outside the loaded head, index 1
                    // devices inside it; callers must read the list in that order.
                    sr.Add(dsOUT);
                    sr.Add(dsIN);
				}
			}
			catch
			{
				sr.Clear();
            }

			return sr;
		}

        /// <summary>
        /// Appends device idStr as the last row of a head, with one detail per reading of that
        /// device, in its own retry transaction. Returns true once a pass commits and false when
        /// every pass fails or the reads before the loop throw.
        /// </summary>
        public static bool AccodaNuovoStrumento(Guid idStr, WTConnection conn)
        {
            bool bRis = true;

            try
            {
                // accedo alla lista dello strumenti x vedere se esiste già il TPC
                DataTable dt1 = new DataTable();
                DataTable dt2 = new DataTable();
                // Gives one row per head that already has rows, with its highest POS; only the
                // first returned row is used below, for both the head and the next position.
                WTDataAdapter da = new WTDataAdapter("SELECT TPC_ID, MAX(POS) AS LastPos FROM TPC_ROW GROUP BY TPC_ID", conn);
                da.Fill(dt1);
                // accedo alla lista dei dettagli di quello specifico strumento appena inserito
                WTDataAdapter da2 = new WTDataAdapter("SELECT ID FROM " +
                                                      "DISPOSITIVI_CORRENTI_DETTAGLIO " +
                                                      "WHERE ((IDDISPOSITIVO = @IDDISPOSITIVO) AND (NOT(DISPLAYNR IS NULL))) " +
                                                      "ORDER BY DISPLAYNR", conn);
                // Readings of this device with a non-null DISPLAYNR, in DISPLAYNR order; that
                // order becomes their MIS_POS below.
                da2.AddSelectParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, idStr);
                da2.Fill(dt2);

                // ---
                Guid idRow = System.Guid.NewGuid();
                // Head and position come from the first group: with LastPos 4 the new row gets POS
                // 5; with no rows anywhere the position is -1 + 1 = 0 and the head is chosen
                // below.
                Guid idHead = dt1.Rows.Count == 0 ? System.Guid.NewGuid() : (Guid)dt1.Rows[0]["TPC_ID"];
                int i = (dt1.Rows.Count == 0 ? -1 : (int)dt1.Rows[0]["LastPos"]) + 1;
                //default head se non esiste (caso improbabile)
                if (dt1.Rows.Count == 0)
                {
                    // With no rows at all the first existing head is used, and if there is no head
                    // either a head named 'default' and marked 'S' is inserted. This read and
                    // insert run on conn outside the retry transaction, so a created head stays
                    // even if every later pass fails.
                    da = new WTDataAdapter("SELECT * FROM TPC_HEAD", conn);
                    DataTable dtr = new DataTable();
                    da.Fill(dtr);
                    if (dtr.Rows.Count == 0)
                    {
                        idHead = System.Guid.NewGuid();
                        string s1 = "INSERT INTO TPC_HEAD (TPC_ID, TPC_DESCRI, TPC_ATTIVA) VALUES (@TPC_ID, 'default', 'S')";
                        WTCommand cmd = new WTCommand(s1, conn);
                        cmd.AddParameter("@TPC_ID", SqlDbType.UniqueIdentifier, 16, idHead);
                        cmd.ExecuteNonQuery();
                    }
                    else
                        idHead = (Guid)dtr.Rows[0]["TPC_ID"];
                }
                // ---------------------

                WTTransaction t = null;
                // Same retry scheme as Save: a new connection and transaction each pass, and after
                // an exception a 2 s 10 ms wait while the counter is below 300; at most 301
                // passes.
                int nTentativi = 0;
                bool bProcessato = false;

                while (!bProcessato && nTentativi <= 300)
                {
                    //ogni volta rifaccio la connessione
                    WTConnection conn2 = new WTConnection(conn.connectionString);
                    if (conn2.State != ConnectionState.Open)
                        conn2.Open();
                    // ------------------------
                    t = conn2.BeginTrans();

                    //transazione
                    try
                    {
                        // idRow, idHead and the position were fixed before the loop, so every pass
                        // inserts the same row; the rollback of a failed pass keeps this
                        // repeatable.
                        string s2 = ROW_INS;
                        WTCommand cmd1 = new WTCommand(s2, conn2, t);
                        cmd1.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, idRow);
                        cmd1.AddParameter("@TPC_ID", SqlDbType.UniqueIdentifier, 16, idHead);
                        cmd1.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, idStr);
                        cmd1.AddParameter("@POS", SqlDbType.Int, 4, i);

                        s2 = DETAIL_INS;
                        WTCommand cmd2 = new WTCommand(s2, conn2, t);
                        cmd2.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, idRow);
                        // These three parameters get no value here; SetParameter fills them for
                        // each reading in the loop below.
                        cmd2.AddParameter("@MIS_ID", SqlDbType.UniqueIdentifier, 16);
                        cmd2.AddParameter("@MIS_POS", SqlDbType.Int, 4);
                        cmd2.AddParameter("@MIS_VISIBLE", SqlDbType.Bit, 1);

                        cmd1.ExecuteNonQuery();
                        // i is reused: after serving as the row position it now counts the
                        // readings from 0.
                        i = 0;
                        for (int j = 0; j < dt2.Rows.Count; ++j)
                        {
                            cmd2.SetParameter("@MIS_ID", (Guid)dt2.Rows[j]["ID"]);
                            cmd2.SetParameter("@MIS_POS", i);
                            // Only the first three readings are visible: with five readings
                            // MIS_POS runs 0 to 4 and MIS_VISIBLE is true, true, true, false,
                            // false.
                            cmd2.SetParameter("@MIS_VISIBLE", i < 3);
                            cmd2.ExecuteNonQuery();
                            ++i;
                        }


                        //THE END
                        t.Commit();
                        // The flag is set only after Commit, so an exception thrown by Commit
                        // itself is retried like any other.
                        bProcessato = true;


                        //transazione
                    }
                    catch (System.Data.SqlClient.SqlException)
                    {
                        if (t != null) t.Rollback();
                        if (nTentativi < 300)
                        {
                            AutoResetEvent oEvent = new AutoResetEvent(false);
                            TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                            oEvent.WaitOne(span, false);
                            ++nTentativi;
                        }
                        else
                        {
                            ++nTentativi;
                        }
                    }
                    catch (DBConcurrencyException)
                    {
                        if (t != null) t.Rollback();
                        if (nTentativi < 300)
                        {
                            AutoResetEvent oEvent = new AutoResetEvent(false);
                            TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                            oEvent.WaitOne(span, false);
                            ++nTentativi;
                        }
                        else
                        {
                            ++nTentativi;
                        }
                    }
                    catch (Exception)
                    {
                        if (t != null) t.Rollback();
                        if (nTentativi < 300)
                        {
                            AutoResetEvent oEvent = new AutoResetEvent(false);
                            TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                            oEvent.WaitOne(span, false);
                            ++nTentativi;
                        }
                        else
                        {
                            ++nTentativi;
                        }
                    }
                    finally
                    {
                        if (t != null)
                        {
                            t.Dispose();
                            t = null;
                        }

                        if (conn2 != null && conn2.State == ConnectionState.Open)
                            conn2.Close();
                        if (conn2 != null)
                            conn2.Dispose();
                        conn2 = null;
                    }
                }

                bRis = bProcessato;
            }
            catch
            {
                bRis = false;
            }

            return bRis;
        }

        /// <summary>
        /// Same steps as the two-argument overload, but every read and write is enlisted in the
        /// caller's transaction t and nothing is retried, committed or rolled back here. On any
        /// failure it returns false and the caller decides what happens to t.
        /// </summary>
        public static bool AccodaNuovoStrumento(Guid idStr, WTConnection conn, WTTransaction t)
        {
            bool bRis = true;

            try
            {
                // accedo alla lista dello strumenti x vedere se esiste già il TPC
                DataTable dt1 = new DataTable();
                DataTable dt2 = new DataTable();
                WTDataAdapter da = new WTDataAdapter("SELECT TPC_ID, MAX(POS) AS LastPos FROM TPC_ROW GROUP BY TPC_ID", conn);
                // The reads are enlisted in t as well, so they see rows already written earlier in
                // the caller's transaction.
                da.SetTransaction(t);
                da.Fill(dt1);
                // accedo alla lista dei dettagli di quello specifico strumento appena inserito
                WTDataAdapter da2 = new WTDataAdapter("SELECT ID FROM " +
                                                      "DISPOSITIVI_CORRENTI_DETTAGLIO " +
                                                      "WHERE ((IDDISPOSITIVO = @IDDISPOSITIVO) AND (NOT(DISPLAYNR IS NULL))) " +
                                                      "ORDER BY DISPLAYNR", conn);
                da2.AddSelectParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, idStr);
                da2.SetTransaction(t);
                da2.Fill(dt2);

                // ---
                Guid idRow = System.Guid.NewGuid();
                Guid idHead = dt1.Rows.Count == 0 ? System.Guid.NewGuid() : (Guid)dt1.Rows[0]["TPC_ID"];
                int i = (dt1.Rows.Count == 0 ? -1 : (int)dt1.Rows[0]["LastPos"]) + 1;
                //default head se non esiste (caso improbabile)
                if (dt1.Rows.Count == 0)
                {
                    da = new WTDataAdapter("SELECT * FROM TPC_HEAD", conn);
                    DataTable dtr = new DataTable();
                    da.SetTransaction(t);
                    da.Fill(dtr);
                    if (dtr.Rows.Count == 0)
                    {
                        idHead = System.Guid.NewGuid();
                        string s1 = "INSERT INTO TPC_HEAD (TPC_ID, TPC_DESCRI, TPC_ATTIVA) VALUES (@TPC_ID, 'default', 'S')";
                        // Unlike the two-argument overload, the default head insert here is part
                        // of t and is undone if the caller rolls back.
                        WTCommand cmd = new WTCommand(s1, conn, t);
                        cmd.AddParameter("@TPC_ID", SqlDbType.UniqueIdentifier, 16, idHead);
                        cmd.ExecuteNonQuery();
                    }
                    else
                        idHead = (Guid)dtr.Rows[0]["TPC_ID"];
                }
                // ---------------------
                   
                string s2 = ROW_INS;
                WTCommand cmd1 = new WTCommand(s2, conn, t);
                cmd1.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, idRow);
                cmd1.AddParameter("@TPC_ID", SqlDbType.UniqueIdentifier, 16, idHead);
                cmd1.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, idStr);
                cmd1.AddParameter("@POS", SqlDbType.Int, 4, i);

                s2 = DETAIL_INS;
                WTCommand cmd2 = new WTCommand(s2, conn, t);
                cmd2.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, idRow);
                cmd2.AddParameter("@MIS_ID", SqlDbType.UniqueIdentifier, 16);
                cmd2.AddParameter("@MIS_POS", SqlDbType.Int, 4);
                cmd2.AddParameter("@MIS_VISIBLE", SqlDbType.Bit, 1);

                cmd1.ExecuteNonQuery();
                i = 0;
                // Same numbering as the other overload: MIS_POS 0, 1, 2 and so on in DISPLAYNR
                // order, with only the first three visible.
                for (int j = 0; j < dt2.Rows.Count; ++j)
                {
                    cmd2.SetParameter("@MIS_ID", (Guid)dt2.Rows[j]["ID"]);
                    cmd2.SetParameter("@MIS_POS", i);
                    cmd2.SetParameter("@MIS_VISIBLE", i < 3);
                    cmd2.ExecuteNonQuery();
                    ++i;
                }

                bRis = true;
            }
            catch
            {
                bRis = false;
            }

            return bRis;
        }

        /// <summary>
        /// Looks up the row id of device idStr inside transaction t. Returns false only when t is
        /// null or the query throws; true with sIDTPCRow still at its initial Guid.Empty means the
        /// device has no row.
        /// </summary>
        public static bool GetIDTPCROW(Guid idStr, WTConnection conn, WTTransaction t, out Guid sIDTPCRow)
        {
            sIDTPCRow = Guid.Empty;
            if (t == null) return false;

            bool bRis = true;
            try
            {
                // Not filtered by head: if the device has rows under several heads, the value
                // comes from the first row returned.
                string s = "SELECT TPC_ROW_ID FROM TPC_ROW WHERE IDDISPOSITIVO = @IDDISP";
                WTCommand cmd = new WTCommand(s, conn, t);
                cmd.AddParameter("@IDDISP", SqlDbType.UniqueIdentifier, 16, idStr);

                object outIdRow = cmd.ExecuteScalar();
                if (outIdRow != null)
                    sIDTPCRow = (Guid)outIdRow;
            }
            catch
            {
                bRis = false;
                sIDTPCRow = Guid.Empty;
            }

            return bRis;
        }

        /// <summary>
        /// Removes device idStr's row and its details inside the caller's transaction and renumbers
        /// every TPC_ROW position. There is no try block, so any exception reaches the caller,
        /// which must roll back t; with no matching row nothing is written, true is returned and
        /// outIDRow is left as it was.
        /// </summary>
        public static bool EliminaStrumento(Guid idStr, WTConnection conn, WTTransaction t, ref Guid outIDRow)
        {
            bool bRis = true;
            if (t == null) return false;

            // soluzione complessa: scorro tutto la tabella e cambio le posizioni
            DataTable dt1 = new DataTable();

            string sDel = ROW_DEL;
            // Reads every row of every head in POS order, so the renumbering below is global, not
            // per head.
            WTDataAdapter da = new WTDataAdapter("SELECT * FROM TPC_ROW ORDER BY POS", conn);

            // The delete and update commands are attached to the adapter; da.update below applies
            // them to the rows deleted or changed in dt1.
            WTCommand cmd = new WTCommand(sDel, conn);
            cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
            da.SetDeleteCommand(cmd);

            sDel = "UPDATE TPC_ROW SET POS=@POS WHERE  (TPC_ROW_ID=@TPC_ROW_ID)";
            cmd = new WTCommand(sDel, conn);
            cmd.AddParameter("@POS", SqlDbType.Int, 4, TPC_ROW_POS);
            cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
            da.SetUpdateCommand(cmd);

            da.SetTransaction(t);
            da.Fill(dt1);

            bool b = false;
            string sRowID = string.Empty;
            int ii = 0;
            // Rows before the match get their index, rows after it their index minus one. With POS
            // 0, 2, 5, 7 and the device at index 1, the result is 0, deleted, 1, 2, which also
            // closes earlier gaps; only the first matching row is deleted.
            while (ii < dt1.Rows.Count)
            {
                if (b)
                {
                    dt1.Rows[ii][TPC_ROW_POS] = ii - 1;
                    ++ii;
                }
                else  if (dt1.Rows[ii][TPC_ROW_IDDISP].ToString() == idStr.ToString())
                {
                    b = true;
                    sRowID = dt1.Rows[ii]["TPC_ROW_ID"].ToString();
                    // outIDRow is written only here, so it tells the caller which row was removed.
                    outIDRow = (Guid)dt1.Rows[ii]["TPC_ROW_ID"];
                    dt1.Rows[ii].Delete();
                    ++ii;
                }
                else
                {
                    dt1.Rows[ii][TPC_ROW_POS] = ii;
                    ++ii;
                }
            }
            if(b)
            {
                // The row's details are deleted first, in t, so no detail is left pointing at the
                // row the update then removes.
                sDel = "DELETE FROM TPC_ROW_DETAILS WHERE (TPC_ROW_ID = @TPC_ROW_ID)";
                cmd = new WTCommand(sDel, conn, t);
                cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, (object)new Guid(sRowID));
                cmd.ExecuteNonQuery();
                // Writes the deleted row and every changed POS in one adapter update.
                da.update(dt1);
            }

            return bRis;
        }

        /// <summary>
        /// Same as the Guid overload, but the device id is compared as Int64 and the TPC_ROW_ID
        /// parameters change type by provider.
        /// </summary>
        public static bool EliminaStrumento(Int64 idStr, WTConnection conn, WTTransaction t, ref Guid outIDRow)
        {
            bool bRis = true;
            if (t == null) return false;

            // soluzione complessa: scorro tutto la tabella e cambio le posizioni
            DataTable dt1 = new DataTable();

            string sDel = ROW_DEL;
            WTDataAdapter da = new WTDataAdapter("SELECT * FROM TPC_ROW ORDER BY POS", conn);

            WTCommand cmd = new WTCommand(sDel, conn);
            // On SQLite or OleDb connections TPC_ROW_ID is passed as a 36-character VarChar,
            // otherwise as UniqueIdentifier; the same switch is applied to every TPC_ROW_ID
            // parameter in this method.
            if (conn.isSQLite || conn.isOleDb)
                cmd.AddParameter("@TPC_ROW_ID", SqlDbType.VarChar, 36, "TPC_ROW_ID");
            else
                cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
            da.SetDeleteCommand(cmd);

            sDel = "UPDATE TPC_ROW SET POS=@POS WHERE  (TPC_ROW_ID=@TPC_ROW_ID)";
            cmd = new WTCommand(sDel, conn);
            cmd.AddParameter("@POS", SqlDbType.Int, 4, TPC_ROW_POS);
            if (conn.isSQLite || conn.isOleDb)
                cmd.AddParameter("@TPC_ROW_ID", SqlDbType.VarChar, 36, "TPC_ROW_ID");
            else
                cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
            da.SetUpdateCommand(cmd);

            da.SetTransaction(t);
            da.Fill(dt1);

            bool b = false;
            string sRowID = string.Empty;
            int ii = 0;
            // Each row's IDDISPOSITIVO goes through Convert.ToInt64, so every value read before a
            // match must be convertible; one that is not throws and the exception reaches the
            // caller.
            while (ii < dt1.Rows.Count)
            {
                if (b)
                {
                    dt1.Rows[ii][TPC_ROW_POS] = ii - 1;
                    ++ii;
                }
                else if (Convert.ToInt64(dt1.Rows[ii][TPC_ROW_IDDISP]) == idStr)
                {
                    b = true;
                    sRowID = dt1.Rows[ii]["TPC_ROW_ID"].ToString();
                    outIDRow = (Guid)dt1.Rows[ii]["TPC_ROW_ID"];
                    dt1.Rows[ii].Delete();
                    ++ii;
                }
                else
                {
                    dt1.Rows[ii][TPC_ROW_POS] = ii;
                    ++ii;
                }
            }
            if (b)
            {
                sDel = "DELETE FROM TPC_ROW_DETAILS WHERE (TPC_ROW_ID = @TPC_ROW_ID)";
                cmd = new WTCommand(sDel, conn, t);
                // On SQLite or OleDb the row id is sent as the string read from the table;
                // otherwise the string is turned back into a Guid.
                if (conn.isSQLite || conn.isOleDb)
                    cmd.AddParameter("@TPC_ROW_ID", SqlDbType.VarChar, 36, (object)sRowID);
                else
                    cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, (object)new Guid(sRowID));
                cmd.ExecuteNonQuery();
                da.update(dt1);
            }

            return bRis;
        }

        /// <summary>
        /// Removes device idStr's row and details with the same renumbering as the transactional
        /// overload, but in its own retry transaction: up to 301 passes, each on a new connection,
        /// with a 2 s 10 ms wait after a failure while the counter is below 300.
        /// </summary>
        public static bool EliminaStrumento(Guid idStr, WTConnection connGlobal)
        {
            bool bRis = true;
            try
            {
                // soluzione complessa: scorro tutto la tabella e cambio le posizioni
                DataTable dt1 = new DataTable();

                WTTransaction t = null;
                int nTentativi = 0;
                bool bProcessato = false;

                while (!bProcessato && nTentativi <= 300)
                {
                    //ogni volta rifaccio la connessione
                    WTConnection conn = new WTConnection(connGlobal.connectionString);
                    if (conn.State != ConnectionState.Open)
                        conn.Open();
                    // ------------------------
                    t = conn.BeginTrans();

                    //transazione
                    try
                    {
                        string sDel = ROW_DEL;
                        WTDataAdapter da = new WTDataAdapter("SELECT * FROM TPC_ROW ORDER BY POS", conn);

                        WTCommand cmd = new WTCommand(sDel, conn);
                        cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
                        da.SetDeleteCommand(cmd);

                        sDel = "UPDATE TPC_ROW SET POS=@POS WHERE  (TPC_ROW_ID=@TPC_ROW_ID)";
                        cmd = new WTCommand(sDel, conn);
                        cmd.AddParameter("@POS", SqlDbType.Int, 4, TPC_ROW_POS);
                        cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
                        da.SetUpdateCommand(cmd);

                        da.SetTransaction(t);
                        // A new table each pass, so a retry starts from freshly read rows rather
                        // than from the renumbering left by the failed pass.
                        dt1 = new DataTable();
                        da.Fill(dt1);

                        bool bInterno = false;
                        string sRowID = string.Empty;
                        int ii = 0;
                        while (ii < dt1.Rows.Count)
                        {
                            // Same renumbering as above: rows after the match shift down by one,
                            // rows before it take their index.
                            if (bInterno)
                            {
                                dt1.Rows[ii][TPC_ROW_POS] = ii - 1;
                                ++ii;
                            }
                            else if (dt1.Rows[ii][TPC_ROW_IDDISP].ToString() == idStr.ToString())
                            {
                                bInterno = true;
                                sRowID = dt1.Rows[ii]["TPC_ROW_ID"].ToString();
                                dt1.Rows[ii].Delete();
                                ++ii;
                            }
                            else
                            {
                                dt1.Rows[ii][TPC_ROW_POS] = ii;
                                ++ii;
                            }
                        }
                        // When the device has no row nothing is written, but the empty transaction
                        // still commits and the method returns true.
                        if (bInterno)
                        {
                            sDel = "DELETE FROM TPC_ROW_DETAILS WHERE (TPC_ROW_ID = @TPC_ROW_ID)";
                            cmd = new WTCommand(sDel, conn, t);
                            cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, (object)new Guid(sRowID));
                            cmd.ExecuteNonQuery();
                            da.update(dt1);
                        }


                        //THE END
                        t.Commit();
                        bProcessato = true;


                        //transazione
                    }
                    catch (System.Data.SqlClient.SqlException)
                    {
                        if (t != null) t.Rollback();
                        if (nTentativi < 300)
                        {
                            AutoResetEvent oEvent = new AutoResetEvent(false);
                            TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                            oEvent.WaitOne(span, false);
                            ++nTentativi;
                        }
                        else
                        {
                            ++nTentativi;
                        }
                    }
                    catch (DBConcurrencyException)
                    {
                        if (t != null) t.Rollback();
                        if (nTentativi < 300)
                        {
                            AutoResetEvent oEvent = new AutoResetEvent(false);
                            TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                            oEvent.WaitOne(span, false);
                            ++nTentativi;
                        }
                        else
                        {
                            ++nTentativi;
                        }
                    }
                    catch (Exception)
                    {
                        if (t != null) t.Rollback();
                        if (nTentativi < 300)
                        {
                            AutoResetEvent oEvent = new AutoResetEvent(false);
                            TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                            oEvent.WaitOne(span, false);
                            ++nTentativi;
                        }
                        else
                        {
                            ++nTentativi;
                        }
                    }
                    finally
                    {
                        if (t != null)
                        {
                            t.Dispose();
                            t = null;
                        }

                        if (conn != null && conn.State == ConnectionState.Open)
                            conn.Close();
                        if (conn != null)
                            conn.Dispose();
                        conn = null;
                    }
                }

                bRis = bProcessato;
            }
            catch
            {
                bRis = false;
            }

            return bRis;
        }

        /// <summary>
        /// Int64 form of the retrying removal: the device id is compared through Convert.ToInt64,
        /// so IDDISPOSITIVO values read before a match must be convertible; a failed conversion
        /// counts as a failed pass and is retried.
        /// </summary>
        public static bool EliminaStrumento(Int64 idStr, WTConnection connGlobal)
        {
            bool bRis = true;
            try
            {
                // soluzione complessa: scorro tutto la tabella e cambio le posizioni
                DataTable dt1 = new DataTable();

                // Same retry limits as the other loops: at most 301 passes, with a 2 s 10 ms wait
                // after each caught exception while the counter is below 300.
                WTTransaction t = null;
                int nTentativi = 0;
                bool bProcessato = false;

                while (!bProcessato && nTentativi <= 300)
                {
                    //ogni volta rifaccio la connessione
                    WTConnection conn = new WTConnection(connGlobal.connectionString);
                    if (conn.State != ConnectionState.Open)
                        conn.Open();
                    // ------------------------
                    t = conn.BeginTrans();

                    //transazione
                    try
                    {
                        string sDel = ROW_DEL;
                        WTDataAdapter da = new WTDataAdapter("SELECT * FROM TPC_ROW ORDER BY POS", conn);

                        WTCommand cmd = new WTCommand(sDel, conn);
                        cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
                        da.SetDeleteCommand(cmd);

                        sDel = "UPDATE TPC_ROW SET POS=@POS WHERE  (TPC_ROW_ID=@TPC_ROW_ID)";
                        cmd = new WTCommand(sDel, conn);
                        cmd.AddParameter("@POS", SqlDbType.Int, 4, TPC_ROW_POS);
                        cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
                        da.SetUpdateCommand(cmd);

                        da.SetTransaction(t);
                        da.Fill(dt1);

                        bool bInterno = false;
                        string sRowID = string.Empty;
                        int ii = 0;
                        // Same walk as the Guid overloads: rows before the match take their index,
                        // rows after it their index minus one.
                        while (ii < dt1.Rows.Count)
                        {
                            if (bInterno)
                            {
                                dt1.Rows[ii][TPC_ROW_POS] = ii - 1;
                                ++ii;
                            }
                            else if (Convert.ToInt64(dt1.Rows[ii][TPC_ROW_IDDISP]) == idStr)
                            {
                                bInterno = true;
                                sRowID = dt1.Rows[ii]["TPC_ROW_ID"].ToString();
                                dt1.Rows[ii].Delete();
                                ++ii;
                            }
                            else
                            {
                                dt1.Rows[ii][TPC_ROW_POS] = ii;
                                ++ii;
                            }
                        }
                        if (bInterno)
                        {
                            sDel = "DELETE FROM TPC_ROW_DETAILS WHERE (TPC_ROW_ID = @TPC_ROW_ID)";
                            cmd = new WTCommand(sDel, conn, t);
                            cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, (object)new Guid(sRowID));
                            cmd.ExecuteNonQuery();
                            da.update(dt1);
                        }


                        //THE END
                        t.Commit();
                        bProcessato = true;


                        //transazione
                    }
                    catch (System.Data.SqlClient.SqlException)
                    {
                        if (t != null) t.Rollback();
                        if (nTentativi < 300)
                        {
                            AutoResetEvent oEvent = new AutoResetEvent(false);
                            TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                            oEvent.WaitOne(span, false);
                            ++nTentativi;
                        }
                        else
                        {
                            ++nTentativi;
                        }
                    }
                    catch (DBConcurrencyException)
                    {
                        if (t != null) t.Rollback();
                        if (nTentativi < 300)
                        {
                            AutoResetEvent oEvent = new AutoResetEvent(false);
                            TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                            oEvent.WaitOne(span, false);
                            ++nTentativi;
                        }
                        else
                        {
                            ++nTentativi;
                        }
                    }
                    catch (Exception)
                    {
                        if (t != null) t.Rollback();
                        if (nTentativi < 300)
                        {
                            AutoResetEvent oEvent = new AutoResetEvent(false);
                            TimeSpan span = new TimeSpan(0, 0, 0, 2, 10);
                            oEvent.WaitOne(span, false);
                            ++nTentativi;
                        }
                        else
                        {
                            ++nTentativi;
                        }
                    }
                    finally
                    {
                        if (t != null)
                        {
                            t.Dispose();
                            t = null;
                        }

                        if (conn != null && conn.State == ConnectionState.Open)
                            conn.Close();
                        if (conn != null)
                            conn.Dispose();
                        conn = null;
                    }
                }

                bRis = bProcessato;
            }
            catch
            {
                bRis = false;
            }

            return bRis;
        }



        /// <summary>
        /// Counts TPC_ROW rows of every head whose device still exists in DISPOSITIVI_CORRENTI,
        /// reading without locks; any failure, including a failed cast of the scalar, gives 0, so 0
        /// can mean no rows or an error.
        /// </summary>
        public static int ContaStrumenti(WTConnection conn)
        {
            int sRis = 0;

            try
            {
                WTCommand cmd = new WTCommand(ROW_COUNT, conn);
                sRis = (int)cmd.ExecuteScalar();
            }
            catch
            {
                sRis = 0;
            }

            return sRis;
        }

        /// <summary>
        /// Static, stateless form of the editable load: it fills the caller's DataSet and hands
        /// back the three adapters and the head id. On failure it returns false and sets ds to
        /// null; sID may already hold a value by then.
        /// </summary>
        public static bool Load(string sConn, ref string sID, ref DataSet ds, ref WTDataAdapter daHead, ref WTDataAdapter daRow, ref WTDataAdapter daDetail, string sLingua)
        {
            bool bRis = false;
            sID = string.Empty;

            WTConnection conn = null;

            try
            {
                conn = new WTConnection(sConn);
                if (conn.State != ConnectionState.Open)
                    conn.Open();
                DataTable dt1 = new DataTable();
                string s1 = "SELECT * FROM TPC_HEAD  ORDER BY TPC_DESCRI";
                WTDataAdapter da = new WTDataAdapter(s1, conn);
                da.Fill(dt1);

                // Only a single head is loaded: with exactly one head its id is used, while with
                // none or several a new random id is made, so the head, row and detail tables come
                // back with no rows.
                if (dt1.Rows.Count == 1)
                    sID = dt1.Rows[0]["TPC_ID"].ToString();
                else
                    sID = System.Guid.NewGuid().ToString();

                string s = HEAD_SEL_SINGLE;
                daHead = new WTDataAdapter(s, conn);
                // The same parameter layout as the instance Load, so the returned adapters can be
                // used for saving the same way.
                daHead.AddSelectParameter("TPC_ID", SqlDbType.UniqueIdentifier, new Guid(sID));

                string sIns = HEAD_INS;
                WTCommand cmd = new WTCommand(sIns, conn);
                cmd.AddParameter("@TPC_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ID");
                cmd.AddParameter("@TPC_DESCRI", SqlDbType.VarChar, 1000, TPC_HEAD_DESCRI);
                cmd.AddParameter("@TPC_ATTIVA", SqlDbType.VarChar, 1, TPC_HEAD_ATTIVA);
                daHead.SetInsertCommand(cmd);

                string sUp = HEAD_UP;
                cmd = new WTCommand(sUp, conn);
                cmd.AddParameter("@TPC_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ID");
                cmd.AddParameter("@TPC_DESCRI", SqlDbType.VarChar, 1000, TPC_HEAD_DESCRI);
                cmd.AddParameter("@TPC_ATTIVA", SqlDbType.VarChar, 1, TPC_HEAD_ATTIVA);
                daHead.SetUpdateCommand(cmd);

                string sDel = HEAD_DEL;
                cmd = new WTCommand(sDel, conn);
                cmd.AddParameter("@TPC_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ID");
                daHead.SetDeleteCommand(cmd);

                s = ROW_SEL;
                daRow = new WTDataAdapter(s, conn);
                daRow.AddSelectParameter("TPC_ID", SqlDbType.UniqueIdentifier, new Guid(sID));

                sIns = ROW_INS;
                cmd = new WTCommand(sIns, conn);
                cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
                cmd.AddParameter("@TPC_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ID");
                cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, TPC_ROW_IDDISP);
                cmd.AddParameter("@POS", SqlDbType.Int, 4, TPC_ROW_POS);
                daRow.SetInsertCommand(cmd);

                sUp = ROW_UP;
                cmd = new WTCommand(sUp, conn);
                cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
                cmd.AddParameter("@TPC_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ID");
                cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, TPC_ROW_IDDISP);
                cmd.AddParameter("@POS", SqlDbType.Int, 4, TPC_ROW_POS);
                daRow.SetUpdateCommand(cmd);

                sDel = ROW_DEL;
                cmd = new WTCommand(sDel, conn);
                cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
                daRow.SetDeleteCommand(cmd);

                // The editable load's detail query: each reading comes once, described in sLingua.
                s = DETAIL_SEL;
                daDetail = new WTDataAdapter(s, conn);
                daDetail.AddSelectParameter("TPC_ID", SqlDbType.UniqueIdentifier, new Guid(sID));
                daDetail.AddSelectParameter("IDLingua", SqlDbType.VarChar, sLingua);

                sIns = DETAIL_INS;
                cmd = new WTCommand(sIns, conn);
                cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
                cmd.AddParameter("@MIS_ID", SqlDbType.UniqueIdentifier, 16, TPC_ROW_DETAILS_MIS);
                cmd.AddParameter("@MIS_POS", SqlDbType.Int, 4, TPC_ROW_DETAILS_POS);
                cmd.AddParameter("@MIS_VISIBLE", SqlDbType.Bit, 1, TPC_ROW_DETAILS_VIS);
                daDetail.SetInsertCommand(cmd);

                sUp = DETAIL_UP;
                cmd = new WTCommand(sUp, conn);
                cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
                cmd.AddParameter("@MIS_ID", SqlDbType.UniqueIdentifier, 16, TPC_ROW_DETAILS_MIS);
                cmd.AddParameter("@MIS_POS", SqlDbType.Int, 4, TPC_ROW_DETAILS_POS);
                cmd.AddParameter("@MIS_VISIBLE", SqlDbType.Bit, 1, TPC_ROW_DETAILS_VIS);
                daDetail.SetUpdateCommand(cmd);

                sDel = DETAIL_DEL;
                cmd = new WTCommand(sDel, conn);
                cmd.AddParameter("@TPC_ROW_ID", SqlDbType.UniqueIdentifier, 16, "TPC_ROW_ID");
                cmd.AddParameter("@MIS_ID", SqlDbType.UniqueIdentifier, 16, TPC_ROW_DETAILS_MIS);
                daDetail.SetDeleteCommand(cmd);

                // A reused DataSet keeps its tables but loses its relations and rows, so the
                // relation added below does not clash with an earlier one.
                if (ds == null)
                    ds = new DataSet();
                else
                {
                    ds.Relations.Clear();
                    ds.Clear();
                }

                daRow.Fill(ds, TABLE_ROW);
                daDetail.Fill(ds, TABLE_DETAIL);
                daHead.Fill(ds, TABLE_HEAD);
                    
                //aggiungo la chiave primaria
                DataColumn[] dcPK = new DataColumn[1];
                // As in the instance Load, a device repeated in the row table makes this throw,
                // and the method returns false with ds null.
                dcPK[0] =ds.Tables[TABLE_ROW].Columns[TPC_ROW_IDDISP];
                ds.Tables[TABLE_ROW].PrimaryKey = dcPK;

                ds.Relations.Add(ds.Tables[TABLE_ROW].Columns["TPC_ROW_ID"], ds.Tables[TABLE_DETAIL].Columns["TPC_ROW_ID"]);

                bRis = true;
            }
            catch
            {
                if (ds != null)
                {
                    ds.Clear();
                    ds.Dispose();
                    ds = null;
                }

                bRis = false;
            }
            finally
            {
                // The connection is closed before returning, so the adapters handed back refer to
                // a closed connection; they must be given an open connection before they are used
                // to write.
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }

            return bRis;
        }

        /// <summary>
        /// Fills four tables of ds (nodes, ports, devices, readings) for the devices either inside
        /// the loaded head (bIN true) or outside it (bIN false), then adds keys and the NP, PS and
        /// SM relations. Any failure is thrown on to the caller after the connection is closed.
        /// </summary>
        void AccediInfoStr(DataSet ds, bool bIN, string idLingua)
        {
            // Relations are cleared first so that calling this again on the same DataSet does not
            // add NP, PS and SM a second time.
            if (ds.Relations.Count > 0)
                ds.Relations.Clear();

            WTConnection conn = null;

            try
            {
                conn = new WTConnection(_conn.connectionString);
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                string s;
                // The outside case left-joins the head's rows and keeps devices with no match
                // (TPC.IDDISPOSITIVO IS NULL); the inside case inner-joins them. The same pattern
                // repeats in the three queries below.
                if (!bIN)
                {
                    s = "SELECT NODI.NOME, DISPOSITIVI_CORRENTI.IDNODO " +
                        "FROM DISPOSITIVI_CORRENTI INNER JOIN NODI ON DISPOSITIVI_CORRENTI.IDNODO = NODI.IDNODO LEFT OUTER JOIN (SELECT IDDISPOSITIVO FROM TPC_ROW WHERE (TPC_ID = @ID)) AS TPC ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = TPC.IDDISPOSITIVO " +
                        "WHERE (TPC.IDDISPOSITIVO IS NULL) AND (DISPOSITIVI_CORRENTI.IDNODO <> '00000000-0000-0000-0000-000000000000') " +
                        "GROUP BY NODI.NOME, DISPOSITIVI_CORRENTI.IDNODO";
                }
                else
                {
                    s = "SELECT NODI.NOME, DISPOSITIVI_CORRENTI.IDNODO " +
                        "FROM DISPOSITIVI_CORRENTI INNER JOIN NODI ON DISPOSITIVI_CORRENTI.IDNODO = NODI.IDNODO INNER JOIN (SELECT IDDISPOSITIVO FROM TPC_ROW WHERE (TPC_ID = @ID)) AS TPC ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = TPC.IDDISPOSITIVO " +
                        " GROUP BY NODI.NOME, DISPOSITIVI_CORRENTI.IDNODO";
                }
                
                WTDataAdapter da = new WTDataAdapter(s, conn);
                // _sID is the head loaded last; new Guid throws here if it does not hold a GUID
                // string, and the exception goes to the caller.
                da.AddSelectParameter("@ID", SqlDbType.UniqueIdentifier, new Guid(_sID));
                da.Fill(ds, TABLE_NODO);

                if (!bIN)
                {
                    // Grouping by node and port gives one row per pair, which the two-column key
                    // below needs.
                    s = "SELECT DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.IDNODO " +
                        "FROM DISPOSITIVI_CORRENTI LEFT OUTER JOIN (SELECT IDDISPOSITIVO FROM TPC_ROW WHERE (TPC_ID = @ID)) AS TPC ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = TPC.IDDISPOSITIVO " +
                        "WHERE (TPC.IDDISPOSITIVO IS NULL) AND (DISPOSITIVI_CORRENTI.IDNODO <> '00000000-0000-0000-0000-000000000000') " +
                        "GROUP BY DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA";
                }
                else
                {
                    s = "SELECT DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.IDNODO " +
                        "FROM DISPOSITIVI_CORRENTI INNER JOIN (SELECT IDDISPOSITIVO FROM TPC_ROW WHERE (TPC_ID = @ID)) AS TPC ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = TPC.IDDISPOSITIVO " +
                        " GROUP BY DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA";
                }
                
                da = new WTDataAdapter(s, conn);
                da.AddSelectParameter("@ID", SqlDbType.UniqueIdentifier, new Guid(_sID));
                da.Fill(ds, TABLE_COM);

                if (!bIN)
                {
                    // One row per device, with the node and port columns the PS relation uses to
                    // link it to its port.
                    s = "SELECT DISPOSITIVI_CORRENTI.IDDISPOSITIVO, DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI.DESCRI " +
                        "FROM DISPOSITIVI_CORRENTI LEFT OUTER JOIN (SELECT IDDISPOSITIVO FROM TPC_ROW WHERE (TPC_ID = @ID)) AS TPC ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = TPC.IDDISPOSITIVO " +
                        "WHERE (TPC.IDDISPOSITIVO IS NULL) AND (DISPOSITIVI_CORRENTI.IDNODO <> '00000000-0000-0000-0000-000000000000')";
                }
                else
                {
                    s =
                        "SELECT DISPOSITIVI_CORRENTI.IDDISPOSITIVO, DISPOSITIVI_CORRENTI.IDNODO, DISPOSITIVI_CORRENTI.PORTA, DISPOSITIVI_CORRENTI.INDIRIZZO_NR, DISPOSITIVI_CORRENTI.DESCRI " +
                            "FROM DISPOSITIVI_CORRENTI INNER JOIN (SELECT IDDISPOSITIVO FROM TPC_ROW WHERE (TPC_ID = @ID)) AS TPC ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = TPC.IDDISPOSITIVO";
                }
                
                da = new WTDataAdapter(s, conn);
                da.AddSelectParameter("@ID", SqlDbType.UniqueIdentifier, new Guid(_sID));
                da.Fill(ds, TABLE_STR);

                if (!bIN)
                {
                    // For devices outside the head the detail table has no TPC_ROW_ID, MIS_POS or
                    // MIS_VISIBLE, so fixed values (NULL, 0, true) are selected under those names,
                    // giving both DataSets the same reading columns as the inside case.
                    s = "SELECT DISPOSITIVI_CORRENTI_DETTAGLIO.ID as MIS_ID, DETTAGLIO_DESCRI.DESCRI,DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI.IDDISPOSITIVO, NULL AS TPC_ROW_ID, 0 AS MIS_POS, CAST(1 AS bit) AS MIS_VISIBLE " +
                        "FROM DISPOSITIVI_CORRENTI INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO INNER JOIN DETTAGLIO_DESCRI ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI = DETTAGLIO_DESCRI.IDDESCRI LEFT OUTER JOIN (SELECT IDDISPOSITIVO FROM TPC_ROW WHERE (TPC_ID = @ID)) AS TPC ON DISPOSITIVI_CORRENTI.IDDISPOSITIVO = TPC.IDDISPOSITIVO " +
                        "WHERE ((TPC.IDDISPOSITIVO IS NULL) AND (DETTAGLIO_DESCRI.IDLINGUA = @IDLINGUA) AND (NOT (DISPOSITIVI_CORRENTI_DETTAGLIO.DISPLAYNR IS NULL))  AND (DISPOSITIVI_CORRENTI.IDNODO <> '00000000-0000-0000-0000-000000000000'))";

                    da = new WTDataAdapter(s, conn);
                    da.AddSelectParameter("@ID", SqlDbType.UniqueIdentifier, new Guid(_sID));
                    da.AddSelectParameter("@IDLINGUA", SqlDbType.VarChar, idLingua);
                    da.Fill(ds, TABLE_MIS);
                }
                else
                {
                    // This query returns the readings of the rows of the loaded panel only, and
                    // the SM relation ties them to devices loaded above.
                    s = "SELECT TPC_ROW_DETAILS.MIS_ID, DETTAGLIO_DESCRI.DESCRI,DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO, TPC_ROW_DETAILS.TPC_ROW_ID, TPC_ROW_DETAILS.MIS_POS, TPC_ROW_DETAILS.MIS_VISIBLE " +
                           "FROM DETTAGLIO_DESCRI INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON DETTAGLIO_DESCRI.IDDESCRI = DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI INNER JOIN TPC_ROW_DETAILS ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = TPC_ROW_DETAILS.MIS_ID INNER JOIN TPC_ROW ON TPC_ROW_DETAILS.TPC_ROW_ID = TPC_ROW.TPC_ROW_ID " +
                           "WHERE (DETTAGLIO_DESCRI.IDLINGUA = @IDLINGUA) AND (TPC_ROW.TPC_ID = @ID)";

                    da = new WTDataAdapter(s, conn);
                    da.AddSelectParameter("@ID", SqlDbType.UniqueIdentifier, new Guid(_sID));
                    da.AddSelectParameter("@IDLINGUA", SqlDbType.VarChar, idLingua);
                    da.Fill(ds, TABLE_MIS);
                }
                
                // Primary keys are set after all fills. A duplicate node, port pair, device or
                // reading throws here, and the failure is passed on to the caller.
                DataColumn[] dcPK = new DataColumn[1];
                dcPK[0] = ds.Tables[TABLE_NODO].Columns["IDNODO"];
                ds.Tables[TABLE_NODO].PrimaryKey = dcPK;

                // A port is identified by node and port together; the same two columns form the
                // parent side of the PS relation.
                DataColumn[] dcPKPor = new DataColumn[2];
                dcPKPor[0] = ds.Tables[TABLE_COM].Columns["IDNODO"];
                dcPKPor[1] = ds.Tables[TABLE_COM].Columns["PORTA"];
                ds.Tables[TABLE_COM].PrimaryKey = dcPKPor;

                DataColumn[] dcPK1 = new DataColumn[1];
                dcPK1[0] = ds.Tables[TABLE_STR].Columns[TPC_ROW_IDDISP];
                ds.Tables[TABLE_STR].PrimaryKey = dcPK1;
                DataColumn[] dcPKSTR = new DataColumn[1];
                dcPKSTR[0] = ds.Tables[TABLE_MIS].Columns[TPC_ROW_DETAILS_MIS];
                ds.Tables[TABLE_MIS].PrimaryKey = dcPKSTR;


                //aggiungo relazioni

                ds.Relations.Add("NP", ds.Tables[TABLE_NODO].Columns["IDNODO"], ds.Tables[TABLE_COM].Columns["IDNODO"]);

                // NP links each node to its ports and PS links each node and port pair to its
                // devices; both create constraints, so a port whose node is missing, or a device
                // whose pair is missing, makes the add throw.
                DataColumn[] dcParent = new DataColumn[2];
                dcParent[0] = ds.Tables[TABLE_COM].Columns["IDNODO"];
                dcParent[1] = ds.Tables[TABLE_COM].Columns["PORTA"];
                DataColumn[] dcChild = new DataColumn[2];
                dcChild[0] = ds.Tables[TABLE_STR].Columns["IDNODO"];
                dcChild[1] = ds.Tables[TABLE_STR].Columns["PORTA"];

                ds.Relations.Add("PS", dcParent, dcChild);
                // Every reading must belong to a device in TABLE_STR, or this add throws and the
                // failure is passed on to the caller.
                ds.Relations.Add("SM", ds.Tables[TABLE_STR].Columns[TPC_ROW_IDDISP], ds.Tables[TABLE_MIS].Columns[TPC_ROW_IDDISP]);



            }
            catch
            {
                // The exception is thrown on unchanged; the finally block still closes the
                // connection before it reaches the caller.
                throw;
            }
            finally
            {
                // The connection is opened and closed within this call, so the filled DataSet
                // holds no open connection.
                if (conn != null)
                {
                    conn.Close();
                    conn.Dispose();
                    conn = null;
                }
            }
        }



		/// <summary>
		/// The trailing space lets Load(bool) append WHERE and ORDER BY text directly.
		/// </summary>
		private const string HEAD_SEL_ALL     = "SELECT * FROM TPC_HEAD ";
		/// <summary>
		/// Selects one head; used with a TPC_ID parameter by both Load methods.
		/// </summary>
		private const string HEAD_SEL_SINGLE = "SELECT * FROM TPC_HEAD WHERE (TPC_ID=@TPC_ID)";
		private const string HEAD_INS        = "INSERT INTO TPC_HEAD (TPC_ID, TPC_DESCRI, TPC_ATTIVA) VALUES (@TPC_ID, @TPC_DESCRI, @TPC_ATTIVA)";
		private const string HEAD_DEL        = "DELETE FROM TPC_HEAD WHERE (TPC_ID=@TPC_ID)";
		/// <summary>
		/// The update changes description and active flag only; TPC_ID is the key in the WHERE
		/// clause.
		/// </summary>
		private const string HEAD_UP         = "UPDATE TPC_HEAD SET TPC_DESCRI=@TPC_DESCRI, TPC_ATTIVA=@TPC_ATTIVA WHERE (TPC_ID=@TPC_ID)";


        /// <summary>
        /// DispPath is node name, port and address joined with a backslash. The address is cast to
        /// VarChar(20), so every address is kept whole. AVVIATO comes from a left join
        /// and is null for devices with no entry.
        /// </summary>
        private const string ROW_SEL                = "SELECT TPC_ROW.TPC_ROW_ID, TPC_ROW.TPC_ID, TPC_ROW.IDDISPOSITIVO, TPC_ROW.POS, DISPOSITIVI_CORRENTI.DESCRI, NODI.NOME + '\\' + DISPOSITIVI_CORRENTI.PORTA + '\\' + CAST(DISPOSITIVI_CORRENTI.INDIRIZZO_NR AS VarChar(20)) AS DispPath, DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.AVVIATO, DISPOSITIVI_CORRENTI.Is_IO " +
                                                      "FROM TPC_ROW INNER JOIN DISPOSITIVI_CORRENTI ON TPC_ROW.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO INNER JOIN NODI ON DISPOSITIVI_CORRENTI.IDNODO = NODI.IDNODO LEFT OUTER JOIN " +
                                                      "dbo.DISPOSITIVI_CORRENTI_CICLIPIANIFICATI ON dbo.TPC_ROW.IDDISPOSITIVO = dbo.DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDDISPOSITIVO " +
                                                      "WHERE (TPC_ID=@TPC_ID) ORDER BY POS";
		/// <summary>
		/// Insert text shared by the row adapters and by AccodaNuovoStrumento, which sets the four
		/// parameters itself.
		/// </summary>
		private const string ROW_INS                = "INSERT INTO TPC_ROW (TPC_ROW_ID, TPC_ID, IDDISPOSITIVO, POS) VALUES (@TPC_ROW_ID, @TPC_ID, @IDDISPOSITIVO, @POS)";
		/// <summary>
		/// Delete by row id, used as the row adapters' delete command and by every EliminaStrumento
		/// overload.
		/// </summary>
		private const string ROW_DEL                = "DELETE FROM TPC_ROW WHERE (TPC_ROW_ID=@TPC_ROW_ID)";
        /// <summary>
        /// TPC_ROW_ID stays fixed while head, device and position can all change.
        /// </summary>
        private const string ROW_UP                 = "UPDATE TPC_ROW SET TPC_ID=@TPC_ID, IDDISPOSITIVO=@IDDISPOSITIVO, POS=@POS WHERE (TPC_ROW_ID=@TPC_ROW_ID)";
        /// <summary>
        /// Counts rows across every head, joined to existing devices and read WITH (NOLOCK); used
        /// by ContaStrumenti.
        /// </summary>
        private const string ROW_COUNT              = "SELECT COUNT(POS) AS NR_ELEMENT FROM TPC_ROW WITH(NOLOCK) INNER JOIN " +
                                                        "DISPOSITIVI_CORRENTI WITH (NOLOCK) ON TPC_ROW.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO ";


        private const string DETAIL_SEL_FORTPC      = "SELECT TPC_ROW_DETAILS.TPC_ROW_ID, TPC_ROW_DETAILS.MIS_ID, TPC_ROW_DETAILS.MIS_POS, DETTAGLIO_DESCRI.DESCRI,  DISPOSITIVI_CORRENTI_DETTAGLIO.UDM " +
                                                        "FROM DETTAGLIO_DESCRI WITH (NOLOCK) INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON DETTAGLIO_DESCRI.IDDESCRI = DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI INNER JOIN TPC_ROW_DETAILS INNER JOIN TPC_ROW ON TPC_ROW.TPC_ROW_ID = TPC_ROW_DETAILS.TPC_ROW_ID ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = TPC_ROW_DETAILS.MIS_ID " +
                                                        "WHERE ((DETTAGLIO_DESCRI.IDLINGUA = @IDLingua) AND (TPC_ROW.TPC_ID=@TPC_ID) AND (TPC_ROW_DETAILS.MIS_VISIBLE=1))";

        /// <summary>
        /// Editable detail query: every reading of the head's rows, visible or not, with
        /// MIS_VISIBLE so it can be saved back.
        /// </summary>
        private const string DETAIL_SEL             = "SELECT TPC_ROW_DETAILS.TPC_ROW_ID, TPC_ROW_DETAILS.MIS_ID, TPC_ROW_DETAILS.MIS_POS, DETTAGLIO_DESCRI.DESCRI, TPC_ROW_DETAILS.MIS_VISIBLE " +
                                                        "FROM DETTAGLIO_DESCRI WITH (NOLOCK) INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON DETTAGLIO_DESCRI.IDDESCRI = DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI INNER JOIN TPC_ROW_DETAILS INNER JOIN TPC_ROW ON TPC_ROW.TPC_ROW_ID = TPC_ROW_DETAILS.TPC_ROW_ID ON DISPOSITIVI_CORRENTI_DETTAGLIO.ID = TPC_ROW_DETAILS.MIS_ID " +
                                                        "WHERE ((DETTAGLIO_DESCRI.IDLINGUA = @IDLingua) AND (TPC_ROW.TPC_ID=@TPC_ID))";

        /// <summary>
        /// Insert text shared by the detail adapters and by both AccodaNuovoStrumento overloads.
        /// </summary>
        private const string DETAIL_INS             = "INSERT INTO TPC_ROW_DETAILS (TPC_ROW_ID, MIS_POS, MIS_ID, MIS_VISIBLE) " +
                                                        "VALUES (@TPC_ROW_ID, @MIS_POS, @MIS_ID, @MIS_VISIBLE)";

        /// <summary>
        /// A detail is removed by its pair of row id and reading id.
        /// </summary>
        private const string DETAIL_DEL             = "DELETE FROM TPC_ROW_DETAILS WHERE (TPC_ROW_ID=@TPC_ROW_ID AND MIS_ID=@MIS_ID)";
        /// <summary>
        /// MIS_ID appears both in SET and in WHERE with one parameter, so an update can change
        /// position and visibility but never the reading itself.
        /// </summary>
        private const string DETAIL_UP              = "UPDATE TPC_ROW_DETAILS SET MIS_POS=@MIS_POS, MIS_ID=@MIS_ID, MIS_VISIBLE=@MIS_VISIBLE " +
                                                        "WHERE (TPC_ROW_ID=@TPC_ROW_ID AND MIS_ID=@MIS_ID)";

        private const string SEL_ICONS              = "SELECT TPC_ROW.TPC_ROW_ID, CASE DISPOSITIVI_CORRENTI.IS_IO WHEN 'N' THEN DETTAGLIO_DESCRI.DESCRI ELSE DISPOSITIVI_CORRENTI_DETTAGLIO.Nome END AS DESCRI, " +
                                                          "DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONATPCNR, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, DISPOSITIVI_CORRENTI_DETTAGLIO.VALORE, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONAPR " +
                                                        "FROM DETTAGLIO_DESCRI WITH (NOLOCK) INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON DETTAGLIO_DESCRI.IDDESCRI = DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI INNER JOIN TPC_ROW ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = TPC_ROW.IDDISPOSITIVO INNER JOIN DISPOSITIVI_CORRENTI ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO " +
                                                        "WHERE (DETTAGLIO_DESCRI.IDLINGUA = @IDLingua) AND (TPC_ROW.TPC_ID = @TPC_ID) AND " +
		                                                "((DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO = 'O' OR DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO = 'I') OR " +
		                                                "(DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO = 'A' AND DISPOSITIVI_CORRENTI.IS_IO = 'S')) AND " +
		                                                "(DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA = 'S') AND (DISPOSITIVI_CORRENTI_DETTAGLIO.ICONATPCNR IS NOT NULL) " +
	                                                    "ORDER BY TPC_ROW.IDDISPOSITIVO, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS";

        private const string SEL_ICONS_DISP         = "SELECT TPC_ROW.TPC_ROW_ID, CASE DISPOSITIVI_CORRENTI.IS_IO WHEN 'N' THEN DETTAGLIO_DESCRI.DESCRI ELSE DISPOSITIVI_CORRENTI_DETTAGLIO.Nome END AS DESCRI, " +
                                                        "DISPOSITIVI_CORRENTI_DETTAGLIO.ID, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONATPCNR, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS, DISPOSITIVI_CORRENTI_DETTAGLIO.VALORE, DISPOSITIVI_CORRENTI_DETTAGLIO.ICONAPR " +
                                                        "FROM DETTAGLIO_DESCRI WITH(NOLOCK) INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO ON DETTAGLIO_DESCRI.IDDESCRI = DISPOSITIVI_CORRENTI_DETTAGLIO.IDDESCRI INNER JOIN TPC_ROW ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = TPC_ROW.IDDISPOSITIVO INNER JOIN DISPOSITIVI_CORRENTI ON DISPOSITIVI_CORRENTI_DETTAGLIO.IDDISPOSITIVO = DISPOSITIVI_CORRENTI.IDDISPOSITIVO " +
                                                        "WHERE (DETTAGLIO_DESCRI.IDLINGUA = @IDLingua) AND (TPC_ROW.TPC_ID = @TPC_ID) AND (DISPOSITIVI_CORRENTI.IDDISPOSITIVO = @IDDISPOSITIVO) AND " +
		                                                "((DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO = 'O' OR DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO = 'I') OR " +
		                                                "(DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO = 'A' AND DISPOSITIVI_CORRENTI.IS_IO = 'S')) AND " +
		                                                "(DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA = 'S') AND (DISPOSITIVI_CORRENTI_DETTAGLIO.ICONATPCNR IS NOT NULL) " +
	                                                    "ORDER BY TPC_ROW.IDDISPOSITIVO, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.ORDINE_VIS";


		//HEAD
        public const string TPC_HEAD_ID = "TPC_ID";
        /// <summary>
        /// Column names as they come back from the head queries and as used by the head command
        /// parameters.
        /// </summary>
        public const string TPC_HEAD_DESCRI = "TPC_DESCRI";
        public const string TPC_HEAD_ATTIVA = "TPC_ATTIVA";

		//ROW
        public const string TPC_ROW_ID = "TPC_ROW_ID";
        /// <summary>
        /// Same text as TPC_HEAD_ID, since the row table carries the head id under the same column
        /// name.
        /// </summary>
        public const string TPC_ROW_HEADID = "TPC_ID";
        /// <summary>
        /// Also the key column of the row table, the STR table key and the SM relation column.
        /// </summary>
        public const string TPC_ROW_IDDISP = "IDDISPOSITIVO";
        public const string TPC_ROW_POS = "POS";
        public const string TPC_ROW_PATH = "DispPath";
        /// <summary>
        /// DESCRI comes from DISPOSITIVI_CORRENTI in ROW_SEL; TPC_ROW_DETAILS_NOME has the same
        /// text but refers to the reading description.
        /// </summary>
        public const string TPC_ROW_NOME = "DESCRI";
        public const string TPC_ROW_AVVIATO = "AVVIATO";
        public const string TPC_ROW_ISIO = "Is_IO";

        //ROWDETAIL
        public const string TPC_ROW_DETAILS_ID = "TPC_ROW_ID";
        /// <summary>
        /// Detail column names; TPC_ROW_DETAILS_ID equals TPC_ROW_ID, which is the column the ROW
        /// to DET relation joins on.
        /// </summary>
        public const string TPC_ROW_DETAILS_POS = "MIS_POS";
        public const string TPC_ROW_DETAILS_MIS = "MIS_ID";
        public const string TPC_ROW_DETAILS_VIS = "MIS_VISIBLE";
        public const string TPC_ROW_DETAILS_NOME = "DESCRI";
        public const string TPC_ROW_DETAILS_UDM = "UDM";


        //NOMI TABELLE
        public const string TABLE_HEAD = "HEAD";
        /// <summary>
        /// These are DataTable names inside the DataSet, not database table names.
        /// </summary>
        public const string TABLE_ROW = "ROW";
        public const string TABLE_DETAIL = "DET";
        public const string TABLE_ICONE = "ICONE";
        

        //per uso singola mappa
        public const string TABLE_NODO = "NODO";
        /// <summary>
        /// Tables filled by AccediInfoStr for the two DataSets returned by Strumenti.
        /// </summary>
        public const string TABLE_COM = "COM";
        public const string TABLE_STR = "STR";
        public const string TABLE_MIS = "MIS";


        /// <summary>
        /// Source of the connection string for the connections the instance methods open.
        /// </summary>
        DBConnection _conn;
		/// <summary>
		/// Built by Load(string, bool, string); on editable loads they carry the write commands
		/// that Save uses after rebinding them to a new connection.
		/// </summary>
		WTDataAdapter _daHead;
		WTDataAdapter _daRow;
		WTDataAdapter _daDetail;
		/// <summary>
		/// Replaced or reset by each Load and set to null after a failed one, so Save, Undo and
		/// Strumenti must tolerate a null here.
		/// </summary>
		DataSet _ds = new DataSet();
		/// <summary>
		/// Empty until a Load succeeds; Strumenti and AccediInfoStr use it as the head id.
		/// </summary>
		string _sID = string.Empty;
		/// <summary>
		/// True blocks Save; false only after a successful editable Load.
		/// </summary>
		bool _bReadOnly = true;
		/// <summary>
		/// Language used by Strumenti, replaced by the sLingua of each successful Load.
		/// </summary>
		string _sLingua = "IT";
	}
}
