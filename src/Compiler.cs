/*
 * Translates a line-based motion-control script into a byte image for a stack-based interpreter.
 * Compile resets the shared static parser state, runs the recursive-descent statement compiler
 * Compile1, and packs the emitted code, the label jump table and the float constant table behind a
 * 32-byte header and checksum. Statements, loops and conditions append postfix byte code to the
 * static Code list through the Expression chain. Forward jumps are recorded as label indices into
 * Jumps and patched with code offsets once the target is reached. Names resolve through parallel
 * tables of system variables, user variables V0..V19 and flags, whose tag bits decide which
 * assignments are legal, and each error is raised as an exception carrying the 1-based source
 * line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Linq;
using System.Windows.Forms;

//Intermediate code operators

// 1xxx - push variable xxx
// 2xxx - push user variable xxx
// 3xxx - push flag xxx
// 4xx - push constant number xx
// 5x - push constant signed byte
// 6xx - push constant unsigned byte
// 7xx - pop into variable xxx

// 9xx - pop into flag
// 10 - pop
// 11xxx - store into variable xxx (pop&push)
// 13xxx - increment user variable (pop&push)
// 14xxx - store into variable with SET (pop&push)
// 15xxx - store into flag with SET (pop&push)
// 16 - discard function arguments (pop*3+push)
// 20-44 - operators
// 50- bool operators
// 60-72 binary arithmetical operators
// 100-111 - control operators

// 240-511 line number: this word & 511 - PC associated with this line

// warnings: line numbers can point to any 16 AVR word boundary 
// (we have 256*2 address space) => need 8 bits of special, non-continuous encoding

/*
   08.03.2013 - The log function was redesigned. The old code ('log' command) can cause the compilation error 
   during slave initialization, so it must be recompiled. I also added the version number into the compiled code
*/  


namespace LorriLix
{
    /// <summary>
    /// All state is static, so the methods below communicate through these fields rather than
    /// through parameters, and Compile resets them before each run.
    /// </summary>
    static class Compiler
    {
        /// <summary>
        /// Written into the header word at byte offset 28 of the compiled image.
        /// </summary>
        private const int CompilerVersion = 1;
        /// <summary>
        /// Describes one ComTable entry. Command looks entries up by their position in Commands, so
        /// ComTable must keep the same order as Commands.
        /// </summary>
        public struct CommandDef
        {
            public string Name;
            public short CommandId;
            /// <summary>
            /// Number of argument slots Command walks; each optional slot left out is filled with a
            /// NaN constant.
            /// </summary>
            public short nArgs;
            /// <summary>
            /// Slots with an index below this are required; a missing one from the second slot on
            /// raises "Missed argument(s)".
            /// </summary>
            public short nMandatoryArgs;
            /// <summary>
            /// True for names usable only inside expressions, such as abs(x). Compile1 rejects them
            /// as statements, and Command emits DiscardFunctionArgs for them instead of Pop.
            /// </summary>
            public bool Function;

            public CommandDef(string aName, short aId, short anArgs, short anMandatoryArgs)
            {
                this.Name = aName;
                this.CommandId = aId;
                this.nArgs = anArgs;
                this.nMandatoryArgs = anMandatoryArgs;
                this.Function = false;
            }

            public CommandDef(string aName, short aId, short anArgs, short anMandatoryArgs, bool aFunction)
            {
                this.Name = aName;
                this.CommandId = aId;
                this.nArgs = anArgs;
                this.nMandatoryArgs = anMandatoryArgs;
                this.Function = aFunction;
            }
        }
        /// <summary>
        /// Single id space for every addressable value: 0..72 index varNames and VarsTag, 1000+n is
        /// user variable Vn, and 2000+n is flag n of flagNames. The 800..991 ids have no entry in
        /// varNames, so FindVar cannot produce them from a name.
        /// </summary>
        public enum Vars : short
        {
            Unknown = -1,
            //
            // System variables
			//NOTE: must define in inc file too!

            POS = 0,
            VEL = 1,
            ACC = 2,
            DEC = 3,
            KDEC = 4,
            TPOS = 5,
            RPOS = 6,
            RVEL = 7,
            RACC = 8,
            FPOS = 9,
            FVEL = 10,
            FACC = 11,
            PE = 12,
            KP = 13,
            KV = 14,
            KI = 15,
            LI = 16,
            BQA1 = 17,
            BQA2 = 18,
            BQB0 = 19,
            BQB1 = 20,
            BQB2 = 21,
            ENR = 22,
            MFREQ = 23,
            SPRD = 24,
            DMODE = 25,
            MFREQ1 = 26,
            PWMZERO = 27,
            PWMMIN = 28,
            PWMMAX = 29,
            AIN0 = 30, // read-only! away from user vars
            AIN1 = 31,
            AIN2 = 32,
            AIN3 = 33,
            AOUT0 = 34,
            AOUT1 = 35,
            AOUT2 = 36,
            AOUT3 = 37,
            TIME = 38,
            DOL = 39,
            DZMIN = 40,
            DZMAX = 41,
            ZFF = 42,
            FRP = 43,
            FRN = 44,
            DOUT = 45,
            SCO = 46,
            SLP = 47,
            SLN = 48,
            PEL = 49,
            TEL = 50,
            MTL = 51,
            POSI = 52,
            DOFFS = 53,
            PPW = 54,
            AIN4 = 55, // read-only! away from user vars
            AIN5 = 56,
            AIN6 = 57,
            AIN7 = 58,
            AIN8 = 59,
            AIN9 = 60,
            AIN10 = 61,
            AIN11 = 62,
            AIN12 = 63,
            AIN13 = 64,
            AIN14 = 65,
            AIN15 = 66,
            BQ2A1 = 67,
            BQ2A2 = 68,
            BQ2B0 = 69,
            BQ2B1 = 70,
            BQ2B2 = 71,
            UHR = 72,

            /// <summary>
            /// Every id below this is used as an index into VarsTag, so that table needs this many
            /// entries.
            /// </summary>
            nSystemVars = 73,   //don't move this label

            lrFreq = 800,
            lrFreq1 = 801,
            lrPwmZero = 802,
            lrPwmMin = 803,
            lrPwmMax = 804,
            fBlackout = 806,

            hrFreq = 810,
            hrFreq1 = 811,
            hrPwmZero = 812,
            hrPwmMin = 813,
            hrPwmMax = 814,

            calFreqMin=820,
            calFreqMax=821,
            calFreqStep=822,
            
            fUartAddr = 890,
            fI2cAddr = 891,

            Status = 900,         //READ-ONLY!
            ProgStatus = 901,     //READ-ONLY!
            SafetyDisable = 902,
            SafetyInvert = 903,
            SafetyStatus = 904,
            IoDirection = 905,
            HoldBlackout = 906,
            PwmLimit = 907,
            AinStatus = 908,
            Shutter1Ctrl = 920,
            Shutter1State = 921,
            Shutter1Result = 922,
            Shutter1TsPos = 923,
            Shutter1LsLevel = 924,
            Shutter1Position = 925,
            Shutter1TravelDim = 926,
            Shutter1LimitDim = 927,
            Shutter2Ctrl = 930,
            Shutter2State = 931,
            Shutter2Result = 932,
            Shutter2TsPos = 933,
            Shutter2LsLevel = 934,
            Shutter2Position = 935,
            Shutter2TravelDim = 936,
            Shutter2LimitDim = 937,

