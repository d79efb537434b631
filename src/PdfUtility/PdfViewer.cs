using System;
using System.ComponentModel;
using System.Diagnostics;

namespace PdfUtility
{
    /// <summary>
    /// Abre o arquivo no programa que o sistema associa a ele
    /// </summary>
    public static class PdfViewer
    {
        public static void View(string fileName)
        {
            try
            {
                Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
            }
            catch (Win32Exception)
            {
                throw new Exception("O arquivo foi gravado em " + fileName + ", mas não há programa para abri-lo.");
            }
        }
    }
}
