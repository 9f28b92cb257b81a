/*
 * Drives the main window through its menu items as a user would, with Ui.Main opening it on the
 * fixture's port and Ui collecting the texts of message boxes. Effects are checked on the
 * controller through Form1.Comm or its command log. Scripts are compared as compiled bytes rather
 * than text. Each test builds its own main window, and WindowTest closes it afterwards.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LorriLix.Tests
{
    /// <summary>
    /// The main window as the program builds it, against the stand-in controller.
    /// </summary>
    public class Form1Tests : WindowTest, IClassFixture<StandIn>
    {
        private readonly StandIn controller;

        public Form1Tests(StandIn controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Uses assignment, a for loop with step, if/else, moveto, delay, a while on S_MOVE and a
        /// function call, so the upload must rebuild each kind of block.
        /// </summary>
        private const string Script =
            "V1 = 0\r\n" +
            "for V2 = 1 to 5 step 2\r\n" +
            "   if V2 > 2\r\n" +
            "      moveto V2 * 10\r\n" +
            "   else\r\n" +
            "      delay 100\r\n" +
            "   end\r\n" +
            "end\r\n" +
            "while S_MOVE = 1\r\n" +
            "   V1 = V1 + abs(-2)\r\n" +
            "end\r\n";

        [Fact]
        public void StatusReaderSynchronizesAnOpenTuningWindow()
        {
            // Cell 13 is written before the window opens, so the "2.5" in row 0 can only come from
            // the status reader refreshing the tuning window.
            Form1.Comm.WriteVar(13, 2.5f);
            Form1 main = Ui.Main(controller);
            FormPositionLoop f = Ui.Open<FormPositionLoop>(main, main.positionLoopToolStripMenuItem);
            DataGridView grid = Ui.Find<DataGridView>(f, "dgvTuning");

            Ui.WaitFor(() => Equals(grid[1, 0].Value, "2.5"), "KP from the first status", 3000);
        }

        [Fact]
        public void DownloadedScriptIsUploadedAsTheSameCode()
        {
            Form1 main = Ui.Main(controller);
            main.textProgram.Text = Script;

            main.downloadToolStripMenuItem.PerformClick();
            main.textProgram.Text = "";
            // Clearing the text first means only the upload can fill it again.
            main.uploadToolStripMenuItem.PerformClick();

            Assert.Empty(Ui.Messages);
            // Comparing compiled bytes lets the uploaded script differ in spacing or layout, as
            // long as it compiles to the same program.
            Assert.Equal(Compiler.Compile(Script), Compiler.Compile(main.textProgram.Text));
        }

        [Fact]
        public void ScriptWithAnErrorSelectsItsLineAndDownloadsNothing()
        {
            Form1 main = Ui.Main(controller);
            main.textProgram.Text = "move 1\r\nV1 = 2\r\nAIN15 = 3\r\nmove 2\r\n";
            // The program the controller holds is read first, so the test can show that the failed
            // download left it unchanged.
            byte[] held = Form1.Comm.ReadProgram();

            main.downloadToolStripMenuItem.PerformClick();

            Assert.Equal(new[] { "Assignment to read-only variable in line 3" }, Ui.Messages);
            // The line with the error is selected in the editor, without its line break.
            Assert.Equal("AIN15 = 3", main.textProgram.SelectedText);
            Assert.Equal(held, Form1.Comm.ReadProgram());
        }

        [Fact]
        public void ScriptErrorWithoutALineIsShownAndDownloadsNothing()
        {
            Form1 main = Ui.Main(controller);
            // The literal needs 65 bits, more than any 64-bit integer holds, so compiling fails
            // with a message that names no line.
            main.textProgram.Text = "move 0x1FFFFFFFFFFFFFFFF\r\n";
            byte[] held = Form1.Comm.ReadProgram();

            main.downloadToolStripMenuItem.PerformClick();

            Assert.Single(Ui.Messages);
            Assert.Equal(held, Form1.Comm.ReadProgram());
        }

        [Fact]
        public void InfoShowsWhatTheControllerAnswered()
        {
            Form1 main = Ui.Main(controller);

            main.infoToolStripMenuItem.PerformClick();

            // 305419896 is the serial 0x12345678 in decimal, and the three lines are joined with
            // CRLF.
            Assert.Equal(new[] { "Version 1.2.3.4\r\nSerial number 305419896\r\nApplication 5.6" }, Ui.Messages);
        }

        [Fact]
        public void ImportedS19IsExportedAsTheSameImage()
        {
            byte[] image = FlashData.EncodeRecord(Enumerable.Range(0, 120).Select(i => (byte)(i * 7)).ToArray(), FlashData.ConfigSignature);
            string import = Path.GetTempFileName(), export = Path.GetTempFileName();
            // The image is wrapped in S19 records for the target at start address 0x3F0000; the
            // export must give back the same image and target, while the start address is not
            // checked.
            File.WriteAllText(import, FlashData.EncodeS19(image, FlashData.targetPiccoloFlash, 0x3F0000));
            Form1 main = Ui.Main(controller);

            main.ImportS19(import);
            main.ExportS19(export);

            Assert.Empty(Ui.Messages);
            uint target, start;
            Assert.Equal(image, FlashData.DecodeS19(File.ReadAllLines(export), out target, out start));
            Assert.Equal(FlashData.targetPiccoloFlash, target);
            // Validation is seen in the controller's command log, which may be written after
            // ImportS19 returns, hence the wait.
            Ui.WaitFor(() => controller.Log.Contains("ValidateFlash area 1"), "the image to be validated");
        }

        [Fact]
        public void S19ImageThatDoesNotValidateIsNotWritten()
        {
            byte[] image = FlashData.EncodeRecord(new byte[16], FlashData.ConfigSignature);
            // Changing one byte of the record makes it fail validation, so the import must show
            // one message and leave flash area 1 as it was.
            image[12] = 1;
            string import = Path.GetTempFileName();
            File.WriteAllText(import, FlashData.EncodeS19(image, FlashData.targetPiccoloFlash, 0));
            Form1 main = Ui.Main(controller);
            byte[] held = Form1.Comm.ReadFlash(1);

            main.ImportS19(import);

            Assert.Single(Ui.Messages);
            Assert.Equal(held, Form1.Comm.ReadFlash(1));
        }

        [Fact]
        public void SavedVariablesAreRestoredFromFlash()
        {
            Form1 main = Ui.Main(controller);
            Form1.Comm.WriteVar(14, 3);
            main.saveToFlashToolStripMenuItem.PerformClick();
            // The value written after saving is the one the restore must overwrite, so reading 3
            // shows it came from flash.
            Form1.Comm.WriteVar(14, 4);

            main.restoreFromFlashToolStripMenuItem.PerformClick();

            Assert.Equal(3, Form1.Comm.ReadVar(14));
        }

        [Fact]
        public void RunAndStopSetTheProgramStatus()
        {
            Form1 main = Ui.Main(controller);

            main.runToolStripMenuItem.PerformClick();
            // Cell 901 is read as a raw word: 1 after Run, 0 after Stop.
            Assert.Equal(1u, Ui.ReadWords(901)[0]);
            main.stopToolStripMenuItem.PerformClick();
            Assert.Equal(0u, Ui.ReadWords(901)[0]);
        }

        [Fact]
        public void KillStopsBackAndForthInATuningWindow()
        {
            Form1 main = Ui.Main(controller);
            FormServoTuning f = Ui.Open<FormServoTuning>(main, main.servoTuningToolStripMenuItem);
            Button button = Ui.Find<Button>(f, "buttonBackAndForce");
            // The motion is started only after the first status, seen as the position box enabled
            // and row 0 of the config grid showing "0".
            Ui.WaitFor(() => Ui.Find<TextBox>(f, "txtFPos").Enabled && Ui.Find<DataGridView>(f, "dgvConfig")[1, 0].Value as string == "0", "the first status");

            button.PerformClick();
            Assert.Equal("Stop", button.Text);
            main.killToolStripMenuItem.PerformClick();

            // Kill must reset the button caption and also send Kill to the controller; both are
            // waited for because they arrive through the message loop and the command log.
            Ui.WaitFor(() => button.Text == "Back-Force with Delay", "the back-and-forth to stop");
            Ui.WaitFor(() => controller.Log.Contains("Kill"), "the Kill command");
        }
    }
}
