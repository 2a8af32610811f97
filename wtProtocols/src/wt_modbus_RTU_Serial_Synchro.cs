/*
 * Drives a Modbus RTU master over one SerialPort owned by the class, with one synchronous request
 * and reply per call. Static helpers list port names, baud rates, data bits, parity and stop bits
 * for setup screens, while the instance wraps the port settings and opens the port through Open or
 * Online. Each SendFn method clears the port buffers, builds a frame with BuildMessage (or by hand
 * for function 0x2B), writes it, reads the reply with GetResponse or GetResponse43, checks it with
 * CheckResponse and unpacks the data into the caller's array. Failures return false with an
 * exception code in errCode and readable text in modbusStatus. Local faults such as timeouts are
 * turned into exception frames by CreateErrorMSG, so they follow the same path as errors reported
 * by the device.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Data;

namespace wtProtocols
{
    /// <summary>
    /// Holds one serial port and all Modbus RTU state for it; an instance has no locking, so only
    /// one request may be in flight at a time.
    /// </summary>
    public class wt_modbus_RTU_Serial_Synchro
    {
        public const byte MODBUS_FUNCTION_READ_COILS = 0x01;
        public const byte MODBUS_FUNCTION_READ_DISCRETEINPUTS = 0x02;
        public const byte MODBUS_FUNCTION_READ_HOLDING_REG = 0x03;
        public const byte MODBUS_FUNCTION_READ_INPUT_REG = 0x04;
        public const byte MODBUS_FUNCTION_WRITE_COIL = 0x05;
        public const byte MODBUS_FUNCTION_WRITE_HOLDING_REG = 0x06;
        /// <summary>
        /// Function 0x0F (write multiple coils) has no constant here; SendF15 derives it as
        /// MODBUS_FUNCTION_WRITE_MULTIPLE_REG - 1.
        /// </summary>
        public const byte MODBUS_FUNCTION_WRITE_MULTIPLE_REG = 0x10;

        /// <summary>
        /// Not a device code: CreateErrorMSG puts it in a synthetic reply when the first byte read
        /// back does not match the addressed slave.
        /// </summary>
        public const byte EXCEPTION_AddFailt = 0x00;
        public const byte EXCEPTION_IllegalFunction = 0x01;
        public const byte EXCEPTION_IllegalDataAdr = 0x02;
        public const byte EXCEPTION_IllegalDataVal = 0x03;
        public const byte EXCEPTION_SlaveDeviceFailure = 0x04;
        public const byte EXCEPTION_Ack = 0x05;
        public const byte EXCEPTION_SlaveIsBusy = 0x06;
        public const byte EXCEPTION_GatePathUnavailable = 0x0A;
        /* ERRORI ODD - TRAP */
        public const byte EXCEPTION_ExceptionNotConnected = 0xfd;
        public const byte EXCEPTION_ExceptionConnectionLost = 0xfe;
        public const byte EXCEPTION_ExceptionTimeout = 0xff;
        /// <summary>
        /// ORed onto a function code to form the function byte of an exception reply, e.g. 0x03 |
        /// 0x80 = 0x83; GetResponse and the SendFn methods compare against this value.
        /// </summary>
        private const byte EXCEPTION_ExceptionOffset = 0x80;
        private const byte EXCEPTION_SendFailt = 100;
        public const byte EXCEPTION_ExceptionGeneric = 0xfe;
        /// <summary>
        /// Read Device ID codes passed as readdeviceidcode to SendF43_14 and copied into byte 3 of
        /// its request.
        /// </summary>
        public const byte READDEVICE_BASIC = 1;
        public const byte READDEVICE_REGULAR = 2;
        public const byte READDEVICE_EXTENDED = 3;

        /// <summary>
        /// Text describing the last Open, Close or SendFn outcome; each call overwrites it, and
        /// nothing clears it in between.
        /// </summary>
        public string modbusStatus;

        /// <summary>
        /// Column names shared by the DataTables from GetParity and GetStopBits: MB_NAME holds the
        /// display text and MB_CODE holds the enum value as an int.
        /// </summary>
        public const string MB_NAME = "Nome";
        public const string MB_CODE = "Codice";

        public static string[] GetPortNames()
        {
            return SerialPort.GetPortNames();
        }

        public static int[] GetBaudRates()
        {
            // Standard rates listed fastest first, for filling a selection list; the port itself
            // is not limited to these values.
            return new int[] { 38400, 19200, 9600, 4800, 2400, 1200 };
        }

        public static int[] GetDataBits()
        {
            return new int[] { 5, 6, 7, 8 };
        }

        /// <summary>
        /// Builds a two-column table for binding a list control, so a selected row's MB_CODE can be
        /// cast back to Parity before it is assigned to Porta_Parity.
        /// </summary>
        public static DataTable GetParity()
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add(MB_NAME, typeof(string));
            dt.Columns.Add(MB_CODE, typeof(int));
            dt.Rows.Add("Even", (Int32)Parity.Even);
            dt.Rows.Add("Mark", (Int32)Parity.Mark);
            dt.Rows.Add("None", (Int32)Parity.None);
            dt.Rows.Add("Odd", (Int32)Parity.Odd);
            dt.Rows.Add("Space", (Int32)Parity.Space);
            return (dt);
        }

        /// <summary>
        /// Same table layout as GetParity, with StopBits values in the MB_CODE column. None is not
        /// offered, as SerialPort takes no such setting.
        /// </summary>
        public static DataTable GetStopBits()
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            dt.Columns.Add(MB_NAME, typeof(string));
            dt.Columns.Add(MB_CODE, typeof(int));
            dt.Rows.Add("One", (Int32)StopBits.One);
            dt.Rows.Add("OnePointFive", (Int32)StopBits.OnePointFive);
            dt.Rows.Add("Two", (Int32)StopBits.Two);
            return (dt);
        }

        /* static version of functions */

        public static Parity[] sGetParity()
        {
            // Same members and order as the GetParity table, as plain enum values for callers that
            // need no DataTable.
            return new Parity[] { Parity.Even, Parity.Mark, Parity.None, Parity.Odd, Parity.Space };
        }

        public static StopBits[] sGetStopBits()
        {
            return new StopBits[] { StopBits.One, StopBits.OnePointFive, StopBits.Two };
        }

        /// <summary>
        /// Returns 1 when bit bitNumber (0 = least significant) of b is set, otherwise 0; e.g. b =
        /// 0x05 and bitNumber = 2 gives 1, and bitNumber = 1 gives 0.
        /// </summary>
        public static short GetBit(byte b, int bitNumber)
        {
            return (Int16)((b & (1 << bitNumber)) != 0 ? 1 : 0);
        }

        /// <summary>
        /// The one port that every request and reply passes through; Dispose sets it to null, after
        /// which every member that touches it will fail.
        /// </summary>
        SerialPort sp = new SerialPort();

        public wt_modbus_RTU_Serial_Synchro()
        {
            // Defaults of 1000 ms, which Porta_ReadTimeout and Porta_WriteTimeout report as 1
            // second.
            sp.ReadTimeout = 1000;
            sp.WriteTimeout = 1000;
        }

        ~wt_modbus_RTU_Serial_Synchro()
        {
            Dispose();
        }

        /// <summary>
        /// Closes the port before disposing it, then nulls sp so that a second call, including the
        /// one made by the finalizer, does nothing.
        /// </summary>
        public void Dispose()
        {
            if (sp != null)
            {
                Close();
                sp.Dispose();
                sp = null;
            }
        }



        /// <summary>
        /// The Porta_ properties pass straight through to sp, so settings made before Open are the
        /// ones Open() without arguments uses.
        /// </summary>
        public String Porta_Name
        {
            get { return sp.PortName; }
            set { sp.PortName = value; }
        }

        public int Porta_BaudRate
        {
            get { return sp.BaudRate; }
            set { sp.BaudRate = value; }
        }

        public int Porta_DataBits
        {
            get { return sp.DataBits; }
            set { sp.DataBits = value; }
        }

        public Parity Porta_Parity
        {
            get { return sp.Parity; }
            set { sp.Parity = value; }
        }
        public StopBits Porta_StopBits
        {
            get { return sp.StopBits; }
            set { sp.StopBits = value; }
        }

        /// <summary>
        /// Exposed in whole seconds, while SerialPort works in milliseconds; the getter divides by
        /// integer division, so 1500 ms reads back as 1.
        /// </summary>
        public int Porta_ReadTimeout
        {
            get { return sp.ReadTimeout / 1000; }
            set { sp.ReadTimeout = value * 1000; }
        }

        public int Porta_WriteTimeout
        {
            get { return sp.WriteTimeout / 1000; }
            set { sp.WriteTimeout = value * 1000; }
        }

        /// <summary>
        /// Reading this property opens the port when it is closed, so it has a side effect, and a
        /// failed open leaves the reason in modbusStatus.
        /// </summary>
        public bool Online
        {
            get
            {
                if (sp.IsOpen)
                    return true;
                else
                    return Open();
            }
        }

        /// <summary>
        /// Returns true only when this call opened the port; an already open port gives false with
        /// the "already opened" text, even though the port is usable.
        /// </summary>
        public bool Open()
        {
            if (!sp.IsOpen)
            {
                try
                {
                    sp.Open();
                }
                catch (Exception ex)
                {
                    modbusStatus = "Error opening " + sp.PortName + ": " + ex.Message;
                    return false;
                }
                modbusStatus = sp.PortName + " opened successfully";
                return true;
            }
            modbusStatus = sp.PortName + " already opened";
            return false;

        }

        /// <summary>
        /// Applies all settings and opens the port only when it is closed; when it is already open
        /// nothing is changed, and the call returns false. Timeouts are given in seconds and stored
        /// as milliseconds.
        /// </summary>
        public bool Open(string portName, int baudRate, int databits, Parity parity, StopBits stopBits, int iReadSecondTimeout, int iWritesecondTimeOut)
        {
            if (!sp.IsOpen)
            {
                sp.PortName = portName;
                sp.BaudRate = baudRate;
                sp.DataBits = databits;
                sp.Parity = parity;
                sp.StopBits = stopBits;
                sp.ReadTimeout = 1000 * iReadSecondTimeout;
                sp.WriteTimeout = 1000 * iWritesecondTimeOut;
                try
                {
                    sp.Open();
                }
                catch (Exception ex)
                {
                    modbusStatus = "Error opening " + portName + ": " + ex.Message;
                    return false;
                }
                modbusStatus = portName + " opened successfully";
                return true;
            }
            modbusStatus = portName + " already opened";
            return false;
        }

        /// <summary>
        /// Returns false both when closing throws and when the port was not open; modbusStatus
        /// tells the two cases apart.
        /// </summary>
        public bool Close()
        {
            if (sp.IsOpen)
            {
                try
                {
                    sp.Close();
                }
                catch (Exception ex)
                {
                    modbusStatus = "Error closing " + sp.PortName + ": " + ex.Message;
                    return false;
                }
                modbusStatus = sp.PortName + " closed successfully";
                return true;
            }
            modbusStatus = sp.PortName + " is not open";
            return false;
        }

        /// <summary>
        /// Computes the standard Modbus CRC-16 (start 0xFFFF, reflected polynomial 0xA001) over
        /// every byte except the last two, which are the slots the CRC is written into; e.g. the
        /// frame {0x01, _, _} yields 0x807E, giving CRC[0] = 0x7E and CRC[1] = 0x80.
        /// </summary>
        private void GetCRC(byte[] message, ref byte[] CRC)
        {
            //Function expects a modbus message of any length as well as a 2 byte CRC array in which to 
            //return the CRC values:

            ushort CRCFull = 0xFFFF;
            byte CRCHigh = 0xFF, CRCLow = 0xFF;
            char CRCLSB;
            // Skipping the trailing two bytes lets the same routine build a CRC for an outgoing
            // frame and recompute it for a received frame whose CRC is already present.
            for (int i = 0; i < (message.Length) - 2; i++)
            {
                CRCFull = (ushort)(CRCFull ^ message[i]);

                for (int j = 0; j < 8; j++)
                {
                    // Shift right one bit at a time; when the bit shifted out was 1, XOR in the
                    // polynomial.
                    CRCLSB = (char)(CRCFull & 0x0001);
                    CRCFull = (ushort)((CRCFull >> 1) & 0x7FFF);

                    if (CRCLSB == 1)
                        CRCFull = (ushort)(CRCFull ^ 0xA001);
                }
            }
            // Modbus sends the CRC low byte first, so CRC[0] is the low byte and CRC[1] the high
            // byte; callers copy them in that order to the end of the frame.
            CRC[1] = CRCHigh = (byte)((CRCFull >> 8) & 0xFF);
            CRC[0] = CRCLow = (byte)(CRCFull & 0xFF);
        }

        /// <summary>
        /// Fills the fixed header of a request: slave address, function, start address big-endian,
        /// optional count big-endian, and the CRC in the last two bytes of whatever length message
        /// has. For example, address 1, function 3, start 0x0010 and 2 registers give 01 03 00 10
        /// 00 02 followed by the CRC.
        /// </summary>
        private void BuildMessage(byte address, byte type, ushort start, ushort registers, ref byte[] message)
        {
            //Array to receive CRC bytes:
            byte[] CRC = new byte[2];

            message[0] = address;
            message[1] = type;
            message[2] = (byte)(start >> 8);
            message[3] = (byte)start;
            // A count of 0 leaves bytes 4 and 5 as they are, so SendF5 and SendF6 fill in their
            // value there before calling and it is kept.
            if (registers > 0)
            {
                message[4] = (byte)(registers >> 8);
                message[5] = (byte)registers;
            }
            // The CRC is computed last, so any payload bytes a caller put in the message
            // beforehand (SendF15, SendF16) are included.
            GetCRC(message, ref CRC);
            message[message.Length - 2] = CRC[0];
            message[message.Length - 1] = CRC[1];
        }

        /// <summary>
        /// Recomputes the CRC over all but the last two bytes and compares it with the received low
        /// and high bytes; this also holds for the synthetic frames from CreateErrorMSG, since they
        /// carry a valid CRC.
        /// </summary>
        private bool CheckResponse(byte[] response)
        {
            //Perform a basic CRC check:
            byte[] CRC = new byte[2];
            GetCRC(response, ref CRC);
            if (CRC[0] == response[response.Length - 2] && CRC[1] == response[response.Length - 1])
                return true;
            else
                return false;
        }

        /// <summary>
        /// Replaces response with a 5-byte exception frame (address, errorcode, exceptioncode, CRC)
        /// so that local failures pass CheckResponse and reach callers through response[2] like a
        /// device exception.
        /// </summary>
        private void CreateErrorMSG(byte address, byte errorcode, byte exceptioncode, ref byte[] response)
        {
            byte[] CRC = new byte[2];
            /* ridimensiona response dimensione standard ERROR message */
            Array.Resize<byte>(ref response, 5);
            // Array.Resize gives the caller a new array through ref, so the buffer the caller
            // allocated is not the one it reads afterwards.
            response[0] = address;
            response[1] = errorcode;
            response[2] = exceptioncode;
            GetCRC(response, ref CRC);
            response[3] = CRC[0];
            response[4] = CRC[1];
        }

        /// <summary>
        /// Reads exactly response.Length bytes one at a time, each one bounded by ReadTimeout.
        /// Returns false with a synthetic frame when the address does not match or the port fails,
        /// and true when all bytes arrived.
        /// </summary>
        private bool GetResponse(byte address, byte errorcode, ref byte[] response)
        {
            bool bReturn = true;
            try
            {
                // The bound is re-read on every pass, so the resize to 5 bytes below shortens the
                // read to just the exception code and CRC.
                for (int i = 0; i < response.Length && bReturn; i++)
                {
                    response[i] = (byte)sp.ReadByte();
                    if (i == 0)
                    {
                        // A reply from another slave ends the read at once; the frame is rebuilt
                        // with EXCEPTION_AddFailt.
                        if (response[0] != address)
                        {
                            CreateErrorMSG(address, errorcode, EXCEPTION_AddFailt, ref response);
                            bReturn = false;
                        }
                    }
                    else if (i == 1 && response[i] == errorcode)
                    { /* ridimensiona response dimensione standard ERROR message*/
                        // An exception reply is always 5 bytes: address, function | 0x80,
                        // exception code and two CRC bytes.
                        Array.Resize<byte>(ref response, 5);
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // SerialPort throws InvalidOperationException when the port is not open, which is
                // reported as EXCEPTION_ExceptionNotConnected (0xFD).
                CreateErrorMSG(address, errorcode, EXCEPTION_ExceptionNotConnected, ref response);
                bReturn = false;
            }
            catch (TimeoutException)
            {
                // A slave that goes quiet or sends fewer bytes than expected ends up here and is
                // reported as EXCEPTION_ExceptionTimeout (0xFF).
                CreateErrorMSG(address, errorcode, EXCEPTION_ExceptionTimeout, ref response);
                bReturn = false;
            }
            catch (Exception)
            {
                CreateErrorMSG(address, errorcode, EXCEPTION_ExceptionGeneric, ref response);
                bReturn = false;
            }
            return bReturn;
        }

        /// <summary>
        /// Reads a Read Device Identification reply whose length is only known while reading: eight
        /// header bytes, then a list of objects each with id, length and value, then the CRC. The
        /// 10-byte buffer from the caller is grown as each object arrives.
        /// </summary>
        private bool GetResponse43(byte address, byte errorcode, ref byte[] response)
        {
            bool bReturn = true;
            try
            {
                bool lungnota = true;
                // The first eight bytes are address, function, MEI type, read code, conformity
                // level, more-follows flag, next object id and object count; the two spare bytes
                // are kept for the CRC.
                for (int i = 0; i < response.Length - 2 && bReturn; i++)
                {
                    response[i] = (byte)sp.ReadByte();
                    if (i == 0)
                    {
                        if (response[0] != address)
                        {
                            CreateErrorMSG(address, errorcode, EXCEPTION_AddFailt, ref response);
                            bReturn = false;
                            lungnota = false;
                        }
                    }
                    else if (i == 1 && response[i] == errorcode)
                    { /* ridimensiona response dimensione standard ERROR message */
                        Array.Resize<byte>(ref response, 5);
                        lungnota = false;
                    }
                }
                if (bReturn)
                {
                    // Objects start right after the header at index 8; an exception reply has its
                    // CRC at index 3.
                    int offBuffer = lungnota ? 8 : 3;
                    if (lungnota)
                    {
                        /* end 5 byte - read Number of conformity level */
                        for (byte indLoop = 0; indLoop < response[7]; indLoop++)
                        {
                            // Each object adds two bytes for its id and length, then as many bytes
                            // as the length just read. For example, one object of length 3 grows
                            // the buffer from 10 to 15 bytes, so the data fills indexes 8 to 12.
                            Array.Resize<byte>(ref response, response.Length + 2);
                            response[offBuffer++] = (byte)sp.ReadByte();
                            byte lunLoop = (byte)sp.ReadByte();
                            response[offBuffer++] = lunLoop;
                            Array.Resize<byte>(ref response, response.Length + response[offBuffer - 1]);
                            for (int lLoop = 0; lLoop < lunLoop; lLoop++)
                            {
                                response[offBuffer++] = (byte)sp.ReadByte();
                            }
                        }
                    }
                    // The CRC always fills the last two slots, which are the two spare bytes of
                    // the first allocation, pushed to the end by every resize.
                    response[offBuffer++] = (byte)sp.ReadByte();
                    response[offBuffer++] = (byte)sp.ReadByte();
                }
            }
            catch (InvalidOperationException)
            {
                CreateErrorMSG(address, errorcode, EXCEPTION_ExceptionNotConnected, ref response);
                bReturn = false;
            }
            catch (TimeoutException)
            {
                CreateErrorMSG(address, errorcode, EXCEPTION_ExceptionTimeout, ref response);
                bReturn = false;
            }
            catch (Exception)
            {
                CreateErrorMSG(address, errorcode, EXCEPTION_ExceptionGeneric, ref response);
                bReturn = false;
            }
            return bReturn;
        }

        /// <summary>
        /// Reads coils (function 0x01). values receives one 0 or 1 per coil and must be allocated
        /// by the caller; bits past values.Length are dropped.
        /// </summary>
        public bool SendF1(byte address, UInt16 start, ushort coils, ref Int16[] values, ref byte errCode)
        {
            bool bReturn = true;
            if (sp.IsOpen)
            {
                //Clear in/out buffers:
                sp.DiscardOutBuffer();
                // Discarding stale bytes before the request keeps leftovers of an earlier exchange
                // from being taken as the reply's first bytes.
                sp.DiscardInBuffer();
                byte[] message = new byte[8];
                // Reply size is 5 plus one byte per 8 coils, rounded up; e.g. 10 coils need 2 data
                // bytes, so 7 bytes: address, function, byte count, 2 data bytes and the CRC.
                byte[] response = new byte[5 + (coils / 8 + (coils % 8 > 0 ? 1 : 0))];
                BuildMessage(address, MODBUS_FUNCTION_READ_COILS, start, coils, ref message);
                //Send Modbus message to Serial Port:
                try
                {
                    sp.Write(message, 0, 8);
                    // The exception function code is passed so that GetResponse can shrink the
                    // buffer when the slave answers with an exception.
                    if (GetResponse(address, MODBUS_FUNCTION_READ_COILS | EXCEPTION_ExceptionOffset, ref response))
                    {
                        //Response received from slave
                        //Check the CRC and length of data recieved equals expected length+5:
                        if (CheckResponse(response))
                        {
                            //Check The only error messages returned are invalid address, wrong func, or slave busy.
                            if (response[1] == (MODBUS_FUNCTION_READ_COILS | EXCEPTION_ExceptionOffset))
                            {
                                // A valid exception frame from the slave: the device's exception
                                // code becomes errCode.
                                errCode = response[2];
                                modbusStatus = "Modbus exception code " + response[2];
                                bReturn = false;
                            }
                            else
                            {/* tutto verificato response['OK']*/
                                // response[2] is the byte count sent by the slave, and bits are
                                // unpacked least significant first, so bit s of data byte d is
                                // coil d * 8 + s.
                                for (int d = 0; d < response[2]; d++)
                                {
                                    for (int s = 0; s < 8 && (((d * 8) + s) < values.Length); s++)
                                    {
                                        values[(d * 8) + s] = GetBit(response[3 + d], s);
                                    }
                                }
                                modbusStatus = "Read successful";
                                bReturn = true;
                            }
                        }
                        else
                        {
                            // A CRC mismatch is reported through errCode as EXCEPTION_Ack, with
                            // "CRC error" in modbusStatus.
                            errCode = EXCEPTION_Ack;
                            modbusStatus = "CRC error";
                            bReturn = false;
                        }
                    }
                    else
                    {/* non dovrebbe rientrare qua, ma comunque.... */
                        // After a false return, response is a synthetic frame from CreateErrorMSG,
                        // so response[2] holds the local code (address mismatch, not connected,
                        // timeout or generic).
                        errCode = response[2];
                        modbusStatus = "Error in Receive message";
                        bReturn = false;
                    }
                }
                catch (Exception e)
                {
                    // Write failures and anything else thrown outside GetResponse end here.
                    errCode = EXCEPTION_ExceptionGeneric;
                    modbusStatus = "Error in read event: " + e.Message;
                    bReturn = false;
                }
            }
            else
            {
                // No request is sent when the port is closed; the caller has to call Open or read
                // Online first.
                errCode = EXCEPTION_ExceptionConnectionLost;
                modbusStatus = "Serial port not open";
                bReturn = false;
            }
            return bReturn;
        }

        /// <summary>
        /// Reads discrete inputs (function 0x02) with the same framing, sizing and bit unpacking as
        /// SendF1.
        /// </summary>
        public bool SendF2(byte address, UInt16 start, ushort inputs, ref Int16[] values, ref byte errCode)
        {
            bool bReturn = true;
            if (sp.IsOpen)
            {
                //Clear in/out buffers:
                sp.DiscardOutBuffer();
                sp.DiscardInBuffer();
                byte[] message = new byte[8];
                byte[] response = new byte[5 + (inputs / 8 + (inputs % 8 > 0 ? 1 : 0))];
                BuildMessage(address, MODBUS_FUNCTION_READ_DISCRETEINPUTS, start, inputs, ref message);
                //Send Modbus message to Serial Port:
                try
                {
                    sp.Write(message, 0, 8);
                    if (GetResponse(address, MODBUS_FUNCTION_READ_DISCRETEINPUTS | EXCEPTION_ExceptionOffset, ref response))
                    {
                        //Response received from slave
                        //Check the CRC and length of data recieved equals expected length+5:
                        if (CheckResponse(response))
                        {
                            //Check for Modbus error code 0x82 
                            if (response[1] == (MODBUS_FUNCTION_READ_DISCRETEINPUTS | EXCEPTION_ExceptionOffset))
                            {
                                errCode = response[2];
                                modbusStatus = "Modbus exception code " + response[2];
                                bReturn = false;
                            }
                            else
                            {/* tutto verificato response['OK']*/
                                for (int d = 0; d < response[2]; d++)
                                {
                                    for (int s = 0; s < 8 && (((d * 8) + s) < values.Length); s++)
                                    {
                                        values[(d * 8) + s] = GetBit(response[3 + d], s);
                                    }
                                }
                                modbusStatus = "Read successful";
                                bReturn = true;
                            }
                        }
                        else
                        {
                            errCode = EXCEPTION_Ack;
                            modbusStatus = "CRC error";
                            bReturn = false;
                        }
                    }
                    else
                    {/* non dovrebbe rientrare qua, ma comunque.... */
                        errCode = response[2];
                        modbusStatus = "Error in Receive message";
                        bReturn = false;
                    }

                }
                catch (Exception e)
                {
                    errCode = EXCEPTION_ExceptionGeneric;
                    modbusStatus = "Error in read event: " + e.Message;
                    bReturn = false;
                }
            }
            else
            {
                errCode = EXCEPTION_ExceptionConnectionLost;
                modbusStatus = "Serial port not open";
                bReturn = false;
            }
            return bReturn;
        }

        /// <summary>
        /// Reads holding registers (function 0x03) into values, one Int16 per register; values must
        /// hold at least registers entries.
        /// </summary>
        public bool SendF3(byte address, UInt16 start, UInt16 registers, ref Int16[] values, ref byte errCode)
        {
            bool bReturn = true;
            if (sp.IsOpen)
            {
                //Clear in/out buffers:
                sp.DiscardOutBuffer();
                sp.DiscardInBuffer();
                byte[] message = new byte[8];
                // Reply is address, function, byte count, two bytes per register and the CRC; e.g.
                // 2 registers need 9 bytes.
                byte[] response = new byte[5 + 2 * registers];
                //Build outgoing modbus message:
                BuildMessage(address, MODBUS_FUNCTION_READ_HOLDING_REG, start, registers, ref message);
                //Send Modbus message to Serial Port:
                try
                {
                    sp.Write(message, 0, message.Length);
                    if (GetResponse(address, MODBUS_FUNCTION_READ_HOLDING_REG | EXCEPTION_ExceptionOffset, ref response))
                    {
                        //Response received from slave
                        //Check the CRC and length of data recieved equals expected length+5:
                        if (CheckResponse(response))
                        {
                            if (response[1] == (MODBUS_FUNCTION_READ_HOLDING_REG | EXCEPTION_ExceptionOffset))
                            {
                                errCode = response[2];
                                modbusStatus = "Modbus exception code " + response[2];
                                bReturn = false;
                            }
                            else
                            {
                                // (Length - 5) / 2 equals the requested register count, because
                                // GetResponse only returns true after reading the full buffer.
                                for (int d = 0; d < (response.Length - 5) / 2; d++)
                                {
                                    // Registers are big-endian: high byte shifted up, then low
                                    // byte added. Bytes 0x12 0x34 give 0x1234, and 0xFF 0xFF give
                                    // -256 + 255 = -1, since the result is signed.
                                    values[d] = response[(2 * d) + 3];
                                    values[d] <<= 8;
                                    values[d] += response[(2 * d) + 4];
                                }
                                modbusStatus = "Read successful";
                                bReturn = true;
                            }
                        }
                        else
                        {
                            errCode = EXCEPTION_Ack;
                            modbusStatus = "CRC error";
                            bReturn = false;
                        }
                    }
                    else
                    {
                        errCode = response[2];
                        modbusStatus = "Error in Receive message";
                        bReturn = false;
                    }
                }
                catch (Exception e)
                {
                    errCode = EXCEPTION_ExceptionGeneric;
                    modbusStatus = "Error in read event: " + e.Message;
                    bReturn = false;
                }
            }
            else
            {
                errCode = EXCEPTION_ExceptionConnectionLost;
                modbusStatus = "Serial port not open";
                bReturn = false;
            }
            return bReturn;
        }

        /// <summary>
        /// Reads input registers (function 0x04) with the same framing and big-endian unpacking as
        /// SendF3.
        /// </summary>
        public bool SendF4(byte address, UInt16 start, UInt16 registers, ref Int16[] values, ref byte errCode)
        {
            bool bReturn = true;
            if (sp.IsOpen)
            {
                //Clear in/out buffers:
                sp.DiscardOutBuffer();
                sp.DiscardInBuffer();
                byte[] message = new byte[8];
                byte[] response = new byte[5 + 2 * registers];
                //Build outgoing modbus message:
                BuildMessage(address, MODBUS_FUNCTION_READ_INPUT_REG, start, registers, ref message);
                //Send modbus message to Serial Port:
                try
                {
                    sp.Write(message, 0, message.Length);
                    if (GetResponse(address, MODBUS_FUNCTION_READ_INPUT_REG | EXCEPTION_ExceptionOffset, ref response))
                    {
                        //Response received from slave
                        //Check the CRC and length of data recieved equals expected length+5:
                        if (CheckResponse(response))
                        {
                            //Check for Modbus error code 0x84 
                            if (response[1] == (MODBUS_FUNCTION_READ_INPUT_REG | EXCEPTION_ExceptionOffset))
                            {
                                errCode = response[2];
                                modbusStatus = "Modbus exception code " + response[2];
                                bReturn = false;
                            }
                            //Evaluate returned values and move to the values array:
                            else
                            {
                                for (int d = 0; d < (response.Length - 5) / 2; d++)
                                {
                                    values[d] = response[(2 * d) + 3];
                                    values[d] <<= 8;
                                    values[d] += response[(2 * d) + 4];
                                }
                                modbusStatus = "Read successful";
                                bReturn = true;
                            }
                        }
                        else
                        {
                            errCode = EXCEPTION_Ack;
                            modbusStatus = "CRC error";
                            bReturn = false;
                        }
                    }
                    else
                    {
                        errCode = response[2];
                        modbusStatus = "Error in Receive message";
                        bReturn = false;
                    }
                }
                catch (Exception e)
                {
                    errCode = EXCEPTION_ExceptionGeneric;
                    modbusStatus = "Error in read event: " + e.Message;
                    bReturn = false;
                }
            }
            else
            {
                errCode = EXCEPTION_ExceptionConnectionLost;
                modbusStatus = "Serial port not open";
                bReturn = false;
            }
            return bReturn;
        }

        /// <summary>
        /// Writes one coil (function 0x05); any non-zero value switches it on.
        /// </summary>
        public bool SendF5(byte address, UInt16 start, Int16 value, ref byte errCode)
        {
            bool bReturn = true;
            if (sp.IsOpen)
            {
                //Clear in/out buffers:
                sp.DiscardOutBuffer();
                sp.DiscardInBuffer();
                byte[] message = new byte[8];
                // A successful reply echoes the 8-byte request.
                byte[] response = new byte[8];
                //Function 5 writing - either 0x0000 or 0xff00
                message[4] = (byte)(value == 0 ? 0 : 255);
                message[5] = 0;
                //Build outgoing message:
                BuildMessage(address, MODBUS_FUNCTION_WRITE_COIL, start, 0, ref message);
                //Send modbus message to Serial Port:
                try
                {
                    sp.Write(message, 0, message.Length);
                    if (GetResponse(address, MODBUS_FUNCTION_WRITE_COIL | EXCEPTION_ExceptionOffset, ref response))
                    {
                        if (CheckResponse(response))
                        {
                            //Check for Modbus error code 0x85
                            if (response[1] == (MODBUS_FUNCTION_WRITE_COIL | EXCEPTION_ExceptionOffset))
                            {
                                errCode = response[2];
                                modbusStatus = "Modbus exception code " + response[2];
                                bReturn = false;
                            }
                            else
                            {
                                modbusStatus = "Write successful";
                                bReturn = true;
                            }
                        }
                        else
                        {
                            errCode = EXCEPTION_Ack;
                            modbusStatus = "CRC error";
                            bReturn = false;
                        }
                    }
                    else
                    {
                        errCode = response[2];
                        modbusStatus = "Error in Receive message";
                        bReturn = false;
                    }
                }
                catch (Exception e)
                {
                    errCode = EXCEPTION_ExceptionGeneric;
                    modbusStatus = "Error in write event: " + e.Message;
                    bReturn = false;
                }
            }
            else
            {
                errCode = EXCEPTION_ExceptionConnectionLost;
                modbusStatus = "Serial port not open";
                bReturn = false;
            }
            return bReturn;
        }

        /// <summary>
        /// Writes one holding register (function 0x06); the reply is an 8-byte echo.
        /// </summary>
        public bool SendF6(byte address, UInt16 start, Int16 value, ref byte errCode)
        {
            bool bReturn = true;
            if (sp.IsOpen)
            {
                //Clear in/out buffers:
                sp.DiscardOutBuffer();
                sp.DiscardInBuffer();
                byte[] message = new byte[8];
                byte[] response = new byte[8];
                //Function 6 writing - single register (value):
                message[4] = (byte)(value >> 8);
                message[5] = (byte)(value);
                //Building outgoing modbus message:
                BuildMessage(address, MODBUS_FUNCTION_WRITE_HOLDING_REG, start, 0, ref message);
                //Send modbus message to Serial Port:
                try
                {
                    sp.Write(message, 0, message.Length);
                    if (GetResponse(address, MODBUS_FUNCTION_WRITE_HOLDING_REG | EXCEPTION_ExceptionOffset, ref response))
                    {
                        if (CheckResponse(response))
                        {
                            /* Check for Modbus error code 0x86 */
                            if (response[1] == (MODBUS_FUNCTION_WRITE_HOLDING_REG | EXCEPTION_ExceptionOffset))
                            {
                                errCode = response[2];
                                modbusStatus = "Modbus exception code " + response[2];
                                bReturn = false;
                            }
                            else
                            {
                                modbusStatus = "Write successful";
                                bReturn = true;
                            }
                        }
                        else
                        {
                            errCode = EXCEPTION_Ack;
                            modbusStatus = "CRC error";
                            bReturn = false;
                        }
                    }
                    else
                    {
                        errCode = response[2];
                        modbusStatus = "Error in Receive message";
                        bReturn = false;
                    }
                }
                catch (Exception e)
                {
                    errCode = EXCEPTION_ExceptionGeneric;
                    modbusStatus = "Error in write event: " + e.Message;
                    bReturn = false;
                }
            }
            else
            {
                errCode = EXCEPTION_ExceptionConnectionLost;
                modbusStatus = "Serial port not open";
                bReturn = false;
            }
            return bReturn;
        }

        /// <summary>
        /// Writes registers consecutive registers from values (function 0x10); values must hold at
        /// least that many entries, and the reply is 8 bytes.
        /// </summary>
        public bool SendF16(byte address, UInt16 start, UInt16 registers, Int16[] values, ref byte errCode)
        {
            bool bReturn = true;
            if (sp.IsOpen)
            {
                //Clear in/out buffers:
                sp.DiscardOutBuffer();
                sp.DiscardInBuffer();
                // Seven header bytes (address, function, start, count, byte count), two bytes per
                // register and two CRC bytes; e.g. 2 registers give 13 bytes.
                byte[] message = new byte[9 + 2 * registers];
                byte[] response = new byte[8];
                //Building outgoing modbus message:
                message[6] = (byte)(registers * 2);
                for (int d = 0; d < registers; d++)
                {
                    message[7 + 2 * d] = (byte)(values[d] >> 8);
                    message[8 + 2 * d] = (byte)(values[d]);
                }
                // BuildMessage then fills bytes 0 to 5 and the CRC, leaving the byte count and
                // data written above untouched.
                BuildMessage(address, MODBUS_FUNCTION_WRITE_MULTIPLE_REG, start, registers, ref message);
                //Send modbus message to Serial Port:
                try
                {
                    sp.Write(message, 0, message.Length);
                    if (GetResponse(address, MODBUS_FUNCTION_WRITE_MULTIPLE_REG | EXCEPTION_ExceptionOffset, ref response))
                    {
                        if (CheckResponse(response))
                        {
                            if (response[1] == (MODBUS_FUNCTION_WRITE_MULTIPLE_REG | EXCEPTION_ExceptionOffset))
                            {
                                errCode = response[2];
                                modbusStatus = "Modbus exception code " + response[2];
                                bReturn = false;
                            }
                            else
                            {
                                modbusStatus = "Write successful";
                                bReturn = true;
                            }
                        }
                        else
                        {
                            errCode = EXCEPTION_Ack;
                            modbusStatus = "CRC error";
                            bReturn = false;
                        }
                    }
                    else
                    {
                        errCode = response[2];
                        modbusStatus = "Error in Receive message";
                        bReturn = false;
                    }
                }
                catch (Exception e)
                {
                    errCode = EXCEPTION_ExceptionGeneric;
                    modbusStatus = "Error in write event: " + e.Message;
                    bReturn = false;
                }
            }
            else
            {
                errCode = EXCEPTION_ExceptionConnectionLost;
                modbusStatus = "Serial port not open";
                bReturn = false;
            }
            return bReturn;
        }

        /// <summary>
        /// Writes coils consecutive coils (function 0x0F) from values, where only entries equal to
        /// 1 switch a coil on and any other value counts as off.
        /// </summary>
        public bool SendF15(byte address, UInt16 start, UInt16 coils, Int16[] values, ref byte errCode)
        {
            bool bReturn = true;
            if (sp.IsOpen)
            {
                // Number of data bytes, 8 coils per byte rounded up; e.g. 10 coils need 2.
                int num_byte = (coils / 8) + (coils % 8 > 0 ? 1 : 0);
                //Clear in/out buffers:
                sp.DiscardOutBuffer();
                sp.DiscardInBuffer();
                byte[] message = new byte[9 + num_byte];
                byte[] response = new byte[8];
                //Building outgoing modbus message:
                message[6] = (byte)num_byte;
                for (int d = 0; d < num_byte; d++)
                {
                    message[7 + d] = 0;
                    for (UInt16 s = 0; s < 8; s++)
                    {
                        // Packs coil d * 8 + s into bit s of data byte d, least significant first;
                        // values {1, 0, 1, 1} give 0x0D. Positions past values.Length stay 0.
                        message[7 + d] += (byte)(((d * 8) + s < values.Length && values[(d * 8) + s] == 1) ? Math.Pow(2, s) : 0);
                    }
                }
                // MODBUS_FUNCTION_WRITE_MULTIPLE_REG - 1 is 0x0F; the same expression ORed with
                // 0x80 gives the exception code 0x8F used below.
                BuildMessage(address, MODBUS_FUNCTION_WRITE_MULTIPLE_REG - 1, start, coils, ref message);
                //Send modbus message to Serial Port:
                try
                {
                    sp.Write(message, 0, message.Length);
                    if (GetResponse(address, MODBUS_FUNCTION_WRITE_MULTIPLE_REG - 1 | EXCEPTION_ExceptionOffset, ref response))
                    {
                        if (CheckResponse(response))
                        {
                            if (response[1] == (MODBUS_FUNCTION_WRITE_MULTIPLE_REG - 1 | EXCEPTION_ExceptionOffset))
                            {
                                errCode = response[2];
                                modbusStatus = "Modbus exception code " + response[2];
                                bReturn = false;
                            }
                            else
                            {
                                modbusStatus = "Write successful";
                                bReturn = true;
                            }
                        }
                        else
                        {
                            errCode = EXCEPTION_Ack;
                            modbusStatus = "CRC error";
                            bReturn = false;
                        }
                    }
                    else
                    {
                        errCode = response[2];
                        modbusStatus = "Error in Receive message";
                        bReturn = false;
                    }
                }
                catch (Exception e)
                {
                    errCode = EXCEPTION_ExceptionGeneric;
                    modbusStatus = "Error in write event: " + e.Message;
                    bReturn = false;
                }
            }
            else
            {
                errCode = EXCEPTION_ExceptionConnectionLost;
                modbusStatus = "Serial port not open";
                bReturn = false;
            }
            return bReturn;
        }

        /// <summary>
        /// One device identification object: objid is the object id from the reply and info is its
        /// value decoded as ASCII.
        /// </summary>
        public struct ReadedInfo
        {
            public byte objid;
            public string info;
        }

        /// <summary>
        /// Reads device identification (function 0x2B, MEI 0x0E), repeating the request until the
        /// slave reports no more objects. Every object is appended to info, which must be non-null
        /// and is never cleared, so on failure it keeps whatever earlier passes added.
        /// </summary>
        public bool SendF43_14(byte address, byte readdeviceidcode, ref List<ReadedInfo> info, ref byte errCode)
        {
            bool bReturn = true;
            if (sp.IsOpen)
            {
                byte objid = 0;
                byte[] CRC = new byte[2];
                //Clear in/out buffers:
                sp.DiscardOutBuffer();
                sp.DiscardInBuffer();
                // Seven bytes: address, function, MEI type, read code, object id and the CRC;
                // built by hand because BuildMessage writes a 16-bit start address.
                byte[] message = new byte[7];
                // Each pass asks for objects starting at objid, beginning with 0; the buffers are
                // cleared only once, before the first pass.
                do
                {
                    try
                    {
                        message[0] = address;
                        /* function */
                        message[1] = 0x2B;
                        /* MEI type */
                        message[2] = 0x0e;
                        /* read code */
                        message[3] = readdeviceidcode;
                        /* object id */
                        message[4] = objid;
                        // GetCRC skips the two CRC slots, so it covers exactly the five header
                        // bytes.
                        GetCRC(message, ref CRC);
                        message[message.Length - 2] = CRC[0];
                        message[message.Length - 1] = CRC[1];
                        // A fresh 10-byte buffer each pass, since GetResponse43 grows it to fit
                        // that reply's objects.
                        byte[] response = new byte[10];
                        sp.Write(message, 0, 7);
                        if (GetResponse43(address, 0x2B | EXCEPTION_ExceptionOffset, ref response))
                        {
                            //Response received from slave
                            //Check the CRC and length of data recieved equals expected length+5:
                            if (CheckResponse(response))
                            {

                                //Check The only error message:
                                if (response[1] == (0x2B | EXCEPTION_ExceptionOffset))
                                {
                                    errCode = response[2];
                                    modbusStatus = "Modbus exception code " + response[2];
                                    bReturn = false;
                                }
                                else
                                {
                                    /* controllo objid***/
                                    if (response[5] == 0xFF)
                                    {
                                        // A more-follows value of 0xFF means the slave has more
                                        // objects; the next request starts at the next object id
                                        // it sent.
                                        objid = response[6];
                                    }
                                    else
                                    {
                                        // Any other more-follows value ends the do/while after
                                        // this pass.
                                        objid = 0;
                                    }

                                    // Walks the object list as GetResponse43 stored it: id,
                                    // length, then length bytes of value, starting at index 8.
                                    int startBuffer = 8;
                                    for (byte indice = 0; indice < response[7]; indice++)
                                    {
                                        ReadedInfo readinfo;
                                        readinfo.objid = response[startBuffer];
                                        byte[] byteInfo;
                                        // The object's length byte sets the size, so zero-length
                                        // objects produce an empty string.
                                        byteInfo = new byte[response[startBuffer + 1]];
                                        Array.Copy(response, startBuffer + 2, byteInfo, 0, response[startBuffer + 1]);
                                        readinfo.info = Encoding.ASCII.GetString(byteInfo);
                                        info.Add(readinfo);
                                        // Moves past the id byte, the length byte and the value.
                                        startBuffer += 2 + response[startBuffer + 1];
                                    }
                                }
                            }
                            else
                            {
                                errCode = EXCEPTION_Ack;
                                modbusStatus = "CRC error";
                                bReturn = false;
                            }
                        }
                        else
                        {
                            errCode = response[2];
                            modbusStatus = "Error in Receive message";
                            bReturn = false;
                        }
                    }
                    catch (Exception e)
                    {
                        errCode = EXCEPTION_ExceptionGeneric;
                        modbusStatus = "Error in read event: " + e.Message;
                        bReturn = false;
                    }
                    // Stops at the first failed pass; errCode and modbusStatus describe that pass.
                    if (!bReturn)
                    {
                        break;
                    }
                } while (objid != 0);
            }
            else
            {
                errCode = EXCEPTION_ExceptionConnectionLost;
                modbusStatus = "Serial port not open";
                bReturn = false;
            }

            return bReturn;
        }

    }
}
