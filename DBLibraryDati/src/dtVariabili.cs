/*
 * Reads the VARIABILI table into a DataTable through the connection given to the constructor,
 * optionally keeping only rows whose TIPO_VAR matches a value. The public constants name the
 * columns callers read from the result.
 */
using System.Data;
using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
	/// <summary>
	/// Descrizione di dtVariabili.
	/// </summary>
	public class dtVariabili
	{
		public const string VAR_IDVAR = "IDVAR";
		public const string VAR_NOME = "NOME";
		public const string VAR_TIPO = "TIPO";
		public const string VAR_DESCRI = "DESCRI";
		public const string VAR_VALCOSTANTE = "VALCOSTANTE";
		public const string VAR_TIPO_VAR = "TIPO_VAR";

    private const string VAR_SEL_NOLOCK =
      "SELECT * FROM VARIABILI WITH (NOLOCK) "; // tabella variabili

    private const string VAR_SEL = "SELECT * FROM VARIABILI "; // tabella variabili
    private DBLibrary.Connessione.DBConnection _conn;

    public dtVariabili()
    {
    }

		public dtVariabili(DBConnection conn)
		{
			_conn = conn;
		}

		public System.Data.DataTable GetVariabili(string tipoVar)
		{
			System.Data.DataTable tabella = new DataTable();
        // The query is built in two parts: the NOLOCK select when isSql is true, otherwise the
        // plain one, then a TIPO_VAR filter only for a non-empty tipoVar; for example, "A" with
        // isSql true gives the NOLOCK select plus the @TIPO_VAR filter.
        WTDataAdapter adapter = new WTDataAdapter((_conn.isSql? VAR_SEL_NOLOCK : VAR_SEL) +
			                                          (tipoVar != string.Empty ? " WHERE (TIPO_VAR = @TIPO_VAR)" : string.Empty), _conn);
			// The same test as the WHERE clause, so the placeholder and its value are always
			// added together.
			if ( tipoVar != string.Empty ) { adapter.AddSelectParameter("@TIPO_VAR", SqlDbType.VarChar, tipoVar); }
			adapter.Fill(tabella);
			return tabella;
		}
	}
}
