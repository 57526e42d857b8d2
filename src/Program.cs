using System;
using System.Windows.Forms;

namespace QCUI
{
    static class Program
    {
        /// <summary>
        /// Windows Forms controls and dialogs need a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new QuotaClientUI());
        }
    }
}
