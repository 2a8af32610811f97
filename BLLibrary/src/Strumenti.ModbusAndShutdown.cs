/*
 * Turns an instrument's configuration rows into grouped Modbus read and write requests, decodes
 * the register values read back into variable updates and delayed alarms, and takes monitoring
 * down when it stops. CaricaProtocolloModbus first builds a table of limit entries per parameter,
 * then walks the command rows in order and hands each row to AggiornaFunzioneModbus, which extends
 * the current request or fills a new one. On each poll, ModBus_DecodificaLettura walks a request's
 * variables and keeps alarm timers in str.Allarmi, so that later polls can measure how long a
 * condition has lasted. On shutdown, ChiudiThreadsMonitoraggio or its fast variant resets the
 * worker threads and raises a restart or close event. The public FinalizzaChiusuraMonitoraggio
 * methods then release synchronisation objects, archive logs and close the ports.
 */
using System;
using System.Net.Mail;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;


using COMLibrary;
using DBLibrary.Connessione;
using wtProtocols;
using static wtProtocols.wt_modbus_TCPIP_Class;
using wtProtocols.Data;
using DBLibrary.Dati;
using wtMBLibrary;


namespace BLLibrary
{
	/// <summary>
	/// Summary description for Strumenti.
	/// </summary>
	public partial class Strumenti
	{
		/// <summary>
		/// Plain holder that pairs a variable identifier with its type text and a decimal value;
		/// every field is public and starts at its default.
		/// </summary>
		public class Variabile
		{
			public Guid ID;
			public String Tipo;
			public decimal Valore;
            public Variabile()
              {}
		}

		/// <summary>
		/// Metodo che aggiorna lo strumento in base al monitoraggio con protocollo modbus tcp-ip
		/// </summary>
		private void AggiornaFunzioneModbusTCPIP(wtProtocols.wt_modbus_TCPIP_Class.ModbusUnit unit, ModBusOperation p, System.Data.DataRow dr, byte codefunction, System.Collections.Hashtable lim)
		{
			// A function code of zero marks a request that has no variable yet, so the first row
			// fixes the function code, start register, group and a count of one, and later rows
			// only extend it.
			if(p.CodiceFunzione==0)
			{
				p.CodiceFunzione = codefunction;
                p.RegistroPartenza = Convert.ToUInt16(dr["REGISTER"]);

                p.RegistroFinale = p.RegistroPartenza;
				p.NrRegistri = 1;
				p.Raggruppamento = Convert.ToInt16(dr["GRPBY"]);
			}
			else
			{
                // The count grows only when the register changes from the last one seen, so rows
                // must come sorted by register. Several rows on one register add a single
                // register: rows on 100, 100, 101 give start 100, end 101 and a count of 2. The
                // count tracks changes of register, not the distance between first and last.
                if (p.RegistroFinale!=Convert.ToUInt16(dr["REGISTER"]))
				{
                    p.RegistroFinale = Convert.ToUInt16(dr["REGISTER"]);
                    p.NrRegistri++;
				}
			}
			wtProtocols.wt_modbus_TCPIP_Class.VariabileModBus v = new wtProtocols.wt_modbus_TCPIP_Class.VariabileModBus();
			if(dr["NOME"]!=System.DBNull.Value) 
			{
				v.NomeVariabile = dr["NOME"].ToString();
			}
            // IDVAR is stored here as text, but the limit lookup below casts the same column to
            // Guid, so the column must hold a Guid.
            v.idVariabile = dr["IDVAR"].ToString();
			if(dr["DESCRI"]!=System.DBNull.Value) 
			{
				v.Note = dr["DESCRI"].ToString();
			}
			string sDT = dr["DEVICE_DATATYPE"].ToString();
			// A device type not listed here leaves TipoDati_ModBus at its default, and STR is read
			// with the same Modbus type as BYTE.
			switch(sDT)
			{
				case "BIT":
					v.TipoDati_ModBus = ModBus_Type.TipoBit;
					break;
				case "BYTE":
					v.TipoDati_ModBus = ModBus_Type.TipoBYTE;
					break;
				case "STR":
					v.TipoDati_ModBus = ModBus_Type.TipoBYTE;
					break;
				case "UINT":
					v.TipoDati_ModBus = ModBus_Type.TipoUINT;
					break;
			}
			sDT = dr["TNET_DATATYPE"].ToString();
			// Any application type other than the five listed leaves TipoDati_Applicazione at its
			// default.
			switch(sDT)
			{
				case "BIT":
					v.TipoDati_Applicazione = Application_Type.ap_bit;
					break;
				case "DEC":
					v.TipoDati_Applicazione = Application_Type.ap_decimal;
					break;
				case "INT":
					v.TipoDati_Applicazione = Application_Type.ap_int;
					break;
				case "STR":
					v.TipoDati_Applicazione = Application_Type.ap_string;
					break;
				case "UINT":
					v.TipoDati_Applicazione = Application_Type.ap_uint;
					break;
			}
            v.Registro = Convert.ToUInt16(dr["REGISTER"]);

            // In this TCP/IP path a null WORD_BIT becomes 1 rather than being left at the default.
            if (dr["WORD_BIT"]!=System.DBNull.Value) 
			{
				v.Word_bit = Convert.ToUInt16(dr["WORD_BIT"]);
			} 
            else
            {
                v.Word_bit = 1;
            }
			if(dr["COEFF"]!=System.DBNull.Value) 
			{
				v.Coefficente = Convert.ToDecimal(dr["COEFF"]);
			}
			if(dr["SALVA"]!=System.DBNull.Value) 
			{
				// Only the exact, case-sensitive text S sets the flag. Any other non-null value
				// clears it, and a null leaves the default.
				v.Save = (dr["SALVA"].ToString().CompareTo("S")==0);
			}
			if(dr["VISUALIZZA"]!=System.DBNull.Value) 
			{
				v.Vis = (dr["VISUALIZZA"].ToString().CompareTo("S")==0);
			}
			if(dr["TIPO"]!=System.DBNull.Value) 
			{
				// Upper-casing makes the type text match the M, A and P tests made when values are
				// decoded.
				v.Tipo = dr["TIPO"].ToString().ToUpper();
			}
			// lim maps a parameter Guid to the ArrayList of ParametroLimite built in
			// CaricaProtocolloModbus. The variable keeps a reference to that same list, so any
			// change to the list is seen through v.limiteDi.
			if(lim!=null && lim.ContainsKey((Guid)dr["IDVAR"])) 
			{
				v.limiteDi = (ArrayList)lim[(Guid)dr["IDVAR"]];
			}
			// The flags come from substring tests on the RW text: RW gives both, R or W gives one,
			// and empty text gives neither.
			String sRW  = dr["RW"].ToString();
			v.CanWrite = sRW.Contains("W")?true:false;
			v.CanRead  = sRW.Contains("R")?true:false;
			if(v.CanWrite) 
			{
				if(dr["CMDWRITE"]!=System.DBNull.Value) 
				{
					v.WritingCmd = Convert.ToByte(dr["CMDWRITE"]);
				} 
				else 
				{
					// Without a CMDWRITE value, a writable variable uses function 6, the Modbus
					// Write Single Register code.
					v.WritingCmd = 6; 
				}
			}
			// The variable always joins the request. The unit's list takes it only if no entry
			// already has the same idVariabile, so a variable used by two requests appears there
			// once.
			p.Variabili.Add(v);
			if(!unit.Vars.Exists(delegate(wtProtocols.wt_modbus_TCPIP_Class.VariabileModBus search) {return search.idVariabile == v.idVariabile;}))
				unit.Vars.Add(v);				
		}

