namespace LorriLix {
    partial class FormSetSerialNumber {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.textInstruction = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textPart = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textSerial = new System.Windows.Forms.TextBox();
            this.buttonStore = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textInstruction
            // 
            this.textInstruction.Location = new System.Drawing.Point(12, 12);
            this.textInstruction.Multiline = true;
            this.textInstruction.Name = "textInstruction";
            this.textInstruction.ReadOnly = true;
            this.textInstruction.Size = new System.Drawing.Size(512, 158);
            this.textInstruction.TabIndex = 0;
            this.textInstruction.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 209);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(98, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Part Number";
            // 
            // textPart
            // 
            this.textPart.Location = new System.Drawing.Point(135, 206);
            this.textPart.Name = "textPart";
            this.textPart.Size = new System.Drawing.Size(389, 26);
            this.textPart.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 257);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(109, 20);
            this.label2.TabIndex = 0;
            this.label2.Text = "Serial Number";
            // 
            // textSerial
            // 
            this.textSerial.Location = new System.Drawing.Point(135, 254);
            this.textSerial.Name = "textSerial";
            this.textSerial.Size = new System.Drawing.Size(389, 26);
            this.textSerial.TabIndex = 2;
            // 
            // buttonStore
            // 
            this.buttonStore.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonStore.Location = new System.Drawing.Point(112, 340);
            this.buttonStore.Name = "buttonStore";
            this.buttonStore.Size = new System.Drawing.Size(151, 30);
            this.buttonStore.TabIndex = 3;
            this.buttonStore.Text = "Store";
            this.buttonStore.UseVisualStyleBackColor = true;
            this.buttonStore.Click += new System.EventHandler(this.buttonStore_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(269, 340);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(151, 30);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // FormSetSerialNumber
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(536, 419);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonStore);
            this.Controls.Add(this.textSerial);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textPart);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textInstruction);
            this.Name = "FormSetSerialNumber";
            this.Text = "Set Part/Serial Number";
            this.Load += new System.EventHandler(this.SetSerialNumber_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox textInstruction;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonStore;
        private System.Windows.Forms.Button buttonCancel;
        public System.Windows.Forms.TextBox textPart;
        public System.Windows.Forms.TextBox textSerial;

    }
}
