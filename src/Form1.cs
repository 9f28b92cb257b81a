using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace LorriLix
{
	/// <summary>
	/// The main window: connects to the controller, polls its status for the tool windows, and
	/// holds the motion script that is compiled into the controller and read back.
	/// </summary>
	public partial class Form1 : Form
	{
		public static Communication Comm = new Communication();
		private static AutoResetEvent StatusRequest = new AutoResetEvent(false);
		private string PortName;

		public Form1(string aPortName)
		{
			InitializeComponent();
			PortName = aPortName;
		}

		/// <summary>
		/// Makes the status reader read the status words again at once.
		/// </summary>
		public static void ResetStatus()
		{
			StatusRequest.Set();
		}

		private static void ShowError(Exception ex)
		{
			MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		private void Form1_Load(object sender, EventArgs e)
		{
			try
			{
				if (PortName != null)
				{
					Comm.comname = PortName;
					Comm.ReopenPort();
				}
				else
					Comm.FindSerialPort();
			}
			catch (Exception ex)
			{
				ShowError(ex);
			}
			Text = "LorriLix - " + (Comm.IsOpen() ? Communication.port.PortName : "no controller connected");
			bgStatusReader.RunWorkerAsync();
		}

		private void Form1_FormClosed(object sender, FormClosedEventArgs e)
		{
			bgStatusReader.CancelAsync();
			ResetStatus();
		}

		#region Status
		private static int StatusUpdatePeriod()
		{
			return Math.Min(FormOpenLoop.StatusUpdatePeriod, Math.Min(FormPositionLoop.StatusUpdatePeriod, FormServoTuning.StatusUpdatePeriod));
		}

		/// <summary>
		/// Reads the status words 900 and 901 as raw bits, null when the read fails. The period is
		/// looked up again while waiting, so a window that opens shortens the wait at once.
		/// </summary>
		private void bgStatusReader_DoWork(object sender, DoWorkEventArgs e)
		{
			while (!bgStatusReader.CancellationPending)
			{
				uint[] Status = null;
				lock ("bgStatusReader")
				{
					float[] v = Comm.ReadVars(new short[] { (short)Compiler.Vars.Status, (short)Compiler.Vars.ProgStatus }, Communication.ErrorOption.NoMessage);
					if (v != null)
					{
						Status = new uint[2];
						Buffer.BlockCopy(v, 0, Status, 0, 8);
					}
				}
				bgStatusReader.ReportProgress(0, Status);
				Stopwatch w = Stopwatch.StartNew();
				while (!bgStatusReader.CancellationPending && w.ElapsedMilliseconds < StatusUpdatePeriod() && !StatusRequest.WaitOne(10))
				{
				}
			}
		}

		private void bgStatusReader_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			uint[] Status = (uint[])e.UserState;
			foreach (Form f in OwnedForms)
			{
				if (f is FormOpenLoop)
					((FormOpenLoop)f).StatusChanged(Status);
				else if (f is FormPositionLoop)
					((FormPositionLoop)f).StatusChanged(Status);
				else if (f is FormServoTuning)
					((FormServoTuning)f).StatusChanged(Status);
			}
		}
		#endregion Status

		#region Tools
		private void openLoopToolStripMenuItem_Click(object sender, EventArgs e)
		{
			new FormOpenLoop().Show(this);
		}

		private void positionLoopToolStripMenuItem_Click(object sender, EventArgs e)
		{
			new FormPositionLoop().Show(this);
		}

		private void servoTuningToolStripMenuItem_Click(object sender, EventArgs e)
		{
			new FormServoTuning().Show(this);
		}

		private void analogInputsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			new AnalogInputs().Show(this);
		}

		private void shuttersToolStripMenuItem_Click(object sender, EventArgs e)
		{
			new FormShutters().Show(this);
		}

		private void shutters2ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			new FormShutters2().Show(this);
		}
		#endregion Tools

		#region Controller
		private void infoToolStripMenuItem_Click(object sender, EventArgs e)
		{
			byte[] Version = new byte[4];
			UInt32 Serial = 0;
			byte[] Application = new byte[2];
			try
			{
				Comm.ControllerVersion(ref Version, ref Serial, ref Application);
				MessageBox.Show("Version " + string.Join(".", Version) + "\r\nSerial number " + Serial
					+ "\r\nApplication " + Application[0] + "." + Application[1], "Controller");
			}
			catch (Exception ex)
			{
				ShowError(ex);
			}
		}

		private void serialNumberToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (FormSetSerialNumber f = new FormSetSerialNumber())
				f.ShowDialog(this);
		}

		private void saveToFlashToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Comm.ExecuteCommand((byte)Communication.Command.SaveFlash, 0, new double[] { Comm.I2cAddr, 90 }, true);
		}

		private void restoreFromFlashToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Comm.RestoreFromFlash();
		}

		private void killToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Comm.ExecuteCommand((byte)Communication.Command.Kill, 0, null, true);
			foreach (Form f in OwnedForms)
			{
				if (f is FormPositionLoop)
					((FormPositionLoop)f).ResetBackForce();
				else if (f is FormServoTuning)
					((FormServoTuning)f).ResetBackForce();
			}
		}
		#endregion Controller

		#region Program
		/// <summary>
		/// A compile error names its 1-based line in Data["Line"]; that line is selected so it can
		/// be mended, and nothing is sent. A few errors, such as a hex number out of range, name
		/// no line.
		/// </summary>
		private void downloadToolStripMenuItem_Click(object sender, EventArgs e)
		{
			byte[] Code;
			try
			{
				Code = Compiler.Compile(textProgram.Text);
			}
			catch (Exception ex)
			{
				if (ex.Data["Line"] is int)
				{
					int Line = (int)ex.Data["Line"] - 1;
					int Start = textProgram.GetFirstCharIndexFromLine(Line);
					if (Start >= 0)
						textProgram.Select(Start, textProgram.Lines[Line].Length);
				}
				MessageBox.Show(ex.Message, "Compile error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				textProgram.Focus();
				return;
			}
			try
			{
				Comm.WriteProgram(Code);
			}
			catch (Exception ex)
			{
				ShowError(ex);
			}
		}

		private void uploadToolStripMenuItem_Click(object sender, EventArgs e)
		{
			byte[] Code = Comm.ReadProgram();
			if (Code == null)
			{
				MessageBox.Show("Cannot read the program", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			try
			{
				textProgram.Text = Decompiler.Decompile(Code, Comm.I2cAddr);
			}
			catch (Exception ex)
			{
				ShowError(ex);
			}
		}

		private void runToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Comm.ExecuteCommand((byte)Communication.Command.ExecuteProgram, 0, null, true);
		}

		private void stopToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Comm.ExecuteCommand((byte)Communication.Command.StopProgram, 0, null, true);
		}
		#endregion Program

		#region Flash
		private void exportS19ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog d = new SaveFileDialog())
			{
				d.Filter = "S19 files (*.s19)|*.s19|All files (*.*)|*.*";
				if (d.ShowDialog(this) == DialogResult.OK)
					ExportS19(d.FileName);
			}
		}

		private void importS19ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog d = new OpenFileDialog())
			{
				d.Filter = "S19 files (*.s19)|*.s19|All files (*.*)|*.*";
				if (d.ShowDialog(this) == DialogResult.OK)
					ImportS19(d.FileName);
			}
		}

		internal void ExportS19(string FileName)
		{
			byte[] Flash = Comm.ReadFlash((byte)FlashData.targetPiccoloFlash);
			if (Flash == null)
				return;
			try
			{
				File.WriteAllText(FileName, FlashData.EncodeS19(Flash, FlashData.targetPiccoloFlash, 0));
			}
			catch (Exception ex)
			{
				ShowError(ex);
			}
		}

		/// <summary>
		/// The image must pass FlashData.ValidateFlash before the area that the file names is
		/// erased; Communication shows the message of a step that fails.
		/// </summary>
		internal void ImportS19(string FileName)
		{
			try
			{
				uint Target, StartAddr;
				byte[] Flash = FlashData.DecodeS19(File.ReadAllLines(FileName), out Target, out StartAddr);
				if (!FlashData.ValidateFlash(Flash))
					throw new InvalidOperationException("The flash image does not validate");
				byte Area = (byte)Target;
				if (Comm.EraseFlash(Area) != null && Comm.WriteFlash(Area, Flash) != null)
					Comm.ValidateFlash(Area);
			}
			catch (Exception ex)
			{
				ShowError(ex);
			}
		}
		#endregion Flash
	}
}
