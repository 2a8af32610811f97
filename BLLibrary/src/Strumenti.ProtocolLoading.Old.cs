/*
 * Builds an in-memory Protocollo from database tables: the byte layout of a request ("D") or
 * response frame, its checksum settings and, for responses, the read algorithms that map frame
 * positions to measures, states, alarms and parameters. CaricaProtocollo is the entry point. For
 * responses it calls CaricaAlgoritmi_LETTURA once per variable kind. For request elements that
 * have no default value, outside the static read case, it calls CaricaAlgoritmi_SCRITTURA.
 * Parameter formulas are split into tokens by GestioneFormula, which links them to parameters
 * already loaded and reports them through the two handlers; since every loader appends to the same
 * Protocollo, load order decides what later lookups can find.
 */
using System;
using System.Collections;
using System.Data;
using System.Threading;

namespace BLLibrary
{
    public partial class Strumenti
    {
        #region Caricamento protocolli

        /// <summary>
        /// Fills prot for one command and one frame type (sTipoProt "D" for the request, anything
        /// else for the response). A read or "P" request becomes a fixed byte array. Every other
        /// case becomes a list of ElementoProtocollo with the key positions recorded. prot is
        /// changed in place and is also left untouched when the early checks return.
        /// </summary>
        private void CaricaProtocollo(DBLibrary.Dati.dtComando dtCom, Strumento str, Guid idComm, string sTipoCom, string sTipoProt, Protocollo prot)
        {
            // Exactly one protocol header row is required; zero or several rows leave prot
            // unchanged.
            DataTable dtProt = dtCom.DaiInfoProtocollo(idComm, sTipoProt);
            if (dtProt == null) return;
            if (dtProt.Rows.Count != 1) return;

            Guid idProt = (Guid)dtProt.Rows[0]["IDPROTOCOLLO"];
            // The header values go through ToString and int.Parse, so a null or non-numeric column
            // throws FormatException instead of defaulting.
            int iChSumIniz = int.Parse(dtProt.Rows[0]["INIZIOCHKSUM"].ToString());
            int iChSumLunghezza = int.Parse(dtProt.Rows[0]["LUNGHCHKSUM"].ToString());
            int iLunghezza = int.Parse(dtProt.Rows[0]["LUNGHEZZA"].ToString());

            DataTable dtElProt = dtCom.DaiElementiProtocollo(idComm, sTipoProt);

            // Carico comandi standard per Lettura
            if (sTipoProt.CompareTo("D") == 0 && (sTipoCom.CompareTo("L") == 0 || sTipoCom.CompareTo("P") == 0)) // Stringa di DOMANDA statica per comando LETTURA
            {
                // Static request: the whole frame is precomputed once into DomCostante. Bytes are
                // placed by row order (index i), not by INIZIO. Rows of an unhandled TIPO leave
                // their byte at zero.
                prot.ChkSumDomanda = new int[2];
                prot.ChkSumDomanda[0] = iChSumIniz;
                prot.ChkSumDomanda[1] = iChSumLunghezza;
                int i = 0;
                bool trovatoIndirizzo = false;
                prot.DomCostante = new byte[dtElProt.Rows.Count];
                foreach (DataRow dr in dtElProt.Rows)
                {
                    // Constant-type rows take their byte from DEFAULT_VALUE read as hexadecimal.
                    if (dr["TIPO"].ToString().CompareTo("H") == 0 || dr["TIPO"].ToString().CompareTo("C") == 0 ||
                        dr["TIPO"].ToString().CompareTo("L") == 0 || dr["TIPO"].ToString().CompareTo("E") == 0)
                    {
                        prot.DomCostante[i] = (byte)Funzioni.HexToDec(dr["DEFAULT_VALUE"].ToString());
                    }
                    else if (dr["TIPO"].ToString().CompareTo("I") == 0)
                    {
                        // These series carry the instrument address as two bytes, tens then units.
                        // For example, Indirizzo 47 writes 4 at i and 7 at i + 1. The flag keeps
                        // the second "I" row from rewriting, so that row's slot keeps the units
                        // digit already stored there.
                        if (str.sAcronimoSerie == "TWMP" || str.sAcronimoSerie == "TWMT" ||
                            str.sAcronimoSerie == "TWMUR" || str.sAcronimoSerie == "SLIM100TL")
                        {
                            if (!trovatoIndirizzo)
                            {
                                int iMulIndirizzo = str.Indirizzo / 10;
                                int iResIndirizzo = str.Indirizzo % 10;
                                // byte.Parse throws OverflowException when a digit group exceeds
                                // 255, so addresses from 2560 up fail here.
                                prot.DomCostante[i] = byte.Parse(iMulIndirizzo.ToString());
                                prot.DomCostante[i + 1] = byte.Parse(iResIndirizzo.ToString());
                                trovatoIndirizzo = true;
                            }
                        }
                        else
                        {
                            // Other series use a single address byte. This also throws when
                            // Indirizzo is above 255. The second-address position is marked absent
                            // with -1.
                            prot.DomCostante[i] = byte.Parse(str.Indirizzo.ToString());
                            prot.PosIndirizzo_TWM = -1;
                        }
                    }
                    else if (dr["TIPO"].ToString().CompareTo("S") == 0)
                    {
                        // Checksum rows are also recorded as elements so their position is known
                        // later.
                        ElementoProtocollo elProt = new ElementoProtocollo();
                        elProt.iPos = (int)dr["INIZIO"];
                        elProt.iLen = (int)dr["LUNGHEZZA"];
                        elProt.cTipo = char.Parse(dr["TIPO"].ToString());
                        prot.Domanda.Add(elProt);
                        // The checksum is computed from DomCostante as filled so far. Bytes of
                        // rows that come later in the table are still zero at this point, so row
                        // order decides what the checksum covers.
                        prot.DomCostante[i] = (byte)Funzioni.CalcolaChKsum(prot.DomCostante, iChSumIniz, iChSumLunghezza, false, 0, false);
                    }
                    else if (dr["TIPO"].ToString().CompareTo("D") == 0)
                    {
                        ElementoProtocollo elProt = new ElementoProtocollo();
                        elProt.iPos = (int)dr["INIZIO"];
                        elProt.iLen = (int)dr["LUNGHEZZA"];
                        elProt.cTipo = char.Parse(dr["TIPO"].ToString());
                        prot.Domanda.Add(elProt);
                        // Same as the "S" case except for the fourth argument passed to
                        // CalcolaChKsum.
                        prot.DomCostante[i] = (byte)Funzioni.CalcolaChKsum(prot.DomCostante, iChSumIniz, iChSumLunghezza, true, 0, false);

                    }
                    i++;
                }
            }
            else // Stringa di RISPOSTA, oppure di DOMANDA per comandi diversi dalla LETTURA
            {
                // With no element rows the method returns after nothing but the header reads; no
                // checksum or length is stored.
                if (dtElProt.Rows.Count <= 0)
                    return;

                bool bIsDomanda = false;
                bIsDomanda = (sTipoProt.CompareTo("D") == 0);
                if (bIsDomanda)
                {
                    prot.ChkSumDomanda = new int[2];
                    prot.ChkSumDomanda[0] = iChSumIniz;
                    prot.ChkSumDomanda[1] = iChSumLunghezza;
                }
                else
                {
                    prot.ChkSumRisposta = new int[2];
                    prot.ChkSumRisposta[0] = iChSumIniz;
                    prot.ChkSumRisposta[1] = iChSumLunghezza;
                    prot.LenRisposta = iLunghezza;
                }
                // Position trackers: the two checksum positions default to 0, the others to -1
                // meaning "not present".
                int iPosSomPar = 0, iPosChSumCom = 0, iPosInd = -1, iPosInd_TWM = -1, iPosCodComando = -1, iPosCodiceTipoApparecchiatura = -1;
                ElementoProtocollo elProt;
                foreach (DataRow dr in dtElProt.Rows)
                {
                    elProt = new ElementoProtocollo();
                    elProt.sDescri = dr["DESCRI"].ToString();
                    // The direct unboxing casts require INIZIO and LUNGHEZZA to be stored as int;
                    // another numeric type throws InvalidCastException.
                    elProt.iPos = (int)dr["INIZIO"];
                    elProt.iLen = (int)dr["LUNGHEZZA"];
                    elProt.cCod = char.Parse(dr["CODIFICA"].ToString());
                    elProt.cTipo = char.Parse(dr["TIPO"].ToString());


                    // A default value is kept as its raw string. A request element without one
                    // gets its value terms from the write algorithms of that element instead.
                    if (dr["DEFAULT_VALUE"] != DBNull.Value)
                        elProt.sbyteVal = (dr["DEFAULT_VALUE"].ToString());
                    else if (bIsDomanda)
                    {
                        elProt.addendi = new ArrayList();
                        CaricaAlgoritmi_SCRITTURA((Guid)dr["IDELEMENTO"], dtCom, elProt);
                    }

                    // For "S" and "D", the last row of each type wins.
                    if (dr["TIPO"].ToString().CompareTo("S") == 0)
                        iPosSomPar = elProt.iPos;
                    else if (dr["TIPO"].ToString().CompareTo("D") == 0)
                        iPosChSumCom = elProt.iPos;
                    else if (dr["TIPO"].ToString().CompareTo("I") == 0)
                    {
                        // The first "I" row is the address. A later "I" row is taken as the second
                        // address byte only when it sits exactly one byte after the first.
                        if (iPosInd == -1)
                            iPosInd = elProt.iPos;
                        else if (elProt.iPos == iPosInd + 1)
                            iPosInd_TWM = elProt.iPos;
                    }
                    else if (dr["TIPO"].ToString().CompareTo("C") == 0)
                    {
                        // The first "C" row is the command code. Any later "C" row is the
                        // equipment-type code, the last one overwriting earlier ones.
                        if (iPosCodComando == -1)
                            iPosCodComando = elProt.iPos;
                        else
                            iPosCodiceTipoApparecchiatura = elProt.iPos;
                    }

                    if (bIsDomanda)
                        prot.Domanda.Add(elProt);
                    else
                        prot.Risposta.Add(elProt);
                }
                if (!bIsDomanda)
                {
                    // Only responses publish these positions; request rows just go into Domanda.
                    prot.PosChkSumCompRisposta = iPosChSumCom;
                    prot.PosChkSumRisposta = iPosSomPar;
                    prot.PosIndirizzo = iPosInd;
                    prot.PosIndirizzo_TWM = iPosInd_TWM;
                    prot.PosCodComando = iPosCodComando;
                    prot.PosCodTipoApparecchiatura = iPosCodiceTipoApparecchiatura;


                    // Read algorithms load in this order. "P" must follow "I" and "O" because it
                    // appends more entries to the same Stati list.
                    CaricaAlgoritmi_LETTURA(str.idDispositivo, dtCom, idProt, prot, 'M');
                    CaricaAlgoritmi_LETTURA(str.idDispositivo, dtCom, idProt, prot, 'I');
                    CaricaAlgoritmi_LETTURA(str.idDispositivo, dtCom, idProt, prot, 'O');
                    CaricaAlgoritmi_LETTURA(str.idDispositivo, dtCom, idProt, prot, 'A');
                    CaricaAlgoritmi_LETTURA(str.idDispositivo, dtCom, idProt, prot, 'P');
                }
            }
        }