            ProgSum = 950,     //READ-ONLY!
            ProgLength = 951,  //READ-ONLY!

            LastError = 960,   //READ-ONLY!
            ServoState = 961, //READ-ONLY!

            UartAddr = 990,
            I2cAddr = 991,

            /// <summary>
            /// UserVars is the base id; with nUserVars at 20, FindVar accepts V0..V19.
            /// </summary>
            UserVars = 1000,
            nUserVars = 20,

            Flags = 2000,
            IO_0 = 2000,
            IO_1 = 2001,
            IO_2 = 2002,
            IO_3 = 2003,
            IO_4 = 2004,
            IO_5 = 2005,
            IO_6 = 2006,
            IO_7 = 2007,
            S_QUEUE = 2008,
            S_MOVE = 2009,
            S_BUSY = 2010,
            S_IND = 2011,
            S_HOME = 2012,
            S_INPOS = 2013,
            AfterTheLastFlag = 2014,

            /// <summary>
            /// Evaluates to 2014 - 2000 = 14, matching the lengths of flagNames and FlagsTag.
            /// </summary>
            nFlags = AfterTheLastFlag - Flags
        }

        /// <summary>
        /// Where an opcode emitted by the compiler carries an operand (variable index, constant
        /// index, label index or count), the operand is the following single byte, so it ranges
        /// 0..255.
        /// </summary>
        public enum MachineCode:byte
        {   //Intermediate code definitions

        //push
            PushVar = 1, // push system variable
            PushUserVar = 2, // push user variable
            PushFlag = 3, // push status flag (1 or 0)
            PushConst = 4, // push 4-byte constant from table (offset in the table)
            PushImmSigned = 5, // push constant signed byte
            PushImmUnsigned = 6, // push constant unsigned byte

        // pop

            PopVar = 7, // pop to system variable
            PopUserVar = 8, // pop to user variable
            PopFlag = 9, // pop flag
            Pop = 10, // discard value

            StVar = 11, // peek & store into system variable
            StUserVar = 12, // peek & store into user variable
            IncUserVar = 13, // pop user var, add, push result (used for iteration counter)
            SetVar = 14, // pop system variable with "SET" (overwrites SPRD and PWM limits)
            SetFlag = 15, // pop flag with "SET" / cause an error in most cases

            DiscardFunctionArgs = 16, // peek and drop function arguments

        //operators, at least 5 bits!

        // unary

            OpInv = 20, // binary invert
            OpNot = 21, // logical not
            OpMinus = 22, // unary minus
            OpPlus = 23, // unary plus

        // binary

            OpAnd = 40,
            OpOr = 41,
            OpXor = 42,

            OpEqu = 50,
            OpNequ = 51,
            OpLess = 52,
            OpMore = 53,
            OpLessEqu = 54,
            OpMoreEqu = 55,

            OpAdd = 60,
            OpAdd1 = 61,
            OpSub = 62,

            OpMul = 70,
            OpDiv = 71,

        //commands

            Call = 100,
            Branch = 101,
            CBranch = 102,
            ICBranch = 103,

            For = 104,
            ForTo = 105,
            ForStep = 106,
            ForEnd = 107,

            If = 108,
            IfElse = 109,
            IfEnd = 110,

            While = 111,
            WhileEnd = 112,

            Skip = 113,  //Skip N bytes of code


        //line numbers
            Line0 = 0xF0, // first byte for line number
        }

        /// <summary>
        /// Class bits that GetVarTag adds to a variable's tag; no entry in VarsTag or FlagsTag
        /// contains them.
        /// </summary>
        public const ushort VT_SYSTEM = 0x01;
        public const ushort VT_USER = 0x02;
        public const ushort VT_FLAG = 0x04;

        /// <summary>
        /// Attribute bits stored per variable. Assignment rejects plain '=' on VT_READONLY and
        /// allows SET only with VT_SET, and GetVarList can filter on any combination.
        /// </summary>
        public const ushort VT_READONLY = 0x10; // read-only variable
        public const ushort VT_SET = 0x20; // read-write with command SET
        public const ushort VT_FLASH = 0x40; // permanent variable (saved into EEPROM)
        public const ushort VT_POS = 0x100; // in counts
        public const ushort VT_INT = 0x8000; // integer representation (count diff by default)

        /// <summary>
        /// Indexed by the Vars value of each system variable; FindVar casts the IndexOf result
        /// straight to Vars, so the order must follow the enum.
        /// </summary>
        static public string[] varNames = {
								   "POS",
								   "VEL",
								   "ACC",
								   "DEC",
								   "KDEC",
								   "TPOS",
								   "RPOS",
								   "RVEL",
								   "RACC",
								   "FPOS",
								   "FVEL",
								   "FACC",
								   "PE",
								   "KP",
								   "KV",
								   "KI",
								   "LI",
								   "BQA1",
								   "BQA2",
								   "BQB0",
								   "BQB1",
								   "BQB2",
								   "ENR",
								   "MFREQ",
								   "SPRD",
								   "DMODE",
								   "MFREQ1",
								   "PWMZERO",
								   "PWMMIN",
								   "PWMMAX",
								   "AIN0",
								   "AIN1",
								   "AIN2",
								   "AIN3",
								   "AOUT0",
								   "AOUT1",
								   "AOUT2",
								   "AOUT3",
								   "TIME",
								   "DOL",
								   "DZMIN",
								   "DZMAX",
								   "ZFF",
								   "FRP",
								   "FRN",
								   "DOUT",
								   "SCO",
								   "SLP",
								   "SLN",
								   "PEL",
								   "TEL",
								   "MTL",
								   "POSI",
								   "DOFFS",
								   "PPW",
								   "AIN4",
								   "AIN5",
								   "AIN6",
								   "AIN7", 
								   "AIN8",
								   "AIN9",
								   "AIN10",
                                   "AIN11",
                                   "AIN12",
                                   "AIN13",
                                   "AIN14",
                                   "AIN15",
								   "BQ2A1",
								   "BQ2A2",
								   "BQ2B0",
								   "BQ2B1",
								   "BQ2B2",
								   "UHR"   
        };

