/*
 * Reads and writes operating cycles in SQL Server. It lists cycles by language or by device, loads
 * one cycle with its phases and their parameter details into DataSets, and saves, undoes or
 * deletes them. CaricaCiclo must run first: it builds the three adapters and their commands, then
 * fills the CICLO table of _ds and the FASI and DETTAGLIO tables of _dsDett, linked by IDFASE.
 * Nuovo and direct edits change those tables in memory, Undo rejects the edits, and Salva writes
 * them back in one transaction. Salva and DeleteCiclo open a fresh connection for each attempt and
 * retry a deadlocked transaction after a pause.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using DBLibrary.Connessione;
namespace DBLibrary.Dati
{
	/// <summary>
	/// Gestione dei cicli, delle fasi e del dettaglio delle fasi.
	/// </summary>
	public class dtCicli
	{
		// strings sql per recupero informazioni
		private const string SEL_ELENCO = "SELECT CICLI.IDCICLO, CICLI.IDMODULO, CICLI.NOME, CICLI.DESCRI, CASE CICLI.INUSO WHEN 'S' THEN  1 ELSE 0 END as INUSO, MODULI_DESCRI.DESCRI AS STRUMENTO FROM CICLI INNER JOIN MODULI_DESCRI WITH (NOLOCK) ON CICLI.IDMODULO = MODULI_DESCRI.IDMODULO ";
		/// <summary>
		/// Cycles for one device. The first branch matches cycles of the device's module when the
		/// device has no VAL_MOD, and the second matches those whose MOD equals the device's
		/// VAL_MOD; UNION drops rows that both branches find. The result is wrapped as InfoCiclo so
		/// that a WHERE on INUSO and the ORDER BY can be appended after it.
		/// </summary>
		private const string SEL_ELENCO_DISPOSITIVO = "SELECT IDCICLO, NOME, INUSO FROM " +
													  "(SELECT CICLI.IDCICLO, CICLI.NOME, CICLI.INUSO FROM CICLI INNER JOIN DISPOSITIVI_CORRENTI ON CICLI.IDMODULO = DISPOSITIVI_CORRENTI.IDMODULO WHERE (DISPOSITIVI_CORRENTI.VAL_MOD IS NULL) AND (DISPOSITIVI_CORRENTI.IDDISPOSITIVO = @IDDISP) " +
													  "UNION " +
													  "SELECT CICLI_1.IDCICLO, CICLI_1.NOME, CICLI_1.INUSO FROM CICLI AS CICLI_1 INNER JOIN DISPOSITIVI_CORRENTI AS DISPOSITIVI_CORRENTI_1 ON CICLI_1.IDMODULO = DISPOSITIVI_CORRENTI_1.IDMODULO AND CICLI_1.MOD = DISPOSITIVI_CORRENTI_1.VAL_MOD WHERE (DISPOSITIVI_CORRENTI_1.IDDISPOSITIVO = @IDDISP)) AS InfoCiclo ";
		/// <summary>
		/// Appended last by both list methods; it starts with a space so it joins onto the text
		/// before it.
		/// </summary>
		private const string SEL_ORDER		  = " ORDER BY NOME ";

		/// <summary>
		/// Returns the cycle's id once for each planned entry of it marked AVVIATO = 'S'; Avviato
		/// only checks whether any row comes back.
		/// </summary>
		private const string SEL_CICLI_AVVIATI =
			"SELECT CICLI.IDCICLO FROM CICLI INNER JOIN DISPOSITIVI_CORRENTI_CICLIPIANIFICATI ON CICLI.IDCICLO = DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.IDCICLO WHERE (CICLI.IDCICLO = @IDCICLO) AND (DISPOSITIVI_CORRENTI_CICLIPIANIFICATI.AVVIATO = 'S')";

		// strings sql per la gestione della TABELLA CICLI
		private const string CIC_SEL	  = "SELECT * FROM CICLI ";
		/// <summary>
		/// IDMODULO is written only here; CIC_UP leaves it out, so a cycle keeps its module after
		/// insertion.
		/// </summary>
		private const string CIC_INS	  = "INSERT INTO CICLI (IDCICLO, IDMODULO, NOME, DESCRI, INUSO, MOD) VALUES (@IDCICLO, @IDMODULO, @NOME, @DESCRI, @INUSO, @MOD)";
		private const string CIC_DEL	  = "DELETE FROM CICLI WHERE (IDCICLO=@IDCICLO) ";
		private const string CIC_UP		  = "UPDATE CICLI SET NOME=@NOME, DESCRI=@DESCRI, INUSO=@INUSO, MOD=@MOD WHERE (IDCICLO=@IDCICLO)";

		// strings sql per la gestione della TABELLA CICLI_FASI
		private const string FASI_SEL	  = "SELECT * FROM CICLI_FASI ";
		/// <summary>
		/// Appended after the cycle filter so that phases load in FASE order.
		/// </summary>
		private const string FASI_SEL_GROUP	  =" ORDER BY FASE ";
		private const string FASI_INS	  = "INSERT INTO CICLI_FASI (IDFASE, IDCICLO, FASE, DESCRI, DURATA) VALUES (@IDFASE, @IDCICLO, @FASE, @DESCRI, @DURATA)";
		private const string FASI_DEL	  = "DELETE FROM CICLI_FASI WHERE (IDFASE=@IDFASE) ";
		/// <summary>
		/// Removes every phase of a cycle; DeleteCiclo runs it only after the detail rows are gone.
		/// </summary>
		private const string FASI_DELALL  = "DELETE FROM CICLI_FASI WHERE (IDCICLO=@IDCICLO) ";
		private const string FASI_UP	  = "UPDATE CICLI_FASI SET FASE=@FASE, DESCRI=@DESCRI, DURATA=@DURATA WHERE (IDFASE=@IDFASE)";

		// strings sql per la gestione della TABELLA CICLI_FASI_DETTAGLIO
		private const string DETT_SEL 	  = "SELECT CICLI_FASI_DETTAGLIO.* FROM CICLI_FASI_DETTAGLIO INNER JOIN CICLI_FASI ON CICLI_FASI_DETTAGLIO.IDFASE = CICLI_FASI.IDFASE ";
		private const string DETT_INS	 	  = "INSERT INTO CICLI_FASI_DETTAGLIO (IDDETT, IDFASE, IDVAR, TIPO, DECIMALI, VALORE, STEP, UDM, VAL_MAX, VAL_MIN, IDMIN, IDMAX, FORM_MIN, FORM_MAX) VALUES (@IDDETT, @IDFASE, @IDVAR, @TIPO, @DECIMALI, @VALORE, @STEP, @UDM, @VAL_MAX, @VAL_MIN, @IDMIN, @IDMAX, @FORM_MIN, @FORM_MAX)";
		private const string DETT_DEL 	 	  = "DELETE FROM CICLI_FASI_DETTAGLIO WHERE (IDDETT=@IDDETT) ";
		/// <summary>
		/// Finds a cycle's detail rows through their phases, so it only matches while the
		/// CICLI_FASI rows still exist; this is why DeleteCiclo runs it before FASI_DELALL.
		/// </summary>
		private const string DETT_DELALL 	  = "DELETE CICLI_FASI_DETTAGLIO FROM CICLI_FASI_DETTAGLIO INNER JOIN CICLI_FASI ON CICLI_FASI_DETTAGLIO.IDFASE = CICLI_FASI.IDFASE WHERE (CICLI_FASI.IDCICLO = @IDCICLO)";
		private const string DETT_UP 	 	  = "UPDATE CICLI_FASI_DETTAGLIO SET IDVAR=@IDVAR, TIPO=@TIPO, DECIMALI=@DECIMALI, VALORE=@VALORE, STEP=@STEP, UDM=@UDM, VAL_MAX=@VAL_MAX, VAL_MIN=@VAL_MIN, IDMIN=@IDMIN,IDMAX =@IDMAX, FORM_MIN=@FORM_MIN, FORM_MAX=@FORM_MAX WHERE (IDDETT=@IDDETT)";

		// costanti
		public const string CIC_IDCICLO		  	= "IDCICLO";
		/// <summary>
		/// Column names for callers that read the returned tables; several share the same text
		/// (IDCICLO, DESCRI, IDFASE) because a column of that name exists in more than one table.
		/// </summary>
		public const string CIC_IDMODULO		= "IDMODULO";
		public const string CIC_NOME			= "NOME";
		public const string CIC_DESCRI			= "DESCRI";
		public const string CIC_INUSO		  	= "INUSO";
		public const string CIC_STRUMENTO	  	= "STRUMENTO";
		public const string CIC_MOD		  		= "MOD";
		public const string FASE_IDFASE		  	= "IDFASE";
		public const string FASE_IDCICLO	  	= "IDCICLO";
		public const string FASE_FASE		  	= "FASE";
		public const string FASE_DESCRI		  	= "DESCRI";
		public const string FASE_DURATA		  	= "DURATA";
		public const string DETT_ID			  	= "IDDETT";
		public const string DETT_IDFASE		  	= "IDFASE";
		public const string DETT_IDVAR		  	= "IDVAR";
		public const string DETT_TIPO		  	= "TIPO";
		public const string DETT_VALORE		  	= "VALORE";
		public const string DETT_DECIMALI	  	= "DECIMALI";
		public const string DETT_STEP		  	= "STEP";
		public const string DETT_UDM		  	= "UDM";
		public const string DETT_VAL_MAX	  	= "VAL_MAX";
		public const string DETT_VAL_MIN	  	= "VAL_MIN";
		public const string DETT_ID_MAX		  	= "IDMAX";
		public const string DETT_ID_MIN		  	= "IDMIN";
		public const string DETT_FORM_MAX		= "FORM_MAX";
		public const string DETT_FORM_MIN		= "FORM_MIN";

		// costanti per il riempimento dataset
		private const string ELENCO 		  	= "ELENCO";
		/// <summary>
		/// CICLO and ELENCO are private table names in _ds; FASI and DETTAGLIO are public so
		/// callers can reach those tables inside the DataSet that Dettaglio returns.
		/// </summary>
		private const string CICLO 				= "CICLO";
		public const string FASI 				= "FASI";
		public  const string DETTAGLIO 			= "DETTAGLI";

		// gestione della lingua
		private string _lingua = "IT";

		// variabili private per la gestione
		private DBConnection _conn;
		/// <summary>
		/// Holds the ELENCO list and the CICLO table; both survive between calls.
		/// </summary>
		private DataSet _ds = new DataSet();
		/// <summary>
		/// Created by CaricaCiclo, along with _daFasi and _daDettaglio; Salva uses all three, so it
		/// needs a successful CaricaCiclo first.
		/// </summary>
		private WTDataAdapter _daCiclo;

		/// <summary>
		/// Holds FASI and DETTAGLIO, joined by a relation on IDFASE that is added the first time a
		/// cycle is loaded.
		/// </summary>
		private DataSet _dsDett = new DataSet();
		private WTDataAdapter _daFasi;
		private WTDataAdapter _daDettaglio;

		/// <summary>
		/// Leaves _conn null; CaricaCiclo then returns false, and the other data methods cannot
		/// connect until Connection is set.
		/// </summary>
		public dtCicli() {}

		public dtCicli( DBConnection conn ) 
		{
			// richiesta connessione nella creazione
			_conn = conn;
		}
		public DBConnection Connection
		{
			set 
			{
				// set connessione
				_conn = value;
			}
			get { return _conn; }
		}
		/// <summary>
		/// Null until a list method has filled ELENCO.
		/// </summary>
		public DataTable Elenco
		{
			get 
			{ 
				// elenco anagrafiche cicli
				return _ds.Tables.Contains( ELENCO) ? _ds.Tables[ ELENCO ] : null;
			}
		}
		/// <summary>
		/// Null until CaricaCiclo or Nuovo has created the CICLO table.
		/// </summary>
		public DataTable Ciclo
		{
			get 
			{ 
				// dettaglio ciclo
				return _ds.Tables.Contains( CICLO) ? _ds.Tables[ CICLO ] : null;
			}
		}
		/// <summary>
		/// Returns the whole _dsDett only when both FASI and DETTAGLIO exist, so it is null if the
		/// phase fill ran but the detail fill did not.
		/// </summary>
		public DataSet Dettaglio
		{
			get 
			{ 
				// dettaglio ciclo
				return _dsDett.Tables.Contains( DETTAGLIO) && _dsDett.Tables.Contains( FASI ) ? _dsDett : null;
			}
		}
		/// <summary>
		/// Language code matched against MODULI_DESCRI.IDLINGUA by the language-filtered list; it
		/// defaults to IT, and a null value is sent as an empty string.
		/// </summary>
		public string Lingua
		{
			set 
			{
				// set della lingua
				_lingua = value;
			}
			get { return _lingua; }
		}
		/// <summary>		  
		/// public DataTable DaiElencoCicli(bool bInUso)
		/// metodo per il caricamento dei dati
		/// </summary>
		/// <param name="bInUso"> true: solo in uso; false tutti</param>  
		/// <returns>dataset contenente tutti gli anagrafiche cicli</returns>
		public DataTable DaiElencoCicli( bool bInUso )
		{
			// oggetto per la restituzione dei dati
			DataTable dt = null;
			try
			{
				// The table is dropped rather than cleared because the device overload fills
				// ELENCO with a different set of columns; Fill then rebuilds the table from this
				// query's columns.
				if ( _ds.Tables.Contains( ELENCO ) ) _ds.Tables.Remove( ELENCO );

				// A connection is made from _conn's connection string for this call only, and it
				// is closed and disposed in finally.
				WTConnection conn = null;
				WTDataAdapter daEle = null;
				try
				{
					// recupero connessione verso il database
					conn = new WTConnection( _conn.connectionString );
					if (conn.State!= ConnectionState.Open)
						conn.Open();
					// If the new connection reports Broken after opening, it is closed and opened
					// once more.
					if (conn.State == ConnectionState.Broken )
					{
						conn.Close();
						conn.Open();
					}
					// riempimento del dataset di cicli
					string strInUso = ( bInUso ? "INUSO = 'S' AND " : "") + " MODULI_DESCRI.IDLINGUA = @IDLINGUA";
					string fill = SEL_ELENCO + " WHERE " + strInUso + SEL_ORDER;
					daEle = new WTDataAdapter( fill, conn );
					// The language is sent as a parameter, not written into the SQL text.
					daEle.AddSelectParameter( "@IDLINGUA", SqlDbType.VarChar, _lingua ?? "" );
					daEle.Fill( _ds, ELENCO );
					dt = _ds.Tables[ ELENCO ];
				}
				catch
				{
					// lettura non riusicita
					dt = null;
				}
				finally
				{
					// clean
					if (daEle != null  ) { daEle.Dispose(); daEle = null; }
					
					//  close connection
					if (conn != null) 
					{
						conn.Close();
						conn.Dispose();
						conn = null;
					}
				}
			}
			catch ( System.Exception )
			{
				// errore di selezione anagrafiche cicli			    
				// Exceptions from the Remove or from cleanup end here and also return null; the
				// inner catch already turns query errors into null.
				dt = null;
			}
			// restituzione della lista dei cicli correnti
			return dt;
		}
		
		/// <summary>		  
		/// public DataTable DaiElencoCicli(Guid idDispositivo, bool bInUso)
		/// metodo per il caricamento dei cicli del dispositivo richiesto
		/// </summary>
		/// <param name="idDispositivo"> id del dispositivo da filtrare</param>      
		/// <param name="bInUso"> true: solo in uso; false tutti</param>  
		/// <returns>tabella dei cicli del dispositivo</returns>
		public DataTable DaiElencoCicli( Guid idDispositivo,  bool bInUso )
		{
			// oggetto per la restituzione dei dati
			DataTable dt = null;
			try
			{
				// Same reset as the language overload; this query returns only IDCICLO, NOME and
				// INUSO, with INUSO as stored rather than as 1 or 0.
				if ( _ds.Tables.Contains( ELENCO ) ) _ds.Tables.Remove( ELENCO );

				WTConnection conn = null;
				WTDataAdapter daEle = null;
				try
				{
					// recupero connessione verso il database
					conn = new WTConnection( _conn.connectionString );
					if (conn.State!= ConnectionState.Open)
						conn.Open();
					if (conn.State == ConnectionState.Broken )
					{
						conn.Close();
						conn.Open();
					}
					// riempimento del dataset di cicli
					string strInUso = bInUso ? " WHERE INUSO = 'S'" : "" ;
					string fill = SEL_ELENCO_DISPOSITIVO + strInUso + SEL_ORDER;
					daEle = new WTDataAdapter( fill, conn );
					// A single @IDDISP value serves both branches of the UNION.
					daEle.AddSelectParameter(  "@IDDISP", SqlDbType.UniqueIdentifier, idDispositivo );
					daEle.Fill( _ds, ELENCO );
					dt = _ds.Tables[ ELENCO ];
				}
				catch
				{
					// lettura non riusicita
					dt = null;
				}
				finally
				{
					// clean
					if (daEle != null  ) { daEle.Dispose(); daEle = null; }
					
					//  close connection
					if (conn != null) 
					{
						conn.Close();
						conn.Dispose();
						conn = null;
					}
				}
			}
			catch ( System.Exception )
			{
				// errore di selezione anagrafiche cicli			    
				dt = null;
			}
			// restituzione della lista dei cicli correnti
			return dt;
		}
		
		/// <summary>
		/// Loads one cycle, its phases and their details, and rebuilds the adapters that Salva
		/// uses. Returns false when there is no connection or on any error, and in that case the
		/// tables may be only partly filled.
		/// </summary>
		public bool CaricaCiclo( Guid idCiclo )
		{
			bool bRet = true;
			WTConnection conn = null;
			// se connessione non presente
			if ( _conn == null ) 
			{
				// uscita
				bRet = false;
			}
			else
			{
				try
				{
					string strFill = "";
					// recupero connessione verso il database
					conn = new WTConnection( _conn.connectionString );
					// Rows from any earlier load are cleared below so that Fill does not add this
					// cycle next to them; the tables themselves, and the relation on _dsDett, are
					// kept.
					if (conn.State!= ConnectionState.Open)
						conn.Open();
	
					// verifico se il dataset e' presente e svuoto
					if ( _ds.Tables.Contains( CICLO ) )   _ds.Tables[ CICLO ].Rows.Clear();
					// verifico se il dataset e' presente e svuoto
					if ( _dsDett.Tables.Contains( DETTAGLIO ) ) _dsDett.Tables[ DETTAGLIO ].Rows.Clear();
					// verifico se il dataset e' presente e svuoto
					if ( _dsDett.Tables.Contains( FASI ) )  _dsDett.Tables[ FASI ].Rows.Clear();

					// Example: a real id gives  WHERE (IDCICLO = '<id>') , written into the text
					// rather than passed as a parameter. Guid.Empty gives  WHERE (IDCICLO is null
					// ) , which fills only rows with a null IDCICLO and so gives the tables their
					// columns for a new cycle.
					string strWhCiclo = " WHERE (IDCICLO" + ( idCiclo.CompareTo( Guid.Empty ) != 0 ? " = '"+ idCiclo.ToString()+ "'" : " is null ") + ") ";


					// avvio dei dataset con query indicata precedentemente e i relativi command
					//ciclo
					strFill = CIC_SEL + strWhCiclo;

					// assegnamento valori in funzione degli command
					_daCiclo = new WTDataAdapter( strFill, conn );
					// The command builders store their commands on _daCiclo, _daFasi and
					// _daDettaglio, so each adapter must exist before its builders run.
					createCicliInsertCommand( conn );
					// No delete command is built for cycles; whole cycles are removed through
					// DeleteCiclo, which deletes the child rows first.
					createCicliUpdateCommand( conn );

					//fasi
					strFill = FASI_SEL + strWhCiclo + FASI_SEL_GROUP;
					_daFasi = new WTDataAdapter( strFill, conn );
					createFasiInsertCommand( conn );
					createFasiUpdateCommand( conn );
					createFasiDeleteCommand( conn );

					//dettaglio
					strFill = DETT_SEL + strWhCiclo;
					// The detail query joins CICLI_FASI, so the same IDCICLO filter selects the
					// details of this cycle's phases.
					_daDettaglio = new WTDataAdapter( strFill, conn );
					createDettaglioInsertCommand( conn );
					createDettaglioUpdateCommand( conn );
					createDettaglioDeleteCommand( conn );

					// passo 2 <= carico effettivo dei dati nei dataset
					_daCiclo.Fill( _ds, CICLO );
					// passo 3<= Aggiungo la relazioni nei dataset
					_daFasi.Fill( _dsDett, FASI );
					// Phases are filled before details so the parent table exists when the
					// relation is created below. The relation is added only when none exists,
					// because _dsDett keeps it across loads.
					_daDettaglio.Fill( _dsDett, DETTAGLIO );

					// relazioni tra le anagrafiche cicli
					if (_dsDett.Relations.Count == 0)
						_dsDett.Relations.Add( _dsDett.Tables[ FASI ].Columns[ FASE_IDFASE ], _dsDett.Tables[ DETTAGLIO ].Columns[ DETT_IDFASE ] );
					
				}
				catch
				{
					// lettura non riusicita
					bRet = false;
				}
				finally
				{
					//  close connection
					if (conn != null) 
					{
						// The connection is closed here after the fills; Salva later attaches its
						// own connection to the adapters.
						conn.Close();
						conn.Dispose();
						conn = null;
					}
				}
			}
			// restituzione risultato
			return bRet;
		}
		/// <summary>
		/// public bool DeleteCiclo(Guid idCiclo)
		/// metodo per la cancellazione del ciclo
		/// </summary>
		/// <param name="idCiclo"> id ciclo da cancellare</param>
		public bool DeleteCiclo( Guid idCiclo )
		{
			// oggetto per la restituzione dei dati
			bool bRet = true;
		
			// Up to maxTry + 1 = 301 attempts, since the loop runs while numTry <= 300. After a
			// failure it waits timeDelay = 2010 ms only if numTry < 300, so the longest run waits
			// 300 × 2010 ms = 603 000 ms, about ten minutes, before returning false.
			WTTransaction trans = null;
			// Deadlock settings
			int maxTry 			= 300;	// numero massimo di tentativi da effettuare
			int timeDelay		= 2010; // tempo di attesa tra un tentativo e l'altro (ms) 
			int numTry	 		= 0;    // numero del tentativo corrente
			bool bExit			= false;
			// cicli di tentativi
			while (!bExit && numTry <= maxTry)
			{
				// Each attempt opens its own connection and transaction, and finally closes them;
				// a failure to open is caught below like any other error.
				WTConnection conn = new WTConnection( _conn.connectionString );
				try
				{
					if (conn.State != ConnectionState.Open)
						conn.Open();

					// apro la transazione
					trans = conn.BeginTrans();
					// cancello il dettaglio	
					string strDelDett = DETT_DELALL;
					// Order matters: details are found through their phases, and phases through
					// the cycle, so children go first. All three deletes commit or roll back
					// together.
					WTCommand comDelDett = new WTCommand( strDelDett, conn, trans );
					comDelDett.AddParameter( "@IDCICLO", SqlDbType.UniqueIdentifier, 16, idCiclo );
					comDelDett.ExecuteNonQuery();

					// cancello le fasi
					string strDelFasi = FASI_DELALL;
					WTCommand comDelFasi = new WTCommand( strDelFasi, conn, trans );
					comDelFasi.AddParameter( "@IDCICLO", SqlDbType.UniqueIdentifier, 16, idCiclo );
					comDelFasi.ExecuteNonQuery();

					// cancello il ciclo
					string strDelCicli = CIC_DEL;
					WTCommand comDelCicli = new WTCommand( strDelCicli, conn, trans );
					comDelCicli.AddParameter( "@IDCICLO", SqlDbType.UniqueIdentifier, 16, idCiclo ); 
					comDelCicli.ExecuteNonQuery();

					// commit delle modifiche
					trans.Commit();
					// continue still runs finally, which disposes the transaction and the
					// connection; the loop test then sees bExit and stops.
					bExit = true;
					continue;
				}
				catch (SqlException ex)
				{
					// rollback delle modifiche e check per exit
					if (trans != null) trans.Rollback();
					// only a deadlock clears on its own; any other SQL error is not tried again
					if (ex.Number != 1205) numTry = maxTry;
					{
						// Roll back, wait only while attempts remain, and count the attempt, so
						// the 301st failure ends the loop without a wait.
						if( numTry < maxTry )
						{
							// WaitOne on an event that is never signalled simply blocks for ts,
							// which is 2010 ms.
							AutoResetEvent ev = new AutoResetEvent(false);
							TimeSpan ts = new TimeSpan(0,0,0,0,timeDelay);
							ev.WaitOne(ts,false);
							ev.Close();
							numTry ++;
							continue;
						}
						else
						{
							// errore di gestione 
							numTry ++;
							continue;
						}
					}
				}
				catch (System.Data.DBConcurrencyException)
				{
					// rollback delle modifiche e check per exit
					if (trans != null) trans.Rollback();
					// se p^ essere risolta automaticamente
					if( numTry < maxTry )
					{
						AutoResetEvent ev = new AutoResetEvent(false);
						TimeSpan ts = new TimeSpan(0,0,0,0,timeDelay);
						ev.WaitOne(ts,false);
						ev.Close();
						numTry ++;
						continue;
					}
					else
					{
						// altrimenti exit
						numTry ++;
						continue;
					}
				}
				catch (System.Exception)
				{
					// rollback delle modifiche e check per exit
					if (trans != null) trans.Rollback();
					// Error occurred ...	
					// a non-SQL error does not clear on its own, so no further attempt is made
					numTry = maxTry;
					// se p^ essere risolta automaticamente
					if( numTry < maxTry )
					{
						AutoResetEvent ev = new AutoResetEvent(false);
						TimeSpan ts = new TimeSpan(0,0,0,0,timeDelay);
						ev.WaitOne(ts,false);
						ev.Close();
						numTry ++;
						continue;
					}
					else
					{
						// altrimenti exit
						numTry ++;
						continue;
					}
				}
				finally
				{
					// clean
					if (trans != null) trans.Dispose();  trans = null;
					//  close connection
					if (conn.State == ConnectionState.Open)
						conn.Close();
					conn.Dispose();	  conn = null;	
				}
			}
			// boll finale
			bRet = bExit;
			// restituzione del risultato
			return bRet;
		}
		/// <summary>
		/// public Bool Salva()
		/// metodo per la gestione del salvataggio
		/// </summary>
		public bool Salva()
		{
			// oggetto per la restituzione dei dati
			bool bRet = true;
			try
			{
				// Returns false without touching the database when no CICLO table exists.
				if (!_ds.Tables.Contains( CICLO ) )
				{
					bRet = false;
				}
				else
				{
					// Same retry scheme as DeleteCiclo: up to 301 attempts with 2010 ms between
					// failures, about ten minutes at most.
					WTTransaction trans = null;
					// Deadlock settings
					int max_tentativi	 = 300;	// numero massimo di tentativi da effettuare
					int ritardo			 = 2010; // tempo di attesa tra un tentativo e l'altro (ms) 
					int num_try	 		 = 0;    // numero del tentativo corrente
					bool chiudi_transazione = false;

					// fase di backup prima di iniziare la update
					_daCiclo.DataBackup_Backup( _ds );
					// Backups are taken once, before the first attempt. A null _daCiclo or
					// _daFasi, as when CaricaCiclo never ran, throws here, and the outer catch
					// makes Salva return false.
					_daFasi.DataBackup_Backup( _dsDett );

					// cicli di tentativi
					while (!chiudi_transazione && num_try <= max_tentativi)
					{
						WTConnection conn = new WTConnection( _conn.connectionString );
						if (conn.State!= ConnectionState.Open)
							conn.Open();
						// apro la transazione
						trans = conn.BeginTrans();
						try
						{
							// restore dopo i retry
							if( num_try > 0 ) 
							{
								// From the second attempt on, the DataSets are restored from the
								// backups before they are written again, so each attempt starts
								// from the same rows.
								_daCiclo.DataBackup_Restore( ref  _ds );
								_daFasi.DataBackup_Restore( ref  _dsDett );
							}

							// associo le transazioni aperte ai vari adapters
							if( _daCiclo != null ) 
							{
								// The adapters were built on CaricaCiclo's connection, which is
								// already closed; each attempt points them at the new connection
								// and its transaction.
								_daCiclo.SetConnection( conn );
								_daCiclo.SetTransaction( trans );
							}
							if( _daFasi != null ) 
							{
								_daFasi.SetConnection( conn );
								_daFasi.SetTransaction( trans );
							}
							if( _daDettaglio != null ) 
							{
								_daDettaglio.SetConnection( conn );
								_daDettaglio.SetTransaction( trans );
							}
							
							// riconcilio le modifiche
							if( _daCiclo != null ) 
							{
								// Parents are written first: cycles, then phases, then details, so
								// a new phase is written after its cycle and a new detail after
								// its phase. All three share one transaction.
								_daCiclo.update( _ds.Tables[ CICLO ] );
							}
							if( _daFasi != null ) 
							{
								_daFasi.update( _dsDett.Tables[ FASI ]  );
							}
							if( _daDettaglio != null ) 
							{
								_daDettaglio.update( _dsDett.Tables[ DETTAGLIO ] );
							}
							// commit delle modifiche
							trans.Commit();
							chiudi_transazione = true;
							// finally runs before the loop re-checks its condition, closing this
							// attempt's connection.
							continue;
						}
						catch (SqlException ex)
						{
							// rollback delle modifiche e check per exit
							if (trans != null) trans.Rollback();
							// only a deadlock clears on its own; any other SQL error is not tried again
							if (ex.Number != 1205) num_try = max_tentativi;
							// se p^ essere risolta automaticamente
							if( num_try < max_tentativi )
							{
								AutoResetEvent ev = new AutoResetEvent(false);
								TimeSpan ts = new TimeSpan(0,0,0,0,ritardo);
								ev.WaitOne(ts,false);
								ev.Close();
								num_try ++;
								continue;
							}
							else
							{
								// altrimenti exit
								num_try ++;
								continue;
							}
						}
						catch (System.Data.DBConcurrencyException)
						{
							// rollback delle modifiche e check per exit
							if (trans != null) trans.Rollback();
							// a row changed or removed by someone else stays so, so no further attempt is made
							num_try = max_tentativi;
							// se p^ essere risolta automaticamente
							if( num_try < max_tentativi )
							{
								AutoResetEvent ev = new AutoResetEvent(false);
								TimeSpan ts = new TimeSpan(0,0,0,0,ritardo);
								ev.WaitOne(ts,false);
								ev.Close();
								num_try ++;
								continue;
							}
							else
							{
								// altrimenti exit
								num_try ++;
								continue;
							}
						}
						catch (System.Exception)
						{
							// rollback delle modifiche e check per exit
							if (trans != null) trans.Rollback();
							// a non-SQL error does not clear on its own, so no further attempt is made
							num_try = max_tentativi;

							// se p^ essere risolta automaticamente
							if( num_try < max_tentativi )
							{
								AutoResetEvent ev = new AutoResetEvent(false);
								TimeSpan ts = new TimeSpan(0,0,0,0,ritardo);
								ev.WaitOne(ts,false);
								ev.Close();
								num_try ++;
								continue;
							}
							else
							{
								// altrimenti exit
								num_try ++;
								continue;
							}
						}
						finally
						{
							// clean
							trans.Dispose();  trans = null;
							//  close connection
							if (conn.State == ConnectionState.Open)
								conn.Close();
							conn.Dispose();	  conn = null;	
						}
					}
					// pulisco gli adapters
					_daCiclo.DataBackup_Reset();
					// The backups are dropped whether the save committed or every attempt failed.
					_daFasi.DataBackup_Reset();

					// boll finale
					bRet = chiudi_transazione;
				}
			}
			catch
			{
				// errore in salvataggio cicli
				bRet = false;
			}
			// restituzione del risultato
			return bRet;
		}
		/// <summary>
		/// public bool Nuovo()
		/// metodo per la gestione di un nuovo inserimento
		/// </summary>
		public bool Nuovo()
		{
			// oggetto per la restituzione dei dati
			bool bRet = true;
			try
			{
				// A table created here has no columns, so setting IDCICLO below throws and Nuovo
				// returns false. Calling CaricaCiclo beforehand, with Guid.Empty for a new cycle,
				// gives the table its columns.
				if (!_ds.Tables.Contains( CICLO ) )
					_ds.Tables.Add( CICLO );

				DataRow newRow = _ds.Tables [ CICLO ].NewRow();

				// codice autogenerato di tipo GUID
				newRow[ "IDCICLO" ] = Guid.NewGuid();

				// Only IDCICLO is set; the caller fills the other columns before Salva inserts the
				// row.
				_ds.Tables[ CICLO ].Rows.Add( newRow );
				
			}
			catch
			{
				// errore di nuovo ciclo
				bRet = false;
			}
			// restituzione del risultato
			return bRet;
		}
		
		/// <summary>
		/// public bool Undo()
		/// metodo per la gestione dell Undo
		/// </summary>
		public bool Undo()
		{
			// oggetto per la restituzione dei dati
			bool bRet = true;
			try
			{
				// RejectChanges drops rows added since the last accept, such as the one Nuovo
				// adds, and restores edited or deleted rows to their loaded values; each table is
				// handled only if it is present.
				if (_ds.Tables.Contains( CICLO ) )
					_ds.Tables[ CICLO ].RejectChanges();

				if (_dsDett.Tables.Contains( FASI ) )
					_dsDett.Tables[ FASI ].RejectChanges();

				if (_dsDett.Tables.Contains( DETTAGLIO ) )
					_dsDett.Tables[ DETTAGLIO ].RejectChanges();
			}
			catch
			{
				// errore del recupero dati
				bRet = false;
			}
			// restituzione del risultato
			return bRet;
		}
		
		/// <summary>
		/// public bool Avviato( Guid idCiclo )
		/// metodo per la verifica fell'avvio del ciclo menziobato
		/// </summary>
		public bool Avviato( Guid idCiclo )
		{
			// oggetto per la restituzione dei dati
			bool bRet = true;
			try
			{
				// The query runs on _conn directly rather than on a new connection built from its
				// connection string.
				WTDataAdapter da = new WTDataAdapter( SEL_CICLI_AVVIATI, _conn );
				string strSel = SEL_CICLI_AVVIATI;
				WTCommand cmd = new WTCommand(strSel, _conn );
				cmd.AddParameter( "@IDCICLO", SqlDbType.UniqueIdentifier, 16, idCiclo );
				da.SetSelectCommand( cmd );
				DataTable dt = new DataTable();
				da.Fill( dt );
				// Any returned row means the cycle is running. On an error the catch also returns
				// true, so a failed check reads the same as a running cycle.
				bRet = (dt.Rows.Count > 0);
			}
			catch
			{
				// errore di verifica avvio del ciclo
				bRet = true;
			}
			// restituzione del risultato
			return bRet;
		}
		#region private methods
		/// <summary>
		/// private void createCicliInsertCommand(WTConnection conn)
		/// private void createFasiInsertCommand(WTConnection conn)
		/// metodo per la creazione delle command di insert
		/// </summary>
		private void createCicliInsertCommand( WTConnection conn )
		{
			// impostazioni SQL Command INSERT Cicli
			string strInsert = CIC_INS;
			// Each parameter is given the name of the matching CICLI column. The command is bound
			// to the connection passed in, and Salva later rebinds it through SetConnection.
			WTCommand comInsert = new WTCommand( strInsert, conn );

			comInsert.AddParameter( "@IDCICLO", SqlDbType.UniqueIdentifier, 16, "IDCICLO" );
			comInsert.AddParameter( "@IDMODULO", SqlDbType.UniqueIdentifier, 1, CIC_IDMODULO );
			comInsert.AddParameter( "@NOME", SqlDbType.VarChar, 50, "NOME" );
			comInsert.AddParameter( "@DESCRI", SqlDbType.VarChar, 200, "DESCRI" );
			comInsert.AddParameter( "@INUSO", SqlDbType.Char, 1, CIC_INUSO );
			comInsert.AddParameter( "@MOD", SqlDbType.Int, 4, CIC_MOD );

			_daCiclo.SetInsertCommand( comInsert );
		}
		private void createFasiInsertCommand( WTConnection conn )
		{
			// impostazioni SQL Command INSERT Fasi
			string strInsert = FASI_INS;
			// Phase inserts carry IDCICLO, so each new phase row must hold its cycle's id before
			// Salva runs.
			WTCommand comInsert = new WTCommand( strInsert, conn );

			comInsert.AddParameter( "@IDFASE",SqlDbType.UniqueIdentifier, 16, "IDFASE" );
			comInsert.AddParameter( "@IDCICLO", SqlDbType.UniqueIdentifier, 16,"IDCICLO" );
			comInsert.AddParameter( "@FASE", SqlDbType.Int, 4, FASE_FASE );
			comInsert.AddParameter( "@DESCRI", SqlDbType.VarChar, 200, "DESCRI" );
			comInsert.AddParameter( "@DURATA", SqlDbType.Int, 4, FASE_DURATA );

			_daFasi.SetInsertCommand( comInsert );
		}
		/// <summary>
		/// private void createCicliUpdateCommand(WTConnection conn)
		/// private void createFasiUpdateCommand(WTConnection conn)
		///metodo per la creazione delle command di update
		/// </summary>
		private void createCicliUpdateCommand( WTConnection conn )
		{
			// impostazioni SQL Command UPDATE Cicli
			string strUpdate = CIC_UP;
			// Updates key on IDCICLO and leave IDMODULO out.
			WTCommand comUpdate = new WTCommand( strUpdate, conn );

			comUpdate.AddParameter( "@IDCICLO", SqlDbType.UniqueIdentifier, 16,"IDCICLO" );
			comUpdate.AddParameter( "@NOME", SqlDbType.VarChar, 50, CIC_NOME );
			comUpdate.AddParameter( "@DESCRI", SqlDbType.VarChar, 200, "DESCRI" );
			comUpdate.AddParameter( "@INUSO", SqlDbType.Char, 1, CIC_INUSO );
			comUpdate.AddParameter( "@MOD", SqlDbType.Int, 4, CIC_MOD );

			_daCiclo.SetUpdateCommand( comUpdate );
		}
		private void createFasiUpdateCommand( WTConnection conn )
		{
			// impostazioni SQL Command UPDATE Fasi
			string strUpdate = FASI_UP;
			WTCommand comUpdate = new WTCommand( strUpdate, conn );

			comUpdate.AddParameter( "@IDFASE", SqlDbType.UniqueIdentifier, 16, "IDFASE" );
			comUpdate.AddParameter( "@FASE", SqlDbType.Int, 4, FASE_FASE );
			comUpdate.AddParameter( "@DESCRI", SqlDbType.VarChar, 200,"DESCRI" );
			comUpdate.AddParameter( "@DURATA", SqlDbType.Int, 4, FASE_DURATA );

			_daFasi.SetUpdateCommand( comUpdate );
		}
		/// <summary>
		/// private void createFasiDeleteCommand(WTConnection conn)
		/// metodo per la creazione delle command di delete
		/// </summary>
		private void createFasiDeleteCommand( WTConnection conn )
		{
			// impostazioni SQL Command DELETE Fasi
			string strDelete = FASI_DEL;
			// Removes one phase row by IDFASE; detail rows are handled by the detail adapter,
			// which Salva runs after this one.
			WTCommand comDelete = new WTCommand( strDelete, conn );
			comDelete.AddParameter( "@IDFASE", SqlDbType.UniqueIdentifier, 16, "IDFASE" );
			_daFasi.SetDeleteCommand( comDelete );
		}

		/// <summary>
		/// private void createDettaglioInsertCommand(WTConnection conn)
		/// private void createDettaglioUpdateCommand(WTConnection conn)
		/// private void createDettaglioDeleteCommand(WTConnection conn)
		/// metodo per la creazione delle command di dettaglio
		/// </summary>
		private void createDettaglioInsertCommand( WTConnection conn )
		{
			// impostazioni SQL Command INSERT Dettaglio
			string strInsert = DETT_INS;
			WTCommand comInsert = new WTCommand( strInsert, conn );

			// The parameters are added in a different order from the INSERT column list; SqlClient
			// matches them by name, such as @IDDETT.
			comInsert.AddParameter( "@IDFASE", SqlDbType.UniqueIdentifier, 16, "IDFASE" );
			comInsert.AddParameter( "@IDDETT", SqlDbType.UniqueIdentifier, 16, DETT_ID );
			comInsert.AddParameter( "@IDVAR", SqlDbType.UniqueIdentifier, 16, DETT_IDVAR );
			comInsert.AddParameter( "@TIPO", SqlDbType.Char, 1, DETT_TIPO );
			comInsert.AddParameter( "@DECIMALI", SqlDbType.SmallInt, 1, DETT_DECIMALI );
			comInsert.AddParameter( "@VALORE", SqlDbType.Float, 8, DETT_VALORE );
			comInsert.AddParameter( "@STEP", SqlDbType.Float, 8, DETT_STEP);
			comInsert.AddParameter( "@UDM", SqlDbType.VarChar, 10, DETT_UDM );
			comInsert.AddParameter( "@VAL_MAX", SqlDbType.Float, 8, DETT_VAL_MAX );
			comInsert.AddParameter( "@VAL_MIN", SqlDbType.Float, 8, DETT_VAL_MIN );
			comInsert.AddParameter( "@IDMIN", SqlDbType.UniqueIdentifier, 16, DETT_ID_MIN );
			comInsert.AddParameter( "@IDMAX", SqlDbType.UniqueIdentifier, 16, DETT_ID_MAX );
			comInsert.AddParameter( "@FORM_MAX", SqlDbType.VarChar, 300, DETT_FORM_MAX );
			comInsert.AddParameter( "@FORM_MIN", SqlDbType.VarChar, 300, DETT_FORM_MIN );

			_daDettaglio.SetInsertCommand( comInsert );
		}
		private void createDettaglioUpdateCommand( WTConnection conn )
		{
			// impostazioni SQL Command UPDATE Dettaglio
			string strUpdate = DETT_UP;
			// Updates key on IDDETT; IDFASE is not in the SET list, so a detail row stays with its
			// phase.
			WTCommand comUpdate = new WTCommand( strUpdate, conn );

			comUpdate.AddParameter( "@IDDETT", SqlDbType.UniqueIdentifier, 16, DETT_ID );
			comUpdate.AddParameter( "@IDVAR", SqlDbType.UniqueIdentifier, 16, DETT_IDVAR );
			comUpdate.AddParameter( "@TIPO", SqlDbType.Char, 1, DETT_TIPO );
			comUpdate.AddParameter( "@DECIMALI", SqlDbType.SmallInt, 1, DETT_DECIMALI );
			comUpdate.AddParameter( "@VALORE", SqlDbType.Float, 8, DETT_VALORE );
			comUpdate.AddParameter( "@STEP", SqlDbType.Float, 8, DETT_STEP);
			comUpdate.AddParameter( "@UDM", SqlDbType.VarChar, 10, DETT_UDM );
			comUpdate.AddParameter( "@VAL_MAX", SqlDbType.Float, 8, DETT_VAL_MAX );
			comUpdate.AddParameter( "@VAL_MIN", SqlDbType.Float, 8, DETT_VAL_MIN );
			comUpdate.AddParameter( "@IDMIN", SqlDbType.UniqueIdentifier, 16, DETT_ID_MIN );
			comUpdate.AddParameter( "@IDMAX", SqlDbType.UniqueIdentifier, 16, DETT_ID_MAX );
			comUpdate.AddParameter( "@FORM_MAX", SqlDbType.VarChar, 300, DETT_FORM_MAX );
			comUpdate.AddParameter( "@FORM_MIN", SqlDbType.VarChar, 300, DETT_FORM_MIN );

			_daDettaglio.SetUpdateCommand( comUpdate );
		}
		private void createDettaglioDeleteCommand( WTConnection conn )
		{
			// impostazioni SQL Command DELETE Dettaglio
			string strDelete = DETT_DEL;
			WTCommand comDelete = new WTCommand( strDelete, conn );
			// Removes one detail row by IDDETT.
			comDelete.AddParameter( "@IDDETT", SqlDbType.UniqueIdentifier, 16, DETT_ID );
			_daDettaglio.SetDeleteCommand( comDelete );
		}
		#endregion	
	}
}
