using System;
using System.Windows.Forms;
using GalmeLix.BizPark.Basic;

static class Program
{
    /// <summary>
    /// A file given on the command line is opened once the form has loaded.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
        WFConfiguration.Instance.ApplicationPath = AppDomain.CurrentDomain.BaseDirectory;
        Application.Run(args.Length > 0 ? new MainForm(args[0]) : new MainForm());
    }
}