	    /// <summary>
	    /// Attribute bits parallel to varNames. FPOS and TIME are the only read-only entries that
	    /// also carry VT_SET, so SET is the only way to assign them.
	    /// </summary>
	    static ushort[] VarsTag = {
								   (ushort)(VT_POS),  //POS
								   (ushort)(VT_FLASH), //VEL
								   (ushort)(VT_FLASH), //ACC
								   (ushort)(VT_FLASH), //DEC
								   (ushort)(VT_FLASH), //KDEC
								   (ushort)(VT_READONLY|VT_POS), //TPOS
								   (ushort)(VT_READONLY|VT_POS), //RPOS
								   (ushort)(VT_READONLY), //RVEL
								   (ushort)(VT_READONLY), //RACC
								   (ushort)(VT_READONLY|VT_POS|VT_SET), //0x130  --FPOS
								   (ushort)(VT_READONLY), //--FVEL
								   (ushort)(VT_READONLY), //--FACC
								   (ushort)(VT_READONLY|VT_POS), //--PE
								   (ushort)(VT_FLASH), //KP
								   (ushort)(VT_FLASH), //KV
								   (ushort)(VT_FLASH), //KI
								   (ushort)(VT_FLASH), //LI
								   (ushort)(VT_FLASH), //BQA1
								   (ushort)(VT_FLASH), //BQA2
								   (ushort)(VT_FLASH), //BQB0
								   (ushort)(VT_FLASH), //BQB1
								   (ushort)(VT_FLASH), //BQB2
								   //Move parameters
								   (ushort)(VT_FLASH), //ENR
								   (ushort)(VT_READONLY), //MFREQ
								   (ushort)(VT_READONLY), //SPRD
								   (ushort)(VT_READONLY), //DMODE
								   (ushort)(VT_READONLY), //MFREQ1
								   (ushort)(VT_READONLY), //PWMZERO
								   (ushort)(VT_READONLY), //PWMMIN
								   (ushort)(VT_READONLY), //PWMMAX
								   //AINx
								   (ushort)(VT_READONLY), //AIN0
								   (ushort)(VT_READONLY), //AIN1
								   (ushort)(VT_READONLY), //AIN2
								   (ushort)(VT_READONLY), //AIN3
								   (ushort)0, //AOUT0
								   (ushort)0, //AOUT1
								   (ushort)0, //AOUT2
								   (ushort)0, //AOUT3
								   (ushort)(VT_READONLY|VT_SET), //TIME
								   //Tuning parameters
								   (ushort)(VT_FLASH), //DOL
								   (ushort)(VT_FLASH|VT_POS), //DZMIN
								   (ushort)(VT_FLASH|VT_POS), //DZMAX
								   (ushort)(VT_FLASH|VT_POS), //ZFF
								   (ushort)(VT_FLASH), //FRP
								   (ushort)(VT_FLASH), //FRN
								   (ushort)(VT_READONLY), //DOUT
								   //I/O setup
								   (ushort)(VT_READONLY), //SCO
								   (ushort)(VT_FLASH|VT_POS), //SLP
								   (ushort)(VT_FLASH|VT_POS), //SLN
								   //Position & speed control
								   (ushort)(VT_FLASH|VT_POS), //PEL
								   (ushort)(VT_FLASH), //TEL
								   (ushort)(VT_FLASH), //MTL
								   (ushort)(VT_READONLY|VT_POS), //POSI
								   (ushort)(VT_FLASH), //DOFFS
								   (ushort)(VT_FLASH), //PPW
		                           (ushort)(VT_READONLY),  // AIN4, AIN5, etc

		                           (ushort)(VT_READONLY),
		                           (ushort)(VT_READONLY),
		                           (ushort)(VT_READONLY),
		                           (ushort)(VT_READONLY), 
		                           (ushort)(VT_READONLY),
		                           (ushort)(VT_READONLY),
		                           (ushort)(VT_READONLY),
		                           (ushort)(VT_READONLY), 
		                           (ushort)(VT_READONLY),
		                           (ushort)(VT_READONLY),
		                           (ushort)(VT_READONLY),
								   (ushort)(VT_FLASH), //BQ2A1
								   (ushort)(VT_FLASH), //BQ2A2
								   (ushort)(VT_FLASH), //BQ2B0
								   (ushort)(VT_FLASH), //BQ2B1
								   (ushort)(VT_FLASH), //BQ2B2
								   //System variables
								   (ushort)(VT_FLASH) //UHR
								   };

		/// <summary>
		/// Parallel to flagNames and indexed by the id minus Vars.Flags; S_IND is the only flag
		/// with VT_SET.
		/// </summary>
		static ushort[] FlagsTag = {(ushort)0, //IO_0
									(ushort)0, //IO_1
									(ushort)0, //IO_2
									(ushort)0, //IO_3
									(ushort)0, //IO_4
									(ushort)0, //IO_5
									(ushort)0, //IO_6
									(ushort)0, //IO_7
									(ushort)(VT_READONLY), //S_QUEUE
									(ushort)(VT_READONLY), //S_MOVE
									(ushort)(VT_READONLY), //S_BUSY
									(ushort)(VT_READONLY|VT_SET), //S_IND
									(ushort)0, //S_HOME
									(ushort)(VT_READONLY)}; //S_INPOS

		/// <summary>
		/// Every name contains '_', which FindVar uses as the cue to search this table.
		/// </summary>
		static public string[] flagNames = {   "IO_0",
		                                       "IO_1",
		                                       "IO_2",
		                                       "IO_3",
		                                       "IO_4",
		                                       "IO_5",
		                                       "IO_6",
		                                       "IO_7",
                                               "S_QUEUE",
		                                       "S_MOVE",
		                                       "S_BUSY",
		                                       "S_IND",
		                                       "S_HOME",
		                                       "S_INPOS"};


        /// <summary>
        /// Position in this array plus IF_ID yields the *_ID constants below, so the order must
        /// stay aligned with IF_ID..SET_ID.
        /// </summary>
        public static string[] ControlWords = { "if", "else", "end", "for", "to", "step", "while", "set" };
        /// <summary>
        /// Position here is the command index used for ComTable and emitted after Call.
        /// </summary>
        public static string[] Commands = {
                                           "moveto", // value
                                           "move", // value
                                           "home", // delta, velocity, acceleration, indexfreq
                                           "delay",  //ms
                                           "setposition", // int value
                                           "openloop", // 0 or 1
                                           "velocityloop", //value
                                           "nmove", // incremental value (pos=pos+arg)
                                           "nhome",  // delta, velocity, acceleration, indexfreq
                                           "kill",  // no parameters
                                           "enable", // no parameters
                                           "disable", // no parameters
                                           "config",
                                           "log",
                                           "pause", // no parameters
                                           "ppi", // 3 parameters
                                           //Dummy
                                           "getvar",
                                           "abs", 
                                           "sqrt", 
                                           "sin", 
                                           "cos", 
                                           "tan" 
                                           };

        /// <summary>
        /// Parallel to Commands. For example, 'home' has 4 argument slots of which only the first
        /// is required, so 'home 10' compiles to a push of 10 followed by three NaN pushes.
        /// </summary>
        public static CommandDef[] ComTable = {
                                           new CommandDef("moveto", 0, 1, 1),
                                           new CommandDef("move", 1, 1, 1),
                                           new CommandDef("home", 2, 4, 1),
                                           new CommandDef("delay", 3, 1, 1),
                                           new CommandDef("setposition", 4, 1, 1),
                                           new CommandDef("openloop", 5, 1, 1),
                                           new CommandDef("velocityloop", 6, 1, 1),
                                           new CommandDef("nmove", 7, 1, 1),
                                           new CommandDef("nhome", 8, 4, 1),
                                           new CommandDef("kill", 9, 0, 0),
                                           new CommandDef("enable", 10, 0, 0),
                                           new CommandDef("disable", 11, 0, 0),
                                           new CommandDef("config", 12, 8, 1),
                                           new CommandDef("log", 13, 11, 1),
                                           new CommandDef("pause", 14, 0, 0),
                                           new CommandDef("ppi", 15, 3, 0),
                                           //Dummy functions
                                           new CommandDef("getvar", 16, 2, 1, true),
                                           new CommandDef("abs", 17, 1, 1, true),
                                           new CommandDef("sqrt", 18, 1, 1, true),
                                           new CommandDef("sin", 19, 1, 1, true),
                                           new CommandDef("cos", 19, 1, 1, true),
                                           new CommandDef("tan", 19, 1, 1, true),
                                           };


