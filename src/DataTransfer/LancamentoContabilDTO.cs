/*
 * Carries an accounting entry with its company name, date, document, history, amount and type
 * text. Its splits name accounts by classification and name, each with an optional debit or credit
 * amount.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class LancamentoContabilDTO
    {
        public int Id { get; set; }
        public int IdEmpresa { get; set; }
        public string NomeDaEmpresa { get; set; }
        public DateTime Data { get; set; }
        public string NumeroDocumento { get; set; }
        public string Historico { get; set; }
        public decimal Valor { get; set; }
        public string Tipo { get; set; }
        public List<Partida> Partidas { get; set; } = new List<Partida>();

        public class Partida
        {
            public string ClassificacaoDaConta { get; set; }
            public string NomeDaConta { get; set; }
            public decimal? ValorDebito { get; set; }
            public decimal? ValorCredito { get; set; }
        }
    }
}
