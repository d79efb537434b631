using System;
using System.Text.RegularExpressions;

namespace Facilities.classes
{
    /// <summary>
    /// Extrai o código numérico do início de um texto como "123 - Nome"
    /// </summary>
    public class ExtratorDeCodigos
    {
        public int ExtraiCodigo(string texto)
        {
            var match = Regex.Match(texto ?? "", @"^\s*(\d+)");
            if (!match.Success)
                throw new Exception("Código não informado!");
            return int.Parse(match.Groups[1].Value);
        }
    }
}
