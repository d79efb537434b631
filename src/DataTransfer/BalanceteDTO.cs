/*
 * Holds trial-balance rows as plain data. Each Detalhe carries one account's identification and
 * its opening balance, debits, credits and current balance, and the class does not compute one
 * from the others.
 */
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class BalanceteDTO
    {
        /// <summary>
        /// Starts as an empty list, so rows can be added without a null check.
        /// </summary>
        public List<Detalhe> Detalhes { get; set; } = new List<Detalhe>();

        public class Detalhe
        {
            public int IdConta { get; set; }
            public int Grau { get; set; }
            public string ClassificacaoConta { get; set; }
            public int CodigoReduzidoConta { get; set; }
            public string NomeConta { get; set; }
            public decimal SaldoInicial { get; set; }
            public decimal Debitos { get; set; }
            public decimal Creditos { get; set; }
            public decimal SaldoAtual { get; set; }
            public string Natureza { get; set; }
        }
    }
}
