/*
 * Represents an IRPF ledger entry with its splits. Each split posts a debit or credit to an
 * account, can point to a rural property and a client or supplier, and records provision entry and
 * split ids. Copia and Clona make deep copies: every split is rebuilt through clonaPartida, so a
 * clone's splits can be edited without touching the original's.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class LancamentoIRPFDTO
    {
        public int Id { get; set; }
        public int IdEmpresa { get; set; }
        public string NomeDaEmpresa { get; set; }
        public DateTime DataReferencia { get; set; }
        public string NumeroDocumento { get; set; }
        public string Historico { get; set; }
        public int? IdOrigem { get; set; }
        public decimal Valor { get; set; }
        public int? AnoDeEncerramento { get; set; }
        public List<Partida> Partidas { get; set; } = new List<Partida>();

        public static void Copia(LancamentoIRPFDTO origem, LancamentoIRPFDTO destino)
        {
            destino.Id = origem.Id;
            destino.IdEmpresa = origem.IdEmpresa;
            destino.NomeDaEmpresa = origem.NomeDaEmpresa;
            destino.DataReferencia = origem.DataReferencia;
            destino.NumeroDocumento = origem.NumeroDocumento;
            destino.Historico = origem.Historico;
            destino.IdOrigem = origem.IdOrigem;
            destino.Valor = origem.Valor;
            destino.AnoDeEncerramento = origem.AnoDeEncerramento;
            // Select with clonaPartida produces new Partida objects rather than shared references,
            // and a null Partidas stays null. A property added to Partida must also be added to
            // clonaPartida, or clones will hold its default value.
            destino.Partidas = origem.Partidas?.Select(clonaPartida).ToList();
        }

        public LancamentoIRPFDTO Clona()
        {
            var clone = new LancamentoIRPFDTO();
            Copia(this, clone);
            return clone;
        }

        private static Partida clonaPartida(Partida origem)
        {
            // Copies all twelve Partida properties into a new instance. They are value types and
            // strings, so the copy shares nothing mutable with the original.
            return new Partida
            {
                Id = origem.Id,
                IdLancamento = origem.IdLancamento,
                IdContaIRPF = origem.IdContaIRPF,
                CodigoReduzidoDaConta = origem.CodigoReduzidoDaConta,
                NomeDaConta = origem.NomeDaConta,
                IdImovelRural = origem.IdImovelRural,
                IdClienteFornecedor = origem.IdClienteFornecedor,
                NomeDoClienteFornecedor = origem.NomeDoClienteFornecedor,
                ValorDebito = origem.ValorDebito,
                ValorCredito = origem.ValorCredito,
                IdLancamentoProvisao = origem.IdLancamentoProvisao,
                IdPartidaProvisao = origem.IdPartidaProvisao
            };
        }

        public class Partida
        {
            public int Id { get; set; }
            public int IdLancamento { get; set; }
            public int IdContaIRPF { get; set; }
            public int? CodigoReduzidoDaConta { get; set; }
            public string NomeDaConta { get; set; }
            public int? IdImovelRural { get; set; }
            public int? IdClienteFornecedor { get; set; }
            public string NomeDoClienteFornecedor { get; set; }
            /// <summary>
            /// Both amounts are nullable, so a split can set one side and leave the other null.
            /// </summary>
            public decimal? ValorDebito { get; set; }
            public decimal? ValorCredito { get; set; }
            public int IdLancamentoProvisao { get; set; }
            public int IdPartidaProvisao { get; set; }
        }
    }
}
