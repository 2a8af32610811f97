/*
 * Stand-in for the serial communication library that BLLibrary (Strumenti) calls, written from
 * those callers only, on System.IO.Ports.SerialPort: Comm opens the port named in its settings,
 * SendBuffer writes a frame and collects the reply in the background, raising OnReadBufferByte
 * once the expected number of bytes has arrived or OnErrorTimeOut when the wait runs out.
 */
using System;
using System.Collections;
using System.IO.Ports;
using System.Threading;
using COMLibrary.CommBaseClass;

namespace COMLibrary.CommBaseClass
{
    public class CommPortException : Exception
    {
        public CommPortException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>Port settings and the open/online state shared by the serial classes.</summary>
    public class CommBase
    {
        public enum Parity { None, Odd, Even, Mark, Space }
        public enum StopBits { One, OnePointFive, Two }
        /// <summary>How RTS/DTR are driven: held on, or used for hardware handshake.</summary>
        public enum HSOutput { Active, Handshake }
        public enum ASCII : byte { NUL = 0x00, DLE = 0x10, DC1 = 0x11 }

        public class CommBaseTermSettings
        {
            public string port = "COM1";
            public int baudRate = 9600;
            public int dataBits = 8;
            public Parity parity = Parity.None;
            public StopBits stopBits = StopBits.One;
            public HSOutput useRTS = HSOutput.Active;
            public HSOutput useDTR = HSOutput.Active;
            public bool txFlowCTS, txFlowDSR, txFlowX, rxFlowX, rxGateDSR, txWhenRxXoff;
            public ASCII XonChar = ASCII.DC1;
            public ASCII XoffChar = ASCII.NUL;
            public uint sendTimeoutMultiplier, sendTimeoutConstant;
            public int rxLowWater, rxHighWater;
            public int rxQueue, txQueue;
            public bool autoReopen, checkAllSends;
            // Terminal display options, kept for the callers; they do not change the line.
            public bool breakLineOnChar, showAsHex;
            public ASCII lineBreakChar = ASCII.NUL;
            public int charsInLine;
        }

        protected SerialPort _sp;

        public bool Online { get { return _sp != null && _sp.IsOpen; } }
    }
}

namespace COMLibrary
{
    public class Comm : CommBase
    {
        public delegate void ShowMessage(string msg);
        public delegate void CommEvent();
        public delegate void ReadBufferByte(ArrayList bytes);
        public delegate void ErrorTimeOut();

        public event ShowMessage OnShowMessage;
        public event CommEvent OnOpenChannel;
        public event CommEvent OnCloseChannel;
        public event ReadBufferByte OnReadBufferByte;
        public event ErrorTimeOut OnErrorTimeOut;

        public CommBaseTermSettings settings = new CommBaseTermSettings();
        /// <summary>When true a break on the line is not reported through OnShowMessage.</summary>
        public bool DisableShow_BreakMessage;

        public ArrayList DaiPorte()
        {
            return new ArrayList(SerialPort.GetPortNames());
        }

        /// <summary>Opens the port with the current settings; a failure is thrown as CommPortException.</summary>
        public bool Open()
        {
            if (Online)
                return true;
            try
            {
                _sp = new SerialPort(settings.port, settings.baudRate, (System.IO.Ports.Parity)(int)settings.parity,
                    settings.dataBits, settings.stopBits == StopBits.Two ? System.IO.Ports.StopBits.Two :
                    settings.stopBits == StopBits.OnePointFive ? System.IO.Ports.StopBits.OnePointFive : System.IO.Ports.StopBits.One);
                _sp.Handshake = settings.useRTS == HSOutput.Handshake ? Handshake.RequestToSend : Handshake.None;
                _sp.RtsEnable = settings.useRTS == HSOutput.Active;
                _sp.DtrEnable = true;
                _sp.PinChanged += (s, e) =>
                {
                    if (e.EventType == SerialPinChange.Break && !DisableShow_BreakMessage)
                        OnShowMessage?.Invoke("BREAK " + settings.port);
                };
                _sp.Open();
            }
            catch (Exception e)
            {
                _sp = null;
                throw new CommPortException("Port " + settings.port + ": " + e.Message, e);
            }
            OnOpenChannel?.Invoke();
            return true;
        }

        public void Close()
        {
            if (_sp != null)
            {
                _sp.Close();
                _sp = null;
                OnCloseChannel?.Invoke();
            }
        }

        /// <summary>
        /// Writes the frame and returns; in the background collects lenRisposta bytes of reply and
        /// raises OnReadBufferByte with them, or OnErrorTimeOut when timeoutMs passes first; nothing
        /// once the port is closed.
        /// </summary>
        public void SendBuffer(byte[] msg, int lenRisposta, int timeoutMs)
        {
            SerialPort sp = _sp;
            if (sp == null || !sp.IsOpen)
                throw new CommPortException("Port " + settings.port + " not open", null);
            sp.DiscardInBuffer();
            sp.Write(msg, 0, msg.Length);
            new Thread(() =>
            {
                ArrayList rx = new ArrayList();
                DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
                try
                {
                    while (rx.Count < lenRisposta && DateTime.Now < end)
                    {
                        sp.ReadTimeout = Math.Max(1, (int)(end - DateTime.Now).TotalMilliseconds);
                        try { rx.Add((byte)sp.ReadByte()); }
                        catch (TimeoutException) { }
                    }
                }
                catch (Exception e)
                {
                    if (sp.IsOpen)
                        OnShowMessage?.Invoke(e.Message);
                }
                // A port closed meanwhile raises nothing more: its reading ends with it.
                if (!sp.IsOpen)
                    return;
                if (rx.Count >= lenRisposta)
                    OnReadBufferByte?.Invoke(rx);
                else
                    OnErrorTimeOut?.Invoke();
            }) { IsBackground = true }.Start();
        }
    }
}
