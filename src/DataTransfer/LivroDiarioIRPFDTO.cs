/*
 * Describes a journal book for printing. It holds optional opening and closing terms, a header
 * with the company name and date range, and a list of movements, each a date with debit and credit
 * totals and its postings.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class LivroDiarioIRPFDTO
    {
        /// <summary>
        /// This flag sits beside the two term texts, which are plain strings with no default value.
        /// </summary>
        public bool IncluirTermosDeAberturaEEncerramento { get; set; }
        public string TermoDeAbertura { get; set; }
        public string TermoDeEncerramento { get; set; }
        public CabecalhoDoLivro Cabecalho { get; set; }
        public List<Movimento> Movimentos { get; set; } = new List<Movimento>();

        public class CabecalhoDoLivro
        {
            public string NomeDaEmpresa { get; set; }
            public DateTime DataInicial { get; set; }
            public DateTime DataFinal { get; set; }
        }

        public class Movimento
        {
            public DateTime Data { get; set; }
            public decimal ValorDebito { get; set; }
            public decimal ValorCredito { get; set; }
            public List<Partida> Partidas { get; set; } = new List<Partida>();
        }

        public class Partida
        {
            public int CodigoReduzido { get; set; }
            public string NomeDaConta { get; set; }
            public string Historico { get; set; }
            /// <summary>
            /// Debit and credit are nullable here, unlike the non-nullable totals on Movimento, so
            /// a posting can leave either side empty.
            /// </summary>
            public decimal? ValorDebito { get; set; }
            public decimal? ValorCredito { get; set; }
        }
    }
}
