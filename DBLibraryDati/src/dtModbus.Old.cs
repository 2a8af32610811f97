/*
 * Reads the Modbus register map for one device, through a connection handed in by the constructor.
 * DaiComandi first looks up the device's module IDMODBUS with a scalar query. Only if one is found
 * does it load the matching MODBUS_REGISTER rows, joined with the device's detail columns TIPO,
 * VISUALIZZA and SALVA, into a DataTable sorted by read command, group and register. The public
 * constants name the loaded columns and the type and read/write code strings.
 */
#region Using directives

using System;
using System.IO;
using System.Data;
using DBLibrary.Connessione;
using PeltaDex;

#endregion

// *** UTF.8 File

namespace DBLibrary.Dati
{
    public class dtModBus
    {
        #region Costanti

        /// <summary>
        /// The MODBUS_TYPE_* strings below give the matching text codes for these enum values in
        /// the same order, although nothing here converts between them.
        /// </summary>
        public enum ModBus_Type { mb_bit, mb_byte, mb_uint, mb_string }
        public const string MODBUS_READ = "R";
        public const string MODBUS_WRITE = "W";
        public const string MODBUS_TYPE_BIT = "BIT";
        public const string MODBUS_TYPE_BYTE = "BYTE";
        public const string MODBUS_TYPE_UINT = "UINT";
        public const string MODBUS_TYPE_STR = "STR";

        /// <summary>
        /// The AlnoTia type codes work the same way: the strings are what the tables hold, and the
        /// enum mirrors them.
        /// </summary>
        public enum AlnoTia_Type { tn_bit, tn_decimal, tn_udecimal, tn_int, tn_uint, tn_string }
        public const string ALNOTIA_TYPE_BIT = "BIT";
        public const string ALNOTIA_TYPE_DEC = "DEC";
        public const string ALNOTIA_TYPE_UDEC = "UDEC";
        public const string ALNOTIA_TYPE_INT = "INT";
        public const string ALNOTIA_TYPE_UINT = "UINT";
        public const string ALNOTIA_TYPE_STR = "STR";

        #endregion

        #region Private strings

        /// <summary>
        /// Maps a device id to its module's IDMODBUS through DISPOSITIVI_CORRENTI.IDMODULO;
        /// WITH(NOLOCK) reads without shared locks, so it does not wait on writers and may see
        /// uncommitted rows.
        /// </summary>
        private const string MB_MODULO_SEL_IDPROT = "SELECT MODULI.IDMODBUS " +
                                                    "FROM DISPOSITIVI_CORRENTI WITH(NOLOCK) INNER JOIN MODULI WITH(NOLOCK) ON DISPOSITIVI_CORRENTI.IDMODULO = MODULI.IDMODULO " +
                                                    "WHERE (IDDISPOSITIVO = @IDDISPOSITIVO)";

        /// <summary>
        /// String.Format fills {0} with a WHERE clause placed between the join and the ORDER BY;
        /// rows with the same CMDREAD and GRPBY come out adjacent, in register order.
        /// </summary>
        private const string MB_MODULO_SEL = "SELECT MODBUS_REGISTER.*, DISPOSITIVI_CORRENTI_DETTAGLIO.TIPO, DISPOSITIVI_CORRENTI_DETTAGLIO.VISUALIZZA, DISPOSITIVI_CORRENTI_DETTAGLIO.SALVA " +
                                             "FROM  MODBUS_REGISTER WITH(NOLOCK) INNER JOIN DISPOSITIVI_CORRENTI_DETTAGLIO WITH(NOLOCK) ON MODBUS_REGISTER.IDVAR = DISPOSITIVI_CORRENTI_DETTAGLIO.IDVAR " +
                                             "{0} ORDER BY MODBUS_REGISTER.CMDREAD, MODBUS_REGISTER.GRPBY, MODBUS_REGISTER.REGISTER";

        #endregion

        #region Costanti table schema

        /// <summary>
        /// Column names of the loaded table; SALVA and VISUALIZZA are the columns the join adds
        /// from DISPOSITIVI_CORRENTI_DETTAGLIO.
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

        #endregion

        /// <summary>
        /// Only the second constructor sets this; DaiComandi casts it to WTConnection and neither
        /// opens nor closes it.
        /// </summary>
        private DBConnection _conn = null;

        public dtModBus()
        {
        }

        public dtModBus(DBConnection conn)
        {
            this._conn = conn;
        }

        
        /// <summary>
        /// Returns null when the device has no module row and also when any query throws; otherwise
        /// it returns a table, which may be empty. No exception leaves this method.
        /// </summary>
        public DataTable DaiComandi(Guid idDispositivo)
        {
            WTCommand cmd;
            object mbId;
            DataTable dt;
            string cmdTxt;
            WTDataAdapter da;
            DataTable dtRet;

            try
            {
                // ExecuteScalar yields the module's IDMODBUS from the first row; a null result
                // skips the second query.
                cmd = new WTCommand(MB_MODULO_SEL_IDPROT, (WTConnection)this._conn);
                cmd.AddParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, 16, idDispositivo);
                mbId = cmd.ExecuteScalar();

                if (mbId != null)
                {
                    dt = new DataTable();
                    // The IDMODBUS value is passed as text from mbId.ToString(); a numeric id of 5
                    // becomes '5', and only that module's rows for this device are loaded.
                    cmdTxt = String.Format(MB_MODULO_SEL, " WHERE (IDMODBUS = @IDMODBUS) AND (IDDISPOSITIVO = @IDDISPOSITIVO)");
                    da = new WTDataAdapter(cmdTxt, (WTConnection)this._conn);
                    da.AddSelectParameter("@IDMODBUS", SqlDbType.VarChar, mbId.ToString());
                    da.AddSelectParameter("@IDDISPOSITIVO", SqlDbType.UniqueIdentifier, idDispositivo);
                    da.Fill(dt);
                    dtRet = dt;
                }
                else
                {
                    dtRet = null;
                }
            }
            catch
            {
                // Every exception ends up here, so callers cannot tell a failed query from a
                // device without a module.
                dtRet = null;
            }

            return dtRet;
        }
    }

}
