using System.IO;

namespace Facilities.classes
{
    /// <summary>
    /// Grava um PDF gerado em um arquivo temporário e devolve o caminho
    /// </summary>
    public static class FileWriter
    {
        public static string Write(byte[] content)
        {
            var caminho = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            File.WriteAllBytes(caminho, content);
            return caminho;
        }

        public static string Write(MemoryStream content)
        {
            return Write(content.ToArray());
        }
    }
}
