using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LorriLix
{
	public partial class Form1 : Form
	{
		private IContainer components = null;
		private BackgroundWorker bgStatusReader;
		private MenuStrip menuStrip1;
		internal TextBox textProgram;
		internal ToolStripMenuItem toolsToolStripMenuItem;
		internal ToolStripMenuItem openLoopToolStripMenuItem;
		internal ToolStripMenuItem positionLoopToolStripMenuItem;
		internal ToolStripMenuItem servoTuningToolStripMenuItem;
		internal ToolStripMenuItem analogInputsToolStripMenuItem;
		internal ToolStripMenuItem shuttersToolStripMenuItem;
		internal ToolStripMenuItem shutters2ToolStripMenuItem;
		internal ToolStripMenuItem controllerToolStripMenuItem;
		internal ToolStripMenuItem infoToolStripMenuItem;
		internal ToolStripMenuItem serialNumberToolStripMenuItem;
		internal ToolStripMenuItem saveToFlashToolStripMenuItem;
		internal ToolStripMenuItem restoreFromFlashToolStripMenuItem;
		internal ToolStripMenuItem killToolStripMenuItem;
		internal ToolStripMenuItem programToolStripMenuItem;
		internal ToolStripMenuItem downloadToolStripMenuItem;
		internal ToolStripMenuItem uploadToolStripMenuItem;
		internal ToolStripMenuItem runToolStripMenuItem;
		internal ToolStripMenuItem stopToolStripMenuItem;
		internal ToolStripMenuItem flashToolStripMenuItem;
		internal ToolStripMenuItem exportS19ToolStripMenuItem;
		internal ToolStripMenuItem importS19ToolStripMenuItem;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.bgStatusReader = new System.ComponentModel.BackgroundWorker();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.textProgram = new System.Windows.Forms.TextBox();
			this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openLoopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.positionLoopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.servoTuningToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.analogInputsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.shuttersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.shutters2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.controllerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.infoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.serialNumberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveToFlashToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.restoreFromFlashToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.killToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.programToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.downloadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.uploadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.runToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.flashToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exportS19ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.importS19ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			this.bgStatusReader.WorkerReportsProgress = true;
			this.bgStatusReader.WorkerSupportsCancellation = true;
			this.bgStatusReader.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgStatusReader_DoWork);
			this.bgStatusReader.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgStatusReader_ProgressChanged);
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolsToolStripMenuItem, this.controllerToolStripMenuItem, this.programToolStripMenuItem, this.flashToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(584, 24);
			this.menuStrip1.TabIndex = 0;
			this.textProgram.AcceptsTab = true;
			this.textProgram.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textProgram.Font = new System.Drawing.Font("Courier New", 9F);
			this.textProgram.Location = new System.Drawing.Point(0, 24);
			this.textProgram.Multiline = true;
			this.textProgram.Name = "textProgram";
			this.textProgram.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textProgram.Size = new System.Drawing.Size(584, 397);
			this.textProgram.TabIndex = 1;
			this.textProgram.WordWrap = false;
			this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.openLoopToolStripMenuItem, this.positionLoopToolStripMenuItem, this.servoTuningToolStripMenuItem,
				this.analogInputsToolStripMenuItem, this.shuttersToolStripMenuItem, this.shutters2ToolStripMenuItem});
			this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
			this.toolsToolStripMenuItem.Text = "&Tools";
			this.openLoopToolStripMenuItem.Name = "openLoopToolStripMenuItem";
			this.openLoopToolStripMenuItem.Text = "&Open Loop";
			this.openLoopToolStripMenuItem.Click += new System.EventHandler(this.openLoopToolStripMenuItem_Click);
			this.positionLoopToolStripMenuItem.Name = "positionLoopToolStripMenuItem";
			this.positionLoopToolStripMenuItem.Text = "&Position Loop";
			this.positionLoopToolStripMenuItem.Click += new System.EventHandler(this.positionLoopToolStripMenuItem_Click);
			this.servoTuningToolStripMenuItem.Name = "servoTuningToolStripMenuItem";
			this.servoTuningToolStripMenuItem.Text = "&Servo Tuning";
			this.servoTuningToolStripMenuItem.Click += new System.EventHandler(this.servoTuningToolStripMenuItem_Click);
			this.analogInputsToolStripMenuItem.Name = "analogInputsToolStripMenuItem";
			this.analogInputsToolStripMenuItem.Text = "&Analog Inputs";
			this.analogInputsToolStripMenuItem.Click += new System.EventHandler(this.analogInputsToolStripMenuItem_Click);
			this.shuttersToolStripMenuItem.Name = "shuttersToolStripMenuItem";
			this.shuttersToolStripMenuItem.Text = "S&hutters";
			this.shuttersToolStripMenuItem.Click += new System.EventHandler(this.shuttersToolStripMenuItem_Click);
			this.shutters2ToolStripMenuItem.Name = "shutters2ToolStripMenuItem";
			this.shutters2ToolStripMenuItem.Text = "Shutters &2";
			this.shutters2ToolStripMenuItem.Click += new System.EventHandler(this.shutters2ToolStripMenuItem_Click);
			this.controllerToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.infoToolStripMenuItem, this.serialNumberToolStripMenuItem, this.saveToFlashToolStripMenuItem,
				this.restoreFromFlashToolStripMenuItem, this.killToolStripMenuItem});
			this.controllerToolStripMenuItem.Name = "controllerToolStripMenuItem";
			this.controllerToolStripMenuItem.Text = "&Controller";
			this.infoToolStripMenuItem.Name = "infoToolStripMenuItem";
			this.infoToolStripMenuItem.Text = "&Info";
			this.infoToolStripMenuItem.Click += new System.EventHandler(this.infoToolStripMenuItem_Click);
			this.serialNumberToolStripMenuItem.Name = "serialNumberToolStripMenuItem";
			this.serialNumberToolStripMenuItem.Text = "&Part/Serial Number";
			this.serialNumberToolStripMenuItem.Click += new System.EventHandler(this.serialNumberToolStripMenuItem_Click);
			this.saveToFlashToolStripMenuItem.Name = "saveToFlashToolStripMenuItem";
			this.saveToFlashToolStripMenuItem.Text = "&Save to Flash";
			this.saveToFlashToolStripMenuItem.Click += new System.EventHandler(this.saveToFlashToolStripMenuItem_Click);
			this.restoreFromFlashToolStripMenuItem.Name = "restoreFromFlashToolStripMenuItem";
			this.restoreFromFlashToolStripMenuItem.Text = "&Restore from Flash";
			this.restoreFromFlashToolStripMenuItem.Click += new System.EventHandler(this.restoreFromFlashToolStripMenuItem_Click);
			this.killToolStripMenuItem.Name = "killToolStripMenuItem";
			this.killToolStripMenuItem.Text = "&Kill";
			this.killToolStripMenuItem.Click += new System.EventHandler(this.killToolStripMenuItem_Click);
			this.programToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.downloadToolStripMenuItem, this.uploadToolStripMenuItem, this.runToolStripMenuItem, this.stopToolStripMenuItem});
			this.programToolStripMenuItem.Name = "programToolStripMenuItem";
			this.programToolStripMenuItem.Text = "&Program";
			this.downloadToolStripMenuItem.Name = "downloadToolStripMenuItem";
			this.downloadToolStripMenuItem.Text = "&Download";
			this.downloadToolStripMenuItem.Click += new System.EventHandler(this.downloadToolStripMenuItem_Click);
			this.uploadToolStripMenuItem.Name = "uploadToolStripMenuItem";
			this.uploadToolStripMenuItem.Text = "&Upload";
			this.uploadToolStripMenuItem.Click += new System.EventHandler(this.uploadToolStripMenuItem_Click);
			this.runToolStripMenuItem.Name = "runToolStripMenuItem";
			this.runToolStripMenuItem.Text = "&Run";
			this.runToolStripMenuItem.Click += new System.EventHandler(this.runToolStripMenuItem_Click);
			this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
			this.stopToolStripMenuItem.Text = "&Stop";
			this.stopToolStripMenuItem.Click += new System.EventHandler(this.stopToolStripMenuItem_Click);
			this.flashToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.exportS19ToolStripMenuItem, this.importS19ToolStripMenuItem});
			this.flashToolStripMenuItem.Name = "flashToolStripMenuItem";
			this.flashToolStripMenuItem.Text = "&Flash";
			this.exportS19ToolStripMenuItem.Name = "exportS19ToolStripMenuItem";
			this.exportS19ToolStripMenuItem.Text = "&Export to S19";
			this.exportS19ToolStripMenuItem.Click += new System.EventHandler(this.exportS19ToolStripMenuItem_Click);
			this.importS19ToolStripMenuItem.Name = "importS19ToolStripMenuItem";
			this.importS19ToolStripMenuItem.Text = "&Import S19";
			this.importS19ToolStripMenuItem.Click += new System.EventHandler(this.importS19ToolStripMenuItem_Click);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(584, 421);
			this.Controls.Add(this.textProgram);
			this.Controls.Add(this.menuStrip1);
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "Form1";
			this.Text = "LorriLix";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
