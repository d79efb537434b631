/*
 * Describes a ledger report for one account. The account description, company names and period are
 * preformatted strings, and the list of postings can include opening and closing balance rows.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class RazaoIRPFDTO
    {
        public string DescricaoDaContaContabil { get; set; }
        public string NomesDasEmpresas { get; set; }
        public string Periodo { get; set; }
        public List<Partida> Partidas { get; set; } = new List<Partida>();

        public class Partida
        {
            public DateTime? Data { get; set; }
            public int IdLancamento { get; set; }
            public int? IdLancamentoBaixa { get; set; }
            /// <summary>
            /// IsSaldoInicial and IsSaldoFinal mark balance rows kept in the same list as ordinary
            /// postings.
            /// </summary>
            public bool IsSaldoInicial { get; set; }
            public bool IsSaldoFinal { get; set; }
            public string ContraPartidas { get; set; }
            public string NumeroDocumento { get; set; }
            public string Historico { get; set; }
            public decimal? ValorDebito { get; set; }
            public decimal? ValorCredito { get; set; }
            public decimal? ValorSaldo { get; set; }
        }
    }
}
