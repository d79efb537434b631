/*
 * Describes a general-ledger book for printing. It holds optional opening and closing terms, a
 * header naming the company, the account and the date range, and one Razao per account with its
 * postings.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class LivroRazaoIRPFDTO
    {
        public bool IncluirTermosDeAberturaEEncerramento { get; set; }
        public string TermoDeAbertura { get; set; }
        public string TermoDeEncerramento { get; set; }
        public CabecalhoDoLivro Cabecalho { get; set; }
        /// <summary>
        /// Empty by default, so a book with no accounts holds an empty list rather than null.
        /// </summary>
        public List<Razao> Razoes { get; set; } = new List<Razao>();

        public class CabecalhoDoLivro
        {
            public string NomeDaEmpresa { get; set; }
            public string NomeDaConta { get; set; }
            public DateTime DataInicial { get; set; }
            public DateTime DataFinal { get; set; }
        }

        public class Razao
        {
            public ContaIRPFDTO Conta { get; set; }
            public List<Partida> Partidas { get; set; } = new List<Partida>();
        }

        public class Partida
        {
            /// <summary>
            /// Every field of a posting is nullable, including the date and the running balance, so
            /// a row can fill only some of its columns.
            /// </summary>
            public DateTime? Data { get; set; }
            public string Historico { get; set; }
            public decimal? ValorDebito { get; set; }
            public decimal? ValorCredito { get; set; }
            public decimal? ValorSaldo { get; set; }
        }
    }
}
