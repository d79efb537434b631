/*
 * Lists the LCDPR special-situation indicators as code and name pairs, kept closed by the private
 * constructor; Normal is a single shared instance.
 */
using System.Collections.Generic;

namespace Constants.VO
{
    // Indicador de situação especial do LCDPR (registro 0000, campo IND_SIT_ESP)
    public class SituacaoLCDPRVO
    {
        /// <summary>
        /// Created once and reused as the first entry of every list from Situacoes, so reference
        /// comparison with it holds across calls.
        /// </summary>
        public static SituacaoLCDPRVO Normal { get; } = new SituacaoLCDPRVO("0", "Normal");

        public string Codigo { get; }
        public string Nome { get; }

        private SituacaoLCDPRVO(string codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }

        public static List<SituacaoLCDPRVO> Situacoes()
        {
            return new List<SituacaoLCDPRVO>
            {
                Normal,
                new SituacaoLCDPRVO("1", "Falecimento"),
                new SituacaoLCDPRVO("2", "Espólio"),
                new SituacaoLCDPRVO("3", "Saída definitiva do país"),
            };
        }
    }
}
