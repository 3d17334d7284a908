/*
 * Starts the Windows Forms message loop on an STA thread with Form2 as the main window.
 */
using System;
using System.Windows.Forms;

namespace BatteryStatus
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new Form2());
        }
    }
}
