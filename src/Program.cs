using System;
using System.Windows.Forms;

namespace LorriLix
{
	static class Program
	{
		/// <summary>
		/// LorriLix.exe [port]: the port names the controller's serial line; without one the serial
		/// ports are searched for a controller.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new Form1(args.Length > 0 ? args[0] : null));
		}
	}
}
