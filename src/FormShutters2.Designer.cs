namespace LorriLix
{
    partial class FormShutters2
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormShutters2));
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBoxLsDim1 = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.textBoxTsDim1 = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.textBoxAIN1 = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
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
            this.buttonShutter1Pos2 = new System.Windows.Forms.Button();
            this.buttonShutter1Pos1 = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.textBoxLsDim2 = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.textBoxTsDim2 = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.textBoxAIN3 = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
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
            this.buttonShutter2Pos2 = new System.Windows.Forms.Button();
            this.buttonShutter2Pos1 = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panel3 = new System.Windows.Forms.Panel();
            this.checkBoxOpenLoop1 = new System.Windows.Forms.CheckBox();
            this.label19 = new System.Windows.Forms.Label();
            this.textBoxOpenLoopPwm1 = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.textBoxOpenLoopTime1 = new System.Windows.Forms.TextBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.textBoxOpenLoopTime2 = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.textBoxOpenLoopPwm2 = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.checkBoxOpenLoop2 = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.textBoxLsDim1);
            this.panel1.Controls.Add(this.label14);
            this.panel1.Controls.Add(this.textBoxTsDim1);
            this.panel1.Controls.Add(this.label13);
            this.panel1.Controls.Add(this.textBoxAIN1);
            this.panel1.Controls.Add(this.label17);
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
            this.panel1.Controls.Add(this.buttonShutter1Pos2);
            this.panel1.Controls.Add(this.buttonShutter1Pos1);
            this.panel1.Location = new System.Drawing.Point(22, 26);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(168, 369);
            this.panel1.TabIndex = 0;
            // 
            // textBoxLsDim1
            // 
            this.textBoxLsDim1.Location = new System.Drawing.Point(57, 333);
            this.textBoxLsDim1.Name = "textBoxLsDim1";
            this.textBoxLsDim1.Size = new System.Drawing.Size(96, 20);
            this.textBoxLsDim1.TabIndex = 5;
            this.textBoxLsDim1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTsDim1_KeyPress);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(14, 336);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(36, 13);
            this.label14.TabIndex = 4;
            this.label14.Text = "LsDim";
            // 
            // textBoxTsDim1
            // 
            this.textBoxTsDim1.Location = new System.Drawing.Point(57, 309);
            this.textBoxTsDim1.Name = "textBoxTsDim1";
            this.textBoxTsDim1.Size = new System.Drawing.Size(96, 20);
            this.textBoxTsDim1.TabIndex = 3;
            this.textBoxTsDim1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTsDim1_KeyPress);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(14, 312);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(37, 13);
            this.label13.TabIndex = 2;
            this.label13.Text = "TsDim";
            // 
            // textBoxAIN1
            // 
            this.textBoxAIN1.Location = new System.Drawing.Point(57, 282);
            this.textBoxAIN1.Name = "textBoxAIN1";
            this.textBoxAIN1.Size = new System.Drawing.Size(96, 20);
            this.textBoxAIN1.TabIndex = 1;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(14, 285);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(31, 13);
            this.label17.TabIndex = 1;
            this.label17.Text = "AIN1";
            // 
            // textBoxAIN0
            // 
            this.textBoxAIN0.Location = new System.Drawing.Point(57, 256);
            this.textBoxAIN0.Name = "textBoxAIN0";
            this.textBoxAIN0.Size = new System.Drawing.Size(96, 20);
            this.textBoxAIN0.TabIndex = 1;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(14, 259);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(31, 13);
            this.label9.TabIndex = 1;
            this.label9.Text = "AIN0";
            // 
            // textBoxLsLevel1
            // 
            this.textBoxLsLevel1.Location = new System.Drawing.Point(57, 224);
            this.textBoxLsLevel1.Name = "textBoxLsLevel1";
            this.textBoxLsLevel1.Size = new System.Drawing.Size(96, 20);
            this.textBoxLsLevel1.TabIndex = 1;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(14, 227);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(44, 13);
            this.label11.TabIndex = 1;
            this.label11.Text = "LsLevel";
            // 
            // textBoxTsPos1
            // 
            this.textBoxTsPos1.Location = new System.Drawing.Point(57, 198);
            this.textBoxTsPos1.Name = "textBoxTsPos1";
            this.textBoxTsPos1.Size = new System.Drawing.Size(96, 20);
            this.textBoxTsPos1.TabIndex = 1;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(14, 201);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(37, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "TsPos";
            // 
            // textBoxResultShutter1
            // 
            this.textBoxResultShutter1.Location = new System.Drawing.Point(57, 163);
            this.textBoxResultShutter1.Name = "textBoxResultShutter1";
            this.textBoxResultShutter1.Size = new System.Drawing.Size(96, 20);
            this.textBoxResultShutter1.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 166);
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
            this.textBoxStateShutter1.Location = new System.Drawing.Point(57, 88);
            this.textBoxStateShutter1.Name = "textBoxStateShutter1";
            this.textBoxStateShutter1.Size = new System.Drawing.Size(96, 20);
            this.textBoxStateShutter1.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 91);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "State";
            // 
            // buttonCalibrateShutter1
            // 
            this.buttonCalibrateShutter1.Location = new System.Drawing.Point(13, 125);
            this.buttonCalibrateShutter1.Name = "buttonCalibrateShutter1";
            this.buttonCalibrateShutter1.Size = new System.Drawing.Size(140, 23);
            this.buttonCalibrateShutter1.TabIndex = 1;
            this.buttonCalibrateShutter1.Text = "Calibrate";
            this.buttonCalibrateShutter1.UseVisualStyleBackColor = true;
            this.buttonCalibrateShutter1.Click += new System.EventHandler(this.buttonShutter_Click);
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
            this.panel2.Controls.Add(this.textBoxLsDim2);
            this.panel2.Controls.Add(this.label15);
            this.panel2.Controls.Add(this.textBoxTsDim2);
            this.panel2.Controls.Add(this.label16);
            this.panel2.Controls.Add(this.textBoxAIN3);
            this.panel2.Controls.Add(this.label18);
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
            this.panel2.Controls.Add(this.buttonShutter2Pos2);
            this.panel2.Controls.Add(this.buttonShutter2Pos1);
            this.panel2.Location = new System.Drawing.Point(196, 26);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(168, 369);
            this.panel2.TabIndex = 0;
            // 
            // textBoxLsDim2
            // 
            this.textBoxLsDim2.Location = new System.Drawing.Point(56, 333);
            this.textBoxLsDim2.Name = "textBoxLsDim2";
            this.textBoxLsDim2.Size = new System.Drawing.Size(96, 20);
            this.textBoxLsDim2.TabIndex = 9;
            this.textBoxLsDim2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTsDim1_KeyPress);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(13, 336);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(36, 13);
            this.label15.TabIndex = 8;
            this.label15.Text = "LsDim";
            // 
            // textBoxTsDim2
            // 
            this.textBoxTsDim2.Location = new System.Drawing.Point(56, 309);
            this.textBoxTsDim2.Name = "textBoxTsDim2";
            this.textBoxTsDim2.Size = new System.Drawing.Size(96, 20);
            this.textBoxTsDim2.TabIndex = 7;
            this.textBoxTsDim2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTsDim1_KeyPress);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(13, 312);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(37, 13);
            this.label16.TabIndex = 6;
            this.label16.Text = "TsDim";
            // 
            // textBoxAIN3
            // 
            this.textBoxAIN3.Location = new System.Drawing.Point(56, 282);
            this.textBoxAIN3.Name = "textBoxAIN3";
            this.textBoxAIN3.Size = new System.Drawing.Size(96, 20);
            this.textBoxAIN3.TabIndex = 1;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(13, 285);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(31, 13);
            this.label18.TabIndex = 1;
            this.label18.Text = "AIN3";
            // 
            // textBoxAIN2
            // 
            this.textBoxAIN2.Location = new System.Drawing.Point(56, 256);
            this.textBoxAIN2.Name = "textBoxAIN2";
            this.textBoxAIN2.Size = new System.Drawing.Size(96, 20);
            this.textBoxAIN2.TabIndex = 1;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(13, 259);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(31, 13);
            this.label10.TabIndex = 1;
            this.label10.Text = "AIN2";
            // 
            // textBoxLsLevel2
            // 
            this.textBoxLsLevel2.Location = new System.Drawing.Point(56, 224);
            this.textBoxLsLevel2.Name = "textBoxLsLevel2";
            this.textBoxLsLevel2.Size = new System.Drawing.Size(96, 20);
            this.textBoxLsLevel2.TabIndex = 1;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(13, 227);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(44, 13);
            this.label12.TabIndex = 1;
            this.label12.Text = "LsLevel";
            // 
            // textBoxTsPos2
            // 
            this.textBoxTsPos2.Location = new System.Drawing.Point(56, 198);
            this.textBoxTsPos2.Name = "textBoxTsPos2";
            this.textBoxTsPos2.Size = new System.Drawing.Size(96, 20);
            this.textBoxTsPos2.TabIndex = 1;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(13, 201);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(37, 13);
            this.label8.TabIndex = 1;
            this.label8.Text = "TsPos";
            // 
            // textBoxResultShutter2
            // 
            this.textBoxResultShutter2.Location = new System.Drawing.Point(56, 163);
            this.textBoxResultShutter2.Name = "textBoxResultShutter2";
            this.textBoxResultShutter2.Size = new System.Drawing.Size(96, 20);
            this.textBoxResultShutter2.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 166);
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
            this.textBoxStateShutter2.Location = new System.Drawing.Point(56, 88);
            this.textBoxStateShutter2.Name = "textBoxStateShutter2";
            this.textBoxStateShutter2.Size = new System.Drawing.Size(96, 20);
            this.textBoxStateShutter2.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(13, 91);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(32, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "State";
            // 
            // buttonCalibrateShutter2
            // 
            this.buttonCalibrateShutter2.Location = new System.Drawing.Point(12, 125);
            this.buttonCalibrateShutter2.Name = "buttonCalibrateShutter2";
            this.buttonCalibrateShutter2.Size = new System.Drawing.Size(140, 23);
            this.buttonCalibrateShutter2.TabIndex = 1;
            this.buttonCalibrateShutter2.Text = "Calibrate";
            this.buttonCalibrateShutter2.UseVisualStyleBackColor = true;
            this.buttonCalibrateShutter2.Click += new System.EventHandler(this.buttonShutter_Click);
            // 
            // buttonShutter2Pos2
            // 
            this.buttonShutter2Pos2.Location = new System.Drawing.Point(12, 52);
            this.buttonShutter2Pos2.Name = "buttonShutter2Pos2";
            this.buttonShutter2Pos2.Size = new System.Drawing.Size(140, 23);
            this.buttonShutter2Pos2.TabIndex = 1;
            this.buttonShutter2Pos2.Text = "Open (2)";
            this.buttonShutter2Pos2.UseVisualStyleBackColor = true;
            this.buttonShutter2Pos2.Click += new System.EventHandler(this.buttonShutter_Click);
            // 
            // buttonShutter2Pos1
            // 
            this.buttonShutter2Pos1.Location = new System.Drawing.Point(12, 23);
            this.buttonShutter2Pos1.Name = "buttonShutter2Pos1";
            this.buttonShutter2Pos1.Size = new System.Drawing.Size(140, 23);
            this.buttonShutter2Pos1.TabIndex = 1;
            this.buttonShutter2Pos1.Text = "Close (1)";
            this.buttonShutter2Pos1.UseVisualStyleBackColor = true;
            this.buttonShutter2Pos1.Click += new System.EventHandler(this.buttonShutter_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel3.Controls.Add(this.textBoxOpenLoopTime1);
            this.panel3.Controls.Add(this.label20);
            this.panel3.Controls.Add(this.textBoxOpenLoopPwm1);
            this.panel3.Controls.Add(this.label19);
            this.panel3.Controls.Add(this.checkBoxOpenLoop1);
            this.panel3.Location = new System.Drawing.Point(22, 399);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(168, 93);
            this.panel3.TabIndex = 1;
            // 
            // checkBoxOpenLoop1
            // 
            this.checkBoxOpenLoop1.AutoSize = true;
            this.checkBoxOpenLoop1.Location = new System.Drawing.Point(19, 12);
            this.checkBoxOpenLoop1.Name = "checkBoxOpenLoop1";
            this.checkBoxOpenLoop1.Size = new System.Drawing.Size(121, 17);
            this.checkBoxOpenLoop1.TabIndex = 2;
            this.checkBoxOpenLoop1.Text = "Open Loop Enabled";
            this.checkBoxOpenLoop1.UseVisualStyleBackColor = true;
            this.checkBoxOpenLoop1.CheckedChanged += new System.EventHandler(this.checkBoxOpenLoop1_CheckedChanged);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(16, 38);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(34, 13);
            this.label19.TabIndex = 4;
            this.label19.Text = "PWM";
            // 
            // textBoxOpenLoopPwm1
            // 
            this.textBoxOpenLoopPwm1.Location = new System.Drawing.Point(59, 35);
            this.textBoxOpenLoopPwm1.Name = "textBoxOpenLoopPwm1";
            this.textBoxOpenLoopPwm1.Size = new System.Drawing.Size(96, 20);
            this.textBoxOpenLoopPwm1.TabIndex = 5;
            this.textBoxOpenLoopPwm1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTsDim1_KeyPress);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(16, 64);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(30, 13);
            this.label20.TabIndex = 4;
            this.label20.Text = "Time";
            // 
            // textBoxOpenLoopTime1
            // 
            this.textBoxOpenLoopTime1.Location = new System.Drawing.Point(59, 61);
            this.textBoxOpenLoopTime1.Name = "textBoxOpenLoopTime1";
            this.textBoxOpenLoopTime1.Size = new System.Drawing.Size(96, 20);
            this.textBoxOpenLoopTime1.TabIndex = 5;
            this.textBoxOpenLoopTime1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTsDim1_KeyPress);
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel4.Controls.Add(this.textBoxOpenLoopTime2);
            this.panel4.Controls.Add(this.label21);
            this.panel4.Controls.Add(this.textBoxOpenLoopPwm2);
            this.panel4.Controls.Add(this.label22);
            this.panel4.Controls.Add(this.checkBoxOpenLoop2);
            this.panel4.Location = new System.Drawing.Point(196, 399);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(168, 93);
            this.panel4.TabIndex = 1;
            // 
            // textBoxOpenLoopTime2
            // 
            this.textBoxOpenLoopTime2.Location = new System.Drawing.Point(59, 61);
            this.textBoxOpenLoopTime2.Name = "textBoxOpenLoopTime2";
            this.textBoxOpenLoopTime2.Size = new System.Drawing.Size(96, 20);
            this.textBoxOpenLoopTime2.TabIndex = 5;
            this.textBoxOpenLoopTime2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTsDim1_KeyPress);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(16, 64);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(30, 13);
            this.label21.TabIndex = 4;
            this.label21.Text = "Time";
            // 
            // textBoxOpenLoopPwm2
            // 
            this.textBoxOpenLoopPwm2.Location = new System.Drawing.Point(59, 35);
            this.textBoxOpenLoopPwm2.Name = "textBoxOpenLoopPwm2";
            this.textBoxOpenLoopPwm2.Size = new System.Drawing.Size(96, 20);
            this.textBoxOpenLoopPwm2.TabIndex = 5;
            this.textBoxOpenLoopPwm2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxTsDim1_KeyPress);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(16, 38);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(34, 13);
            this.label22.TabIndex = 4;
            this.label22.Text = "PWM";
            // 
            // checkBoxOpenLoop2
            // 
            this.checkBoxOpenLoop2.AutoSize = true;
            this.checkBoxOpenLoop2.Location = new System.Drawing.Point(19, 12);
            this.checkBoxOpenLoop2.Name = "checkBoxOpenLoop2";
            this.checkBoxOpenLoop2.Size = new System.Drawing.Size(121, 17);
            this.checkBoxOpenLoop2.TabIndex = 2;
            this.checkBoxOpenLoop2.Text = "Open Loop Enabled";
            this.checkBoxOpenLoop2.UseVisualStyleBackColor = true;
            this.checkBoxOpenLoop2.CheckedChanged += new System.EventHandler(this.checkBoxOpenLoop2_CheckedChanged);
            // 
            // FormShutters2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(387, 498);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormShutters2";
            this.Text = "Shutters2";
            this.Load += new System.EventHandler(this.Shutters_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonShutter1Pos1;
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
        private System.Windows.Forms.TextBox textBoxLsDim1;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox textBoxTsDim1;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox textBoxLsDim2;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox textBoxTsDim2;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox textBoxAIN1;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox textBoxAIN3;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TextBox textBoxOpenLoopTime1;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox textBoxOpenLoopPwm1;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.CheckBox checkBoxOpenLoop1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.TextBox textBoxOpenLoopTime2;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox textBoxOpenLoopPwm2;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.CheckBox checkBoxOpenLoop2;
    }
}
