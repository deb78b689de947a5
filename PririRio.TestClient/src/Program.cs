/*
 * Starts the Windows Forms test client by running MainForm on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace PririRio.TestClient
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
