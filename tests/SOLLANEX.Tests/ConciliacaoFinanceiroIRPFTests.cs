/*
 * Exercises the reconciliation between financial movements and IRPF entries in two ways: through
 * its view model, driven by a scripted stub view, and through direct IRPFService calls against a
 * server that each test creates. The stub answers every dialog the view model opens. It picks
 * current accounts by id, fills and saves a LancamentoIRPFViewModel through an action the caller
 * sets, takes the first accounting entry offered, and ticks autofilter options by caption while
 * recording which captions were offered. The helper abre repeats the screen's opening sequence, so
 * each test starts from a filtered list of Detalhes. The tests then check difference flags,
 * running balances, filters and validation messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.selectable;
using Facilities.classes;
using GRBase.generico;
using SOLLANEX.Interfaces;
using SOLLANEX.ViewModels;
using WebserviceClients.Services;
using Xunit;

namespace SOLLANEX.Tests
{
    /// <summary>
    /// xUnit builds a new instance of the class for each test and disposes it afterwards, so every
    /// test works against its own ServidorDeTeste.
    /// </summary>
    public class ConciliacaoFinanceiroIRPFTests : IDisposable
    {
        private readonly ServidorDeTeste servidor = new ServidorDeTeste();

        public void Dispose() => servidor.Dispose();

        /// <summary>
        /// Escolhe as contas correntes pedidas, preenche e salva o lançamento no editor e deixa marcadas as opções do autofiltro pedidas
        /// </summary>
        private class ConciliacaoViewDeTeste : ViewDeTeste, IConciliacaoFinanceiroIRPFView
        {
            /// <summary>
            /// Ids of the accounts the stub returns when asked to choose. The empty default makes
            /// the selection come back empty, and the missing-account case of
            /// FiltroInvalidoNaoEAplicado depends on that.
            /// </summary>
            public int[] IdsEscolhidos { get; set; } = new int[0];
            /// <summary>
            /// EditaLancamento calls this directly, so it has to be assigned before any step that
            /// makes the view model open the entry editor.
            /// </summary>
            public Action<LancamentoIRPFViewModel> Preenchimento { get; set; }
            /// <summary>
            /// Decides for each caption whether an autofilter option ends up ticked. The default
            /// ticks all of them.
            /// </summary>
            public Func<string, bool> OpcaoMarcada { get; set; } = caption => true;
            /// <summary>
            /// Captions from the latest autofilter prompt, in the order they were offered. They are
            /// recorded before any Selected flag changes.
            /// </summary>
            public List<string> OpcoesOferecidas { get; private set; }

            /// <summary>
            /// Ignores the ids passed in and returns, in the order of the list given, only the
            /// accounts whose Id is in IdsEscolhidos. Ids that are not in the list are dropped
            /// without notice.
            /// </summary>
            public List<ContaCorrenteDTO> SelecionaContasCorrentes(IEnumerable<ContaCorrenteDTO> contasCorrentes, IEnumerable<int> idsContasCorrentes) =>
                contasCorrentes.Where(c => IdsEscolhidos.Contains(c.Id)).ToList();

            public bool EditaLancamento(LancamentoIRPFDTO lancamento, bool isModoConsulta)
            {
                // Builds the real editor view model with this stub as its view, so messages from
                // Salva land in the same Mensagens list. Success means that no message at all has
                // been recorded, including any left over from earlier steps.
                var viewModel = new LancamentoIRPFViewModel(this, lancamento, isModoConsulta);
                Preenchimento(viewModel);
                viewModel.Salva();
                return Mensagens.Count == 0;
            }

            /// <summary>
            /// Always takes the first entry offered. First throws if the sequence is empty.
            /// </summary>
            public LancamentoContabilDTO SelecionaLancamentoContabil(IEnumerable<LancamentoContabilDTO> lancamentos) => lancamentos.First();

            /// <summary>
            /// Explicit implementation of the IView autofilter prompt. It returns true as if the
            /// user had confirmed the dialog.
            /// </summary>
            bool IView.SelecionaOpcoesDeAutoFiltro(SelectableList opcoes)
            {
                OpcoesOferecidas = opcoes.Select(o => o.Caption).ToList();
                opcoes.ForEach(o => o.Selected = OpcaoMarcada(o.Caption));
                return true;
            }
        }

        /// <summary>
        /// Accounts are chosen before the dates are set and the filter is applied, so AplicaFiltro
        /// sees the selection. An omitted end date is passed on as an empty string.
        /// </summary>
        private static ConciliacaoFinanceiroIRPFViewModel abre(ConciliacaoViewDeTeste view, string dataInicial, string dataFinal = "")
        {
            var viewModel = new ConciliacaoFinanceiroIRPFViewModel(view);
            viewModel.SelecionaContasCorrentes();
            viewModel.DataInicial = dataInicial;
            viewModel.DataFinal = dataFinal;
            viewModel.AplicaFiltro();
            return viewModel;
        }

        /// <summary>
        /// Returns the position of the detail line for a movement id, or -1 if there is none.
        /// Positions move as lines are added or resolved, so callers look the index up again after
        /// each operation.
        /// </summary>
        private static int indice(ConciliacaoFinanceiroIRPFViewModel viewModel, int idMovimentacao) =>
            viewModel.Detalhes.ToList().FindIndex(d => d.IdMovimentacao == idMovimentacao);

        [Fact]
        public void MostraAsDiferencasDasContasEscolhidasEOLancamentoIncluidoResolveADaTarifa()
        {
            // Only account 2 is chosen. The expected count is written as the sum 1 + 13 + 1 + 1 =
            // 16 lines. The expected differences are listed in display order and include two lines
            // without a movement id.
            var view = new ConciliacaoViewDeTeste { IdsEscolhidos = new[] { 2 } };
            var viewModel = abre(view, "01/01/2026");
            Assert.Equal("BB 1234-5 C/C 10.203-0", viewModel.NomesDasContasCorrentes);
            Assert.False(viewModel.IsBotoesDoFiltroVisiveis);
            Assert.Equal(1 + 13 + 1 + 1, viewModel.Detalhes.Count);
            Assert.Equal(new int?[] { null, 57, 58, null }, viewModel.Detalhes.Where(d => d.IsDiferenca).Select(d => d.IdMovimentacao));

            // The editor fill-in enters a balanced entry of 85.40 as a debit on one account and a
            // credit on another. Including it must clear the difference on movement 57, and that
            // line must then show 85.40 as its credit.
            view.Preenchimento = vm =>
            {
                vm.IdEmpresa = 1;
                vm.DataReferencia = "05/10/2026";
                vm.Historico = "TARIFA BANCÁRIA";
                vm.Partidas[0].NomeDaContaContabil = "20";
                vm.Partidas[0].ValorDebito = 85.4M;
                vm.Partidas[1].NomeDaContaContabil = "2";
                vm.Partidas[1].ValorCredito = 85.4M;
            };
            Assert.True(viewModel.IncluiLancamentoFiscal());
            var tarifa = viewModel.Detalhes[indice(viewModel, 57)];
            Assert.Equal(new object[] { false, 85.4M }, new object[] { tarifa.IsDiferenca, tarifa.ValorCredito });

            // Only the history is changed here. The copy on the server is read back through the
            // line's IdLancamento to confirm that the change was saved.
            view.Preenchimento = vm => vm.Historico = "TARIFA DE MANUTENÇÃO";
            Assert.True(viewModel.AlteraLancamentoFiscal(indice(viewModel, 57)));
            Assert.Equal("TARIFA DE MANUTENÇÃO", IRPFService.ConsultaLancamento(Login.SessionId, tarifa.Lancamento.IdLancamento.Value).Historico);

            // Asks for the accounting entries behind the line of movement 34. The stub picks the
            // first one offered, and the view must present the entry with Id 34.
            viewModel.ConsultaLancamentosContabeis(new[] { indice(viewModel, 34) });
            Assert.Equal(34, view.LancamentoContabilApresentado.Id);

            // Deleting the IRPF entry turns movement 57 back into a difference. The whole flow
            // must not have produced any error message.
            Assert.True(viewModel.ExcluiLancamentoFiscal(indice(viewModel, 57)));
            Assert.True(viewModel.Detalhes[indice(viewModel, 57)].IsDiferenca);
            Assert.Empty(view.Mensagens);
        }

        /// <summary>
        /// Each row gives the account ids, the period (a null end means no end date), the expected
        /// opening financial and accounting balances, the number of lines returned, the movement
        /// ids flagged as differences (0 for lines without one) and the closing balances. The last
        /// row checks that no accounts give no lines at all.
        /// </summary>
        [Theory]
        [InlineData(new[] { 3 }, "2026-01-01", null, 97309.27, 177709.27, 10, new[] { 0, 59, 0 }, 178008.72, 314328.72)]
        [InlineData(new[] { 2 }, "2026-01-01", "2026-10-10", 654368.18, 860368.18, 13, new[] { 0, 57 }, 1165121.40, 1371206.80)]
        [InlineData(new[] { 1, 4 }, "2026-06-01", null, -38987.84, -31987.84, 3, new[] { 0 }, -53771.84, -46771.84)]
        [InlineData(new int[0], "2026-01-01", null, 0, 0, 0, new int[0], 0, 0)]
        public void SaldosAcumuladosEDiferencasDoServidor(int[] ids, string de, string ate, double saldoAnteriorFinanceiro, double saldoAnteriorContabil, int linhas, int[] diferencas, double saldoFinanceiro, double saldoContabil)
        {
            // Calls the service directly, without the view model. A null end date is sent as a
            // null DateTime?.
            var lancamentos = IRPFService.ConsultaConciliacaoFinanceiroIRPF(Login.SessionId, ids, DateTime.Parse(de), ate == null ? (DateTime?)null : DateTime.Parse(ate)).Lancamentos;
            Assert.Equal(linhas, lancamentos.Count);
            // Nothing else can be checked on an empty result, and reading lancamentos[0] would
            // throw.
            if (linhas == 0)
                return;
            var anterior = lancamentos[0];
            // The first line must be the SALDO ANTERIOR line carrying both opening balances.
            Assert.Equal(new object[] { "SALDO ANTERIOR", (decimal)saldoAnteriorFinanceiro, (decimal)saldoAnteriorContabil }, new object[] { anterior.Historico, anterior.ValorSaldoFinanceiro, anterior.ValorSaldoContabil });
            // Wraps each raw line in a Detalhe so the view model's own difference rule decides the
            // flag.
            Assert.Equal(diferencas, lancamentos.Where(l => new ConciliacaoFinanceiroIRPFViewModel.Detalhe(l).IsDiferenca).Select(l => l.IdMovimentacao ?? 0));
            // Skip(1).Zip pairs each line with the one before it. The financial balance must equal
            // the previous one plus entrada minus saida, and the accounting balance the previous
            // one plus debit minus credit, with nulls counted as zero. For example, a previous
            // balance of 100 followed by entrada 30 and saida 10 must show 120.
            Assert.All(lancamentos.Skip(1).Zip(lancamentos, (linha, anteriorDela) => (linha, anteriorDela)), par => Assert.Equal(
                new[] { par.anteriorDela.ValorSaldoFinanceiro + (par.linha.ValorEntrada ?? 0) - (par.linha.ValorSaida ?? 0), par.anteriorDela.ValorSaldoContabil + (par.linha.ValorDebito ?? 0) - (par.linha.ValorCredito ?? 0) },
                new[] { par.linha.ValorSaldoFinanceiro, par.linha.ValorSaldoContabil }));
            Assert.Equal(new[] { (decimal)saldoFinanceiro, (decimal)saldoContabil }, new[] { lancamentos.Last().ValorSaldoFinanceiro, lancamentos.Last().ValorSaldoContabil });
            // OrderBy is stable, so this passes only if the lines already come back in
            // non-decreasing date order.
            Assert.Equal(lancamentos.OrderBy(l => l.Data).Select(l => l.Data), lancamentos.Select(l => l.Data));
        }

        [Fact]
        public void LinhaAvisaQueAOrigemDoLancamentoFoiModificadaDepoisDele()
        {
            // Expects the last line of account 3 between 01/01/2024 and 10/02/2024 to report the
            // time its origin was modified.
            var linha = IRPFService.ConsultaConciliacaoFinanceiroIRPF(Login.SessionId, new[] { 3 }, new DateTime(2024, 1, 1), new DateTime(2024, 2, 10)).Lancamentos.Last();
            Assert.Equal("Origem modificada em 20/01/2026 09:00", new ConciliacaoFinanceiroIRPFViewModel.Detalhe(linha).Mensagem);
        }

        [Theory]
        [InlineData("2026-09-14", 3120, false)]
        [InlineData("2026-09-15", 3120, true)]
        [InlineData("2026-09-14", 3100, true)]
        public void LancamentoSemMovimentacaoSoConciliaNaMesmaDataEValor(string data, double valor, bool isDiferenca)
        {
            // Saves, for company 3, an entry that has no linked movement. Movement 59 counts as
            // reconciled only when both the date (14/09/2026) and the value (3120) match; changing
            // either one leaves it as a difference.
            IRPFService.SalvaLancamento(Login.SessionId, new LancamentoIRPFDTO
            {
                IdEmpresa = 3, DataReferencia = DateTime.Parse(data), Historico = "COMPRA DE PEÇAS",
                Partidas = new List<LancamentoIRPFDTO.Partida>
                {
                    new LancamentoIRPFDTO.Partida { IdContaIRPF = 11, ValorDebito = (decimal)valor },
                    new LancamentoIRPFDTO.Partida { IdContaIRPF = 6, ValorCredito = (decimal)valor }
                }
            });
            // Single throws unless exactly one line carries movement 59.
            var linha = IRPFService.ConsultaConciliacaoFinanceiroIRPF(Login.SessionId, new[] { 3 }, new DateTime(2026, 9, 1), null).Lancamentos.Single(l => l.IdMovimentacao == 59);
            Assert.Equal(isDiferenca, new ConciliacaoFinanceiroIRPFViewModel.Detalhe(linha).IsDiferenca);
        }

        [Fact]
        public void AutofiltroEBuscaMantemOSumarioEOFiltroLimpoDevolveTudo()
        {
            // With accounts 2 and 3 there are 25 lines. Only the "Sim" option is kept, so the
            // first filter leaves just the difference lines.
            var view = new ConciliacaoViewDeTeste { IdsEscolhidos = new[] { 2, 3 }, OpcaoMarcada = caption => caption == "Sim" };
            var viewModel = abre(view, "01/01/2026");
            // Holds on to the summary object to prove that filtering never removes or replaces it.
            var sumario = viewModel.Detalhes.Last();
            Assert.Equal(1 + 13 + 8 + 2 + 1, viewModel.Detalhes.Count);

            viewModel.Filtra("IsDiferenca");
            // The test expects distinct captions in alphabetical order, with the boolean column
            // shown as Não and Sim.
            Assert.Equal(new[] { "Não", "Sim" }, view.OpcoesOferecidas);
            Assert.True(viewModel.FiltroAtivado("IsDiferenca"));
            // The difference lines of both accounts remain, followed by the lines without a
            // movement id, with the summary last.
            Assert.Equal(new int?[] { null, 59, 57, 58, null, null, null }, viewModel.Detalhes.Select(d => d.IdMovimentacao));
            Assert.Same(sumario, viewModel.Detalhes.Last());

            // The history filter works on top of the difference filter. The lowercase search
            // "soja" still matches "VENDA DE SOJA NF 9001", which leaves movement 58 and the
            // summary.
            view.OpcaoMarcada = caption => caption != "TARIFA BANCÁRIA";
            viewModel.Filtra("Historico");
            Assert.Equal(new[] { "COMPRA DE PEÇAS NF 7788", "RECEBIMENTO DE FINANCIAMENTO DE CUSTEIO 1045", "RECEBIMENTO DE FINANCIAMENTO DE CUSTEIO 1060", "SALDO ANTERIOR", "TARIFA BANCÁRIA", "VENDA DE SOJA NF 9001" }, view.OpcoesOferecidas);
            viewModel.TextoBusca = "soja";
            Assert.Equal(new int?[] { 58, null }, viewModel.Detalhes.Select(d => d.IdMovimentacao));

            // Running both filters again with every option ticked turns them off and also resets
            // TextoBusca to empty. All 25 lines come back, with the same summary object last.
            view.OpcaoMarcada = caption => true;
            viewModel.Filtra("IsDiferenca");
            viewModel.Filtra("Historico");
            Assert.False(viewModel.FiltroAtivado("IsDiferenca") || viewModel.FiltroAtivado("Historico"));
            Assert.Equal(string.Empty, viewModel.TextoBusca);
            Assert.Equal(1 + 13 + 8 + 2 + 1, viewModel.Detalhes.Count);
            Assert.Same(sumario, viewModel.Detalhes.Last());
        }

        /// <summary>
        /// Each case is one invalid input: no account chosen, no start date, or an end date before
        /// the start date. Each must give exactly one message, keep the filter buttons visible and
        /// leave a single detail line.
        /// </summary>
        [Theory]
        [InlineData(new int[0], "01/01/2026", "", "Conta(s) corrente(s) não informada(s)!")]
        [InlineData(new[] { 2 }, "", "31/12/2026", "Data inicial não informada!")]
        [InlineData(new[] { 2 }, "01/01/2026", "31/12/2025", "Datas de emissão inválidas!")]
        public void FiltroInvalidoNaoEAplicado(int[] ids, string dataInicial, string dataFinal, string mensagem)
        {
            var view = new ConciliacaoViewDeTeste { IdsEscolhidos = ids };
            var viewModel = abre(view, dataInicial, dataFinal);
            // Trim removes whitespace around the message before it is compared.
            Assert.Equal(mensagem, Assert.Single(view.Mensagens).Trim());
            Assert.True(viewModel.IsBotoesDoFiltroVisiveis);
            Assert.Single(viewModel.Detalhes);
        }
    }
}
