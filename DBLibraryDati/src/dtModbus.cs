/*
 * Looks up the Modbus registers of one device's module and returns them joined with that device's
 * per-variable settings. DaiComandi first runs a scalar query to find the module's IDMODBUS, then
 * fills a DataTable with that module's registers matched to the device's detail rows. Callers read
 * the returned table through the column-name constants, and both queries use the connection passed
 * to the constructor.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DBLibrary.Connessione;

namespace DBLibrary.Dati
{
    public class dtModBus
    {
        // REGISTER COMMAND
        public const string MODBUS_READ = "R";
        public const string MODBUS_WRITE = "W";

        // REGISTER DATA TYPE
        public const string MODBUS_TYPE_BIT = "BIT";
        public const string MODBUS_TYPE_BYTE = "BYTE";
        public const string MODBUS_TYPE_UINT = "UINT";
        public const string MODBUS_TYPE_STR = "STR";

        // VALUE DATA TYPE
        public const string ALNOTIA_TYPE_BIT = "BIT";
        public const string ALNOTIA_TYPE_DEC = "DEC";
        public const string ALNOTIA_TYPE_INT = "INT";
        public const string ALNOTIA_TYPE_UINT = "UINT";
        public const string ALNOTIA_TYPE_STR = "STR";

        public enum ModBus_Type
        {
            TipoBit = 0,
            TipoBYTE = 1,
            TipoUINT = 2,
            mb_string = 3
        }

        public enum AlnoTia_Type
        {
            TipoBit = 0,
            TipoDecimale = 1,
            TipoINT = 3,
            TipoUINT = 4,
            TipoStringa = 5
        }

        /// <summary>
        /// Yields the IDMODBUS of the module the device currently uses, and ExecuteScalar takes the
        /// first column of the first row.
        /// </summary>
        private const string MB_MODULO_SEL_IDPROT = "SELECT MODULI.IDMODBUS FROM DISPOSITIVI_CORRENTI WITH(NOLOCK) INNER JOIN MODULI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI.IDMODULO = MODULI.IDMODULO " +
            "WHERE (IDDISPOSITIVO = @IDDISPOSITIVO)";

        /// <summary>
        /// {0} receives the WHERE clause, and the ORDER BY keeps registers of the same read command
        /// and group next to each other, in register order.
        /// </summary>
        private const string MB_MODULO_SEL = "SELECT MODBUS_REGISTER.*, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA, DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA " + 
            "FROM  MODBUS_REGISTER WITH(NOLOCK) INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO WITH(NOLOCK) ON MODBUS_REGISTER.IDVAR = DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR {0}" + 
            " ORDER BY MODBUS_REGISTER.CMDREAD, MODBUS_REGISTER.GRPBY, MODBUS_REGISTER.REGISTER";

        /// <summary>
        /// These are the column names of the table returned by DaiComandi, and SALVA and VISUALIZZA
        /// come from the device detail join.
        /// </summary>
        public const string MB_ID = "ID";
        public const string MB_IDMODBUS = "IDMODBUS";
        public const string MB_IDVAR = "IDVAR";
        public const string MB_NOME = "NOME";
        public const string MB_DESCRI = "DESCRI";
        public const string MB_DEVICE_DATATYPE = "DEVICE_DATATYPE";
        public const string MB_TNET_DATATYPE = "TNET_DATATYPE";
        public const string MB_REGISTER = "REGISTER";
        public const string MB_WORD_BIT = "WORD_BIT";
        public const string MB_RW = "RW";
        public const string MB_COEFF = "COEFF";
        public const string MB_GRPBY = "GRPBY";
        public const string MB_CMDREAD = "CMDREAD";
        public const string MB_CMDWRITE = "CMDWRITE";

        public const string MB_SAVE = "SALVA";
        public const string MB_VIS = "VISUALIZZA";

        private const string MB_IDDISP = "IDDISPOSITIVO";

        private DBConnection _conn;

        /// <summary>
        /// The connection stays null here, and DaiComandi relies on it being set through the other
        /// constructor.
        /// </summary>
        public dtModBus()
        {

        }

        public dtModBus(DBConnection conn)
        {
            _conn = conn;
        }

        public DataTable DaiComandi(Guid idDispositivo)
        {
            // Any failure, including a connection that is not a WTConnection at the cast, ends in
            // the catch and returns null, so callers cannot tell an error from a device without a
            // module.
            try
            {
                // ricavo identificativo comandi modbus da dispositivo
                WTCommand cmd = new WTCommand(dtModBus.MB_MODULO_SEL_IDPROT, _conn);
                cmd.AddParameter("@" + MB_IDDISP, System.Data.SqlDbType.UniqueIdentifier, 16, idDispositivo);

                object o = cmd.ExecuteScalar();

                // Null means no current device row joins to a module, and the method then returns
                // null rather than an empty table.
                if (o != null)
                {
                    DataTable dtComandi = new DataTable();

                    string querySel = string.Format(dtModBus.MB_MODULO_SEL, " WHERE (IDMODBUS = '" + o.ToString().Replace("'", "''") + "') AND (IDDISPOSITIVO = '" + idDispositivo.ToString() + "')");
                    WTDataAdapter da = new WTDataAdapter(querySel, _conn);
                    da.Fill(dtComandi);

                    // The table can be empty when the module has registers but none match the
                    // device's detail rows.
                    return dtComandi;
                }
                else
                    return null;

            }
            catch (Exception)
            {
                return null;
            }
        }

    }
}
