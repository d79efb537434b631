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
        /// Uma linha por movimentação das contas correntes no período, com o débito/crédito que os lançamentos do IRPF dela fazem
        /// na conta do IRPF da conta corrente, e uma por partida dessas contas do IRPF (nas empresas da conta corrente e das
        /// movimentações dela) que nenhuma movimentação explica, em ordem de data, com os saldos acumulados; a linha do saldo
        /// anterior traz as movimentações anteriores à data inicial e o saldo das contas do IRPF antes dela (com os saldos iniciais)
        /// </summary>
        public ConciliacaoFinanceiroIRPFDTO ConsultaConciliacaoFinanceiroIRPF(string sessionId, int[] idsContasCorrentes, DateTime? dataInicial, DateTime? dataFinal)
        {
            var ids = idsContasCorrentes ?? new int[0];
            var movimentacoes = Banco.MovimentacoesFinanceiras
                .Where(m => ids.Contains(m.IdContaCorrente) && (dataFinal == null || m.Data.Date <= dataFinal.Value.Date))
                .OrderBy(m => m.Data).ThenBy(m => m.Id).ToList();
            var contasIRPF = Banco.ContasCorrentes.Where(c => ids.Contains(c.Id))
                .SelectMany(c => Banco.MovimentacoesFinanceiras.Where(m => m.IdContaCorrente == c.Id).Select(m => m.IdEmpresa).Append(c.IdEmpresa)
                    .Select(idEmpresa => (IdConta: c.IdContaIRPF, IdEmpresa: idEmpresa)))
                .Distinct().ToList();
            var inicio = dataInicial?.Date ?? DateTime.MinValue;
            var semMovimentacao = Banco.Lancamentos.Where(l => l.IdMovimentacaoFinanceira == null).ToList();
            var linhas = movimentacoes.Where(m => m.Data.Date >= inicio).Select(m => linhaDaConciliacao(m, semMovimentacao)).ToList();
            var idsMovimentacoes = linhas.Select(l => l.IdMovimentacao).ToList();
            linhas = linhas.Concat(Banco.Partidas(contasIRPF.Select(c => c.IdEmpresa), dataInicial?.Date, dataFinal?.Date)
                    .Where(p => contasIRPF.Contains((p.Partida.IdContaIRPF, p.Lancamento.IdEmpresa)) && (p.Lancamento.IdMovimentacaoFinanceira == null
                        ? semMovimentacao.Contains(p.Lancamento) : !idsMovimentacoes.Contains(p.Lancamento.IdMovimentacaoFinanceira)))
                    .Select(p => linhaDoIRPF(p.Lancamento, new[] { p.Partida })))
                .OrderBy(l => l.Data).ToList();

            decimal saldoFinanceiro = movimentacoes.TakeWhile(m => m.Data.Date < inicio).Sum(m => m.IsEntrada ? m.Valor : -m.Valor);
            decimal saldoContabil = dataInicial == null ? 0 : contasIRPF.GroupBy(c => c.IdConta).Sum(g =>
            {
                var anterior = Banco.MovimentoAnterior(Banco.Conta(g.Key.Value), g.Select(c => c.IdEmpresa), inicio);
                return anterior.Debitos - anterior.Creditos;
            });
            var conciliacao = new ConciliacaoFinanceiroIRPFDTO();
            if (dataInicial != null && ids.Any())
                conciliacao.Lancamentos.Add(new ConciliacaoFinanceiroIRPFDTO.Lancamento
                {
                    Data = inicio,
                    Historico = "SALDO ANTERIOR",
                    ValorSaldoFinanceiro = saldoFinanceiro,
                    ValorSaldoContabil = saldoContabil
                });
            foreach (var linha in linhas)
            {
                linha.ValorSaldoFinanceiro = saldoFinanceiro += (linha.ValorEntrada ?? 0) - (linha.ValorSaida ?? 0);
                linha.ValorSaldoContabil = saldoContabil += (linha.ValorDebito ?? 0) - (linha.ValorCredito ?? 0);
            }
            conciliacao.Lancamentos.AddRange(linhas);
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
            var linha = linhaDoIRPF(lancamentos.FirstOrDefault(), lancamentos.SelectMany(naConta));
            linha.IdMovimentacao = movimentacao.Id;
            linha.Data = movimentacao.Data.Date;
            linha.Historico = movimentacao.Historico;
            linha.ValorEntrada = movimentacao.IsEntrada ? movimentacao.Valor : (decimal?)null;
            linha.ValorSaida = movimentacao.IsEntrada ? (decimal?)null : movimentacao.Valor;
            return linha;
        }

        /// <summary>
        /// O lado do IRPF de uma linha: o lançamento e o débito/crédito das partidas
        /// </summary>
        private ConciliacaoFinanceiroIRPFDTO.Lancamento linhaDoIRPF(Lancamento lancamento, IEnumerable<LancamentoIRPFDTO.Partida> partidas)
        {
            return new ConciliacaoFinanceiroIRPFDTO.Lancamento
            {
                Data = lancamento?.DataReferencia,
                Historico = lancamento?.Historico,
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
