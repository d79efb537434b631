// Substituto (stand-in) do servidor do ERP: conciliação da movimentação financeira das contas correntes
// com os lançamentos do IRPF, e as contas correntes que cada usuário pode movimentar.
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;

namespace Servidor
{
    /// <summary>
    /// Contas correntes que o usuário pode movimentar
    /// </summary>
    public class PermissaoDeContasCorrentes
    {
        public string Usuario { get; set; }
        public List<int> IdsContasCorrentes { get; set; } = new List<int>();
    }

    public partial class IRPFService : Servico
    {
        /// <summary>
        /// Uma linha por movimentação das contas correntes até a data final, em ordem de data, com o débito/crédito que os lançamentos
        /// do IRPF dela fazem na conta do IRPF da conta corrente e os saldos acumulados; as movimentações anteriores à data inicial
        /// ficam resumidas na linha do saldo anterior
        /// </summary>
        public ConciliacaoFinanceiroIRPFDTO ConsultaConciliacaoFinanceiroIRPF(string sessionId, int[] idsContasCorrentes, DateTime? dataInicial, DateTime? dataFinal)
        {
            var ids = idsContasCorrentes ?? new int[0];
            var semMovimentacao = Banco.Lancamentos.Where(l => l.IdMovimentacaoFinanceira == null).ToList();
            var linhas = Banco.MovimentacoesFinanceiras
                .Where(m => ids.Contains(m.IdContaCorrente) && (dataFinal == null || m.Data.Date <= dataFinal.Value.Date))
                .OrderBy(m => m.Data).ThenBy(m => m.Id)
                .Select(m => linhaDaConciliacao(m, semMovimentacao))
                .ToList();
            decimal saldoFinanceiro = 0, saldoContabil = 0;
            foreach (var linha in linhas)
            {
                linha.ValorSaldoFinanceiro = saldoFinanceiro += (linha.ValorEntrada ?? 0) - (linha.ValorSaida ?? 0);
                linha.ValorSaldoContabil = saldoContabil += (linha.ValorDebito ?? 0) - (linha.ValorCredito ?? 0);
            }

            var conciliacao = new ConciliacaoFinanceiroIRPFDTO();
            var anteriores = linhas.TakeWhile(l => l.Data < dataInicial?.Date).ToList();
            if (dataInicial != null && ids.Any())
                conciliacao.Lancamentos.Add(new ConciliacaoFinanceiroIRPFDTO.Lancamento
                {
                    Data = dataInicial.Value.Date,
                    Historico = "SALDO ANTERIOR",
                    ValorSaldoFinanceiro = anteriores.LastOrDefault()?.ValorSaldoFinanceiro ?? 0,
                    ValorSaldoContabil = anteriores.LastOrDefault()?.ValorSaldoContabil ?? 0
                });
            conciliacao.Lancamentos.AddRange(linhas.Skip(anteriores.Count));
            return conciliacao;
        }

        /// <summary>
        /// A movimentação e os lançamentos do IRPF dela: os ligados a ela ou, se nenhum, o primeiro lançamento sem movimentação
        /// da mesma empresa e data com o valor dela no lado certo da conta do IRPF da conta corrente (débito na entrada, crédito na saída)
        /// </summary>
        private ConciliacaoFinanceiroIRPFDTO.Lancamento linhaDaConciliacao(MovimentacaoFinanceira movimentacao, List<Lancamento> semMovimentacao)
        {
            var idContaIRPF = Banco.ContasCorrentes.First(c => c.Id == movimentacao.IdContaCorrente).IdContaIRPF;
            Func<Lancamento, IEnumerable<LancamentoIRPFDTO.Partida>> naConta = l => l.Partidas.Where(p => p.IdContaIRPF == idContaIRPF);
            var lancamentos = Banco.Lancamentos.Where(l => l.IdMovimentacaoFinanceira == movimentacao.Id).ToList();
            var equivalente = lancamentos.Any() ? null : semMovimentacao.FirstOrDefault(l => l.IdEmpresa == movimentacao.IdEmpresa
                && l.DataReferencia == movimentacao.Data.Date
                && naConta(l).Any(p => (movimentacao.IsEntrada ? p.ValorDebito : p.ValorCredito) == movimentacao.Valor));
            if (equivalente != null)
            {
                lancamentos.Add(equivalente);
                semMovimentacao.Remove(equivalente);
            }
            var partidas = lancamentos.SelectMany(naConta).ToList();
            var lancamento = lancamentos.FirstOrDefault();
            return new ConciliacaoFinanceiroIRPFDTO.Lancamento
            {
                IdMovimentacao = movimentacao.Id,
                Data = movimentacao.Data.Date,
                Historico = movimentacao.Historico,
                ValorEntrada = movimentacao.IsEntrada ? movimentacao.Valor : (decimal?)null,
                ValorSaida = movimentacao.IsEntrada ? (decimal?)null : movimentacao.Valor,
                ValorDebito = soma(partidas.Select(p => p.ValorDebito)),
                ValorCredito = soma(partidas.Select(p => p.ValorCredito)),
                IdLancamento = lancamento?.Id,
                IdOrigem = lancamento?.IdOrigem,
                DataEHoraAtualizacao = lancamento?.DataEHoraAtualizacao ?? default(DateTime),
                DataEHoraAtualizacaoOrigem = Banco.LancamentosContabeis.FirstOrDefault(c => c.Id == lancamento?.IdOrigem)?.DataEHoraAtualizacao
            };
        }

        private static decimal? soma(IEnumerable<decimal?> valores)
        {
            return valores.Any(v => v != null) ? valores.Sum() : null;
        }
    }

    public partial class ContabilidadeGerencial : Servico
    {
        public ContaCorrenteDTO[] ListaContasCorrentesPermitidas(string sessionId)
        {
            var usuario = Banco.Sessoes[sessionId].Nome;
            var ids = Banco.PermissoesDeContasCorrentes.Where(p => p.Usuario == usuario).SelectMany(p => p.IdsContasCorrentes).ToList();
            return Banco.ContasCorrentes.Where(c => ids.Contains(c.Id)).OrderBy(c => c.Nome).ToArray<ContaCorrenteDTO>();
        }
    }
}
