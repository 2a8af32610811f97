/*
 * Stand-in for the Modbus TCP client library that wtProtocols (wt_modbus_TCPIP_Class) and
 * BLLibrary (Strumenti.SingleDeviceMonitoring) call, written from those callers only: ModbusCommand carries one
 * request, ModbusTcpCodec frames it (MBAP header + PDU), ModbusClient sends it through an
 * ICommClient, and IpClient (from Socket.GetClient) reads the replies off the socket and raises
 * OnResponseData with the whole frame from the transaction id on, or OnException with the
 * transaction id, function and exception code for an exception reply (function | 0x80) and when
 * the link fails.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using wtMBLibrary.Comm;
using wtMBLibrary.Comm.Client;
using wtMBLibrary.Protocols.Modbus;
using wtMBLibrary.Utils;

namespace wtMBLibrary.Protocols.Modbus
{
    /// <summary>One Modbus request: function code, transaction id, start register, count, values.</summary>
    public class ModbusCommand
    {
        public const byte FuncReadCoils = 1;
        public const byte FuncReadInputDiscretes = 2;
        public const byte FuncReadMultipleRegisters = 3;
        public const byte FuncReadInputRegisters = 4;
        public const byte FuncWriteCoil = 5;
        public const byte FuncWriteSingleRegister = 6;
        public const byte FuncWriteMultipleRegisters = 16;

        public const byte ErrorIllegalFunction = 1;
        public const byte ErrorIllegalDataAddress = 2;
        public const byte ErrorIllegalDataValue = 3;
        public const byte ErrorAcknowledge = 5;
        public const byte ErrorSlaveDeviceBusy = 6;
        public const byte ErrorNegativeAcknowledge = 7;
        public const byte ErrorMemoryParity = 8;
        // Faults found by the client itself, outside the Modbus exception codes.
        public const byte ErrorIllegalResponseLength = 0xF0;
        public const byte ExceptionConnectionLost = 0xF1;
        public const byte SendFail = 0xF2;

        public ModbusCommand(byte fc) { FunctionCode = fc; }

        public byte FunctionCode;
        public ushort TransId;
        public ushort Offset;
        public int Count;
        public ushort[] Data;
    }

    /// <summary>Modbus TCP framing: MBAP header (transaction id, protocol 0, length, unit id) + PDU.</summary>
    public class ModbusTcpCodec
    {
        public byte[] Encode(ModbusCommand cmd, byte unitId)
        {
            List<byte> pdu = new List<byte> { cmd.FunctionCode };
            AddWord(pdu, cmd.Offset);
            switch (cmd.FunctionCode)
            {
                case ModbusCommand.FuncWriteCoil:
                    AddWord(pdu, (ushort)(cmd.Data[0] != 0 ? 0xFF00 : 0));
                    break;
                case ModbusCommand.FuncWriteSingleRegister:
                    AddWord(pdu, cmd.Data[0]);
                    break;
                case ModbusCommand.FuncWriteMultipleRegisters:
                    AddWord(pdu, (ushort)cmd.Count);
                    pdu.Add((byte)(cmd.Count * 2));
                    for (int i = 0; i < cmd.Count; i++)
                        AddWord(pdu, cmd.Data[i]);
                    break;
                default:
                    AddWord(pdu, (ushort)cmd.Count);
                    break;
            }
            List<byte> frame = new List<byte>();
            AddWord(frame, cmd.TransId);
            AddWord(frame, 0);
            AddWord(frame, (ushort)(pdu.Count + 1));
            frame.Add(unitId);
            frame.AddRange(pdu);
            return frame.ToArray();
        }

        private static void AddWord(List<byte> l, ushort w)
        {
            l.Add((byte)(w >> 8));
            l.Add((byte)w);
        }
    }

    /// <summary>Driver of one unit: frames a command and hands it to the link.</summary>
    public class ModbusClient
    {
        private readonly ModbusTcpCodec _codec;
        public ModbusClient(ModbusTcpCodec codec) { _codec = codec; }

        public byte UnitID;
        public event Action<byte[]> OutgoingData;
        public event Action<byte[]> IncommingData;

        /// <summary>Sends the request and returns at once; the reply arrives through the link's events.</summary>
        public void ExecuteAsync(ICommClient client, ModbusCommand command)
        {
            byte[] frame = _codec.Encode(command, UnitID);
            OutgoingData?.Invoke(frame);
            client.Send(frame, command, data => IncommingData?.Invoke(data));
        }
    }
}

namespace wtMBLibrary.Utils
{
    /// <summary>Big-endian reader over a received frame.</summary>
    public class ByteArrayReader
    {
        private readonly byte[] _data;
        private int _pos;
        public ByteArrayReader(byte[] data) { _data = data; }

        public void Reset() { _pos = 0; }
        public byte ReadByte() { return _data[_pos++]; }
        public ushort ReadUInt16BE() { ushort w = (ushort)((_data[_pos] << 8) | _data[_pos + 1]); _pos += 2; return w; }
        public short ReadInt16BE() { return (short)ReadUInt16BE(); }
    }
}

namespace wtMBLibrary.Comm
{
    public class CommResponseData
    {
        /// <summary>The whole Modbus TCP frame, from the transaction id on.</summary>
        public ByteArrayReader IncomingData;
        /// <summary>The command this frame answers (null if none was pending with its id).</summary>
        public object UserData;
    }

    public class CommResponse
    {
        public CommResponseData Data = new CommResponseData();
    }
}

namespace wtMBLibrary.Comm.Client
{
    public interface ICommClient
    {
        void Send(byte[] frame, object userData, Action<byte[]> onReply);
    }
}

namespace wtMBLibrary.Net
{
    public static class SocketExtensions
    {
        public static ICommClient GetClient(this Socket socket) { return new IpClient(socket); }
    }

    /// <summary>A connected socket: sends frames and reads the replies on a background thread.</summary>
    public class IpClient : ICommClient
    {
        private readonly Socket _socket;
        private readonly Dictionary<ushort, KeyValuePair<object, Action<byte[]>>> _pending = new Dictionary<ushort, KeyValuePair<object, Action<byte[]>>>();

        public event Action<CommResponse> OnResponseData;
        public event Action<ushort, byte, byte> OnException;

        public IpClient(Socket socket)
        {
            _socket = socket;
            new Thread(ReadLoop) { IsBackground = true, Name = "IpClient" }.Start();
        }

        public void Send(byte[] frame, object userData, Action<byte[]> onReply)
        {
            ushort id = (ushort)((frame[0] << 8) | frame[1]);
            lock (_pending)
                _pending[id] = new KeyValuePair<object, Action<byte[]>>(userData, onReply);
            try
            {
                _socket.Send(frame);
            }
            catch (Exception)
            {
                OnException?.Invoke(id, frame[7], ModbusCommand.SendFail);
            }
        }

        private void ReadLoop()
        {
            try
            {
                while (true)
                {
                    byte[] head = ReadExact(6);
                    int len = (head[4] << 8) | head[5];
                    byte[] rest = ReadExact(len);
                    byte[] frame = new byte[6 + len];
                    Array.Copy(head, frame, 6);
                    Array.Copy(rest, 0, frame, 6, len);

                    ushort id = (ushort)((frame[0] << 8) | frame[1]);
                    KeyValuePair<object, Action<byte[]>> p;
                    lock (_pending)
                    {
                        if (_pending.TryGetValue(id, out p))
                            _pending.Remove(id);
                    }
                    p.Value?.Invoke(frame);
                    if ((frame[7] & 0x80) != 0)
                    {
                        OnException?.Invoke(id, (byte)(frame[7] & 0x7F), frame.Length > 8 ? frame[8] : (byte)0);
                        continue;
                    }
                    CommResponse r = new CommResponse();
                    r.Data.IncomingData = new ByteArrayReader(frame);
                    r.Data.UserData = p.Key;
                    OnResponseData?.Invoke(r);
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (SocketException e) when (e.SocketErrorCode == SocketError.Interrupted || e.SocketErrorCode == SocketError.OperationAborted || e.SocketErrorCode == SocketError.NotConnected)
            {
                // The socket was closed on this side (Disconnect): no connection lost to report.
            }
            catch (Exception)
            {
                OnException?.Invoke(0, 0, ModbusCommand.ExceptionConnectionLost);
            }
        }

        private byte[] ReadExact(int n)
        {
            byte[] buf = new byte[n];
            int got = 0;
            while (got < n)
            {
                int r;
                try
                {
                    r = _socket.Receive(buf, got, n - got, SocketFlags.None);
                }
                catch (SocketException e) when (e.SocketErrorCode == SocketError.TimedOut || e.SocketErrorCode == SocketError.WouldBlock)
                {
                    continue;
                }
                if (r == 0)
                    throw new SocketException((int)SocketError.ConnectionReset);
                got += r;
            }
            return buf;
        }
    }
}
