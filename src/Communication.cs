/*
 * Talks to a controller over a serial port through framed request and reply exchanges. A request
 * goes out as two sync bytes, the I2cAddr byte, a length byte and a payload; a reply is found by
 * scanning for the same sync pair and then reading a length-prefixed body. The typed
 * ExecuteCommand packs double parameters using the ComTable row indexed by the command code,
 * applies that row's timeout, and hands the bytes to the raw ExecuteCommand, which locks the
 * instance, clears stale input, writes and reads back. Variable, program and flash helpers split
 * larger transfers into numbered chunks over that raw path. All instances share one static port,
 * opened either by probing every port name with a Nop or by ReopenPort from comname, and reopened
 * by ValidatePort whenever it is null.
 */
using System;
using System.Text;
using System.Threading;
using System.IO.Ports;
using System.Windows.Forms;
using System.Diagnostics;


namespace LorriLix
{
    public class Communication
    {
        /// <summary>
        /// When true, WriteCommand returns without writing, yet ExecuteCommand still goes on to
        /// read a reply, so each exchange then ends in whatever ReadReply finds or in its
        /// "Communication failure" exception.
        /// </summary>
        public bool DisableSendingCommands = false;
        /// <summary>
        /// Port name read only by ReopenPort, and so by ValidatePort when port is null;
        /// FindSerialPort does not set it.
        /// </summary>
        public string comname;

        /// <summary>
        /// Static, so every Communication instance sends through and replaces the same port; null
        /// means no port is held, which IsOpen reports and ValidatePort answers by reopening from
        /// comname.
        /// </summary>
        public static SerialPort port;
        /// <summary>
        /// Sent as the third byte of every frame and as the first parameter of the flash commands;
        /// the value 0xff also changes how ReadReply parses a reply.
        /// </summary>
        public byte I2cAddr = 0;

        /// <summary>
        /// Marker that starts both outgoing frames and incoming replies.
        /// </summary>
        const byte RS_SYNC1 = 0xe4, RS_SYNC2 = 0xA5;
        /// <summary>
        /// Bytes of program data per chunk; chunk k covers bytes k*40 to k*40+39 of the image.
        /// </summary>
        const byte PROG_CHUNK = 40;
        const byte FLASH_CHUNK = 40;
        /// <summary>
        /// Variables per Report request: each costs 2 request bytes and 4 reply bytes, so a full
        /// chunk is a 21-byte request.
        /// </summary>
        const byte VARREAD_CHUNK = 10;
        /// <summary>
        /// Pairs per Assign request: each pair costs 6 payload bytes, so a full chunk is 1 + 7*6 =
        /// 43 bytes.
        /// </summary>
        const byte VARWRITE_CHUNK = 7;

        #region Setup
        /// <summary>
        /// Consumes input up to and including the RS_SYNC1, RS_SYNC2 pair, so the next byte read is
        /// the first one after the marker. The inner loop keeps reading while it sees RS_SYNC1, so
        /// a run such as e4 e4 a5 still matches on its last two bytes, and any other byte restarts
        /// the scan. Read timeouts are swallowed while the stopwatch is within one ReadTimeout of
        /// the start; after that the exception propagates to ReadReply.
        /// </summary>
        void Synchronize()
        {
            byte dummy;
            Stopwatch w = new Stopwatch();

            w.Start();

            while (true)
            {
                try
                {
                    dummy = (byte)port.ReadByte();
                    while (dummy == RS_SYNC1)
                    {
                        dummy = (byte)port.ReadByte();
                        if (dummy == RS_SYNC2)
                            return;
                    }
                }
                catch (Exception ex)
                {
                    if (w.ElapsedMilliseconds > port.ReadTimeout)
                        throw ex;
                    // don't care
                }
            }

        }

        /// <summary>
        /// Reports only whether a port object is held; it does not check that the held port is
        /// open.
        /// </summary>
        public bool IsOpen()
        {
            return port != null;
        }

        /// <summary>
        /// Tries each name from GetPortNames at 115200 baud with a 500 ms read timeout, sending a
        /// Nop through the error-silent ExecuteCommand; the first port whose reply comes back
        /// non-null is kept open in port. Open is not inside a try, so a name that cannot be opened
        /// ends the search with that exception. With no names, or no answering device, a message
        /// box appears on a foreground thread and port becomes null. comname is left unchanged.
        /// </summary>
        public void FindSerialPort()
        {
            port = new SerialPort();
            string[] coms = SerialPort.GetPortNames();

            foreach (string s in coms)
            {
                port.PortName = s;
                port.Open();
                port.BaudRate = 115200;
                port.ReadTimeout = 500;
                port.WriteTimeout = 50;
                port.Handshake = Handshake.None;
                port.DiscardOutBuffer();
                port.DiscardInBuffer();
                // The probe goes through the typed path, whose port null check passes because port
                // was just assigned, and the bool overload turns any timeout or framing exception
                // into null.
                if (ExecuteCommand((byte)Command.Nop, 0, null, false) != null)
                    break;
                port.Close();
            }

            // A fresh SerialPort is not open, and every port that failed the probe was closed, so
            // this is true only after the break.
            if (port.IsOpen) return;

            if (!Thread.CurrentThread.IsBackground)
                MessageBox.Show("Cannot find connected device");
            port = null;
        }

