/*
 * Carries a list of IRPF ledger entries. Each entry has its company, reference date, document
 * number, history text and value, plus an optional origin id and origin timestamp beside its own
 * update timestamp.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class LancamentosIRPFDTO
    {
        /// <summary>
        /// Starts as an empty list, so a new instance has zero entries rather than null.
        /// </summary>
        public List<Lancamento> Lancamentos { get; set; } = new List<Lancamento>();

        public class Lancamento
        {
            public int Id { get; set; }
            public int IdEmpresa { get; set; }
            public string NomeDaEmpresa { get; set; }
            public DateTime DataReferencia { get; set; }
            public string NumeroDocumento { get; set; }
            public string Historico { get; set; }
            public decimal Valor { get; set; }
            public int? IdOrigem { get; set; }
            public DateTime? DataEHoraAtualizacaoOrigem { get; set; }
            public DateTime DataEHoraAtualizacao { get; set; }
        }
    }
}