        /// <summary>
        /// Option bits for GetVarList, combined with '|'.
        /// </summary>
        public const int GVL_NONE = 0x01; // no variable, return " "
        public const int GVL_USER = 0x02; // include user variables (for the 'set' operator)
        public const int GVL_FLAGS = 0x04; // include flags (for the 'if' conditions)
        public const int GVL_SORT = 0x1000; // sort by name

        /// <summary>
        /// Compile1 sets LexId to these values when it meets a control word. Starting at 1000 keeps
        /// them apart from command indices, which stay below the length of Commands.
        /// </summary>
        public const short IF_ID = 1000;
        public const short ELSE_ID = 1001;
        public const short END_ID = 1002;
        public const short FOR_ID = 1003;
        public const short TO_ID = 1004;
        public const short STEP_ID = 1005;
        public const short WHILE_ID = 1006;
        public const short SET_ID = 1007;
        

        static string Prog;
        static int cS, cS1, cP, nP; // current source string (+1, due to IDE bug), current source position, NEXT source position, length of source program
        static string Lex1; // first lexeme in command
        static int LexId; // 0 if not a control operator, compiler defines if not 0

        static Vars AssignVar;     // storage for variable being assigned
        static List<byte> Code = new List<byte>();  // intermediate code (intermediate machine code, IMC)
        static List<float> Const = new List<float>(); // constants
        /// <summary>
        /// Label names, parallel to Jumps. A label's position in these lists is the one-byte
        /// operand written after If, IfElse, ForTo, ForEnd, While and WhileEnd.
        /// </summary>
        static List<string> Labels = new List<string>();
        static List<short> Jumps = new List<short>(); // -1 for undefined label
        /// <summary>
        /// Suffix counter for generated label names. Compile does not reset it, but Labels is
        /// cleared, so names only need to be unique within one run.
        /// </summary>
        static int AutoLabel = 0;


        /// <summary>
        /// Compiles the whole script and returns the loadable image: bytes 0..3 hold the checksum,
        /// 4..31 hold fourteen 16-bit header words, and the code, jump table and constants follow.
        /// The first error throws from CompileError.
        /// </summary>
        public static byte[] Compile(string aProg)
        {
            Prog = aProg;
            cS = cP = 0; cS1 = -1; nP = Prog.Length;
            Code.Clear();
            Labels.Clear(); Jumps.Clear();
            Const.Clear();
            LineNumber();
            Compile1();
            // Compile1 stops early only on ELSE or END; reaching here with input left means one of
            // them had no matching IF, FOR or WHILE.
            if (cP < nP)
            {
                CompileError((LexId == Compiler.ELSE_ID) ? "Unexpected ELSE" : "Unexpected END");
            }

            // permute the resulting code in accord with the interface
            // parameter block
            int a = 32;
            // Code starts at 32 (4 checksum bytes plus 28 header bytes). b is rounded up to even
            // for the 16-bit jump table, and c up to a multiple of 4 for the floats. Example: 37
            // code bytes give b = 69 -> 70, 3 jumps give c = 76, and 2 constants give d = 84.
            int b = a+Code.Count;  b=(b+1) & ~1;
            int c = b + Jumps.Count*2; c=(c+3) & ~3;
            int d = c+Const.Count*4;
            // Header words in order: code offset and length, jump-table offset and byte size,
            // constant offset and byte size, the total size twice, four zeros, the compiler
            // version and a zero.
            short[] sb = { (short)a, (short)Code.Count, (short)b, (short)(Jumps.Count*2), (short)c, (short)(Const.Count*4), (short)d, /* release version placeholder */ (short)d, 0, 0, 0, 0, (short)CompilerVersion, 0 };
            // New arrays are zero-filled, so alignment gaps and the checksum slot start as zeros.
            byte[] Res = new byte[d];

            // Buffer.BlockCopy copies the shorts and floats as raw bytes in the platform's byte
            // order.
            Buffer.BlockCopy(sb, 0, Res, 4, sb.Length*2);
            Buffer.BlockCopy(Code.ToArray(), 0, Res, a, Code.Count);
            Buffer.BlockCopy(Jumps.ToArray(), 0, Res, b, Jumps.Count*2);
            Buffer.BlockCopy(Const.ToArray(), 0, Res, c, Const.Count*4);


            // The checksum covers every byte after its own 4-byte slot and is stored at offset 0.
            UInt32 Crc = Adler32(Res, 4, d-4);
            Buffer.BlockCopy(BitConverter.GetBytes(Crc), 0, Res, 0, 4);

            return Res;
        }

        // returns on ELSE or END
        static void Compile1()
        {
            // LexId is reset on entry and after each statement, so a nonzero value seen by the
            // caller after a return means ELSE or END ended the block.
            LexId = 0;
            while (cP < nP)
            {
                // Blank and comment-only lines are consumed here, and LineEnd counts their
                // newlines into cS.
                SkipWhites();
                if (LineEnd()) continue;
                Lex1 = GetWord();
                // GetWord already skipped trailing blanks, so 'X = 5' and 'X=5' both reach
                // Assignment with Prog[cP] on '='.
                if (cP < nP && Prog[cP] == '=')
                {
                    Assignment(false);
                }
                else
                {
                    int i = Array.IndexOf(ControlWords, Lex1);
                    if (i >= 0)
                    {
                        LexId = (short)(i + IF_ID);
                        if (LexId == IF_ID)
                        {
                            Condition();
                        }
                        else if (LexId == FOR_ID)
                        {
                            ForLoop();
                        }
                        else if (LexId == WHILE_ID)
                        {
                            WhileLoop();
                        }
                        else if (LexId == END_ID || LexId == ELSE_ID)
                        {
                            // Returns without checking the rest of the line. After ELSE the
                            // enclosing Condition checks the line end; after END the enclosing
                            // Compile1 does so once the construct method returns.
                            return;
                        }
                        else if (LexId == SET_ID)
                        {
                            // SET must be followed by the variable name and '='. Assignment(true)
                            // then applies the VT_SET rule instead of the read-only rule.
                            Lex1 = GetWord();
                            if (cP >= nP || Prog[cP] != '=')
                                CompileError("Illegal SET command");
                            Assignment(true);
                        }
                    }
                    else
                    {
                        i = Array.IndexOf(Commands, Lex1);
                        if (i >= 0)
                        {
                            // command
                            if (ComTable[i].Function)
                            {
                                CompileError("Function used out of expression");
                            }
                            // LexId holds the command index while its arguments compile.
                            LexId = (short)i;
                            Command(i);
                        }
                        else
                        {
                            CompileError("Illegal command");
                        }
                    }
                    LexId = 0;
                }
                if (!LineEnd()) CompileError("Extra characters in the end of line");
            }
        }


