/*
 * Opens each tool window from the main window's menu with Ui.Open and checks what its controls
 * write to controller cells and what they show after reading back. Writes are checked through
 * Form1.Comm, or through Ui.ReadWords where a cell holds a bit field. Shown values are awaited
 * with Ui.WaitFor because they arrive through the status refresh. Biquad rows are checked both
 * through their coefficient cells and by decoding those cells in a separate Biquad.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace LorriLix.Tests
{
    /// <summary>
    /// Each tool window opened from the main window's Tools menu, against the stand-in controller.
    /// </summary>
    public class WindowTests : WindowTest, IClassFixture<StandIn>
    {
        private readonly StandIn controller;

        public WindowTests(StandIn controller)
        {
            this.controller = controller;
        }

        [Fact]
        public void ShutterButtonSendsItsCommand()
        {
            Form1 main = Ui.Main(controller);
            FormShutters f = Ui.Open<FormShutters>(main, main.shuttersToolStripMenuItem);

            // Shutter 1, position 2 must set word 920 to 1 and word 925 to 2.
            Ui.Find<Button>(f, "buttonShutter1Pos2").PerformClick();

            Assert.Equal(new uint[] { 1, 2 }, Ui.ReadWords(920, 925));
        }

        [Fact]
        public void Shutters2OpenLoopBoxSendsItsCommand()
        {
            Form1 main = Ui.Main(controller);
            FormShutters2 f = Ui.Open<FormShutters2>(main, main.shutters2ToolStripMenuItem);

            Ui.Find<Button>(f, "buttonShutter2Pos2").PerformClick();

            // Ticking the open-loop box after the position button must set word 930 to 7, while
            // word 935 keeps position 2.
            Ui.Find<CheckBox>(f, "checkBoxOpenLoop2").Checked = true;

            Assert.Equal(new uint[] { 7, 2 }, Ui.ReadWords(930, 935));
        }

        [Fact]
        public void Shutters2DimIsClampedAndReadBack()
        {
            Form1 main = Ui.Main(controller);
            FormShutters2 f = Ui.Open<FormShutters2>(main, main.shutters2ToolStripMenuItem);
            TextBox box = Ui.Find<TextBox>(f, "textBoxTsDim2");
            box.Text = "45";

            // OnKeyPress is protected, so it is invoked by reflection to deliver Enter, which
            // sends the value.
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new KeyPressEventArgs('\r') });
            // Emptying the box lets the wait see the value read back, and 45 is expected back as
            // 31, clamped.
            box.Text = "";

            Ui.WaitFor(() => box.Text != "", "the dim read back");
            Assert.Equal("31", box.Text);
        }

        [Fact]
        public void AnalogInputsShowTheCellsAndFaultFlags()
        {
            // Cell 908 gets a float whose raw bits are the word 8, which is bit 3 alone, so only
            // fault flag row 3 should be set; cells 30 and 66 feed rows 0 and 15.
            Form1.Comm.WriteVars(new short[] { 30, 66, 908 }, new float[] { 1.25f, 7.5f, BitConverter.ToSingle(BitConverter.GetBytes(8u), 0) });
            Form1 main = Ui.Main(controller);
            AnalogInputs f = Ui.Open<AnalogInputs>(main, main.analogInputsToolStripMenuItem);
            DataGridView grid = Ui.Find<DataGridView>(f, "dgvAin");

            Ui.WaitFor(() => Equals(grid[1, 0].Value, 1.25f), "the AIN0 reading");

            Assert.Equal(7.5f, grid[1, 15].Value);
            Assert.Equal(true, grid[2, 3].Value);
            Assert.Equal(false, grid[2, 0].Value);
        }

        [Fact]
        public void OpenLoopConfigWritesWord900()
        {
            Form1 main = Ui.Main(controller);
            FormOpenLoop f = Ui.Open<FormOpenLoop>(main, main.openLoopToolStripMenuItem);
            DataGridView grid = Ui.Find<DataGridView>(f, "dgvConfig");
            // Editing starts only after row 6 shows "0", which means the configuration has been
            // read from the controller.
            Ui.WaitFor(() => Equals(grid[1, 6].Value, "0"), "the configuration read from the controller");

            grid[1, 0].Value = true;
            grid[1, 1].Value = true;
            // Rows 0 and 1 map to bits 19 and 18 of word 900: both ticked give 0xC0000, and
            // clearing row 1 leaves 0x80000.
            Assert.Equal(0xC0000u, Ui.ReadWords(900)[0]);
            grid[1, 1].Value = false;

            Assert.Equal(0x80000u, Ui.ReadWords(900)[0]);
            float doffs = Form1.Comm.ReadVar(53);
            // Row 7 writes cell 53; "x" does not parse, so the cell must keep its value.
            grid[1, 7].Value = "x";
            Assert.Equal(doffs, Form1.Comm.ReadVar(53));
        }

        [Fact]
        public void PositionLoopMovesToPosition1()
        {
            Form1 main = Ui.Main(controller);
            FormPositionLoop f = Ui.Open<FormPositionLoop>(main, main.positionLoopToolStripMenuItem);
            Ui.Find<TextBox>(f, "txtPos1").Text = "12.5";

            // txtPos1 goes to cell 9 as 12.5, and the position box follows once the controller
            // reports the new position.
            Ui.Find<Button>(f, "buttonMoveTo1").PerformClick();

            Assert.Equal(12.5f, Form1.Comm.ReadVar(9));
            TextBox position = Ui.Find<TextBox>(f, "txtFPos");
            Ui.WaitFor(() => position.Text.StartsWith("12.5"), "the position shown");
        }

        [Fact]
        public void PositionLoopNotchGainAtItsResonanceIsTheAttenuation()
        {
            Form1 main = Ui.Main(controller);
            FormPositionLoop f = Ui.Open<FormPositionLoop>(main, main.positionLoopToolStripMenuItem);
            DataGridView grid = Ui.Find<DataGridView>(f, "dgvTuning");
            // More than 6 rows and a non-empty row 6 mean the coefficients have been read and the
            // parameter rows exist.
            Ui.WaitFor(() => grid.RowCount > 6 && !Equals(grid[1, 6].Value, ""), "the coefficients read from the controller");

            // The window keeps the last type in the settings; the change to Notch is always one.
            grid[1, 5].Value = "Full Biquad";
            // Row 5 holds the type, row 6 the notch frequency and row 8 the gain at that
            // frequency.
            grid[1, 5].Value = "Notch";
            grid[1, 7].Value = "50";
            grid[1, 8].Value = "0.1";
            grid[1, 6].Value = "200";

            // Cells 17 to 21 hold a1, a2, b0, b1, b2 in Gain's order, and at 200 Hz and 1 ms the
            // gain must be 0.1 within about ±1%.
            Assert.InRange(BiquadTests.Gain(Form1.Comm.ReadVars(new short[] { 17, 18, 19, 20, 21 }), 0, 200, 1), 0.099, 0.101);
            grid[1, 5].Value = "Full Biquad";
            grid[1, 5].Value = "Notch";
            // Switching away and back derives the parameters again from the stored coefficients,
            // which must give the entered values in display precision.
            Assert.Equal(new object[] { "200.0", "50.0", "0.10" }, new[] { grid[1, 6].Value, grid[1, 7].Value, grid[1, 8].Value });
        }

        [Fact]
        public void PositionLoopBackAndForthStartsWithoutAStatus()
        {
            Form1 main = Ui.Main(controller);
            FormPositionLoop f = Ui.Open<FormPositionLoop>(main, main.positionLoopToolStripMenuItem);
            Button button = Ui.Find<Button>(f, "buttonBackAndForce");
            Ui.Find<TextBox>(f, "txtPos1").Text = "3";
            // As the main window reports a status that it could not read.
            f.StatusChanged(null);

            // Even after a status that could not be read, the back-and-forth starts, and its first
            // move to the "3" from txtPos1 appears in the log as "Move 3".
            button.PerformClick();

            Assert.Equal("Stop", button.Text);
            Ui.WaitFor(() => controller.Log.Contains("Move 3"), "the first move");
            // A second click stops it and restores the button caption.
            button.PerformClick();
            Ui.WaitFor(() => button.Text == "Back-Force with Delay", "the back-and-forth to stop");
        }

        [Theory]
        [InlineData("positionLoopToolStripMenuItem")]
        [InlineData("servoTuningToolStripMenuItem")]
        public void TuningCellsThatDoNotParseWriteNothing(string item)
        {
            short[] ids = { 13, 1, 40 }; // KP, VEL and DZMIN: rows 0, 0 and 1 of the three grids
            Form1.Comm.WriteVars(ids, new float[] { 2, 3, 4 });
            Form1 main = Ui.Main(controller);
            // The menu item is fetched by field name with NonPublic binding, which also finds
            // internal fields, so one test serves both windows.
            Form f = Ui.Open<Form>(main, (ToolStripMenuItem)typeof(Form1).GetField(item, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main));
            DataGridView tuning = Ui.Find<DataGridView>(f, "dgvTuning"), motion = Ui.Find<DataGridView>(f, "dgvMotionPars"), config = Ui.Find<DataGridView>(f, "dgvConfig");
            // The grids must first show 2, 3 and 4 from the controller, so each "x" replaces a
            // value that was read.
            Ui.WaitFor(() => Equals(tuning[1, 0].Value, "2") && Equals(motion[1, 0].Value, "3") && Equals(config[1, 1].Value, "4"), "the values read from the controller");

            tuning[1, 0].Value = "x";
            motion[1, 0].Value = "x";
            config[1, 1].Value = "x";

            // No cell may change, since none of the "x" entries parses.
            Assert.Equal(new float[] { 2, 3, 4 }, Form1.Comm.ReadVars(ids));
        }

        [Fact]
        public void ServoTuningSynchronizesWhenTheControllerDoesNotAnswer()
        {
            Form1 main = Ui.Main(controller);
            FormServoTuning f = Ui.Open<FormServoTuning>(main, main.servoTuningToolStripMenuItem);
            // A null status comes first, as the main window sends it, and then a status arrives
            // while the port is closed, so every read the window tries fails.
            f.StatusChanged(null);

            Communication.port.Close();
            try
            {
                f.StatusChanged(new uint[2]);
            }
            finally
            {
                // The port is reopened in finally, so later tests keep their connection even if
                // StatusChanged throws.
                Form1.Comm.ReopenPort();
            }

            // Row 0 of the config grid must still show "0" after the failed reads.
            Assert.Equal("0", Ui.Find<DataGridView>(f, "dgvConfig")[1, 0].Value);
        }

        [Fact]
        public void ServoTuningBiquadWritesItsCoefficients()
        {
            Form1 main = Ui.Main(controller);
            FormServoTuning f = Ui.Open<FormServoTuning>(main, main.servoTuningToolStripMenuItem);
            Biquad grid = Ui.Find<Biquad>(f, "dgvBiquad2");
            Ui.WaitFor(() => !Equals(grid[1, 2].Value, ""), "the coefficients read from the controller");

            // The window keeps the last type in the settings; the change to Notch is always one.
            grid[1, 1].Value = "Native";
            grid[1, 1].Value = "Notch";
            // Coefficients of the previous type cannot be read as Notch, so all three parameters
            // show "?????" until they are entered.
            Assert.Equal(new object[] { "?????", "?????", "?????" }, new[] { grid[1, 2].Value, grid[1, 3].Value, grid[1, 4].Value });
            grid[1, 3].Value = "50";
            grid[1, 4].Value = "0.1";
            grid[1, 2].Value = "200";

            Biquad check = new Biquad();
            check.SetBqType("Notch");
            // A separate grid decodes cells 67 to 71 as Notch from index 0, and must show the
            // entered values in display precision.
            check.SetBqFactors(Form1.Comm.ReadVars(new short[] { 67, 68, 69, 70, 71 }), 0, 1, false);
            Assert.Equal(new object[] { "200.0", "50.0", "0.10" }, new[] { check[1, 2].Value, check[1, 3].Value, check[1, 4].Value });
        }

        [Fact]
        public void PartAndSerialNumberDialogStoresBothDescriptors()
        {
            Form1 main = Ui.Main(controller);
            // The action is queued before the click, so the timer's Tick can fill in and store the
            // dialog once it is visible while the click is showing it.
            Ui.WhenOpen<FormSetSerialNumber>(d =>
            {
                d.textPart.Text = "PN-7";
                d.textSerial.Text = "SN-8";
                Ui.Find<Button>(d, "buttonStore").PerformClick();
            });

            main.serialNumberToolStripMenuItem.PerformClick();

            // Descriptor 2 holds the part number and descriptor 3 the serial number.
            Assert.Equal("PN-7", Ui.Descriptor(2));
            Assert.Equal("SN-8", Ui.Descriptor(3));
        }
    }
}