        /// <summary>
        /// Closes any current port and opens a new one on comname with 8N1 framing, no handshake
        /// and 1000 ms timeouts, then drops stale input. Any failure leaves port null and surfaces
        /// as InvalidOperationException, so the method returns true or throws.
        /// </summary>
        public bool ReopenPort()
        {
            if (port != null)
            {
                port.Close();
            }
            try
            {
                port = new SerialPort(comname, 115200);
                port.DataBits = 8;
                port.DtrEnable = false;
                port.Handshake = Handshake.None;
                port.Parity = Parity.None;
                port.StopBits = StopBits.One;
                port.ReadBufferSize = 4096;
                port.WriteBufferSize = 2048;
                port.ReadTimeout = 1000;
                port.WriteTimeout = 1000;

                port.Open();
                port.DiscardInBuffer();
            }
            catch (Exception)
            {
                port = null;
                throw new InvalidOperationException("Cannot open serial port");
            }
            return true;
        }

        /// <summary>
        /// Only null triggers a reopen; a port object that is held but closed is used as it is.
        /// </summary>
        public void ValidatePort()
        {
            if (port == null)
                ReopenPort();        
        }
        #endregion Setup

        #region Com routines


        /// <summary>
        /// Frames the first count bytes of command as RS_SYNC1, RS_SYNC2, I2cAddr, count, payload.
        /// For example a three-byte payload with I2cAddr 5 goes out as e4 a5 05 03 followed by the
        /// three bytes. count is a byte, so a payload is at most 255 bytes, and command must hold
        /// at least count bytes or Array.Copy throws.
        /// </summary>
        public void WriteCommand(byte[] command, byte count)
        {
            if (DisableSendingCommands)
                return;

            ValidatePort();

            byte[] fullComm = new byte[4 + count];
            Array.Copy(new byte[] { RS_SYNC1, RS_SYNC2, I2cAddr, count }, fullComm, 4); //comstart
            Array.Copy(command, 0, fullComm, 4, count);//command
            port.Write(fullComm,0,fullComm.Length);
        }

        /// <summary>
        /// Waits 4 ms before reading; with the 3 ms pause in ExecuteCommand, roughly 7 ms pass
        /// between writing a request and parsing its reply.
        /// </summary>
        public byte[] AskAndReadReply()
        {
            Thread.Sleep(4);
            ValidatePort();
            return ReadReply();
        }

        /// <summary>
        /// Parses one reply: the sync pair, a source byte unless I2cAddr is 0xff, a length byte,
        /// then that many data bytes; a zero length gives an empty array. The loop makes a single
        /// attempt, so any exception during it is swallowed and replaced by one "Communication
        /// failure" InvalidOperationException.
        /// </summary>
        public byte[] ReadReply()
        {
            int n = 0;
            while (n < 1)
            {
                try
                {
                    Synchronize();

                    if (I2cAddr != 0xff)
                        port.ReadByte(); //we don't know source address

                    byte rlen = (byte)port.ReadByte();
                    byte[] rdata = new byte[rlen];
                    for (byte i = 0; i < rlen; i++)
                    {
                        rdata[i] = (byte)port.ReadByte();
                    }
                    return rdata;
                }
                catch { }
                n++;
            }
            throw new InvalidOperationException("Communication failure");
        }

        /// <summary>
        /// The raw exchange that every other command path ends in. Discarding input before writing
        /// makes Synchronize start on bytes that arrive after this request, so a leftover reply is
        /// not taken for this one. The lock spans write and read, so two calls on the same instance
        /// cannot interleave frames; it is re-entrant, so the typed overload can call in while
        /// already holding it. Callers treat reply byte 1 as a status and read their data from byte
        /// 2 on.
        /// </summary>
        public byte[] ExecuteCommand(byte[] Message, byte Count)
        {
            lock (this)
            {
                ValidatePort();
                port.DiscardInBuffer();
                WriteCommand(Message, Count);
                Thread.Sleep(3); //Without this sleep, response is sometimes garbled
                return AskAndReadReply();
            }
        }

