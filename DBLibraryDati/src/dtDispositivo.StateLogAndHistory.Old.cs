/*
 * Archives the cached device states into a log table, returns filtered views over the cached
 * dataset, forces a device's current state, and loads monitoring history and instrument lists from
 * the database. The database methods share one pattern: open a connection, try the work, and on
 * failure wait about two seconds and retry, for at most 301 attempts. After each attempt the inner
 * finally closes the connection and sets it null, so the next attempt opens a new one. The view
 * methods build a DataView row filter by joining strings. Most of them filter a copy of the cached
 * table, so later changes to the cache do not appear in the returned view.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using PeltaDex;

namespace DBLibrary.Dati
{
  /// <summary>
  /// Gestione dati di dispositivo
  /// </summary>
  public partial class dtDispositivo
  {
    /// <summary>
    /// Registra il log corrente degli stati dei dispositivi
    /// </summary>
    /// <returns> <i>0</i>  - Registrato con successo<br></br>
    ///           <i>1</i> - Errore in fase di registrazione
    /// </returns>
    public int ArchiviaStati( Guid IDDisp, out string sMsg )
    {
      // ret stays 0 unless one of three things happens: the last allowed attempt fails, the
      // transaction cannot be opened, or an exception escapes the loop. Each of those sets it to
      // 1.
      int ret = 0;
      WTConnection objConn = new WTConnection( _sConn );
      bool bCompletato;

      try
      {
        // Only the first attempt uses this connection. The inner finally disposes it and sets it
        // null, so every later attempt builds a new one before opening its transaction.
        if( objConn.State != ConnectionState.Open ) objConn.Open();

        // The timestamp is taken once, before the loop, so every row written carries the same DATA
        // value. This includes rows rebuilt on a retry.
        DateTime nowLocal = DateTime.Now;
        int count = 0;
        bCompletato = false;
        sMsg = String.Empty;

        // buffer logging per dispositivo
        DataTable dtAppoggio = new DataTable();
        // The buffer columns are the source columns of the insert parameters below, so the names
        // used here and in the AddParameter calls must match.
        dtAppoggio.Columns.Add( "IDDISPOSITIVO", typeof( Guid ) );
        dtAppoggio.Columns.Add( "DATA", typeof( DateTime ) );
        dtAppoggio.Columns.Add( LOG_DISP_NR, typeof( Int16 ) );
        dtAppoggio.Columns.Add( "IDMODULO", typeof( Guid ) );
        dtAppoggio.Columns.Add( "IDNODO", typeof( Guid ) );
        dtAppoggio.Columns.Add( "PORTA", typeof( string ) );
        dtAppoggio.Columns.Add( "INDIRIZZO_NR", typeof( int ) );
        dtAppoggio.Columns.Add( "DESCRI", typeof( string ) );
        dtAppoggio.Columns.Add( "STATO", typeof( string ) );
        dtAppoggio.Columns.Add( "MAILSEND", typeof( bool ) );

        // The adapter has no select text. It only pushes the buffer's added rows through the
        // insert command.
        WTDataAdapter da = new WTDataAdapter( string.Empty, objConn );
        WTCommand cmdInsert = new WTCommand( LOG_DISP_INS, objConn );

        cmdInsert.AddParameter( "@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO" );
        cmdInsert.AddParameter( "@DATA", SqlDbType.DateTime, 8, "DATA" );
        cmdInsert.AddParameter( "@NR", SqlDbType.SmallInt, 2, LOG_DISP_NR );
        cmdInsert.AddParameter( "@IDMODULO", SqlDbType.UniqueIdentifier, 16, "IDMODULO" );
        cmdInsert.AddParameter( "@IDNODO", SqlDbType.UniqueIdentifier, 16, "IDNODO" );
        cmdInsert.AddParameter( "@PORTA", SqlDbType.VarChar, 10, "PORTA" );
        cmdInsert.AddParameter( "@INDIRIZZO_NR", SqlDbType.Int, 4, "INDIRIZZO_NR" );
        cmdInsert.AddParameter( "@DESCRI", SqlDbType.VarChar, 500, "DESCRI" );
        cmdInsert.AddParameter( "@STATO", SqlDbType.VarChar, 10, "STATO" );
        cmdInsert.AddParameter( "@MAILSEND", SqlDbType.Bit, 4, "MAILSEND" );
        da.SetInsertCommand( cmdInsert );


        // count starts at 0 and is tested with <=, so there are at most 301 attempts. The first
        // 300 failures each wait about 2 seconds, about ten minutes in all. The 301st failure
        // records the message, sets ret to 1 and raises count to 301, which ends the loop.
        while( !bCompletato && ( count <= 300 ) )
        {
          // Se il client non è riuscito a fare update del buffer allora lo svuotiamo
          if( dtAppoggio.Rows.Count > 0 )
          {
            dtAppoggio.Rows.Clear();
            dtAppoggio.AcceptChanges();
          }

          // An empty IDDisp gives an empty filter, so every device in the cached STATO table is
          // archived.
          string filtro = IDDisp == Guid.Empty ? String.Empty : "IDDISPOSITIVO = '" + IDDisp + "'";
          Guid curIDDISP = Guid.Empty;
          // Sorting by device id keeps each device's rows together. The numbering below depends on
          // this, because the counter restarts whenever the id changes.
          string ordine = "IDDISPOSITIVO";
          DataView dvStatoServer = new DataView( _dsLocalClone_LOG.Tables[ STATO ], filtro, ordine, DataViewRowState.CurrentRows );
          string sDettaglio = String.Empty;
          string lastSTATO = String.Empty;
          int nrLOG = 0;
          for( int iStato = 0; iStato < dvStatoServer.Count; iStato++ )
          {
            // A device's first row is always written, with NR 0. Each later row of that device is
            // skipped if its state equals the previous one, with a null state counting as "10".
            // Otherwise NR goes up by one. Example with single-line details: states 2, 2, 3 write
            // only the first and third rows, numbered 0 and 1.
            if( curIDDISP != ( Guid ) dvStatoServer[ iStato ][ "IDDISPOSITIVO" ] )
            {
              nrLOG = 0;
              curIDDISP = ( Guid ) dvStatoServer[ iStato ][ "IDDISPOSITIVO" ];
            }
            else
            {
              // se lo stato precedente è uguale si salta
              if( lastSTATO == ( dvStatoServer[ iStato ][ "STATO" ] == DBNull.Value ? "10" : dvStatoServer[ iStato ][ "STATO" ].ToString() ) ) continue;
              nrLOG += 1;
            }

            lastSTATO = ( dvStatoServer[ iStato ][ "STATO" ] == DBNull.Value ? "10" : dvStatoServer[ iStato ][ "STATO" ].ToString() );
            sDettaglio = dvStatoServer[ iStato ][ DISP_STATO_DETT ].ToString();
            // A detail with no newline becomes one log row holding the whole text. An empty detail
            // also gives one row, with an empty DESCRI.
            if( sDettaglio == string.Empty || !sDettaglio.Contains( "\n" ) )
            {
              DataRow nuovaRiga = dtAppoggio.NewRow();
              nuovaRiga[ "IDDISPOSITIVO" ] = dvStatoServer[ iStato ][ "IDDISPOSITIVO" ];
              nuovaRiga[ "DATA" ] = nowLocal;
              nuovaRiga[ LOG_DISP_NR ] = nrLOG;
              nuovaRiga[ "DESCRI" ] = sDettaglio;
              nuovaRiga[ "IDMODULO" ] = dvStatoServer[ iStato ][ "IDMODULO" ];
              nuovaRiga[ "IDNODO" ] = dvStatoServer[ iStato ][ "IDNODO" ];
              nuovaRiga[ "INDIRIZZO_NR" ] = dvStatoServer[ iStato ][ "INDIRIZZO_NR" ];
              nuovaRiga[ "PORTA" ] = dvStatoServer[ iStato ][ "PORTA" ];
              // A null state is stored as "10", the same value used in the skip comparison, so
              // stored states match compared states.
              nuovaRiga[ "STATO" ] = dvStatoServer[ iStato ][ "STATO" ] == DBNull.Value ? "10" : dvStatoServer[ iStato ][ "STATO" ];
              nuovaRiga[ "MAILSEND" ] = dvStatoServer[ iStato ][ "MAILSEND" ];
              dtAppoggio.Rows.Add( nuovaRiga );
            }
            else
            {
              // A multi-line detail gives one row per line. All rows share the device fields and
              // state, and NR goes up after every row. Trace "A\nB": "A" is written with NR n. The
              // next segment "B" is cut and nextPos becomes -1. The loop runs once more because
              // result is not empty, writes "B" with NR n+1, and leaves the counter at n+2.
              int nextPos = sDettaglio.IndexOf( "\n" );
              string result = sDettaglio.Substring( 0, nextPos );
              // The loop goes on while another newline remains or the last segment is not empty.
              // So "A\n\nB" writes three rows, the middle one with an empty DESCRI, while "A\n"
              // writes only "A".
              while( nextPos >= 0 || result != string.Empty )
              {
                DataRow nuovaRiga = dtAppoggio.NewRow();
                nuovaRiga[ "IDDISPOSITIVO" ] = dvStatoServer[ iStato ][ "IDDISPOSITIVO" ];
                nuovaRiga[ "DATA" ] = nowLocal;
                nuovaRiga[ LOG_DISP_NR ] = nrLOG;
                nuovaRiga[ "DESCRI" ] = result;
                nuovaRiga[ "IDMODULO" ] = dvStatoServer[ iStato ][ "IDMODULO" ];
                nuovaRiga[ "IDNODO" ] = dvStatoServer[ iStato ][ "IDNODO" ];
                nuovaRiga[ "INDIRIZZO_NR" ] = dvStatoServer[ iStato ][ "INDIRIZZO_NR" ];
                nuovaRiga[ "PORTA" ] = dvStatoServer[ iStato ][ "PORTA" ];
                nuovaRiga[ "STATO" ] = dvStatoServer[ iStato ][ "STATO" ] == DBNull.Value ? "10" : dvStatoServer[ iStato ][ "STATO" ];
                nuovaRiga[ "MAILSEND" ] = dvStatoServer[ iStato ][ "MAILSEND" ];
                dtAppoggio.Rows.Add( nuovaRiga );

                // The counter also rises after the last line, so the next state change of the same
                // device skips a number. Lines numbered 0 and 1 leave it at 2, and the next
                // written row gets 3.
                nrLOG += 1;
                if( nextPos >= 0 )
                {
                  int curPos = sDettaglio.IndexOf( "\n", nextPos + 1 );
                  if( curPos == -1 ) result = sDettaglio.Substring( nextPos + 1 );
                  else result = sDettaglio.Substring( nextPos + 1, ( curPos - ( nextPos + 1 ) ) );
                  nextPos = curPos;
                }
                else result = string.Empty;

              }
            }
          }

          // objConn is null here on every attempt after the first. The new connection is then
          // handed to the adapter before the update.
          if( objConn == null ) objConn = new WTConnection( _sConn );
          if( objConn.State != ConnectionState.Open ) objConn.Open();

          // A null transaction is not retried. The method stops at once with ret 1 and its own
          // message.
          WTTransaction objTrans = objConn.BeginTrans();
          if( objTrans != null )
          {
            try
            {
              da.SetConnection( objConn );
              da.SetTransaction( objTrans );
              // All buffered rows go in one transaction. Any failure rolls back the whole attempt,
              // and the full batch is rebuilt and sent again.
              da.update( dtAppoggio );
              objTrans.Commit();
              sMsg = string.Empty;
              bCompletato = true;
            }
            catch( SqlException sqlex )
            {
              if( objTrans != null ) objTrans.Rollback();
              if( count < 300 )
              {
                AutoResetEvent WaitEvent = new AutoResetEvent( false );
                // TimeSpan(0,0,0,2,10) is 2 seconds and 10 milliseconds. Waiting on a new,
                // unsignalled AutoResetEvent simply blocks for that time.
                TimeSpan osTimeOut = new TimeSpan( 0, 0, 0, 2, 10 );
                WaitEvent.WaitOne( osTimeOut, false );
                count += 1;
              }
              else
              {
                // Only the failure at count 300 sets the message and return code. Earlier failures
                // leave sMsg empty and just retry.
                sMsg = "SqlException: " + sqlex.Message;
                count += 1;
                ret = 1;
              }
            }
            catch( Exception e )
            {
              // Any other exception follows the same rollback, wait and retry rule. Only its final
              // message differs, with no "SqlException" prefix.
              if( objTrans != null ) objTrans.Rollback();
              if( count < 300 )
              {
                AutoResetEvent WaitEvent = new AutoResetEvent( false );
                TimeSpan osTimeOut = new TimeSpan( 0, 0, 0, 2, 10 );
                WaitEvent.WaitOne( osTimeOut, false );
                count += 1;
              }
              else
              {
                sMsg = e.Message;
                count += 1;
                ret = 1;
              }
            }
            finally
            {
              objTrans.Dispose();
              objTrans = null;

              if( objConn.State == ConnectionState.Open ) objConn.Close();
              objConn.Dispose();
              objConn = null;
            }
          }
          else
          {
            ret = 1;
            sMsg = "ERRORE ArchiviaStati: la transazione non è stata aperta!";
            break;
          }
        }
      }
      catch( Exception ex )
      {
        // Exceptions outside the retry loop, such as the first Open failing, end the method with
        // ret 1 and the exception's message.
        sMsg = ex.Message;
        ret = 1;
      }
      finally
      {
        if( objConn != null )
        {
          objConn.Close();
          objConn.Dispose();
          objConn = null;
        }
      }
      return ret;
    }

    /// <summary>
    /// Recupera le ultime misure dal data base
    /// </summary>
    /// <param name="sTipo">stringa che rappresenta il tipo, se vuota vi sono tutti i tipi</param>
    /// <param name="sIDDispositivo">stringa che rappresenta il IDDispositivo, se vuota vi sono tutti</param>
    /// <returns>DataView</returns>
    public DataView DaiMisure( string sTipo, string sIDDispositivo )
    {
      // The filter has three parts: an optional type clause, then rows whose state is not "1" or
      // whose FROMSTRUM and TOSTRUM are 'N' with IMPOSTAZIONI 'S', then an optional device clause.
      // Example: sTipo "T" with an empty device id gives "TIPO = 'T' AND (STATO <> '1' OR (...))".
      // A null sIDDispositivo throws on CompareTo.
      string condition = ( sTipo != string.Empty ? "TIPO = '" + sTipo + "' AND " : "" ) + " (STATO <> '1' OR (FROMSTRUM = 'N' AND TOSTRUM = 'N' AND IMPOSTAZIONI = 'S')) " + ( sIDDispositivo.CompareTo( string.Empty ) == 0 ? "" : " AND IDDISPOSITIVO = '" + sIDDispositivo + "'" );
      // The view is built over a copy of the MON table and sorted by DETT_DESCRIUTENTE, so it is
      // detached from the cached dataset.
      DataTable appoggio = _ds.Tables[ MON ].Copy();
      return new DataView( appoggio, condition, DETT_DESCRIUTENTE, DataViewRowState.CurrentRows );
    }

    /// <summary>
    /// Recupera i dettagli
    /// </summary>
    /// <param name="sIDDispositivo">stringa che rappresenta il IDDispositivo</param>
    /// <param name="sIDVar">stringa che rappresenta l'IDVariabile</param>
    /// <returns>Float</returns>
    public float DaiDettaglio( Guid sIDDispositivo, Guid sIDVar )
    {
      // Both ids must match. Unlike the neighbouring methods, this view is built over the live MON
      // table, not a copy.
      string condition = "IDDISPOSITIVO = '" + sIDDispositivo.ToString() + "' AND IDVAR = '" + sIDVar.ToString() + "'";

      DataView ledView = new DataView( _ds.Tables[ MON ], condition, "", DataViewRowState.CurrentRows );
      // When no row matches, 999999 is returned, and callers must treat that value as "not found".
      if( ledView.Count == 0 ) return 999999;

      // Only the first matching row is read. The unboxing cast works only if VALORE holds a float;
      // any other stored type throws InvalidCastException.
      return ( float ) ledView[ 0 ][ "VALORE" ];
    }

    /// <summary>
    /// Recupera stato dei strumenti NO LINK
    /// </summary>
    /// <param name="sIDDispositivo">stringa che rappresenta il IDDispositivo, se vuota vi sono tutti</param>
    /// <returns>DataView</returns>
    public DataView DaiNoLink( string sIDDispositivo )
    {
      // NO LINK rows are those with STATO "1", taken from a copy of the STATO table. An empty id
      // lists them for every device.
      string condition = "STATO = '" + "1" + "' " + ( sIDDispositivo.CompareTo( string.Empty ) == 0 ? "" : " AND IDDISPOSITIVO = '" + sIDDispositivo + "'" );
      DataTable appoggio = _ds.Tables[ STATO ].Copy();
      return new DataView( appoggio, condition, "", DataViewRowState.CurrentRows );
    }

    /// <summary>
    /// Recupera stato dei strumenti in ERROR MODE
    /// </summary>
    /// <param name="sIDDispositivo">stringa che rappresenta il IDDispositivo, se vuota vi sono tutti</param>
    /// <returns>DataView</returns>
    public DataView DaiErrorMode( string sIDDispositivo )
    {
      // This uses the same copy-and-filter pattern as DaiNoLink, with state "EM".
      string condition = "STATO = '" + "EM" + "' " + ( sIDDispositivo.CompareTo( string.Empty ) == 0 ? "" : " AND IDDISPOSITIVO = '" + sIDDispositivo + "'" );
      DataTable appoggio = _ds.Tables[ STATO ].Copy();
      return new DataView( appoggio, condition, "", DataViewRowState.CurrentRows );
    }

    /// <summary>
    /// Recupera stato dei strumenti in ERROR RANGE
    /// </summary>
    /// <param name="sIDDispositivo">stringa che rappresenta il IDDispositivo, se vuota vi sono tutti</param>
    /// <returns>DataView</returns>
    public DataView DaiErrorRangeMode( string sIDDispositivo )
    {
      // This uses the same pattern again, with state "ER".
      string condition = "STATO = '" + "ER" + "' " + ( sIDDispositivo.CompareTo( string.Empty ) == 0 ? "" : " AND IDDISPOSITIVO = '" + sIDDispositivo + "'" );
      DataTable appoggio = _ds.Tables[ STATO ].Copy();
      return new DataView( appoggio, condition, "", DataViewRowState.CurrentRows );
    }

    /// <summary>
    /// Forza stato e descrizione correnti di un dispositivo
    /// </summary>
    /// <param name="idDispositivo"></param>
    /// <param name="sStato"></param>
    /// <param name="sDescriStato"></param>
    /// <returns>true se ok</returns>
    public bool Forced_Log( Guid idDispositivo, string sStato, string sDescriStato )
    {
      // result is true only when an attempt commits. It becomes false when all 301 attempts fail
      // or when an exception escapes the loop.
      bool result = true;
      string SQLInsert = LOG_DISP_INS;

      try
      {
        WTTransaction objTrans = null;
        int count = 0;
        bool bCompletato = false;
        while( !bCompletato && ( count <= 300 ) )
        {
          // Each attempt opens its own connection and transaction. Open and BeginTrans sit outside
          // the inner try, so if either fails it is not retried and the method returns false.
          WTConnection objConn = new WTConnection( _sConn );
          if( objConn.State != ConnectionState.Open ) objConn.Open();
          objTrans = objConn.BeginTrans();

          try
          {
            // Query 
            string SQLselect = "SELECT * FROM DISPOSITIVI_CORRENTI " +
              " WHERE (IDDISPOSITIVO = '" + idDispositivo.ToString() + "')";

            WTDataAdapter da = new WTDataAdapter( SQLselect, objConn );
            // The statement held in LOG_DISP_INS, also used as the insert command in
            // ArchiviaStati, is set here as the update command. Each row modified below is sent
            // through it, with the row's columns as parameter sources.
            WTCommand objCmd = new WTCommand( SQLInsert, objConn, objTrans );
            objCmd.AddParameter( "@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, "IDDISPOSITIVO" );
            objCmd.AddParameter( "@IDMODULO", SqlDbType.UniqueIdentifier, 16, "IDMODULO" );
            // NR and MAILSEND receive 0 and false where the other parameters receive a column
            // name.
            objCmd.AddParameter( "@NR", SqlDbType.SmallInt, 2, 0 );
            objCmd.AddParameter( "@IDNODO", SqlDbType.UniqueIdentifier, 16, "IDNODO" );
            objCmd.AddParameter( "@PORTA", SqlDbType.VarChar, 10, "PORTA" );
            objCmd.AddParameter( "@DESCRI", SqlDbType.VarChar, 500, "DESCRI" );
            objCmd.AddParameter( "@DATA", SqlDbType.DateTime, 8, "DATA" );
            objCmd.AddParameter( "@STATO", SqlDbType.VarChar, 10, "STATO" );
            objCmd.AddParameter( "@INDIRIZZO_NR", SqlDbType.Int, 4, "INDIRIZZO_NR" );
            objCmd.AddParameter( "@MAILSEND", SqlDbType.Bit, 1, false );
            da.SetUpdateCommand( objCmd );
            da.SetTransaction( objTrans );

            DataTable buffer = new DataTable();
            da.Fill( buffer );
            // Every current row of the device gets the new description, the new state and the
            // current time. If the device has no row, nothing is sent, yet the attempt still
            // commits and counts as done.
            foreach( DataRow rUltimo in buffer.Rows )
            {
              rUltimo[ "DESCRI" ] = sDescriStato;
              rUltimo[ "STATO" ] = sStato;
              rUltimo[ "DATA" ] = DateTime.Now;
            }
            da.update( buffer );
            objTrans.Commit();
            bCompletato = true;
          }
          catch( SqlException )
          {
            if( objTrans != null ) objTrans.Rollback();
            if( count < 300 )
            {
              AutoResetEvent WaitEvent = new AutoResetEvent( false );
              TimeSpan osTimeOut = new TimeSpan( 0, 0, 0, 2, 10 );
              WaitEvent.WaitOne( osTimeOut, false );
              count += 1;
            }
            else
            {
              count += 1;
            }
          }
          catch( DBConcurrencyException )
          {
            if( objTrans != null ) objTrans.Rollback();
            if( count < 300 )
            {
              AutoResetEvent WaitEvent = new AutoResetEvent( false );
              TimeSpan osTimeOut = new TimeSpan( 0, 0, 0, 2, 10 );
              WaitEvent.WaitOne( osTimeOut, false );
              count += 1;
            }
            else
            {
              count += 1;
            }
          }
          catch( Exception )
          {
            if( objTrans != null ) objTrans.Rollback();
            if( count < 300 )
            {
              AutoResetEvent WaitEvent = new AutoResetEvent( false );
              TimeSpan osTimeOut = new TimeSpan( 0, 0, 0, 2, 10 );
              WaitEvent.WaitOne( osTimeOut, false );
              count += 1;
            }
            else
            {
              count += 1;
            }
          }
          finally
          {
            objTrans.Dispose();
            objTrans = null;

            if( objConn.State == ConnectionState.Open ) objConn.Close();
            objConn.Dispose();
            objConn = null;
          }
        } // ciclo while
        result = bCompletato;
      }
      catch
      {
        result = false;
      }
      return result;
    }

    /// <summary>
    /// Recupera i dati di monitoraggio
    /// </summary>
    /// <param name="idDispositivo">array con l'ID dei dispositivi</param>
    /// <param name="idDescri">array con l'ID dei descritti</param>
    /// <param name="dtInit">data inizio</param>
    /// <param name="dtEnd">data fine</param>
    /// <returns>DataTable</returns>
    public DataTable DaiMonitoraggio( Guid[] idDispositivo, Guid[] idDescri, DateTime dtInit, DateTime dtEnd )
    {
      // Both overloads return one of three things: the filled table, an empty table if every
      // attempt inside the loop fails, or null if an exception escapes the loop, as when Open
      // throws.
      DataTable tableLog = new DataTable();
      WTConnection objConn = new WTConnection( _sConn );
      try
      {
        bool bCompletato = false;
        int count = 0;
        while( !bCompletato && ( count <= 300 ) )
        {
          if( objConn == null ) objConn = new WTConnection( _sConn );
          if( objConn.State != ConnectionState.Open ) objConn.Open();

          try
          {
            string filtro = string.Empty;

            // Each device id is paired with the description id at the same index, giving "AND (
            // (dev0) AND (descr0) OR (dev1) AND (descr1) ) ". AND binds tighter than OR, so each
            // pair matches as a unit. If idDescri is shorter, the index error is retried without
            // waiting until the attempts run out.
            for( int i = 0; i < idDispositivo.Length; i++ )
              filtro += ( ( i > 0 ? " OR " : " AND ( " ) + "(LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO = '" + idDispositivo[ i ] + "') AND (LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI = '" + idDescri[ i ] + "') " );
            // With no ids, the filter asks for a null device id instead of matching every row.
            if( filtro == string.Empty ) filtro = " AND (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO IS NULL) ";
            else filtro += ") ";
            // Rows with a null value are always excluded. The fragment begins with AND, so it fits
            // only after a statement that ends inside a WHERE clause.
            filtro += "AND (NOT (LOG_DISPOSITIVI_DETTAGLIO.VALORE IS NULL)) ";
            string statement = LOG_ANA_MON + filtro + LOG_ORDER;
            WTCommand objCmd = new WTCommand( statement, objConn );
            objCmd.AddParameter( "@IDLINGUA", SqlDbType.VarChar, 50, LINGUA );
            objCmd.AddParameter( "@DTINIT", SqlDbType.DateTime, 8, "DTINIT" );
            objCmd.AddParameter( "@DTEND", SqlDbType.DateTime, 8, "DTEND" );
            // The values are set directly on the underlying SqlCommand: the language from _sLingua
            // and the date range from the arguments.
            objCmd.sqlCommand.Parameters[ "@IDLINGUA" ].Value = _sLingua;
            objCmd.sqlCommand.Parameters[ "@DTINIT" ].Value = dtInit;
            objCmd.sqlCommand.Parameters[ "@DTEND" ].Value = dtEnd;

            WTDataAdapter da = new WTDataAdapter( statement, objConn );
            da.SetSelectCommand( objCmd );
            da.Fill( tableLog );
            bCompletato = true;
          }
          catch( SqlException )
          {
            // Only a SqlException waits about 2 seconds. Other exceptions retry at once, so up to
            // 301 attempts can run back to back.
            if( count < 300 )
            {
              AutoResetEvent WaitEvent = new AutoResetEvent( false );
              TimeSpan osTimeOut = new TimeSpan( 0, 0, 0, 2, 10 );
              WaitEvent.WaitOne( osTimeOut, false );
              count += 1;
            }
            else
            {
              count += 1;
            }
          }
          catch( DBConcurrencyException )
          {
            if( count < 300 ) count += 1;
            else count += 1;
          }
          catch( Exception )
          {
            if( count < 300 ) count += 1;
            else count += 1;
          }
          finally
          {
            // The connection is closed and set null after every attempt. The next pass of the loop
            // creates a new one.
            if( objConn.State == ConnectionState.Open ) objConn.Close();
            objConn.Dispose();
            objConn = null;
          }
        } // ciclo while
      }
      catch
      {
        tableLog = null;
      }
      finally
      {
        if( objConn != null )
        {
          objConn.Close();
          objConn.Dispose();
          objConn = null;
        }
      }
      return tableLog;
    }

    /// <summary>
    /// Recupera i dati di monitoraggio
    /// </summary>
    /// <param name="idDispositivo">array con l'ID dei dispositivi</param>
    /// <param name="idDescri">array con l'ID dei descritti</param>
    /// <param name="dtInit">data inizio</param>
    /// <param name="dtEnd">data fine</param>
    /// <returns>DataTable</returns>
    public DataTable DaiMonitoraggio( long[] idDispositivo, string[] idDescri, DateTime dtInit, DateTime dtEnd )
    {
      DataTable tableLog = new DataTable();
      WTConnection objConn = new WTConnection( _sConn );
      try
      {
        bool bCompletato = false;
        int count = 0;
        while( !bCompletato && ( count <= 300 ) )
        {
          if( objConn == null ) objConn = new WTConnection( _sConn );
          if( objConn.State != ConnectionState.Open ) objConn.Open();

          try
          {
            string filtro = string.Empty;

            // Numeric device ids are added without quotes. A null description becomes empty, and
            // single quotes are doubled so the text stays one SQL literal; for example O'K becomes
            // 'O''K'.
            for( int i = 0; i < idDispositivo.Length; i++ )
              filtro += ( ( i > 0 ? " OR " : " AND ( " ) + "(LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO = " + idDispositivo[ i ] +
                          ") AND (LOG_DISPOSITIVI_DETTAGLIO.IDDESCRI = '" + ( idDescri[ i ] ?? string.Empty ).Replace( "'", "''" ) + "') " );
            if( filtro == string.Empty ) filtro = " AND (LOG_DISPOSITIVI_DETTAGLIO.IDDISPOSITIVO IS NULL) ";
            else filtro += ") ";
            filtro += "AND (NOT (LOG_DISPOSITIVI_DETTAGLIO.VALORE IS NULL)) ";
            // SQLite and OleDb connections use the statement variant without NOLOCK. All other
            // providers use LOG_ANA_MON.
            string statement = ( objConn.isSQLite || objConn.isOleDb ? LOG_ANA_MON_WITHOUT_NOLOCK : LOG_ANA_MON ) + filtro + LOG_ORDER;

            WTCommand objCmd = new WTCommand( statement, objConn );
            WTDataAdapter da = new WTDataAdapter( statement, objConn );

            // For SQLite, dates are Unix times. The bounds are sent as BigInt, and DATA comes back
            // as an integer. The rows are copied into an empty clone whose DATA column is switched
            // to DateTime; changing the type is allowed only because the clone has no rows yet.
            if( objConn.isSQLite )
            {
              objCmd.AddParameter( "@DTINIT", SqlDbType.BigInt, 8, Utilities.ToUnixTime( dtInit ) );
              objCmd.AddParameter( "@DTEND", SqlDbType.BigInt, 8, Utilities.ToUnixTime( dtEnd ) );
              da.SetSelectCommand( objCmd );
              var tabletoconvert = new DataTable();
              da.Fill( tabletoconvert );
              tableLog = tabletoconvert.Clone();
              tableLog.Columns[ "DATA" ].DataType = typeof( DateTime );
              foreach( DataRow r in tabletoconvert.Rows )
              {
                // Rows.Add fills columns by position, following the clone's order. The query must
                // therefore return these seven columns in this order. Only DATA is converted.
                tableLog.Rows.Add( r[ "IDDISPOSITIVO" ],
                                   r[ "IDDESCRI" ],
                                   r[ "VALORE" ],
                                   Utilities.ToDateTimeFromUnixTime( Convert.ToInt64( r[ "DATA" ] ) ),
                                   r[ "DESCRI" ], r[ "VAL_MAX" ], r[ "VAL_MIN" ] );
              }
            }
            else
            {
              // Other providers take DateTime parameters and fill the result table directly.
              objCmd.AddParameter( "@DTINIT", SqlDbType.DateTime, 8, dtInit );
              objCmd.AddParameter( "@DTEND", SqlDbType.DateTime, 8, dtEnd );
              da.SetSelectCommand( objCmd );
              da.Fill( tableLog );
            }

            bCompletato = true;
          }
          catch( SqlException )
          {
            if( count < 300 )
            {
              AutoResetEvent WaitEvent = new AutoResetEvent( false );
              TimeSpan osTimeOut = new TimeSpan( 0, 0, 0, 2, 10 );
              WaitEvent.WaitOne( osTimeOut, false );
              count += 1;
            }
            else
            {
              count += 1;
            }
          }
          catch( DBConcurrencyException )
          {
            if( count < 300 ) count += 1;
            else count += 1;
          }
          catch( Exception )
          {
            if( count < 300 ) count += 1;
            else count += 1;
          }
          finally
          {
            if( objConn.State == ConnectionState.Open ) objConn.Close();
            objConn.Dispose();
            objConn = null;
          }
        } // ciclo while
      }
      catch
      {
        tableLog = null;
      }
      finally
      {
        if( objConn != null )
        {
          objConn.Close();
          objConn.Dispose();
          objConn = null;
        }
      }
      return tableLog;
    }

    /// <summary>
    /// Recupera i nomi dei strumenti
    /// </summary>
    /// <returns>DataTable</returns>
    public DataTable DaiStrumentiMonitorati()
    {
      // The retry loop is like DaiMonitoraggio's, with two differences. Creating and opening the
      // connection happen inside the try, so their failures are retried too. Both catches wait
      // about 2 seconds before the next attempt.
      DataTable tableLog = new DataTable();
      WTConnection objConn = null;
      try
      {
        bool bCompletato = false;
        int count = 0;
        while( !bCompletato && ( count <= 300 ) )
        {
          try
          {
            if( objConn == null ) objConn = new WTConnection( _sConn );
            if( objConn.State != ConnectionState.Open ) objConn.Open();
            // The statement depends on the provider: LOG_STRUMENTI for SQLite,
            // LOG_STRUMENTI_ACCESS for OleDb, and the NOLOCK variant otherwise. Each is given the
            // @IDLINGUA parameter.
            string s = objConn.isSQLite ? LOG_STRUMENTI : objConn.isOleDb ? LOG_STRUMENTI_ACCESS : LOG_STRUMENTI_NOLOCK;
            WTCommand objCmd = new WTCommand( s, objConn );
            objCmd.AddParameter( "@IDLINGUA", SqlDbType.VarChar, 50, _sLingua );
            WTDataAdapter da = new WTDataAdapter( s, objConn );
            da.SetSelectCommand( objCmd );
            da.Fill( tableLog );
            bCompletato = true;
          }
          catch( SqlException )
          {
            if( count < 300 )
            {
              AutoResetEvent WaitEvent = new AutoResetEvent( false );
              TimeSpan osTimeOut = new TimeSpan( 0, 0, 0, 2, 10 );
              WaitEvent.WaitOne( osTimeOut, false );
              count += 1;
            }
            else
            {
              count += 1;
              bCompletato = false;
            }
          }
          catch( Exception )
          {
            if( count < 300 )
            {
              AutoResetEvent WaitEvent = new AutoResetEvent( false );
              TimeSpan osTimeOut = new TimeSpan( 0, 0, 0, 2, 10 );
              WaitEvent.WaitOne( osTimeOut, false );
              count += 1;
            }
            else
            {
              count += 1;
              bCompletato = false;
            }
          }
          finally
          {
            if( objConn.State == ConnectionState.Open ) objConn.Close();
            objConn.Dispose();
            objConn = null;
          }
        }
      }
      catch
      {
        tableLog = null;
      }
      finally
      {
        if( objConn != null )
        {
          objConn.Close();
          objConn.Dispose();
          objConn = null;
        }
      }
      return tableLog;
    }

    /// <summary>
    /// Recupera i nomi dei strumenti HACCP
    /// </summary>
    /// <returns>DataTable</returns>
    public DataTable DaiStrumentiHACCP()
    {
      // This uses the same loop as DaiStrumentiMonitorati, with the single SEL_HACCP statement for
      // every provider.
      DataTable tableLog = new DataTable();
      WTConnection objConn = null;
      try
      {
        bool bCompletato = false;
        int count = 0;
        while( !bCompletato && ( count <= 300 ) )
        {
          try
          {
            if( objConn == null ) objConn = new WTConnection( _sConn );
            if( objConn.State != ConnectionState.Open ) objConn.Open();
            string s = SEL_HACCP;
            WTCommand objCmd = new WTCommand( s, objConn );
            objCmd.AddParameter( "@IDLINGUA", SqlDbType.VarChar, 50, LINGUA );
            // The language parameter is created first, and its value is then set to the instance
            // language _sLingua.
            objCmd.sqlCommand.Parameters[ "@IDLINGUA" ].Value = _sLingua;
            WTDataAdapter da = new WTDataAdapter( s, objConn );
            da.SetSelectCommand( objCmd );
            da.Fill( tableLog );
            bCompletato = true;
          }
          catch( SqlException )
          {
            if( count < 300 )
            {
              AutoResetEvent WaitEvent = new AutoResetEvent( false );
              TimeSpan osTimeOut = new TimeSpan( 0, 0, 0, 2, 10 );
              WaitEvent.WaitOne( osTimeOut, false );
              count += 1;
            }
            else
            {
              count += 1;
              bCompletato = false;
            }
          }
          catch( Exception )
          {
            if( count < 300 )
            {
              AutoResetEvent WaitEvent = new AutoResetEvent( false );
              TimeSpan osTimeOut = new TimeSpan( 0, 0, 0, 2, 10 );
              WaitEvent.WaitOne( osTimeOut, false );
              count += 1;
            }
            else
            {
              count += 1;
              bCompletato = false;
            }
          }
          finally
          {
            if( objConn.State == ConnectionState.Open ) objConn.Close();
            objConn.Dispose();
            objConn = null;
          }
        }
      }
      catch
      {
        tableLog = null;
      }
      finally
      {
        if( objConn != null )
        {
          objConn.Close();
          objConn.Dispose();
          objConn = null;
        }
      }
      return tableLog;
    }
  }
}
