/*
 * Lets the user tune a servo controller's position loop through Form1.Comm. It covers the loop
 * gains, a biquad filter, the configuration variables, the motion parameters and two monitor
 * channels, plus single moves and a timed back-and-forth between two positions. Load restores
 * settings, builds the grids and starts bgPositionReader, which polls the feedback position every
 * 200 ms and about every 10 s asks the UI thread to run Synchronize. Synchronize reads the
 * controller into TuneVals and ConfVals and fills the grids with their CellValueChanged handlers
 * detached. The tuning, config and motion handlers are first attached there, so edits in those
 * grids reach the controller only after a first Synchronize.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using System.Threading;

namespace LorriLix
{
    public partial class FormPositionLoop : Form
    {
        /// <summary>
        /// Only written in this class: 200 once Load has finished and 100000 after the form closes.
        /// Being public and static, it is shared with any code that reads it.
        /// </summary>
        public static int StatusUpdatePeriod = 100000;
        //------------------------------------------------------------------------------------------- Tuning
        private static short[] TuneVars = new short[] {
                (short)Compiler.Vars.KP, (short)Compiler.Vars.KV, (short)Compiler.Vars.KI, (short)Compiler.Vars.LI,
                (short)Compiler.Vars.BQA1, (short)Compiler.Vars.BQA2, (short)Compiler.Vars.BQB0, (short)Compiler.Vars.BQB1,
                (short)Compiler.Vars.BQB2, (short)Compiler.Vars.SPRD, (short)Compiler.Vars.Status, (short)Compiler.Vars.VEL
        };
        public struct TuneVarDe
        {
            public string Text;
            public byte Var;
            public TuneVarDe(string aText, byte aVar)
            {
                Text = aText;
                Var = aVar;
            }
        }
        /// <summary>
        /// Index map into TuneVars and TuneVals. Slots 0 to 3 are the loop gains shown in grid rows
        /// 0 to 3 (nLoopVars) and 4 to 8 are the five biquad coefficients, read as a1, a2, b0, b1,
        /// b2 (iBqVars). Slot 9 is the sample period, which the filter math treats as milliseconds
        /// (iPeriod), and slot 10 is the Status word, used as raw bits (iFlags). nTuneVars sizes
        /// the zero array Synchronize falls back on. TuneVals is static, so every instance of the
        /// form shares it.
        /// </summary>
        private const int nTuneVars = 11;
        private const int nLoopVars = 4;
        private const int iBqVars = 4;
        private const int iPeriod = 9;
        private const int iFlags = 10;

        /// <summary>
        /// These are row numbers in dgvTuning, not TuneVals indexes, even though iBqEnable and
        /// iBqVars are both 4. Row 4 holds the enable checkbox, row 5 the filter type combo, and
        /// the rows from 6 (iBqPars) on hold the parameters of the chosen filter type.
        /// </summary>
        private const int iBqEnable = 4;
        private const int iBqSelector = 5;
        private const int iBqPars = 6;

        //-------------------------------------------------------------------------------------------- Config
        private string FeedFormat;
        /// <summary>
        /// Row i of dgvConfig shows ConfLines[i] and edits ConfVars[i] through ConfVals[i], so both
        /// arrays must keep the same order and the same 11 entries.
        /// </summary>
        private static string[] ConfLines = new string[] { "ENR", "DZMIN", "DZMAX", "ZFF", "FRN", "FRP", "SLN", "SLP", "PEL", "TEL", "MTL" };
        private static short[] ConfVars = new short[] {
                (short)Compiler.Vars.ENR, (short)Compiler.Vars.DZMIN, (short)Compiler.Vars.DZMAX, (short)Compiler.Vars.ZFF,
                (short)Compiler.Vars.FRN, (short)Compiler.Vars.FRP, (short)Compiler.Vars.SLN, (short)Compiler.Vars.SLP,
                (short)Compiler.Vars.PEL, (short)Compiler.Vars.TEL, (short)Compiler.Vars.MTL
        };
        /// <summary>
        /// Holds one of the four combo texts and picks the rows BuildDgvTuning adds and the
        /// formulas used in SetBiquad and RetrieveBiquad. The stored default "Disable" is not a
        /// combo item, so the first BuildDgvTuning replaces it with "Low-Pass".
        /// </summary>
        private string BiquadSelector;
        //--------------------------------------------------------------------------------------------
        private static float[] TuneVals;
        /// <summary>
        /// Static like TuneVals and replaced on every Synchronize. A failed read leaves zeros, and
        /// a config edit updates one slot before writing it.
        /// </summary>
        private static float[] ConfVals;
        /// <summary>
        /// Parallel to the items of the monitor combo column: a name's position in those items is
        /// its index here. A negative id makes UpdateMonitor send MonitorAddr with zero address and
        /// factor.
        /// </summary>
        private static Int16[] MonitorIds;
        /// <summary>
        /// One dgvMotionPars row per entry, in this order. Synchronize reads each value, and the
        /// edit handler writes it, by this id.
        /// </summary>
        public Byte[] MotionPars = new Byte[] { (byte)Compiler.Vars.VEL, (byte)Compiler.Vars.ACC };
        /// <summary>
        /// Last array passed to StatusChanged. It stays null until a non-null one arrives, and
        /// becomes null again whenever null is passed.
        /// </summary>
        private uint[] Status = null;
        //--------------------------------------------------------------------------------------------
        public FormPositionLoop()
        {
            InitializeComponent();
        }
        //--------------------------------------------------------------------------------------------
        private void InitDgvMonitor()
        {
            // Entries and MonitorIds come back in matching order. Adding Entries unchanged to the
            // combo items keeps an item's index valid as an index into MonitorIds.
            string[] Entries;
            Compiler.GetVarList(out Entries, out MonitorIds, Compiler.GVL_NONE | Compiler.GVL_USER | Compiler.GVL_SORT, 0);
            ((DataGridViewComboBoxColumn)dgvMonitor.Columns[0]).Items.AddRange(Entries);
            // Two rows, one per monitor channel; the row index is the channel number UpdateMonitor
            // sends.
            dgvMonitor.Rows.Add(2);
            // Restores the values saved at close. UpdateMonitor acts on a row only when both of
            // its cells are non-null.
            dgvMonitor[0, 0].Value = Interaction.GetSetting("LorriLix", "ServoTuner", "Monitor0var", "none");
            dgvMonitor[1, 0].Value = Interaction.GetSetting("LorriLix", "ServoTuner", "Monitor0scale", "1.0");
            dgvMonitor[0, 1].Value = Interaction.GetSetting("LorriLix", "ServoTuner", "Monitor1var", "none");
            dgvMonitor[1, 1].Value = Interaction.GetSetting("LorriLix", "ServoTuner", "Monitor1scale", "1.0");
        }
        //--------------------------------------------------------------------------------------------
        private void FormPositionLoop_Load(object sender, EventArgs e)
        {
            // Settings are read through the Visual Basic Interaction settings store under LorriLix
            // and ServoTuner. Each key read here is written back in FormPositionLoop_FormClosed.
            txtPos1.Text = Interaction.GetSetting("LorriLix", "ServoTuner", "Pos1", "0.0");
            txtPos2.Text = Interaction.GetSetting("LorriLix", "ServoTuner", "Pos2", "10.0");
            txtDelay.Text = Interaction.GetSetting("LorriLix", "ServoTuner", "Delay", "200");
            InitDgvMonitor();
            // Must be read before BuildDgvTuning, which chooses the filter rows from it.
            BiquadSelector = Interaction.GetSetting("LorriLix", "ServoTuner", "BiquadSelector", "Disable");
            // An empty grid makes BuildDgvTuning take its first-build branch, which adds the fixed
            // rows and the special cells.
            dgvTuning.Rows.Clear();
            BuildDgvTuning();
            for (int i = 0; i < MotionPars.Length; i++)
            {
                // Placeholder values until Synchronize reads the controller.
                dgvMotionPars.Rows.Add(Compiler.varNames[MotionPars[i]], "0.0");
            }
            // The value cells stay empty until Synchronize fills them; the rows follow ConfLines
            // order.
            foreach (string c in ConfLines)
                dgvConfig.Rows.Add(c, "");
            // The position poller also drives the periodic Synchronize.
            bgPositionReader.RunWorkerAsync();
            StatusUpdatePeriod = 200;
        }
        //--------------------------------------------------------------------------------------------
        private void FormPositionLoop_FormClosed(object sender, FormClosedEventArgs e)
        {
            StatusUpdatePeriod = 100000;
            // CancelAsync only sets CancellationPending, which each worker sees at its next loop
            // check. The wait loop further down pumps messages with DoEvents because IsBusy clears
            // only after a worker's completion has run on the UI thread.
            bgPositionReader.CancelAsync();
            bgBackAndForce.CancelAsync();
            Interaction.SaveSetting("LorriLix", "ServoTuner", "Pos1", txtPos1.Text);
            Interaction.SaveSetting("LorriLix", "ServoTuner", "Pos2", txtPos2.Text);
            Interaction.SaveSetting("LorriLix", "ServoTuner", "Delay", txtDelay.Text);
            Interaction.SaveSetting("LorriLix", "ServoTuner", "Monitor0var", dgvMonitor[0, 0].Value.ToString());
            Interaction.SaveSetting("LorriLix", "ServoTuner", "Monitor0scale", dgvMonitor[1, 0].Value.ToString());
            Interaction.SaveSetting("LorriLix", "ServoTuner", "Monitor1var", dgvMonitor[0, 1].Value.ToString());
            Interaction.SaveSetting("LorriLix", "ServoTuner", "Monitor1scale", dgvMonitor[1, 1].Value.ToString());
            Interaction.SaveSetting("LorriLix", "ServoTuner", "BiquadSelector", BiquadSelector);
            while (bgPositionReader.IsBusy || bgBackAndForce.IsBusy) Application.DoEvents();
            // Hands focus back to the owning form.
            if (!Owner.IsDisposed) Owner.Focus();
        }
        //--------------------------------------------------------------------------------------------
        private void BuildDgvTuning()
        {
            // The first build adds rows 0 to 3 for the loop gains, then row 4 with a checkbox cell
            // and row 5 with a combo cell in place of plain text cells. Later calls drop the rows
            // from row 6 on and add them again for the current selector.
            if (dgvTuning.RowCount == 0) // Nothing to remove
            {
                for (int i = 0; i < nLoopVars; i++)
                {
                    dgvTuning.Rows.Add(Compiler.varNames[TuneVars[i]], "0.0");
                }
                dgvTuning.Rows.Add("Biquad enabled", "");
                DataGridViewCheckBoxCell CheckboxCell = new DataGridViewCheckBoxCell();
                dgvTuning[1, iBqEnable] = CheckboxCell;
                dgvTuning[1, iBqEnable].Value = false;
                dgvTuning.Rows.Add("Biquad type", "");
                DataGridViewComboBoxCell SelectorCell = new DataGridViewComboBoxCell();
                SelectorCell.Items.AddRange(new string[] { "Low-Pass", "Notch", "Full Biquad", "Native" });
                // A stored selector that is not one of the four items, such as the default
                // "Disable", becomes "Low-Pass".
                if (!SelectorCell.Items.Contains(BiquadSelector))
                {
                    BiquadSelector = (string)SelectorCell.Items[0];
                }
                SelectorCell.Value = BiquadSelector;
                dgvTuning[1, iBqSelector] = SelectorCell;
            }
            else // Remove enough rows to leave only the 6 standard rows
                while (dgvTuning.RowCount > iBqPars)
                    dgvTuning.Rows.RemoveAt(dgvTuning.RowCount - 1);
            // Adds the parameter rows from row 6 on: two for Low-Pass (rows 6 and 7), three for
            // Notch (6 to 8), four for Full Biquad (6 to 9) and five for Native (6 to 10).
            // SetBiquad and RetrieveBiquad use these same row numbers.
            switch (BiquadSelector)
            {
                case "Low-Pass":
                    dgvTuning.Rows.Add("Bandwidth (Hz)", "");
                    dgvTuning.Rows.Add("Damping ratio", "");
                    break;
                case "Notch":
                    dgvTuning.Rows.Add("Resonance(Hz)", "");
                    dgvTuning.Rows.Add("Width(Hz)", "");
                    dgvTuning.Rows.Add("Attenuation", "");
                    break;
                case "Full Biquad":
                    dgvTuning.Rows.Add("Pole Frequency (Hz)", "");
                    dgvTuning.Rows.Add("Pole Damping", "");
                    dgvTuning.Rows.Add("Zero Frequency (Hz)", "");
                    dgvTuning.Rows.Add("Zero Damping", "");
                    break;
                case "Native":
                    // Native shows the raw coefficients under the variable names of TuneVars[4] to
                    // TuneVars[8].
                    for (int i = 0; i < 5; i++)
                    {
                        dgvTuning.Rows.Add(Compiler.varNames[TuneVars[iBqVars + i]], "0.0");
                    }
                    break;
                default:
                    break;
            }
        }
        //--------------------------------------------------------------------------------------------
        private void SetBiquad()
        {
            // Turns the rows from row 6 on into TuneVals[4..8] (a1, a2, b0, b1, b2), taking
            // TuneVals[iPeriod] in milliseconds as the sample time T. The Low-Pass, Notch and Full
            // Biquad forms match the bilinear transform s = (2/T)(z-1)/(z+1) of an analog
            // prototype. Each of them gives 1 + a1 + a2 = b0 + b1 + b2, a gain of 1 at zero
            // frequency. In those three cases, text that does not parse leaves the coefficients as
            // they were.
            float f, d, a, b, a1, a0, fn, fd, r;
            switch (BiquadSelector)
            {
                case "Low-Pass":
                    try
                    {
                        f = Convert.ToSingle(dgvTuning[1, 6].Value.ToString()); // bandwidth f in Hz
                        d = Convert.ToSingle(dgvTuning[1, 7].Value.ToString()); // damping ratio
                        // a is the normalised angular frequency ωT; for f = 100 Hz and a 1 ms
                        // period, a = 2π·100·0.001 ≈ 0.628.
                        a = (float)(2 * Math.PI * f * TuneVals[iPeriod] * 0.001);
                        // Shared denominator 4 + 4da + a², the bilinear form of s² + 2dωs + ω²
                        // scaled by T².
                        b = 4 + 4 * d * a + a * a;
                        // Worked through with f = 100 Hz, d = 0.7 and T = 1 ms: b ≈ 6.154, a1 ≈
                        // -1.172, a2 ≈ 0.428, b0 = b2 ≈ 0.064 and b1 ≈ 0.128, so both sums come to
                        // about 0.257.
                        TuneVals[4] = (-8 + 2 * a * a) / b;
                        TuneVals[5] = (4 - 4 * d * a + a * a) / b;
                        // The numerator is a²(z+1)²/b, so b0 = b2 and b1 = 2·b0, which is the
                        // shape RetrieveBiquad checks before inverting.
                        TuneVals[6] = a * a / b;
                        TuneVals[7] = 2 * a * a / b;
                        TuneVals[8] = a * a / b;
                    }
                    catch { }
                    break;
                case "Notch":
                    try
                    {
                        f = Convert.ToSingle(dgvTuning[1, 6].Value.ToString()); // notch frequency f in Hz
                        b = Convert.ToSingle(dgvTuning[1, 7].Value.ToString()); // notch width in Hz
                        a1 = Convert.ToSingle(dgvTuning[1, 8].Value.ToString()); // notch depth (output/input)
                        r = TuneVals[iPeriod] * 0.001f; // period in s
                        // d is the quality factor, frequency over width; for a 50 Hz notch that is
                        // 10 Hz wide, d = 5.
                        d = f / b;
                        a = (float)(2 * Math.PI * f * r);
                        // b is reused here. Up to this line it held the notch width; from here on
                        // it is the shared denominator. a1 is the attenuation and only scales the
                        // zero damping.
                        b = 4 + 2 / d * a + a * a;
                        TuneVals[4] = (-8 + 2 * a * a) / b;
                        TuneVals[5] = (4 - 2 / d * a + a * a) / b;
                        // The poles keep full damping 1/d while the numerator uses a1/d. The gain
                        // at f is therefore a1, and the gain far from f is 1.
                        TuneVals[6] = (4 + 2 * a1 / d * a + a * a) / b;
                        // b1 equals a1, which RetrieveBiquad uses to recognise a notch.
                        TuneVals[7] = (-8 + 2 * a * a) / b;
                        TuneVals[8] = (4 - 2 * a1 / d * a + a * a) / b;
                    }
                    catch { }
                    break;
                case "Full Biquad":
                    try
                    {
                        fn = Convert.ToSingle(dgvTuning[1, 6].Value.ToString()); // pole frequency in Hz
                        d = Convert.ToSingle(dgvTuning[1, 7].Value.ToString()); // pole damping
                        fd = Convert.ToSingle(dgvTuning[1, 8].Value.ToString()); // zero frequency in Hz
                        a1 = Convert.ToSingle(dgvTuning[1, 9].Value.ToString()); // zero damping
                        r = TuneVals[iPeriod] * 0.001f; // period in s
                        // From here on fn and fd hold ωT for the pole and the zero, not hertz.
                        fn = (float)(2 * Math.PI * fn * r);
                        fd = (float)(2 * Math.PI * fd * r);
                        // Scaling by (ωp/ωz)² gives unit gain at zero frequency: at z = 1 the
                        // numerator sum is 4fd²·a0/a = 4fn²/a, the same as 1 + a1 + a2.
                        a0 = fn * fn / (fd * fd); // factor in front of numerator
                        // Here a is the shared denominator, while in Low-Pass a was ωT.
                        a = 4 + 4 * d * fn + fn * fn;
                        TuneVals[4] = (-8 + 2 * fn * fn) / a;
                        TuneVals[5] = (4 - 4 * d * fn + fn * fn) / a;
                        // The zero damping a1 takes the place of d in the numerator polynomial.
                        TuneVals[6] = ((4 + 4 * a1 * fd + fd * fd) / a) * a0;
                        TuneVals[7] = ((-8 + 2 * fd * fd) / a) * a0;
                        TuneVals[8] = ((4 - 4 * a1 * fd + fd * fd) / a) * a0;
                    }
                    catch { }
                    break;
                case "Native":
                    // Copies rows 6 to 10 straight into TuneVals[4..8]. This case has no try, so
                    // text that does not parse throws to the caller.
                    for (int i = 0; i < 5; i++)
                        TuneVals[4 + i] = Convert.ToSingle(dgvTuning[1, 6 + i].Value.ToString());
                    break;
                default:
                    break;
            }
        }
        //--------------------------------------------------------------------------------------------
        private void RetrieveBiquad()
        {
            // Inverse of SetBiquad: recovers the user parameters from TuneVals[4..8] and writes
            // them into the rows from 6 on. The handler is detached so these writes do not run
            // SetBiquad and send coefficients back. Attaching it again at the end is also what
            // turns tuning edits on after Synchronize.
            dgvTuning.CellValueChanged -= dgvTuning_CellValueChanged;
            // Tolerance for the float comparisons that decide whether the coefficients fit the
            // chosen form.
            float eps = 0.000001f;
            float a1, a2, b0, b1, b2, Period;
            bool first, zp;
            float q, w, Wp, Wz, Fp, Fz, Dp, Dz, Fn, Fw;
            string s0, s1, s2, s3;
            switch (BiquadSelector)
            {
                case "Low-Pass":
                    a1 = TuneVals[iBqVars];
                    a2 = TuneVals[iBqVars + 1];
                    b0 = TuneVals[iBqVars + 2];
                    b1 = TuneVals[iBqVars + 3];
                    b2 = TuneVals[iBqVars + 4];
                    Period = TuneVals[iPeriod] * 0.001f; // convert ms to s
                    first = true;
                    // A Low-Pass numerator needs b0 = b2 and b1 = 2·b0; otherwise the fields stay
                    // "?????".
                    if (Math.Abs(b0 - b2) > eps) first = false;
                    if (Math.Abs(b0 - b1 / 2) > eps) first = false;
                    s0 = "?????";
                    s1 = "?????";
                    if (first)
                    {
                        first = b1 != 0;
                        if (first)
                        {
                            // For Low-Pass, a1/b1 = 1 - 4/(ωT)², so q = 4/(ωT)² and w below is ωT
                            // again; in the worked example q ≈ 10.13 and w ≈ 0.628.
                            q = 1 - a1 / b1;
                            first = q > 0;
                            if (first)
                            {
                                w = (float)(2 / Math.Sqrt(q));
                                // Recovers d because (a2 - a1/2)/b1·w = 4/w - 2d, so 4/w minus
                                // that, halved, is d; this gives 0.700 in the example.
                                s1 = ((4 / w - (a2 - a1 / 2) / b1 * w) / 2).ToString("F3");
                                // ωT divided by T and by 2π gives hertz, 100.0 in the example.
                                s0 = (w / Period / 2 / Math.PI).ToString("F1");
                            }
                        }
                    }
                    // zp checks the unit zero-frequency gain that these formulas produce, and a
                    // failure appends "??" to the shown numbers. When the shape check already
                    // failed, the fields show just "?????".
                    zp = first ? Math.Abs(1 + a1 + a2 - (b0 + b1 + b2)) < eps : true;
                    dgvTuning[1, 6].Value = s0 + (zp ? "" : "??"); // f (Hz)
                    dgvTuning[1, 7].Value = s1 + (zp ? "" : "??"); // damping ratio
                    break;
                case "Notch":
                    a1 = TuneVals[iBqVars];
                    a2 = TuneVals[iBqVars + 1];
                    b0 = TuneVals[iBqVars + 2];
                    b1 = TuneVals[iBqVars + 3];
                    b2 = TuneVals[iBqVars + 4];
                    Period = TuneVals[iPeriod] * 0.001f; // convert ms to s
                    first = true;
                    // A notch has b1 = a1, both equal to (-8 + 2a²)/b.
                    if (Math.Abs(a1 - b1) > eps) first = false;
                    s0 = "?????";
                    s1 = "?????";
                    s2 = "?????";
                    if (first)
                    {
                        // For a notch, q and w both equal 16/b, so they must agree.
                        q = b0 + b2 - b1;
                        w = 1 + a2 - a1;
                        first = Math.Abs(q) >= eps && Math.Abs(q - w) <= eps;
                        if (first)
                        {
                            // q becomes the denominator b; then a1·b + 8 = 2a², so w below is ωT.
                            q = 16 / q;
                            w = a1 * q + 8;
                            first = w >= eps;
                            if (first)
                            {
                                w = (float)Math.Sqrt(w / 2);
                                // Dz = 4a·a1/d, where a1 means the attenuation entered in
                                // SetBiquad.
                                Dz = (b0 - b2) * q;
                                Fn = (float)(w / Period / 2 / Math.PI);
                                // (1 - a2)*q = 4a/d and Dz = (b0 - b2)*q = 4a*a1/d. This gives width
                                // = Fn/d = Fn*(1 - a2)*q/(4w), and attenuation = Dz/((1 - a2)*q) =
                                // a1.
                                Fw = Fn * (1 - a2) * q / w / 4;
                                s0 = Fn.ToString("F1");
                                s1 = Fw.ToString("F1");
                                s2 = (Dz / ((1 - a2) * q)).ToString("F2");
                            }
                        }
                    }
                    // Same unit-gain check as in Low-Pass.
                    zp = first ? Math.Abs(1 + a1 + a2 - (b0 + b1 + b2)) < eps : true;
                    dgvTuning[1, 6].Value = s0 + (zp ? "" : "??");
                    dgvTuning[1, 7].Value = s1 + (zp ? "" : "??");
                    dgvTuning[1, 8].Value = s2 + (zp ? "" : "??");
                    break;
                case "Full Biquad":
                    a1 = TuneVals[iBqVars];
                    a2 = TuneVals[iBqVars + 1];
                    b0 = TuneVals[iBqVars + 2];
                    b1 = TuneVals[iBqVars + 3];
                    b2 = TuneVals[iBqVars + 4];
                    Period = TuneVals[iPeriod] * 0.001f; // convert ms to s 
                    first = true;
                    s0 = "?????";
                    s1 = "?????";
                    s2 = "?????";
                    s3 = "?????";
                    if (first)
                    {
                        // For this form 1 + a2 - a1 = 16/a, so q becomes the denominator a and Wp
                        // below is the pole's ωT.
                        q = 1 + a2 - a1;
                        first = Math.Abs(q) >= eps;
                        if (first)
                        {
                            q = 16 / q;
                            Wp = a1 * q + 8;
                            first = Wp >= eps;
                            if (first)
                            {
                                Wp = (float)Math.Sqrt(Wp / 2);
                                // b0 + b2 - b1 = 16·a0/a, so this is 16(ωp/ωz)², and the next line
                                // turns it into the zero's ωT.
                                Wz = (b0 + b2 - b1) * q;
                                first = Wz >= eps;
                                if (first)
                                {
                                    Wz = (float)Math.Sqrt(16 * Wp * Wp / Wz);
                                    // Converts both ωT values back to hertz, with π written as a
                                    // float constant.
                                    Fp = Wp / Period / 2 / 3.1415927f;
                                    Fz = Wz / Period / 2 / 3.1415927f;
                                    // (1 - a2)·a = 8·d·ωp, so dividing by 8ωp gives the pole
                                    // damping. Dz follows the same way from b0 - b2, with the a0
                                    // factor undone through (ωz/ωp)².
                                    Dp = (1 - a2) * q / 8 / Wp;
                                    Dz = (b0 - b2) * q * Wz / 8 / (Wp * Wp);
                                    s0 = Fp.ToString("F1");
                                    s1 = Dp.ToString("F3");
                                    s2 = Fz.ToString("F1");
                                    s3 = Dz.ToString("F3");
                                }
                            }
                        }
                    }
                    zp = first ? Math.Abs(1 + a1 + a2 - (b0 + b1 + b2)) < eps : true;
                    dgvTuning[1, 6].Value = s0 + (zp ? "" : "??");
                    dgvTuning[1, 7].Value = s1 + (zp ? "" : "??");
                    dgvTuning[1, 8].Value = s2 + (zp ? "" : "??");
                    dgvTuning[1, 9].Value = s3 + (zp ? "" : "??");
                    break;
                case "Native":
                    // Shows the raw coefficients; no checks apply.
                    for (int i = 0; i < 5; i++)
                        dgvTuning[1, 6 + i].Value = TuneVals[iBqVars + i].ToString();
                    break;
            }
            dgvTuning.CellValueChanged += dgvTuning_CellValueChanged;
        }
        //--------------------------------------------------------------------------------------------
        private void bgPositionReader_DoWork(object sender, DoWorkEventArgs e)
        {
            int count = 1;
            while (!bgPositionReader.CancellationPending)
            {
                float pos;
                // The literal string is interned, so this block and
                // bgPositionReader_ProgressChanged lock the same object. The read here therefore
                // does not overlap the UI-thread update or any Synchronize it runs.
                lock ("bgControlLoopReader")
                {
                    try
                    {
                        pos = Form1.Comm.ReadVar((short)Compiler.Vars.FPOS);
                        // Progress 0 means "position only" and progress 1 means "also
                        // resynchronise". count starts at 1, steps by 200 per 200 ms, and is reset
                        // to 0 at 10000, so a full Synchronize runs about every 10 s. The first
                        // pass reports 0 because count is 1.
                        bgPositionReader.ReportProgress(count != 0 ? 0 : 1, new float[] { pos });
                    }
                    catch
                    {
                        // A failed read reports NaN, which disables the position box and skips
                        // that cycle's Synchronize.
                        bgPositionReader.ReportProgress(0, new float[] { float.NaN });
                    }
                }
                // Sets the polling period to 200 ms, matching the step added to count.
                Thread.Sleep(200);
                count += 200;
                if (count >= 10000) count = 0;
            }
        }
        //--------------------------------------------------------------------------------------------
        private void bgPositionReader_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            float[] v;
            lock ("bgControlLoopReader")
            {
                // UserState is the one-element array built by the worker.
                v = (float[])e.UserState;
                if (float.IsNaN(v[0]))
                {
                    // The box stays disabled while reads fail, and its last text remains.
                    txtFPos.Enabled = false;
                }
                else
                {
                    txtFPos.Text = v[0].ToString(FeedFormat);
                    txtFPos.Enabled = true;

                    if (e.ProgressPercentage == 1)
                    {
                        // Runs on the UI thread under the lock, so it can write grid cells
                        // directly.
                        Synchronize();
                    }
                }
            }
        }
        //--------------------------------------------------------------------------------------------
        private void buttonMoveTo1_Click(object sender, EventArgs e)
        {
            float p;
            // Convert.ToSingle throws on text that does not parse, and nothing here catches it.
            p = Convert.ToSingle(txtPos1.Text);
            // Locks the interned string "bgStatusReader", which buttonBackAndForce_Click and any
            // code locking the same literal share.
            lock ("bgStatusReader")
            {
                Form1.Comm.ExecuteCommand((byte)Communication.Command.Move, 0, p, true); // move to new position and wait for queue slot
                Form1.ResetStatus();
            }
        }
        //--------------------------------------------------------------------------------------------
        private void buttonMoveTo2_Click(object sender, EventArgs e)
        {
            float p;
            p = Convert.ToSingle(txtPos2.Text);
            // Also reached through FormPositionLoop_KeyDown with key 2.
            Form1.Comm.ExecuteCommand((byte)Communication.Command.Move, 0, p, true); // move to new position and wait for queue slot
        }
        //--------------------------------------------------------------------------------------------
        private void buttonBackAndForce_Click(object sender, EventArgs e)
        {
            // The button toggles: it starts the loop when the worker is idle and asks it to stop
            // otherwise. bgBackAndForce_RunWorkerCompleted restores the caption.
            if (!bgBackAndForce.IsBusy)
            {
                // Pars holds position 1, position 2 and the pause in milliseconds. Text that does
                // not parse throws here, before the caption changes.
                float[] Pars = new float[] { Convert.ToSingle(txtPos1.Text), Convert.ToSingle(txtPos2.Text), Convert.ToSingle(txtDelay.Text) };
                buttonBackAndForce.Text = "Stop";
                buttonBackAndForce.ForeColor = Color.Red;
                lock ("bgStatusReader")
                {
                    // Moves to position 1 first, so the worker, which starts with index 1, makes
                    // position 2 its first move.
                    Form1.Comm.ExecuteCommand((byte)Communication.Command.Move, 0, Pars[0], true); // move to new position and wait for queue slot
                    Form1.ResetStatus();
                    // Bit 3 of status word 0 marks that the queue must be triggered by hand.
                    // bgBackAndForce waits for this bit to clear before each pause. Status is null
                    // until StatusChanged has delivered a non-null array, and then left so.
                    if (Status != null)
                        Status[0] |= 0x8; // remember to manually motion_trig_queue
                }
                // Pars reaches the worker as e.Argument.
                bgBackAndForce.RunWorkerAsync(Pars);
            }
            else bgBackAndForce.CancelAsync();
        }
        //--------------------------------------------------------------------------------------------
        public void ResetBackForce() { bgBackAndForce.CancelAsync(); }
        //--------------------------------------------------------------------------------------------
        private void bgBackAndForce_DoWork(object sender, DoWorkEventArgs e)
        {
            float[] Pars = (float[])e.Argument;
            float[] v = null;
            // Receives the raw 32-bit patterns of Status and ProgStatus. Buffer.BlockCopy copies
            // the bytes of the two returned floats, so no numeric conversion happens.
            UInt32[] s = new UInt32[2];
            int c = 1; // start with position 2
            bool fail = false;
            while (!bgBackAndForce.CancellationPending)
            {
                // Polls every 50 ms until bit 3 of Status clears, a read fails, or the upper 16
                // bits of ProgStatus reach 100; the last two cases end the worker.
                while (!bgBackAndForce.CancellationPending)
                {

                    v = Form1.Comm.ReadVars(new Int16[] { (short)Compiler.Vars.Status, (short)Compiler.Vars.ProgStatus });
                    if (v == null) { fail = true; break; }
                    Buffer.BlockCopy(v, 0, s, 0, 8);
                    if ((s[1] >> 16) >= 100)
                    {
                        fail = true; break;
                    }
                    if ((s[0] & 0x8) == 0) break;
                    Thread.Sleep(50);
                }
                // Returning on failure or cancel ends the worker, and
                // bgBackAndForce_RunWorkerCompleted then resets the button.
                if (fail || bgBackAndForce.CancellationPending) return;
                // Pauses for the delay, then sends the next move without waiting for a queue slot.
                // With Pars = {0, 10, 200} the sequence is: wait, 200 ms, move to 10, wait, 200
                // ms, move to 0, and so on.
                Thread.Sleep((int)Pars[2]);
                if (fail || bgBackAndForce.CancellationPending) return;
                Form1.Comm.ExecuteCommand((byte)Communication.Command.Move, 0, Pars[c], false); // move to new position and don't wait for queue slot
                // Toggles between index 0 and index 1 of Pars.
                c = c != 0 ? 0 : 1;
            }
        }
        //--------------------------------------------------------------------------------------------
        private void bgBackAndForce_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            buttonBackAndForce.Text = "Back-Force with Delay";
            buttonBackAndForce.ForeColor = Color.Black;
        }
        //--------------------------------------------------------------------------------------------
        private void dgvTuning_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Rows 0 to 3 map one to one onto TuneVars and TuneVals, so the row index is also the
            // variable index.
            if (e.RowIndex < nLoopVars) // One of the loop tuning variables
            {
                // Text that does not parse is not written; the next Synchronize shows the
                // controller's value again.
                try
                {
                    TuneVals[e.RowIndex] = Convert.ToSingle(dgvTuning[1, e.RowIndex].Value.ToString());
                }
                catch { return; }
                Form1.Comm.WriteVar(TuneVars[e.RowIndex], TuneVals[e.RowIndex]);
            }
            else if (e.RowIndex == iBqEnable) // The Biquad enable flag
            {
                // The enable flag is bit 12 of Status. Status is read fresh and its float bits are
                // taken as an unsigned word. The mask clears bits 12 and 31, and bit 12 is set
                // again when the box is ticked.
                float[] f = Form1.Comm.ReadVars(new Int16[] { (short)Compiler.Vars.Status });
                // Nothing is sent when the read fails.
                if (f != null)
                {
                    UInt32 u = BitConverter.ToUInt32(BitConverter.GetBytes(f[0]), 0);
                    u &= 0x7FFFEFFF;
                    if (Convert.ToBoolean(dgvTuning[1, iBqEnable].FormattedValue)) u |= (1 << 12);
                    // Config is used here instead of WriteVar, so the raw bit pattern is
                    // passed as a number and not as a float value.
                    Form1.Comm.ExecuteCommand((byte)Communication.Command.Config, 0, new double[] { (short)Compiler.Vars.Status, u }, true);
                }
            }
            else if (e.RowIndex == iBqSelector) // Biquad selector
            {
                // Column 0 holds the read-only label, so only a change of the combo value rebuilds
                // the filter rows and refills them from the current coefficients.
                if (e.ColumnIndex == 1)
                {
                    BiquadSelector = dgvTuning[1, iBqSelector].Value.ToString();
                    BuildDgvTuning();
                    RetrieveBiquad();
                    // Scrolls so the enable row sits at the top, with the new filter rows below
                    // it.
                    dgvTuning.FirstDisplayedScrollingRowIndex = iBqEnable;
                }
                else // Just ignore
                {
                }
            }
            else // Biquad parameters
            {
                // Any edit in the rows from 6 on recomputes all five coefficients and writes them,
                // with iBqVars as the start in both TuneVars and TuneVals.
                SetBiquad();
                Form1.Comm.WriteVars(TuneVars, iBqVars, TuneVals, iBqVars, iBqVars + 1);
            }
        }
        //--------------------------------------------------------------------------------------------
        private void dgvTuning_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Checkbox and combo edits would otherwise raise CellValueChanged only when the cell
            // is left. Committing on the dirty state makes them take effect on the click or the
            // selection.
            if ((dgvTuning.CurrentCell.RowIndex == iBqEnable) || (dgvTuning.CurrentCell.RowIndex == iBqSelector))
            {
                dgvTuning.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
        //--------------------------------------------------------------------------------------------
        private void dgvTuning_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }
        //--------------------------------------------------------------------------------------------
        private void dgvTuning_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
        }
        //--------------------------------------------------------------------------------------------
        private void UpdateMonitor(int Channel)
        {
            Int64 id;
            // A negative Channel comes from a header-row event, and a row with a null cell is
            // skipped.
            if ((Channel >= 0) && (dgvMonitor[0, Channel].Value != null) && (dgvMonitor[1, Channel].Value != null))
            {
                DataGridViewComboBoxCell t = dgvMonitor[0, Channel] as DataGridViewComboBoxCell;
                float Factor;
                string s;
                try
                {
                    s = (string)dgvMonitor[1, Channel].Value;
                    // Leading spaces and x are removed, so a value like "x2.5" parses as 2.5.
                    s = s.TrimStart(" x".ToCharArray());
                    Factor = Convert.ToSingle(s);
                }
                catch
                {
                    Factor = 1.0f;
                    // Setting the cell raises CellValueChanged again, so this method runs once
                    // more with "1".
                    dgvMonitor[1, Channel].Value = "1";
                }
                // A name found in the list maps to its id. A negative id switches the channel off
                // with MonitorAddr. Text not in the list is taken as a hex address.
                id = t.Items.IndexOf(t.Value);
                // A name found in the list sends the monitored variable id together with the
                // factor.
                if (id >= 0)
                {
                    id = MonitorIds[id];
                    if (id >= 0)
                    {
                        Form1.Comm.ExecuteCommand((byte)Communication.Command.Monitor, 0, new double[] { Channel, id, Factor }, true);
                    }
                    else
                    {
                        // A negative id sends MonitorAddr with zero address and zero factor.
                        Form1.Comm.ExecuteCommand((byte)Communication.Command.MonitorAddr, 0, new double[] { Channel, 0, 0 }, true);
                    }
                }
                else
                {
                    try
                    {
                        // Typed text outside the list is read as hex, so "1A2B" selects address
                        // 6699.
                        UInt64 c = Convert.ToUInt64(t.Value.ToString(), 16);
                        Form1.Comm.ExecuteCommand((byte)Communication.Command.MonitorAddr, 0, new double[] { Channel, c, Factor }, true);
                    }
                    catch
                    {
                        // Text that is not hex resets the choice to "none", which raises
                        // CellValueChanged again.
                        t.Value = "none";
                    }
                }
            }
        }
        //--------------------------------------------------------------------------------------------
        private void dgvMonitor_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            UpdateMonitor(e.RowIndex);
        }
        //--------------------------------------------------------------------------------------------
        private void dgvMonitor_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits at once only for the variable column, so a combo choice applies immediately.
            // The factor applies when its edit ends or Enter is pressed.
            if (dgvMonitor.CurrentCellAddress.X == 0)
            {
                dgvMonitor.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
        //--------------------------------------------------------------------------------------------
        private void dgvMonitor_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (dgvMonitor.CurrentCell.ColumnIndex == 0)
            {
                ComboBox cbox = e.Control as ComboBox;
                // DropDown lets the user type any text, so an address can be entered instead of a
                // listed name.
                cbox.DropDownStyle = ComboBoxStyle.DropDown;
                // The grid can reuse the editing control, so each handler is removed before it is
                // added to keep a single subscription.
                cbox.KeyPress -= new KeyPressEventHandler(dgvMonitorVar_KeyPress);
                cbox.KeyPress += new KeyPressEventHandler(dgvMonitorVar_KeyPress);
                cbox.Validating -= new CancelEventHandler(dgvMonitorVar_Validating);
                cbox.Validating += new CancelEventHandler(dgvMonitorVar_Validating);
            }
            else
            {
                TextBox tb = e.Control as TextBox;
                tb.KeyPress -= new KeyPressEventHandler(dgvMonitorFactor_KeyPress);
                tb.KeyPress += new KeyPressEventHandler(dgvMonitorFactor_KeyPress);
            }
        }
        //--------------------------------------------------------------------------------------------
        private void dgvMonitorVar_Validating(object sender, CancelEventArgs e)
        {
            ComboBox c = sender as ComboBox;
            // Copies the typed text into the cell, so text outside the item list reaches
            // UpdateMonitor and is tried as a hex address.
            DataGridViewComboBoxCell t = dgvMonitor[0, dgvMonitor.CurrentCell.RowIndex] as DataGridViewComboBoxCell;
            t.Value = c.Text;
            e.Cancel = false;
        }
        //--------------------------------------------------------------------------------------------
        private void dgvMonitorVar_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Letters are upper-cased as they are typed, and Enter commits the cell so
            // UpdateMonitor runs at once.
            if (Char.IsLower(e.KeyChar)) e.KeyChar = Char.ToUpper(e.KeyChar);
            if (e.KeyChar.ToString() == "\r")
            {
                dgvMonitor.CommitEdit(DataGridViewDataErrorContexts.Commit);
                e.Handled = true;
            }
        }
        //--------------------------------------------------------------------------------------------
        private void dgvMonitorFactor_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits, '.' and Backspace reach the box, and '\r' is still committed.
            e.Handled = (!Char.IsDigit(e.KeyChar) && (e.KeyChar != '.') && (e.KeyChar != '\b'));
            if (e.KeyChar.ToString() == "\r") dgvMonitor.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
        //--------------------------------------------------------------------------------------------
        private void dgvMonitor_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if ((e.ColumnIndex == 1) && (e.Value != null))
            {
                // Changes only the display: "2.5" shows as "x2.5" while the stored value stays
                // "2.5". Any leading x or spaces are stripped first, so the prefix appears once.
                string s = (string)e.Value;
                s = s.TrimStart(" x".ToCharArray());
                s = "x" + s;
                e.Value = s;
            }
        }
        //--------------------------------------------------------------------------------------------
        private void dgvMonitor_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }
        //--------------------------------------------------------------------------------------------
        private void Synchronize()
        {
            // Resends both monitor settings, then reloads every grid from the controller. Each
            // grid's CellValueChanged handler is detached while its cells are filled, so none of
            // these writes is sent back.
            UpdateMonitor(0);
            UpdateMonitor(1);
            dgvTuning.CellValueChanged -= dgvTuning_CellValueChanged;
            // Reads all of TuneVars in order; a failed read falls back to zeros.
            TuneVals = Form1.Comm.ReadVars(TuneVars);
            if (TuneVals == null) TuneVals = new float[nTuneVars];
            for (int i = 0; i < nLoopVars; i++)
            {
                dgvTuning[1, i].Value = TuneVals[i].ToString();
            }
            UInt32[] u = new UInt32[1];
            // Copies the raw bits of TuneVals[10], the Status word, so bit 12 can be tested as the
            // biquad enable flag.
            Buffer.BlockCopy(TuneVals, 4 * iFlags, u, 0, 4);
            dgvTuning[1, iBqEnable].Value = ((u[0] & (1 << 12)) != 0) ? true : false;
            // While a tuning cell is being edited, the filter rows are not overwritten and the
            // handler is attached directly. Otherwise RetrieveBiquad attaches it when it is done.
            if (dgvTuning.EditingControl == null)
            {
                RetrieveBiquad();
            }
            else dgvTuning.CellValueChanged += dgvTuning_CellValueChanged;
            //--------------
            dgvConfig.CellValueChanged -= dgvConfig_CellValueChanged;
            // ConfVals follows ConfVars and the dgvConfig rows in order.
            ConfVals = Form1.Comm.ReadVars(ConfVars);
            if (ConfVals == null) ConfVals = new float[ConfVars.Length];
            for (int i = 0; i < ConfVals.Length; i++)
            {
                dgvConfig[1, i].Value = ConfVals[i].ToString();
            }
            dgvConfig.CellValueChanged += dgvConfig_CellValueChanged;
            dgvMotionPars.CellValueChanged -= dgvMotionPars_CellValueChanged;
            for (int i = 0; i < dgvMotionPars.Rows.Count; i++)
            {
                // A read that fails leaves the cell as it was.
                try
                {
                    dgvMotionPars[1, i].Value = Convert.ToString(Form1.Comm.ReadVar(MotionPars[i]));
                }
                catch { }
            }
            dgvMotionPars.CellValueChanged += dgvMotionPars_CellValueChanged;
            // ConfVals[0] is ENR, and its size sets the decimals of the position readout. A value
            // of 1 or more gives F0, 0.01 gives F2, and anything below 0.00009 gives F5.
            float ee = ConfVals[0];
            FeedFormat = (ee >= 0.9) ? "F0" : ((ee >= 0.09) ? "F1" : ((ee >= 0.009) ? "F2" : ((ee >= 0.0009) ? "F3" : ((ee >= 0.00009) ? "F4" : "F5"))));
        }
        //--------------------------------------------------------------------------------------------       
        private void dgvMotionPars_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            float f;
            // Text that does not parse is not written, as in the tuning grid.
            try
            {
                f = Convert.ToSingle(dgvMotionPars[1, e.RowIndex].Value.ToString());
            }
            catch { return; }
            // The row index selects the id in MotionPars.
            Form1.Comm.WriteVar(MotionPars[e.RowIndex], f);
        }
        //--------------------------------------------------------------------------------------------
        private void FormPositionLoop_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys 1 and 2, on the main row or the number pad, act like the two move buttons.
            // Those handlers ignore their EventArgs, so null is passed.
            if (e.KeyCode == Keys.D1 || e.KeyCode == Keys.NumPad1)
            {
                buttonMoveTo1_Click(sender, null);
            }
            else if (e.KeyCode == Keys.D2 || e.KeyCode == Keys.NumPad2)
            {
                buttonMoveTo2_Click(sender, null);
            }
        }
        //--------------------------------------------------------------------------------------------
        private void WriteFlags()
        {
            UInt32[] iflags = new UInt32[1];

            if (Convert.ToBoolean(dgvConfig[1, 0].FormattedValue)) iflags[0] |= (1 << 19);
            if (Convert.ToBoolean(dgvConfig[1, 1].FormattedValue)) iflags[0] |= (1 << 18);
            if (dgvConfig[1, 2].Value.ToString() == "Low") iflags[0] |= (1 << 16);
            if (Convert.ToBoolean(dgvTuning[1, iBqEnable].FormattedValue)) iflags[0] |= (1 << 12);
            Buffer.BlockCopy(iflags, 0, TuneVals, 4 * iFlags, 4);
            Form1.Comm.ExecuteCommand((byte)Communication.Command.Config, 0, new double[] { (short)Compiler.Vars.Status, iflags[0] }, true);
        }
        //--------------------------------------------------------------------------------------------
        private void dgvConfig_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Row i edits ConfVars[i]. Synchronize sized ConfVals before it attached this handler.
            int i = e.RowIndex;
            try
            {
                ConfVals[i] = Convert.ToSingle(dgvConfig[1, i].Value.ToString());
            }
            // Text that does not parse is not written, as in the tuning grid.
            catch { return; }
            Form1.Comm.WriteVar(ConfVars[i], ConfVals[i]);
        }
        //--------------------------------------------------------------------------------------------
        private void dgvConfig_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
        }
        //--------------------------------------------------------------------------------------------
        public void StatusChanged(UInt32[] aStatus)
        {
            // Called with each status array. The first non-null array at start or after a null one
            // runs Synchronize. For the sequence null, status, status, null, status, Synchronize
            // runs on the second and fifth calls.
            if (aStatus != null)
            {
                if (Status == null)
                {
                    Synchronize();
                }
            }
            Status = aStatus;
        }
        //--------------------------------------------------------------------------------------------
        private void timer1_Tick(object sender, EventArgs e)
        {
        }
    }
}
