/*
 * Drives two shutters through Form1.Comm from one window. On load, each button and dimension box
 * gets a double[] Tag that its handler turns into a Config command. The designer's timer (500 ms,
 * enabled from the start) polls eighteen device variables and refreshes the display boxes. The
 * dimension boxes send a value clamped to 0..31 when Enter is pressed. The two check boxes switch
 * open-loop mode on or off, passing PWM and time values. The click and key handlers cast Tag
 * directly, so they depend on Shutters_Load having filled it.
 */
using System;
using System.Windows.Forms;

namespace LorriLix
{
    public partial class FormShutters2 : Form
    {
        public FormShutters2()
        {
            InitializeComponent();
        }

        private void Shutters_Load(object sender, EventArgs e)
        {
            // Each button Tag is {shutter, code, argument}. buttonShutter_Click puts 300 in front
            // of these, so Close (1) on shutter 1 sends {300, 1, 1, 1} and Calibrate on shutter 2
            // sends {300, 2, 8, 0}.
            buttonShutter1Pos1.Tag = new double[] { 1, 1, 1 };
            buttonShutter1Pos2.Tag = new double[] { 1, 1, 2 };
            buttonCalibrateShutter1.Tag = new double[] { 1, 8, 0 };

            buttonShutter2Pos1.Tag = new double[] { 2, 1, 1 };
            buttonShutter2Pos2.Tag = new double[] { 2, 1, 2 };
            buttonCalibrateShutter2.Tag = new double[] { 2, 8, 0 };

            // A dimension box's Tag holds one element, its variable id, which the Enter handler
            // sends ahead of the clamped value. The open-loop PWM and Time boxes share that
            // KeyPress handler but get no Tag, so for them Enter sends nothing.
            textBoxTsDim1.Tag = new double[] { (short)Compiler.Vars.Shutter1TravelDim };
            textBoxTsDim2.Tag = new double[] { (short)Compiler.Vars.Shutter2TravelDim };

            textBoxLsDim1.Tag = new double[] { (short)Compiler.Vars.Shutter1LimitDim };
            textBoxLsDim2.Tag = new double[] { (short)Compiler.Vars.Shutter2LimitDim };

            // This reads the current dimensions once so the boxes start filled. If the read
            // returns null, the boxes stay empty until a timer tick fills them.
            float[] vars = Form1.Comm.ReadVars(new Int16[] {
                    (short)Compiler.Vars.Shutter1TravelDim, (short)Compiler.Vars.Shutter2TravelDim, (short)Compiler.Vars.Shutter1LimitDim, (short)Compiler.Vars.Shutter2LimitDim
            }, Communication.ErrorOption.NoMessage);
            if (vars != null)
            {
                textBoxTsDim1.Text = vars[0].ToString();
                textBoxTsDim2.Text = vars[1].ToString();
                textBoxLsDim1.Text = vars[2].ToString();
                textBoxLsDim2.Text = vars[3].ToString();
            }

            // These same defaults are written back by the check-box handlers when a box cannot be
            // parsed.
            textBoxOpenLoopPwm1.Text = textBoxOpenLoopPwm2.Text = "50";
            textBoxOpenLoopTime1.Text = textBoxOpenLoopTime2.Text = "200";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void buttonShutter_Click(object sender, EventArgs e)
        {
            // The Tag must be the three-element array set in Shutters_Load. Indices 0..2 are
            // copied after the leading 300.
            double[] parameters = (double[])((Button)sender).Tag;

            Form1.Comm.ExecuteCommand((byte)Communication.Command.Config, 0, new double[] { 300, parameters[0], parameters[1], parameters[2] }, true);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // The order of these ids fixes the indices used below: 0..9 are states, results,
            // positions and levels; 10..13 are analog inputs; 14..17 are the dimension values.
            float[] vars = Form1.Comm.ReadVars(new Int16[] {
                    (short)Compiler.Vars.Shutter1State, (short)Compiler.Vars.Shutter2State, (short)Compiler.Vars.Shutter1Result, (short)Compiler.Vars.Shutter2Result,
                    (short)Compiler.Vars.Shutter1TsPos, (short)Compiler.Vars.Shutter2TsPos, (short)Compiler.Vars.Shutter1LsLevel, (short)Compiler.Vars.Shutter2LsLevel,
                    (short)Compiler.Vars.Shutter1Position, (short)Compiler.Vars.Shutter2Position, (short)Compiler.Vars.AIN0, (short)Compiler.Vars.AIN1,
                    (short)Compiler.Vars.AIN2, (short)Compiler.Vars.AIN3, (short)Compiler.Vars.Shutter1TravelDim, (short)Compiler.Vars.Shutter1LimitDim,
                    (short)Compiler.Vars.Shutter2TravelDim, (short)Compiler.Vars.Shutter2LimitDim
            }, Communication.ErrorOption.NoMessage);
            
            if (vars != null)
            {
                int[] varsInt = new int[vars.Length];
                // BlockCopy copies raw bytes, so each float's bit pattern is reread as an int.
                // This works because int and float are both 4 bytes. Indices 0..9 are shown
                // through these ints, while 10..17 are shown as float values.
                Buffer.BlockCopy(vars, 0, varsInt, 0, vars.Length * sizeof(int));

                // The box shows Position followed by State in parentheses. For example, varsInt[8]
                // = 2 and varsInt[0] = 5 display as "2(5)".
                textBoxStateShutter1.Text = varsInt[8].ToString() + "(" + varsInt[0].ToString() + ")";
                textBoxStateShutter2.Text = varsInt[9].ToString() + "(" + varsInt[1].ToString() + ")";

                textBoxResultShutter1.Text = varsInt[2].ToString();
                textBoxResultShutter2.Text = varsInt[3].ToString();
                textBoxTsPos1.Text = varsInt[4].ToString();
                textBoxTsPos2.Text = varsInt[5].ToString();
                textBoxLsLevel1.Text = varsInt[6].ToString();
                textBoxLsLevel2.Text = varsInt[7].ToString();

                textBoxAIN0.Text = vars[10].ToString();
                textBoxAIN1.Text = vars[11].ToString();
                textBoxAIN2.Text = vars[12].ToString();
                textBoxAIN3.Text = vars[13].ToString();

                // A focused box is skipped so that a value the user is still typing is not
                // overwritten by the next poll.
                if (!textBoxTsDim1.Focused) textBoxTsDim1.Text = vars[14].ToString();
                if (!textBoxLsDim1.Focused) textBoxLsDim1.Text = vars[15].ToString();
                if (!textBoxTsDim2.Focused) textBoxTsDim2.Text = vars[16].ToString();
                if (!textBoxLsDim2.Focused) textBoxLsDim2.Text = vars[17].ToString();
            }
        }

        private void textBoxXsDim_TextChanged(object sender, EventArgs e)
        {
            double[] parameters = (double[])((TextBox)sender).Tag;
            Int32 dim;

            try
            {
                dim = Convert.ToInt32(((TextBox)sender).Text);
            }
            catch
            {
                dim = 0;
            }

            if (dim < 0) dim = 0;
            if (dim > 31) dim = 31;

            Form1.Comm.ExecuteCommand((byte)Communication.Command.Config, 0, new double[] { parameters[0], dim }, true);
            ((TextBox)sender).Text = dim.ToString();
        }

        private void textBoxTsDim1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and control characters reach the box. Enter (13) counts as a control
            // character, so it gets through and then triggers the send below.
            e.Handled = !(char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar));