        /// <summary>
        /// Returns true at end of input or on a line break, consuming the whole run of CR/LF
        /// characters. Only '\n' is counted, so a CRLF pair advances cS by one. On any other
        /// character it emits markers for the lines passed since the last marker and returns false
        /// without moving cP.
        /// </summary>
        static bool LineEnd()
        {
            if (cP >= nP) return true;
            if (Prog[cP] == '\n' || Prog[cP] == '\r')
            {
                do
                {
                    if (Prog[cP] == '\n') cS++;
                    cP++;
                } while (cP < nP && (Prog[cP] == '\n' || Prog[cP] == '\r'));
                return true;
            }
            // Markers are emitted lazily, just before the first code of a nonblank line.
            LineNumbers();
            return false;

        }

        /// <summary>
        /// Skips blanks and tabs, then a '//' comment up to but not including the line break, so
        /// LineEnd still sees the break and counts the line.
        /// </summary>
        static void SkipWhites()
        {
            while (cP < nP && (Prog[cP] == ' ' || Prog[cP] == '\t')) cP++;
            if (cP < nP - 1 && Prog[cP] == '/' && Prog[cP + 1] == '/') // comment
            {
                while (cP < nP && Prog[cP] != '\n' && Prog[cP] !='\r') cP++;
            }
        }

        /// <summary>
        /// Reads a run of letters, digits and '_' (empty if none, giving ""), then skips trailing
        /// blanks so the caller can test the next significant character.
        /// </summary>
        static string GetWord()
        {
            int StartP = cP;
            while (cP < nP && (Char.IsLetterOrDigit(Prog[cP]) || Prog[cP] == '_')) cP++;
            string Res = Prog.Substring(StartP, cP - StartP);
            SkipWhites();
            return Res;
        }


        /// <summary>
        /// Parses a decimal number with optional sign, fraction and exponent, a '0x' hex integer,
        /// or a '0#' hex bit pattern, and leaves cP on the next significant character; for example,
        /// '-2.5e3' gives -2500.
        /// </summary>
        static float GetNumber()
		{
			if (cP >= nP || (!Char.IsDigit(Prog[cP])
						  && Prog[cP] != '-' && Prog[cP] != '+'))
				CompileError("Number was expected");

			int StartP = cP; 
			cP++; // there should be at least one character, due to conditions above
			// The hex forms are recognised only when the first character is '0' and the second is
			// 'x' or '#'.
			if (cP < nP && Prog[StartP] == '0' && (Prog[cP] == 'x' || Prog[cP] == '#')) // hex number
			{
				char C = Prog[cP]; // 'x' or '#'
				cP++; // pass 'x' or '#'
				StartP = cP;
				if (cP >= nP || !IsHexDigit(Prog[cP]))
					CompileError("Number was expected");
				do cP++; while (cP < nP && IsHexDigit(Prog[cP])); // hexdigit>=digit

				long[] temp = new long[1];
				temp[0] = Convert.ToInt64(Prog.Substring(StartP, cP - StartP), 16); // write to temp as long
				// With 'x' the numeric value is returned, so '0x1F' gives 31.
				if (C == 'x') // integer constant
				{
					SkipWhites();
					return (float)temp[0]; 
				}
				else // 'float'
				{
					float[] ftemp = new float[1];
					Buffer.BlockCopy(temp, 0, ftemp, 0, 4); // reinterpret the low 4 bytes as float
					SkipWhites();
					 return ftemp[0];
				}
			}
			// else
			while (cP < nP && Char.IsDigit(Prog[cP])) cP++;

			if (cP < nP && Prog[cP] == '.')
			{
				cP++;
				while (cP < nP && Char.IsDigit(Prog[cP])) cP++;
			}

			if (cP < nP && (Prog[cP] == 'e' || Prog[cP] == 'E'))
			{
				cP++;
				if (cP < nP && (Prog[cP] == '+' || Prog[cP] == '-')) cP++;
				while (cP < nP && Char.IsDigit(Prog[cP])) cP++;
			}
			// The invariant culture keeps '.' as the decimal separator whatever the user's locale.
			float Res = Convert.ToSingle(Prog.Substring(StartP, cP - StartP), CultureInfo.InvariantCulture);
			SkipWhites();
			return Res;
		}

		/// <summary>
		/// Accepts digits via Char.IsDigit and the letters A-F in either case.
		/// </summary>
		public static bool IsHexDigit(char C)
		{
			if (Char.IsDigit(C)) return true;
			if (C >= 'A' && C <= 'F') return true;
			if (C >= 'a' && C <= 'f') return true;
			return false;
		}

        /// <summary>
        /// Maps a word to its command index, to IF_ID plus its control-word index, or to -1. The
        /// two ranges do not overlap because there are far fewer than 1000 commands.
        /// </summary>
        static int FindCom(string S)
        {
            int i = Array.IndexOf(Commands, S);
            if (i >= 0) return i;
            i = Array.IndexOf(ControlWords, S);
            if (i >= 0) return i + IF_ID;
            return -1;
        }



		
		/// <summary>
		/// Resolves a name to its Vars id: "V0".."V19" map to user variables, a name containing '_'
		/// is looked up among flags, and anything else among system variables. An unknown or empty
		/// name gives -1 (Vars.Unknown) from IndexOf.
		/// </summary>
		static Vars FindVar(string S)
		{
			// 'V' followed by a byte value below 20 is a user variable, so 'V7' gives 1007. For
			// 'VEL', Convert.ToByte throws; for 'V20', the range test fails. Both fall through to
			// the later lookups, which give 1 and -1.
			if (S.Length > 0 && S[0] == 'V') // vn
				try {
					byte n = Convert.ToByte(S.Substring(1));
					if (n < (short)Vars.nUserVars) return (Vars)((short)Vars.UserVars + n);
				} catch {}
		
			// Only names containing '_' are searched among flags. A miss still falls through to
			// varNames, which has no such names.
			if (S.IndexOf('_') >= 0)
			{
				int i = Array.IndexOf(flagNames, S);
				if (i >= 0) return (Vars)((short)Vars.Flags + (byte)i);
			}
			// An absent name gives IndexOf's -1, which is Vars.Unknown.
			return (Vars)Array.IndexOf(varNames, S);
		}
		
		/// <summary>
		/// Returns the variable's class bit combined with its attribute bits. Adding VT_SYSTEM or
		/// VT_FLAG acts as a bitwise OR because no table entry contains those bits; for example,
		/// FPOS gives 0x01 + 0x130 = 0x131.
		/// </summary>
		public static ushort GetVarTag(Vars V)
		{
			if (V < Vars.nSystemVars)     
			{    
				return (ushort)(VT_SYSTEM + VarsTag[(short)V]);
			}
			else if (V < Vars.UserVars)
			{   
				// Ids between the system table and the user range carry no class bit: the four
				// listed ones get 0, and every other one gets VT_INT.
				switch(V)
				{
			        case Vars.HoldBlackout:
			        case Vars.PwmLimit:
			        case Vars.ServoState:
			        case Vars.LastError:
						return 0; //volatile
					default:
						return (ushort)(VT_INT);
				}
			}

			// Any id from 1000 up to 1999 is reported as a user variable.
			if (V < Vars.Flags)
			{
				return VT_USER;
			}

			// Remaining ids are flags; the index into FlagsTag is the id minus 2000.
			return (ushort)(VT_FLAG + FlagsTag[(short)V - (short)Vars.Flags]);

		}