        /// <summary>
        /// Packs the command code at byte 0 of a 50-byte buffer, then each parameter in order,
        /// narrowed to the type named by the matching parTypes entry and laid out in BitConverter's
        /// machine byte order. An entry that matches none of PT_I8 to PT_F32 adds no bytes. More
        /// parameters than types throws, while fewer are allowed and only those given are sent.
        /// With no port it returns null without sending anything.
        /// </summary>
        public byte[] ExecuteCommand(byte command, byte axis, double[] pars, byte[] parTypes)
        {
            if (port == null)
                return null;

            byte[] commands = new byte[50];
            commands[0] = command;
            int n = 1;
            // Example: Move (1) with pars {2.5} and parTypes {PT_F32} puts 1 in byte 0 and the
            // float in bytes 1 to 4, so n is 5 and five bytes are sent.
            if (pars != null) for (int i = 0; i < pars.Length; i++)
                {
                    if ((parTypes == null) || (i >= parTypes.Length)) throw new InvalidOperationException("More parameters than required");

                    if (parTypes[i] == PT_I8)
                    {
                        commands[n++] = (byte)pars[i];
                    }
                    else
                        if (parTypes[i] == PT_I16)
                        {
                            Array.Copy(BitConverter.GetBytes((Int16)pars[i]), 0, commands, n, 2);
                            n += 2;
                        }
                        else
                            if (parTypes[i] == PT_I32)
                            {
                                Array.Copy(BitConverter.GetBytes((Int32)pars[i]), 0, commands, n, 4);
                                n += 4;
                            }
                            else
                                if (parTypes[i] == PT_F32)
                                {
                                    Array.Copy(BitConverter.GetBytes((float)pars[i]), 0, commands, n, 4);
                                    n += 4;
                                }
                }

            // Slow commands get their table timeout and a wait cursor. The finally block always
            // puts back the previous timeout and cursor, even when the exchange throws. The lock
            // keeps another thread's command from saving or restoring the timeout in between.
            lock (this)
            {
                int to = port.ReadTimeout;
                Cursor c = Cursor.Current;                        

                // Codes beyond the table, and rows with Timeout 0, keep the port's current
                // timeout; SaveFlash (13), for example, reads with 5000 ms.
                if ((command < ComTable.Length) && (ComTable[command].Timeout != 0))
                {
                    port.ReadTimeout = ComTable[command].Timeout;
                    Cursor.Current = Cursors.WaitCursor;
                }

                try
                {
                    return ExecuteCommand(commands, (byte)n);
                }
                finally
                {
                    port.ReadTimeout = to;
                    Cursor.Current = c;
                }
            }
        }

        /// <summary>
        /// One row of ComTable: the command's text name, a read timeout in milliseconds where 0
        /// keeps the port's own, a parameter count, and the PT_ type of each parameter in order,
        /// which the typed ExecuteCommand uses for packing.
        /// </summary>
        public struct ComDesc
        {
            public string ComTxt;
            public int Timeout;
            public Int16 nParams;
            public byte[] ParamType;
            public ComDesc(string aComTxt, int aTimeout, Int16 anParams, byte[] aParamType)
            {
                ComTxt = aComTxt;
                Timeout = aTimeout;
                nParams = anParams;
                ParamType = aParamType;
            }
        }

        /// <summary>
        /// Wire codes for the first request byte; each value is also the index of that command's
        /// row in ComTable, so Nop uses entry 10 and ResaveFlash entry 63.
        /// </summary>
        public enum Command : byte
        {
            Move = 1,
            AssignInt16 = 2,
            Assign = 3,
            Home = 4,
            VelocityLoop = 6,
            OpenLoop = 7,
            Nop = 10,
            SaveFlash = 13,
            RestoreFlash = 14,
            SetSerial = 15,
            SetAddress = 16,
            Enable = 17,
            Disable = 18,
            Info = 19,
            Monitor = 20,
            MonitorAddr = 21,
            Mode = 22,
            Kill = 23,
            ReportInt16 = 25,
            Report = 26,
            FeedbackDirection = 30,
            OutDirection = 31,
            Config = 32,
            PwmDatum = 38,
            EnableSafetyInputs = 39,
            WriteProgram = 42,
            ReadProgram = 43,
            ValidateProgram = 44,
            ExecuteProgram = 45,
            StopProgram = 46,
            DebugProgram = 47,
            PauseProgram = 48,
            ResumeProgram = 49,
            GetStack = 50,
            EraseFlash = 51,
            WriteFlash = 52,
            ReadFlash = 53,
            ValidateFlash = 54,
            GetDescriptor = 55,
            SetDescriptor = 56,
            ResaveFlash = 63,
            OverrideOtp=64,
        }

        /// <summary>
        /// Values passed as the descriptor byte of SetDescriptor.
        /// </summary>
        public enum Descriptors : byte
        {
            Configuration = 1,
            PartNumber = 2,
            SerialNumber = 3,
        }



        /// <summary>
        /// Parameter type codes for ComDesc.ParamType: 0 packs one byte, 1 a 16-bit integer, 2 a
        /// 32-bit integer, 3 a 4-byte float. Rows written with literal 0 therefore pack their
        /// parameters as single bytes.
        /// </summary>
        public const byte PT_I8 = 0;
        public const byte PT_I16 = 1;
        public const byte PT_I32 = 2;
        public const byte PT_F32 = 3;
        
