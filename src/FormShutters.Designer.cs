namespace LorriLix
{
    partial class FormShutters
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormShutters));
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBoxAIN0 = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxLsLevel1 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.textBoxTsPos1 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxResultShutter1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxStateShutter1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonCalibrateShutter1 = new System.Windows.Forms.Button();
            this.buttonShutter1Pos3 = new System.Windows.Forms.Button();
            this.buttonShutter1Pos2 = new System.Windows.Forms.Button();
            this.buttonShutter1Pos1 = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.textBoxAIN2 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxLsLevel2 = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.textBoxTsPos2 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxResultShutter2 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxStateShutter2 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.buttonCalibrateShutter2 = new System.Windows.Forms.Button();
            this.buttonShutter2Pos3 = new System.Windows.Forms.Button();
            this.buttonShutter2Pos2 = new System.Windows.Forms.Button();
            this.buttonShutter2Pos1 = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.textBoxAIN0);
            this.panel1.Controls.Add(this.label9);
            this.panel1.Controls.Add(this.textBoxLsLevel1);
            this.panel1.Controls.Add(this.label11);
            this.panel1.Controls.Add(this.textBoxTsPos1);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.textBoxResultShutter1);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.textBoxStateShutter1);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.buttonCalibrateShutter1);
            this.panel1.Controls.Add(this.buttonShutter1Pos3);
            this.panel1.Controls.Add(this.buttonShutter1Pos2);
            this.panel1.Controls.Add(this.buttonShutter1Pos1);
            this.panel1.Location = new System.Drawing.Point(22, 26);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(168, 387);
            this.panel1.TabIndex = 0;
            // 
            // textBoxAIN0
            // 
            this.textBoxAIN0.Location = new System.Drawing.Point(57, 304);
            this.textBoxAIN0.Name = "textBoxAIN0";
            this.textBoxAIN0.Size = new System.Drawing.Size(96, 20);
            this.textBoxAIN0.TabIndex = 1;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(14, 307);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(31, 13);
            this.label9.TabIndex = 1;
            this.label9.Text = "AIN0";
            // 
            // textBoxLsLevel1
            // 
            this.textBoxLsLevel1.Location = new System.Drawing.Point(57, 253);
            this.textBoxLsLevel1.Name = "textBoxLsLevel1";
            this.textBoxLsLevel1.Size = new System.Drawing.Size(96, 20);
            this.textBoxLsLevel1.TabIndex = 1;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(14, 256);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(44, 13);
            this.label11.TabIndex = 1;
            this.label11.Text = "LsLevel";
            // 
            // textBoxTsPos1
            // 
            this.textBoxTsPos1.Location = new System.Drawing.Point(57, 227);
            this.textBoxTsPos1.Name = "textBoxTsPos1";
            this.textBoxTsPos1.Size = new System.Drawing.Size(96, 20);
            this.textBoxTsPos1.TabIndex = 1;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(14, 230);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(37, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "TsPos";
            // 
            // textBoxResultShutter1
            // 
            this.textBoxResultShutter1.Location = new System.Drawing.Point(57, 192);
            this.textBoxResultShutter1.Name = "textBoxResultShutter1";
            this.textBoxResultShutter1.Size = new System.Drawing.Size(96, 20);
            this.textBoxResultShutter1.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 195);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(37, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Result";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(14, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(30, 13);
            this.label7.TabIndex = 1;
            this.label7.Text = "NUC";
            // 
            // textBoxStateShutter1
            // 
            this.textBoxStateShutter1.Location = new System.Drawing.Point(57, 117);
            this.textBoxStateShutter1.Name = "textBoxStateShutter1";
            this.textBoxStateShutter1.Size = new System.Drawing.Size(96, 20);
            this.textBoxStateShutter1.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 120);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "State";
            // 
            // buttonCalibrateShutter1
            // 
            this.buttonCalibrateShutter1.Location = new System.Drawing.Point(13, 154);
            this.buttonCalibrateShutter1.Name = "buttonCalibrateShutter1";
            this.buttonCalibrateShutter1.Size = new System.Drawing.Size(140, 23);
            this.buttonCalibrateShutter1.TabIndex = 1;
            this.buttonCalibrateShutter1.Text = "Calibrate";
            this.buttonCalibrateShutter1.UseVisualStyleBackColor = true;
            this.buttonCalibrateShutter1.Click += new System.EventHandler(this.buttonShutter_Click);
            // 
            // buttonShutter1Pos3
            // 
            this.buttonShutter1Pos3.Enabled = false;
            this.buttonShutter1Pos3.Location = new System.Drawing.Point(13, 81);
            this.buttonShutter1Pos3.Name = "buttonShutter1Pos3";
            this.buttonShutter1Pos3.Size = new System.Drawing.Size(140, 23);
            this.buttonShutter1Pos3.TabIndex = 1;
            this.buttonShutter1Pos3.Text = "Apperture (3)";
            this.buttonShutter1Pos3.UseVisualStyleBackColor = true;
            this.buttonShutter1Pos3.Visible = false;
            this.buttonShutter1Pos3.Click += new System.EventHandler(this.buttonShutter_Click);
            // 
            // buttonShutter1Pos2
            // 
            this.buttonShutter1Pos2.Location = new System.Drawing.Point(13, 52);
            this.buttonShutter1Pos2.Name = "buttonShutter1Pos2";
            this.buttonShutter1Pos2.Size = new System.Drawing.Size(140, 23);
            this.buttonShutter1Pos2.TabIndex = 1;
            this.buttonShutter1Pos2.Text = "Open (2)";
            this.buttonShutter1Pos2.UseVisualStyleBackColor = true;
            this.buttonShutter1Pos2.Click += new System.EventHandler(this.buttonShutter_Click);
            // 
            // buttonShutter1Pos1
            // 
            this.buttonShutter1Pos1.Location = new System.Drawing.Point(13, 23);
            this.buttonShutter1Pos1.Name = "buttonShutter1Pos1";
            this.buttonShutter1Pos1.Size = new System.Drawing.Size(140, 23);
            this.buttonShutter1Pos1.TabIndex = 1;
            this.buttonShutter1Pos1.Text = "Close (1)";
            this.buttonShutter1Pos1.UseVisualStyleBackColor = true;
            this.buttonShutter1Pos1.Click += new System.EventHandler(this.buttonShutter_Click);
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Controls.Add(this.textBoxAIN2);
            this.panel2.Controls.Add(this.label10);
            this.panel2.Controls.Add(this.textBoxLsLevel2);
            this.panel2.Controls.Add(this.label12);
            this.panel2.Controls.Add(this.textBoxTsPos2);
            this.panel2.Controls.Add(this.label8);
            this.panel2.Controls.Add(this.textBoxResultShutter2);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.label6);
            this.panel2.Controls.Add(this.textBoxStateShutter2);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Controls.Add(this.buttonCalibrateShutter2);
            this.panel2.Controls.Add(this.buttonShutter2Pos3);
            this.panel2.Controls.Add(this.buttonShutter2Pos2);
            this.panel2.Controls.Add(this.buttonShutter2Pos1);
            this.panel2.Location = new System.Drawing.Point(196, 26);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(168, 387);
            this.panel2.TabIndex = 0;
            // 
            // textBoxAIN2
            // 
            this.textBoxAIN2.Location = new System.Drawing.Point(56, 304);
            this.textBoxAIN2.Name = "textBoxAIN2";
            this.textBoxAIN2.Size = new System.Drawing.Size(96, 20);
            this.textBoxAIN2.TabIndex = 1;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(13, 307);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(31, 13);
            this.label10.TabIndex = 1;
            this.label10.Text = "AIN2";
            // 
            // textBoxLsLevel2
            // 
            this.textBoxLsLevel2.Location = new System.Drawing.Point(56, 253);
            this.textBoxLsLevel2.Name = "textBoxLsLevel2";
            this.textBoxLsLevel2.Size = new System.Drawing.Size(96, 20);
            this.textBoxLsLevel2.TabIndex = 1;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(13, 256);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(44, 13);
            this.label12.TabIndex = 1;
            this.label12.Text = "LsLevel";
            // 
            // textBoxTsPos2
            // 
            this.textBoxTsPos2.Location = new System.Drawing.Point(56, 227);
            this.textBoxTsPos2.Name = "textBoxTsPos2";
            this.textBoxTsPos2.Size = new System.Drawing.Size(96, 20);
            this.textBoxTsPos2.TabIndex = 1;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(13, 230);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(37, 13);
            this.label8.TabIndex = 1;
            this.label8.Text = "TsPos";
            // 
            // textBoxResultShutter2
            // 
            this.textBoxResultShutter2.Location = new System.Drawing.Point(56, 192);
            this.textBoxResultShutter2.Name = "textBoxResultShutter2";
            this.textBoxResultShutter2.Size = new System.Drawing.Size(96, 20);
            this.textBoxResultShutter2.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 195);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Result";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(13, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(22, 13);
            this.label6.TabIndex = 1;
            this.label6.Text = "HT";
            // 
            // textBoxStateShutter2
            // 
            this.textBoxStateShutter2.Location = new System.Drawing.Point(56, 117);
            this.textBoxStateShutter2.Name = "textBoxStateShutter2";
            this.textBoxStateShutter2.Size = new System.Drawing.Size(96, 20);
            this.textBoxStateShutter2.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(13, 120);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(32, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "State";
            // 
            // buttonCalibrateShutter2
            // 
            this.buttonCalibrateShutter2.Location = new System.Drawing.Point(12, 154);
            this.buttonCalibrateShutter2.Name = "buttonCalibrateShutter2";
            this.buttonCalibrateShutter2.Size = new System.Drawing.Size(140, 23);
            this.buttonCalibrateShutter2.TabIndex = 1;
            this.buttonCalibrateShutter2.Text = "Calibrate";
            this.buttonCalibrateShutter2.UseVisualStyleBackColor = true;
            this.buttonCalibrateShutter2.Click += new System.EventHandler(this.buttonShutter_Click);
            // 
            // buttonShutter2Pos3
            // 
            this.buttonShutter2Pos3.Location = new System.Drawing.Point(12, 81);
            this.buttonShutter2Pos3.Name = "buttonShutter2Pos3";
            this.buttonShutter2Pos3.Size = new System.Drawing.Size(140, 23);
            this.buttonShutter2Pos3.TabIndex = 1;
            this.buttonShutter2Pos3.Text = "Open (3)";
            this.buttonShutter2Pos3.UseVisualStyleBackColor = true;
            this.buttonShutter2Pos3.Click += new System.EventHandler(this.buttonShutter_Click);
            // 
            // buttonShutter2Pos2
            // 
            this.buttonShutter2Pos2.Location = new System.Drawing.Point(12, 52);
            this.buttonShutter2Pos2.Name = "buttonShutter2Pos2";
            this.buttonShutter2Pos2.Size = new System.Drawing.Size(140, 23);
            this.buttonShutter2Pos2.TabIndex = 1;
            this.buttonShutter2Pos2.Text = "Close (2)";
            this.buttonShutter2Pos2.UseVisualStyleBackColor = true;
            this.buttonShutter2Pos2.Click += new System.EventHandler(this.buttonShutter_Click);
            // 
            // buttonShutter2Pos1
            // 
            this.buttonShutter2Pos1.Location = new System.Drawing.Point(12, 23);
            this.buttonShutter2Pos1.Name = "buttonShutter2Pos1";
            this.buttonShutter2Pos1.Size = new System.Drawing.Size(140, 23);
            this.buttonShutter2Pos1.TabIndex = 1;
            this.buttonShutter2Pos1.Text = "Apperture (1)";
            this.buttonShutter2Pos1.UseVisualStyleBackColor = true;
            this.buttonShutter2Pos1.Click += new System.EventHandler(this.buttonShutter_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FormShutters
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(387, 425);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormShutters";
            this.Text = "Shutters";
            this.Load += new System.EventHandler(this.Shutters_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonShutter1Pos1;
        private System.Windows.Forms.Button buttonShutter1Pos3;
        private System.Windows.Forms.Button buttonShutter1Pos2;
        private System.Windows.Forms.TextBox textBoxStateShutter1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonCalibrateShutter1;
        private System.Windows.Forms.TextBox textBoxResultShutter1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox textBoxResultShutter2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBoxStateShutter2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button buttonCalibrateShutter2;
        private System.Windows.Forms.Button buttonShutter2Pos3;
        private System.Windows.Forms.Button buttonShutter2Pos2;
        private System.Windows.Forms.Button buttonShutter2Pos1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.TextBox textBoxTsPos1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxTsPos2;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textBoxAIN0;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox textBoxAIN2;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox textBoxLsLevel1;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox textBoxLsLevel2;
        private System.Windows.Forms.Label label12;
    }
}