        /// <summary>
        /// Compiles the argument list of command iCom, then the call. Arguments after the first
        /// need a leading ','. The first may be a quoted string, which is embedded behind a Skip
        /// opcode instead of being pushed. Example: 'log "pos", POS' emits Skip 3 'p' 'o' 's',
        /// pushes POS, pushes NaN for the nine unused slots, then emits Call 13 and Pop 10.
        /// </summary>
        static void Command(int iCom)
        {
            int nArgs = ComTable[iCom].nArgs;
            int nStringArgs = 0;
            for (int i = 0; i < nArgs; i++)
            {
                // A comma introduces the next argument. It is also accepted before the first slot,
                // so 'move ,5' parses like 'move 5'.
                if (cP < nP && Prog[cP] == ',')
                {
					cP++; // pass ',' char
					Expression();
                }
                else if (i == 0)
                {
                    if (cP < nP && Prog[cP] == '"')
                    {
                        // GetString leaves cP after the closing quote. The length byte and each
                        // character are written as single bytes.
                        string S = GetString();
                        if (S != null)
                        {
                            nStringArgs++;
                            Code.Add((byte)MachineCode.Skip);
                            Code.Add((byte)S.Length);
                            for (int j = 0; j < S.Length; j++) Code.Add((byte)S[j]);
                        }
                    }
                    else
                    {
                        Expression();
                    }
                }
                else if (i < ComTable[iCom].nMandatoryArgs)
                {
                    // A missing required argument is detected here only from the second slot on,
                    // since the first slot always takes the string or expression branch.
                    CompileError("Missed argument(s)");
                }
                else
                {
                    // Unused optional slots are filled with NaN. PushConst keeps one shared NaN
                    // entry, because float equality in List.IndexOf treats NaN as equal to NaN.
                    PushConst(float.NaN);
                }
            }

            // The Call operand is the position in Commands. The following opcode and count tell
            // the interpreter how many pushed values to drop; strings are left out of the count
            // because they were never pushed.
            Code.Add((byte)MachineCode.Call);
            Code.Add((byte)iCom);
            Code.Add(ComTable[iCom].Function ? (byte)MachineCode.DiscardFunctionArgs : (byte)MachineCode.Pop);
            Code.Add((byte)(nArgs - nStringArgs));
        }


        /// <summary>
        /// Compiles 'name = expression' with Lex1 holding the name and cP on '='. Plain assignment
        /// is refused for VT_READONLY variables, and SET is allowed only for VT_SET variables. So
        /// 'set FPOS = 0' compiles while 'FPOS = 0' fails, and user variables, having no VT_SET,
        /// cannot be used with SET.
        /// </summary>
        static void Assignment(bool Set)
        {
            AssignVar = FindVar(Lex1);
            // Vars.Unknown is -1, the only negative id.
            if (AssignVar < 0)
                CompileError("Illegal command");
            ushort T = GetVarTag(AssignVar);
            if (Set)
            {
            	if ((T & VT_SET) == 0)
					CompileError("SET cannot be used with this variable");
            }
        	else
        	{
        		if ((T & VT_READONLY) != 0)
					CompileError("Assignment to read-only variable");
        	}

            cP++; // pass '='
            Expression();
			// The value is computed first and then popped into the target. The operand is the id
			// for system variables and the id minus its base for user variables and flags, so V3
			// gives PopUserVar 3.
			if ((T & VT_SYSTEM) != 0) // system variable
			{
                Code.Add(Set ? (byte)MachineCode.SetVar : (byte)MachineCode.PopVar);
				Code.Add((byte)AssignVar);
			}
			else if ((T & VT_USER) != 0) // user variable
			{
                Code.Add((byte)MachineCode.PopUserVar);
				Code.Add((byte)(AssignVar - Vars.UserVars));
			}
			else // flag
			{
                // S_IND is the only flag with VT_SET, so SetFlag is emitted for it alone.
                Code.Add(Set ? (byte)MachineCode.SetFlag : (byte)MachineCode.PopFlag);
				Code.Add((byte)( AssignVar - Vars.Flags));
			}
        }

        /// <summary>
        /// Compiles IF expr ... [ELSE ...] END as: condition, If else-label, body, then optionally
        /// IfElse end-label and the else body, then IfEnd. The else label marks the start of the
        /// else body, or IfEnd when there is none, and the end label marks IfEnd. The false path
        /// thus skips the IfElse jump, and every path meets at IfEnd.
        /// </summary>
        static void Condition()
        {
            // Saved so that an IF without END is reported at the IF line rather than at the end of
            // input.
            int SafeCs = cS;
            Expression();
            // An address of -1 marks a forward reference, filled in below once the target offset
            // is known.
            int ElseLabel = DefineLabel(null, -1);
            Code.Add((byte)MachineCode.If);
            Code.Add((byte)ElseLabel);
            if (!LineEnd()) CompileError("Extra characters in the end of line");
            // Returns on ELSE or END, with LexId telling which.
            Compile1();
            if (LexId == ELSE_ID)
            {
                if (!LineEnd()) CompileError("Extra characters in the end of line");
                int EndLabel = DefineLabel(null, -1);
                Code.Add((byte)MachineCode.IfElse);
                Code.Add((byte)EndLabel);
                // DefineLabel by name finds the generated label and records its address. Its first
                // definition carried -1, so no duplicate error arises.
                DefineLabel(Labels[ElseLabel], (short)Code.Count);
                Compile1();
                DefineLabel(Labels[EndLabel], (short)Code.Count);
            }
            else
            {
                DefineLabel(Labels[ElseLabel], (short)Code.Count);
            }
            Code.Add((byte)MachineCode.IfEnd);
            if (LexId != END_ID)
            {
                cS = SafeCs;
                CompileError("IF without END");
            }

        }


        /// <summary>
        /// Compiles FOR Vn = start TO limit [STEP s] ... END. Layout: start value, For n; loop-top
        /// label; limit, ForTo exit-label; body; step value, ForStep n, ForEnd loop-top; exit
        /// label. Because the loop-top label precedes the limit expression, the limit is
        /// re-evaluated on every pass.
        /// </summary>
        static void ForLoop()
        {
            int SafeCs = cS;
            Lex1 = GetWord();
            // LineEnd is false only when a non-break character follows, so Prog[cP] is read only
            // when it exists.
            if (LineEnd() || Prog[cP] != '=')
                CompileError("'=' expected");
            Vars IV = FindVar(Lex1);
            // Only V0..V19 qualify, which are ids 1000..1019.
            if (IV < Vars.UserVars || IV >= Vars.Flags)
                CompileError("Only user variable can be used in FOR operator");
            cP++;
            Expression();
            Code.Add((byte)MachineCode.For);
            Code.Add((byte)(IV - Vars.UserVars));
            // The word after the start expression must be exactly 'to', in lower case.
            if (GetWord() != "to")
                CompileError("FOR loop without TO");
            // compile the step into another array first,
            // because there's no 'STEP' if not specified.
            int Fc = DefineLabel(null, (short)Code.Count); // point of FOR loop
            int La = DefineLabel(null, -1);
            Expression();
            Code.Add((byte)MachineCode.ForTo);
            Code.Add((byte)La);
            // Code is redirected to a fresh list so that the step expression, which follows TO in
            // the source but runs after the body, can be compiled now and appended later.
            // Expression and PushConst write to whichever list Code refers to, while constants
            // still go to the shared Const table.
            List<byte> BakCode = Code;
            Code = new List<byte>();
            // The step code starts with its own line marker, so when it runs after the body it is
            // attributed to the FOR line.
            LineNumber();
            if (GetWord() == "step")
                Expression();
            else
                PushConst(1);
            List<byte> StepCode = Code;
            // Code must be restored before the body compiles, or the body would land in StepCode.
            Code = BakCode;
            if (!LineEnd()) CompileError("Extra characters in the end of line");
            Compile1();
            if (LexId != END_ID)
            {
                cS = SafeCs;
                CompileError("FOR loop without END");
            }
            Code.AddRange(StepCode);
            Code.Add((byte)MachineCode.ForStep);
            Code.Add((byte)(IV - Vars.UserVars));
            Code.Add((byte)MachineCode.ForEnd);
            Code.Add((byte)Fc);
            // The exit label points just past ForEnd.
            DefineLabel(La, (short)Code.Count);
        }