        /// <summary>
        /// Indexed by command code, so adding or removing a row shifts the row used by every later
        /// code; the "invalid" rows fill codes that have no command. The bool ExecuteCommand packs
        /// past-the-end or "invalid" codes with row 0's ten floats.
        /// </summary>
        public ComDesc[] ComTable = new ComDesc[]
        {    
            //keep command decriptors aligned with com table
            new ComDesc("invalid", 0, 10, new byte[]{PT_F32,PT_F32,PT_F32,PT_F32,PT_F32,PT_F32,PT_F32,PT_F32,PT_F32,PT_F32}),//invalid command
            new ComDesc("move", 0, 1, new byte[]{PT_F32}),
            new ComDesc("assignint16", 0, 10 * 2, new byte[]{PT_I16,PT_I16,PT_I16,PT_I16,PT_I16,PT_I16,PT_I16,PT_I16,PT_I16,PT_I16,PT_I16,PT_I16,PT_I16,PT_I16,PT_I16,PT_I16,PT_I16,PT_I16,PT_I16,PT_I16,}),
            new ComDesc("assign", 0, 7*2, new byte[]{PT_I16,PT_F32,PT_I16,PT_F32,PT_I16,PT_F32,PT_I16,PT_F32,PT_I16,PT_F32,PT_I16,PT_F32,PT_I16,PT_F32}),
            new ComDesc("home", 0, 4, new byte[]{PT_I8,PT_F32,PT_F32,PT_F32}),
            new ComDesc("invalid", 0, 0, null),
            new ComDesc("velocityloop", 0, 1, new byte[]{PT_F32}),
            new ComDesc("openloop", 0, 1, new byte[]{PT_F32}),
            new ComDesc("invalid", 0, 0, null),
            new ComDesc("invalid", 0, 0, null),            
            new ComDesc("nop", 0, 0, null),
            new ComDesc("invalid", 0, 0, null),
            new ComDesc("invalid", 0, 0, null),
            
            new ComDesc("save", 5000, 2, new byte[]{0,0}),   //save ram to flash                 
            new ComDesc("restore", 5000, 2, new byte[]{0,0}),   //restore flash to ram                 
            new ComDesc("setserial", 0, 3, new byte[]{0,0,PT_I32}),    
            new ComDesc("setaddress", 0, 3, new byte[]{0,0,0}),  
            
            new ComDesc("enable", 0, 0, null),    
            new ComDesc("disable", 0, 0, null),   
            new ComDesc("invalid", 0, 0, null),   

            new ComDesc("monitor", 0, 3, new byte[]{PT_I8, PT_I16, PT_F32}),    
            new ComDesc("monitoraddr", 0, 3, new byte[]{PT_I8, PT_I16, PT_F32}),    
            new ComDesc("pwmmode", 0, 3, new byte[]{0,0,0}),    
            new ComDesc("kill", 0, 0, null),    
            new ComDesc("invalid", 0, 0, null),    

            new ComDesc("reportint16", 0, 20, new byte[]{PT_I16, PT_I16, PT_I16, PT_I16, PT_I16, PT_I16, PT_I16, PT_I16, PT_I16, PT_I16, PT_I16, PT_I16, PT_I16, PT_I16, PT_I16, PT_I16, PT_I16, PT_I16, PT_I16, PT_I16}),
            new ComDesc("report", 0, 10, new byte[]{PT_I16, PT_I16, PT_I16, PT_I16, PT_I16, PT_I16, PT_I16, PT_I16, PT_I16, PT_I16}),
            new ComDesc("invalid", 0, 0, null),    
            new ComDesc("invalid", 0, 0, null),    
            new ComDesc("invalid", 0, 0, null),    

            new ComDesc("feedbackdirection", 0, 1, new byte[]{PT_I8}),    
            new ComDesc("outdirection", 0, 1, new byte[]{PT_I8}),    
            new ComDesc("config", 0, 8, new byte[]{PT_I16, PT_F32, PT_F32, PT_F32, PT_F32,  PT_F32, PT_F32, PT_F32}),    
            new ComDesc("ppi", 0, 3, new byte[]{PT_F32, PT_F32, PT_I32}),    
            new ComDesc("invalid", 0, 0, null),    
            new ComDesc("invalid", 0, 0, null),    
            new ComDesc("invalid", 0, 0, null),    
            new ComDesc("invalid", 0, 0, null),    
            new ComDesc("pwmdatum", 0, 3, new byte[]{PT_F32,PT_F32,PT_F32}),    
            new ComDesc("safetyinvert", 0, 3, new byte[]{0,0,0}),    
            new ComDesc("safetydisable", 0, 3, new byte[]{0,0,0}),    

            new ComDesc("invalid", 0, 0, null),    
            new ComDesc("writeprogram", 0, 0, null),    
            new ComDesc("readprogram", 0, 0, null),    
            new ComDesc("validateprogram", 0, 0, null),    
            new ComDesc("executeprogram", 0, 0, null),  //run program
            new ComDesc("stopprogram", 0, 0, null),    
            new ComDesc("debugprogram", 0, 1, new byte[]{PT_I8}),    
            new ComDesc("pauseprogram", 0, 0, null),    
            new ComDesc("resumeprogram", 0, 1, new byte[]{PT_I8}),    
            new ComDesc("getstack", 0, 1, new byte[]{PT_I8}),

            new ComDesc("eraseflash", 5000, 3, new byte[]{0,0,0}),   //erase flash type
            new ComDesc("writeflash", 5000, 0, null),   //write flash type
            new ComDesc("readflash", 0, 2, new byte[]{0,0}),   //read flash type
            new ComDesc("validateflash", 0, 1, new byte[]{0}),   //validate flash
            new ComDesc("getdescriptor", 0, 1, new byte[1]),   //get descriptor
            new ComDesc("setdescriptor", 0, 0, null),   //set descriptor
            new ComDesc("invalid", 0, 0, null),    
            new ComDesc("invalid", 0, 0, null),    
            new ComDesc("invalid", 0, 0, null),    
            new ComDesc("invalid", 0, 0, null),    
            new ComDesc("invalid", 0, 0, null),    
            new ComDesc("invalid", 0, 0, null),    
            new ComDesc("resave", 5000, 2, new byte[]{0,0}),
            new ComDesc("overrideotp", 5000, 2, new byte[]{0,0}),

        };
        #endregion Com routines

