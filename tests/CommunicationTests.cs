/*
 * Exercises the serial protocol of the shared static Form1.Comm against the controller process
 * that the StandIn fixture starts and connects before the first test. Variables, programs and
 * flash areas are written and read back, and failed validations must give null. Version info and
 * descriptors are checked against what that process answers.
 */
using System;
using System.Linq;
using Xunit;

namespace LorriLix.Tests
{
    public class CommunicationTests : IClassFixture<StandIn>
    {
        private readonly Communication comm = Form1.Comm;

        /// <summary>
        /// The constructor takes the fixture only so that xUnit creates it and connects the port;
        /// the tests use Comm directly.
        /// </summary>
        public CommunicationTests(StandIn controller)
        {
        }

        [Fact]
        public void VariablesWrittenInChunksAreReadBackInChunks()
        {
            // 17 cells, ids 1000 to 1016, holding 500.0 to 508.0.
            short[] ids = Enumerable.Range(1000, 17).Select(i => (short)i).ToArray();
            float[] values = ids.Select(i => i * 0.5f).ToArray();

            comm.WriteVars(ids, values);

            Assert.Equal(values, comm.ReadVars(ids));
            float[] tail = new float[ids.Length];
            // Reads 12 entries starting at index 5 and fills tail[5..16] (5 + 12 = 17); entries 0
            // to 4 stay zero and are not compared.
            comm.ReadVars(ids, ref tail, 5, 12, Communication.ErrorOption.NoMessage);
            Assert.Equal(values.Skip(5), tail.Skip(5));
        }

        [Fact]
        public void ProgramWrittenIsReadBack()
        {
            byte[] program = Compiler.Compile("V1 = 0\nwhile V1 < 10\n   move V1 * 2.5\n   V1 = V1 + 1\nend\n");
            // Guards that the loop compiled to more than 40 bytes, so the round trip moves a
            // program of some length.
            Assert.True(program.Length > 40);

            comm.WriteProgram(program);

            Assert.Equal(program, comm.ReadProgram());
        }

        [Fact]
        public void ProgramThatDoesNotValidateIsNotRead()
        {
            byte[] program = Compiler.Compile("move 1\n");
            // Inverting every bit of the last byte makes the stored program fail validation, and
            // ReadProgram must then give null.
            program[program.Length - 1] ^= 0xFF;

            comm.WriteProgram(program);

            Assert.Null(comm.ReadProgram());
        }

        [Fact]
        public void FlashWrittenIsReadBackAndValidates()
        {
            byte[] image = FlashData.EncodeRecord(Enumerable.Range(0, 100).Select(i => (byte)i).ToArray(), FlashData.VarStoreSignature);

            // Area 1 is erased before it is written; a non-null result means the erase was
            // answered.
            Assert.NotNull(comm.EraseFlash(1));
            comm.WriteFlash(1, image);

            Assert.Equal(image, comm.ReadFlash(1));
            Assert.NotNull(comm.ValidateFlash(1));
        }

        [Fact]
        public void FailedReplyGivesNull()
        {
            byte[] image = FlashData.EncodeRecord(new byte[] { 1, 2, 3, 4 }, FlashData.ConfigSignature);
            // Inverting byte 9 of the record makes area 2 fail validation; ExecuteCommand with
            // false as its last argument must give null for that failed reply.
            image[9] ^= 0xFF;
            comm.EraseFlash(2);
            comm.WriteFlash(2, image);

            Assert.Null(comm.ExecuteCommand((byte)Communication.Command.ValidateFlash, 0, new double[] { 2 }, false));
        }

        [Fact]
        public void ControllerVersionDecodesTheInfoReply()
        {
            byte[] version = new byte[4];
            uint serial = 0;
            byte[] application = new byte[2];

            comm.ControllerVersion(ref version, ref serial, ref application);

            // These are the values the controller process reports; 0x12345678 appears as 305419896
            // in the Info message of Form1Tests.
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, version);
            Assert.Equal(0x12345678u, serial);
            Assert.Equal(new byte[] { 5, 6 }, application);
        }

        [Fact]
        public void DescriptorIsStoredAndReadBack()
        {
            Assert.NotNull(comm.SetDescriptor(3, "SN-0042"));

            Assert.Equal("SN-0042", Ui.Descriptor(3));
        }
    }
}
