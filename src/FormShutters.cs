/*
 * Runs a two-panel shutter window. Each button gets a three-number tag on load, and a click sends
 * that tag, prefixed with 300, as a Config command. A 500 ms timer polls ten device variables and
 * shows them in the panels' text boxes. The tags must be set before any click, because the click
 * handler casts Tag to double[].
 */
using System;
using System.Windows.Forms;

namespace LorriLix
{
	public partial class FormShutters : Form
	{
		public FormShutters()
		{
			InitializeComponent();
		}

		private void Shutters_Load(object sender, EventArgs e)
		{
			// Tag layout: shutter number, then a code (1 for position buttons, 8 for calibrate),
			// then the position (0 for calibrate).
			buttonShutter1Pos1.Tag = new double[] { 1, 1, 1 };
			buttonShutter1Pos2.Tag = new double[] { 1, 1, 2 };
			buttonShutter1Pos3.Tag = new double[] { 1, 1, 3 };
			buttonCalibrateShutter1.Tag = new double[] { 1, 8, 0 };
			buttonShutter2Pos1.Tag = new double[] { 2, 1, 1 };
			buttonShutter2Pos2.Tag = new double[] { 2, 1, 2 };
			buttonShutter2Pos3.Tag = new double[] { 2, 1, 3 };
			buttonCalibrateShutter2.Tag = new double[] { 2, 8, 0 };
		}

        private void buttonShutter_Click(object sender, EventArgs e) {
            Button button = (Button)sender;
            double[] pos = (double[])button.Tag;
            // Example: Shutter 2's "Open (3)" button sends {300, 2, 1, 3}.
            Form1.Comm.ExecuteCommand((byte)Communication.Command.Config, 0, new double[] { 300, pos[0], pos[1], pos[2] }, true);
        }

        private void timer1_Tick(object sender, EventArgs e) {
            float[] readVars = Form1.Comm.ReadVars(new short[] {
                    (short)Compiler.Vars.Shutter1State, (short)Compiler.Vars.Shutter2State, (short)Compiler.Vars.Shutter1Result, (short)Compiler.Vars.Shutter2Result,
                    (short)Compiler.Vars.Shutter1TsPos, (short)Compiler.Vars.Shutter2TsPos, (short)Compiler.Vars.Shutter1LsLevel, (short)Compiler.Vars.Shutter2LsLevel,
                    (short)Compiler.Vars.AIN0, (short)Compiler.Vars.AIN2
            }, Communication.ErrorOption.NoMessage);
            // When the read returns null, the boxes keep their last shown values.
            if (readVars != null)
            {
                int[] readVarsInt = new int[readVars.Length];
                // Copies raw bytes, so each int keeps its float's 32 bits unchanged instead of
                // being numerically converted. Indices 0–7 are shown this way.
                System.Buffer.BlockCopy(readVars, 0, readVarsInt, 0, 4 * readVars.Length);
                textBoxStateShutter1.Text = readVarsInt[0].ToString();
                textBoxStateShutter2.Text = readVarsInt[1].ToString();
                textBoxResultShutter1.Text = readVarsInt[2].ToString();
                textBoxResultShutter2.Text = readVarsInt[3].ToString();
                textBoxTsPos1.Text = readVarsInt[4].ToString();
                textBoxTsPos2.Text = readVarsInt[5].ToString();
                textBoxLsLevel1.Text = readVarsInt[6].ToString();
                textBoxLsLevel2.Text = readVarsInt[7].ToString();
                
                // The analog inputs are shown from the float array, so they keep their float
                // values.
                textBoxAIN0.Text = readVars[8].ToString();
                textBoxAIN2.Text = readVars[9].ToString();
            }
        }
    }
}