        #region Command execution
        /// <summary>
        /// Chooses whether ReadVars shows a message box, on a foreground thread, when it fails.
        /// </summary>
        public enum ErrorOption { DisplayMessage, NoMessage };
        #endregion Command execution

        /// <summary>
        /// Sends a one-byte Info request through the raw path and unpacks a reply of at least 12
        /// bytes: Version gets bytes 2 to 5, Serial is built from bytes 6 to 9 with byte 6 least
        /// significant, and Application gets bytes 10 and 11. Version needs room for four bytes and
        /// Application for two. Exceptions from the exchange are not caught here.
        /// </summary>
        public byte[] ControllerVersion(ref byte[] Version, ref UInt32 Serial, ref byte[] Application)
        {
            byte[] command = new byte[] { (byte)Command.Info};

            byte[] fullCom = ExecuteCommand(command, 1);

            if (fullCom.Length < 2 + 10)
                throw new InvalidOperationException("Operation failed");

            Serial = 0;
            for (int i = 0; i <= 3; i++)
            {
                Version[i] = fullCom[i + 2];
                // Trace with bytes 6 to 9 equal to 01 02 03 04: the loop adds byte 9, then 8, 7
                // and 6, shifting each time, which gives 0x04030201.
                Serial = (Serial << 8) + fullCom[9 - i];
            }
            Application[0] = fullCom[10];
            Application[1] = fullCom[11];
            return fullCom;

        }

        /// <summary>
        /// Looks up parameter types by command code, falling back to row 0 for codes past the table
        /// or rows named "invalid", so such codes pack every parameter as a float; the timeout
        /// lookup in the typed overload still uses the original code. A reply whose byte 1 is 2
        /// becomes an exception. Every exception, including one from a reply shorter than two
        /// bytes, ends as null, with a message box only when DisplayErrorMessages is set on a
        /// foreground thread.
        /// </summary>
        public byte[] ExecuteCommand(byte command, byte axis, double[] parameters, bool DisplayErrorMessages)
        {
            try
            {
                byte com = (command >= ComTable.Length || ComTable[command].ComTxt == "invalid") ? (byte)0 : command;
                byte[] result = ExecuteCommand(command, axis, parameters, ComTable[com].ParamType);
                if (result == null)
                    return null;
                if (result[1] == 2) //command not successfull
                    throw new InvalidOperationException("Command execution failed");
                return result;
            }
            catch (Exception ex)
            {
                if (DisplayErrorMessages)
                    if (!Thread.CurrentThread.IsBackground)
                    {
                        MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                return null;
            }
        }

        /// <summary>
        /// Wraps the single parameter in a one-element array.
        /// </summary>
        public byte[] ExecuteCommand(byte command, byte axis, double parameter, bool DisplayErrorMessages)
        {
            return ExecuteCommand(command, axis, new double[] { parameter }, DisplayErrorMessages);
        }
        #region Variables exchange
        /// <summary>
        /// Sends Report with the id packed as one 16-bit parameter and reads the float at reply
        /// byte 2. The bool overload has already turned errors into null, and this method rethrows
        /// them, together with replies too short for a float, as "Operation failed".
        /// </summary>
        public float ReadVar(Int16 VarId)
        {
            byte[] result = ExecuteCommand((byte)Command.Report, 0, new double[] { VarId }, false);
            if (result == null)
                throw new InvalidOperationException("Operation failed");
            if (result.Length < 2 + 4)                
                throw new InvalidOperationException("Operation failed");
            return BitConverter.ToSingle(result, 2);
        }

        /// <summary>
        /// Reads Count variables, starting at index Ind of both VarId and Vals, in Report requests
        /// of up to ten ids. Each request is 1 + 2*k bytes, and the k floats come back from reply
        /// byte 2 on; Count 23, for example, makes requests of 10, 10 and 3 ids. On any failure,
        /// all Count entries of Vals from Ind become NaN, including those already read, and a
        /// message appears only with DisplayMessage on a foreground thread.
        /// </summary>
        public void ReadVars(Int16[] VarId, ref float[] Vals, int Ind, int Count, ErrorOption Mess)
        {

            try
            {
                int VarCount = Count;
                int myCount = 0;
                byte[] myCommand = new byte[50];
                myCommand[0] = (byte)Command.Report;

                int i = Ind;
                while (VarCount > 0)
                {
                    myCount = VarCount < VARREAD_CHUNK ? VarCount : VARREAD_CHUNK;
                    // Buffer.BlockCopy offsets are in bytes, so id i starts at byte 2*i of VarId
                    // and float i at byte 4*i of Vals.
                    Buffer.BlockCopy(VarId, i * 2, myCommand, 1, myCount * sizeof(Int16));
                    byte[] result = ExecuteCommand(myCommand, (byte)(2 * myCount + 1));
                    if (result.Length < 2 + 4 * myCount)
                        throw new System.InvalidOperationException("Cannot read variables");
                    Buffer.BlockCopy(result, 2, Vals, 4 * i, 4 * myCount);

                    i = i + VARREAD_CHUNK;
                    VarCount = VarCount - myCount;
                }
            }
            catch (Exception ex)
            {
                if (!Thread.CurrentThread.IsBackground && Mess == ErrorOption.DisplayMessage)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    //no logging for now
                }
                for (int i = 0; i < Count; i++) Vals[Ind + i] = float.NaN;
            }
        }

