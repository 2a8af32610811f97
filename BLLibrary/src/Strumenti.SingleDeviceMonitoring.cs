/*
 * Runs one monitoring pass for a single instrument on a serial port, and sets up Modbus TCP jobs
 * for an instrument from database rows. MonitoringTo finds the instrument among the online ports
 * and takes the monitoring lock and then the bus lock. For each command it sends a request, waits
 * for the reply or a timeout, validates the reply and turns its bytes into values stored through
 * _dispositivi. The reply buffer, the error flags and the wait event are fields shared with the
 * receive and timeout code, so they are reset before every attempt. CaricaProtocolloModbusTCPIP
 * builds the limit lists, then the read and bit-write operations, then the write formulas, and
 * registers the finished unit with the port.
 */
using System;
using System.Collections;
using System.IO.Ports;
using System.Data;
using System.Threading;
using COMLibrary;
using DBLibrary.Dati;
using System.Globalization;
using System.Text;
using static wtProtocols.wt_modbus_TCPIP_Class;
using wtProtocols;


namespace BLLibrary
{
    /// <summary>
    /// Descrive un oggetto con tutte le informazioni e le variabili che servono
    /// per il monitoraggio di uno strumento.
    /// </summary>
    public partial class Strumenti
    {
        /// <summary>
        /// Esegue il monitoraggio sullo strumento speficificato dall'iddispositivo
        /// </summary>
        /// <param name="iddispositivo">il guid del dispositivo che estiamo monitorando.</param>
        public bool MonitoringTo(Guid iddispositivo)
        {
            // The result stays false unless every command in ProtMon gets a valid reply. It is
            // also false when the instrument is not found, its port is offline, it is disabled, a
            // lock cannot be taken, or an exception escapes.
            bool bRitorno = false;
            try
            {
                #region ottieni specifico strumento da monitorare

                bool bTrovato = false;
                Strumento strMonitorato = null;
                Porta prtMonitorata = null;

                // The outer loop stops after the port where a match was found, but the inner loop
                // still runs through that port's whole list. If two instruments on one port share
                // the id, the later one is kept. Ports with a null or offline porta are skipped,
                // so their instruments can never be monitored here.
                for (int i = 0; !bTrovato && i < _infoNodo.Porte.Count; i++)
                {
                    if (((Porta)_infoNodo.Porte[i]).porta != null)
                    {
                        if (((Porta)_infoNodo.Porte[i]).porta.Online)
                        {
                            for (int j = 0; j < ((Porta)_infoNodo.Porte[i]).strumenti.Count; j++)
                            {
                                if (((Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j]).idDispositivo == iddispositivo)
                                {
                                    strMonitorato = (Strumento)((Porta)_infoNodo.Porte[i]).strumenti[j];
                                    prtMonitorata = ((Porta)_infoNodo.Porte[i]);
                                    bTrovato = true;
                                }
                            }
                        }
                    }
                }

                #endregion

                // Both the found flag and the reference are tested, so a disabled or missing
                // instrument returns false without touching the port or the locks.
                if (bTrovato && strMonitorato != null)
                {
                    if (strMonitorato.Abilitato)
                    {
                        //blocco il monitoraggio
                        bool bSemMonOk = false;

                        // semMonitoraggio is called with false to take the monitoring lock and
                        // with true after the work to release it. If the first try fails,
                        // handSemMon gets a second chance. Nothing is sent unless one of the two
                        // succeeds.
                        bSemMonOk = semMonitoraggio(false, THREAD_MON);
                        if (!bSemMonOk)
                        {
                            bSemMonOk = handSemMon(THREAD_MON);
                        }

                        if (bSemMonOk)
                        {
                            #region esegui monotoraggio

                            // Any exception inside this block is logged, so bRitorno keeps its
                            // last value and execution still reaches the release of the monitoring
                            // lock below. For example, a T_RITARDO value that is not an int throws
                            // here and the call returns false.
                            try
                            {
                                // Abilitato is read again now that the monitoring lock is held, so
                                // a change made while waiting for the lock is seen before the bus
                                // is taken.
                                if (strMonitorato.Abilitato)
                                {
                                    //blocco il bus
                                    bool bBusOk = false;

                                    // LiberaBus with false takes the bus and with true releases
                                    // it; the release comes only after all commands have run.
                                    // handSemBus is the fallback when the first try fails, as with
                                    // the monitoring lock.
                                    bBusOk = LiberaBus(false, THREAD_MON);
                                    if (!bBusOk)
                                    {
                                        bBusOk = handSemBus(THREAD_MON);
                                    }


                                    if (bBusOk)
                                    {
                                        try
                                        {
                                        // One timestamp is taken before the first command and
                                        // passed to every AggiornaVariabile call, so all values
                                        // from this pass share the same time.
                                        DateTime dataOra = DateTime.Now;

                                        //ciclo sui comandi dello strumento per eseguire il monitoraggio
                                        bool bEsegui = false;
                                        // Commands run in ProtMon order. bEsegui turns true as
                                        // soon as one command fails three times or the instrument
                                        // becomes disabled, and the remaining commands are then
                                        // not sent.
                                        for (int i = 0; !bEsegui && i < strMonitorato.ProtMon.Count; i++)
                                        {
                                            #region attesa tempo di ritardo per evitare cortocircuiti nella comunicazione

                                            // The event is never set, so WaitOne always runs the
                                            // full time and acts as a pause. It applies before
                                            // every command, including the first. For example,
                                            // T_RITARDO = 50 gives a 50 ms gap between requests.
                                            AutoResetEvent evt = new AutoResetEvent(false);
                                            TimeSpan attesa = new TimeSpan(0, 0, 0, 0, (int)_infoNodo.dtNodo.Rows[0]["T_RITARDO"]);

                                            evt.WaitOne(attesa, false);
                                            evt.Close();

                                            #endregion


                                            // Each command gets at most three attempts. A timeout,
                                            // a wrong length, a failed check and an exception
                                            // while decoding each use up one attempt.
                                            int iRitenta = 0;
                                            bool bStatOk = false;
                                            while (iRitenta < TENTATIVI && !bStatOk)
                                            {
                                                // The enabled flag is checked before every attempt,
                                                // so disabling the instrument stops the retries at
                                                // once.
                                                if (strMonitorato.Abilitato)
                                                {
                                                    #region prove monitoraggio

                                                    // These fields are read after the wait below, so
                                                    // they are cleared before sending. Otherwise a flag
                                                    // or bytes left over from an earlier attempt could
                                                    // be taken as this attempt's reply.
                                                    _bErrTimeout = false;
                                                    _bErrMsg = false;
                                                    _ReceiveBuffer.Clear();
                                                    _attesaRisposta.Reset();

                                                    // The attempt counter starts at 0, so the first try
                                                    // is shown as attempt 0.
                                                    OnShowState(String.Concat("Comunico con ", strMonitorato.Descri, " (", "tentativo n° ", iRitenta.ToString(), " )"), true);
                                                    // The request bytes and the expected reply length
                                                    // both come from the command's Protocollo. With
                                                    // T_ATTESA_RISPOSTA = 2, the port is given 2000 ms.
                                                    prtMonitorata.porta.SendBuffer(((Protocollo)strMonitorato.ProtMon[i]).DomCostante, ((Protocollo)strMonitorato.ProtMon[i]).LenRisposta, ((int)_infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"] * 1000)); //mult x 1000 trasform sec in ms
                                                    // The timeout thread is reset before a new one is
                                                    // started under the same name, so only one TimeOut
                                                    // runs per attempt.
                                                    ThreadUtilities.ResettaThread(_timeoutThreadMonitoringTo, _timeoutMonSincroThread);
                                                    ThreadUtilities.AvviaThread(ref _timeoutThreadMonitoringTo, _timeoutMonSincroThread, new ParameterizedThreadStart(TimeOut), "STR_TIMEOUT_MON", ThreadPriority.Normal);


                                                    // WaitOne has no limit of its own here. It returns
                                                    // only when the reply handling or the TimeOut thread
                                                    // signals _attesaRisposta, and _bErrTimeout tells
                                                    // which one did.
                                                    _attesaRisposta.WaitOne();
                                                    // A timeout only counts the attempt and loops back.
                                                    // The fields are cleared again at the top of the
                                                    // next attempt.
                                                    if (_bErrTimeout)
                                                    {
                                                        iRitenta++;
                                                        OnShowState(String.Concat("RITENTO: ", strMonitorato.Descri), true);
                                                    }
                                                    else
                                                    {
                                                        // The reply came first, so the timeout thread is
                                                        // stopped. This keeps it from raising _bErrTimeout
                                                        // while the reply is being decoded.
                                                        ThreadUtilities.ResettaThread(_timeoutThreadMonitoringTo, _timeoutMonSincroThread);
                                                        _bErrTimeout = false;
                                                        OnShowState(String.Empty, true);

                                                        #region elabora risposta

                                                        try
                                                        {
                                                            // The reply must have exactly LenRisposta bytes. A
                                                            // shorter or longer buffer is rejected without being
                                                            // decoded and costs one attempt.
                                                            if (_ReceiveBuffer.Count == ((Protocollo)strMonitorato.ProtMon[i]).LenRisposta)
                                                            {
                                                                bool bChkOk = true;

                                                                #region controllo comando e tipo strumento
                                                                // CodiceComando is stored as a hex string and
                                                                // compared with the reply byte at PosCodComando. For
                                                                // example, "1A" parses to 26 and matches a reply
                                                                // byte of 26.
                                                                int comp = int.Parse(((Protocollo)strMonitorato.ProtMon[i]).CodiceComando, System.Globalization.NumberStyles.AllowHexSpecifier);
                                                                int ok = int.Parse(_ReceiveBuffer[((Protocollo)strMonitorato.ProtMon[i]).PosCodComando].ToString());

                                                                bChkOk = (comp == ok);

                                                                // A PosCodTipoApparecchiatura of -1 turns off the
                                                                // equipment-type check; any other position must hold
                                                                // TipoApparecchiatura.
                                                                if (bChkOk && ((Protocollo)strMonitorato.ProtMon[i]).PosCodTipoApparecchiatura != -1)
                                                                {
                                                                    comp = ((Protocollo)strMonitorato.ProtMon[i]).TipoApparecchiatura;
                                                                    ok = int.Parse(_ReceiveBuffer[((Protocollo)strMonitorato.ProtMon[i]).PosCodTipoApparecchiatura].ToString());
                                                                    bChkOk = (comp == ok);
                                                                }
                                                                if (bChkOk)
                                                                {
                                                                    int iInd = -1;
                                                                    // With PosIndirizzo_TWM at -1, the address is the
                                                                    // single reply byte at PosIndirizzo. Otherwise the
                                                                    // two bytes are read as ASCII digits. For example,
                                                                    // 0x31 and 0x32 give "12", that is address 12.
                                                                    // Non-digit bytes make int.Parse throw, which costs
                                                                    // an attempt.
                                                                    if (((Protocollo)strMonitorato.ProtMon[i]).PosIndirizzo_TWM == -1)
                                                                    {
                                                                        iInd = int.Parse(_ReceiveBuffer[((Protocollo)strMonitorato.ProtMon[i]).PosIndirizzo].ToString());
                                                                    }
                                                                    else
                                                                    {
                                                                        // read address (1-256)
                                                                        System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
                                                                        byte[] aStrIndAppar = new byte[2];
                                                                        aStrIndAppar[0] = byte.Parse(_ReceiveBuffer[((Protocollo)strMonitorato.ProtMon[i]).PosIndirizzo].ToString());
                                                                        aStrIndAppar[1] = byte.Parse(_ReceiveBuffer[((Protocollo)strMonitorato.ProtMon[i]).PosIndirizzo_TWM].ToString());
                                                                        iInd = int.Parse(ascii.GetString(aStrIndAppar));
                                                                    }
                                                                    // The address taken from the reply must equal the
                                                                    // instrument's configured Indirizzo, so a reply from
                                                                    // another unit on the bus is rejected.
                                                                    bChkOk = (strMonitorato.Indirizzo == iInd);
                                                                }

                                                                // A position of 0 or less turns off this check.
                                                                // CalcolaChKsum is given the range from
                                                                // ChkSumRisposta[0] to ChkSumRisposta[1] and the
                                                                // received checksum byte, and a return of -1 is
                                                                // taken as a match.
                                                                if (bChkOk && ((Protocollo)strMonitorato.ProtMon[i]).PosChkSumRisposta > 0)
                                                                {
                                                                    //supponiamo che la chk sia sempre al due o un byte
                                                                    bChkOk = (Funzioni.CalcolaChKsum(_ReceiveBuffer, ((Protocollo)strMonitorato.ProtMon[i]).ChkSumRisposta[0], ((Protocollo)strMonitorato.ProtMon[i]).ChkSumRisposta[1], false, int.Parse(_ReceiveBuffer[((Protocollo)strMonitorato.ProtMon[i]).PosChkSumRisposta].ToString()), true) == -1);
                                                                }

                                                                // The second check uses the same range with the
                                                                // fourth argument set to true and compares against
                                                                // the byte at PosChkSumCompRisposta. It runs only
                                                                // when the first check passed.
                                                                if (bChkOk && ((Protocollo)strMonitorato.ProtMon[i]).PosChkSumCompRisposta > 0)
                                                                {
                                                                    //supponiamo che la chk sia sempre al due o un byte
                                                                    bChkOk = (Funzioni.CalcolaChKsum(_ReceiveBuffer, ((Protocollo)strMonitorato.ProtMon[i]).ChkSumRisposta[0], ((Protocollo)strMonitorato.ProtMon[i]).ChkSumRisposta[1], true, int.Parse(_ReceiveBuffer[((Protocollo)strMonitorato.ProtMon[i]).PosChkSumCompRisposta].ToString()), true) == -1);
                                                                }
                                                                #endregion

                                                                // Only a reply that passed every check above is
                                                                // decoded. A failure goes to the else below and
                                                                // costs one attempt.
                                                                if (bChkOk)
                                                                {
                                                                    //monitorata pressione ciclo lavaggio e verifico se è un protocollo TWMT
                                                                    if (strMonitorato.sAcronimoSerie == "TWMT" || strMonitorato.sAcronimoSerie == "SLIM100TL")
                                                                    {
                                                                        float fPCZ = 0;
                                                                        // Bytes 5 to 8 are turned into four ASCII
                                                                        // characters: a sign, then tens, units and tenths
                                                                        // digits.
                                                                        byte[] Value = { (byte)(_ReceiveBuffer[5]), (byte)_ReceiveBuffer[6], (byte)_ReceiveBuffer[7], (byte)_ReceiveBuffer[8] };
                                                                        char[] cValue;
                                                                        ASCIIEncoding ascii = new ASCIIEncoding();
                                                                        cValue = new char[4];
                                                                        ascii.GetChars(Value, 0, 4, cValue, 0);

                                                                        // A leading '-' makes the value negative and any
                                                                        // other first character makes it positive. For
                                                                        // example, "-123" gives -(1*10 + 2 + 3*0.1) = -12.3.
                                                                        // A non-digit in positions 1 to 3 makes float.Parse
                                                                        // throw, which costs an attempt.
                                                                        fPCZ = (cValue[0] == '-' ? -1 : 1) * ((float.Parse(cValue[1].ToString()) * 10) + float.Parse(cValue[2].ToString()) + (float.Parse(cValue[3].ToString()) * 0.1f));

                                                                        int iMisura = 0;
                                                                        string sMessage = string.Empty;
                                                                        bool bShowMessage = false;
                                                                        // The value is passed by ref along with the Vis and
                                                                        // Save flags of the first measure and the shared
                                                                        // timestamp. The returned code and message are not
                                                                        // used on this path.
                                                                        _dispositivi.AggiornaVariabile(strMonitorato.idDispositivo, ((AlgoritmoMisura)((Protocollo)strMonitorato.ProtMon[i]).Misure[iMisura]).idMisura, ref fPCZ, ((AlgoritmoMisura)((Protocollo)strMonitorato.ProtMon[i]).Misure[iMisura]).Vis, ((AlgoritmoMisura)((Protocollo)strMonitorato.ProtMon[i]).Misure[iMisura]).Save, dataOra, ref sMessage, ref bShowMessage);
                                                                        bStatOk = true;

                                                                    }
                                                                    //monitorata pressione ciclo lavaggio e verifico se è un protocollo TWMUR - TWMP
                                                                    else if (strMonitorato.sAcronimoSerie == "TWMUR" || strMonitorato.sAcronimoSerie == "TWMP")
                                                                    {
                                                                        // For these series, reply byte 7 is scaled in a
                                                                        // straight line between Val4mA and Val200mA. Byte 51
                                                                        // gives exactly Val4mA. For example, with Val4mA =
                                                                        // 0, Val200mA = 10 and byte 153, the result is 102 *
                                                                        // 10 / 203, about 5.02.
                                                                        float fPCZ = 0;
                                                                        fPCZ = strMonitorato.Val4mA + (((byte)_ReceiveBuffer[7] - 51) * (strMonitorato.Val200mA - strMonitorato.Val4mA)) / (255.0f - 52.0f);

                                                                        int iMisura = 0;
                                                                        string sMessage = string.Empty;
                                                                        bool bShowMessage = false;
                                                                        _dispositivi.AggiornaVariabile(strMonitorato.idDispositivo, ((AlgoritmoMisura)((Protocollo)strMonitorato.ProtMon[i]).Misure[iMisura]).idMisura, ref fPCZ, ((AlgoritmoMisura)((Protocollo)strMonitorato.ProtMon[i]).Misure[iMisura]).Vis, ((AlgoritmoMisura)((Protocollo)strMonitorato.ProtMon[i]).Misure[iMisura]).Save, dataOra, ref sMessage, ref bShowMessage);
                                                                        bStatOk = true;

                                                                    }
                                                                    else
                                                                    {
                                                                        if (_bDeepLog)
                                                                        {
                                                                            LogFile.Log("          " + "MISURE ", this._nomeFileLog);
                                                                        }

                                                                        #region MISURE
                                                                        // Every other series uses the configured algorithms.
                                                                        // Each measure is the sum of coefficient times term,
                                                                        // where a term is either a constant or the raw reply
                                                                        // byte at iPos. For example, coefficient 256 on a
                                                                        // byte of 1 plus coefficient 1 on a byte of 44 gives
                                                                        // 300.
                                                                        for (int nMisu = 0; nMisu < ((Protocollo)strMonitorato.ProtMon[i]).Misure.Count; nMisu++)
                                                                        {
                                                                            float fValMis = 0;

                                                                            for (int nAdd = 0; nAdd < ((AlgoritmoMisura)((Protocollo)strMonitorato.ProtMon[i]).Misure[nMisu]).addendi.Count; nAdd++)
                                                                            {
                                                                                float fCoeff = (float)(((Addendo)((AlgoritmoMisura)((Protocollo)strMonitorato.ProtMon[i]).Misure[nMisu]).addendi[nAdd]).dCoeff);
                                                                                float fVal = 0;
                                                                                if (((Addendo)((AlgoritmoMisura)((Protocollo)strMonitorato.ProtMon[i]).Misure[nMisu]).addendi[nAdd]).bConst)
                                                                                {
                                                                                    fVal = ((Addendo)((AlgoritmoMisura)((Protocollo)strMonitorato.ProtMon[i]).Misure[nMisu]).addendi[nAdd]).vValoreCostante;
                                                                                    fValMis = fValMis + (fCoeff * fVal);
                                                                                }
                                                                                else
                                                                                {
                                                                                    fVal = float.Parse(_ReceiveBuffer[((Addendo)((AlgoritmoMisura)((Protocollo)strMonitorato.ProtMon[i]).Misure[nMisu]).addendi[nAdd]).iPos].ToString());
                                                                                    fValMis = fValMis + ((float)((Addendo)((AlgoritmoMisura)((Protocollo)strMonitorato.ProtMon[i]).Misure[nMisu]).addendi[nAdd]).dCoeff * float.Parse(_ReceiveBuffer[((Addendo)((AlgoritmoMisura)((Protocollo)strMonitorato.ProtMon[i]).Misure[nMisu]).addendi[nAdd]).iPos].ToString()));
                                                                                }
                                                                            }

                                                                            string sMessage = string.Empty;
                                                                            bool bShowMessage = false;
                                                                            _dispositivi.AggiornaVariabile(strMonitorato.idDispositivo, ((AlgoritmoMisura)((Protocollo)strMonitorato.ProtMon[i]).Misure[nMisu]).idMisura, ref fValMis, ((AlgoritmoMisura)((Protocollo)strMonitorato.ProtMon[i]).Misure[nMisu]).Vis, ((AlgoritmoMisura)((Protocollo)strMonitorato.ProtMon[i]).Misure[nMisu]).Save, dataOra, ref sMessage, ref bShowMessage);

                                                                        }
                                                                        #endregion

                                                                        #region STATI
                                                                        // Each state reads one reply byte as eight bits;
                                                                        // BitArray puts the least significant bit at index
                                                                        // 0. Each MisuraStato takes its own bit. For
                                                                        // example, byte 0x05 has bits 0 and 2 set.
                                                                        for (int nStato = 0; nStato < ((Protocollo)strMonitorato.ProtMon[i]).Stati.Count; nStato++)
                                                                        {
                                                                            BitArray StatoByte = new BitArray(new Byte[] { Byte.Parse(_ReceiveBuffer[((AlgoritmoMisuraBooleana)((Protocollo)strMonitorato.ProtMon[i]).Stati[nStato]).iPos].ToString()) });

                                                                            for (int nChkMis = 0; nChkMis < ((AlgoritmoMisuraBooleana)((Protocollo)strMonitorato.ProtMon[i]).Stati[nStato]).Misure.Count; nChkMis++)
                                                                            {
                                                                                // A set bit gives 1 when Tipo is 'P' and -1 for any
                                                                                // other Tipo. A clear bit always gives 0.
                                                                                float fbMisura = (StatoByte[((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)strMonitorato.ProtMon[i]).Stati[nStato]).Misure[nChkMis]).iPos]) ? (((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)strMonitorato.ProtMon[i]).Stati[nStato]).Misure[nChkMis]).Tipo == 'P' ? 1 : -1) : 0;

                                                                                string sMessage = "";
                                                                                bool bShowMessage = false;

                                                                                _dispositivi.AggiornaVariabile(strMonitorato.idDispositivo, ((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)strMonitorato.ProtMon[i]).Stati[nStato]).Misure[nChkMis]).id, ref fbMisura, ((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)strMonitorato.ProtMon[i]).Stati[nStato]).Misure[nChkMis]).Vis, ((MisuraStato)((AlgoritmoMisuraBooleana)((Protocollo)strMonitorato.ProtMon[i]).Stati[nStato]).Misure[nChkMis]).Save, dataOra, ref sMessage, ref bShowMessage);

                                                                            }
                                                                        }
                                                                        #endregion

                                                                        #region ALLARMI
                                                                        if (_bDeepLog)
                                                                        {
                                                                            LogFile.Log("          " + "ALLARMI ", this._nomeFileLog);
                                                                        }

                                                                        // Alarms use the same one-byte bit layout as states,
                                                                        // but a set bit always stores -1 and a clear bit
                                                                        // stores 0.
                                                                        for (int nAllarme = 0; nAllarme < ((Protocollo)strMonitorato.ProtMon[i]).Allarmi.Count; nAllarme++)
                                                                        {
                                                                            BitArray StatoByte = new BitArray(new Byte[] { Byte.Parse(_ReceiveBuffer[((AlgoritmoMisuraBooleana)((Protocollo)strMonitorato.ProtMon[i]).Allarmi[nAllarme]).iPos].ToString()) });
                                                                            for (int nChkAllar = 0; nChkAllar < ((AlgoritmoMisuraBooleana)((Protocollo)strMonitorato.ProtMon[i]).Allarmi[nAllarme]).Misure.Count; nChkAllar++)
                                                                            {

                                                                                float fAllarme = (StatoByte[((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)strMonitorato.ProtMon[i]).Allarmi[nAllarme]).Misure[nChkAllar]).iPos]) ? -1 : 0;

                                                                                string sMessage = "";
                                                                                bool bShowMessage = false;

                                                                                _dispositivi.AggiornaVariabile(strMonitorato.idDispositivo, ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)strMonitorato.ProtMon[i]).Allarmi[nAllarme]).Misure[nChkAllar]).id, ref fAllarme, ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)strMonitorato.ProtMon[i]).Allarmi[nAllarme]).Misure[nChkAllar]).Vis, ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)strMonitorato.ProtMon[i]).Allarmi[nAllarme]).Misure[nChkAllar]).Save, dataOra, ref sMessage, ref bShowMessage);
                                                                                if (_bDeepLog)
                                                                                {
                                                                                    // The name and value of each alarm are logged only
                                                                                    // when deep logging is on; this does not change what
                                                                                    // is stored.
                                                                                    LogFile.Log("              " + ((MisuraBooleana)((AlgoritmoMisuraBooleana)((Protocollo)strMonitorato.ProtMon[i]).Allarmi[nAllarme]).Misure[nChkAllar]).sNome + " = " + fAllarme.ToString(), this._nomeFileLog);
                                                                                }
                                                                            }
                                                                        }
                                                                        #endregion

                                                                        #region PARAMETRI
                                                                        if (_bDeepLog)
                                                                        {
                                                                            LogFile.Log("          " + "PARAMETRI ", this._nomeFileLog);
                                                                        }

                                                                        // A parameter with no addendi is skipped entirely:
                                                                        // nothing is stored and no limits or offsets are
                                                                        // updated. Unlike measures, every addend here reads
                                                                        // a reply byte; the constant flag is not consulted.
                                                                        for (int nPar = 0; nPar < ((Protocollo)strMonitorato.ProtMon[i]).Parametri.Count; nPar++)
                                                                        {
                                                                            float fValPar = 0;
                                                                            if (((AlgoritmoParametro)((Protocollo)strMonitorato.ProtMon[i]).Parametri[nPar]).addendi.Count > 0)
                                                                            {
                                                                                for (int nAdd = 0; nAdd < ((AlgoritmoParametro)((Protocollo)strMonitorato.ProtMon[i]).Parametri[nPar]).addendi.Count; nAdd++)
                                                                                {
                                                                                    fValPar = fValPar + ((float)((Addendo)((AlgoritmoParametro)((Protocollo)strMonitorato.ProtMon[i]).Parametri[nPar]).addendi[nAdd]).dCoeff * float.Parse(_ReceiveBuffer[((Addendo)((AlgoritmoParametro)((Protocollo)strMonitorato.ProtMon[i]).Parametri[nPar]).addendi[nAdd]).iPos].ToString()));

                                                                                }

                                                                                string sMessage = "";
                                                                                bool bShowMessage = false;

                                                                                // The returned code and the bShowMessage flag set by
                                                                                // AggiornaVariabile decide whether the limits and
                                                                                // offsets that depend on this parameter are
                                                                                // refreshed.
                                                                                int iRet = _dispositivi.AggiornaVariabile(strMonitorato.idDispositivo, ((AlgoritmoParametro)((Protocollo)strMonitorato.ProtMon[i]).Parametri[nPar]).idParametro, ref fValPar, ((AlgoritmoParametro)((Protocollo)strMonitorato.ProtMon[i]).Parametri[nPar]).Vis, ((AlgoritmoParametro)((Protocollo)strMonitorato.ProtMon[i]).Parametri[nPar]).Save, dataOra, ref sMessage, ref bShowMessage);
                                                                                if (_bDeepLog)
                                                                                {
                                                                                    LogFile.Log("              " + ((AlgoritmoParametro)((Protocollo)strMonitorato.ProtMon[i]).Parametri[nPar]).Nome + " = " + fValPar.ToString(), this._nomeFileLog);
                                                                                }


                                                                                // Limits and offsets are updated only when the code
                                                                                // is not 1 and bShowMessage came back true.
                                                                                if (iRet != 1 && bShowMessage)
                                                                                {
                                                                                    if (((AlgoritmoParametro)((Protocollo)strMonitorato.ProtMon[i]).Parametri[nPar]).limiteDi.Count > 0)
                                                                                    {
                                                                                        for (int nLimite = 0; nLimite < ((AlgoritmoParametro)((Protocollo)strMonitorato.ProtMon[i]).Parametri[nPar]).limiteDi.Count; nLimite++)
                                                                                        {
                                                                                            // A limit that is not a formula takes the
                                                                                            // parameter's own value. A formula limit starts from
                                                                                            // the same value but is replaced by the formula's
                                                                                            // result.
                                                                                            float fValL = fValPar;
                                                                                            bool bLimite = true;
                                                                                            // The formula comes from FormuleLimite_Min or
                                                                                            // FormuleLimite_Max, keyed by the limit variable's
                                                                                            // id. Its argument for this parameter is set to the
                                                                                            // new value. SettaArgomento's result decides this
                                                                                            // limit only.
                                                                                            if (((ParametroLimite)((AlgoritmoParametro)((Protocollo)strMonitorato.ProtMon[i]).Parametri[nPar]).limiteDi[nLimite]).bIsFormula == true)
                                                                                            {
                                                                                                Formula frmLim;
                                                                                                if (((ParametroLimite)((AlgoritmoParametro)((Protocollo)strMonitorato.ProtMon[i]).Parametri[nPar]).limiteDi[nLimite]).bIsMin)
                                                                                                {
                                                                                                    frmLim = (Formula)((Protocollo)strMonitorato.ProtMon[i]).FormuleLimite_Min[((ParametroLimite)((AlgoritmoParametro)((Protocollo)strMonitorato.ProtMon[i]).Parametri[nPar]).limiteDi[nLimite]).idVariabile];
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    frmLim = (Formula)((Protocollo)strMonitorato.ProtMon[i]).FormuleLimite_Max[((ParametroLimite)((AlgoritmoParametro)((Protocollo)strMonitorato.ProtMon[i]).Parametri[nPar]).limiteDi[nLimite]).idVariabile];
                                                                                                }
                                                                                                bLimite = frmLim.SettaArgomento(((AlgoritmoParametro)((Protocollo)strMonitorato.ProtMon[i]).Parametri[nPar]).idParametro, fValPar);
                                                                                                if (bLimite)
                                                                                                {
                                                                                                    // Calcola runs only when SettaArgomento returned
                                                                                                    // true, and its result is narrowed to float before
                                                                                                    // the comparison below.
                                                                                                    fValL = (float)frmLim.Calcola();
                                                                                                }

                                                                                            }
                                                                                            if (bLimite && fValL != 999999) //modificato per la conversione a maggiore => 999999 è non definito nela formula varia da 32700 a 32766 funzione RINT
                                                                                            {
                                                                                                _dispositivi.AggiornaLimiti(strMonitorato.idDispositivo, ((ParametroLimite)((AlgoritmoParametro)((Protocollo)strMonitorato.ProtMon[i]).Parametri[nPar]).limiteDi[nLimite]).idVariabile, ((ParametroLimite)((AlgoritmoParametro)((Protocollo)strMonitorato.ProtMon[i]).Parametri[nPar]).limiteDi[nLimite]).bIsMin, fValL);
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                    // Every offset that depends on this parameter
                                                                                    // receives the raw parameter value, with no formula.
                                                                                    if (((AlgoritmoParametro)((Protocollo)strMonitorato.ProtMon[i]).Parametri[nPar]).OffsetDi.Count > 0)
                                                                                    {
                                                                                        for (int nOffset = 0; nOffset < ((AlgoritmoParametro)((Protocollo)strMonitorato.ProtMon[i]).Parametri[nPar]).OffsetDi.Count; nOffset++)
                                                                                        {
                                                                                            _dispositivi.AggiornaOffset(strMonitorato.idDispositivo, ((ParametroOffset)((AlgoritmoParametro)((Protocollo)strMonitorato.ProtMon[i]).Parametri[nPar]).OffsetDi[nOffset]).idVariabile, fValPar);
                                                                                        }
                                                                                    }


                                                                                }
                                                                            }
                                                                        }
                                                                        #endregion
                                                                        // The command counts as done only after all four
                                                                        // sections ran without throwing. Values already
                                                                        // stored stay stored even if a later command fails.
                                                                        bStatOk = true;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // A reply of the right length that fails the
                                                                    // command, type, address or checksum check costs one
                                                                    // attempt.
                                                                    iRitenta++;
                                                                    OnShowState(String.Concat("RITENTO: ", strMonitorato.Descri), true);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                iRitenta++;
                                                                OnShowState(String.Concat("RITENTO: ", strMonitorato.Descri), true);
                                                            }
                                                        }
                                                        catch (Exception eRespArrive)
                                                        {
                                                            // Any exception while decoding, such as a bad parse,
                                                            // an out-of-range position or a failed cast, counts
                                                            // as a failed attempt. Two state messages are shown,
                                                            // the second carrying the exception text.
                                                            iRitenta++;
                                                            OnShowState(String.Concat("RITENTO: ", strMonitorato.Descri), true);
                                                            OnShowState(String.Concat("RITENTO: ", eRespArrive.Message), true);
                                                        }

                                                        #endregion
                                                    }

                                                    #endregion
                                                }
                                                else
                                                {
                                                    //se non è abilitato
                                                    iRitenta = TENTATIVI;
                                                    // Disabling the instrument ends both the retry loop
                                                    // and the command loop, so the call returns false.
                                                    bEsegui = true;
                                                }
                                            }

                                            // After three failed attempts the remaining commands
                                            // are skipped.
                                            if (iRitenta >= TENTATIVI)
                                            {
                                                bEsegui = true;
                                            }
                                        }

                                        // For example, with three commands where the second fails
                                        // three times, the third is never sent and the result is
                                        // false, though the first command's values were already
                                        // stored.
                                        bRitorno = !bEsegui;  //se esegui è vero è giusto che il risultato sia negativo
                                        }
                                        finally
                                        {
                                        LiberaBus(true, string.Empty);
                                        }
                                    }
                                    else
                                    {
                                        // Without the bus nothing is sent and bRitorno stays
                                        // false. The monitoring lock is still released after this
                                        // block.
                                        OnShowMessage("MonError", true);
                                    }
                                }
                            }
                            catch (Exception eMon)
                            {
                                LogFile.Log("MonitoringTo: " + eMon.Message, this._nomeFileLog);
                            }

                            //sblocco il monitoraggio
                            semMonitoraggio(true, THREAD_MON);

                            #endregion
                        }

                    }
                }
            }
            catch
            {
                // Failures here include a missing row in dtNodo; the state text is still cleared
                // below.
                bRitorno = false;
            }

            // The status text is cleared on every path that gets here, whatever the result.
            OnShowState(String.Empty, true);

            return bRitorno;
        }

        /// <summary>
        /// Builds one ModbusUnit for the instrument: limits grouped per parameter, read and
        /// bit-write operations from the command rows, then the write formulas, and finally adds
        /// the unit to the port. Any exception aborts the whole build and is logged, and since
        /// AddUnit is the last step the unit is then never registered.
        /// </summary>
        private void CaricaProtocolloModbusTCPIP(wt_modbus_TCPIP_Class.wt_modbus_TCPIP porta_modbustcpip, Strumento str, dtModBus dtModBus, dtComando dtCom)
        {
            try
            {
                #region PREPARO LIMITI
                Hashtable htLimiti = new Hashtable();
                System.Data.DataTable dtLimiti;
                // j = 0 loads the minimum limits and j = 1 the maximums, so in each parameter's
                // list all its minimums come before its maximums.
                for (int j = 0; j <= 1; j++)
                {
                    //se importante bTipo true carico il minimo e viceversa
                    dtLimiti = dtCom.DaiLimiti(str.idDispositivo, j == 0);
                    ParametroLimite LimiteApp = null;
                    if (dtLimiti != null)
                    {
                        foreach (System.Data.DataRow row in dtLimiti.Rows)
                        {
                            LimiteApp = new ParametroLimite();
                            LimiteApp.idVariabile = (Guid)row["ID"];
                            LimiteApp.bIsMin = (j == 0);
                            LimiteApp.sTipo = row["TIPO"].ToString();

                            // Limits are keyed by the PARAMETRO id, and each key holds a list of
                            // ParametroLimite. The list is created the first time a parameter
                            // appears, so min and max limits of the same parameter share one list.
                            if (!htLimiti.ContainsKey((Guid)row["PARAMETRO"]))
                            {
                                htLimiti.Add((Guid)row["PARAMETRO"], new ArrayList());
                            }

                            ArrayList arLimAr = (ArrayList)htLimiti[(Guid)row["PARAMETRO"]];
                            arLimAr.Add(LimiteApp);

                            htLimiti[(Guid)row["PARAMETRO"]] = arLimAr;

                        }
                    }
                }
                #endregion

                #region CARICO Comandi
                // Both values are set again from every row, so -1 only marks a missing GRPBY or
                // REGISTER.
                short _Gruppo = -1;
                int _Register = -1;

                System.Data.DataTable dtC = dtModBus.DaiComandi(str.idDispositivo);
                ModBusOperation opReading = null;
                ModBusOperation opWriting = null;
                ModbusUnit unit = new ModbusUnit();
                // The unit uses the Modbus TCP codec. Convert.ToByte throws on an address above
                // 255, which aborts the whole build and leaves the unit unregistered.
                unit.Driver = new wtMBLibrary.Protocols.Modbus.ModbusClient(new wtMBLibrary.Protocols.Modbus.ModbusTcpCodec());
                unit.UnitID = System.Convert.ToByte(str.Indirizzo);
                unit.Enable = str.Abilitato;

                // T_RITARDO is read as milliseconds and sets both the gap between units and the
                // gap between operations. T_ATTESA_RISPOSTA is read as seconds here, so 2 gives a
                // 2 s timeout.
                unit.UnitIntertimeReading = new TimeSpan(0, 0, 0, 0, (int)_infoNodo.dtNodo.Rows[0]["T_RITARDO"]);
                unit.OperationReadingIntertime = new TimeSpan(0, 0, 0, 0, (int)_infoNodo.dtNodo.Rows[0]["T_RITARDO"]);
                unit.Timeout = new TimeSpan(0, 0, 0, (int)_infoNodo.dtNodo.Rows[0]["T_ATTESA_RISPOSTA"]);


                #region filtrato per RW e ordinamento
                // The empty filter keeps every row and sorts by register, then bit. This ordering
                // matters because operations are merged only with the row just before them.
                DataRow[] rows = dtC.Select("", "REGISTER, WORD_BIT");
                #endregion

                foreach (DataRow rowCom in rows)
                {
                    // A database null is DBNull rather than null, and its text is empty, so such a
                    // row contains neither "R" nor "W" and creates nothing.
                    if (rowCom["RW"] != null)
                    {
                        try
                        {
                            string sRW = rowCom["RW"].ToString();
                            string sDataType = rowCom["DEVICE_DATATYPE"].ToString();
                            // A null GRPBY becomes -1, which below forces a separate operation for
                            // that row.
                            _Gruppo = (rowCom["GRPBY"] == System.DBNull.Value ? (short)(-1) : System.Convert.ToInt16(rowCom["GRPBY"]));
                            // A REGISTER or WORD_BIT outside the short range throws, and the catch
                            // for this row skips only that row.
                            _Register = (rowCom["REGISTER"] != System.DBNull.Value ? System.Convert.ToInt16(rowCom["REGISTER"]) : -1);
                            short sBit = (rowCom["WORD_BIT"] != System.DBNull.Value ? System.Convert.ToInt16(rowCom["WORD_BIT"]) : (short)-1);

                            if (_Register != -1)
                            {
                                if (sRW.Contains("R"))
                                {
                                    #region CICLO READ Command

                                    // Without CMDREAD the default is Modbus function 3, Read
                                    // Holding Registers. Only the three read codes listed below
                                    // create a job; any other code ignores the row.
                                    byte byReadOper = 3;
                                    if (rowCom["CMDREAD"] != System.DBNull.Value)
                                        byReadOper = System.Convert.ToByte(rowCom["CMDREAD"]);


                                    if (byReadOper == (byte)ModBusOperation.ModbusCmd.ReadHoldingRegisters ||
                                        byReadOper == (byte)ModBusOperation.ModbusCmd.ReadInputRegisters ||
                                        byReadOper == (byte)ModBusOperation.ModbusCmd.ReadCoilStatus)
                                    {
                                        //oltre a creare a ad aggiungere ; plceholder per la posizione del byte e della word
                                        if (opReading == null || _Gruppo == -1 || opReading.Raggruppamento != _Gruppo)
                                        {
                                            opReading = new ModBusOperation();
                                            opReading.UnitID = unit.UnitID;
                                            opReading.Raggruppamento = _Gruppo;
                                            unit.ReadingJobs.Add(opReading);
                                        }

                                        // The operation and the row are passed along with the
                                        // limit table, which supplies the limits for the row's
                                        // parameter.
                                        AggiornaFunzioneModbusTCPIP(unit, opReading, rowCom, byReadOper, htLimiti);
                                        // opReading is always the last job added to ReadingJobs,
                                        // so this stores it back into the same slot.
                                        unit.ReadingJobs[unit.ReadingJobs.Count - 1] = opReading;

                                    }

                                    #endregion

                                }

                                if (sRW.Contains("W"))
                                {
                                    #region CICLO WRITE Command

                                    // Without CMDWRITE the default is Modbus function 6, Write
                                    // Single Register. Only rows whose DEVICE_DATATYPE is "BIT"
                                    // and whose code is single register, multiple registers or
                                    // single coil build a write job; others get none here.
                                    byte byWriteOper = 6;
                                    if (rowCom["CMDWRITE"] != System.DBNull.Value)
                                        byWriteOper = System.Convert.ToByte(rowCom["CMDWRITE"]);

                                    if (sDataType == "BIT" && (byWriteOper == (byte)ModBusOperation.ModbusCmd.WriteSingleRegister || byWriteOper == (byte)ModBusOperation.ModbusCmd.WriteMultipleRegisters || byWriteOper == (byte)ModBusOperation.ModbusCmd.WriteSingleCoil))
                                    {
                                        //oltre a creare a ad aggiungere ; plceholder per la posizione del byte
                                        if (opWriting == null || opWriting.RegistroPartenza != _Register || byWriteOper == (byte)ModBusOperation.ModbusCmd.WriteSingleRegister || byWriteOper == (byte)ModBusOperation.ModbusCmd.WriteSingleCoil)
                                        {
                                            opWriting = new ModBusOperation();
                                            opWriting.UnitID = unit.UnitID;
                                            opWriting.Raggruppamento = _Gruppo;
                                            unit.BitWritingRegisterCmd.Add(opWriting);
                                        }

                                        // Write operations get no limit table.
                                        AggiornaFunzioneModbusTCPIP(unit, opWriting, rowCom, byWriteOper, null);
                                        unit.BitWritingRegisterCmd[unit.BitWritingRegisterCmd.Count - 1] = opWriting;

                                    }

                                    #endregion
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                #endregion

                #region CARICO FORMULE MODBUS SCRITTURA CALCOLATE
                // One row can carry both formulas. The minimum is handled first with the flag
                // true, then the maximum with the flag false, and each runs only when its column
                // is not null.
                dtLimiti = dtCom.DaiFormuleModBus(str.idDispositivo);
                if (dtLimiti != null)
                {
                    bool bTipoForm = false;
                    string sForm = string.Empty;
                    foreach (System.Data.DataRow row in dtLimiti.Rows)
                    {                        // Salvo come true per il primo valore da gestire
                        if (row["FORM_MIN"] != System.DBNull.Value)
                        {
                            bTipoForm = true;
                            sForm = bTipoForm ? row["FORM_MIN"].ToString() : row["FORM_MAX"].ToString();

                            GestioneFormulaModBus(str, row, sForm, bTipoForm);
                        }
                        
                        if (row["FORM_MAX"] != System.DBNull.Value)
                        {
                            // Salvo come false per il valore successivo da gestire
                            bTipoForm = false;
                            sForm = bTipoForm ? row["FORM_MIN"].ToString() : row["FORM_MAX"].ToString();

                            GestioneFormulaModBus(str, row, sForm, bTipoForm);
                        }

                    } //chiude foreach
                }
                #endregion

                // The unit is registered only when every step above completed without an
                // exception.
                porta_modbustcpip.AddUnit(unit);

            }
            catch (Exception eUnit)
            {
                LogFile.Log("CaricaProtocolloModbusTCPIP: " + eUnit.Message, this._nomeFileLog);
            }
        }

    }
}
