/*
 * Reads VARIABILI into a new DataTable, optionally filtered by TIPO_VAR, through the connection
 * given to the constructor.
 */
using DBLibrary.Connessione;
using System.Data;
using PeltaDex;

namespace DBLibrary.Dati
{
/// <summary>
/// Summary description for dtVariabili.
/// </summary>
public class dtVariabili
{
    //Costanti Colonne
	public const string VAR_IDVAR       = "IDVAR";
	public const string VAR_NOME        = "NOME";
	public const string VAR_TIPO        = "TIPO";
	public const string VAR_DESCRI      = "DESCRI";
    public const string VAR_VALCOSTANTE = "VALCOSTANTE";
    public const string VAR_TIPO_VAR    = "TIPO_VAR";

    private const string VAR_SEL_NOLOCK = "SELECT * FROM VARIABILI WITH (NOLOCK) ";
    private const string VAR_SEL    = "SELECT * FROM VARIABILI ";

    private DBConnection _conn = null;

	public dtVariabili()
	{
	}
	
    public dtVariabili(DBConnection conn)
    {
        _conn = conn;
    }

    /// <summary>
    /// Torna il data table delle variabili
    /// </summary>
    /// <returns></returns>
    public DataTable GetVariabili(string tipoVar)
    {
        DataTable t = new DataTable();
        // With an empty tipoVar on SQL Server this gives "SELECT * FROM VARIABILI WITH (NOLOCK) "
        // and no filter. A null tipoVar is not equal to string.Empty, so it still adds the WHERE.
        string sql = (_conn.isSql ? VAR_SEL_NOLOCK : VAR_SEL) + (tipoVar != string.Empty ? " WHERE (TIPO_VAR = @TIPO_VAR)" : string.Empty);
        WTDataAdapter da = new WTDataAdapter(sql, _conn);
        if (tipoVar != string.Empty)
        {
            da.AddSelectParameter("@TIPO_VAR", SqlDbType.VarChar, tipoVar);
        }
        // Errors are not caught here; they reach the caller.
        da.Fill(t);
        return t;
    }
}
}
