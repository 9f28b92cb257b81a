/*
 * Shows an axis's position, status and safety inputs from the controller behind Form1.Comm, lets
 * the user edit its configuration in a grid and drive it in open loop. A background worker reads
 * feedback position, status and safety status about every 200 ms and reports each read to the UI
 * thread, where the display is updated only for bits that changed. Roughly every 10 s, and after a
 * read that returned null, the report asks for Synchronize, which rereads the configuration
 * variables into the grid. Grid edits reach WriteValues through CellValueChanged, and Synchronize
 * detaches that handler while filling the grid so its own updates are not written back. The text
 * box, track bar and zero button all send their open-loop value through ProcessOLC.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LorriLix
{
	public partial class FormOpenLoop : Form
	{
		/// <summary>
		/// Row order is fixed: rows 0-1 are check boxes, row 2 is the drive mode, rows 3-5 are
		/// safety inputs and rows 6-10 are float parameters.
		/// </summary>
		private string[] dgvConfigLines = { "Inverse Drive Output", "Inverse Feedback", "Drive Mode",
			"Negative Limit Switch", "Positive Limit Switch", "Emergency Stop", "ENR", "DOFFS", "DOL", "MTL", "UHR" };
		private string FeedFormat;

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

		public FormOpenLoop()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Only iStatus, iSafetyDisable and iSafetyInvert index iConfVals; iENR is the offset of
		/// the float parameters within ConfVars.
		/// </summary>
		private const int iStatus = 0;
		private const int iSafetyDisable = 1;
		private const int iSafetyInvert = 2;
		private const int iENR = 3;
		private const int iDOFFS = 4;
		private const int iDOL = 5;

		private void FormOpenLoop_Load(object sender, EventArgs e)
		{
			foreach (var DGVline in dgvConfigLines)
				dgvConfig.Rows.Add(new object[] { DGVline, "" });

			for (int i = 0; i < 2; i++)
			{
				var cb = new DataGridViewCheckBoxCell();
				dgvConfig[1, i] = cb;
				dgvConfig[1, i].Value = false;
			}

			var dgvcb = new DataGridViewComboBoxCell();
			dgvcb.Items.AddRange(DriveModes);
			dgvcb.Value = DriveModes[0];
			dgvConfig[1, 2] = dgvcb;

			for (int i = 3; i < 6; i++)
			{
				dgvcb = new DataGridViewComboBoxCell();
				dgvcb.Items.AddRange(new object[] { "Disable", "Active Low", "Active High" });
				dgvcb.Value = "Active Low";
				dgvConfig[1, i] = dgvcb;
			}


			bgPositionReader.RunWorkerAsync();
			StatusUpdatePeriod = 200;
		}
		public static int StatusUpdatePeriod = 100000;
		/// <summary>
		/// The first three entries are read as raw uint bits into iConfVals and the last five as
		/// floats into fConfVals, so grid row 6+k maps to ConfVars[3+k].
		/// </summary>
		private static short[] ConfVars = new short[] {
				(short)Compiler.Vars.Status, (short)Compiler.Vars.SafetyDisable, (short)Compiler.Vars.SafetyInvert, (short)Compiler.Vars.ENR,
				(short)Compiler.Vars.DOFFS, (short)Compiler.Vars.DOL, (short)Compiler.Vars.MTL, (short)Compiler.Vars.UHR
		};
		private static uint[] iConfVals = new uint[3];
		private static float[] fConfVals = new float[5];

		private string[] DriveModes = { "Normal", "Linear (AB5)" };

		private void FormOpenLoop_FormClosed(object sender, FormClosedEventArgs e)
		{
			StatusUpdatePeriod = 100000;
			// Messages are pumped while waiting, so reports the worker has already queued can
			// still be handled before the owner is focused.
			bgPositionReader.CancelAsync();
			while (bgPositionReader.IsBusy)
				Application.DoEvents();
			if (!Owner.IsDisposed)
				Owner.Focus();
		}

		private uint[] Status = null;
		private float[] bgStatus = null;
		/// <summary>
		/// count == 0 marks a report that also asks for Synchronize: count grows by 200 per pass
		/// and wraps at 10000, so that is every 50th pass.
		/// </summary>
		private void bgPositionReader_DoWork(object sender, DoWorkEventArgs e)
		{
			int count = 0;
			while (!bgPositionReader.CancellationPending)
			{
				// This lock is shared with ProgressChanged.
				lock ("bgOpenLoopReader")
				{
					if (bgStatus == null)
						count = 0;
					short[] aVar = new short[] { (short)Compiler.Vars.FPOS, (short)Compiler.Vars.Status, (short)Compiler.Vars.SafetyStatus };
					var s = Form1.Comm.ReadVars(aVar);
					bgStatus = s;
					bgPositionReader.ReportProgress(count == 0 ? 1 : 0, s);
				}
				System.Threading.Thread.Sleep(200);
				count += 200;
				if (count >= 10000)
					count = 0;
			}
		}
		private uint[] lastStatus = null;
		private void bgPositionReader_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			lock ("bgOpenLoopReader")
			{
				float[] stat = e.UserState as float[];
				if (stat == null)
				{
					txtFPos.Enabled = false;
					lastStatus = null;
				}
				else
				{
					txtFPos.Text = stat[0].ToString(FeedFormat);
					txtFPos.Enabled = true;
					uint[] now = new uint[2];
					// The Status and SafetyStatus floats (bytes 4-11) are reinterpreted bit for
					// bit as uints, not converted.
					System.Buffer.BlockCopy(stat, 4, now, 0, 8);


					// When there is no previous status, every bit counts as changed, so every
					// indicator is drawn on the first report.
					uint change0 = lastStatus == null ? uint.MaxValue : now[0] ^ lastStatus[0];
					uint change1 = lastStatus == null ? uint.MaxValue : now[1] ^ lastStatus[1];

					lastStatus = now;

					// Bit 256 of Status enables the open-loop controls; when it clears, the slider
					// and text are reset to 0 on screen only.
					if ((change0 & 256) != 0)
					{
						TrackBarOLC.BackColor = Label__100.BackColor = Label_0.BackColor = Label_100.BackColor =
						(now[0] & 256) != 0 ? System.Drawing.SystemColors.ButtonHighlight : System.Drawing.SystemColors.Control;
						if ((now[0] & 256) == 0)
						{
							TrackBarOLC.Value = 0;
							TextBoxOLC.Text = "0";
						}
					}


					// Each of the SafetyStatus bits 0-3 selects image 0 when clear and image 1
					// when set.
					if ((change1 & 0x1/*NL*/) != 0)
						pictureBoxNL.Image = imageList1.Images[(now[1] & 0x1) == 0 ? 0 : 1];
					if ((change1 & 0x2/*PL*/) != 0)
						pictureBoxPL.Image = imageList1.Images[(now[1] & 0x2) == 0 ? 0 : 1];
					if ((change1 & 0x4/*Emerg*/) != 0)
						pictureBoxEmerg.Image = imageList1.Images[(now[1] & 0x4) == 0 ? 0 : 1];
					if ((change1 & 0x8/*MNC*/) != 0)
						pictureBoxMNC.Image = imageList1.Images[(now[1] & 0x8) == 0 ? 0 : 1];

					if (e.ProgressPercentage == 1)
					{
						Synchronize();
					}

				}
			}
		}

		private void Synchronize()
		{
			var s = Form1.Comm.ReadVars(ConfVars);
			// When the read fails, the cached values are zeroed but the grid keeps its last
			// contents.
			if (s == null)
			{
				Array.Clear(iConfVals, 0, iConfVals.Length);
				Array.Clear(fConfVals, 0, fConfVals.Length);
			}
			else
			{
				System.Buffer.BlockCopy(s, 0, iConfVals, 0, 4 * iConfVals.Length);
				System.Buffer.BlockCopy(s, 4 * iConfVals.Length, fConfVals, 0, 4 * fConfVals.Length);
				dgvConfig.CellValueChanged -= this.dgvConfig_CellValueChanged;
				dgvConfig[1, 0].Value = (iConfVals[iStatus] & 0x80000) != 0;
				dgvConfig[1, 1].Value = (iConfVals[iStatus] & 0x40000) != 0;
				// Bit 0x10000 set means Normal; WriteValues uses the same mapping.
				dgvConfig[1, 2].Value = (iConfVals[iStatus] & 0x10000) != 0 ? DriveModes[0] : DriveModes[1];
				// j steps 1, 2, 4 for rows 3, 4, 5; a set disable bit wins, otherwise a set invert
				// bit means Active Low.
				for (int i = 3, j = 1; i < 6; i++, j <<= 1)
				{
					dgvConfig[1, i].Value = (iConfVals[iSafetyDisable] & j) != 0 ? "Disable" :
						(iConfVals[iSafetyInvert] & j) != 0 ? "Active Low" : "Active High";
				}
				for (int i = 0; i < fConfVals.Length; i++)
				{
					dgvConfig[1, 6 + i].Value = fConfVals[i].ToString();
				}

				float V = fConfVals[0];
				// The position format follows ENR; for example V = 0.05 fails 0.9 and 0.09 but
				// passes 0.009, giving "F2".
				FeedFormat = V >= 0.9 ? "F0" : V >= 0.09 ? "F1" : V >= 0.009 ? "F2" : V >= 0.0009 ? "F3" : V >= 0.00009 ? "F4" : "F5";

				pictureBoxMNC.Visible = labelMNC.Visible = (iConfVals[iStatus] & 0x20000/*MNotConnected*/) != 0;

				dgvConfig.CellValueChanged += this.dgvConfig_CellValueChanged;

			}
		}

		private void FormOpenLoop_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode.ToString() == "1")
			{
			}
			else if (e.KeyCode.ToString() == "2")
			{
			}
		}

		/// <summary>
		/// n is the grid row: rows 0-2 rewrite the Status bits, rows 3-5 both safety masks and rows
		/// 6-10 one float parameter.
		/// </summary>
		private void WriteValues(int n)
		{
			if (n >= 0 && n < 3)
			{
				var s = Form1.Comm.ReadVars(new short[] { (short)Compiler.Vars.Status });
				if (s != null)
				{
					// The float's bytes are reinterpreted as a uint to recover the status bits.
					uint p = BitConverter.ToUInt32(BitConverter.GetBytes(s[0]), 0);
					// This clears the three bits the grid controls (0x80000, 0x40000, 0x10000) and
					// bit 31, and keeps the others, including 0x20000.
					p &= 0x7FF2FFFFU;
					if (Convert.ToBoolean(dgvConfig[1, 0].FormattedValue))
						p |= 0x80000;
					if (Convert.ToBoolean(dgvConfig[1, 1].FormattedValue))
						p |= 0x40000;
					if (dgvConfig[1, 2].Value.ToString() == DriveModes[0])
						p |= (0x10000);

					iConfVals[iStatus] = p;
					Form1.Comm.ExecuteCommand((byte)Communication.Command.Config, 0, new double[] { (short)Compiler.Vars.Status, p }, true);
				}
			}
			if (n >= 3 && n < 6)
			{
				uint[] v = new uint[2];
				// v[0] collects disable bits and v[1] invert bits; Active High sets neither.
				for (int i = 3, j = 1; i < 6; i++, j <<= 1)
				{
					if (dgvConfig[1, i].Value.ToString() == "Disable")
						v[0] |= (uint)j;
					else if (dgvConfig[1, i].Value.ToString() == "Active Low")
						v[1] |= (uint)j;
				}
				Buffer.BlockCopy(v, 0, iConfVals, iSafetyDisable * 4, 2 * 4);
				{
					Form1.Comm.ExecuteCommand((byte)Communication.Command.Config, 0, new double[] { (short)Compiler.Vars.SafetyDisable, iConfVals[iSafetyDisable] }, true);
					Form1.Comm.ExecuteCommand((byte)Communication.Command.Config, 0, new double[] { (short)Compiler.Vars.SafetyInvert, iConfVals[iSafetyInvert] }, true);
				}
			}
			if (n >= 6)
			{
				float v;
				// Text that does not parse is not written; the next Synchronize shows the
				// controller's value again.
				try
				{
					v = Convert.ToSingle(dgvConfig[1, n].Value.ToString());
				}
				catch
				{
					return;
				}
				// For example, row 8 (DOL) writes ConfVars[8 - 6 + 3], which is DOL.
				Form1.Comm.WriteVar(ConfVars[n - 6 + iENR], v);
			}
		}

		private void dgvConfig_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			int n = e.RowIndex;
			WriteValues(n);
		}

		private void dgvConfig_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			// Check box and combo box rows commit at once so CellValueChanged fires without
			// leaving the cell; text rows 6+ commit when editing ends.
			if (dgvConfig.CurrentCell.RowIndex < 6)
				dgvConfig.CommitEdit(DataGridViewDataErrorContexts.Commit);
		}

		private void ProcessOLC(float V)
		{
			// The value is clamped to ±100 and the slider holds tenths, so 12.34 becomes slider
			// value 123.
			if (V > 100)
				V = 100;
			if (V < -100)
				V = -100;
			TextBoxOLC.Text = "" + V;
			TrackBarOLC.Value = (int)(V * 10);
			Form1.Comm.ExecuteCommand((byte)Communication.Command.OpenLoop, 0, V, true);
		}

		private void TextBoxOLC_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Only digits, sign, point and control keys get through; Enter parses the text, and
			// text that does not parse sends 0.
			e.Handled = !((char.IsDigit(e.KeyChar) | (e.KeyChar == '+') | (e.KeyChar == '-') | (e.KeyChar == '.') | char.IsControl(e.KeyChar)));
			if (e.KeyChar.ToString() == "\r")
				try
				{
					ProcessOLC(Convert.ToSingle(TextBoxOLC.Text));
				}
				catch
				{
					ProcessOLC(0);
				}
		}

		private void TrackBarOLC_Scroll(object sender, EventArgs e)
		{
			ProcessOLC(TrackBarOLC.Value / 10f);
		}

		private void ButtonZeroOLC_Click(object sender, EventArgs e)
		{
			ProcessOLC(0);
		}

		public void StatusChanged(uint[] aStatus)
		{
			if (aStatus != null)
			{
				// Only the first non-null status after a null one triggers Synchronize.
				if (Status == null)
				{
					Synchronize();
				}
			}
			Status = aStatus;
		}
	}
}