        /// <summary>
        /// Loads one kind of variable for the device and protocol and attaches it to prot. "M"
        /// loads measures, "I" and "O" load states, "A" loads alarms, and "P" loads parameters
        /// together with their limits, offsets and formulas. Any other character loads nothing.
        /// </summary>
        private void CaricaAlgoritmi_LETTURA(Guid idDisp, DBLibrary.Dati.dtComando dtCom, Guid idProt, Protocollo prot, char sTipoVar)
        {
            DataTable dtVar = new DataTable();

            switch (sTipoVar)
            {
                // Rows sharing an IDVAR merge into one AlgoritmoMisura. The name and flags come
                // from the first such row, and each row adds one Addendo.
                case 'M': // Variabili (misure) analogiche
                    dtVar = dtCom.DaiAlgoritmo(idDisp, idProt, sTipoVar);
                    foreach (DataRow dr in dtVar.Rows)
                    {
                        AlgoritmoMisura alg = null;
                        bool trovato = false;
                        // Linear search stops at the first match, so a measure already present
                        // from an earlier call is reused and not duplicated.
                        for (int i = 0; !trovato && i < prot.Misure.Count; i++)
                        {
                            trovato = ((AlgoritmoMisura)prot.Misure[i]).idMisura == (Guid)dr["IDVAR"];
                            if (trovato)
                            {
                                alg = (AlgoritmoMisura)prot.Misure[i];
                            }
                        }
                        if (!trovato)
                        {
                            alg = new AlgoritmoMisura();
                            alg.idMisura = (Guid)dr["IDVAR"];
                            alg.Nome = dr["NOME"].ToString();
                            alg.UdM = dr["UDM"].ToString();
                            alg.Save = dr["SALVA"].ToString().CompareTo("S") == 0;
                            alg.Vis = dr["VISUALIZZA"].ToString().CompareTo("S") == 0;
                            alg.Princ = dr["PRINCIPALE"].ToString().CompareTo("S") == 0;
                            prot.Misure.Add(alg);
                        }
                        Addendo add = new Addendo();
                        // A null DEFAULT_VALUE means the term reads the frame at INIZIO. Otherwise
                        // the term is a constant scaled by COEFF_MOLT.
                        if (dr["DEFAULT_VALUE"] == DBNull.Value)
                        {
                            add.iPos = (int)dr["INIZIO"];
                            // COEFF_MOLT must be stored as double for this unbox to succeed.
                            add.dCoeff = (double)dr["COEFF_MOLT"];
                        }
                        else
                        {
                            add.bConst = true;
                            // float.Parse uses the current culture, so the decimal separator in
                            // DEFAULT_VALUE must match it.
                            add.vValoreCostante = float.Parse(dr["DEFAULT_VALUE"].ToString());
                            add.dCoeff = (double)dr["COEFF_MOLT"];
                        }
                        alg.addendi.Add(add);
                    }
                    break;

                // Input and output states share prot.Stati and group by byte position INIZIO. An
                // "O" row at the same INIZIO as an "I" row joins that group and is told apart only
                // by Tipo.
                case 'I': // Stati 
                case 'O': // Stati
                    dtVar = dtCom.DaiAlgoritmo(idDisp, idProt, sTipoVar);
                    foreach (DataRow dr in dtVar.Rows)
                    {
                        AlgoritmoMisuraBooleana alg = null;
                        bool trovato = false;
                        for (int i = 0; !trovato && i < prot.Stati.Count; i++)
                        {
                            trovato = ((AlgoritmoMisuraBooleana)prot.Stati[i]).iPos == (int)dr["INIZIO"];
                            if (trovato)
                            {
                                alg = (AlgoritmoMisuraBooleana)prot.Stati[i];
                            }
                        }
                        if (!trovato)
                        {
                            alg = new AlgoritmoMisuraBooleana();
                            alg.iPos = (int)dr["INIZIO"];
                            prot.Stati.Add(alg);
                        }
                        MisuraStato misDB = new MisuraStato();
                        // POSBIT is the bit inside the grouped byte.
                        misDB.iPos = int.Parse(dr["POSBIT"].ToString());
                        misDB.id = (Guid)dr["IDVAR"];
                        misDB.sNome = dr["NOME"].ToString();
                        misDB.Save = dr["SALVA"].ToString().CompareTo("S") == 0;
                        misDB.Vis = dr["VISUALIZZA"].ToString().CompareTo("S") == 0;
                        // Convert.ToChar on a string succeeds only when it has exactly one
                        // character.
                        if (dr["AS_ALARM"] != DBNull.Value && !string.IsNullOrEmpty(dr["AS_ALARM"].ToString()))
                            misDB.AsAlarm = System.Convert.ToChar(dr["AS_ALARM"]);
                        misDB.Tipo = sTipoVar;
                        alg.Misure.Add(misDB);
                    }
                    break;

                // Alarms group by INIZIO like states but go to prot.Allarmi and carry no Tipo or
                // AsAlarm.
                case 'A': // Allarmi
                    dtVar = dtCom.DaiAlgoritmo(idDisp, idProt, sTipoVar);
                    foreach (DataRow dr in dtVar.Rows)
                    {
                        AlgoritmoMisuraBooleana alg = null;
                        bool trovato = false;
                        for (int i = 0; !trovato && i < prot.Allarmi.Count; i++)
                        {
                            trovato = ((AlgoritmoMisuraBooleana)prot.Allarmi[i]).iPos == (int)dr["INIZIO"];
                            if (trovato)
                            {
                                alg = (AlgoritmoMisuraBooleana)prot.Allarmi[i];
                            }
                        }
                        if (!trovato)
                        {
                            alg = new AlgoritmoMisuraBooleana();
                            alg.iPos = (int)dr["INIZIO"];
                            prot.Allarmi.Add(alg);
                        }
                        MisuraBooleana misDB = new MisuraBooleana();
                        misDB.iPos = int.Parse(dr["POSBIT"].ToString());
                        misDB.id = (Guid)dr["IDVAR"];
                        misDB.sNome = dr["NOME"].ToString();
                        misDB.Save = dr["SALVA"].ToString().CompareTo("S") == 0;
                        misDB.Vis = dr["VISUALIZZA"].ToString().CompareTo("S") == 0;
                        alg.Misure.Add(misDB);
                    }
                    break;

                case 'P': // Parametri
                    #region Variabili di Stato
                    // Status bits that belong to parameters are queried with kind 'B'. They go
                    // into Stati but are marked with Tipo 'P'.
                    dtVar = dtCom.DaiAlgoritmo(idDisp, idProt, 'B');
                    foreach (DataRow dr in dtVar.Rows)
                    {
                        AlgoritmoMisuraBooleana alg = null;
                        bool trovato = false;
                        for (int i = 0; !trovato && i < prot.Stati.Count; i++)
                        {
                            trovato = ((AlgoritmoMisuraBooleana)prot.Stati[i]).iPos == (int)dr["INIZIO"];
                            if (trovato)
                            {
                                alg = (AlgoritmoMisuraBooleana)prot.Stati[i];
                            }
                        }
                        if (!trovato)
                        {
                            alg = new AlgoritmoMisuraBooleana();
                            alg.iPos = (int)dr["INIZIO"];
                            prot.Stati.Add(alg);
                        }
                        MisuraStato misDB = new MisuraStato();
                        misDB.iPos = int.Parse(dr["POSBIT"].ToString());
                        misDB.id = (Guid)dr["IDVAR"];
                        misDB.sNome = dr["NOME"].ToString();
                        misDB.Save = dr["SALVA"].ToString().CompareTo("S") == 0;
                        misDB.Vis = dr["VISUALIZZA"].ToString().CompareTo("S") == 0;
                        if (dr["AS_ALARM"] != DBNull.Value && !string.IsNullOrEmpty(dr["AS_ALARM"].ToString()))
                            misDB.AsAlarm = System.Convert.ToChar(dr["AS_ALARM"]);
                        misDB.Tipo = 'P'; // anche se stiamo leggendo uno stato, sono parametri, quindi carico una misura di tipo P
                        alg.Misure.Add(misDB);
                    }
                    #endregion
                    #region Variabili Parametro
                    // Parameters are grouped by IDVAR, and every row adds a frame-position term.
                    // They must load before the limit, offset and formula sections, which only
                    // attach to parameters found here.
                    dtVar = dtCom.DaiAlgoritmo(idDisp, idProt, sTipoVar);
                    foreach (DataRow dr in dtVar.Rows)
                    {
                        AlgoritmoParametro alg = null;
                        bool trovato = false;
                        for (int i = 0; !trovato && i < prot.Parametri.Count; i++)
                        {
                            trovato = ((AlgoritmoParametro)prot.Parametri[i]).idParametro == (Guid)dr["IDVAR"];
                            if (trovato)
                            {
                                alg = (AlgoritmoParametro)prot.Parametri[i];
                            }
                        }
                        if (!trovato)
                        {
                            alg = new AlgoritmoParametro();
                            alg.idParametro = (Guid)dr["IDVAR"];
                            alg.Nome = dr["NOME"].ToString();
                            alg.Save = dr["SALVA"].ToString().CompareTo("S") == 0;
                            alg.Vis = dr["VISUALIZZA"].ToString().CompareTo("S") == 0;
                            prot.Parametri.Add(alg);
                        }
                        Addendo add = new Addendo();
                        add.iPos = (int)dr["INIZIO"];
                        add.dCoeff = (double)dr["COEFF_MOLT"];
                        alg.addendi.Add(add);
                    }
                    #endregion
                    #region Variabili Limite MIN
                    // Limit rows whose PARAMETRO matches no loaded parameter are skipped silently.
                    // A null table skips the whole section.
                    DataTable dt = dtCom.DaiLimiti(idDisp, idProt, true);
                    ParametroLimite limDB = null;
                    // These two variables are reused across the minimum and maximum sections and
                    // hold only the last item created.
                    ParametroOffset offsDB = null;
                    if (dt != null)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            AlgoritmoParametro alg = null;
                            bool trovato = false;
                            for (int i = 0; !trovato && i < prot.Parametri.Count; i++)
                            {
                                trovato = ((AlgoritmoParametro)prot.Parametri[i]).idParametro == (Guid)dr["PARAMETRO"];
                                if (trovato)
                                {
                                    alg = (AlgoritmoParametro)prot.Parametri[i];
                                }
                            }
                            if (trovato)
                            {
                                limDB = new ParametroLimite();
                                limDB.idVariabile = (Guid)dr["ID"];
                                limDB.bIsMin = true;
                                limDB.sTipo = dr["TIPO"].ToString();
                                alg.limiteDi.Add(limDB);
                            }
                        }
                    }
                    #endregion
                    #region Variabili Limite MAX
                    // Same matching as the minimum limits, with bIsMin false.
                    dt = dtCom.DaiLimiti(idDisp, idProt, false);
                    if (dt != null)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            AlgoritmoParametro alg = null;
                            bool trovato = false;
                            for (int i = 0; !trovato && i < prot.Parametri.Count; i++)
                            {
                                trovato = ((AlgoritmoParametro)prot.Parametri[i]).idParametro == (Guid)dr["PARAMETRO"];
                                if (trovato)
                                {
                                    alg = (AlgoritmoParametro)prot.Parametri[i];
                                }
                            }
                            if (trovato)
                            {
                                limDB = new ParametroLimite();
                                limDB.idVariabile = (Guid)dr["ID"];
                                limDB.bIsMin = false;
                                limDB.sTipo = dr["TIPO"].ToString();
                                alg.limiteDi.Add(limDB);
                            }
                        }
                    }
                    #endregion
                    #region Variabili Offset
                    // Offsets attach to the matching parameter's OffsetDi list; unmatched rows are
                    // dropped.
                    dt = dtCom.DaiOffset(idDisp, idProt);
                    if (dt != null)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            AlgoritmoParametro alg = null;
                            bool trovato = false;
                            for (int i = 0; !trovato && i < prot.Parametri.Count; i++)
                            {
                                trovato = ((AlgoritmoParametro)prot.Parametri[i]).idParametro == (Guid)dr["PARAMETRO"];
                                if (trovato)
                                {
                                    alg = (AlgoritmoParametro)prot.Parametri[i];
                                }
                            }
                            if (trovato)
                            {
                                offsDB = new ParametroOffset();
                                offsDB.idVariabile = (Guid)dr["ID"];
                                offsDB.sTipo = dr["TIPO"].ToString();
                                alg.OffsetDi.Add(offsDB);
                            }
                        }
                    }
                    #endregion
                    #region Variabili FORMULE
                    // One row may carry both a minimum and a maximum formula. Each non-null one is
                    // parsed on its own call, minimum first.
                    dt = dtCom.DaiFormule(idDisp, idProt);
                    if (dt != null)
                    {
                        bool bFormIsMin = false;
                        string sValFormula = string.Empty;
                        foreach (DataRow dr in dt.Rows)
                        {
                            if (dr["FORM_MIN"] != DBNull.Value)
                            {
                                bFormIsMin = true;
                                sValFormula = (bFormIsMin ? dr["FORM_MIN"].ToString() : dr["FORM_MAX"].ToString());
                                GestioneFormula(idDisp, prot, dr, sValFormula, bFormIsMin);
                            }
                            if (dr["FORM_MAX"] != DBNull.Value)
                            {
                                bFormIsMin = false;
                                sValFormula = (bFormIsMin ? dr["FORM_MIN"].ToString() : dr["FORM_MAX"].ToString());
                                GestioneFormula(idDisp, prot, dr, sValFormula, bFormIsMin);
                            }
                        }
                    }
                    #endregion
                    break;
            }
        }

        /// <summary>
        /// Splits one formula string on spaces into ElementoFormula tokens. ID(...) tokens are
        /// resolved to variables, every other token goes through SetInfo. The result is stored
        /// under dr["ID"] in the minimum or maximum formula collection.
        /// </summary>
        private void GestioneFormula(Guid idDisp, Protocollo prot, DataRow dr, string sValFormula, bool bFormIsMin)
        {
            string curElement;

            AlgoritmoParametro AlgRif = null;

            Formula form = new Formula();
            form.formula = new ArrayList();
            form.argomenti = new ArrayList();
            int indexElemento = 0;
            int indexStart = 0;
            bool trovato = false;
            // Tokenizing trace for "X * Y": the space at 1 gives "X" and start 2; the space at 3
            // gives "*" and start 4; no space remains, so "Y" is the last token and start becomes
            // -1, ending the loop.
            while (indexStart >= 0)
            {
                indexElemento = sValFormula.IndexOf(" ", indexStart);
                if (indexElemento > 0)
                {
                    curElement = sValFormula.Substring(indexStart, indexElemento - indexStart);
                }
                else
                {
                    curElement = sValFormula.Substring(indexStart);
                }


                ElementoFormula elem = new ElementoFormula();
                if (curElement.Contains("ID("))
                {
                    // Drops the leading "ID(" and the final character. A 40-character token of
                    // "ID(", a 36-character GUID and ")" gives Substring(3, 36), which new Guid
                    // then parses.
                    curElement = curElement.Trim().Substring("ID(".Length, (curElement.Length - ("ID(".Length + 1)));
                    elem.op = String.Empty;
                    // getIDVar maps the referenced id to another id and also writes a numeric
                    // value into elem.dVal.
                    Guid idComm = _dispositivi.getIDVar(new Guid(curElement), out elem.dVal);
                    elem.idArg = idComm;
                    trovato = false;
                    for (int i = 0; !trovato && i < prot.Parametri.Count; i++)
                    {
                        trovato = ((AlgoritmoParametro)prot.Parametri[i]).idParametro == elem.idArg;
                        if (trovato)
                        {
                            AlgRif = (AlgoritmoParametro)prot.Parametri[i];
                        }
                    }
                    // When the resolved id is a loaded parameter, that parameter gets a limit
                    // flagged as formula-based pointing at this row's ID. The reference handler,
                    // when set, is told too. The argument is recorded either way.
                    if (trovato)
                    {
                        ParametroLimite limDB = new ParametroLimite();
                        limDB.idVariabile = (Guid)dr["ID"];
                        limDB.bIsMin = bFormIsMin;
                        limDB.bIsFormula = true;
                        limDB.sTipo = dr["TIPO"].ToString();
                        AlgRif.limiteDi.Add(limDB);
                        if (addFormulaReferenceHandler != null)
                        {
                            addFormulaReferenceHandler.Invoke(idDisp, elem.idArg, (Guid)dr["ID"], bFormIsMin);
                        }
                    }
                    form.argomenti.Add(idComm);
                }
                else
                {
                    elem.SetInfo(curElement.Trim());
                    elem.idArg = Guid.Empty;
                }
                form.formula.Add(elem);

                if (indexElemento > 0)
                {
                    indexStart = indexElemento + 1;
                }
                else
                {
                    indexStart = -1;
                }
            }
            // The formula is stored by the row's ID in the collection matching bFormIsMin.
            if (bFormIsMin)
            {
                prot.FormuleLimite_Min.Add(dr["ID"], form);
            }
            else
            {
                prot.FormuleLimite_Max.Add(dr["ID"], form);
            }

            // Aggiungo i dati al dictionary delle formule limiti
            if (addFormulaHandler != null)
            {
                addFormulaHandler.Invoke(idDisp, (Guid)dr["ID"], form, bFormIsMin);
            }
        }

        /// <summary>
        /// Parses a formula with the same tokenizing as GestioneFormula. It does not search
        /// parameters or add limits, and it stores nothing in a Protocollo; the parsed formula
        /// reaches others only through addFormulaHandler when that is set.
        /// </summary>
        private void GestioneFormulaModBus(Strumento str, DataRow dr, string sValFormula, bool bFormIsMin)
        {
            string curElement;
            Formula form = new Formula();
            form.formula = new ArrayList();
            form.argomenti = new ArrayList();
            int indexElemento = 0;
            int indexStart = 0;
            while (indexStart >= 0)
            {
                indexElemento = sValFormula.IndexOf(" ", indexStart);
                if (indexElemento > 0)
                {
                    curElement = sValFormula.Substring(indexStart, indexElemento - indexStart);
                }
                else
                {
                    curElement = sValFormula.Substring(indexStart);
                }


                ElementoFormula elem = new ElementoFormula();
                if (curElement.Contains("ID("))
                {
                    curElement = curElement.Trim().Substring("ID(".Length, (curElement.Length - ("ID(".Length + 1)));
                    elem.op = String.Empty;
                    Guid idComm = _dispositivi.getIDVar(new Guid(curElement), out elem.dVal);
                    elem.idArg = idComm;
                    form.argomenti.Add(idComm);
                }
                else
                {
                    elem.SetInfo(curElement.Trim());
                    elem.idArg = Guid.Empty;
                }
                form.formula.Add(elem);
                if (indexElemento > 0)
                {
                    indexStart = indexElemento + 1;
                }
                else
                {
                    indexStart = -1;
                }
            }

            // Aggiungo i dati al dictionary delle formule limiti
            if (addFormulaHandler != null)
            {
                addFormulaHandler.Invoke(str.idDispositivo, (Guid)dr["ID"], form, bFormIsMin);
            }
        }

        /// <summary>
        /// Builds the write-side terms of a request element. Each algorithm row becomes an Addendo
        /// that names a variable by IDVAR with its COEFF_MOLT, where read-side terms use a frame
        /// position instead. Terms append to elProt.addendi, which the caller must create first.
        /// </summary>
        private void CaricaAlgoritmi_SCRITTURA(Guid idElementoProtocollo, DBLibrary.Dati.dtComando dtCom, ElementoProtocollo elProt)
        {
            DataTable dtVar = new DataTable();

            dtVar = dtCom.DaiAlgoritmo(idElementoProtocollo);

            Addendo add;
            foreach (DataRow dr in dtVar.Rows)
            {
                add = new Addendo();
                add.IDVar = (Guid)dr["IDVAR"];
                add.dCoeff = (double)dr["COEFF_MOLT"];
                elProt.addendi.Add(add);
            }
        }

        #endregion

        /// <summary>
        /// Stops a worker thread when it is still running, logging its name first if deep logging
        /// is on. A null or finished thread is left alone.
        /// </summary>
        private void ResettaThread(Thread t)
        {
            if (t != null)
            {
                if(_bDeepLog) { LogFile.Log("ResettaThread: " + t.Name, _nomeFileLog);}
                if (t.IsAlive)
                {
                    t.Abort();
                    // Join(2) waits at most two milliseconds, so the thread may still be ending
                    // when this returns.
                    t.Join(2);
                    t = null;
                }
            }
        }
    }
}
