/*
 * Lists the LCDPR period-start indicators as code and name pairs; the private constructor limits
 * the set to the entries built here, and Regular is one shared instance.
 */
using System.Collections.Generic;

namespace Constants.VO
{
    // Indicador do início do período do LCDPR (registro 0000, campo IND_INI_PER)
    public class IndicadorDeInicioLCDPRVO
    {
        /// <summary>
        /// Created once, so Indicadores returns this same object first on every call, and callers
        /// can compare against it by reference; the other two entries are new objects on each call.
        /// </summary>
        public static IndicadorDeInicioLCDPRVO Regular { get; } = new IndicadorDeInicioLCDPRVO("0", "Regular (início no primeiro dia do ano)");

        public string Codigo { get; }
        public string Nome { get; }

        private IndicadorDeInicioLCDPRVO(string codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }

        public static List<IndicadorDeInicioLCDPRVO> Indicadores()
        {
            return new List<IndicadorDeInicioLCDPRVO>
            {
                Regular,
                new IndicadorDeInicioLCDPRVO("1", "Abertura (início de atividades no ano)"),
                new IndicadorDeInicioLCDPRVO("2", "Início de obrigatoriedade no curso do ano"),
            };
        }
    }
}
