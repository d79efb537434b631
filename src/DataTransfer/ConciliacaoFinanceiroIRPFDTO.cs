/*
 * Holds reconciliation rows for IRPF. Each row pairs optional financial entry and exit amounts and
 * a running financial balance with optional debit and credit amounts and an accounting balance,
 * plus two update timestamps.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class ConciliacaoFinanceiroIRPFDTO
    {
        public List<Lancamento> Lancamentos { get; set; } = new List<Lancamento>();

        public class Lancamento
        {
            public int? IdMovimentacao { get; set; }
            public int? IdLancamento { get; set; }
            public int? IdOrigem { get; set; }
            public DateTime? Data { get; set; }
            public string Historico { get; set; }
            public decimal? ValorEntrada { get; set; }
            public decimal? ValorSaida { get; set; }
            /// <summary>
            /// The balances are not nullable, so a row always carries them, zero by default, even
            /// when its amounts are null.
            /// </summary>
            public decimal ValorSaldoFinanceiro { get; set; }
            public decimal? ValorDebito { get; set; }
            public decimal? ValorCredito { get; set; }
            public decimal ValorSaldoContabil { get; set; }
            public DateTime? DataEHoraAtualizacaoOrigem { get; set; }
            public DateTime DataEHoraAtualizacao { get; set; }
        }
    }
}