        /// <summary>
        /// Compiles WHILE cond ... END as: condition, While exit-label, body, WhileEnd top-label.
        /// The top label is placed before the condition, so each pass re-evaluates it, and the exit
        /// label is placed after WhileEnd.
        /// </summary>
        static void WhileLoop()
        {
            int SafeCs = cS;
            int BegWhile = DefineLabel(null, (short)Code.Count);
            int EndWhile = DefineLabel(null, -1);
            Expression();
            Code.Add((byte)MachineCode.While);
            Code.Add((byte)EndWhile);
            if (!LineEnd()) CompileError("Extra characters in the end of line");
            Compile1();
            if (LexId != END_ID)
            {
                cS = SafeCs;
                CompileError("WHILE loop without END");
            }
            Code.Add((byte)MachineCode.WhileEnd);
            Code.Add((byte)BegWhile);
            DefineLabel(EndWhile, (short)Code.Count);
        }

        /// <summary>
        /// Lowest precedence level: '&amp;', '|' and '^', left-associative. Each level compiles its
        /// left operand, then for each operator the right operand, and only then emits the operator
        /// byte, giving postfix code. For example, 'A+B*2' emits push A, push B, push const 2,
        /// OpMul, OpAdd.
        /// </summary>
        static void Expression()
        {
			Expression1();
			while(true)
			{
				byte C;
				// A space stands for end of input and matches no operator.
				switch (cP < nP ? Prog[cP] : ' ')
				{
					case '&': C = (byte)MachineCode.OpAnd; break;
					case '|': C = (byte)MachineCode.OpOr; break;
					case '^': C = (byte)MachineCode.OpXor; break;
					default: C = 0; break;
				}
				if (C == 0) return;
				cP++;
				Expression1();
				Code.Add(C);
			}
		}

		/// <summary>
		/// Comparison level, binding looser than '+' and '-': '=', '&lt;', '&gt;', '&lt;&gt;',
		/// '&lt;=' and '&gt;='. So 'V1+1 &gt; V2' compares the sum. Here '=' is equality;
		/// assignment is recognised only at the start of a statement.
		/// </summary>
		static void Expression1()
		{
			Expression2();
			while(true)
			{
				char C = cP < nP ? Prog[cP] : ' ';
				byte B;
				switch (C)
				{
					case '=': B = (byte)MachineCode.OpEqu; break;
					case '<': B = (byte)MachineCode.OpLess; break;
					case '>': B = (byte)MachineCode.OpMore; break;
					default: B = 0; break;
				}
				if (B == 0) return;
				cP++;
				C = cP < nP ? Prog[cP] : ' ';
				// Two-character operators are decided by the following character; '<' then '>'
				// becomes OpNequ, and the second character is consumed.
				if (B == (byte)MachineCode.OpLess)
				{
					if (C == '>') { B = (byte)MachineCode.OpNequ; cP++; }
					else if (C == '=') { B = (byte)MachineCode.OpLessEqu; cP++; }
				}
				else if (B == (byte)MachineCode.OpMore)
				{
					if (C == '=') { B = (byte)MachineCode.OpMoreEqu; cP++; }
				}
				Expression2();
				Code.Add(B);
			}
		}


		/// <summary>
		/// Additive level: '+' and '-' between products.
		/// </summary>
		static void Expression2()
		{
			Expression3();
			while(true)
			{
				byte C;
				switch (cP < nP ? Prog[cP] : ' ')
				{
					case '+': C = (byte)MachineCode.OpAdd; break;
					case '-': C = (byte)MachineCode.OpSub; break;
					default: C = 0; break;
				}
				if (C == 0) return;
				cP++;
				Expression3();
				Code.Add(C);
			}
		}


		/// <summary>
		/// Multiplicative level. Expression4 ends with SkipWhites, which also skips a trailing '//'
		/// comment, so a '/' seen here is a division.
		/// </summary>
		static void Expression3()
		{
			Expression4();
			while(true)
			{
				byte C;
				switch (cP < nP ? Prog[cP] : ' ')
				{
					case '*': C = (byte)MachineCode.OpMul; break;
					case '/': C = (byte)MachineCode.OpDiv; break;
					default: C = 0; break;
				}
				if (C == 0) return;
				cP++;
				Expression4();
				Code.Add(C);
			}
		}
		
		/// <summary>
		/// Handles a unary sign, a parenthesised sub-expression or a plain term. A leading '-'
		/// compiles the following term and then OpMinus, and a leading '+' emits nothing. The sign
		/// applies to a single term, so '-A*B' means (-A)*B.
		/// </summary>
		static void Expression4()
		{
			SkipWhites();
			// Running off the end of the source is reported here; a line break instead reaches
			// Term, where GetWord returns an empty word.
			if (!(cP < nP)) CompileError("Unexpected end of line within expression");
			char C = Prog[cP];
			if (C == '+' || C == '-')
			{
				cP++;
				SkipWhites();
				Term();
				if (C == '-')
				{
					Code.Add((byte)MachineCode.OpMinus);
				}
			}
			else if (C == '(') 
			{
				cP++;
				Expression();
				// LineEnd is true at a line break or end of input, either of which means no ')'
				// follows.
				if (LineEnd() || Prog[cP] != ')') CompileError("Unpaired ()");
				cP++;
			}
			else 
			{
				Term();
			}

			// Skipping blanks here lets every caller test for operators directly at Prog[cP].
			SkipWhites();
		}

