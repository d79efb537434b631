/*
 * Holds general ledger book criteria: a date range, companies, accounts and whether the opening
 * and closing terms are included. Clona returns an independent copy through Copia.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class FiltroDoLivroRazaoIRPFDTO
    {
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        public List<int> IdsEmpresas { get; set; }
        public List<int> IdsContas { get; set; }
        public bool IncluirTermosDeAberturaEEncerramento { get; set; }

        public static void Copia(FiltroDoLivroRazaoIRPFDTO origem, FiltroDoLivroRazaoIRPFDTO destino)
        {
            destino.DataInicial = origem.DataInicial;
            destino.DataFinal = origem.DataFinal;
            // Both id lists are copied with ToList, so changing either selection on the clone
            // leaves the source's lists alone; null lists stay null.
            destino.IdsEmpresas = origem.IdsEmpresas?.ToList();
            destino.IdsContas = origem.IdsContas?.ToList();
            destino.IncluirTermosDeAberturaEEncerramento = origem.IncluirTermosDeAberturaEEncerramento;
        }

        public FiltroDoLivroRazaoIRPFDTO Clona()
        {
            var clone = new FiltroDoLivroRazaoIRPFDTO();
            Copia(this, clone);
            return clone;
        }
    }
}
