// Substituto (stand-in) do servidor do ERP: registros do banco em memória que não são DTOs do cliente.
using System;
using System.Collections.Generic;
using DataTransfer.DTO;

namespace Servidor
{
    public class ContaCorrente : ContaCorrenteDTO
    {
        public string CodigoDoBanco { get; set; }
        public string NomeDoBanco { get; set; }
        public string Agencia { get; set; }
        public string Numero { get; set; }

        /// <summary>
        /// Código da conta no LCDPR: 000 para o caixa, um número para cada conta bancária
        /// </summary>
        public int CodigoLCDPR { get; set; }
    }

    public class SaldoInicialIRPF
    {
        public int IdEmpresa { get; set; }
        public int IdContaIRPF { get; set; }
        public DateTime DataDeReferencia { get; set; }
        public decimal? ValorDebito { get; set; }
        public decimal? ValorCredito { get; set; }
    }

    /// <summary>
    /// Lançamento do IRPF com os dados que só o servidor guarda
    /// </summary>
    public class Lancamento : LancamentoIRPFDTO
    {
        public DateTime DataEHoraAtualizacao { get; set; }
        public int? IdMovimentacaoFinanceira { get; set; }
        public int? CodigoDoTipoDeDocumento { get; set; }
    }

    /// <summary>
    /// Lançamento da contabilidade gerencial
    /// </summary>
    public class LancamentoContabil : LancamentoContabilDTO
    {
        public DateTime DataEHoraAtualizacao { get; set; }
        public int? IdMovimentacaoFinanceira { get; set; }
    }

    /// <summary>
    /// Movimentação financeira de uma conta corrente
    /// </summary>
    public class MovimentacaoFinanceira
    {
        public int Id { get; set; }
        public int IdContaCorrente { get; set; }
        public int IdEmpresa { get; set; }
        public DateTime Data { get; set; }
        public string Historico { get; set; }
        public decimal Valor { get; set; }
        public bool IsEntrada { get; set; }
        public int? IdLancamentoContabil { get; set; }
    }

    /// <summary>
    /// Imóvel rural (com os dados que o LCDPR declara) e as empresas habilitadas a lançar nele
    /// </summary>
    public class ImovelRural : LCDPRDTO.ImovelRural
    {
        public List<int> IdsEmpresasHabilitadas { get; set; } = new List<int>();
    }
}