        public void ReadVars(Int16[] VarId, ref float[] Vals, ErrorOption Mess)
        {
            ReadVars(VarId, ref Vals, 0, VarId.Length, Mess);
        }

        /// <summary>
        /// Runs the same chunked Report loop as the ref overload, but fills a new array of Count
        /// floats from index 0, hence the i - Ind offset. Any failure returns null instead of
        /// filling NaN.
        /// </summary>
        public float[] ReadVars(Int16[] VarId, int Ind, int Count, ErrorOption Mess)
        {
            try
            {
                int VarCount = Count;
                int myCount = 0;
                float[] Vals = new float[VarCount];
                byte[] myCommand = new byte[50];
                myCommand[0] = (byte)Command.Report;

                int i = Ind;
                while (VarCount > 0)
                {
                    myCount = VarCount < VARREAD_CHUNK ? VarCount : VARREAD_CHUNK;
                    Buffer.BlockCopy(VarId, i * 2, myCommand, 1, myCount * sizeof(Int16));
                    byte[] result = ExecuteCommand(myCommand, (byte)(1 + 2 * myCount));
                    if (result.Length < 2 + 4 * myCount)
                        throw new System.InvalidOperationException("Cannot read variables");
                    Buffer.BlockCopy(result, 2, Vals, 4 * (i - Ind), 4 * myCount);

                    i = i + VARREAD_CHUNK;
                    VarCount = VarCount - myCount;
                }

                return Vals;
            }
            catch (Exception ex)
            {
                if (!Thread.CurrentThread.IsBackground && Mess == ErrorOption.DisplayMessage)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    //no logging for now
                }
                return null;
            }
        }

        /// <summary>
        /// Reads every id in VarId and shows a message on failure.
        /// </summary>
        public float[] ReadVars(Int16[] VarId)
        {
            return ReadVars(VarId,0, VarId.Length, ErrorOption.DisplayMessage);
        }

        public float[] ReadVars(Int16[] VarId, ErrorOption Mess)
        {
            return ReadVars(VarId,0,VarId.Length, Mess);
        }

        /// <summary>
        /// Assign through the typed path: row 3 packs the id as a 16-bit integer and the value as a
        /// float, and errors show a message box.
        /// </summary>
        public void WriteVar(Int16 VarId, float Val)
        {
            ExecuteCommand((byte)Command.Assign, 0, new double[] { VarId, Val }, true);
        }

