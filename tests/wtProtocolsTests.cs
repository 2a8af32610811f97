/*
 * Exercises the wtProtocols Modbus library: the RTU master's framing and CRC check through its
 * private methods, a register-to-string conversion, and the TCP master against the instrument
 * service on Standins' host and port. Unit builds a unit with one single-register variable and one
 * read job per register; Connect sets up the link, waits for OnConnected and normally starts the
 * handling job; Leggi and Valore read values back; Chiudi stops the job and disconnects, and each
 * TCP test calls it in finally so the next test can connect. Reads always go through
 * SynchReadingJob, then GetVar decodes the cached registers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using wtProtocols;
using wtProtocols.Data;
using Xunit;
using static wtProtocols.wt_modbus_TCPIP_Class;

namespace AlnoTia.Tests
{
    /// <summary>
    /// The TCP tests share the one instrument service and its registers.
    /// </summary>
    public class wtProtocolsTests
    {
        // Mono cannot open a serial port without modem lines (a pseudo-terminal), so the RTU
        // master's framing and CRC check are called as the SendFn methods call them.
        static object Call(wt_modbus_RTU_Serial_Synchro rtu, string name, params object[] args)
        {
            // The byte array passed as an argument is filled in place, so a caller reads the built
            // frame from its own args array.
            return typeof(wt_modbus_RTU_Serial_Synchro).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(rtu, args);
        }

        [Fact]
        public void RtuMasterFramesRequestWithCrcAndChecksReplyCrc()
        {
            wt_modbus_RTU_Serial_Synchro rtu = new wt_modbus_RTU_Serial_Synchro();
            // Unit 1, read holding registers, start register 10, two registers, into an eight-byte
            // buffer: six bytes of request and two of CRC.
            object[] args = { (byte)1, wt_modbus_RTU_Serial_Synchro.MODBUS_FUNCTION_READ_HOLDING_REG, (ushort)10, (ushort)2, new byte[8] };
            Call(rtu, "BuildMessage", args);
            // Register 10 and count 2 go high byte first (00 0A, 00 02); the CRC follows low byte
            // first.
            Assert.Equal(new byte[] { 0x01, 0x03, 0x00, 0x0A, 0x00, 0x02, 0xE4, 0x09 }, (byte[])args[4]);

            byte[] reply = { 0x01, 0x03, 0x04, 0x00, 0x64, 0xFF, 0x9C, 0xFA, 0x75 };
            Assert.True((bool)Call(rtu, "CheckResponse", reply));
            // Flipping every bit of the last CRC byte must make the check fail.
            reply[8] ^= 0xFF;
            Assert.False((bool)Call(rtu, "CheckResponse", reply));

            // Without an open port a request fails as a lost connection, with no frame sent.
            Int16[] values = new Int16[2];
            byte err = 0;
            // The port was never opened, so SendF3 returns false and sets err to the
            // connection-lost code.
            Assert.False(rtu.SendF3(1, 10, 2, ref values, ref err));
            Assert.Equal(wt_modbus_RTU_Serial_Synchro.EXCEPTION_ExceptionConnectionLost, err);
        }

        [Fact]
        public void RegisterStringWithHighByteAbove0x7FDecodes()
        {
            // The first word's high byte 0xE9 (e acute) makes the Int16 negative.
            string s = null;
            int len = 0;
            // Each word yields its high byte then its low byte: 0xE941 gives é then A, 0x4200
            // gives B then a NUL character.
            Assert.True(wtProtocols.Utilities.wtModBusRegisterConversions.Word2Str(new short[] { unchecked((short)0xE941), 0x4200 }, 2, ref s, ref len));
            Assert.Equal("\u00e9AB\0", s);
        }

        /// <summary>A unit with one variable V1, V2, ... and one reading job for each register.</summary>
        internal static ModbusUnit Unit(params ushort[] registri)
        {
            // One retry, a two-second timeout and zero pauses, so a failing read ends quickly and
            // reads run back to back.
            ModbusUnit mu = new ModbusUnit { UnitID = 1, RetryNr = 1, Timeout = TimeSpan.FromSeconds(2),
                UnitIntertimeReading = TimeSpan.Zero, OperationReadingIntertime = TimeSpan.Zero };
            for (int i = 0; i < registri.Length; i++)
            {
                VariabileModBus v = new VariabileModBus { idVariabile = "V" + (i + 1), NomeVariabile = "V" + (i + 1), TipoDati_ModBus = ModBus_Type.TipoUINT,
                    TipoDati_Applicazione = Application_Type.ap_int, Registro = registri[i], Word_bit = 1, CanRead = true };
                mu.Vars.Add(v);
                mu.ReadingJobs.Add(new ModBusOperation { CodiceFunzione = 3, RegistroPartenza = registri[i], RegistroFinale = registri[i],
                    NrRegistri = 1, Variabili = { v } });
            }
            return mu;
        }

        internal static wt_modbus_TCPIP Connect(ModbusUnit mu, bool avvia = true)
        {
            wt_modbus_TCPIP mb = new wt_modbus_TCPIP();
            // A manual reset event stays set, so a connection reported before WaitOne is still
            // seen.
            ManualResetEvent connected = new ManualResetEvent(false);
            mb.OnConnected += b => connected.Set();
            string msg = "";
            Assert.True(mb.TCP_IP_Setup(Standins.InstrumentHost, Standins.InstrumentPort));
            mb.AddUnit(mu);
            mb.Connect(ref msg);
            Assert.True(connected.WaitOne(5000) && mb.Online, "no connection to the instrument stand-in");
            // With avvia false the handling job is left stopped, for a test that queues work
            // first.
            Assert.True(!avvia || mb.StartHandlingJob(true, false, ref msg), msg);
            return mb;
        }

        /// <summary>Reads the unit's variable V1 through a synchronous reading job.</summary>
        internal static int Leggi(wt_modbus_TCPIP mb)
        {
            string msg = "";
            // Runs the unit's reading jobs and returns once they are done, so GetVar then sees
            // fresh registers.
            Assert.True(mb.SynchReadingJob(ref msg), msg);
            VariableValue val = new VariableValue();
            Assert.True(mb.GetVar(new VariableInfo { UnitID = 1, VariableID = "V1" }, ref val, ref msg), msg);
            return (int)val.IVal;
        }

        /// <summary>The value of a variable as last read, decoded from the cached registers.</summary>
        static int Valore(wt_modbus_TCPIP mb, string id)
        {
            string msg = "";
            VariableValue val = new VariableValue();
            Assert.True(mb.GetVar(new VariableInfo { UnitID = 1, VariableID = id }, ref val, ref msg), msg);
            return (int)val.IVal;
        }

        static VariableValue Intero(string id, short valore)
        {
            return new VariableValue { UnitID = 1, VariableID = id, TipoDati_Applicazione = Application_Type.ap_int, IVal = valore };
        }

        /// <summary>
        /// The handling job is stopped before the disconnect; neither result is checked.
        /// </summary>
        static void Chiudi(wt_modbus_TCPIP mb)
        {
            string msg = "";
            mb.StartHandlingJob(false, false, ref msg);
            mb.Disconnect(ref msg);
        }

        [Fact]
        public void TcpSynchReadStoresRegistersAndDecodesVariableAndWritesIt()
        {
            ModbusUnit mu = Unit(3);
            wt_modbus_TCPIP mb = Connect(mu);
            string msg = "";
            try
            {
                // Only a plausible range is checked, since the value comes from the instrument
                // service.
                Assert.InRange(Leggi(mb), 100, 900);
                Assert.NotEqual(ModbusUnit.UNITState.nolink, mu.State);
                // A write by function 16 (multiple registers) is confirmed by the reply's quantity.
                mu.Vars[0].WritingCmd = 16;
                Assert.True(mb.SetVars(new List<VariableValue> { new VariableValue { UnitID = 1, VariableID = "V1", TipoDati_Applicazione = Application_Type.ap_int, IVal = 950 } }, ref msg), msg);
                // Reading 950 back shows the write reached the instrument, not just the local
                // cache.
                Assert.Equal(950, Leggi(mb));
            }
            finally
            {
                Chiudi(mb);
            }
        }

        [Fact]
        public void TcpExceptionReplyReachesOnModBusError()
        {
            ModbusUnit mu = Unit(100);
            wt_modbus_TCPIP mb = Connect(mu);
            List<ErrInfo> errors = new List<ErrInfo>();
            // The event comes from another thread, so the list is locked both when added to and
            // when searched.
            mb.OnModBusError += i => { lock (errors) errors.Add(i); };
            string msg = "";
            try
            {
                // The result is not checked; only the error reported through the event matters
                // here.
                mb.SynchReadingJob(ref msg);
                // the stand-in answers a read from address 100 with exception 02 (illegal data address)
                lock (errors)
                    Assert.Contains(errors, e => e.ErrorMSG.Contains("function: 3") && e.ErrorMSG.EndsWith("exception: 2"));
            }
            finally
            {
                Chiudi(mb);
            }
        }

        [Fact]
        public void RtuStopBitsListedForSelectionAreTakenByThePort()
        {
            // The node panel's stop-bit list: each choice is assigned to the port as the engine does.
            wt_modbus_RTU_Serial_Synchro rtu = new wt_modbus_RTU_Serial_Synchro();
            // Each code the list offers must be assignable to the port without an exception; there
            // is no assertion beyond that.
            foreach (DataRow r in wt_modbus_RTU_Serial_Synchro.GetStopBits().Rows)
                rtu.Porta_StopBits = (StopBits)(int)r[wt_modbus_RTU_Serial_Synchro.MB_CODE];
            foreach (StopBits sb in wt_modbus_RTU_Serial_Synchro.sGetStopBits())
                rtu.Porta_StopBits = sb;
        }

        [Fact]
        public void TcpSynchReadWaitsForEveryReadingJob()
        {
            // Register 60 reads normally, while register 100 gets the exception reply.
            ModbusUnit mu = Unit(60, 100);
            wt_modbus_TCPIP mb = Connect(mu);
            string msg = "";
            try
            {
                // It still returns true; the second job's failure shows only in the unit's state.
                Assert.True(mb.SynchReadingJob(ref msg), msg);
                // The second job's read, answered with an exception, runs out of its retries and
                // marks the unit before SynchReadingJob returns.
                Assert.Equal(ModbusUnit.UNITState.nolink, mu.State);
            }
            finally
            {
                Chiudi(mb);
            }
        }

        [Fact]
        public void TcpRemoteWriteWhileSetVarsWaitsLeavesSetVarsItsConfirmation()
        {
            ModbusUnit mu = Unit(3);
            mu.Vars[0].WritingCmd = 16;
            // The handling job starts only once both writes are queued, so the remote write comes
            // while SetVars waits.
            wt_modbus_TCPIP mb = Connect(mu, false);
            string msg = "";
            try
            {
                string msgLocale = "";
                // SetVars waits for its confirmation, so it runs on a pool thread while the
                // handling job is still stopped.
                Task<bool> locale = Task.Run(() => mb.SetVars(new List<VariableValue> { new VariableValue { UnitID = 1, VariableID = "V1", TipoDati_Applicazione = Application_Type.ap_int, IVal = 640 } }, ref msgLocale));
                // Gives SetVars time to queue its write before the remote one.
                Thread.Sleep(300);
                byte err = 0;
                Task<bool> remoto = Task.Run(() => mb.WriteSingleFromRemote(1, 6, 4, 321, ref err));
                Thread.Sleep(300);
                Assert.True(mb.StartHandlingJob(true, false, ref msg), msg);
                // Result blocks until each task ends; both must succeed, each with its own
                // confirmation.
                Assert.True(remoto.Result, "remote write");
                Assert.True(locale.Result, "SetVars " + msgLocale);
                // V1 still holds 640, so the remote write did not change register 3.
                Assert.Equal(640, Leggi(mb));
            }
            finally
            {
                Chiudi(mb);
            }
        }

        [Fact]
        public void TcpSetVarsGroupsMultiWordVariableAndTheOneAfterIt()
        {
            // V2 spans registers 21 and 22, so V1, V2 and V3 make one write of registers 20 to 23.
            ModbusUnit mu = Unit(20, 21, 23);
            foreach (VariabileModBus v in mu.Vars)
                v.WritingCmd = 16;
            // V2 now covers registers 21 and 22, which closes the gap before V3 at register 23.
            mu.Vars[1].Word_bit = 2;
            wt_modbus_TCPIP mb = Connect(mu);
            string msg = "";
            try
            {
                // All three values in one call, grouped into one write.
                Assert.True(mb.SetVars(new List<VariableValue> { Intero("V1", 11), Intero("V2", 22), Intero("V3", 33) }, ref msg), msg);
                Leggi(mb);
                Assert.Equal(new[] { 11, 22, 33 }, new[] { Valore(mb, "V1"), Valore(mb, "V2"), Valore(mb, "V3") });
            }
            finally
            {
                Chiudi(mb);
            }
        }

        [Fact]
        public void TcpWritesBitVariableAndVariableWithWordCountZeroAsOneRegister()
        {
            // B is bit 3 of register 30 (read back through V1); V2 and V3 have a word count of 0.
            ModbusUnit mu = Unit(30, 31, 32);
            // A bit variable on register 30, the register V1 reads, with WritingCmd 16.
            mu.Vars.Add(new VariabileModBus { idVariabile = "B", NomeVariabile = "B", TipoDati_ModBus = ModBus_Type.TipoUINT,
                TipoDati_Applicazione = Application_Type.ap_bit, Registro = 30, Word_bit = 3, WritingCmd = 16 });
            // Word count 0 is still written as one register: 77 must come back in register 31.
            mu.Vars[1].Word_bit = 0;
            mu.Vars[2].Word_bit = 0;
            mu.Vars[2].WritingCmd = 16;
            wt_modbus_TCPIP mb = Connect(mu);
            string msg = "";
            try
            {
                Assert.True(mb.SetVar(new VariableInfo { UnitID = 1, VariableID = "B" }, new VariableValue { UnitID = 1, VariableID = "B", TipoDati_Applicazione = Application_Type.ap_bit, BVal = true }, ref msg), msg);
                Assert.True(mb.SetVar(new VariableInfo { UnitID = 1, VariableID = "V2" }, Intero("V2", 77), ref msg), msg);
                Assert.True(mb.SetVars(new List<VariableValue> { Intero("V3", 55) }, ref msg), msg);
                Leggi(mb);
                // Bit 3 alone gives 1 << 3 = 8 in register 30, as V1 reads it; 77 and 55 must land
                // in registers 31 and 32.
                Assert.Equal(new[] { 8, 77, 55 }, new[] { Valore(mb, "V1"), Valore(mb, "V2"), Valore(mb, "V3") });
            }
            finally
            {
                Chiudi(mb);
            }
        }
    }
}
