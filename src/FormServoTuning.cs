/*
 * A servo-tuning dialog that reads and writes controller variables through Form1.Comm and edits
 * them in grids: loop gains and a biquad filter on the basic tab, two Biquad grids, configuration
 * values, motion parameters and two monitor channels, plus moves between two entered positions. A
 * background worker reads the feed position every 200 ms and, about every 10 s, calls Synchronize
 * on the UI thread. Synchronize reads every variable into the static TuneVals and ConfVals arrays,
 * then refreshes the grids with their change handlers detached. It also attaches the tuning,
 * config and motion handlers, so edits made before the first Synchronize are not written. A second
 * worker moves back and forth between the two positions with a delay, and text fields, monitor
 * choices and biquad types are restored on Load and saved on close.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using System.ComponentModel;

namespace LorriLix {
    public partial class FormServoTuning : Form {

        /// <summary>
        /// Pairs a display text with a one-byte variable id.
        /// </summary>
        public struct TuneVarDe {
            public string Text;
            public byte Var;
            public TuneVarDe(string aText, byte aVar) {
                Text = aText;
                Var = aVar;
            }
        }

        /// <summary>
        /// Public and static, so code outside this form sees the same value; Load sets it to 200
        /// and FormClosed puts back 100000.
        /// </summary>
        public static int StatusUpdatePeriod = 100000;

        /// <summary>
        /// Index order matters: 0–3 are the loop gains edited in rows 0–3 of dgvTuning, 4–8 the
        /// first biquad's coefficients (iBqVars), 9 the sample period (iPeriod), 10 the status flag
        /// word (iFlags), 12–16 the second biquad's (iBq2Vars); TuneVals is read with this same
        /// order.
        /// </summary>
        static short[] TuneVars = {
                (short)Compiler.Vars.KP, (short)Compiler.Vars.KV, (short)Compiler.Vars.KI, (short)Compiler.Vars.LI,
                (short)Compiler.Vars.BQA1, (short)Compiler.Vars.BQA2, (short)Compiler.Vars.BQB0, (short)Compiler.Vars.BQB1,
                (short)Compiler.Vars.BQB2, (short)Compiler.Vars.SPRD, (short)Compiler.Vars.Status, (short)Compiler.Vars.VEL,
                (short)Compiler.Vars.BQ2A1, (short)Compiler.Vars.BQ2A2, (short)Compiler.Vars.BQ2B0, (short)Compiler.Vars.BQ2B1,
                (short)Compiler.Vars.BQ2B2
        };

        /// <summary>
        /// Parallel to ConfVars: row i of dgvConfig shows ConfLines[i] and edits ConfVars[i], and
        /// ConfVals[0] sets the position display format.
        /// </summary>
        static string[] ConfLines = { "ENR", "DZMIN", "DZMAX", "ZFF", "FRN", "FRP", "SLN", "SLP", "PEL", "TEL", "MTL", "UHR" };
        static short[] ConfVars = {
                (short)Compiler.Vars.ENR, (short)Compiler.Vars.DZMIN, (short)Compiler.Vars.DZMAX, (short)Compiler.Vars.ZFF,
                (short)Compiler.Vars.FRN, (short)Compiler.Vars.FRP, (short)Compiler.Vars.SLN, (short)Compiler.Vars.SLP,
                (short)Compiler.Vars.PEL, (short)Compiler.Vars.TEL, (short)Compiler.Vars.MTL, (short)Compiler.Vars.UHR
        };

        /// <summary>
        /// Last status passed to StatusChanged; null until the first non-null status arrives, and a
        /// null resets it so the next status triggers a Synchronize.
        /// </summary>
        private uint[] Status = null;
        /// <summary>
        /// Variable ids for the rows of dgvMotionPars, in row order.
        /// </summary>
        public Byte[] MotionPars = { (byte)Compiler.Vars.VEL, (byte)Compiler.Vars.ACC };

        /// <summary>
        /// nLoopVars, iBqVars, iBq2Vars, iPeriod and iFlags index TuneVars and TuneVals; nLoopVars
        /// also counts the gain rows.
        /// </summary>
        const int nLoopVars = 4;
        const int iBqVars = 4;
        const int iBq2Vars = 12;
        const int iPeriod = 9;
        const int iFlags = 10;
        /// <summary>
        /// Row numbers in dgvTuning: row 4 is the biquad enable cell, row 5 the type selector, and
        /// rows from 6 hold the filter parameters read by SetBiquad and written by RetrieveBiquad.
        /// </summary>
        const int iBqEnable = 4;
        const int iBqSelector = 5;
        const int iBqPars = 6;

        /// <summary>
        /// Format for txtFPos, set by Synchronize; until then it is null, which float.ToString
        /// treats as the general format.
        /// </summary>
        string FeedFormat;

        /// <summary>
        /// Filter type for SetBiquad and RetrieveBiquad; "none" matches no case, so both leave the
        /// coefficients and rows untouched.
        /// </summary>
        string BiquadSelector;

        /// <summary>
        /// Static, so the values read are shared by every instance of the form; they stay null
        /// until Synchronize first runs.
        /// </summary>
        static float[] TuneVals;
        static float[] ConfVals;
        static Int16[] MonitorIds;

        public FormServoTuning() {
            InitializeComponent();
        }

        private void InitDgvMonitor() {
            string[] VarList;
            // VarList and MonitorIds come back as parallel arrays: UpdateMonitor looks up a combo
            // item's index in VarList and uses the same index into MonitorIds.
            Compiler.GetVarList(out VarList, out MonitorIds, Compiler.GVL_NONE | Compiler.GVL_USER | Compiler.GVL_SORT, 0);
            ((DataGridViewComboBoxColumn)dgvMonitor.Columns[0]).Items.AddRange(VarList);
            dgvMonitor.Rows.Add(2);
            // Setting a cell raises CellValueChanged, so each row's monitor is sent once both
            // cells are filled: after the var cell is set, UpdateMonitor returns early while the
            // scale cell is still null, then the scale assignment sends it.
            dgvMonitor[0, 0].Value = Interaction.GetSetting("LorriLix", "ServoTuner", "Monitor0var", "none");
            dgvMonitor[1, 0].Value = Interaction.GetSetting("LorriLix", "ServoTuner", "Monitor0scale", "1.0");
            dgvMonitor[0, 1].Value = Interaction.GetSetting("LorriLix", "ServoTuner", "Monitor1var", "none");
            dgvMonitor[1, 1].Value = Interaction.GetSetting("LorriLix", "ServoTuner", "Monitor1scale", "1.0");
        }

        /// <summary>
        /// Rows are added before the position worker starts, since Synchronize writes into rows 0–3
        /// of dgvTuning and every row of dgvConfig and dgvMotionPars.
        /// </summary>
        private void FormServoTuning_Load(object sender, EventArgs e) {
            txtPos1.Text = Interaction.GetSetting("LorriLix", "ServoTuner", "Pos1", "0.0");
            txtPos2.Text = Interaction.GetSetting("LorriLix", "ServoTuner", "Pos2", "10.0");
            txtDelay.Text = Interaction.GetSetting("LorriLix", "ServoTuner", "Delay", "200");

            InitDgvMonitor();

            // Clearing dgvTuning first makes BuildDgvTuning add its gain rows.
            BiquadSelector = "none";
            dgvTuning.Rows.Clear();
            BuildDgvTuning();

            // These rows show "0.0" until Synchronize reads the real values; adding them raises no
            // write because dgvMotionPars_CellValueChanged is not attached yet.
            for (int i = 0; i < MotionPars.Length; i++) {
                string aVar = Compiler.varNames[MotionPars[i]];
                dgvMotionPars.Rows.Add(aVar, "0.0");
            }

            foreach (string ConfLine in ConfLines) {
                dgvConfig.Rows.Add(ConfLine, "");
            }

            // Starts position polling; the first Synchronize from it comes only after the counter
            // wraps, about 10 s later, unless StatusChanged runs it sooner.
            bgPositionReader.RunWorkerAsync();

            // Each biquad page is selected before its type is restored, and the last selection
            // leaves Basic Parameters showing.
            tabControl2.SelectedTab = tpBiquad1;
            dgvBiquad1.SetBqType(Interaction.GetSetting("LorriLix", "ServoTuner", "BiquadSelector", "Low-Pass"));
            tabControl2.SelectedTab = tpBiquad2;
            dgvBiquad2.SetBqType(Interaction.GetSetting("LorriLix", "ServoTuner", "BiquadSelector2", "Low-Pass"));
            tabControl2.SelectedTab = tpBasic;

            StatusUpdatePeriod = 200;
        }

        /// <summary>
        /// Cancelling only sets a flag; the position worker notices it after its 200 ms sleep, and
        /// the back-and-forth worker after a poll or after its whole delay.
        /// </summary>
        private void FormServoTuning_FormClosed(object sender, FormClosedEventArgs e) {
            StatusUpdatePeriod = 100000;

            bgPositionReader.CancelAsync();
            bgBackAndForce.CancelAsync();
            Interaction.SaveSetting("LorriLix", "ServoTuner", "Pos1", txtPos1.Text);
            Interaction.SaveSetting("LorriLix", "ServoTuner", "Pos2", txtPos2.Text);
            Interaction.SaveSetting("LorriLix", "ServoTuner", "Delay", txtDelay.Text);
            Interaction.SaveSetting("LorriLix", "ServoTuner", "Monitor0var", dgvMonitor[0, 0].Value.ToString());
            Interaction.SaveSetting("LorriLix", "ServoTuner", "Monitor0scale", dgvMonitor[1, 0].Value.ToString());
            Interaction.SaveSetting("LorriLix", "ServoTuner", "Monitor1var", dgvMonitor[0, 1].Value.ToString());
            Interaction.SaveSetting("LorriLix", "ServoTuner", "Monitor1scale", dgvMonitor[1, 1].Value.ToString());
            Interaction.SaveSetting("LorriLix", "ServoTuner", "BiquadSelector", dgvBiquad1.GetBqType());
            Interaction.SaveSetting("LorriLix", "ServoTuner", "BiquadSelector2", dgvBiquad2.GetBqType());
            while (bgPositionReader.IsBusy || bgBackAndForce.IsBusy) Application.DoEvents();
            // Owner must be set when the form is shown, since it is used here without a null
            // check.
            if (!Owner.IsDisposed) Owner.Focus();
        }

        /// <summary>
        /// Adds the KP, KV, KI and LI rows only to an empty grid, so calls after Load add nothing.
        /// </summary>
        private void BuildDgvTuning() {
            if (dgvTuning.RowCount == 0) {
                for (int i = 0; i < nLoopVars; i++) {
                    dgvTuning.Rows.Add(Compiler.varNames[TuneVars[i]], "0.0");
                }
            }
        }

        /// <summary>
        /// Turns the rows of dgvTuning from row 6 on into the five first-biquad coefficients in
        /// TuneVals[4..8], using the sample period TuneVals[9] scaled by 1e-3. If a row fails to
        /// parse, the catch leaves every coefficient as it was, because all parsing happens before
        /// the first assignment.
        /// </summary>
        private void SetBiquad() {
            float fp, fs, Q, a0, Wp;
            float Wp2, Period, g2;
            int i;

            switch (BiquadSelector) {
                case "Low-Pass":
                    try {
                        fp = Convert.ToSingle(dgvTuning[1, 6].Value.ToString());
                        Q = Convert.ToSingle(dgvTuning[1, 7].Value.ToString());
                        // The coefficients are the bilinear transform of ω²/(s²+2·Q·ω·s+ω²) with
                        // Wp = ω·Period, so row 7 enters where a damping ratio would. Example:
                        // Period 1 ms and fp ≈ 318.3 Hz give Wp = 2; with Q = 0.5, a0 = 12, a1 =
                        // 0, a2 = 1/3, b0 = 1/3, b1 = 2/3, b2 = 1/3, and 1+a1+a2 = b0+b1+b2 = 4/3,
                        // unity gain at zero frequency.
                        Wp = (float)(2 * Math.PI * fp * TuneVals[iPeriod] * 1e-3);
                        a0 = 4 + 4 * Q * Wp + (Wp * Wp);
                        TuneVals[iBqVars + 0] = (-8 + 2 * Wp * Wp) / a0;         //a1
                        TuneVals[iBqVars + 1] = (4 - 4 * Q * Wp + (Wp * Wp)) / a0; //a2
                        TuneVals[iBqVars + 2] = (Wp * Wp) / a0;                  //b0
                        TuneVals[iBqVars + 3] = (2 * Wp * Wp) / a0;              //b1
                        TuneVals[iBqVars + 4] = (Wp * Wp) / a0;                  //b2
                    } catch {
                    }
                    break;

                case "Notch":
                    try {
                        // Row 6 holds the notch frequency in Hz, row 7 Q and row 8 fs. qrp = fp /
                        // Q is used in both numerator and denominator.
                        fp = Convert.ToSingle(dgvTuning[1, 6].Value.ToString());
                        Q = Convert.ToSingle(dgvTuning[1, 7].Value.ToString());
                        fs = Convert.ToSingle(dgvTuning[1, 8].Value.ToString());
                        Period = TuneVals[iPeriod] * 1e-3f;

                        // Since 2/qrp·Wp2 equals 2·(2π·Q)·Period, the pole damping term is 2π·Q
                        // rad/s whatever fp is; Q = 10 gives about 62.8.
                        float qrp = fp / Q;
                        Wp2 = (float)(2 * Math.PI * fp * Period); //Wp2 is normalized.
                        // fs scales the zero damping only, so the gain at the notch is fs.
                        a0 = 4 + 2 / qrp * Wp2 + Wp2 * Wp2;
                        // a1 equals b1, and 1+a1+a2 and b0+b1+b2 both come to 4·Wp2²/a0, so the
                        // gain at zero frequency is 1 for any fs; RetrieveBiquad checks a1 = b1 to
                        // recognise this shape.
                        TuneVals[iBqVars + 0] = (-8 + 2 * Wp2 * Wp2) / a0;                 //a1
                        TuneVals[iBqVars + 1] = (4 - 2 / qrp * Wp2 + Wp2 * Wp2) / a0;      //a2
                        TuneVals[iBqVars + 2] = (4 + 2 * fs / qrp * Wp2 + Wp2 * Wp2) / a0; //b0
                        TuneVals[iBqVars + 3] = (-8 + 2 * Wp2 * Wp2) / a0;                 //b1
                        TuneVals[iBqVars + 4] = (4 - 2 * fs / qrp * Wp2 + Wp2 * Wp2) / a0; //b2
                    } catch {
                    }
                    break;

                case "Full Biquad":
                    try {
                        float fd, Qd;
                        float fn, Qn;

                        fd = Convert.ToSingle(dgvTuning[1, 6].Value.ToString());
                        Qd = Convert.ToSingle(dgvTuning[1, 7].Value.ToString());
                        fn = Convert.ToSingle(dgvTuning[1, 8].Value.ToString());
                        Qn = Convert.ToSingle(dgvTuning[1, 9].Value.ToString());
                        Period = TuneVals[iPeriod] * 1e-3f;
                        Wp = (float)(2 * Math.PI * fd * Period);
                        Wp2 = (float)(2 * Math.PI * fn * Period);
                        // g2 scales the numerator so its coefficient sum, 4·Wp²/a0, equals
                        // 1+a1+a2, giving unity gain at zero frequency; fd = 100 and fn = 200 give
                        // g2 = 0.25.
                        g2 = Wp * Wp / (Wp2 * Wp2);

                        a0 = 4 + 4 * Qd * Wp + Wp * Wp;
                        TuneVals[iBqVars + 0] = (-8 + 2 * Wp * Wp) / a0;                   //a1
                        TuneVals[iBqVars + 1] = (4 - 4 * Qd * Wp + Wp * Wp) / a0;          //a2
                        TuneVals[iBqVars + 2] = (4 + 4 * Qn * Wp2 + Wp2 * Wp2) / a0 * g2;  //b0
                        TuneVals[iBqVars + 3] = (-8 + 2 * Wp2 * Wp2) / a0 * g2;            //b1
                        TuneVals[iBqVars + 4] = (4 - 4 * Qn * Wp2 + Wp2 * Wp2) / a0 * g2;  //b2
                    } catch {
                    }
                    break;

                case "Native":
                    // Copies rows 6–10 straight into the coefficients; there is no try here, so a
                    // row that fails to parse throws out of SetBiquad to its caller.
                    for (i = 0; i <= 4; i++) {
                        TuneVals[iBqVars + i] = Convert.ToSingle(dgvTuning[1, 6 + i].Value.ToString());
                    }
                    break;
            }
        }

        /// <summary>
        /// Inverse of SetBiquad: from TuneVals[4..8] and the period it recomputes the parameter
        /// rows. It shows "?????" where the coefficients lack the shape the chosen type produces,
        /// and appends "??" where 1+a1+a2 and b0+b1+b2 differ by eps or more.
        /// </summary>
        private void RetrieveBiquad() {
            // Detached so these cell writes do not run SetBiquad and write back; removing a new
            // delegate works because delegates compare equal by target and method.
            dgvTuning.CellValueChanged -= new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvTuning_CellValueChanged);

            float eps = 0.000001f;
            bool IsCanonical;
            float b0, b1, b2, a1, a2, Period;
            switch (BiquadSelector) {
                case "Low-Pass":
                    #region
                    a1 = TuneVals[iBqVars + 0];
                    a2 = TuneVals[iBqVars + 1];
                    b0 = TuneVals[iBqVars + 2];
                    b1 = TuneVals[iBqVars + 3];
                    b2 = TuneVals[iBqVars + 4];
                    Period = (TuneVals[iPeriod]) * 1e-3f;

                    IsCanonical = true;
                    // A low-pass numerator has b0 = b2 = b1/2 within eps.
                    if (Math.Abs(b0 - b2) > eps) IsCanonical = false;
                    if (Math.Abs(b0 - b1 / 2) > eps) IsCanonical = false;

                    string fo = "?????";
                    string qs = "?????";
                    if (IsCanonical) {
                        IsCanonical = b1 != 0;
                        if (IsCanonical) {
                            // For SetBiquad's coefficients a1/b1 = 1 − 4/Wp², so e = 4/Wp², qu =
                            // Wp, and the next two lines give Q and fp. With the example a1 = 0,
                            // b1 = 2/3, a2 = 1/3: e = 1, qu = 2, qs = (2 − 0.5·2)/2 = 0.5, and a 1
                            // ms period gives fo ≈ 318.3.
                            double e = 1 - a1 / b1;
                            IsCanonical = e > 0;
                            if (IsCanonical) {
                                float qu = (float)(2 / Math.Sqrt(e));
                                qs = ((4 / qu - (a2 - a1 / 2) / b1 * qu) / 2).ToString("F3");
                                fo = (qu / Period / 2 / Math.PI).ToString("F1");
                            }
                        }
                    }

                    // When the shape is not recognised the strings are already "?????", so no "??"
                    // is added.
                    bool IsEpsilonCompliant = IsCanonical ? Math.Abs(1 + a1 + a2 - (b0 + b1 + b2)) < eps : true;
                    dgvTuning[1, 6].Value = fo + (IsEpsilonCompliant ? "" : "??");
                    dgvTuning[1, 7].Value = qs + (IsEpsilonCompliant ? "" : "??");
                    #endregion
                    break;

                case "Notch":
                    #region
                    a1 = TuneVals[iBqVars + 0];
                    a2 = TuneVals[iBqVars + 1];
                    b0 = TuneVals[iBqVars + 2];
                    b1 = TuneVals[iBqVars + 3];
                    b2 = TuneVals[iBqVars + 4];
                    Period = (TuneVals[iPeriod]) * 1e-3f;

                    IsCanonical = true;
                    if (Math.Abs(a1 - b1) > eps) IsCanonical = false;
                    string fn = "?????";
                    string qd = "?????";
                    string qn = "?????";

                    if (IsCanonical) {
                        // For a Notch from SetBiquad both sums equal 16/a0, whatever fs is, so r =
                        // rm rejects other coefficients.
                        float r = b0 + b2 - b1;
                        float rm = 1 + a2 - a1;
                        IsCanonical = Math.Abs(r) >= eps && Math.Abs(r - rm) <= eps;
                        if (IsCanonical) {
                            // r now equals a0, so a1·r + 8 = 2·Wp2² and the square root below
                            // recovers Wp2.
                            r = 16 / r;
                            var tanWpTs = a1 * r + 8;
                            IsCanonical = tanWpTs >= eps;
                            if (IsCanonical) {
                                tanWpTs = (float)Math.Sqrt(tanWpTs / 2);
                                float tanWzTs = (b0 - b2) * r;
                                float fNotch = (float)(tanWpTs / Period / 2 / Math.PI);
                                fn = fNotch.ToString("F1");
                                // (1 - a2)*r = 4*Wp2/qrp and tanWzTs = fs times that, so this
                                // yields Q and the next line yields fs, matching rows 7 and 8 as
                                // entered.
                                qd = (fNotch * (1 - a2) * r / tanWpTs / 4).ToString("F1");
                                qn = (tanWzTs / ((1 - a2) * r)).ToString("F2");
                            }
                        }
                    }

                    IsEpsilonCompliant = IsCanonical ? Math.Abs(1 + a1 + a2 - (b0 + b1 + b2)) < eps : true;
                    dgvTuning[1, 6].Value = fn + (IsEpsilonCompliant ? "" : "??");
                    dgvTuning[1, 7].Value = qd + (IsEpsilonCompliant ? "" : "??");
                    dgvTuning[1, 8].Value = qn + (IsEpsilonCompliant ? "" : "??");
                    #endregion
                    break;

                case "Full Biquad":
                    #region
                    a1 = TuneVals[iBqVars + 0];
                    a2 = TuneVals[iBqVars + 1];
                    b0 = TuneVals[iBqVars + 2];
                    b1 = TuneVals[iBqVars + 3];
                    b2 = TuneVals[iBqVars + 4];
                    Period = (TuneVals[iPeriod]) * 1e-3f;

                    IsCanonical = true;

                    string Fp = "?????";
                    string Fz = "?????";
                    string Qn = "?????";
                    string Qd = "?????";
                    if (IsCanonical) {
                        // As in the notch case, r becomes a0 and tanWpTs becomes Wp; b0+b2−b1
                        // times a0 is 16·g2, so the square root below gives Wp2 and then fn.
                        float r = 1 + a2 - a1;
                        IsCanonical = Math.Abs(r) >= eps;
                        if (IsCanonical) {
                            r = 16 / r;
                            var tanWpTs = a1 * r + 8;
                            IsCanonical = tanWpTs >= eps;
                            if (IsCanonical) {
                                tanWpTs = (float)Math.Sqrt(tanWpTs / 2);
                                float tanWzTs = (b0 + b2 - b1) * r;
                                IsCanonical = tanWzTs >= eps;
                                if (IsCanonical) {
                                    tanWzTs = (float)Math.Sqrt(16 * tanWpTs * tanWpTs / tanWzTs);
                                    Fp = (tanWpTs / Period / 2 / 3.1415927f).ToString("F1");
                                    Fz = (tanWzTs / Period / 2 / 3.1415927f).ToString("F1");
                                    // (1−a2)·a0 = 8·Qd·Wp, which yields Qd; (b0−b2)·a0 =
                                    // 8·Qn·Wp2·g2, which the next line turns back into Qn.
                                    Qd = ((1 - a2) * r / 8 / tanWpTs).ToString("F3");
                                    Qn = ((b0 - b2) * r * tanWzTs / 8 / (tanWpTs * tanWpTs)).ToString("F3");
                                }
                            }
                        }
                    }

                    IsEpsilonCompliant = IsCanonical ? Math.Abs(1 + a1 + a2 - (b0 + b1 + b2)) < eps : true;
                    dgvTuning[1, 6].Value = Fp + (IsEpsilonCompliant ? "" : "??");
                    dgvTuning[1, 7].Value = Qd + (IsEpsilonCompliant ? "" : "??");
                    dgvTuning[1, 8].Value = Fz + (IsEpsilonCompliant ? "" : "??");
                    dgvTuning[1, 9].Value = Qn + (IsEpsilonCompliant ? "" : "??");
                    #endregion
                    break;

                // Shows the raw coefficients, with no shape check.
                case "Native":
                    for (int i = 0; i < 5; i++) {
                        dgvTuning[1, 6 + i].Value = TuneVals[iBqVars + i].ToString();
                    }
                    break;
            }

            dgvTuning.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvTuning_CellValueChanged);
        }

        /// <summary>
        /// Runs on a pool thread until cancelled; it reports each read to
        /// bgPositionReader_ProgressChanged, which the designer enables with WorkerReportsProgress.
        /// </summary>
        private void bgPositionReader_DoWork(object sender, DoWorkEventArgs e) {
            BackgroundWorker worker = sender as BackgroundWorker;

            int count = 1;
            while (!worker.CancellationPending) {
                // String literals are interned, so every lock on this literal shares one object;
                // the worker's read and the UI handler, which may run Synchronize, never talk to
                // the controller at the same time, and the sleep is outside the lock.
                lock ("bgControlLoopReader") {
                    try {
                        float fPos = Form1.Comm.ReadVar((short)Compiler.Vars.FPOS);
                        // count starts at 1 and grows by 200 per read, passing 10000 after 50 reads
                        // (1 + 50*200 = 10001) and resetting to 0. The next read reports progress
                        // 1, so Synchronize runs about every 10 s and is skipped on the first
                        // read.
                        worker.ReportProgress(count == 0 ? 1 : 0, new float[] { fPos });
                    } catch {
                        // NaN marks a failed read for the UI handler.
                        worker.ReportProgress(0, new float[] { float.NaN });
                    }
                }
                System.Threading.Thread.Sleep(200);
                count += 200;
                if (count >= 10000) count = 0;
            }
        }

        /// <summary>
        /// A failed read disables txtFPos and skips Synchronize; a good one shows the position and
        /// synchronises when the worker flagged it with progress 1.
        /// </summary>
        private void bgPositionReader_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            lock ("bgControlLoopReader") {
                float[] pos = (float[])e.UserState;
                if (float.IsNaN(pos[0])) {
                    txtFPos.Enabled = false;
                } else {
                    txtFPos.Text = pos[0].ToString(FeedFormat);
                    txtFPos.Enabled = true;
                    if (e.ProgressPercentage == 1) {
                        Synchronize();
                    }
                }
            }
        }

        /// <summary>
        /// Convert.ToSingle throws on text that does not parse, before any command is sent.
        /// </summary>
        private void buttonMoveTo1_Click(object sender, System.EventArgs e) {
            float Pos = Convert.ToSingle(txtPos1.Text);
            // The literal is interned, so this lock shares one object with the one in
            // buttonBackAndForce_Click and any other lock on "bgStatusReader".
            lock ("bgStatusReader") {
                Form1.Comm.ExecuteCommand((byte)Communication.Command.Move, 0, Pos, true);
                Form1.ResetStatus();
            }
        }

        /// <summary>
        /// Unlike position 1, this move neither takes the "bgStatusReader" lock nor calls
        /// Form1.ResetStatus.
        /// </summary>
        private void buttonMoveTo2_Click(object sender, System.EventArgs e) {
            float Pos = Convert.ToSingle(txtPos2.Text);
            Form1.Comm.ExecuteCommand((byte)Communication.Command.Move, 0, Pos, true);
        }

        /// <summary>
        /// The same button starts the back-and-forth worker or, while it runs, asks it to stop.
        /// </summary>
        private void buttonBackAndForce_Click(object sender, System.EventArgs e) {
            if (!bgBackAndForce.IsBusy) {
                // All three fields are parsed before the button changes, so bad text throws and
                // leaves the button as it was; Params holds position 1, position 2 and the delay
                // in ms.
                float[] Params = { Convert.ToSingle(txtPos1.Text), Convert.ToSingle(txtPos2.Text), Convert.ToSingle(txtDelay.Text) };
                buttonBackAndForce.Text = "Stop";
                buttonBackAndForce.ForeColor = Color.Red;
                lock ("bgStatusReader") {
                    Form1.Comm.ExecuteCommand((byte)Communication.Command.Move, 0, Params[0], true);
                    Form1.ResetStatus();
                    // Sets bit value 8 in the local status copy, the same bit the worker polls on
                    // the controller, when there is a copy.
                    if (Status != null)
                        Status[0] |= 8u;
                }
                bgBackAndForce.RunWorkerAsync(Params);
            } else {
                bgBackAndForce.CancelAsync();
            }
        }

        public void ResetBackForce() {
            bgBackAndForce.CancelAsync();
        }

        /// <summary>
        /// Each pass waits until the controller's status bit 8 is clear, sleeps the delay, then
        /// moves to the other position. A failed read, a program-status upper half of 100 or more,
        /// or cancellation ends the worker, and returning raises RunWorkerCompleted.
        /// </summary>
        private void bgBackAndForce_DoWork(object sender, DoWorkEventArgs e) {
            BackgroundWorker worker = sender as BackgroundWorker;
            float[] Params = (float[])e.Argument;
            float[] data = null;

            uint[] StatUint = new uint[2];
            // k starts at 1 because the click already moved to Params[0]; k = 1 − k then
            // alternates 1, 0, 1.
            int k = 1;
            bool fail = false;
            while (!worker.CancellationPending) {
                while (!worker.CancellationPending) {
                    data = Form1.Comm.ReadVars(new short[] { (short)Compiler.Vars.Status, (short)Compiler.Vars.ProgStatus });
                    if (data == null) {
                        fail = true;
                        break;
                    }

                    // Copies the raw bytes of the two floats, so the status words keep their bit
                    // patterns rather than being converted as numbers.
                    Buffer.BlockCopy(data, 0, StatUint, 0, 8);
                    if ((StatUint[1] >> 16) >= 100) {
                        fail = true;
                        break;
                    }

                    if ((StatUint[0] & 8u) == 0)
                        break;
                    System.Threading.Thread.Sleep(50);
                }
                if (fail || worker.CancellationPending) return;
                // The delay is truncated to whole ms, so 200.7 waits 200.
                System.Threading.Thread.Sleep((int)Params[2]);
                if (fail || worker.CancellationPending) return;
                Form1.Comm.ExecuteCommand((byte)Communication.Command.Move, 0, Params[k], false);
                k = 1 - k;
            }
        }

        private void bgBackAndForce_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            buttonBackAndForce.Text = "Back-Force with Delay";
            buttonBackAndForce.ForeColor = Color.Black;
        }

        /// <summary>
        /// Attached only in Synchronize and RetrieveBiquad. Rows 0–3 write one gain, row 4 rewrites
        /// the enable bit, row 5 switches the filter type, and later rows recompute and write the
        /// coefficients.
        /// </summary>
        private void dgvTuning_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            if (e.RowIndex < nLoopVars) {
                // Text that does not parse is not written; the next Synchronize shows the
                // controller's value again.
                try {
                    TuneVals[e.RowIndex] = Convert.ToSingle(dgvTuning[1, e.RowIndex].Value.ToString());
                } catch {
                    return;
                }
                Form1.Comm.WriteVar(TuneVars[e.RowIndex], TuneVals[e.RowIndex]);
            } else if (e.RowIndex == nLoopVars) { // 4th Biquad Enable selection
                float[] Value = Form1.Comm.ReadVars(new short[] { (short)Compiler.Vars.Status });
                if (Value != null) {
                    // Reinterprets the float's bits as the flag word; a numeric conversion would
                    // turn a tiny bit pattern such as 0x1000 into 0.
                    uint Flags = BitConverter.ToUInt32(BitConverter.GetBytes(Value[0]), 0);
                    // Clears the biquad enable bit 0x1000 and bit 31 before the checkbox decides
                    // whether 0x1000 is set again.
                    Flags &= 0x7FFFEFFFu;
                    if (Convert.ToBoolean(dgvTuning[1, nLoopVars].FormattedValue)) Flags |= 0x1000;
                    Form1.Comm.ExecuteCommand((byte)Communication.Command.Config, 0, new double[] { (short)Compiler.Vars.Status, Flags }, true);
                }
            } else if (e.RowIndex == nLoopVars + 1) {   // Biquad Selection
                if (e.ColumnIndex == 1) {
                    // BuildDgvTuning adds nothing here, since the gain rows exist; RetrieveBiquad
                    // then fills the parameter rows for the new type.
                    BiquadSelector = dgvTuning[1, nLoopVars + 1].Value.ToString();
                    BuildDgvTuning();
                    RetrieveBiquad();
                    dgvTuning.FirstDisplayedScrollingRowIndex = iBqEnable;
                }
            } else {
                SetBiquad();
                // Writes five entries starting at index iBqVars of TuneVars and TuneVals, the
                // coefficient slots SetBiquad just filled.
                Form1.Comm.WriteVars(TuneVars, iBqVars, TuneVals, iBqVars, nLoopVars + 1);
            }
        }

        /// <summary>
        /// Commits at once for the enable and selector rows, so a checkbox or list change raises
        /// CellValueChanged immediately instead of when the cell is left.
        /// </summary>
        private void dgvTuning_CurrentCellDirtyStateChanged(object sender, EventArgs e) {
            if (dgvTuning.CurrentCell.RowIndex == (nLoopVars + 0) || dgvTuning.CurrentCell.RowIndex == (nLoopVars + 1)) {
                dgvTuning.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Handling DataError, even with no body, stops the grid from showing its default error
        /// dialog; the two biquad grids share this handler.
        /// </summary>
        private void dgvTuning_DataError(object sender, DataGridViewDataErrorEventArgs e) {
        }

        private void dgvTuning_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e) {
        }

        /// <summary>
        /// Sends the variable and scale of monitor row Channel (0 or 1) to the controller; header
        /// events carry row −1 and are ignored.
        /// </summary>
        private void UpdateMonitor(int Channel) {
            if (Channel < 0) return;
            if (dgvMonitor[0, Channel].Value == null) return;
            if (dgvMonitor[1, Channel].Value == null) return;

            DataGridViewComboBoxCell VarCell = dgvMonitor[0, Channel] as DataGridViewComboBoxCell;
            float Factor;
            string sFactor;
            try {
                sFactor = (string)dgvMonitor[1, Channel].Value;
                // TrimStart drops any leading run of spaces and x characters, so " xx2.5" becomes
                // "2.5".
                sFactor = sFactor.TrimStart(" x".ToCharArray());
                Factor = Convert.ToSingle(sFactor);
            } catch {
                Factor = 1.0f;
                // This write raises CellValueChanged again, which runs this method once more with
                // the value "1".
                dgvMonitor[1, Channel].Value = "1";
            }
            // An item's index maps into MonitorIds, as filled in InitDgvMonitor.
            int idx = VarCell.Items.IndexOf(VarCell.Value);
            if (idx >= 0) {
                // A negative id sends MonitorAddr with zeros instead of Monitor.
                idx = MonitorIds[idx];
                if (idx >= 0) {
                    Form1.Comm.ExecuteCommand((byte)Communication.Command.Monitor, 0, new double[] { Channel, idx, Factor }, true);
                } else {
                    Form1.Comm.ExecuteCommand((byte)Communication.Command.MonitorAddr, 0, new double[] { Channel, 0, 0 }, true);
                }
            } else {
                //Trying to enter hex address directly (experimental)
                try {
                    // Text that is not a list item is parsed as hexadecimal, so "1F00" becomes
                    // 7936; text that fails is replaced by "none".
                    UInt64 Addr = Convert.ToUInt64(VarCell.Value.ToString(), 16);
                    Form1.Comm.ExecuteCommand((byte)Communication.Command.MonitorAddr, 0, new double[] { Channel, Addr, Factor }, true);
                } catch {
                    VarCell.Value = "none";
                }
            }
        }

        private void dgvMonitor_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            UpdateMonitor(e.RowIndex);
        }

        /// <summary>
        /// Commits combo choices at once, so picking a variable raises CellValueChanged without
        /// leaving the cell.
        /// </summary>
        private void dgvMonitor_CurrentCellDirtyStateChanged(object sender, System.EventArgs e) {
            if (dgvMonitor.CurrentCellAddress.X == 0) {
                dgvMonitor.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// The grid reuses its editing controls, so each handler is removed before it is added to
        /// keep exactly one subscription.
        /// </summary>
        private void dgvMonitor_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e) {
            if (dgvMonitor.CurrentCell.ColumnIndex == 0) {
                ComboBox combo = e.Control as ComboBox;
                // DropDown lets free text be typed, which is how a hex address is entered.
                combo.DropDownStyle = ComboBoxStyle.DropDown;
                combo.KeyPress -= dgvMonitorVar_KeyPress;
                combo.KeyPress += dgvMonitorVar_KeyPress;
                combo.Validating -= dgvMonitorVar_Validating;
                combo.Validating += dgvMonitorVar_Validating;
            } else {
                TextBox tb = e.Control as TextBox;
                tb.KeyPress -= dgvMonitorFactor_KeyPress;
                tb.KeyPress += dgvMonitorFactor_KeyPress;
            }
        }

        /// <summary>
        /// Copies the typed text into the cell, so text that is not a list item is kept as the
        /// value.
        /// </summary>
        private void dgvMonitorVar_Validating(Object sender, System.ComponentModel.CancelEventArgs e) {
            ComboBox Control = sender as ComboBox;
            DataGridViewComboBoxCell VarCell = dgvMonitor[0, dgvMonitor.CurrentCell.RowIndex] as DataGridViewComboBoxCell;
            VarCell.Value = Control.Text;
            e.Cancel = false;
        }

        private void dgvMonitorVar_KeyPress(object sender, KeyPressEventArgs e) {
            // Upper-cases typed letters; Enter commits the edit and is swallowed.
            if (Char.IsLower(e.KeyChar)) e.KeyChar = Char.ToUpper(e.KeyChar);
            if (e.KeyChar.ToString() == "\r") {
                dgvMonitor.CommitEdit(DataGridViewDataErrorContexts.Commit);
                e.Handled = true;
            }
        }

        private void dgvMonitorFactor_KeyPress(object sender, KeyPressEventArgs e) {
            // Only digits, '.' and backspace get through, so a sign or an 'x' cannot be typed;
            // Enter is swallowed but still commits.
            e.Handled = !(Char.IsDigit(e.KeyChar) || e.KeyChar == '.' || e.KeyChar == '\b');
            if (e.KeyChar.ToString() == "\r") dgvMonitor.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// Only the displayed text changes: "2.5" and "x2.5" both show as "x2.5".
        /// </summary>
        private void dgvMonitor_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {
            if (e.ColumnIndex == 1 && e.Value != null) {
                string Factor = (string)e.Value;
                Factor = Factor.TrimStart(" x".ToCharArray());
                Factor = "x" + Factor;
                e.Value = Factor;
            }
        }

        private void dgvMonitor_DataError(object sender, DataGridViewDataErrorEventArgs e) {
        }

        /// <summary>
        /// Pulls every tuning, config and motion value from the controller into the grids and
        /// static arrays, detaching each grid's change handler around its writes and attaching it
        /// after. It also resends both monitor settings and updates FeedFormat.
        /// </summary>
        private void Synchronize() {

            UpdateMonitor(0);
            UpdateMonitor(1);

            dgvTuning.CellValueChanged -= new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvTuning_CellValueChanged);

            // If the read fails, an all-zero array as long as TuneVars is used, so both enable bits
            // read as clear.
            TuneVals = Form1.Comm.ReadVars(TuneVars);
            if (TuneVals == null)
                TuneVals = new float[TuneVars.Length];
            for (int i = 0; i < nLoopVars; i++) {
                dgvTuning[1, i].Value = TuneVals[i].ToString();
            }
            UInt32[] Flags = new UInt32[1];
            // The flag word sits at index 10, 40 bytes in; copying bytes keeps its bit pattern.
            Buffer.BlockCopy(TuneVals, 4 * iFlags, Flags, 0, 4);

            dgvTuning.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvTuning_CellValueChanged);
            // A grid being edited is not refreshed, so a value being typed is not overwritten;
            // biquad 1 uses index 4 and bit 0x1000, biquad 2 index 12 and bit 0x2000.
            if (dgvBiquad1.EditingControl == null)
                dgvBiquad1.SetBqFactors(TuneVals, iBqVars, TuneVals[iPeriod], (((Flags[0] & 0x1000) != 0)));
            if (dgvBiquad2.EditingControl == null)
                dgvBiquad2.SetBqFactors(TuneVals, iBq2Vars, TuneVals[iPeriod], (((Flags[0] & 0x2000) != 0)));

            dgvConfig.CellValueChanged -= new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvConfig_CellValueChanged);
            // A failed read leaves all config values zero, as for the tuning values.
            ConfVals = Form1.Comm.ReadVars(ConfVars);
            if (ConfVals == null) ConfVals = new float[ConfVars.Length];
            for (int i = 0; i < ConfVals.Length; i++) {
                dgvConfig[1, i].Value = ConfVals[i].ToString();
            }
            dgvConfig.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvConfig_CellValueChanged);

            dgvMotionPars.CellValueChanged -= new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvMotionPars_CellValueChanged);
            for (int i = 0; i < dgvMotionPars.Rows.Count; i++) {
                // A read that fails leaves the cell as it was.
                try {
                    dgvMotionPars[1, i].Value = Form1.Comm.ReadVar(MotionPars[i]).ToString();
                } catch {
                }
            }
            dgvMotionPars.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvMotionPars_CellValueChanged);

            //Update format to display TxtFPos
            float Res = ConfVals[0];
            // The first config value picks the decimals: 1 gives "F0", 0.01 gives "F2", and
            // anything below 0.00009 gives "F5".
            FeedFormat = (Res >= 0.9) ? "F0" :
                        (Res >= 0.09) ? "F1" :
                        (Res >= 0.009) ? "F2" :
                        (Res >= 0.0009) ? "F3" :
                        (Res >= 0.00009) ? "F4" : "F5";
        }

        private void dgvMotionPars_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            float Var;
            // Text that does not parse is not written, as in the tuning grid.
            try {
                Var = Convert.ToSingle(dgvMotionPars[1, e.RowIndex].Value.ToString());
            } catch {
                return;
            }
            Form1.Comm.WriteVar(MotionPars[e.RowIndex], Var);
        }

        /// <summary>
        /// Keys 1 and 2 call the move handlers with null arguments, which they do not use.
        /// </summary>
        private void FormServoTuning_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.D1 || e.KeyCode == Keys.NumPad1) {
                buttonMoveTo1_Click(sender, null);
            } else if (e.KeyCode == Keys.D2 || e.KeyCode == Keys.NumPad2) {
                buttonMoveTo2_Click(sender, null);
            }
        }

        /// <summary>
        /// Builds the flag word from zero, not from the controller's value, so only the four bits
        /// set here survive. It stores the word in TuneVals[iFlags] and sends it.
        /// </summary>
        private void WriteFlags() {
            UInt32[] Flags = { 0 };
            if (Convert.ToBoolean(dgvConfig[1, 0].FormattedValue)) Flags[0] |= 1 << 19;
            if (Convert.ToBoolean(dgvConfig[1, 1].FormattedValue)) Flags[0] |= 1 << 18;
            // The bits are 0x80000 for row 0, 0x40000 for row 1, 0x10000 when row 2 reads "Low",
            // and 0x1000 for the biquad enable.
            if (dgvConfig[1, 2].Value.ToString() == "Low") Flags[0] |= 01 << 16;
            if (Convert.ToBoolean(dgvTuning[1, iBqEnable].FormattedValue)) Flags[0] |= 0x1000;
            Buffer.BlockCopy(Flags, 0, TuneVals, 4 * iFlags, 4);
            Form1.Comm.ExecuteCommand((byte)Communication.Command.Config, 0, new double[] { (short)Compiler.Vars.Status, Flags[0] }, true);
        }

        /// <summary>
        /// Attached only in Synchronize, after ConfVals is filled; text that does not parse is not
        /// written.
        /// </summary>
        private void dgvConfig_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            int i = e.RowIndex;
            try {
                ConfVals[i] = Convert.ToSingle(dgvConfig[1, i].Value.ToString());
            } catch {
                // Text that does not parse is not written, as in the tuning grid.
                return;
            }
            Form1.Comm.WriteVar(ConfVars[i], ConfVals[i]);
        }

        private void dgvConfig_CurrentCellDirtyStateChanged(object sender, EventArgs e) {
        }

        /// <summary>
        /// The first non-null status after a null one runs Synchronize before the new status is
        /// stored.
        /// </summary>
        public void StatusChanged(UInt32[] aStatus) {
            if (aStatus != null)
                if (Status == null) {
                    Synchronize();
                }
            Status = aStatus;
        }

        #region BIQUAD_STUFF
        private void timer1_Tick(object sender, EventArgs e) {
        }

        /// <summary>
        /// TagByRow tells the row kind: 1 is the enable cell, 2 the type cell, and any other row is
        /// a filter parameter.
        /// </summary>
        private void dgvBiquad1_bqCellValueChanged(object sender, DataGridViewCellEventArgs e) {
            if (dgvBiquad1.TagByRow(e.RowIndex) == 1) { // Enable Field
                float[] Value = Form1.Comm.ReadVars(new short[] { (short)Compiler.Vars.Status });
                if (Value != null) {
                    UInt32 Flags = BitConverter.ToUInt32(BitConverter.GetBytes(Value[0]), 0);
                    Flags &= 0x7FFFEFFFu;
                    if (dgvBiquad1.GetEnable()) Flags |= 0x1000;
                    // Stores the new flag word's bits in TuneVals so the type branch below reads
                    // the current enable state.
                    TuneVals[iFlags] = BitConverter.ToSingle(BitConverter.GetBytes(Flags), 0);
                    Form1.Comm.ExecuteCommand((byte)Communication.Command.Config, 0, new double[] { (short)Compiler.Vars.Status, Flags }, true);
                }
            } else if (dgvBiquad1.TagByRow(e.RowIndex) == 2) { // Type Field
                // After the type changes, the grid is redrawn from the current coefficients and
                // enable bit.
                dgvBiquad1.SetBqType();
                if (TuneVals != null) {
                    UInt32 Flags = BitConverter.ToUInt32(BitConverter.GetBytes(TuneVals[iFlags]), 0);
                    dgvBiquad1.SetBqFactors(TuneVals, iBqVars, TuneVals[iPeriod], ((Flags & 0x1000) != 0));
                }
            } else { // Eventually, one of Params has been modified.
                if (TuneVals == null) return;
                // GetBqFactors fills TuneVals[4..8] from the grid, and those five values are then
                // written.
                dgvBiquad1.GetBqFactors(ref TuneVals, iBqVars, TuneVals[iPeriod]);
                Form1.Comm.WriteVars(TuneVars, iBqVars, TuneVals, iBqVars, 5);
            }
        }

        /// <summary>
        /// Same as the biquad 1 handler, but with bit 0x2000 and coefficients from index 12.
        /// </summary>
        private void dgvBiquad2_bqCellValueChanged(object sender, DataGridViewCellEventArgs e) {
            if (dgvBiquad2.TagByRow(e.RowIndex) == 1) { // Enable Field
                float[] Value = Form1.Comm.ReadVars(new short[] { (short)Compiler.Vars.Status });
                if (Value != null) {
                    UInt32 Flags = BitConverter.ToUInt32(BitConverter.GetBytes(Value[0]), 0);
                    // Clears bit 0x2000 and bit 31 before the checkbox decides whether 0x2000 is
                    // set again.
                    Flags &= 0x7FFFDFFFu;
                    if (dgvBiquad2.GetEnable()) Flags |= 0x2000;
                    TuneVals[iFlags] = BitConverter.ToSingle(BitConverter.GetBytes(Flags), 0);
                    Form1.Comm.ExecuteCommand((byte)Communication.Command.Config, 0, new double[] { (short)Compiler.Vars.Status, Flags }, true);
                }
            } else if (dgvBiquad2.TagByRow(e.RowIndex) == 2) { // Type Field
                dgvBiquad2.SetBqType();
                if (TuneVals != null) {
                    UInt32 Flags = BitConverter.ToUInt32(BitConverter.GetBytes(TuneVals[iFlags]), 0);
                    dgvBiquad2.SetBqFactors(TuneVals, iBq2Vars, TuneVals[iPeriod], ((Flags & 0x2000) != 0));
                }
            } else { // Eventually, one of Params has been modified.
                if (TuneVals == null) return;
                dgvBiquad2.GetBqFactors(ref TuneVals, iBq2Vars, TuneVals[iPeriod]);
                Form1.Comm.WriteVars(TuneVars, iBq2Vars, TuneVals, iBq2Vars, 5);
            }
        }
        #endregion

    }
}
