/*
 * Polls and writes Modbus TCP units over one socket. A single handling thread sends one request at
 * a time, in this order: local writes, then writes forwarded from a remote master, then reads.
 * Reads come from each enabled unit's reading jobs, queued either by a background thread or by
 * SynchReadingJob. Writes come from SetVar, SetVars and WriteSingleFromRemote. Each request blocks
 * on _attesaRisposta until the response callback stores the registers or matches the write,
 * retrying up to the unit's RetryNr. Finished operations go to lists that PublishJob raises as
 * events, and GetVar decodes stored registers. Connect and StartHandlingJob must run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Resources;
using System.Threading;
using wtMBLibrary;
using wtMBLibrary.Comm;
using wtMBLibrary.Comm.Client;
using wtMBLibrary.Net;
using wtMBLibrary.Protocols.Modbus;
using wtMBLibrary.Utils;
using wtProtocols.Data;
using wtProtocols.Log;
using wtProtocols.Utilities;
using static wtProtocols.Utilities.ThreadUtilities;
using static wtProtocols.wt_modbus_TCPIP_Class;

namespace wtProtocols
{
    /// <summary>
    /// Holds the protocol class together with the data types it exchanges; the static import at the
    /// top lets the rest of the file name these nested types without a prefix.
    /// </summary>
    public class wt_modbus_TCPIP_Class
    {
        /// <summary>
        /// Each instance talks to one IP endpoint, and every unit shares that socket. Each unit has
        /// its own ModbusClient driver, which frames commands, and all of them send through the
        /// same _portClient.
        /// </summary>
        public class wt_modbus_TCPIP : wtBaseProtocol<VariableInfo, VariableValue>
        {
            #region Classe di servizio
            public class ModBusTCPVar
            {
                public byte IdUnit;
                public string idVariable;
            }

            #endregion

            #region Dichiarazioni

            /// <summary>
            /// Units keyed by UnitID; AddUnit refuses a second unit with the same id, and every
            /// lookup in this class does Exists then Find on UnitID. ReadingJob and SynchReadingJob
            /// enumerate this list while the callbacks search it.
            /// </summary>
            protected List<ModbusUnit> _lstUnit = new List<ModbusUnit>();
         
            /// <summary>
            /// Endpoint stored by TCP_IP_Setup and read by Connect each time a new socket is
            /// opened.
            /// </summary>
            protected IPAddress _IPAddress;
            protected int _iPort;

            /// <summary>
            /// Replaced by every Connect, closed and set to null by Disconnect; the handling thread
            /// treats null or not connected as a lost link and reconnects.
            /// </summary>
            protected Socket _socket;
    
            /// <summary>
            /// Wrapper obtained from the socket once the asynchronous connect succeeds. Every
            /// driver sends through it, and its response and exception events feed
            /// wtModbusTCPIP_OnResponseData and wtModbusTCPIP_OnException.
            /// </summary>
            protected ICommClient _portClient;
            /// <summary>
            /// Claim flag shared by AddUnit, RemoveUnit and SynchReadingJob; callers poll it in
            /// one-second steps before touching the unit list.
            /// </summary>
            protected bool _IsBusy;
            protected bool _IsAsynchTCPIPModbusReadingType;

            /// <summary>
            /// SetVars blocks on this event. It is set by the response callback once the last
            /// pending local write is confirmed, or by ExecuteModBusOperation when a local write
            /// runs out of retries; SetVars creates it on first use.
            /// </summary>
            private ManualResetEvent _waitingForWriting;
            /// <summary>
            /// Counterpart of _waitingForWriting for WriteSingleFromRemote. Set when the remote
            /// pending list empties or a remote write (op.Local false) exhausts its retries.
            /// </summary>
            private ManualResetEvent _waitingForRemoteWriting;

            //Thread di gestione comunicazione e monitoring
            private bool[] _bThreadMonJobs = new bool[]{ false};

            //Thread job handling
            private ushort _currentTransID;
            /// <summary>
            /// Counter shared by every request builder under _transactionOBJ. It wraps from 0xFFFF
            /// to 1, never to 0: (0xFFFF ? 0 : id) + 1 gives 1. Because 0 is never issued,
            /// ExecuteWritingCommand can treat TransactionID 0 as not yet assigned.
            /// </summary>
            private ushort _transactionId = 1;
            private object _transactionOBJ = new object();
            private Thread _readThread;
            private Thread _handlingThread;
            /// <summary>
            /// Read queue filled by ReadingJob or SynchReadingJob and served head first by
            /// HandlingJobQueue. An operation stays in the list while it executes and is removed
            /// afterwards, so the producers' duplicate check also sees the one in flight.
            /// </summary>
            protected List<ModBusOperation> _lstQueueReading = new List<ModBusOperation>();
            /// <summary>
            /// Local write queue, served before remote writes and reads. SetVar and SetVars add to
            /// it; DoOnTimeOutError drops a silent unit's entries.
            /// </summary>
            protected List<ModBusOperation> _lstQueueWriting = new List<ModBusOperation>();
            /// <summary>
            /// Operations of the current SetVars batch still waiting for confirmation. The response
            /// callback removes entries that match on unit, function, start register and count, and
            /// emptying the list releases SetVars.
            /// </summary>
            protected List<ModBusOperation> _lstQueueWaitingForWriting = new List<ModBusOperation>();

            /// <summary>
            /// Remote write queue, served after local writes and before reads; only
            /// WriteSingleFromRemote adds to it.
            /// </summary>
            protected List<ModBusOperation> _lstRemoteQueueWriting = new List<ModBusOperation>();
            /// <summary>
            /// Remote operations waiting for confirmation; emptied by the response callback and
            /// checked by WriteSingleFromRemote after its wait.
            /// </summary>
            protected List<ModBusOperation> _lstRemoteQueueWaitingForWriting = new List<ModBusOperation>();
            /// <summary>
            /// Set by the response callback only on a well-formed answer. ExecuteModBusOperation
            /// waits on it for each attempt and resets it in finally, so every operation starts
            /// unsignalled. Created by StartHandlingJob and closed by StopHandlingJob.
            /// </summary>
            private ManualResetEvent _attesaRisposta;
            /// <summary>
            /// Wakes the idle handling thread. The handling thread creates it itself, so producers
            /// use ?. and only set it when their queue has just gone from empty to one item;
            /// otherwise the thread wakes after at most 2500 ms.
            /// </summary>
            private ManualResetEvent _attesaJob;

            /// <summary>
            /// Each SincroThread carries the cancellation token its thread loop polls, and is
            /// passed to AvviaThread and ResettaThread with the matching Thread field.
            /// </summary>
            private SincroThread _readSincroThread = new SincroThread();
            private SincroThread _handlingSincroThread = new SincroThread();
            /// <summary>
            /// Pause between full polling passes. HandlingJobQueue also uses it as the delay before
            /// a reconnect attempt and as the wait for the connect callback; default 30 s.
            /// </summary>
            private TimeSpan _waitReadingTime = new TimeSpan(0, 0, 30);
            private int _iMinutesRitardoAllarme_NOLINK = 1;
            private bool _bSendMail_NOLINK = true;

            //Sincronizzazione
            private ManualResetEvent _synchReading;
            /// <summary>
            /// True when StartHandlingJob was given bReadingAsync false; ExecuteModBusOperation
            /// signals _synchReading only when this was true at the time a read was sent.
            /// </summary>
            private bool _bSynch;

            //Publish Thread
            private Thread _publishThread;
            /// <summary>
            /// Variables of completed reads, added under lock by the handling thread and taken and
            /// cleared by PublishJob.
            /// </summary>
            private List<VariableInfo> _lstVariableRead = new List<VariableInfo>();
            /// <summary>
            /// Variables of completed writes, same producer and consumer as _lstVariableRead,
            /// raised through OnUpdated.
            /// </summary>
            private List<VariableInfo> _lstVariableWrited = new List<VariableInfo>();
            /// <summary>
            /// Longest PublishJob sleep between publishing rounds when nothing signals
            /// _waitingPublishSem; default 10 s.
            /// </summary>
            private TimeSpan _waitPublishTime = new TimeSpan(0, 0, 10);
            /// <summary>
            /// Set after every completed operation so PublishJob wakes early instead of waiting the
            /// full _waitPublishTime.
            /// </summary>
            private ManualResetEvent _waitingPublishSem;
            private SincroThread _publishSincroThread = new SincroThread();

            //Connection Thread
            private ManualResetEvent _connectionEvent;

            private wtLog _wtLog = new wtLog();

            //Accesso asincrono
            protected bool _bOnReading;
            private object _lockOnReading = new object();

            #endregion

            #region Proprieta'

            public bool IsReadingAsynch
            { get => _IsAsynchTCPIPModbusReadingType; set => _IsAsynchTCPIPModbusReadingType = value; }

            #endregion

            #region Interfaccia publica

            /// <summary>
            /// Parses a literal IP address only. A host name fails TryParse, so the method returns
            /// false and _IPAddress is left null by the parser. The port is stored unchecked. Must
            /// run before Connect, which builds the endpoint from these two fields.
            /// </summary>
            public bool TCP_IP_Setup(string sIPAddress, int iIPPort)
            {
                bool ret = true;
                try
                {
                    ret = IPAddress.TryParse(sIPAddress, out _IPAddress);
                    _iPort = iIPPort;
                }
                catch
                {
                    ret = false;
                }

                return ret;
            }

            /// <summary>
            /// Adds the unit if no unit with the same UnitID exists. Returns true even when a
            /// duplicate is ignored. Connect creates each unit's driver, so units should be added
            /// before connecting.
            /// </summary>
            public bool AddUnit(ModbusUnit toadd)
            {
                bool ret = true;
                if (IsBusy)
                {
                    AutoResetEvent resEvent = new AutoResetEvent(false);
                    // The AutoResetEvent is never signalled, so each WaitOne is a one-second sleep
                    // until the other holder clears IsBusy.
                    while (IsBusy)
                    {
                        resEvent.WaitOne(1000);
                    }
                    IsBusy = true;
                }
                try
                {
                    if (!_lstUnit.Exists(t => t.UnitID == toadd.UnitID))
                    {
                        _lstUnit.Add(toadd);
                    }
                }
                catch
                {
                    ret = false;
                }
                finally
                {
                    if(IsBusy)
                        IsBusy = false;
                }
                return ret;
            }

            /// <summary>
            /// Returns null when no unit has that id. The UInt32 argument is compared against the
            /// byte UnitID, so values above 255 never match.
            /// </summary>
            public ModbusUnit GetUnit(UInt32 unit)
            {
                ModbusUnit mu = null;
                try
                {
                    if (_lstUnit.Exists(t => t.UnitID == unit))
                    {
                        mu = _lstUnit.Find(t => t.UnitID == unit);
                    }
                }
                catch
                {
                    mu = null;
                }
                return mu;
            }

            /// <summary>
            /// Removes the unit with that id under the same IsBusy waiting as AddUnit; returns true
            /// also when no such unit exists.
            /// </summary>
            public bool RemoveUnit(UInt32 unit)
            {
                bool ret = true;
                if (IsBusy)
                {
                    AutoResetEvent resEvent = new AutoResetEvent(false);
                    while (IsBusy)
                    {
                        resEvent.WaitOne(1000);
                    }
                    IsBusy = true;
                }
                try
                {
                    if (_lstUnit.Exists(t => t.UnitID == unit))
                    {
                        ModbusUnit m = _lstUnit.Find(t => t.UnitID == unit);
                        _lstUnit.Remove(m);
                    }
                }
                catch
                {
                    ret = false;
                }
                finally
                {
                    if (IsBusy)
                        IsBusy = false;
                }
                return ret;
            }

            public void SetupLog(bool bEnable)
            {
                _wtLog.Enabled = bEnable;
                _wtLog.AppendLog(wtTraceUtilities.GetCurrentInfoClass() + "-> EnabledLog");
            }

            /// <summary>
            /// Reports the socket's own connected state, which can differ from the _bIsConnected
            /// flag the polling threads check.
            /// </summary>
            public bool IsConnected
            { get { return _socket.Connected; } }

            /// <summary>
            /// Runs on a thread-pool thread when ConnectAsync finishes. On success it wraps the
            /// socket through GetClient and hooks the response and exception callbacks. In every
            /// case it releases _connectionEvent and calls DoOnConnected so listeners see the new
            /// state.
            /// </summary>
            private void AcceptEventArg_Completed(object sender, SocketAsyncEventArgs e)
            {
                _bIsConnected = e.SocketError == SocketError.Success;
                if (_bIsConnected)
                {
                    _portClient = _socket.GetClient();
                    ((IpClient)_portClient).OnResponseData += wtModbusTCPIP_OnResponseData;
                    ((IpClient)_portClient).OnException += wtModbusTCPIP_OnException;
                }
                if(_connectionEvent != null)
                    _connectionEvent.Set();
                DoOnConnected();
            }
            /// <summary>
            /// Starts a connect and returns before it completes: the outcome arrives in
            /// AcceptEventArg_Completed. When already connected it does nothing and returns true.
            /// Each unit gets a new ModbusClient with a TCP codec on every call, and an exception
            /// during setup is swallowed with the return left true.
            /// </summary>
            public override bool Connect(ref string sErrorMSG)
            {
                bool ret = true;
                try
                {
                    if (!_bIsConnected)
                    {
                        if(_connectionEvent == null)
                            _connectionEvent = new ManualResetEvent(false);

                        // Create a new client and connect to the socket
                        _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                        _socket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.Debug, true);
                        _socket.SendTimeout = 2000;
                        _socket.ReceiveTimeout = 2000;
                        SocketAsyncEventArgs acceptArgs = new SocketAsyncEventArgs
                        {
                            AcceptSocket = _socket,
                            RemoteEndPoint = new IPEndPoint(_IPAddress, _iPort),

                        };
                        acceptArgs.Completed += AcceptEventArg_Completed;
                        // ConnectAsync returns false when it finished synchronously. In that case
                        // the Completed event is not raised, so the method reports false and the
                        // callback never runs for this attempt.
                        if (!_socket.ConnectAsync(acceptArgs))
                        {
                            ret = false;
                        }

                        // Drivers are rebuilt even when the connect could not be started, so every
                        // unit always points to a driver created by the latest Connect.
                        foreach (ModbusUnit mu in _lstUnit)
                        {
                            mu.Driver = new ModbusClient(new ModbusTcpCodec());
                                                        
                            mu.Driver.UnitID = mu.UnitID;
                            mu.Driver.OutgoingData += DriverOutgoingData;
                            mu.Driver.IncommingData += DriverIncommingData;
                        }
                    }
                }
                catch (Exception)
                {
                }
                return ret;
            }

            /// <summary>
            /// Drops the link and every unit's driver. The finally block always closes the socket
            /// and clears _bIsConnected and _connectionEvent, so the next Connect starts from
            /// scratch even if Disconnect threw.
            /// </summary>
            public override bool Disconnect(ref string sErrorMSG)
            {
                bool ret = true;
                try
                {
                    if (_socket != null)
                    {
                        _socket.Disconnect(false);
                    }
                    _portClient = null;
                    foreach (ModbusUnit mu in _lstUnit)
                    {
                        mu.Driver = null;
                    }
                }
                catch (Exception)
                {
                    ret = false;
                }
                finally
                {
                    if (_socket != null)
                    {
                        _socket.Close();
                        _socket = null;
                    }
                    _bIsConnected = false;
                    _connectionEvent = null;
                }
                return ret;
            }

            #endregion

            #region Eventi

            public event ReadVar<VariableInfo> OnRead;

            /// <summary>
            /// Raised from the PublishJob thread, so handlers run there and not on the caller's
            /// thread.
            /// </summary>
            public void DoOnReadVar(List<VariableInfo> sIDVar)
            {
                OnRead?.Invoke(sIDVar);
            }

            public event UpdatedVar<VariableInfo> OnUpdated;

            /// <summary>
            /// Raised by PublishJob with the variables of writes confirmed since the last round.
            /// </summary>
            public void DoOnOnUpdatedVar(List<VariableInfo> sIDVar)
            {
                OnUpdated?.Invoke(sIDVar);
            }

            public event ModBusError<ErrInfo> OnModBusError;
            public void DoOnModBusError(ErrInfo info)
            {
                OnModBusError?.Invoke(info);
            }

            public event TimeOutError<ErrInfo> OnTimeOutError;
            /// <summary>
            /// Called after a read runs out of retries. It marks the unit nolink and drops that
            /// unit's queued reads and writes, including the operation now executing, so the
            /// handling loop's later Remove of it finds nothing. An unknown UnitID makes Find
            /// return null; the exception is logged and the event is not raised.
            /// </summary>
            public void DoOnTimeOutError(ErrInfo info)
            {
                try
                {
                    _lstUnit.Find(u => u.UnitID == info.UnitID).State = ModbusUnit.UNITState.nolink;
                    // The handling thread already holds this lock when it reaches here through
                    // ExecuteModBusOperation; C# locks are re-entrant on the same thread, so this
                    // does not deadlock.
                    lock (_lstQueueReading)
                    {
                        _lstQueueReading.RemoveAll(m => m.UnitID == info.UnitID);
                    }
                    lock (_lstQueueWriting)
                    {
                        _lstQueueWriting.RemoveAll(m => m.UnitID == info.UnitID);
                    }
                    OnTimeOutError?.Invoke(info);
                }
                catch (Exception e)
                {
                    _wtLog.AppendLog(wtTraceUtilities.GetCurrentInfoClass() + "-> " + e.Message);
                }
            }

            #endregion

            #region Callback

            /// <summary>
            /// Reports a library exception callback. UnitID is left at its default of 0 because the
            /// callback does not supply one.
            /// </summary>
            private void wtModbusTCPIP_OnException(ushort id, byte function, byte exception)
            {
                ErrInfo e = new ErrInfo();
                e.ErrorMSG = "wtModbusTCPIP_OnException-> id: " + id.ToString() + " function: " + function.ToString() + "exception: " + exception.ToString();
                DoOnModBusError(e);
                return;
            }

            /// <summary>
            /// Parses each Modbus TCP reply and signals the waiting operation. After the MBAP
            /// header (transaction id, protocol id, length) comes the unit id and function code.
            /// Read replies fill the unit's register cache, write replies clear matching pending
            /// writes, and exception replies are logged. Only the first two kinds release
            /// _attesaRisposta; for anything else the waiting attempt times out and is retried.
            /// </summary>
            private void wtModbusTCPIP_OnResponseData(CommResponse response)
            {
                short UnitID = -1;
                short FunctionCode = -1;
                bool bErroreFunzioneCom = false;
                ushort Transaction = 0;
                try
                {
                    // Rewinds the incoming buffer so parsing starts at the frame header, whatever
                    // earlier readers consumed.
                    response.Data.IncomingData.Reset();
                    Transaction = response.Data.IncomingData.ReadUInt16BE();
                    // Protocol id and length are read only to step past them.
                    response.Data.IncomingData.ReadUInt16BE();
                    response.Data.IncomingData.ReadUInt16BE();

                    UnitID = response.Data.IncomingData.ReadByte();
                    FunctionCode = response.Data.IncomingData.ReadByte();

                    // Replies from a unit id not in the list are dropped without signalling, so
                    // the request's attempt runs into its timeout.
                    if (_lstUnit.Exists(t => t.UnitID == UnitID))
                    {
                        ModbusUnit mu = _lstUnit.Find(t => t.UnitID == UnitID);
                        
                        switch (FunctionCode)
                        {
                            case wtMBLibrary.Protocols.Modbus.ModbusCommand.FuncReadMultipleRegisters:
                            case wtMBLibrary.Protocols.Modbus.ModbusCommand.FuncReadInputRegisters:
                                // The command that was sent travels with the reply as UserData and
                                // supplies the start offset and expected register count.
                                ushort wOffset = (response.Data.UserData as wtMBLibrary.Protocols.Modbus.ModbusCommand).Offset;
                                // The byte-count field is halved to get registers: 10 data bytes
                                // means 5 registers.
                                short nrDati = (short)(response.Data.IncomingData.ReadByte() / 2);

                                // Data is stored only when the count matches and the reply belongs
                                // to the request in flight. Example: a request for 5 registers at
                                // offset 100 fills registers 100 to 104. Otherwise the mismatch is
                                // logged, DoOnReconnect is called and the event is not set.
                                if ((response.Data.UserData as wtMBLibrary.Protocols.Modbus.ModbusCommand).Count == nrDati && _currentTransID == Transaction)
                                {
                                    for (int i = 0; i < nrDati; i++)
                                    {
                                        // Values are stored as signed 16-bit raw words; DecodeVar
                                        // applies the type conversion later.
                                        mu.SetRegister(wOffset + i, response.Data.IncomingData.ReadInt16BE());
                                    }
                                }
                                else
                                {
                                    bErroreFunzioneCom = true;
                                    _wtLog.AppendLog("Modbus TCP-IP Communication doesn't aligned! (CurrentTransactionID = " + _currentTransID.ToString() +
                                            ", UnitID = " + UnitID.ToString() +
                                            " Function Code = " + FunctionCode.ToString() +
                                            " StrartingRegister = " + wOffset.ToString() +
                                            "readTransactionID = " + Transaction.ToString() +
                                            ", ExpectedRegisters = " + (response.Data.UserData as wtMBLibrary.Protocols.Modbus.ModbusCommand).Count.ToString() +
                                            ", ReadRegistres = " + nrDati.ToString() + ")");
                                    DoOnReconnect();
                                }

                                    break;

                            case wtMBLibrary.Protocols.Modbus.ModbusCommand.FuncWriteCoil:
                            case wtMBLibrary.Protocols.Modbus.ModbusCommand.FuncWriteSingleRegister:
                            case wtMBLibrary.Protocols.Modbus.ModbusCommand.FuncWriteMultipleRegisters:
                                {
                                    //Scrittura registri
                                    ushort iStartingRegister = (response.Data.UserData as wtMBLibrary.Protocols.Modbus.ModbusCommand).Offset;
                                    // Single-register and coil writes count as one register. For
                                    // FuncWriteMultipleRegisters the count is the reply's quantity,
                                    // after its start address. A pending operation is removed only when
                                    // unit, function, start register and this count all match.
                                    short iNrWords = 1;
                                    if (FunctionCode == wtMBLibrary.Protocols.Modbus.ModbusCommand.FuncWriteMultipleRegisters)
                                    {
                                        response.Data.IncomingData.ReadUInt16BE();
                                        iNrWords = (short)response.Data.IncomingData.ReadUInt16BE();
                                    }
                                    // Removing the last pending local write releases SetVars,
                                    // which then finds its list empty and reports success.
                                    if (_lstQueueWaitingForWriting.Count > 0)
                                    {
                                        _lstQueueWaitingForWriting.RemoveAll(t => t.UnitID == UnitID
                                                && t.CodiceFunzione == FunctionCode
                                                && t.RegistroPartenza == iStartingRegister
                                                && t.NrRegistri == iNrWords);

                                        //Se sono state processati tutti i job di scrittura imposto il semaforo evento per fare proseguire la CallBack
                                        if (_lstQueueWaitingForWriting.Count == 0)
                                            _waitingForWriting.Set();
                                    }
                                    //Se il comando è stato mandato da remoto
                                    if (_lstRemoteQueueWaitingForWriting.Count > 0)
                                    {
                                            _lstRemoteQueueWaitingForWriting.RemoveAll(t => t.UnitID == UnitID
                                                    && t.CodiceFunzione == FunctionCode
                                                    && t.RegistroPartenza == iStartingRegister
                                                    && t.NrRegistri == iNrWords);

                                        //Se sono state processati tutti i job di scrittura imposto il semaforo evento per fare proseguire la CallBack
                                        if (_lstRemoteQueueWaitingForWriting.Count == 0)
                                            _waitingForRemoteWriting.Set();
                                    }
                                }
                                break;

                            // Coil and discrete-input replies are acknowledged without storing any
                            // data.
                            case wtMBLibrary.Protocols.Modbus.ModbusCommand.FuncReadCoils:
                                break;

                            case wtMBLibrary.Protocols.Modbus.ModbusCommand.FuncReadInputDiscretes:
                                break;

                            // Any other code is treated as an exception reply. Modbus sets the
                            // high bit of the function code in that case, so subtracting 0x80
                            // recovers the original function; for example, 0x83 is reported
                            // against function 0x03.
                            default:
                                {
                                    ErrInfo info = new ErrInfo();

                                    string sDebugMSG = "Unit ID: " + UnitID.ToString() + ". ";
                                    bErroreFunzioneCom = true;

                                    switch (FunctionCode - 0x80)
                                    {
                                        case wtMBLibrary.Protocols.Modbus.ModbusCommand.FuncReadInputRegisters:
                                            sDebugMSG = "Error on FuncReadInputRegisters. ";
                                            break;
                                        case wtMBLibrary.Protocols.Modbus.ModbusCommand.FuncReadMultipleRegisters:
                                            sDebugMSG = "Error on FuncReadMultipleRegisters. ";
                                            break;
                                        case wtMBLibrary.Protocols.Modbus.ModbusCommand.FuncReadCoils:
                                            sDebugMSG = "Error on FuncReadCoils. ";
                                            break;
                                        case wtMBLibrary.Protocols.Modbus.ModbusCommand.FuncReadInputDiscretes:
                                            sDebugMSG = "Error on FuncReadInputDiscretes. ";
                                            break;
                                        case wtMBLibrary.Protocols.Modbus.ModbusCommand.FuncWriteSingleRegister:
                                            sDebugMSG = "Error on FuncWriteSingleRegister. ";
                                            break;
                                        case wtMBLibrary.Protocols.Modbus.ModbusCommand.FuncWriteMultipleRegisters:
                                            sDebugMSG = "Error on FuncWriteMultipleRegisters. ";
                                            break;
                                        case wtMBLibrary.Protocols.Modbus.ModbusCommand.FuncWriteCoil:
                                            sDebugMSG = "Error on FuncWriteCoil. ";
                                            break;
                                        default:
                                            sDebugMSG = "Error on undefined function. ";
                                            break;
                                    }

                                    // In a Modbus exception reply the exception code is the byte
                                    // right after the function code.
                                    byte codeEccezione = response.Data.IncomingData.ReadByte();
                                    switch (codeEccezione)
                                    {
                                        case wtMBLibrary.Protocols.Modbus.ModbusCommand.ErrorIllegalFunction:
                                            sDebugMSG = sDebugMSG + " Exception: ErrorIllegalFunction.";
                                            break;
                                        case wtMBLibrary.Protocols.Modbus.ModbusCommand.ErrorIllegalDataAddress:
                                            sDebugMSG = sDebugMSG + " Exception: ErrorIllegalDataAddress.";
                                            break;
                                        case wtMBLibrary.Protocols.Modbus.ModbusCommand.ErrorIllegalDataValue:
                                            sDebugMSG = sDebugMSG + " Exception: ErrorIllegalDataValue.";
                                            break;
                                        case wtMBLibrary.Protocols.Modbus.ModbusCommand.ErrorIllegalResponseLength:
                                            sDebugMSG = sDebugMSG + " Exception: ErrorIllegalResponseLength.";
                                            break;
                                        case wtMBLibrary.Protocols.Modbus.ModbusCommand.ErrorAcknowledge:
                                            sDebugMSG = sDebugMSG + " Exception: ErrorAcknowledge.";
                                            break;
                                        case wtMBLibrary.Protocols.Modbus.ModbusCommand.ErrorSlaveDeviceBusy:
                                            sDebugMSG = sDebugMSG + " Exception: ErrorSlaveDeviceBusy.";
                                            break;
                                        case wtMBLibrary.Protocols.Modbus.ModbusCommand.ErrorNegativeAcknowledge:
                                            sDebugMSG = sDebugMSG + " Exception: ErrorNegativeAcknowledge.";
                                            break;
                                        case wtMBLibrary.Protocols.Modbus.ModbusCommand.ErrorMemoryParity:
                                            sDebugMSG = sDebugMSG + " Exception: ErrorMemoryParity.";
                                            break;
                                        case wtMBLibrary.Protocols.Modbus.ModbusCommand.ExceptionConnectionLost:
                                            sDebugMSG = sDebugMSG + " Exception: ExceptionConnectionLost.";
                                            break;
                                        case wtMBLibrary.Protocols.Modbus.ModbusCommand.SendFail:
                                            sDebugMSG = sDebugMSG + " Exception: SendFail.";
                                            break;
                                        default:
                                            sDebugMSG = sDebugMSG + "ExceptionCode: " + codeEccezione.ToString() + " + Exception: undefined!";
                                            break;
                                    }
                                    info.UnitID = (byte)UnitID;
                                    info.ErrorMSG = wtTraceUtilities.GetCurrentInfoClass() + "-> " + sDebugMSG;
                                    _wtLog.AppendLog(info.ErrorMSG);
                                }
                                break;
                        }
                        // Only clean read and write replies release the waiting attempt.
                        if(!bErroreFunzioneCom)
                            _attesaRisposta.Set();
                        
                        return;
                    }
                }
                catch
                {
                }

                return;
            }

            #endregion

            #region Logica privata.
            
            /// <summary>
            /// Runs on the handling thread while it holds the lock of the queue the operation came
            /// from. Each attempt sends the command and waits up to the unit's Timeout, for at most
            /// RetryNr attempts. With the defaults of 50 s and 3 attempts, one silent request can
            /// block the queue for 150 s. Operations for unknown units are skipped silently.
            /// </summary>
            private void ExecuteModBusOperation(ModBusOperation op)
            {
                try
                {
                        if(_lstUnit.Exists(t=>t.UnitID == op.UnitID))
                        {
                            byte iRetry = 0;
                            bool bIsReading = false;
                            bool bExecuted = false;
                            bool bSynch = false;

                            ModbusUnit mu = _lstUnit.Find(t=>t.UnitID == op.UnitID);

                            // Unit values are used here; the Timeout and RetryNr copied into the
                            // operation only size the callers' waits.
                            while (iRetry < mu.RetryNr && bExecuted == false)
                            {
                                switch (op.CodiceFunzione)
                                {
                                    case wtMBLibrary.Protocols.Modbus.ModbusCommand.FuncReadMultipleRegisters:
                                    case wtMBLibrary.Protocols.Modbus.ModbusCommand.FuncReadInputRegisters:
                                        bIsReading = true;
                                        ExecuteReadingCommand(op, mu.Driver);
                                        // Only reads take the synchronous flag, so writes never
                                        // release SynchReadingJob.
                                        bSynch = _bSynch;
                                        break;
                                    case wtMBLibrary.Protocols.Modbus.ModbusCommand.FuncWriteSingleRegister:
                                    case wtMBLibrary.Protocols.Modbus.ModbusCommand.FuncWriteMultipleRegisters:
                                        bIsReading = false;
                                        ExecuteWritingCommand(op, mu.Driver);
                                        _wtLog.AppendLog("Modbus TCP-IP WRITE UnitID = " + op.UnitID.ToString() + " TransactionID = " + op.TransactionID.ToString() + " Cod. Funzione = " + op.CodiceFunzione.ToString() + " Registro = " + op.RegistroPartenza.ToString());
                                        break;
                                }

                                if (_attesaRisposta.WaitOne(mu.Timeout, true))
                                {
                                    bExecuted = true;

                                    // One VariableInfo per variable in the operation is recorded
                                    // for PublishJob. Reads and writes go to separate lists so
                                    // they raise separate events.
                                    foreach (VariabileModBus va in op.Variabili)
                                    {
                                        VariableInfo vInfo = new VariableInfo();
                                        vInfo.UnitID = op.UnitID;
                                        vInfo.VariableID = va.idVariabile;
                                        vInfo.Nome = va.NomeVariabile;
                                        if (bIsReading)
                                        {
                                            lock (_lstVariableRead)
                                            {
                                                _lstVariableRead.Add(vInfo);
                                            }
                                        }
                                        else
                                        {
                                            lock (_lstVariableWrited)
                                            {
                                                _lstVariableWrited.Add(vInfo);
                                            }
                                            _wtLog.AppendLog("Modbus TCP-IP WRITE OK UnitID = " + op.UnitID.ToString() + " TransactionID = " + op.TransactionID.ToString() + " Cod. Funzione = " + op.CodiceFunzione.ToString() + " Registro = " + op.RegistroPartenza.ToString());
                                        }
                                    }
                                    // Wakes PublishJob now rather than after its full wait.
                                    _waitingPublishSem.Set();

                                    if (bSynch)
                                    {
                                        _synchReading.Set();
                                    }
                                }
                                else
                                {
                                    iRetry++;
                                    // Retries are exhausted. A read reports a timeout, which marks
                                    // the unit nolink and purges its queues. A write wakes the
                                    // waiting caller chosen by op.Local and leaves the operation
                                    // in the pending list, so the caller sees it unconfirmed and
                                    // returns false.
                                    if (iRetry >= mu.RetryNr)
                                    {
                                        ErrInfo info = new ErrInfo();
                                        info.UnitID = op.UnitID;
                                        if (bIsReading)
                                        {
                                            info.ErrorMSG = wtTraceUtilities.GetCurrentInfoClass() + "-> Unit ID "+ info.UnitID.ToString()+" not linked";

                                            //Comunico errore a livello Applicazione
                                            DoOnTimeOutError(info);
                                        }
                                        else
                                        {
                                            info.ErrorMSG = wtTraceUtilities.GetCurrentInfoClass() + "-> Unit ID: " + info.UnitID.ToString() + " function: " + op.CodiceFunzione.ToString() + " start register: " + op.RegistroPartenza.ToString() + " end register: " + op.RegistroFinale.ToString() + " didn't execute";
                                            if(op.Local)
                                                _waitingForWriting.Set();
                                            else
                                                _waitingForRemoteWriting.Set();
                                        }
                                        _wtLog.AppendLog(info.ErrorMSG);
                                        // A synchronous reader is released on failure too,
                                        // otherwise SynchReadingJob would wait forever.
                                        if (bSynch)
                                        {
                                            _synchReading.Set();
                                        }
                                    }
                                    else
                                    {
                                        _wtLog.AppendLog("Modbus TCP-IP Retry UnitID = " + op.UnitID.ToString() + " TransactionID = " + op.TransactionID.ToString() + " Cod. Funzione = " + op.CodiceFunzione.ToString() + " Registro = " + op.RegistroPartenza.ToString());
                                    }
                                }
                            }
                        }
                }
                catch (Exception e)
                {
                    ErrInfo info = new ErrInfo();
                    info.UnitID = op.UnitID;
                    info.ErrorMSG = wtTraceUtilities.GetCurrentInfoClass() + "-> " + e.Message;
                    DoOnModBusError(info);
                    _wtLog.AppendLog(info.ErrorMSG);
                }
                finally
                {
                    // Clearing the in-flight id makes any late reply to this request fail the
                    // transaction check, and the reset makes sure the next operation's wait does
                    // not return at once.
                    _currentTransID = 0;
                    _attesaRisposta.Reset();
                }
            }

            /// <summary>
            /// Builds a read command with a fresh transaction id, start offset and register count,
            /// records the id in _currentTransID and sends it. ExecuteAsync returns at once, and
            /// the reply comes back through wtModbusTCPIP_OnResponseData. If building or sending
            /// throws, the error is logged and the caller's wait times out.
            /// </summary>
            private void ExecuteReadingCommand(ModBusOperation op, ModbusClient driver)
            {
                try
                {
                    ModbusCommand command = new ModbusCommand(op.CodiceFunzione);

                    lock (_transactionOBJ)
                    {
                        // Wraps after 0xFFFF back to 1, so a read never carries id 0.
                        _transactionId = Convert.ToUInt16(((_transactionId == 0xFFFF) ? 0 : _transactionId) + 1);
                        command.TransId = _transactionId;
                    }
                    command.Data = new ushort[2];
                    command.Offset = op.RegistroPartenza;
                    command.Count = op.NrRegistri;
                    // Set before sending so a fast reply already finds the id it must match.
                    _currentTransID = command.TransId;
                    driver.ExecuteAsync(_portClient, command);
                }
                catch (Exception e)
                {
                    _wtLog.AppendLog(wtTraceUtilities.GetCurrentInfoClass() + "-> "+ e.Message);
                }
            }

            /// <summary>
            /// Builds a write command. It reuses the TransactionID given by SetVars or
            /// WriteSingleFromRemote and draws a fresh one only when that id is 0, as for SetVar.
            /// Register values are taken from op.Data. On an exception the in-flight id is cleared
            /// so no stray reply can be accepted.
            /// </summary>
            private void ExecuteWritingCommand(ModBusOperation op, ModbusClient driver)
            {
                try
                {
                    ModbusCommand command = new ModbusCommand(op.CodiceFunzione);
                    
                    if (op.TransactionID == 0)
                    {
                        lock (_transactionOBJ)
                        {
                            _transactionId = Convert.ToUInt16(((_transactionId == 0xFFFF) ? 0 : _transactionId) + 1);
                            command.TransId = _transactionId;
                        }
                    }
                    else
                    {
                        command.TransId = op.TransactionID;
                    }

                    command.Data = new ushort[2 + op.Data.Length];
                    command.Offset = op.RegistroPartenza;
                    command.Count = op.NrRegistri;
                    command.Data = op.Data;
                    _currentTransID = command.TransId;
                    driver.ExecuteAsync(_portClient, command);
                }
                catch (Exception e)
                {
                    _wtLog.AppendLog(wtTraceUtilities.GetCurrentInfoClass() + "-> " + e.Message);
                    _currentTransID = 0;
                }
            }

            /// <summary>
            /// Turns the cached raw registers into a typed value, setting only the field for the
            /// variable's type. int: raw + Offset as short, so 1000 with Offset -50 gives 950.
            /// uint: raw -1 with Offset 0 gives 65535. decimal: raw * Coefficente + Offset, so 250
            /// with 0.1 gives 25.0, and a null coefficient gives null. Other types return false but
            /// still copy the type.
            /// </summary>
            private bool DecodeVar(ModbusUnit unit, VariabileModBus var, ref VariableValue value,ref string sErrorMSG )
            {
                bool decodedok = false;
                try
                {
                    switch (var.TipoDati_Applicazione)
                    {
                        case Application_Type.ap_int:
                            value.IVal = (short)(unit.GetRegister(var.Registro) + var.Offset);
                            decodedok = true;
                            break;
                        case Application_Type.ap_uint:
                            value.UVal = (ushort)(unit.GetRegister(var.Registro) + var.Offset);
                            decodedok = true;
                            break;
                        case Application_Type.ap_decimal:
                            value.DValue = unit.GetRegister(var.Registro) * var.Coefficente + var.Offset;
                            decodedok = true;
                            break;
                        case Application_Type.ap_bit:
                            {
                                // BitConverter gives the two bytes with the low byte first on
                                // little-endian hardware, and BitArray index 0 is that byte's
                                // lowest bit. So Word_bit counts from the least significant bit:
                                // raw 0x0004 with Word_bit 2 gives true.
                                BitArray bit = new BitArray(BitConverter.GetBytes(unit.GetRegister(var.Registro)));
                                value.BVal = bit[var.Word_bit];
                                decodedok = true;
                                break;
                            }
                        case Application_Type.ap_string:
                            {
                                // Strings span Word_bit consecutive registers, and a Word_bit of 0
                                // means one register.
                                ushort wordnr = var.TipoDati_Applicazione != Application_Type.ap_bit ? (var.Word_bit == 0 ? (ushort)1 : var.Word_bit) : (ushort)1;
                                short[] buffer = new short[wordnr];
                                for (ushort i = 0; i < wordnr; i++)
                                {
                                    buffer[i] = unit.GetRegister(var.Registro + i);
                                }
                                int lenght = 0;
                                decodedok = wtModBusRegisterConversions.Word2Str(buffer, wordnr, ref value.SVal, ref lenght);
                                break;
                            }
                    }
                    value.TipoDati_Applicazione = var.TipoDati_Applicazione;
                }
                catch (Exception e)
                {
                    sErrorMSG = wtTraceUtilities.GetCurrentInfoClass() + "-> " + e.Message;
                    _wtLog.AppendLog(sErrorMSG);
                }
                return decodedok;
            }

            /// <summary>
            /// Converts a typed value to raw words and appends them to data, which may already hold
            /// words of earlier variables in the same operation. A new array holds the first
            /// variable. A bit variable is always merged into data[0], so bits on one register
            /// combine: bit 3 set gives 0x0008, and then bit 0 set gives 0x0009.
            /// </summary>
            private bool EncodeVar(VariabileModBus var,VariableValue value,ref ushort[] data,ref string sErrorMSG)
            {
                bool encok = false;
                try
                {
                    ushort wordnr = var.TipoDati_Applicazione != Application_Type.ap_bit ? (var.Word_bit == 0 ? (ushort)1 : var.Word_bit) : (ushort)1;
                    int dataindex = 0;
                    
                    if (data == null || data.Length == 0)
                    {
                        data = new ushort[wordnr];
                    }
                    else if (var.TipoDati_Applicazione != Application_Type.ap_bit)
                    {
                        Array.Resize(ref data, data.Length + wordnr);
                        dataindex = data.Length - wordnr;
                    }

                    short[] buffer = new short[wordnr];
                    switch (var.TipoDati_Applicazione)
                    {
                        case Application_Type.ap_int:
                            // Inverse of DecodeVar: 950 with Offset -50 gives 1000. A null IVal
                            // makes the nullable-to-short cast throw; the exception is caught and
                            // the method returns false.
                            buffer[0] = (short)(value.IVal - var.Offset);
                            encok = true;
                            break;
                        case Application_Type.ap_uint:
                            buffer[0] = (short)(value.UVal - var.Offset);
                            encok = true;
                            break;
                        case Application_Type.ap_decimal:
                            // The cast drops the fraction: 25.07 with Coefficente 0.1 gives 250.7,
                            // stored as 250. A result outside the short range throws and is
                            // caught, returning false.
                            buffer[0] = (short)((value.DValue - var.Offset) / var.Coefficente);
                            encok = true;
                            break;
                        case Application_Type.ap_bit:
                            // Starts from the word already in the array, so only the target bit
                            // changes and the other bits of that register keep what earlier bit
                            // variables put there.
                            buffer[0] = (short)data[dataindex];
                            if (value.BVal == true)
                            {
                                buffer[0] |= (short)(1 << var.Word_bit); 
                            }
                            else
                            {
                                buffer[0] &= (short)~(1 << var.Word_bit);
                            }
                            encok = true;
                            break;
                        // Strings are not encoded: encok stays false, so SetVar and SetVars refuse
                        // to queue them.
                        case Application_Type.ap_string:
                            break;
                    }
                    // Rebuilds each word from its high and low bytes, which keeps the short's bit
                    // pattern as an unsigned value: -2 (0xFFFE) becomes 0xFF00 + 0xFE = 65534.
                    for (int i = 0; i < wordnr; i++)
                    {
                       data[dataindex+i] = (byte)(buffer[i] >> 8);
                       data[dataindex+i] = (ushort)(data[dataindex+i] * 256);
                       data[dataindex+i] += (byte)buffer[i];
                    }
                }
                catch (Exception e)
                {
                    sErrorMSG = wtTraceUtilities.GetCurrentInfoClass() +"-> "+ e.Message;
                    _wtLog.AppendLog(sErrorMSG);
                }
                return encok;
            }

            #endregion

            #region Override funzioni generiche di comunicazione

            /// <summary>
            /// Decodes the variable from the last registers cached for its unit; no request is
            /// sent. A null var returns false without a message, and unknown unit or variable ids
            /// return false with a message.
            /// </summary>
            public override bool GetVar(VariableInfo var, ref VariableValue value, ref string sErrorMSG)
            {
                bool ret = false;
                try
                {
                    if (var != null)
                    {
                        if (_lstUnit.Exists(t => t.UnitID == var.UnitID))
                        {
                            ModbusUnit unit = _lstUnit.Find(t => t.UnitID == var.UnitID);

                            if (unit.Vars.Exists(t => t.idVariabile == var.VariableID))
                            {
                                VariabileModBus variabile = unit.Vars.Find(t => t.idVariabile == var.VariableID);
                                ret = DecodeVar(unit, variabile, ref value, ref sErrorMSG);
                            }
                            else
                            {
                                sErrorMSG = wtTraceUtilities.GetCurrentInfoClass() + "-> Variable ID " + var.VariableID + " not exists in Unit ID " + var.UnitID.ToString();
                            }
                        }
                        else
                        {
                            sErrorMSG = wtTraceUtilities.GetCurrentInfoClass() + "-> Unit ID " + var.UnitID.ToString() + " not exists";
                        }
                    }
                }
                catch(Exception e)
                {
                    sErrorMSG = wtTraceUtilities.GetCurrentInfoClass() +"-> "+ e.Message;
                    _wtLog.AppendLog(sErrorMSG);
                }
                return ret;
            }

            /// <summary>
            /// Queues one FuncWriteMultipleRegisters operation for a single variable and returns as
            /// soon as it is queued, without waiting for the device to confirm. TransactionID is
            /// left 0, so the id is assigned when the write is sent. Example: Registro 40 with
            /// Word_bit 2 covers registers 40 to 41.
            /// </summary>
            public override bool SetVar(VariableInfo var, VariableValue value, ref string sErrorMSG)
            {
                bool ret = false;
                try
                {
                    if (var != null)
                    {
                        if (_lstUnit.Exists(t => t.UnitID == var.UnitID))
                        {
                            ModbusUnit unit = _lstUnit.Find(t => t.UnitID == var.UnitID);

                            if (unit.Vars.Exists(t => t.idVariabile == var.VariableID))
                            {
                                VariabileModBus mbvar = unit.Vars.Find(t => t.idVariabile == var.VariableID);
                                ModBusOperation mo = new ModBusOperation();
                                mo.UnitID = var.UnitID;
                                mo.CodiceFunzione = ModbusCommand.FuncWriteMultipleRegisters;
                                mo.DescrizioneComando = "Scrittura Registri";
                                mo.NrRegistri = (mbvar.TipoDati_Applicazione != Application_Type.ap_bit && mbvar.Word_bit != 0) ? mbvar.Word_bit : (ushort)1;
                                mo.Raggruppamento = -1;
                                mo.RegistroPartenza = mbvar.Registro;
                                mo.RegistroFinale = (ushort)(mbvar.Registro + mo.NrRegistri - 1);
                                mo.Variabili.Add(mbvar);
                                ret = EncodeVar(mbvar, value, ref mo.Data, ref sErrorMSG);
                                if (ret)
                                {
                                    lock (_lstQueueWriting)
                                    {
                                        _lstQueueWriting.Add(mo);
                                        // Wakes the handling thread only when the queue has just
                                        // become non-empty; otherwise the thread is already busy or
                                        // will wake within 2500 ms.
                                        if (_lstQueueWriting.Count == 1)
                                        {
                                            _attesaJob?.Set();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                sErrorMSG = wtTraceUtilities.GetCurrentInfoClass() + "-> Variable ID " + var.VariableID + " not exists in Unit ID " + var.UnitID.ToString();
                            }
                        }
                        else
                        {
                            sErrorMSG = wtTraceUtilities.GetCurrentInfoClass() + "-> Unit ID " + var.UnitID.ToString() + " not exists";
                        }
                    }
                }
                catch (Exception e)
                {
                    sErrorMSG = wtTraceUtilities.GetCurrentInfoClass() + "-> " + e.Message;
                    _wtLog.AppendLog(sErrorMSG);
                }
                return ret;
            }

            /// <summary>
            /// Groups the values into write operations, queues them all and blocks until every one
            /// is confirmed or the summed timeout runs out. Unknown units or variables only set
            /// sErrorMSG and are skipped. A failed encode turns ret false; because of the
            /// short-circuit, later variables are not encoded and nothing is queued.
            /// </summary>
            public override bool SetVars(List<VariableValue> values, ref string sErrorMSG)
            {
                bool ret = true;
                List<ModBusOperation> lstModBusOp = new List<ModBusOperation>();
                try
                {
                    //compattamento su registri uguali
                    foreach (VariableValue vInfo in values)
                    {
                        if (_lstUnit.Exists(t => t.UnitID == vInfo.UnitID))
                        {
                            ModbusUnit unit = _lstUnit.Find(t => t.UnitID == vInfo.UnitID);

                            if (unit.Vars.Exists(t => t.idVariabile == vInfo.VariableID))
                            {
                                VariabileModBus mbvar = unit.Vars.Find(t => t.idVariabile == vInfo.VariableID);

                                // Only variables written with FuncWriteMultipleRegisters or bit
                                // variables take part in grouping; any other write command gets an
                                // operation of its own.
                                if (mbvar.WritingCmd == ModbusCommand.FuncWriteMultipleRegisters || mbvar.TipoDati_Applicazione == Application_Type.ap_bit)
                                {
                                    // A register variable whose Registro follows directly after an
                                    // operation's RegistroFinale with the same write command
                                    // extends that operation. Example: an operation covering
                                    // register 10, then a variable at 11, gives 10 to 11 with
                                    // NrRegistri 2.
                                    if (lstModBusOp.Exists(mbop => mbvar.TipoDati_Applicazione != Application_Type.ap_bit && mbop.CodiceFunzione == mbvar.WritingCmd && mbop.RegistroFinale == mbvar.Registro - 1))
                                    {
                                        ModBusOperation opExist = lstModBusOp.Find(mbop => mbvar.TipoDati_Applicazione != Application_Type.ap_bit && mbop.CodiceFunzione == mbvar.WritingCmd && mbop.RegistroFinale == mbvar.Registro - 1);
                                        opExist.NrRegistri += mbvar.Word_bit != 0 ? mbvar.Word_bit : (ushort)1;
                                        opExist.RegistroFinale = (ushort)(opExist.RegistroPartenza + opExist.NrRegistri - 1);
                                        opExist.Variabili.Add(mbvar);
                                        ret = ret && EncodeVar(mbvar, vInfo, ref opExist.Data, ref sErrorMSG);
                                    }
                                    else if (lstModBusOp.Exists(mbop => mbvar.TipoDati_Applicazione == Application_Type.ap_bit && mbop.RegistroFinale == mbvar.Registro) && mbvar.TipoDati_Applicazione == Application_Type.ap_bit)
                                    {
                                        ModBusOperation opExist = lstModBusOp.Find(mbop => mbvar.TipoDati_Applicazione == Application_Type.ap_bit && mbop.RegistroFinale == mbvar.Registro);
                                        opExist.Variabili.Add(mbvar);
                                        ret = ret && EncodeVar(mbvar, vInfo, ref opExist.Data, ref sErrorMSG);
                                    }
                                    else
                                    {
                                        // New operations get their transaction id now so
                                        // ExecuteWritingCommand keeps it. Timeout and RetryNr are
                                        // copied from the unit to size the wait below.
                                        ModBusOperation mo = new ModBusOperation();
                                        lock (_transactionOBJ)
                                        {
                                            _transactionId = Convert.ToUInt16(((_transactionId == 0xFFFF) ? 0 : _transactionId) + 1);
                                            mo.TransactionID = _transactionId;
                                        }
                                        mo.Timeout = unit.Timeout;
                                        mo.RetryNr = unit.RetryNr;
                                        mo.UnitID = vInfo.UnitID;
                                        mo.CodiceFunzione = mbvar.WritingCmd;
                                        mo.DescrizioneComando = "Scrittura Registri " + ((mbvar.TipoDati_Applicazione != Application_Type.ap_bit) ? "Scrittura Registri Cmd WriteSingleRegisters BIT" : "Scrittura Registri Cmd WriteMultipleRegisters");
                                        // Bit variables always write exactly one register, because
                                        // their Word_bit is a bit index and not a length; a word
                                        // count of 0 also writes one register, as EncodeVar encodes.
                                        mo.NrRegistri = (mbvar.TipoDati_Applicazione != Application_Type.ap_bit && mbvar.Word_bit != 0) ? mbvar.Word_bit : (ushort)1;
                                        mo.Raggruppamento = -1;
                                        mo.RegistroPartenza = mbvar.Registro;
                                        mo.RegistroFinale = (ushort)(mbvar.Registro + mo.NrRegistri - 1);
                                        mo.Variabili.Add(mbvar);
                                        ret = ret && EncodeVar(mbvar, vInfo, ref mo.Data, ref sErrorMSG);
                                        if(ret)
                                        { 
                                            lstModBusOp.Add(mo);
                                        }
                                    }
                                }
                                else
                                {
                                    ModBusOperation mo = new ModBusOperation();
                                    lock (_transactionOBJ)
                                    {
                                        _transactionId = Convert.ToUInt16(((_transactionId == 0xFFFF) ? 0 : _transactionId) + 1);
                                        mo.TransactionID = _transactionId;
                                    }
                                    mo.Timeout = unit.Timeout;
                                    mo.RetryNr = unit.RetryNr;
                                    mo.UnitID = vInfo.UnitID;
                                    mo.CodiceFunzione = mbvar.WritingCmd;
                                    mo.DescrizioneComando = "Scrittura Registri Cmd WriteSingleRegisters";
                                    mo.NrRegistri = mbvar.Word_bit == 0 ? (ushort)1 : mbvar.Word_bit;
                                    mo.Raggruppamento = -1;
                                    mo.RegistroPartenza = mbvar.Registro;
                                    mo.RegistroFinale = (ushort)(mbvar.Registro + mo.NrRegistri - 1);
                                    mo.Variabili.Add(mbvar);
                                    ret = ret && EncodeVar(mbvar, vInfo, ref mo.Data, ref sErrorMSG);
                                    if (ret)
                                    {
                                        lstModBusOp.Add(mo);
                                    }
                                }
                            }
                            else
                            {
                                sErrorMSG = wtTraceUtilities.GetCurrentInfoClass() + "-> Variable ID " + vInfo.VariableID + " not exists in Unit ID " + vInfo.UnitID.ToString();
                            }
                        }
                        else
                        {
                            sErrorMSG = wtTraceUtilities.GetCurrentInfoClass() + "-> Unit ID " + vInfo.UnitID.ToString() + " not exists";
                        }
                    }
                    if (ret)
                    {
                        // Reset before the writes are queued, so a confirmation that comes before the
                        // wait below is not lost.
                        if (_waitingForWriting == null)
                            _waitingForWriting = new ManualResetEvent(false);

                        _waitingForWriting.Reset();
                        // Total wait is the sum of Timeout × RetryNr over all operations: two
                        // operations at 50 s and 3 retries give 300 s.
                        TimeSpan timeout = new TimeSpan(0);
                        lock (_lstQueueWriting)
                        {
                            // Only this batch's operations are tracked, so confirmations of
                            // earlier writes cannot release this call.
                            _lstQueueWaitingForWriting.Clear();
                            foreach (ModBusOperation op in lstModBusOp)
                            {
                                _lstQueueWriting.Add(op); 
                                _lstQueueWaitingForWriting.Add(op);
                                timeout= timeout.Add(TimeSpan.FromTicks(op.Timeout.Ticks * op.RetryNr));
                                if (_lstQueueWriting.Count == 1)
                                {
                                    _attesaJob?.Set();
                                }
                            }
                        }
                        // The wait happens outside the lock so the handling thread can take the
                        // queue and send. A false result means the summed timeout ran out.
                        ret = _waitingForWriting.WaitOne(timeout, true);

                        if (ret)
                        {
                                // The event was also set when a write ran out of retries. Entries
                                // still pending mean at least one write was not confirmed, so the
                                // call reports false and drops those writes from the queue so they
                                // are not sent later.
                                if (_lstQueueWaitingForWriting.Count > 0)
                                {
                                    ret = false;
                                    lock (_lstQueueWriting)
                                    {
                                        foreach (ModBusOperation op in _lstQueueWaitingForWriting)
                                        {
                                            _lstQueueWriting.RemoveAll(t => t.UnitID == op.UnitID
                                                    && t.CodiceFunzione == op.CodiceFunzione
                                                    && t.RegistroPartenza == op.RegistroPartenza
                                                    && t.NrRegistri == op.NrRegistri);
                                        }
                                    }
                                    _lstQueueWaitingForWriting.Clear();
                                }
                        }
                    }
                    else
                    {
                        _wtLog.AppendLog(sErrorMSG);
                    }
                }
                catch (Exception e)
                {
                    ret = false;
                    sErrorMSG = wtTraceUtilities.GetCurrentInfoClass() + "-> " + e.Message;
                    _wtLog.AppendLog(sErrorMSG);
                }
                return ret;
            }

            /// <summary>
            /// Handles a single-register write forwarded from a remote master: one operation with
            /// the caller's function code, start register and value on the remote queue, which is
            /// served after local writes. It blocks up to Timeout × RetryNr and sets errCode to
            /// SendFail on timeout or an unconfirmed write. An unknown address leaves GetUnit null,
            /// and the resulting exception returns false with errCode untouched.
            /// </summary>
            public bool WriteSingleFromRemote(byte address,byte bFunctionCode,ushort start, short value, ref byte errCode)
            {
                bool ret = true;
                try
                {
                    ModbusUnit unit = GetUnit(address);
                    ModBusOperation mo = new ModBusOperation();
                    lock (_transactionOBJ)
                    {
                        _transactionId = Convert.ToUInt16(((_transactionId == 0xFFFF) ? 0 : _transactionId) + 1);
                        mo.TransactionID = _transactionId;
                    }
                    mo.Local = false;
                    mo.Timeout = unit.Timeout;
                    mo.RetryNr = unit.RetryNr;
                    mo.UnitID = unit.UnitID;
                    mo.CodiceFunzione = bFunctionCode;
                    mo.DescrizioneComando = "Scrittura Registri Cmd WriteSingleRegisters";
                    mo.NrRegistri = 1;
                    mo.Raggruppamento = -1;
                    mo.RegistroPartenza = start;
                    mo.RegistroFinale = start;
                    //data= converti valore nei dati modbus
                    mo.Data = new ushort[1];
                    // Stores the signed value's bit pattern as an unsigned word: -2 becomes 0xFF ×
                    // 256 + 0xFE = 65534.
                    mo.Data[0] = (byte)(value >> 8);
                    mo.Data[0] = (ushort)(mo.Data[0] * 256 + (byte)value);
                    // Reset before the write is queued, as in SetVars.
                    if (_waitingForRemoteWriting == null)
                        _waitingForRemoteWriting = new ManualResetEvent(false);

                    _waitingForRemoteWriting.Reset();
                    //Invio comando
                    TimeSpan timeout = new TimeSpan(0);
                    lock (_lstRemoteQueueWriting)
                    {
                        _lstRemoteQueueWaitingForWriting.Clear();
                        _lstRemoteQueueWriting.Add(mo);
                        _lstRemoteQueueWaitingForWriting.Add(mo);
                        timeout = timeout.Add(TimeSpan.FromTicks(mo.Timeout.Ticks * mo.RetryNr));
                        if (_lstRemoteQueueWriting.Count == 1)
                        {
                            _attesaJob?.Set();
                        }
                    }
                    ret = _waitingForRemoteWriting.WaitOne(timeout, true);

                    if (ret)
                    {
                        if (_lstRemoteQueueWaitingForWriting.Count > 0)
                        {
                            ret = false;
                            errCode = wtMBLibrary.Protocols.Modbus.ModbusCommand.SendFail;
                            foreach (ModBusOperation op in _lstRemoteQueueWaitingForWriting)
                            {
                                _lstRemoteQueueWriting.RemoveAll(t => t.UnitID == op.UnitID
                                        && t.CodiceFunzione == op.CodiceFunzione
                                        && t.RegistroPartenza == op.RegistroPartenza
                                        && t.NrRegistri == op.NrRegistri);
                            }
                            _lstRemoteQueueWaitingForWriting.Clear();
                        }
                    }
                    else
                    {
                        errCode = wtMBLibrary.Protocols.Modbus.ModbusCommand.SendFail;
                    }
                }
                catch (Exception e)
                {
                    ret= false;
                    _wtLog.AppendLog(wtTraceUtilities.GetCurrentInfoClass() + "-> " + e.Message);
                }

                return ret;
            }

            #endregion

            #region Funzioni mediatore

            public bool IsBusy { get => _IsBusy; set => _IsBusy = value; }

            //Scopo: effettuare IDENTIFICAZIONE DISPOSITIVI connessi sulla LINEA MODBUS
            public bool StartDeviceIdentification(ref string sMSG)
            {
                bool bRetVal = true;

                try
                {
                    if (_bThreadMonJobs[0])
                    {
                        sMSG = "ATTENZIONE: monitoraggio/identificazione in corso, non è possibile lanciare l'identificazione";
                        bRetVal = false;
                    }
                    else
                    {
                        _bThreadMonJobs[0] = true;
                        //Avvio identificazione

                        AvviaThread(ref _readThread, _readSincroThread, this.DeviceIdentification, "MONIDENTIFICATION");
                    }
                }
                catch (Exception ex)
                {
                    sMSG = ex.Message;
                    bRetVal = false;
                }

                return bRetVal;
            }

            /// <summary>
            /// bTurnOn false stops everything through StopHandlingJob. Otherwise the events are
            /// created before any thread starts, so the threads never see them null. The handling
            /// and publish threads always start; the periodic ReadingJob starts only for
            /// asynchronous reading. With bReadingAsync false, _bSynch is set and the caller drives
            /// polling through SynchReadingJob.
            /// </summary>
            public override bool StartHandlingJob(bool bTurnOn, bool bReadingAsync, ref string sMSG)
            {
                bool bRetVal = true;

                try
                {
                    if (bTurnOn == true)
                    {
                        if (_bThreadMonJobs[0])
                        {
                            sMSG = "ATTENZIONE: monitoraggio/identificazione in corso, non è possibile lanciare l'identificazione";
                            bRetVal = false;
                        }
                        else
                        {
                            _bSynch = !bReadingAsync;
                            _attesaRisposta = new ManualResetEvent(false);
                            _waitingPublishSem = new ManualResetEvent(false);
                            if (bReadingAsync)
                            {
                            
                                AvviaThread(ref _readThread, _readSincroThread, this.ReadingJob, "MON");
                            }
                            AvviaThread(ref _handlingThread, _handlingSincroThread, this.HandlingJobQueue, "HAND");
                            AvviaThread(ref _publishThread, _publishSincroThread, this.PublishJob, "PUB");
                        }
                    }
                    else
                    {
                        return StopHandlingJob(ref sMSG);
                    }
                }
                catch (Exception ex)
                {
                    sMSG = ex.Message;
                    bRetVal = false;
                }

                return bRetVal;
            }

            /// <summary>
            /// Empties the read and local write queues and the completed lists so nothing stale is
            /// sent or published. It then resets the three threads and closes the response and
            /// publish events, which StartHandlingJob creates again.
            /// </summary>
            private bool StopHandlingJob(ref string sMSG)
            {
                bool bRetVal = true;

                try
                {
                    lock (_lstQueueReading)
                    {
                        if (_lstQueueReading.Count > 0)
                        {
                            _lstQueueReading.Clear();
                        }
                    }
                    lock (_lstQueueWriting)
                    {
                        if (_lstQueueWriting.Count > 0)
                        {
                            _lstQueueWriting.Clear();
                        }
                    }
                    lock (_lstVariableRead)
                    {
                        if (_lstVariableRead.Count > 0)
                        {
                            _lstVariableRead.Clear();
                        }
                    }
                    lock (_lstVariableWrited)
                    {
                        if (_lstVariableWrited.Count > 0)
                        {
                            _lstVariableWrited.Clear();
                        }
                    }
                    ResettaThread(_readThread, _readSincroThread);
                    ResettaThread(_handlingThread, _handlingSincroThread);
                    ResettaThread(_publishThread, _publishSincroThread);
                    if (_attesaRisposta != null)
                        _attesaRisposta.Close();
                    _attesaRisposta = null;
                    if (_waitingPublishSem != null)
                        _waitingPublishSem.Close();
                    _waitingPublishSem = null;
                }
                catch (Exception ex)
                {
                    sMSG = ex.Message;
                    bRetVal = false;
                }

                return bRetVal;
            }

            #endregion

            #region Code and Param management

            public TimeSpan WaitingReadingTime
            { get => _waitReadingTime; set => _waitReadingTime = value; }

            public TimeSpan WaitingPublishTime
            { get => _waitPublishTime; set => _waitPublishTime = value; }

            public int MinutesRitardoAllarme_NOLINK
            { get => _iMinutesRitardoAllarme_NOLINK; set => _iMinutesRitardoAllarme_NOLINK = value; }
            public bool SendMail_NOLINK
            { get => _bSendMail_NOLINK; set => _bSendMail_NOLINK = value; }

            #endregion

            #region Funzioni thread

            private void DeviceIdentification(object sincro)
            {
                if (sincro == null)
                    return;

                SincroThread sincroThread = (SincroThread)sincro;

                try
                {
                    ushort counter = 0;
                    while (counter <= 256)
                    {
                        counter++;
                    } 
                }
                catch (ThreadAbortException) { }
                catch (Exception) { }
                finally
                {
                    // Clears the shared flag so monitoring or another identification can start
                    // once this thread ends, however it ended.
                    ResettaSincroThread(_readSincroThread);
                    _bThreadMonJobs[0] = false;
                }
            }

            /// <summary>
            /// Periodic poller. On each pass, while connected, it queues a clone of every reading
            /// job of every enabled unit unless an operation with the same unit, start and count is
            /// already queued. It sleeps OperationReadingIntertime between jobs,
            /// UnitIntertimeReading between units and WaitingReadingTime between passes. With the
            /// defaults, a unit with 4 jobs takes at least 9 s per pass, plus 30 s per pass.
            /// </summary>
            private void ReadingJob(object sincro)
            {
                if (sincro == null)
                    return;

                SincroThread sincroThread = (SincroThread)sincro;

                try
                {
                    // Never signalled, so every WaitOne on it is a plain sleep of the given
                    // length.
                    AutoResetEvent resEvent = new AutoResetEvent(false);
                    while (!sincroThread.cTokenSource.IsCancellationRequested)
                    {
                        if (_bIsConnected)
                        {
                            foreach (ModbusUnit mu in _lstUnit)
                            {
                                if (mu.Enable)
                                {
                                    if (sincroThread.cTokenSource.IsCancellationRequested == true)
                                        break;

                                    for (int i = 0; i < mu.ReadingJobs.Count; i++)
                                    {
                                        if (sincroThread.cTokenSource.IsCancellationRequested == true)
                                            break;
                                        //controllo che non ho stessa readingjob
                                        ModBusOperation op = mu.ReadingJobs[i];
                                        // Skipping jobs already queued keeps a slow or silent unit
                                        // from filling the queue with copies of the same read.
                                        if (!_lstQueueReading.Exists(t => t.UnitID == op.UnitID && t.RegistroPartenza == op.RegistroPartenza && t.NrRegistri == op.NrRegistri))
                                        {
                                            // Cloning leaves the unit's job template untouched,
                                            // and UnitID is forced to the owning unit whatever the
                                            // template held.
                                            ModBusOperation toadd = (ModBusOperation)op.Clone();
                                            toadd.UnitID = mu.UnitID;
                                            lock (_lstQueueReading)
                                            {
                                                _lstQueueReading.Add(toadd);
                                            }
                                            if (_lstQueueReading.Count == 1)
                                            {
                                                _attesaJob?.Set();
                                            }
                                            // After a unit goes nolink its remaining jobs in this
                                            // pass are not queued, so a dead unit costs at most
                                            // one timeout cycle per pass.
                                            if (mu.State == ModbusUnit.UNITState.nolink)
                                                break;
                                        }
                                        resEvent.WaitOne(mu.OperationReadingIntertime);
                                    }
                                    resEvent.WaitOne(mu.UnitIntertimeReading);
                                }
                            }
                        }
                        resEvent.WaitOne(WaitingReadingTime);
                    }
                }
                catch (ThreadAbortException exth)
                {
                    _wtLog.AppendLog(wtTraceUtilities.GetCurrentInfoClass() + "-> ThreadAbortException: " + exth.Message);
                }
                catch(Exception ex)
                {
                    _wtLog.AppendLog(wtTraceUtilities.GetCurrentInfoClass() + "-> Exception: " + ex.Message);
                }
                finally
                {
                    ResettaSincroThread(_readSincroThread);
                    _bThreadMonJobs[0] = false;
                }
            }

            public bool OnReading
            {
                get { lock (_lockOnReading)
                    { return _bOnReading; } }
                set { lock (_lockOnReading)
                    { _bOnReading = value; } }
            }

            /// <summary>
            /// Publishes completed work away from the handling thread. Each round it copies and
            /// clears the read and written lists under their locks and raises OnRead and OnUpdated,
            /// then sleeps up to _waitPublishTime or until an operation completes. Nothing is
            /// published while OnReading is true.
            /// </summary>
            private void PublishJob(object sincro)
            {
                if (sincro == null)
                    return;

                SincroThread sincroThread = (SincroThread)sincro;

                while (!sincroThread.cTokenSource.IsCancellationRequested)
                {
                    try
                    {
                        if (!OnReading)
                        {
                            if (_lstVariableRead.Count > 0)
                            {
                                List<ushort> lstId = new List<ushort>();
                                List<VariableInfo> lstVin = new List<VariableInfo>();
                                lock (_lstVariableRead)
                                {
                                    foreach (VariableInfo vin in _lstVariableRead)
                                    {
                                        // Clones are passed on, so handlers can keep or change
                                        // them while the handling thread goes on adding to the
                                        // shared list.
                                        lstVin.Add(vin.Clone() as VariableInfo);
                                        if (!lstId.Exists(id => id == vin.UnitID))
                                        {
                                            lstId.Add(vin.UnitID);
                                        }
                                    }
                                    _lstVariableRead.Clear();

                                    foreach (ushort unitid in lstId)
                                    {
                                        // A unit that shows up in a completed read batch is set
                                        // back to normal, which is how a nolink unit recovers.
                                        if (_lstUnit.Exists(m => m.State != ModbusUnit.UNITState.normal && m.UnitID == unitid))
                                            _lstUnit.Find(m => m.State != ModbusUnit.UNITState.normal && m.UnitID == unitid).State = ModbusUnit.UNITState.normal;
                                    }
                                    // Raised while still holding the _lstVariableRead lock, so a
                                    // slow OnRead handler also delays the handling thread when it
                                    // records its next completed read.
                                    DoOnReadVar(lstVin);
                                }
                            }
                            if (_lstVariableWrited.Count > 0)
                            {
                                List<VariableInfo> lstVin = new List<VariableInfo>();
                                lock (_lstVariableWrited)
                                {
                                    foreach (VariableInfo vin in _lstVariableWrited)
                                    {
                                        lstVin.Add(vin.Clone() as VariableInfo);
                                    }
                                    _lstVariableWrited.Clear();
                                }
                                DoOnOnUpdatedVar(lstVin);
                            }
                        }
                        if (_waitingPublishSem != null)
                        {
                            _waitingPublishSem.WaitOne(_waitPublishTime);
                            // Reset after waking so the next round sleeps until a new completion
                            // or the timeout.
                            _waitingPublishSem.Reset();
                        }
                    }
                    catch (ThreadAbortException exth)
                    {
                        _wtLog.AppendLog(wtTraceUtilities.GetCurrentInfoClass() + "-> ThreadAbortException: " + exth.Message);
                    }
                    catch (ThreadInterruptedException exti)
                    {
                        _wtLog.AppendLog(wtTraceUtilities.GetCurrentInfoClass() + "-> ThreadInterruptedException: " + exti.Message);
                    }
                    catch (Exception ex)
                    {
                        _wtLog.AppendLog(wtTraceUtilities.GetCurrentInfoClass() + "-> Exception: " + ex.Message);
                    }
                }
                ResettaSincroThread(_publishSincroThread);
                return;
            }

            //Scopo: gestore coda in scrittura /lettura
            private void HandlingJobQueue(object sincro)
            {
                if (sincro == null)
                    return;

                SincroThread sincroThread = (SincroThread)sincro;

                string sstate = string.Empty;
                AutoResetEvent resEvent = new AutoResetEvent(false);
                // A connect still pending when the thread starts reports its outcome first.
                try { _connectionEvent?.WaitOne(WaitingReadingTime, true); } catch (ThreadInterruptedException) { }
                while (!sincroThread.cTokenSource.IsCancellationRequested)
                {
                    try
                    {
                        sstate = string.Empty;

                        if (_socket == null)
                        {
                            _wtLog.AppendLog(wtTraceUtilities.GetCurrentInfoClass() + "-> socket null");
                        }
                        if (_socket != null && _socket.Connected)
                        {
                            sstate = "1";
                            if (_lstQueueWriting.Count > 0)
                            {
                                lock (_lstQueueWriting)
                                {
                                    sstate = "1.1";
                                    ModBusOperation op = _lstQueueWriting[0];
                                    sstate = "1.2";
                                    ExecuteModBusOperation(op);
                                    sstate = "1.3";
                                    _lstQueueWriting.Remove(op); 
                                }
                            }
                            else if(_lstRemoteQueueWriting.Count > 0)
                            {
                                lock (_lstRemoteQueueWriting)
                                {
                                    sstate = "1.1";
                                    ModBusOperation op = _lstRemoteQueueWriting[0];
                                    sstate = "1.2";
                                    ExecuteModBusOperation(op);
                                    sstate = "1.3";
                                    _lstRemoteQueueWriting.Remove(op);
                                }
                            }
                            else if (_lstQueueReading.Count > 0)
                            {
                                lock (_lstQueueReading)
                                {
                                    sstate = "1.4";
                                    if (_lstQueueReading.Count > 0)
                                    {
                                        ModBusOperation op = _lstQueueReading[0];
                                        sstate = "1.5";
                                        ExecuteModBusOperation(op);
                                        sstate = "1.6";
                                        _lstQueueReading.Remove(op);
                                    } 
                                }
                            }
                            // The event is reset before waiting, so only a producer's Set after
                            // this point can cut the 2500 ms sleep short.
                            if (_lstQueueWriting.Count == 0 && _lstQueueReading.Count == 0 && _lstRemoteQueueWriting.Count == 0)
                            {
                                if (_attesaJob == null)
                                    _attesaJob = new ManualResetEvent(false);
                                _attesaJob.Reset();
                                _attesaJob.WaitOne(2500, true);
                            }
                        }
                        else
                        {
                            // Clears the flag only once per drop, so DoOnConnected reports a lost
                            // link a single time and not on every retry.
                            if(_bIsConnected)
                            {
                                _bIsConnected = false;
                                DoOnConnected();
                            }
                            resEvent.WaitOne(WaitingReadingTime);
                            sstate = "2";
                            _wtLog.AppendLog(wtTraceUtilities.GetCurrentInfoClass() + "-> retry connection socket");
                            sstate = "2.1";
                            string sErrorMSG = string.Empty;
                            sstate = "2.2";
                            if (!Connect(ref sErrorMSG))
                            {
                                _wtLog.AppendLog(wtTraceUtilities.GetCurrentInfoClass() + "-> I can't connect socket " + sErrorMSG);
                            }
                            else
                            {
                                // Connect created _connectionEvent on this path, so it is not null
                                // here. The wait lets AcceptEventArg_Completed report the outcome
                                // before the loop checks the socket again.
                                _connectionEvent.Reset();
                                _connectionEvent.WaitOne(WaitingReadingTime, true);
                            }
                            sstate = "2.3";
                        }
                    }
                    catch (ThreadAbortException exth)
                    {
                        _wtLog.AppendLog(wtTraceUtilities.GetCurrentInfoClass() + "-> ThreadAbortException: " + exth.Message);
                    }
                    catch (Exception ex)
                    {
                        _wtLog.AppendLog(wtTraceUtilities.GetCurrentInfoClass() + "-> Exception: " + ex.Message +" Stato: "+ sstate);
                    }
                }
                // Reached only after cancellation; also clears the shared flag so identification
                // or monitoring can be started again.
                ResettaSincroThread(_handlingSincroThread);
                _bThreadMonJobs[0] = false;
                return;
            }
            #endregion

            #region funzioni Drv
            /// <summary>
            /// Hooked to every driver's IncommingData event in Connect; it returns immediately.
            /// </summary>
            protected void DriverIncommingData(byte[] data)
            {
                return;
            }

            protected void DriverOutgoingData(byte[] data)
            {
                return;
            }

            #endregion

            #region lettura sincrona

            /// <summary>
            /// Runs one full polling pass on the caller's thread. Returns true without reading when
            /// another caller holds IsBusy. After queueing each job it waits, with no timeout, for
            /// ExecuteModBusOperation to signal a read's success or exhausted retries. That signal
            /// comes only when StartHandlingJob ran with bReadingAsync false.
            /// </summary>
            public override bool SynchReadingJob(ref string sErrorMSG)
            {
                bool bRetVal = true;
                if(IsBusy == false)
                {
                    IsBusy = true;
                    try
                    {
                        AutoResetEvent resEvent = new AutoResetEvent(false);
                        if(_synchReading == null)
                            _synchReading = new ManualResetEvent(false);

                        _synchReading.Reset();
                        if (_bIsConnected)
                        {
                            foreach (ModbusUnit mu in _lstUnit)
                            {
                                if (mu.Enable)
                                {                                    
                                    for (int i = 0; i < mu.ReadingJobs.Count; i++)
                                    {
                                        //controllo che non ho stessa readingjob
                                        ModBusOperation op = mu.ReadingJobs[i];
                                        // Same duplicate rule as ReadingJob: a job already queued
                                        // for that unit, start and count is neither queued again
                                        // nor waited on.
                                        if (!_lstQueueReading.Exists(t => t.UnitID == op.UnitID && t.RegistroPartenza == op.RegistroPartenza && t.NrRegistri == op.NrRegistri))
                                        {
                                            ModBusOperation toadd = (ModBusOperation)op.Clone();
                                            toadd.UnitID = mu.UnitID;
                                            // Reset before each job is queued, so the previous
                                            // job's signal does not release this wait.
                                            _synchReading.Reset();
                                            lock (_lstQueueReading)
                                            {
                                                _lstQueueReading.Add(toadd);
                                            }
                                            if (_lstQueueReading.Count == 1)
                                            {
                                                _attesaJob?.Set();
                                            }
                                            _synchReading.WaitOne();
                                            // A job that exhausted its retries has marked the unit
                                            // nolink, so the rest of that unit's jobs are skipped.
                                            if (mu.State == ModbusUnit.UNITState.nolink)
                                                break;
                                        }
                                        resEvent.WaitOne(mu.OperationReadingIntertime);
                                    }
                                    resEvent.WaitOne(mu.UnitIntertimeReading);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _wtLog.AppendLog(wtTraceUtilities.GetCurrentInfoClass() + "-> Exception: " + ex.Message);
                        bRetVal = false;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
                return bRetVal;
            }

            #endregion
        }
        #region Classi accesso

        /// <summary>
        /// Error report passed through OnModBusError and OnTimeOutError; UnitID is 0 when the
        /// source does not know the unit.
        /// </summary>
        public class ErrInfo
        {
            public Byte UnitID;
            public string ErrorMSG;
        }

        #endregion

        #region variabili comunicazione

        /// <summary>
        /// Identifies a variable by unit and VariableID; VariableID is matched against
        /// VariabileModBus.idVariabile.
        /// </summary>
        public class VariableInfo  : wtBaseVarInfo
        {
            public Byte UnitID;
            public string VariableID;
            public string Nome;
        }

        #endregion

        #region valore variabile

        /// <summary>
        /// Typed value of a variable. DecodeVar fills only the field that matches
        /// TipoDati_Applicazione, and EncodeVar reads only that field.
        /// </summary>
        public class VariableValue  : wtBaseVarValue
        {
            public Application_Type TipoDati_Applicazione;

            public Decimal? DValue;
            public bool? BVal;
            public Int16? IVal;
            public UInt16? UVal;
            public String SVal;
            public Byte UnitID;
            public String VariableID;
        }

        #endregion


        #region variabili comunicazione

        /// <summary>
        /// Mapping of one variable to registers. Registro is the first register. Word_bit is the
        /// word count for multi-word types and the bit index (0 = least significant) for ap_bit.
        /// Offset and Coefficente scale raw values in DecodeVar and EncodeVar, and WritingCmd picks
        /// the write function and drives grouping in SetVars.
        /// </summary>
        public class VariabileModBus
        {
            public string idVariabile;
            public string NomeVariabile;
            public ArrayList limiteDi = new ArrayList();
            public ArrayList OffsetDi = new ArrayList();
            public string Note;
            public string Tipo;
            public ModBus_Type TipoDati_ModBus;
            public Application_Type TipoDati_Applicazione;
            public ushort Registro;
            public ushort Word_bit;
            public int Offset;
            public Decimal? Coefficente;
            public bool CanRead;
            public bool CanWrite;
            public byte WritingCmd;
            public bool Vis;
            public bool Save;
        }

        #endregion
        
        /// <summary>
        /// One queued request. NrRegistri registers from RegistroPartenza; Data holds the encoded
        /// words for writes. TransactionID 0 means an id is drawn when it is sent. Timeout and
        /// RetryNr size the callers' total waits, and Local chooses which waiting caller a failed
        /// write releases.
        /// </summary>
        public class ModBusOperation : wtClonableClass
        {
            public byte UnitID;
            public List<VariabileModBus> Variabili = new List<VariabileModBus>();
            public string DescrizioneComando;
            public byte CodiceFunzione;
            public ushort RegistroPartenza;
            public ushort RegistroFinale;
            public ushort NrRegistri;
            public ushort[] Data;
            public ushort TransactionID;
            public int RetryNr = 1;
            public short Raggruppamento = -1;
            public byte NrAttemps;
            public TimeSpan Timeout;
            public bool Local = true;

            /// <summary>
            /// Modbus function codes by name, as CMDREAD and CMDWRITE store them.
            /// </summary>
            public enum ModbusCmd : byte
            {
                ReadCoilStatus = 1,
                ReadHoldingRegisters = 3,
                ReadInputRegisters = 4,
                WriteSingleCoil = 5,
                WriteSingleRegister = 6,
                WriteMultipleRegisters = 16
            }
        }

        public class ModbusRegister : ReadedVars
        {
            private ushort _iUnit;
            public ushort Unit { 
                get { return _iUnit; } 
                set { _iUnit = value; }
            }

        }
        
        /// <summary>
        /// A Modbus unit: its polling jobs, variable map, timing and retry settings, and a cache of
        /// raw register values filled by read replies and read by GetVar.
        /// </summary>
        public class ModbusUnit
        {
            /// <summary>
            /// none until a read outcome is known, nolink after a read exhausts its retries, normal
            /// again once PublishJob sees a completed read for the unit.
            /// </summary>
            public enum UNITState { none = -1, normal = 1, nolink = 2}
            
            private byte _iUnit;
            public Byte UnitID
            {
                get { return _iUnit;}
                set { _iUnit = value; }    
            }

            private bool _bEnable = true;
            public bool Enable {
                get { return _bEnable; }
                set { _bEnable = value; } 
            }

            private UNITState _State = UNITState.none;
            public UNITState State {
                get { return _State; }
                set { _State = value; }
            }

            private string _sName;
            public string Name
            {
                get { return _sName; }
                set { _sName = value; }
            }

            private List<VariabileModBus> _vars = new List<VariabileModBus>();

            public List<VariabileModBus> Vars
            {
                get { return _vars; }
                set { _vars = value; }
            }

            private List<ModBusOperation> _lstReadingJobs = new List<ModBusOperation>();
            public List<ModBusOperation> ReadingJobs
            {
                get { return _lstReadingJobs; }
                set { _lstReadingJobs = value; }
            }
            private List<ModBusOperation> _lstBitWritingRegisterCmd = new List<ModBusOperation>();
            public List<ModBusOperation> BitWritingRegisterCmd
            {
                get { return _lstBitWritingRegisterCmd; }
                set { _lstBitWritingRegisterCmd = value; }
            }

            private ModbusClient _driver;
            public ModbusClient Driver
            {
                get { return _driver; }
                set { _driver = value; }
            }

            /// <summary>
            /// Indexes 0 to 65599 are accepted, which covers every 16-bit register address plus
            /// reads whose offset + i runs past 65535.
            /// </summary>
            private short[] _registerData= new short[65600];

            public short GetRegister(int iReg)
            {
                if (iReg >= 0 && iReg < 65600)
                {
                    return _registerData[iReg];
                }
                else
                {
                    // Out-of-range reads return 32767, so a decoded value built from 32767 can
                    // also mean the register was out of range.
                    return Int16.MaxValue;
                }
            }
            
            /// <summary>
            /// Writes outside the range are dropped without error.
            /// </summary>
            public void SetRegister(int iReg, short value)
            {
                if (iReg >= 0 && iReg < 65600)
                {
                    _registerData[iReg] = value;
                }
            }

            private byte _retryNr = 3;
            public Byte RetryNr
            {
                get { return _retryNr; }
                // A value of 0 is stored as 1, so ExecuteModBusOperation always makes at least one
                // attempt.
                set { if (value > 0) { _retryNr = value; } else { _retryNr = 1; } }
            }

            /// <summary>
            /// Pause after polling all of a unit's jobs before the next unit; default 5 s.
            /// </summary>
            private TimeSpan _unitIntertimeReading = new TimeSpan(0,0,5);
            public TimeSpan UnitIntertimeReading
            {
                get { return _unitIntertimeReading; }
                set { _unitIntertimeReading = value; }
            }

            /// <summary>
            /// Pause between two reading jobs of the same unit; default 1 s.
            /// </summary>
            private TimeSpan _operationReadingIntertime = new TimeSpan(0,0,1);
            public TimeSpan OperationReadingIntertime
            {
                get { return _operationReadingIntertime; }
                set { _operationReadingIntertime = value; }
            }

            /// <summary>
            /// Wait for each attempt's reply; default 50 s, multiplied by RetryNr for the total
            /// wait in SetVars and WriteSingleFromRemote.
            /// </summary>
            private TimeSpan _timeout = new TimeSpan(0, 0, 50);
            public TimeSpan Timeout
            {
                get { return _timeout; }
                set { _timeout = value; }
            }
        }
    }
}
