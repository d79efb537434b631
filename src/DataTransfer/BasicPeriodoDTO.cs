/*
 * Represents a date period in which each end can be switched on or off, and renders it as
 * Portuguese text with dates in dd/MM/yyyy form. The two-argument constructor switches both ends
 * on, while the parameterless one leaves both off, which gives an open period. Copy and Clone
 * duplicate all four values.
 */
using System;
using System.Globalization;

namespace DataTransfer.DTO
{
    public class BasicPeriodoDTO
    {
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        public bool ConsiderarDataInicial { get; set; }
        public bool ConsiderarDataFinal { get; set; }

        /// <summary>
        /// Picks the text from the two flags, not from the dates. With both ends on, the result is
        /// the two dates joined by " a ". With only one end on, the other date is ignored. With
        /// neither on, both dates are ignored.
        /// </summary>
        public string Descricao
        {
            get
            {
                if (ConsiderarDataInicial && ConsiderarDataFinal)
                    return $"{formata(DataInicial)} a {formata(DataFinal)}";

                if (ConsiderarDataInicial)
                    return $"A partir de {formata(DataInicial)}";

                if (ConsiderarDataFinal)
                    return $"Até {formata(DataFinal)}";

                return "Todo o período";
            }
        }

        public BasicPeriodoDTO()
        {
        }

        public BasicPeriodoDTO(DateTime dataInicial, DateTime dataFinal)
        {
            DataInicial = dataInicial;
            DataFinal = dataFinal;
            ConsiderarDataInicial = true;
            ConsiderarDataFinal = true;
        }

        public static void Copy(BasicPeriodoDTO origem, BasicPeriodoDTO destino)
        {
            destino.DataInicial = origem.DataInicial;
            destino.DataFinal = origem.DataFinal;
            destino.ConsiderarDataInicial = origem.ConsiderarDataInicial;
            destino.ConsiderarDataFinal = origem.ConsiderarDataFinal;
        }

        public BasicPeriodoDTO Clone()
        {
            var clone = new BasicPeriodoDTO();
            Copy(this, clone);
            return clone;
        }

        private static string formata(DateTime data)
        {
            // The invariant culture keeps the slashes and digits the same whatever culture the
            // machine runs under.
            return data.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
        }
    }
}
