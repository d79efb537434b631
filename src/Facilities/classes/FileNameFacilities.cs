using System.IO;

namespace Facilities.classes
{
    public static class FileNameFacilities
    {
        /// <summary>
        /// Extensão do arquivo (com o ponto), ou null se não houver
        /// </summary>
        public static string GetFileExtension(string fileName)
        {
            var extensao = Path.GetExtension(fileName);
            return string.IsNullOrEmpty(extensao) ? null : extensao;
        }
    }
}
