/*
 * Needs at least two arguments: the parameter file path and the connection string, both passed to
 * ObiadekWydrukiGlowna.Start. With fewer, it does nothing.
 */
using System;
using System.Windows.Forms;

namespace ObiadekWydruki
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            if (args.Length > 1)
            {
                var form = new ObiadekWydrukiGlowna();
                form.Start(args[0],args[1]);
            }
        }
    }
}
