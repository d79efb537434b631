/*
 * Sets the thread culture to pt-BR, opens a server session for the user named in
 * AppSettings["Usuario"], and only if that succeeds runs the main form; a failure is shown in a
 * message box and the program ends.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Facilities.classes;
using Presentation.Infra.Context;

namespace SOLLANEX
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // Set before any form is created, so dates and numbers are formatted the pt-BR way
            // from the first form onward.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                Login.AbreSessao(ConfigurationManager.AppSettings["Usuario"]);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Não foi possível abrir a sessão no servidor:\r\n" + ex.Message, Context.NomeDoAplicativo,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Returning here skips Application.Run, so the program exits with no form open.
                return;
            }
            Application.Run(new PrincipalView());
        }
    }
}
