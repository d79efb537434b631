/*
 * Holds trial balance criteria: a date range, companies, an account level id and whether accounts
 * without a balance are listed. Copia duplicates the company list, so a clone from Clona can be
 * changed freely.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class FiltroDoBalanceteIRPFDTO
    {
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        public List<int> IdsEmpresas { get; set; }
        public int IdGrau { get; set; }
        public bool IncluirContasSemSaldo { get; set; }

        public static void Copia(FiltroDoBalanceteIRPFDTO origem, FiltroDoBalanceteIRPFDTO destino)
        {
            destino.DataInicial = origem.DataInicial;
            destino.DataFinal = origem.DataFinal;
            // Null stays null; otherwise destino gets a new list with the same ids.
            destino.IdsEmpresas = origem.IdsEmpresas?.ToList();
            destino.IdGrau = origem.IdGrau;
            destino.IncluirContasSemSaldo = origem.IncluirContasSemSaldo;
        }

        public FiltroDoBalanceteIRPFDTO Clona()
        {
            var clone = new FiltroDoBalanceteIRPFDTO();
            Copia(this, clone);
            return clone;
        }
    }
}
