/*
 * Shapes LCDPR entries for a particular layout. Each entry has a date, history, document number
 * and type code, and a list of splits. Each split pairs a debit account code and a credit account
 * code with an amount, plus an optional rural property and participant document.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class LCDPRLayoutAlterDataDTO
    {
        public List<Lancamento> Lancamentos { get; set; } = new List<Lancamento>();

        public class Lancamento
        {
            public DateTime DataReferencia { get; set; }
            public string Historico { get; set; }
            public string NumeroDocumento { get; set; }
            public int CodigoDoTipoDeDocumento { get; set; }
            public List<Partida> Partidas { get; set; } = new List<Partida>();
        }

        public class Partida
        {
            public string CodigoDaContaDebito { get; set; }
            public string CodigoDaContaCredito { get; set; }
            public decimal Valor { get; set; }
            public int? IdImovelRural { get; set; }
            public string CnpjCpfDoParticipante { get; set; }
        }
    }
}