        /// <summary>
        /// Writes Count id/value pairs, taking ids from VarId at iId and values from Vals at iVals,
        /// in Assign requests of up to seven pairs. Each pair is two id bytes followed by four
        /// float bytes, so a request is 1 + 6*k bytes; Count 9 sends 7 pairs and then 2. Replies
        /// are not inspected, so only exchange exceptions reach the catch, and pairs sent before a
        /// failure stay written while the rest are skipped.
        /// </summary>
        public void WriteVars(Int16[] VarId, int iId, float[] Vals, int iVals, int Count)
        {
            try
            {
                int VarCount = Count;
                int myCount = 0;
                // 7 * (1 + 2 + 4) + 1 = 50 bytes, of which a full chunk uses 43.
                byte[] myCommand = new byte[VARWRITE_CHUNK * (sizeof(Byte) + sizeof(Int16) + sizeof(float)) + 1];
                myCommand[0] = (byte)Command.Assign;

                int i = iId;
                int j = iVals;
                while (VarCount > 0)
                {
                    myCount = (VarCount < VARWRITE_CHUNK) ? VarCount : VARWRITE_CHUNK;

                    int k = 0;
                    int l = 1;
                    while (k < myCount)
                    {
                        Buffer.BlockCopy(VarId, i * sizeof(Int16), myCommand, l, sizeof(Int16));
                        Buffer.BlockCopy(Vals, j * sizeof(float), myCommand, l + sizeof(Int16), sizeof(float));
                        i++;
                        j++;
                        k++;
                        l += sizeof(Int16) + sizeof(float);
                    }
                    ExecuteCommand(myCommand, (byte)(1 + 6 * myCount));

                    VarCount = VarCount - myCount;
                }
            }
            catch (Exception ex)
            {
                if (!Thread.CurrentThread.IsBackground)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                }
            }
        }

        public void WriteVars(Int16[] VarId, float[] Vals)
        {
            WriteVars(VarId, 0, Vals, 0, VarId.Length);
        }

        /// <summary>
        /// Splits Prog into numbered 40-byte chunks; a 100-byte program goes out as chunk 0 (bytes
        /// 0 to 39), chunk 1 (40 to 79) and chunk 2 (80 to 99). An empty array sends nothing.
        /// </summary>
        public void WriteProgram(byte[] Prog)
        {
            int n = Prog.Length;
            byte k = 0;
            byte c = 0;
            while (n > 0)
            {
                c = (byte)((n > PROG_CHUNK) ? PROG_CHUNK : n);
                WriteProgram(Prog, k, k * PROG_CHUNK, c);
                k++;
                n = n - c;
            }
        }

        /// <summary>
        /// The frame is WriteProgram, the chunk number, then Count data bytes; the reply is not
        /// inspected and exceptions pass to the caller.
        /// </summary>
        private void WriteProgram(byte[] Prog, byte Chunk, int Offset, byte Count)
        {
            byte[] command = new byte[Count + 2];
            command[0] = (byte)Command.WriteProgram;
            command[1] = Chunk;
            Buffer.BlockCopy(Prog, Offset, command, 2, Count);
            ExecuteCommand(command, (byte)(Count + 2));
        }

        /// <summary>
        /// Continues only if ValidateProgram returns a non-null reply. Chunk 0 is read into a
        /// 40-byte buffer, and the 16-bit value at its byte 16 gives the total length; 100, for
        /// example, copies 40 bytes from chunk 0, then reads chunk 1 to offset 40 and chunk 2 (20
        /// bytes) to offset 80. Any exception, including a negative length rejected by the array
        /// allocation, gives null with no message.
        /// </summary>
        public byte[] ReadProgram()
        {
            try
            {
                if (ExecuteCommand((byte)Command.ValidateProgram, 0, null, false) == null)
                    return null;
                byte[] Chunk = new byte[PROG_CHUNK];
                ReadProgram(ref Chunk, 0, 0, PROG_CHUNK);
                Int16 n = BitConverter.ToInt16(Chunk, 16);
                byte[] Prog = new byte[n];
                byte c = (byte)((n > PROG_CHUNK) ? PROG_CHUNK : n);
                Buffer.BlockCopy(Chunk, 0, Prog, 0, c);
                n = (Int16)(n - c);  //adjust remaining lenght

                byte k = 1;
                while (n > 0)
                {
                    c = (byte)((n > PROG_CHUNK) ? PROG_CHUNK : n);
                    ReadProgram(ref Prog, k, k * PROG_CHUNK, c);
                    k++;
                    n = (Int16)(n - c);
                }
                return Prog;
            }
            catch (Exception)
            {
                return null;
                //no logging
            }
        }

        /// <summary>
        /// Copies at most Count reply bytes, from byte 2 on, into Prog at Offset; a shorter reply
        /// leaves the rest of that slice as it was.
        /// </summary>
        private void ReadProgram(ref byte[] Prog, byte nChunk, int Offset, byte Count)
        {
            byte[] command = new byte[] { (byte)Command.ReadProgram, nChunk };
            byte[] content = ExecuteCommand(command, 2);
            int n = content.Length - 2;
            if (n > Count) n = Count;
            Buffer.BlockCopy(content, 2, Prog, Offset, n);
        }

        #endregion variables exchange

        #region Controller tools
        /// <summary>
        /// The RestoreFlash row packs both parameters as single bytes, I2cAddr then 90, and reads
        /// with a 5000 ms timeout.
        /// </summary>
        public byte[] RestoreFromFlash()
        {
            return ExecuteCommand((byte)Command.RestoreFlash, 0, new double[] { I2cAddr, 90 }, true);
        }
        #endregion Controller tools

        #region Flashing
        /// <summary>
        /// Sends the same two leading bytes as RestoreFromFlash plus FlashArea, all single bytes,
        /// with the 5000 ms EraseFlash timeout.
        /// </summary>
        public byte[] EraseFlash(byte FlashArea)
        {
            return ExecuteCommand((byte)Command.EraseFlash, 0, new double[] { I2cAddr, 90, FlashArea }, true);
        }

        /// <summary>
        /// The WriteFlash table timeout is applied once around all the chunks, because the
        /// per-chunk call goes through the untyped ExecuteCommand, which does no timeout lookup.
        /// The timeout and cursor are restored on both the normal and the error path, and a chunk
        /// that fails gives null.
        /// </summary>
        public byte[] WriteFlash(byte FlashArea, byte[] Content)
        {
            byte[] result = null;

            // ValidatePort sits outside the try, so a failed reopen throws to the caller before
            // the timeout or cursor is changed.
            ValidatePort();
            int to = port.ReadTimeout;
            Cursor c = Cursor.Current;
            if (ComTable[(int)Command.WriteFlash].Timeout != 0)
            {
                port.ReadTimeout = ComTable[(int)Command.WriteFlash].Timeout;
                Cursor.Current = Cursors.WaitCursor;
            }

            try
            {
                int n = Content.Length;
                byte k = 0;
                byte count = 0;
                while (n > 0)
                {
                    // A 100-byte Content goes out as chunks 0, 1 and 2 of 40, 40 and 20 bytes.
                    count = (byte)((n > FLASH_CHUNK) ? FLASH_CHUNK : n);
                    // result keeps only the reply to the last chunk.
                    result = WriteFlash(FlashArea, k, Content, k * FLASH_CHUNK, count);
                    k++;
                    n = n - count;
                }
            }
            catch (Exception ex)
            {
                 result = null;
                 Cursor.Current = c; 
                 if (!Thread.CurrentThread.IsBackground)
                 {
                     MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                 }
            }
            port.ReadTimeout = to;
            Cursor.Current = c; 
            return result;
        }

        /// <summary>
        /// The frame is WriteFlash, I2cAddr, 90, FlashArea, the chunk number, then Count bytes of
        /// Content from Offset; the reply is returned without a status check.
        /// </summary>
        public byte[] WriteFlash(byte FlashArea, byte Chunk, byte[] Content, int Offset, byte Count)
        {
            byte[] command = new byte[Count + 5];
            command[0] = (byte)Command.WriteFlash;
            command[1] = I2cAddr;  //address
            command[2] = 90;//type
            command[3] = FlashArea;//flash area
            command[4] = Chunk;//chunk
            Buffer.BlockCopy(Content, Offset, command, 5, Count);
            return ExecuteCommand(command, (byte)(Count + 5));
        }

        /// <summary>
        /// Reads chunk 0, takes the 16-bit length at its byte 6, and returns null for anything
        /// above 8192. The rest follows chunk by chunk as in ReadProgram: a length of 90 copies 40
        /// bytes from chunk 0, then chunk 1 to offset 40 and chunk 2 (10 bytes) to offset 80, while
        /// a length of 0 gives an empty array. Failures show a message on a foreground thread and
        /// give null.
        /// </summary>
        public byte[] ReadFlash(byte FlashArea)
        {
            try
            {
                byte[] Chunk = new byte[FLASH_CHUNK];
                ReadFlash(FlashArea, 0, ref Chunk, 0, FLASH_CHUNK);
                UInt16 n = BitConverter.ToUInt16(Chunk, 6);
                if (n > 8192)
                    return null;
                byte[] Content = new byte[n];
                byte c = (byte)((n > FLASH_CHUNK) ? FLASH_CHUNK : n);
                Buffer.BlockCopy(Chunk, 0, Content, 0, c);
                n = (UInt16)(n - c);  //adjust remaining lenght

                byte k = 1;
                while (n > 0)
                {
                    c = (byte)((n > FLASH_CHUNK) ? FLASH_CHUNK : n);
                    ReadFlash(FlashArea, k, ref Content, k * FLASH_CHUNK, c);
                    k++;
                    n = (UInt16)(n - c);
                }
                return Content;
            }
            catch (Exception ex)
            {
                if (!Thread.CurrentThread.IsBackground)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                return null;
                //no logging
            }
        }

        /// <summary>
        /// Copies at most Count reply bytes, from byte 2 on, into Content at Offset; a shorter
        /// reply copies less.
        /// </summary>
        public void ReadFlash(byte FlashArea, byte nChunk, ref byte[] Content, int Offset, byte Count)
        {
            byte[] command = new byte[] { (byte)Command.ReadFlash, FlashArea, nChunk };
            byte[] fullCom = ExecuteCommand(command, 3);
            int n = fullCom.Length - 2;
            if (n > Count) n = Count;
            Buffer.BlockCopy(fullCom, 2, Content, Offset, n);
        }

        /// <summary>
        /// Returns the whole reply after its first two bytes without truncating it; a reply shorter
        /// than two bytes makes the array size negative and throws.
        /// </summary>
        public byte[] ReadFlashChunk(byte FlashArea, byte nChunk)
        {
            byte[] command = new byte[] { (byte)Command.ReadFlash, FlashArea, nChunk };
            byte[] fullCom = ExecuteCommand(command, 3);
            byte[] content = new byte[fullCom.Length - 2];
            Buffer.BlockCopy(fullCom, 2, content, 0, content.Length);
            return content;
        }

        /// <summary>
        /// Sends FlashArea as one single-byte parameter, with errors shown in a message box.
        /// </summary>
        public byte[] ValidateFlash(byte FlashArea)
        {
            return ExecuteCommand((byte)Command.ValidateFlash, 0, new double[] { FlashArea }, true);
        }

        /// <summary>
        /// Builds the SetDescriptor code, the descriptor byte, four fixed header bytes, then the
        /// value's ASCII bytes, so "AB" makes an 8-byte request. Encoding.ASCII turns non-ASCII
        /// characters into '?'. The raw path is used, so there is no status check and no table
        /// timeout.
        /// </summary>
        public byte[] SetDescriptor(byte descriptor, string value)
        {
            byte[] svalue = Encoding.ASCII.GetBytes(value);
            byte[] command = new byte[svalue.Length + 6];
            byte[] header = new byte[] { (byte)Command.SetDescriptor, 0, 4, 8, 15, 7 };
            header[1] =descriptor;
            Buffer.BlockCopy(header, 0, command, 0, 6);
            Buffer.BlockCopy(svalue, 0, command, 6, svalue.Length);
            return ExecuteCommand(command,(byte)command.Length);
        }
        #endregion flashing


    }
}
