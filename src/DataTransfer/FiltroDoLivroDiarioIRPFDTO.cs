/*
 * Holds journal book criteria: a date range, companies and whether the opening and closing terms
 * are included. Clona returns a copy built by Copia, with its own company list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class FiltroDoLivroDiarioIRPFDTO
    {
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        public List<int> IdsEmpresas { get; set; }
        public bool IncluirTermosDeAberturaEEncerramento { get; set; }

        public static void Copia(FiltroDoLivroDiarioIRPFDTO origem, FiltroDoLivroDiarioIRPFDTO destino)
        {
            destino.DataInicial = origem.DataInicial;
            destino.DataFinal = origem.DataFinal;
            // ToList gives the copy a separate list; a null list is copied as null.
            destino.IdsEmpresas = origem.IdsEmpresas?.ToList();
            destino.IncluirTermosDeAberturaEEncerramento = origem.IncluirTermosDeAberturaEEncerramento;
        }

        public FiltroDoLivroDiarioIRPFDTO Clona()
        {
            var clone = new FiltroDoLivroDiarioIRPFDTO();
            Copia(this, clone);
            return clone;
        }
    }
}