            if (e.KeyChar == 13 && ((TextBox)sender).Tag != null)
            {
                double[] parameters = (double[])((TextBox)sender).Tag;
                Int32 dim;

                try
                {
                    // If conversion fails, the value becomes 0; empty text, for example, throws
                    // and gives 0. Values above 31 are then clamped, so "45" is sent as 31 and
                    // written back into the box as "31".
                    dim = Convert.ToInt32(((TextBox)sender).Text);
                }
                catch
                {
                    dim = 0;
                }

                if (dim < 0) dim = 0;
                if (dim > 31) dim = 31;

                Form1.Comm.ExecuteCommand((byte)Communication.Command.Config, 0, new double[] { parameters[0], dim }, true);
                ((TextBox)sender).Text = dim.ToString();
            }
        }

        /// <summary>
        /// Checking the box sends {300, 1, 7, 1, pwm, time} and unchecking sends {300, 1, 7, 0}.
        /// With the default boxes, enabling sends pwm 50 and time 200. Text that fails to convert
        /// falls back to those defaults and resets the box.
        /// </summary>
        private void checkBoxOpenLoop1_CheckedChanged(object sender, EventArgs e)
        {
            bool enabled = checkBoxOpenLoop1.Checked;

            if (enabled)
            {
                float pwm;
                try
                {
                    pwm = Convert.ToSingle(textBoxOpenLoopPwm1.Text);
                }
                catch
                {
                    pwm = 50;
                    textBoxOpenLoopPwm1.Text = "50";
                }

                float time;
                try
                {
                    time = Convert.ToSingle(textBoxOpenLoopTime1.Text);
                }
                catch
                {
                    time = 200;
                    textBoxOpenLoopTime1.Text = "200";
                }
                Form1.Comm.ExecuteCommand((byte)Communication.Command.Config, 0, new double[] { 300, 1, 7, 1, pwm, time }, true);
            }
            else
            {
                Form1.Comm.ExecuteCommand((byte)Communication.Command.Config, 0, new double[] { 300, 1, 7, 0 }, true);
            }
        }


        /// <summary>
        /// This mirrors the shutter-1 handler with 2 in the second slot, so the defaults give {300,
        /// 2, 7, 1, 50, 200}.
        /// </summary>
        private void checkBoxOpenLoop2_CheckedChanged(object sender, EventArgs e)
        {
            bool enabled = checkBoxOpenLoop2.Checked;

            if (enabled)
            {
                float pwm;
                try
                {
                    pwm = Convert.ToSingle(textBoxOpenLoopPwm2.Text);
                }
                catch
                {
                    pwm = 50;
                    textBoxOpenLoopPwm2.Text = "50";
                }

                float time;
                try
                {
                    time = Convert.ToSingle(textBoxOpenLoopTime2.Text);
                }
                catch
                {
                    time = 200;
                    textBoxOpenLoopTime2.Text = "200";
                }
                Form1.Comm.ExecuteCommand((byte)Communication.Command.Config, 0, new double[] { 300, 2, 7, 1, pwm, time }, true);
            }
            else
            {
                Form1.Comm.ExecuteCommand((byte)Communication.Command.Config, 0, new double[] { 300, 2, 7, 0 }, true);
            }
        }
    }
}