        /// <summary>
        /// Metodo che carica i protocolli e carica il buffer di anomalia
        /// </summary>
        private void CaricaProtocolloModbus(Strumento str, dtModBus dtModBus, dtComando dtCom)
        {
            // Every failure in this method ends in the catch below, which reports it and leaves
            // str.ProtMon and str.ProtCom with whatever was built before the exception.
            try
            {
                // ********************************************************************************************************
                // IMPOSTO LE CONDIZIONI DI ALLARME
                // ********************************************************************************************************
                Hashtable lims = new Hashtable();
                DataTable dtlim;
                // Two passes over the limits: pass 0 calls DaiLimiti with true and marks its
                // entries bIsMin, and pass 1 calls it with false. Each entry records the limit
                // variable (ID) under the parameter that feeds it (PARAMETRO).
                for (int nn = 0; nn < 2; nn++)
                {
                    dtlim = dtCom.DaiLimiti(str.idDispositivo, (nn == 0));
                    ParametroLimite pLim = null;
                    if (dtlim != null)
                    {
                        foreach (DataRow drlim in dtlim.Rows)
                        {
                            pLim = new ParametroLimite();
                            pLim.idVariabile = (Guid)drlim["ID"];
                            pLim.bIsMin = (nn == 0);
                            pLim.sTipo = drlim["TIPO"].ToString();
                            // The first limit for a parameter creates its list, and later ones
                            // append to it. A parameter linked to both a minimum and a maximum
                            // ends up with two entries, minimum first.
                            if (!lims.ContainsKey((Guid)drlim["PARAMETRO"]))
                            {
                                lims.Add((Guid)drlim["PARAMETRO"], new System.Collections.ArrayList());
                            }
                            ArrayList arrLims = (System.Collections.ArrayList)lims[(Guid)drlim["PARAMETRO"]];
                            arrLims.Add(pLim);
                            lims[(Guid)drlim["PARAMETRO"]] = arrLims;
                        }
                    }
                }
                // ********************************************************************************************************
                // ********************************************************************************************************
                short iRaggruppamento = -1;
                short iRegisterCorrente = -1;
                ProtocolloModBus oPmon;
                ProtocolloModBus oPcom;
                // Read and write requests are grouped by comparing each row with the request built
                // from the row before, so the grouping depends on the order DaiComandi returns.
                DataTable dtcomandi = dtModBus.DaiComandi(str.idDispositivo);
                oPmon = null;
                oPcom = null;
                foreach (DataRow dr in dtcomandi.Rows)
                {
                    byte codefun;
                    if (dr["RW"] != null)
                    {
                        try
                        {
                            string sRw = dr["RW"].ToString();
                            string sDataDev = dr["DEVICE_DATATYPE"].ToString();
                            // Null GRPBY or REGISTER become -1, and a row without a register is
                            // skipped. A register above 32767 makes Convert.ToInt16 throw, and the
                            // per-row catch then skips that row.
                            iRaggruppamento = dr["GRPBY"] == System.DBNull.Value ? (short)-1 : Convert.ToInt16(dr["GRPBY"]);
                            iRegisterCorrente = dr["REGISTER"] == System.DBNull.Value ? (short)-1 : Convert.ToInt16(dr["REGISTER"]);
                            if (iRegisterCorrente == -1)
                            {
                                continue;
                            }
                            if (sRw.Contains("R"))
                            {
                                // A new read request starts when there is none yet, when the row
                                // has no group (-1), or when its group differs from the current
                                // request. Groups 1, 1, 2, -1, -1 give the requests [1,1], [2],
                                // [-1] and [-1].
                                if (oPmon == null || iRaggruppamento == -1 || oPmon.Raggruppamento != iRaggruppamento)
                                {
                                    oPmon = new ProtocolloModBus();
                                    str.ProtMon.Add(oPmon);
                                }
                                // Function 3, the Modbus Read Holding Registers code, is the
                                // default when CMDREAD is null.
                                codefun = 3;
                                if (dr["CMDREAD"] != System.DBNull.Value)
                                {
                                    codefun = Convert.ToByte(dr["CMDREAD"]);
                                }
                                AggiornaFunzioneModbus(oPmon, dr, codefun, lims);
                                str.ProtMon[str.ProtMon.Count - 1] = oPmon;
                            }
                            if (sRw.Contains("W"))
                            {
                                // Each write row gets its own request, except a BIT row whose
                                // register equals the start of the current write request. Bits 0
                                // and 3 of register 50 therefore share one request, while two UINT
                                // rows on register 50 give two.
                                if (oPcom == null || (sDataDev != "BIT" || oPcom.RegistroPartenza != iRegisterCorrente))
                                {
                                    oPcom = new ProtocolloModBus();
                                    str.ProtCom.Add(oPcom);
                                }
                                codefun = 6;
                                if (dr["CMDWRITE"] != System.DBNull.Value)
                                {
                                    codefun = Convert.ToByte(dr["CMDWRITE"]);
                                }
                                // Write requests are built without the limit table, so their
                                // variables carry no limit entries.
                                AggiornaFunzioneModbus(oPcom, dr, codefun, null);
                                str.ProtCom[str.ProtCom.Count - 1] = oPcom;
                            }
                        }
                        catch (Exception err)
                        {
                            LogFile.Log("CaricaProtocolloModbus: " + err.Message, _nomeFileLog);
                        }
                    }

                }
       
                // LE FORMULE DI CONVERSIONE FUNZIONANO SOLO PER LE LETTURE (READ OUT REGISTER O READ INPUT REGISTER)
                DataTable dtFormule = dtCom.DaiFormuleModBus(str.idDispositivo);
                // The formulas apply only to read requests; this step runs after every request has
                // been built.
                if (dtFormule != null)
                {
                    bool bMin = false;
                    String sMinOrMax = String.Empty;
                    foreach (DataRow dr in dtFormule.Rows)
                    {
                        // One row can lead to two calls: one with FORM_MIN and bMin true, and one
                        // with FORM_MAX and bMin false. A null column skips its call, and the
                        // conditional picks the column that matches bMin.
                        if (dr["FORM_MIN"] != System.DBNull.Value)
                        {
                            bMin = true;
                            sMinOrMax = (bMin ? dr["FORM_MIN"].ToString() : dr["FORM_MAX"].ToString());
                            GestioneFormulaModBus(str, dr, sMinOrMax, bMin);
                        }
                        if (dr["FORM_MAX"] != System.DBNull.Value)
                        {
                            bMin = false;
                            sMinOrMax = (bMin ? dr["FORM_MIN"].ToString() : dr["FORM_MAX"].ToString());
                            GestioneFormulaModBus(str, dr, sMinOrMax, bMin);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                this.OnShowMessage("Monitoring: " + err.Message, true);
            }
        }

        /// <summary>
        /// Metodo che aggiorna la struttura per il singolo messaggio modbus
        /// </summary>
        private void AggiornaFunzioneModbus(ProtocolloModBus p, System.Data.DataRow dr, byte codefunction, System.Collections.Hashtable lim)
        {
            // This serial path repeats the request-building logic of the TCP/IP version above. It
            // keeps IDVAR as a Guid and uses the dtModBus type enums, and it neither parses RW nor
            // keeps a unit list.
            if (p.CodiceFunzione == 0)
            {
                p.CodiceFunzione = codefunction;
                p.RegistroPartenza = Convert.ToUInt16(dr["REGISTER"]);
                p.RegistroFinale = p.RegistroPartenza;
                p.NrRegistri = 1;
                p.Raggruppamento = dr["GRPBY"] == System.DBNull.Value ? (short)-1 : Convert.ToInt16(dr["GRPBY"]);
            }
            else
            {
                if (p.RegistroFinale != Convert.ToUInt16(dr["REGISTER"]))
                {
                    p.RegistroFinale = Convert.ToUInt16(dr["REGISTER"]);
                    p.NrRegistri = (ushort)(p.RegistroFinale - p.RegistroPartenza + 1);
                }
            }
            VariabileModBus v = new VariabileModBus();
            if (dr["NOME"] != System.DBNull.Value)
            {
                v.NomeVariabile = dr["NOME"].ToString();
            }
            // A non-Guid IDVAR throws here, and the caller's per-row catch drops the row after its
            // register has already been counted.
            v.idVariabile = (Guid)dr["IDVAR"];
            if (dr["DESCRI"] != System.DBNull.Value)
            {
                v.Note = dr["DESCRI"].ToString();
            }
            string sDT = dr["DEVICE_DATATYPE"].ToString();
            switch (sDT)
            {
                case "BIT":
                    v.TipoDati_ModBus = dtModBus.ModBus_Type.TipoBit;
                    break;
                case "BYTE":
                    v.TipoDati_ModBus = dtModBus.ModBus_Type.TipoBYTE;
                    break;
                case "STR":
                    v.TipoDati_ModBus = dtModBus.ModBus_Type.TipoBYTE;
                    break;
                case "UINT":
                    v.TipoDati_ModBus = dtModBus.ModBus_Type.TipoUINT;
                    break;
            }
            sDT = dr["TNET_DATATYPE"].ToString();
            switch (sDT)
            {
                case "BIT":
                    v.TipoDati_AlnoTia = dtModBus.AlnoTia_Type.TipoBit;
                    break;
                case "DEC":
                    v.TipoDati_AlnoTia = dtModBus.AlnoTia_Type.TipoDecimale;
                    break;
                case "INT":
                    v.TipoDati_AlnoTia = dtModBus.AlnoTia_Type.TipoINT;
                    break;
                case "STR":
                    v.TipoDati_AlnoTia = dtModBus.AlnoTia_Type.TipoStringa;
                    break;
                case "UINT":
                    v.TipoDati_AlnoTia = dtModBus.AlnoTia_Type.TipoUINT;
                    break;
            }
            // Registro holds a signed 16-bit register, which decoding subtracts from the request's
            // unsigned start register to find the value's index.
            v.Registro = Convert.ToInt16(dr["REGISTER"]);
            if (dr["WORD_BIT"] != System.DBNull.Value)
            {
                // Word is the bit index used when decoding BIT variables. Unlike the TCP/IP path,
                // a null WORD_BIT leaves it at its default.
                v.Word = Convert.ToInt16(dr["WORD_BIT"]);
            }
            if (dr["COEFF"] != System.DBNull.Value)
            {
                v.Coefficente = Convert.ToDecimal(dr["COEFF"]);
            }
            if (dr["SALVA"] != System.DBNull.Value)
            {
                v.Save = (dr["SALVA"].ToString().CompareTo("S") == 0);
            }
            if (dr["VISUALIZZA"] != System.DBNull.Value)
            {
                v.Vis = (dr["VISUALIZZA"].ToString().CompareTo("S") == 0);
            }
            if (dr["TIPO"] != System.DBNull.Value)
            {
                v.Tipo = dr["TIPO"].ToString().ToUpper();
            }
            if (lim != null && lim.ContainsKey((Guid)dr["IDVAR"]))
            {
                v.limiteDi = (ArrayList)lim[(Guid)dr["IDVAR"]];
            }
            p.Variabili.Add(v);
        }

        /// <summary>
        /// Metodo che decodifica i valori letti con il protocollo modbus
        /// </summary>
        private bool ModBus_DecodificaLettura(Strumento str, ProtocolloModBus prot, short[] values, dtDispositivo dispositivi, DateTime dtMonitoraggio, ref bool bHasAlarm, ref bool bEccitaTWMA, ref bool bShowAlarm, ref bool bSendMail, ArrayList arrAlarms, ref string sERRMsg)
        {
            // Returns false and appends the exception message to sERRMsg if anything throws.
            // Variables handled before the error keep their updates, and the ref flags keep
            // whatever they were already set to.
            bool bReturn = true;
            // Messaggio ModBus
            try
            {
                float valore;
                bool bDoloop;
                ushort RegistroPartenza = prot.RegistroPartenza;
                short LastReg = 32767;
                bool bNewRegister = true;
                short val = 0;
                BitArray tempBitArray=null;
                valore = 0;
                bDoloop = true;
                tempBitArray=null;
                string strLog = string.Empty;
                bool bIsLimit = false;
                foreach (VariabileModBus v in prot.Variabili)
                {
                    bNewRegister = (LastReg != v.Registro);
                    if (v.TipoDati_ModBus == dtModBus.ModBus_Type.TipoUINT || v.TipoDati_ModBus == dtModBus.ModBus_Type.TipoBYTE)
                    {
                        if (bNewRegister)
                        {
                            // values is indexed by offset from the request's start register: with
                            // start 100, register 102 reads values[2]. A register outside the
                            // block read throws and ends decoding through the catch.
                            val = values[v.Registro - RegistroPartenza];
                        }
                        // The raw register is scaled by the coefficient: a raw value of 250 with a
                        // coefficient of 0.1 gives 25.
                        valore = (float)(val * v.Coefficente);
                    }
                    else if (v.TipoDati_ModBus == dtModBus.ModBus_Type.TipoBit)
                    {
                        if (bNewRegister)
                        {
                            // BitConverter.GetBytes of a short yields two bytes, and BitArray
                            // numbers the bits from the least significant bit of the first byte.
                            // So Word 0 to 15 picks a bit of the register on a little-endian
                            // machine; for the value 5, bits 0 and 2 are set.
                            tempBitArray = new System.Collections.BitArray(BitConverter.GetBytes(values[v.Registro - RegistroPartenza]));
                        }
                        // A set bit becomes -1 and a clear bit 0. bDoloop is also read by the A
                        // branch below, and for a non-bit variable it keeps the last bit decoded
                        // in this call (true at start).
                        bDoloop = tempBitArray[v.Word];
                        valore = bDoloop ? -1 : 0;
                    }

                    // AggiornaVariabile may change valore through ref and also fills strLog and
                    // bIsLimit. Its result code selects the alarm handling below.
                    var iRisultato = dispositivi.AggiornaVariabile(str.idDispositivo, v.idVariabile, ref valore, v.Vis, v.Save, dtMonitoraggio, ref strLog, ref bIsLimit);
                    // Type M: result 4 opens or advances a timer keyed id_MAX, and result 5 one
                    // keyed id_MIN. Any other result removes both keys and sets bSendMail if
                    // either existed.
                    if (v.Tipo == "M")
                    {
                        if (iRisultato == 4 || iRisultato == 5)
                        {
                            Timer_Allarme infoLimite=null;
                            Guid id = v.idVariabile;
                            string idAll = id.ToString() + (iRisultato == 4 ? "_MAX" : "_MIN");
                            // When str.Stato is "10", an existing timer is thrown away and
                            // restarted at zero, so its elapsed time counts again from this poll.
                            bool bNew = str.Stato == "10";
                            if (str.Allarmi[idAll] != null)
                            {
                                if(bNew)
                                {
                                    str.Allarmi.Remove(idAll);
                                    infoLimite = new Timer_Allarme();
                                    infoLimite.Timer_CountDown = new TimeSpan(0, 0, 0, 0); ;
                                    infoLimite.TimeAlarm = DateTime.Now;

                                    // minToShow is the variable's delay from DaiDelay, and the
                                    // TWMA threshold adds ALLARME_RITARDO from the node's first
                                    // row. A delay of 5 with ALLARME_RITARDO 10 shows the alarm
                                    // after 5 minutes and excites TWMA after 15.
                                    var iSec = _dispositivi.DaiDelay(str.idDispositivo, v.idVariabile);
                                    infoLimite.bSendMail = false;
                                    infoLimite.minToShow = iSec;
                                    infoLimite.minToTWMAExcite = iSec + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                    str.Allarmi.Add(idAll, infoLimite);
                                }else
                                {
                                    infoLimite = (Timer_Allarme)str.Allarmi[idAll];
                                    // Elapsed time is always measured from the first TimeAlarm, so
                                    // it keeps growing across polls for as long as the key stays
                                    // in str.Allarmi.
                                    infoLimite.Timer_CountDown = DateTime.Now.Subtract(infoLimite.TimeAlarm);
                                    str.Allarmi[idAll] = infoLimite;
                                }
                            }
                            else
                            {
                                infoLimite = new Timer_Allarme();
                                infoLimite.Timer_CountDown = new TimeSpan(0, 0, 0, 0); ;
                                infoLimite.TimeAlarm = DateTime.Now;
                                var iSec = _dispositivi.DaiDelay(str.idDispositivo, v.idVariabile);
                                infoLimite.bSendMail = false;
                                infoLimite.minToShow = iSec;
                                infoLimite.minToTWMAExcite = iSec + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                str.Allarmi.Add(idAll, infoLimite);
                            }
                            // bEccitaTWMA is shared by every variable and request passed the same
                            // flag. Once one timer passes its threshold, the flag stays true for
                            // the rest of the call.
                            if (!bEccitaTWMA)
                            {
                                bEccitaTWMA = (infoLimite.Timer_CountDown.TotalMinutes >= infoLimite.minToTWMAExcite);
                            }

                            // The alarm is shown once elapsed time reaches minToShow, and mail is
                            // requested once, a minute later. With minToShow 5, the alarm shows at
                            // 5.2 minutes, mail is flagged at 6.0, and the timer's bSendMail
                            // blocks any repeat. A new timer starts at zero, so a delay of 0 shows
                            // it on its first poll.
                            if (infoLimite.Timer_CountDown.TotalMinutes >= infoLimite.minToShow)
                            {
                                bShowAlarm = true;
                                if (!infoLimite.bSendMail && infoLimite.Timer_CountDown.TotalMinutes >= (infoLimite.minToShow + 1))
                                {
                                    bSendMail = infoLimite.bSendMail = true;
                                }
                                arrAlarms.Add(v.idVariabile);
                            }
                            // bHasAlarm is set whenever the condition is present, even before the
                            // display delay has passed.
                            bHasAlarm = true;
                        }
                        else
                        {

                            // The condition is gone, so both the _MAX and _MIN timers are dropped.
                            // This restarts the countdown if the limit is crossed again.
                            string id = v.idVariabile.ToString();
                            if (str.Allarmi[id + "_MAX"] != null)
                            {
                                bSendMail = true;
                                str.Allarmi.Remove(id + "_MAX");
                            }
                            if (str.Allarmi[id + "_MIN"] != null)
                            {
                                bSendMail = true;
                                str.Allarmi.Remove(id + "_MIN");
                            }
                        }

                    }
                    else if (v.Tipo == "A")
                    {
                        // Type A raises an alarm when the last decoded bit is set and the result
                        // is not 1. Its timers are keyed by the Guid itself, so they cannot
                        // collide with the string keys used by type M.
                        if (bDoloop && iRisultato != 1)
                        {
                            Timer_Allarme infoAllarme;
                            if (str.Allarmi[v.idVariabile] != null)
                            {
                                if(str.Stato=="10")
                                {
                                    str.Allarmi.Remove(v.idVariabile);
                                    infoAllarme = new Timer_Allarme();
                                    infoAllarme.Timer_CountDown = new TimeSpan(0, 0, 0, 0); ;
                                    infoAllarme.TimeAlarm = DateTime.Now;

                                    var iSec = _dispositivi.DaiDelay(str.idDispositivo, v.idVariabile);
                                    infoAllarme.bSendMail = false;
                                    infoAllarme.minToShow = iSec;
                                    infoAllarme.minToTWMAExcite = iSec + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                    str.Allarmi.Add(v.idVariabile, infoAllarme);
                                }
                                else
                                {
                                    infoAllarme = (Timer_Allarme)str.Allarmi[v.idVariabile];
                                    infoAllarme.Timer_CountDown = DateTime.Now.Subtract(infoAllarme.TimeAlarm);
                                    str.Allarmi[v.idVariabile] = infoAllarme;
                                }
                            }
                            else
                            {
                                infoAllarme = new Timer_Allarme();
                                infoAllarme.Timer_CountDown = new TimeSpan(0, 0, 0, 0); ;
                                infoAllarme.TimeAlarm = DateTime.Now;

                                var iSec = _dispositivi.DaiDelay(str.idDispositivo, v.idVariabile);
                                infoAllarme.bSendMail = false;
                                infoAllarme.minToShow = iSec;
                                infoAllarme.minToTWMAExcite = iSec + (int)_infoNodo.dtNodo.Rows[0]["ALLARME_RITARDO"];
                                str.Allarmi.Add(v.idVariabile, infoAllarme);
                            }
                            if (!bEccitaTWMA)
                            {
                                bEccitaTWMA = (infoAllarme.Timer_CountDown.TotalMinutes >= infoAllarme.minToTWMAExcite);
                            }

                            if (infoAllarme.Timer_CountDown.TotalMinutes >= infoAllarme.minToShow)
                            {
                                bShowAlarm = true;
                                if (!infoAllarme.bSendMail && infoAllarme.Timer_CountDown.TotalMinutes >= (infoAllarme.minToShow + 1))
                                {
                                    bSendMail = infoAllarme.bSendMail = true;
                                }
                                // Type A adds the id as a string here, while type M adds the Guid
                                // itself, so code reading arrAlarms meets both element types.
                                arrAlarms.Add(v.idVariabile.ToString());
                            }
                            bHasAlarm = true;
                        }
                        else
                        {
                            // Once the bit clears or the result is 1, the timer is dropped and
                            // bSendMail is set, but only if a timer existed.
                            if (str.Allarmi[v.idVariabile] != null)
                            {
                                bSendMail = true;
                                str.Allarmi.Remove(v.idVariabile);
                            }
                        }
                    }
                    else if (v.Tipo == "P")
                    {
                        // Type P: when the result is not 1, AggiornaVariabile flagged a limit, and
                        // the parameter has linked limits, the value read is stored as the new
                        // minimum or maximum of each linked limit variable, according to bIsMin. A
                        // value of exactly 999999 is never stored.
                        if (!(iRisultato == 1) && bIsLimit && v.limiteDi.Count > 0)
                        {
                                for (int i = 0; i < v.limiteDi.Count; i++)
                                {
                                    float value = valore;
                                    if (bIsLimit && value != 999999)
                                    {
                                        _dispositivi.AggiornaLimiti(str.idDispositivo, ((ParametroLimite)v.limiteDi[i]).idVariabile, ((ParametroLimite)v.limiteDi[i]).bIsMin, value);
                                    }
                                }
                            }
                        }
                }
            }
            catch (Exception err)
            {
                // The message is appended, so several failed requests accumulate in one sERRMsg.
                sERRMsg += " (" + err.Message + ").";
                bReturn = false;
            }
            return bReturn;
        }

        //GESTIONE DELEGATI E EVENTI
        //******************************************************************************
        
        /// <summary>
        /// Funzioni che scatena l'evento di visualizzazione e impostazione dei messaggi di stato
        /// </summary>
        private void OnShowMessage(string msg, bool bShow)
        {
            // Nothing is forwarded once _bEndingThread is set, and any exception from a handler is
            // swallowed, so a failing subscriber cannot stop the calling thread.
            try
            {
                if (!_bEndingThread && OnShowMessageEvent != null)
                {
                    OnShowMessageEvent(msg, bShow);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same guard and error handling as OnShowMessage, for the status text.
        /// </summary>
        private void OnShowState(string msg, bool bShow)
        {
            try
            {
                if (!_bEndingThread && OnShowStateEvent != null)
                {
                    OnShowStateEvent(msg, bShow);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the handler's text. It returns an empty string when ending, when there is no
        /// subscriber or when the handler throws; msgDef goes only to the handler and is not used
        /// as a fallback here.
        /// </summary>
        private string OnGetMessage(string msgid, string msgDef)
        {
            try
            {
                if (!_bEndingThread && OnGetMessageEvent != null)
                {
                    return OnGetMessageEvent(msgid, msgDef);
                }
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Raised at the end of both thread-closing methods when monitoring is not being restarted.
        /// </summary>
        public event FinalizeCloseMonitoring OnFinalizeCloseMonitoring;

        /// <summary>
        /// Raised only when _bStoRiavviando is set, just before FinalizzaRiavvio runs.
        /// </summary>
        public event RestartMonitoring OnRestartMonitoring;

        //******************************************************************************

        // *********************************************************************************************************
        // CODICE PER LA CHIUSURA DEL MONITORAGGIO
        // *********************************************************************************************************
        private void ChiudiThreadsMonitoraggio()
        {
            // ***************************************
            // BLOCCO DEI THREAD SECONDARI DI LETTURA
            // ***************************************
            try
            {
                // A 200 ms pause comes before the alarm reset and the thread teardown.
                Thread.Sleep(200);
                // A pending TWMA alarm is forced off first, while the threads are still untouched.
                if (this.IDTWMA_Allarme != Guid.Empty)
                {
                    //forza la disattivazione dell'allarme :IDTWMA_Allarme da attivo a disattivo
                    InviaAllarmeTWMA(false, false, true);
                }
                if (_bDeepLog)
                {
                    LogFile.Log("BLOCCO MON: resettato allarme", _nomeFileLog);
                }

                // Each worker thread is reset together with its sync object: the three timeout
                // threads first, then the monitor, cycle, save and refresh threads.
                ThreadUtilities.ResettaThread(_timeoutThread, _timeoutSincroThread);
                ThreadUtilities.ResettaThread(_timeoutThreadMonitoringTo, _timeoutMonSincroThread);
                ThreadUtilities.ResettaThread(_timeoutSendMsgThread, _timeoutSendMsgSincroThread);
                ThreadUtilities.ResettaThread(_monThread, _monSincroThread);
                ThreadUtilities.ResettaThread(_cicliThread, _cicliSincroThread);
                ThreadUtilities.ResettaThread(_saveThread, _saveSincroThread);
                ThreadUtilities.ResettaThread(_refreshThread, _refreshSincroThread);
                // Once Refresh has ended, whether the reset found it waiting or busy, an empty save
                // takes this node's rows out of the shared database; here no pending interrupt of
                // the reset can fail it.
                if (_pubblica != null)
                {
                    _pubblica.Save(new DataView(_dispositivi.ClonaDettagli(), "ID is null", "", DataViewRowState.CurrentRows));
                }
                if (_bDeepLog)
                {
                    LogFile.Log("BLOCCO MON: resettato threads", _nomeFileLog);
                }
            }
            catch
            {
            }
            finally
            {
                // The finally block raises the restart or close notification even when a reset
                // throws, so callers always learn that teardown has ended.
                if (this._bStoRiavviando)
                {
                    if (OnRestartMonitoring != null)
                    {
                        OnRestartMonitoring();
                    }
                    FinalizzaRiavvio();
                }
                else
                {
                    if (OnFinalizeCloseMonitoring != null)
                    {
                        OnFinalizeCloseMonitoring();
                    }
                }
            }
        }

        /// <summary>
        /// Does the remaining shutdown in a fixed order: synchronisation objects, queues, log
        /// archive and state, semaphores and bus, ports, tree refresh and status. Each stage
        /// catches its own errors, so a failure does not stop the port closing that follows.
        /// </summary>
        public void FinalizzaChiusuraMonitoraggio()
        {
            //****************** FINALIZZO LA CHIUSURA DEL MONITORAGGIO ******************************
            try
            {
                // A separate dtDispositivo on the same connection string handles the node-level
                // calls, apart from the shared _dispositivi.
                dtDispositivo dtDisp = new dtDispositivo(_dbConn.connectionString);
                try
                {
                    if (_bDeepLog)
                    {
                        LogFile.Log("BLOCCO MON: resetto elementi di sincronizzazione ", _nomeFileLog);
                    }

					// Each object is closed only if present and then nulled, so this code still
					// runs after a partial start or a second call.
					if (_autoEvent_REFRESH != null)
					{
						_autoEvent_REFRESH.Close();
					}
					_autoEvent_REFRESH = null;
					if (_autoEvent_LOG != null)
					{
						_autoEvent_LOG.Close();
					}
					_autoEvent_LOG = null;
					if (_autoEvent_CMD != null)
					{
						_autoEvent_CMD.Close();
					}
					_autoEvent_CMD = null;
					if (_autoEvent_CYCLE != null)
					{
						_autoEvent_CYCLE.Close();
					}
					_autoEvent_CYCLE = null;
					if (_autoEvent_MON != null)
					{
						_autoEvent_MON.Close();
					}
					_autoEvent_MON = null;
					if (_bDeepLog)
                    {
                        LogFile.Log("BLOCCO MON: resettato elementi di sincronizzazione ", _nomeFileLog);
                    }

                    // Pending queued messages and commands are dropped, so nothing from this
                    // session reaches a later one.
                    _waitQueue.Clear();
                    _waitCmd.Clear();

                    string sERRMSG = string.Empty;
                    try
                    {
                        // The dataset is cloned (data only) before its log is archived and the
                        // state table reset. If marking the node as not monitored fails, the
                        // message 0x002 is shown.
                        _dispositivi.CloneLocalDataset(dtDispositivo.CLONE_TYPE.log);
                        _dispositivi.ArchiviaLog(Guid.Empty, "M", true, true, ref sERRMSG);

                        _dispositivi.ResettaTabellaStati();
                        
                        if (!dtDisp.CambiaStatoMonitoraggio(_infoNodo.IDNodo, false))
                        {
                            OnShowMessage("Close Monitoring: 0x002", true);
                        }
						
                    }
                    catch (Exception err)
                    {
                        this.OnShowMessage("Monitoring: " + err.Message, true);
                    }

                    // Semaphores and the bus are released for all threads, whether or not the
                    // archive step failed.
                    semMonitoraggio(true, THREAD_ALL);
                    LiberaBus(true, THREAD_ALL);
                    if (_bDeepLog)
                    {
                        LogFile.Log("BLOCCO MON: terminata procedura di chiusura ", _nomeFileLog);
                    }
                }
                catch (Exception err)
                {
                    OnShowMessage("Strumenti.Monitoraggio: " + err.Message + " - " + (err.Source != null ? err.Source.ToString() : " - ") + " - " + err.StackTrace + " " + ((err.InnerException != null) ? err.InnerException.ToString() : "") , false);
                }
                if (_bDeepLog)
                {
                    LogFile.Log("BLOCCO MON: chiudo le porte", _nomeFileLog);
                }
                // Only ports with Stato "10" and every TCP/IP port are handled. A TCP/IP port
                // first stops job handling and then disconnects. The first failure shows a
                // message, sets Stato to "1" and skips the disconnect. Serial ports close either
                // their Modbus or their plain port.
                for (int i = 0; i < _infoNodo.Porte.Count; i++)
                {
                    if ((_infoNodo.Porte[i] as Porta).Stato == "10" || ((Porta)_infoNodo.Porte[i]).bIsModBusTCPIP)
                    {
                        if (((Porta)_infoNodo.Porte[i]).bIsModBusTCPIP)
                        {
                            String sERRMSG = string.Empty;
                            if (!((Porta)_infoNodo.Porte[i]).porta_modbustcpip.StartHandlingJob(false, _infoNodo.NodoTCPIPModbusReadingType == Nodo.TCPIPModbusReadingType.Asynch, ref sERRMSG))
                            {
                                this.OnShowMessage("TCPIP ERROR (on StartHandlingJob close): " + sERRMSG + ", " + ((Porta)_infoNodo.Porte[i]).sNome, false);
                                ((Porta)_infoNodo.Porte[i]).Stato = "1";
                            }
                            else if (!((Porta)_infoNodo.Porte[i]).porta_modbustcpip.Disconnect(ref sERRMSG))
                            {
                                this.OnShowMessage("TCPIP ERROR (on disconnect): " + sERRMSG + ", " + ((Porta)_infoNodo.Porte[i]).sNome, false);
                                ((Porta)_infoNodo.Porte[i]).Stato = "1";
                            }
                        }
                        else
                        {
                            if (((Porta)_infoNodo.Porte[i]).bIsModBus)
                            {
                                ((Porta)_infoNodo.Porte[i]).porta_modbus.Close();
                            }
                            else
                            {
                                ((Porta)_infoNodo.Porte[i]).porta.Close();
                            }
                        }
                    }
                }
                if (_bDeepLog)
                {
                    LogFile.Log("BLOCCO MON: le porte sono chiuse", _nomeFileLog);
                }
                // The node tree is reloaded and sent with TERMINE, so listeners can show the
                // stopped state before the status text is cleared.
                DataTable dtTree = dtDisp.ElencoNodo(_infoNodo.IDNodo, false);
                if (_bDeepLog)
                {
                    LogFile.Log("BLOCCO MON: aggiorno albero ", _nomeFileLog);
                }
                if (OnMonitoraggio != null)
                {
                    OnMonitoraggio(TIPO_LETTURA.TERMINE, new DataView(dtTree), Guid.Empty);
                }
                if (_bDeepLog)
                {
                    LogFile.Log("BLOCCO MON: aggiorno stato ", _nomeFileLog);
                }
                this.OnShowState("", true);
                if (_bDeepLog)
                {
                    LogFile.Log("TERMINE MON " + System.DateTime.Now.ToLongTimeString(), _nomeFileLog);
                }
            }
            catch (Exception)
            {
            }
            //*****************************************************************************************
        }

		/// <summary>
		/// Faster shutdown: it archives the log and releases resources without closing
		/// synchronisation objects, clearing queues or resetting states. It then closes the ports,
		/// refreshes the tree and clears the monitoring and excitation flags.
		/// </summary>
		public void FinalizzaChiusuraMonitoraggioVeloce()
		{
			//****************** FINALIZZO LA CHIUSURA DEL MONITORAGGIO ******************************
			try
			{
				dtDispositivo dtDisp = new dtDispositivo(_dbConn.connectionString);
				// The empty catch means the ports are still closed when archiving or release
				// throws.
				try
				{
                        string sERRMSG = string.Empty;
						_dispositivi.ArchiviaLog(Guid.Empty, "M", true, true, ref sERRMSG);

                    semMonitoraggio(true, THREAD_ALL);
					LiberaBus(true, THREAD_ALL);
				}
				catch
				{
				}

				// Same port selection as the full close. A non-TCP port closes either its Modbus
				// or its plain port.
				for (int i = 0; i < _infoNodo.Porte.Count; i++)
				{
					if ((_infoNodo.Porte[i] as Porta).Stato == "10" || ((Porta)_infoNodo.Porte[i]).bIsModBusTCPIP)
					{
						if (((Porta)_infoNodo.Porte[i]).bIsModBusTCPIP)
						{
                            String sERRMSG = string.Empty;
							if (!((Porta)_infoNodo.Porte[i]).porta_modbustcpip.StartHandlingJob(false, _infoNodo.NodoTCPIPModbusReadingType == Nodo.TCPIPModbusReadingType.Asynch, ref sERRMSG))
							{
								this.OnShowMessage("TCPIP ERROR (on StartHandlingJob close): " + sERRMSG + ", " + ((Porta)_infoNodo.Porte[i]).sNome, false);
								((Porta)_infoNodo.Porte[i]).Stato = "1";
							}
							else if (!((Porta)_infoNodo.Porte[i]).porta_modbustcpip.Disconnect(ref sERRMSG))
							{
								this.OnShowMessage("TCPIP ERROR (on disconnect): " + sERRMSG + ", " + ((Porta)_infoNodo.Porte[i]).sNome, false);
								((Porta)_infoNodo.Porte[i]).Stato = "1";
							}
						}
						else
						{
							if (((Porta)_infoNodo.Porte[i]).bIsModBus)
							{
								((Porta)_infoNodo.Porte[i]).porta_modbus.Close();
							}
							else
							{
								((Porta)_infoNodo.Porte[i]).porta.Close();
							}
						}
					}
				}
				DataTable dtTree = dtDisp.ElencoNodo(_infoNodo.IDNodo, false);
				if (OnMonitoraggio != null)
				{
					OnMonitoraggio(TIPO_LETTURA.TERMINE, new DataView(dtTree), Guid.Empty);
				}
				// Unlike the full close, the status text is cleared with false here.
				this.OnShowState("", false);
				_bMonitoraggio = false;
				_bEccitato = false;

				// The node is marked as not monitored last, and the result is not checked.
				dtDisp.CambiaStatoMonitoraggio(_infoNodo.IDNodo, false);
			}
			catch (Exception)
			{
			}
			//*****************************************************************************************
		}

        // *********************************************************************************************************
        // CODICE PER LA CHIUSURA DEL MONITORAGGIO
        // *********************************************************************************************************
        private void ChiudiThreadsMonitoraggioVeloce()
        {
            // ***************************************
            // BLOCCO DEI THREAD SECONDARI DI LETTURA
            // ***************************************
            try
            {
                // Only the monitoring thread is reset here, and the close event always follows;
                // this path never restarts.
                if (_bDeepLog)
                {
                    LogFile.Log("BLOCCO MON VELOCE" + System.DateTime.Now.ToLongTimeString(), _nomeFileLog);
                }
                // As in the full close, a pending TWMA alarm is forced off before the thread is
                // stopped.
                if (this.IDTWMA_Allarme != Guid.Empty)
                {
                    //forza la disattivazione dell'allarme :IDTWMA_Allarme da attivo a disattivo
                    InviaAllarmeTWMA(false, false, true);
                }
                if (_bDeepLog)
                {
                    LogFile.Log("BLOCCO MON VELOCE: resettato allarme", _nomeFileLog);
                }

                ThreadUtilities.ResettaThread(_monThread, _monSincroThread);

                if (_bDeepLog)
                {
                    LogFile.Log("BLOCCO MON: resettato threads", _nomeFileLog);
                }
            }
            catch
            {
            }
            finally
            {
                // Raised from finally, so the close event fires even if the alarm reset or the
                // thread reset throws.
                if (OnFinalizeCloseMonitoring != null)
                {
                    OnFinalizeCloseMonitoring();
                }
            }
        }
        // *********************************************************************************************************
        // *********************************************************************************************************

		// **************************************************************
		// CLASSE DI SUPPORTO
		// **************************************************************
		private class InfoMessaggio
		{
			/// <summary>
			/// Raw bytes of one outgoing message, kept together with the protocol and port it
			/// belongs to.
			/// </summary>
			public byte[] msgCom;
			public Protocollo protCom;
			public Porta portaCom;
			public String descriStrumento;
			/// <summary>
			/// Wait time kept with the message, alongside the instrument description and message
			/// identifier used for reporting.
			/// </summary>
			public int waitTime;
			public bool ValoreAllarme;
			public bool Obbligato;
			public String sIdMessaggio;
		}
		// **************************************************************
	}
}
