/*
 * Shows sixteen analog input readings and their fault flags in a read-only grid that refreshes
 * every 200 ms. On load, a DataTable with one row per input is built and bound to the grid. Each
 * timer tick reads the sixteen input variables plus one status variable through Form1.Comm and
 * writes the values and per-input fault bits into that table.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace LorriLix
{
    public class AnalogInputs : Form
    {
        /// <summary>
        /// Sets the row count and both loop bounds, and is also the index of the status word in the
        /// array read each tick.
        /// </summary>
        private const int numAins = 16;

        private DataGridView dgvAin;
        private Timer timer1;
        private DataTable tblAin;
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            dgvAin = new DataGridView();
            timer1 = new Timer(components);
            ((ISupportInitialize)dgvAin).BeginInit();
            this.SuspendLayout();
            // 
            // dgvAin
            // 
            dgvAin.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvAin.Location = new Point(12, 12);
            dgvAin.Name = "dgvAin";
            dgvAin.ReadOnly = true;
            dgvAin.Size = new Size(323, 362);
            dgvAin.TabIndex = 0;
            // 
            // timer1
            // 
            timer1.Enabled = true;
            timer1.Interval = 200;
            timer1.Tick += new EventHandler(timer1_Tick);
            // 
            // AnalogInputs
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(348, 386);
            this.Controls.Add(dgvAin);
            this.Name = "AnalogInputs";
            this.Text = "AnalogInputs";
            this.Load += new EventHandler(AnalogInputs_Load);
            ((ISupportInitialize)dgvAin).EndInit();
            this.ResumeLayout(false);
        }

        public AnalogInputs()
        {
            InitializeComponent();
        }

        private void AnalogInputs_Load(object sender, EventArgs e)
        {
            tblAin = new DataTable();
            tblAin.Columns.Add("Name", typeof(string));
            tblAin.Columns.Add("Value", typeof(float));
            tblAin.Columns.Add("Fault", typeof(bool));
            for (int i = 0; i < numAins; i++)
                tblAin.Rows.Add("AIN" + i.ToString(), 0, false);

            dgvAin.DataSource = tblAin;

            dgvAin.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            // Gives the Name column the header background so the names read as row labels.
            dgvAin.Columns[0].DefaultCellStyle.BackColor = dgvAin.ColumnHeadersDefaultCellStyle.BackColor;
            dgvAin.Columns[0].ReadOnly = true;
            dgvAin.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvAin.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            // G7 shows up to seven significant digits, about the precision a float holds.
            dgvAin.Columns[1].DefaultCellStyle.Format = "G7";
            dgvAin.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvAin.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvAin.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        }

        /// <summary>
        /// Order matters: entry i fills row i, and the trailing AinStatus entry comes back at
        /// vars[numAins].
        /// </summary>
        static short[] AinId = new short[] {
                (short)Compiler.Vars.AIN0, (short)Compiler.Vars.AIN1, (short)Compiler.Vars.AIN2, (short)Compiler.Vars.AIN3,
                (short)Compiler.Vars.AIN4, (short)Compiler.Vars.AIN5, (short)Compiler.Vars.AIN6, (short)Compiler.Vars.AIN7,
                (short)Compiler.Vars.AIN8, (short)Compiler.Vars.AIN9, (short)Compiler.Vars.AIN10, (short)Compiler.Vars.AIN11,
                (short)Compiler.Vars.AIN12, (short)Compiler.Vars.AIN13, (short)Compiler.Vars.AIN14, (short)Compiler.Vars.AIN15,
                (short)Compiler.Vars.AinStatus
        };

        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                // Any exception is swallowed by the empty catch, so a failed read leaves the
                // previous values on screen.
                float[] vars = Form1.Comm.ReadVars(AinId, Communication.ErrorOption.NoMessage);

                for (int i = 0; i < numAins; i++)
                    tblAin.Rows[i][1] = vars[i];
                // Reinterprets the float's raw bits as an integer rather than converting its
                // value; for example 0x0000000A flags AIN1 and AIN3.
                uint faultWord = BitConverter.ToUInt32(BitConverter.GetBytes(vars[numAins]), 0);
                for (int i = 0; i < numAins; i++)
                    tblAin.Rows[i][2] = (faultWord & (1 << i)) == 0 ? false : true;

            }
            catch { }
        }
    }
}
