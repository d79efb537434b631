/*
 * Defines a closed set of EFD submission purposes as code and name pairs, creatable only through
 * the private constructor used inside Finalidades; Finalidade finds one entry by code.
 */
using System.Collections.Generic;
using System.Linq;

namespace Constants.VO
{
    // Finalidade da remessa da EFD (registro 0000, campo COD_FIN)
    public class FinalidadeRemessaEFDVO
    {
        public string Codigo { get; }
        public string Nome { get; }

        private FinalidadeRemessaEFDVO(string codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }

        public static List<FinalidadeRemessaEFDVO> Finalidades()
        {
            return new List<FinalidadeRemessaEFDVO>
            {
                new FinalidadeRemessaEFDVO("0", "Remessa do arquivo original"),
                new FinalidadeRemessaEFDVO("1", "Remessa do arquivo substituto"),
            };
        }

        public static FinalidadeRemessaEFDVO Finalidade(string codigo)
        {
            // Returns null for an unknown or null code; each call rebuilds the list, so two
            // lookups of the same code give distinct objects.
            return Finalidades().FirstOrDefault(f => f.Codigo == codigo);
        }
    }
}