        /// <summary>
        /// Compiles a number literal or a name. Names resolve through FindVar to PushVar,
        /// PushUserVar or PushFlag with a one-byte index. An unknown name is accepted only as a
        /// function call 'name(args)', which Command compiles with DiscardFunctionArgs.
        /// </summary>
        static void Term()
        {
            // Reached with cP < nP, which Expression4 has checked.
            if (Char.IsDigit(Prog[cP]) || Prog[cP] == '-' || Prog[cP] == '+')
            {
                float V = GetNumber();
                PushConst(V); 
            }
            else
            {
                string id = GetWord();
                if (id == "") CompileError("Illegal term in expression");
                Vars V = FindVar(id);
				if (V == Vars.Unknown)
				{
					int iCom = Array.IndexOf(Commands, id);
					// Statement commands such as 'move' are rejected as terms because their
					// Function flag is false.
					if (iCom >= 0 && ComTable[iCom].Function)
					{
						if (LineEnd() || Prog[cP] != '(') CompileError("'(' expected");
						cP++;
						Command(iCom);
						if (LineEnd() || Prog[cP] != ')') CompileError("Unpaired ()");
						cP++;
					}
					else
					{
						CompileError("Unknown variable name");
					}
				}
				else if (V < Vars.UserVars)
				{
	                // System ids found by name are all below 73, so they fit the byte operand.
	                Code.Add((byte)MachineCode.PushVar);
					Code.Add((byte)V);
				}
				else if (V < Vars.Flags)	
				{
	                Code.Add((byte)MachineCode.PushUserVar);
					Code.Add((byte)(V - Vars.UserVars));
				}
				else
				{
	                Code.Add((byte)MachineCode.PushFlag);
					Code.Add((byte)(V - Vars.Flags));
				}
            }
        }

        static void LineNumber()
        {
            int cS1 = cS+1;
            Code.Add((byte)((int)MachineCode.Line0 + (cS1 >> 8)));
            Code.Add((byte)(cS1 & 0xFF));
            Compiler.cS1 = cS;
        }


        static void LineNumbers()
        {
            for (; cS1 < cS; cS1++)
            {
                int Line = cS1+2;
                Code.Add((byte)((int)MachineCode.Line0 + (Line >> 8)));
                Code.Add((byte)(Line & 0xFF));
            }
        }


        /// <summary>
        /// Emits PushConst with an index into the constant table, reusing the entry for an equal
        /// value, so repeated literals such as 1 share one slot. The index is a byte, so a program
        /// addresses at most 256 distinct constants.
        /// </summary>
        static void PushConst(float C)
        {
            int n = Const.IndexOf(C);
            if (n < 0)
            {
                n = Const.Count;
                Const.Add(C);
            }
            Code.Add((byte)MachineCode.PushConst);
            Code.Add((byte)n);
        }


        /// <summary>
        /// Called with cP on the opening quote. Returns the text up to a closing quote on the same
        /// line, with no escape sequences, and leaves cP after the quote.
        /// </summary>
        static string GetString()
        {
            int S = ++cP; // init, pass '"'
            while (cP < nP && Prog[cP] != '"' && Prog[cP] != '\n' && Prog[cP] != '\r') cP++;
            if (cP >= nP || Prog[cP] != '"') CompileError("String not terminated");
            // Len is taken before cP moves past the closing quote.
            int Len = cP++ - S;
            return Prog.Substring(S, Len);
        }


        /// <summary>
        /// Creates or updates a label and returns its index into Labels and Jumps. A null name gets
        /// a fresh generated name and always adds a new entry. A known name has its address set; an
        /// error is raised only when both the stored and the new address are defined, and a new
        /// address of -1 leaves the stored one untouched.
        /// </summary>
        static int DefineLabel(string L, short Addr)
        {
            int Ind;
            if (L == null)
            {
                L = "$$$L" + (++AutoLabel).ToString();
                Ind = -1;
            }
            else
            {
                Ind = Labels.IndexOf(L);
            }
            if (Ind >= 0)
            {
                if (Jumps[Ind] >= 0 && Addr >= 0)
                    CompileError("Label was already declared");
                if (Addr >= 0)
                {
                    Jumps[Ind] = Addr;
                }
            }
            else
            {
                Ind = Labels.Count;
                Labels.Add(L);
                Jumps.Add(Addr);
            }
            return Ind;
        }

        /// <summary>
        /// Sets the address of an existing label by index, with no duplicate check; the index comes
        /// from an earlier DefineLabel call.
        /// </summary>
        static int DefineLabel(int Ind, short Addr)
        {
            Jumps[Ind] = Addr;
            return Ind;
        }

 
		
        /// <summary>
        /// Adler-32 over Count bytes from Offset: two running sums modulo 65521 (0xFFF1), returned
        /// as B in the high 16 bits and A in the low. One subtraction per step suffices, because
        /// each sum is below 65521 before an addition and grows by less than 65521.
        /// </summary>
        public static UInt32 Adler32(byte[] Code, int Offset, int Count)
        {
            uint lA = 1, lB = 0;

            for (int i = Offset; i < Offset+Count; i++)
            {
                lA += Code[i];
                if (lA >= 0xFFF1) lA -= 0xFFF1;
                lB += lA;
                if (lB >= 0xFFF1) lB -= 0xFFF1;
            }
            return (lB<<16) | lA;
        }
        
        /// <summary>
        /// Always throws. The message carries the 1-based line from cS, which is also stored under
        /// Data["Line"], so code after a call runs only when the check passed.
        /// </summary>
        static void CompileError(string Mes)
        {
            Exception E = new Exception(Mes + " in line " + (cS + 1));
            E.Data["Line"] = cS + 1;
            throw E;
        }


        /// <summary>
        /// Builds parallel name and id arrays for choosing a variable: an optional placeholder,
        /// system variables whose VarsTag includes every bit of Filter, all twenty user variables,
        /// and flags passing the same filter. A Filter of 0 passes everything; VT_READONLY|VT_POS
        /// selects TPOS, RPOS, FPOS, PE and POSI.
        /// </summary>
        public static void GetVarList(out string[] aNames, out short[] aIds, ushort Options, ushort Filter)
        {
            // Cnt is only a capacity hint; filtered-out entries make the final arrays shorter.
            int Cnt = varNames.Length;
            if ((Options & GVL_NONE) != 0) Cnt++;
            if ((Options & GVL_USER) != 0) Cnt += (int)Vars.nUserVars;
            if ((Options & GVL_FLAGS) != 0) Cnt += (int)Vars.nFlags;

            List<string> Names = new List<string>(Cnt);
            List<short> Ids = new List<short>(Cnt);

            // The placeholder has id -1 and is named " " until after any sort.
            if ((Options & GVL_NONE) != 0)
            {
                Names.Add(" ");
                Ids.Add(-1);
            }

            for(short i = 0; i < varNames.Length; i++)
                if ((VarsTag[i] & Filter) == Filter)
                {
                    Names.Add(varNames[i]);
                    Ids.Add(i);
                }


            // User variables bypass Filter.
            if ((Options & GVL_USER) != 0)
                for(short i = 0; i < (short)Vars.nUserVars; i++)
                {
                    Names.Add("V"+i);
                    Ids.Add((short)((short)Vars.UserVars+i));
                }
               
            if ((Options & GVL_FLAGS) != 0)
                for(short i = 0; i < (short)Vars.nFlags; i++)
                    if ((FlagsTag[i] & Filter) == Filter)
                    {
                        Names.Add(flagNames[i]);
                        Ids.Add((short)((short)Vars.Flags+i));
                    }
            
            aNames = Names.ToArray();
            aIds = Ids.ToArray();

            // Array.Sort reorders aIds together with aNames, keeping each name paired with its id.
            if ((Options & GVL_SORT) != 0)
            {
                Array.Sort<string, short>(aNames, aIds);
            }

            if ((Options & GVL_NONE) != 0)
            {
                aNames[0] = "none"; // replace a space in aNames: no more the need to sort
            }

        }

    }
}
