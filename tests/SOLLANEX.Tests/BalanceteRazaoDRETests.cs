/*
 * Tests of the balancete, razão and DRE of company 3 in 2026, run against a ServidorDeTeste that
 * is built for each test and closed in Dispose. Each new instance saves two entries before its
 * test runs: a 1000 fuel entry on 5 Dec 2026 (debit to account 35, credit to account 6) and an
 * 81400 closing entry on 31 Dec 2026 (debit to 25, credit to 21) with AnoDeEncerramento 2026. Some
 * tests drive the client view models through RelatoriosViewDeTeste, which records what they send
 * to the screen. Others call IRPFService directly. Every expected number is the server's loaded
 * data plus these two entries, so changing either entry changes the asserts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Facilities.classes;
using SOLLANEX.Interfaces;
using SOLLANEX.ViewModels;
using WebserviceClients.Services;
using Xunit;

namespace SOLLANEX.Tests
{
    /// <summary>
    /// Balancete, razão e DRE da empresa 3 em 2026, com um lançamento comum (combustível pago pelo Sicredi em dezembro)
    /// e um de encerramento do exercício (venda de soja para lucros acumulados) gravados pelo teste
    /// </summary>
    public class BalanceteRazaoDRETests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test and disposes it afterwards, so
        /// no test sees entries saved or deleted by another.
        /// </summary>
        private readonly ServidorDeTeste servidor = new ServidorDeTeste();
        /// <summary>
        /// Field initializers run in declaration order and before the constructor body, so the
        /// server field is set before this entry is saved. The entry is kept in a field because the
        /// razão test compares its Id and deletes it.
        /// </summary>
        private readonly LancamentoIRPFDTO combustivel = salva(new DateTime(2026, 12, 5), 35, 6, 1000M, null);

        public BalanceteRazaoDRETests()
        {
            // The returned DTO is not kept. Its effect shows in account 25's razão: the debit
            // appears only when IsConsiderarEncerramentoExercicio is set, and otherwise it is left
            // out of the balancete and the DRE.
            salva(new DateTime(2026, 12, 31), 25, 21, 81400M, 2026);
        }

        public void Dispose() => servidor.Dispose();

        /// <summary>
        /// Builds a balanced two-line entry for company 3, with the same value on the debit line
        /// and the credit line, and saves it through the client with the current session. It
        /// returns what the server gives back, which holds the new Id.
        /// </summary>
        private static LancamentoIRPFDTO salva(DateTime data, int idContaDebito, int idContaCredito, decimal valor, int? anoDeEncerramento)
        {
            return IRPFService.SalvaLancamento(Login.SessionId, new LancamentoIRPFDTO
            {
                IdEmpresa = 3, DataReferencia = data, Historico = "TESTE", AnoDeEncerramento = anoDeEncerramento,
                Partidas = new List<LancamentoIRPFDTO.Partida>
                {
                    new LancamentoIRPFDTO.Partida { IdContaIRPF = idContaDebito, ValorDebito = valor },
                    new LancamentoIRPFDTO.Partida { IdContaIRPF = idContaCredito, ValorCredito = valor }
                }
            });
        }

        /// <summary>
        /// As telas como dublês: o filtro do balancete passa pelo seu view model, o do DRE é preenchido direto, o razão pedido é guardado
        /// </summary>
        private class RelatoriosViewDeTeste : ViewDeTeste, IBalanceteIRPFView, IRazaoIRPFView, IDemonstrativoDeResultadoIRPFView
        {
            /// <summary>
            /// Set by balancete() before Filtra. EditaFiltro calls it with no null check, so it
            /// must be set before a balancete filter is edited.
            /// </summary>
            public Action<FiltroDoBalanceteIRPFViewModel> PreenchimentoDoBalancete { get; set; }
            /// <summary>
            /// Stays null until a view model asks to show a razão. A test asserts null to prove
            /// that detailing a synthetic account opened nothing.
            /// </summary>
            public FiltroDoRazaoIRPFDTO RazaoApresentado { get; private set; }
            public LancamentoIRPFDTO LancamentoEditado { get; private set; }
            public List<string> Cabecalhos { get; private set; }

            /// <summary>
            /// Runs the real filter view model on the DTO, so the typed dates are checked and
            /// converted as on the screen. It returns true only when AplicaFiltro closed the view.
            /// On a refused filter Fechada stays null, as the theory on invalid filters checks.
            /// </summary>
            public bool EditaFiltro(FiltroDoBalanceteIRPFDTO filtro)
            {
                var viewModel = new FiltroDoBalanceteIRPFViewModel(this, filtro);
                PreenchimentoDoBalancete(viewModel);
                viewModel.AplicaFiltro();
                return Fechada == true;
            }

            /// <summary>
            /// The DRE filter is filled in place with year 2026 and company 3 and always confirmed.
            /// Grau, order and scope stay as the view model set them.
            /// </summary>
            public bool EditaFiltro(FiltroDoDemonstrativoDeResultadoIRPFDTO filtro)
            {
                filtro.Ano = 2026;
                filtro.IdsEmpresas = new List<int> { 3 };
                return true;
            }

            public void ApresentaRazao(FiltroDoRazaoIRPFDTO filtro) => RazaoApresentado = filtro;
            public void AtribuiCabecalhos(List<string> meses) => Cabecalhos = meses;
            public LancamentoContabilDTO SelecionaLancamentoContabil(IEnumerable<LancamentoContabilDTO> lancamentos) => lancamentos.First();

            /// <summary>
            /// Records which entry the razão view model opened for editing, so the test can compare
            /// its Id with the fuel entry's.
            /// </summary>
            public bool EditaLancamentoFiscal(LancamentoIRPFDTO lancamento, bool isModoConsulta)
            {
                LancamentoEditado = lancamento;
                return false;
            }
        }

        /// <summary>
        /// The final date is typed without slashes, yet the period description expects
        /// "31/12/2026", so both typings must parse to the same date. The group toggle comes first,
        /// then company 3's row is toggled by its index. FindIndex gives -1 if company 3 is not
        /// listed.
        /// </summary>
        private static void filtraEmpresa3Em2026(FiltroDoBalanceteIRPFViewModel filtro)
        {
            filtro.DataInicial = "01/01/2026";
            filtro.DataFinal = "31122026";
            filtro.ComutaSelecaoDeEmpresas();
            filtro.ComutaSelecaoDeEmpresa(filtro.Empresas.ToList().FindIndex(e => e.Id == 3));
        }

        /// <summary>
        /// The callback is installed before the view model is built, because Filtra reaches the
        /// filter through the view's EditaFiltro. The optional flag lets one test repeat the query
        /// with accounts that have no balance.
        /// </summary>
        private static BalanceteIRPFViewModel balancete(RelatoriosViewDeTeste view, bool incluirContasSemSaldo = false)
        {
            view.PreenchimentoDoBalancete = filtro =>
            {
                filtraEmpresa3Em2026(filtro);
                filtro.IncluirContasSemSaldo = incluirContasSemSaldo;
            };
            var viewModel = new BalanceteIRPFViewModel(view);
            viewModel.Filtra();
            return viewModel;
        }

        /// <summary>
        /// Puts debit, credit and balance of a razão row in one array, so a row is checked in one
        /// assert. Movement rows have null on the side they do not use; the closing row has 0.
        /// </summary>
        private static decimal?[] linha(RazaoIRPFViewModel.Detalhe d) => new[] { d.ValorDebito, d.ValorCredito, d.ValorSaldo };

        [Fact]
        public void BalanceteDetalhaAContaAnaliticaNoRazaoQueTerminaNoMesmoSaldo()
        {
            var view = new RelatoriosViewDeTeste();
            var viewModel = balancete(view);
            Assert.Equal(new[] { "De 01/01/2026 a 31/12/2026", "4", "MARIA OLIVEIRA" }, new[] { viewModel.DescricaoDoPeriodo, viewModel.DescricaoDoGrau, viewModel.DescricaoDasEmpresas });

            // 1.1.01 is synthetic. Detailing it only produces an information message and sets no
            // razão filter.
            viewModel.Detalha(viewModel.Detalhes.ToList().FindIndex(d => d.ClassificacaoConta == "1.1.01"));
            Assert.Equal("Para esta operação selecione apenas contas analíticas!", Assert.Single(view.Informacoes));
            Assert.Null(view.RazaoApresentado);

            var sicredi = viewModel.Detalhes.Single(d => d.IdConta == 6);
            viewModel.Detalha(viewModel.Detalhes.IndexOf(sicredi));
            Assert.Equal(new object[] { 6, 3, new DateTime(2026, 1, 1), new DateTime(2026, 12, 31) },
                new object[] { view.RazaoApresentado.IdContaContabil, view.RazaoApresentado.IdsEmpresas.Single(), view.RazaoApresentado.DataInicial, view.RazaoApresentado.DataFinal });
            // The razão built from the filter the balancete handed over must open on the account's
            // initial balance and close on its current balance.
            var razao = new RazaoIRPFViewModel(view, view.RazaoApresentado);
            Assert.Equal(sicredi.SaldoAtual, razao.Detalhes.Last().ValorSaldo);
            Assert.Equal(sicredi.SaldoInicial, razao.Detalhes.First().ValorSaldo);
            Assert.Empty(view.Mensagens);
        }

        [Fact]
        public void BalanceteSomaAsFilhasNaNaturezaDaContaEOmiteAsSemSaldoSeNaoPedidas()
        {
            var viewModel = balancete(new RelatoriosViewDeTeste());
            var valores = viewModel.Detalhes.ToDictionary(d => d.ClassificacaoConta, d => new[] { d.SaldoInicial, d.Debitos, d.Creditos, d.SaldoAtual });
            // Sicredi: saldo inicial de 30.000,00 e o movimento de 2024-2025; o lançamento de encerramento fica de fora
            Assert.Equal(new[] { 177709.27M, 200376M, 64756.55M, 313328.72M }, valores["1.1.01.003"]);
            Assert.Equal(new[] { -4056.78M, 0M, 6345.2M, -10401.98M }, valores["1.1.01.001"]);
            Assert.Equal(new[] { 173652.49M, 200376M, 71101.75M, 302926.74M }, valores["1.1.01"]);
            // Credit nature, computed as initial + credits − debits: 151700 + 81400 = 233100. The
            // debits are 0, so the 81400 closing debit is not counted. This matches account 25's
            // razão without the closing entry.
            Assert.Equal(new[] { 151700M, 0M, 81400M, 233100M }, valores["3.1.01.001"]);
            Assert.Equal(new[] { "C", "D" }, new[] { viewModel.Detalhes.Single(d => d.IdConta == 25).Natureza, viewModel.Detalhes.Single(d => d.IdConta == 6).Natureza });
            Assert.True(viewModel.Detalhes.Single(d => d.IdConta == 3).IsContaSintetica);
            Assert.DoesNotContain("2.2.01.002", valores.Keys);

            var comContasSemSaldo = balancete(new RelatoriosViewDeTeste(), true);
            Assert.Equal(servidor.Banco.ContasIRPF.Count, comContasSemSaldo.Detalhes.Count);
            Assert.Equal(0M, comContasSemSaldo.Detalhes.Single(d => d.ClassificacaoConta == "2.2.01.002").SaldoAtual);
        }

        [Theory]
        [InlineData("", "31/12/2026", 3, "Informe as datas inicial e final!")]
        [InlineData("31/12/2026", "01/01/2026", 3, "A data inicial é posterior à data final!")]
        [InlineData("01/01/2026", "31/12/2026", 0, "Selecione ao menos uma empresa!")]
        public void FiltroDoBalanceteRecusaDatasEEmpresasInvalidas(string dataInicial, string dataFinal, int idEmpresa, string mensagem)
        {
            var view = new ViewDeTeste();
            var filtro = new FiltroDoBalanceteIRPFViewModel(view, new FiltroDoBalanceteIRPFDTO { IdsEmpresas = new List<int> { idEmpresa } });
            filtro.DataInicial = dataInicial;
            filtro.DataFinal = dataFinal;
            filtro.AplicaFiltro();
            Assert.Equal(mensagem, Assert.Single(view.Mensagens));
            Assert.Null(view.Fechada);
        }

        [Fact]
        public void RazaoMostraSaldosEContrapartidasEMudaPeriodoContaEExclui()
        {
            // Changing the period in this view only moves the start to 1 Dec 2026 and confirms it.
            var view = new RelatoriosViewDeTeste { EdicaoDePeriodo = p => { p.DataInicial = new DateTime(2026, 12, 1); return true; } };
            var viewModel = new RazaoIRPFViewModel(view, new FiltroDoRazaoIRPFDTO
            {
                IdContaContabil = 6, IdsEmpresas = new List<int> { 3 }, DataInicial = new DateTime(2026, 1, 1), DataFinal = new DateTime(2026, 12, 31)
            });
            Assert.Equal(new object[] { "3 - 1.1.01.003 SICREDI C/C", "SÍTIO SÃO JOSÉ", "De 01/01/2026 a 31/12/2026" },
                new object[] { viewModel.DescricaoDaContaContabil, viewModel.NomesDasEmpresas, viewModel.Periodo });
            // Row 0 is the opening balance, so row 1 is the first movement. The 10 Feb sale adds
            // 81400 to the 177709.27 initial balance, giving 259109.27.
            var venda = viewModel.Detalhes[1];
            Assert.Equal(new object[] { new DateTime(2026, 2, 10), "11 - VENDA DE SOJA", 81400M + 177709.27M },
                new object[] { venda.Data, venda.ContraPartidas, venda.ValorSaldo });

            // December alone gives 3 rows. The opening row is 314328.72, that is 313328.72 + 1000,
            // the balance before the fuel credit. The fuel row brings it back to 313328.72. The
            // last row carries the period sums, debit 0 and credit 1000.
            viewModel.SelecionaPeriodo();
            Assert.Equal(3, viewModel.Detalhes.Count);
            Assert.Equal(new decimal?[] { null, null, 314328.72M }, linha(viewModel.Detalhes[0]));
            Assert.Equal(new object[] { combustivel.Id, "18 - COMBUSTÍVEIS" }, new object[] { viewModel.Detalhes[1].IdLancamento, viewModel.Detalhes[1].ContraPartidas });
            Assert.Equal(new decimal?[] { null, 1000M, 313328.72M }, linha(viewModel.Detalhes[1]));
            Assert.Equal(new decimal?[] { 0M, 1000M, 313328.72M }, linha(viewModel.Detalhes[2]));

            // Indexes are row positions, and row 1 is the fuel entry. The deletion removes it on
            // the server and reloads the rows, leaving only the opening row and a zero closing row
            // at 314328.72.
            viewModel.AlteraLancamento(new[] { 1 });
            Assert.Equal(combustivel.Id, view.LancamentoEditado.Id);
            viewModel.ExcluiLancamento(new[] { 1 });
            Assert.Null(IRPFService.ConsultaLancamento(Login.SessionId, combustivel.Id));
            Assert.Equal(2, viewModel.Detalhes.Count);
            Assert.Equal(new decimal?[] { 0M, 0M, 314328.72M }, linha(viewModel.Detalhes[1]));

            // Account 3 (1.1.01) is synthetic, yet the razão screen accepts it directly. Its
            // closing balance is the balancete's 302926.74 plus the deleted 1000 credit:
            // 303926.74.
            view.SelecaoDeConta = () => Facilities.Caches.Cache.ContaIRPFCache.ConsultaContaPorId(3);
            viewModel.SelecionaContaIRPF();
            Assert.Equal(new decimal?[] { 0M, 0M, 303926.74M }, linha(viewModel.Detalhes.Last()));
            Assert.Empty(view.Mensagens);
        }

        [Theory]
        [InlineData(false, 233100)]
        [InlineData(true, 151700)]
        public void RazaoSoConsideraOEncerramentoDoExercicioQuandoPedido(bool considerar, decimal saldoFinal)
        {
            // Account 25 has credit nature. Without the closing entry the rows are the opening,
            // the 81400 sale and the sums row, ending at 233100. With it, a fourth row is added
            // and the 81400 debit brings the end down to 233100 − 81400 = 151700.
            var razao = IRPFService.ConsultaRazaoParaIRPF(Login.SessionId, new FiltroDoRazaoIRPFDTO
            {
                IdContaContabil = 25, IdsEmpresas = new List<int> { 3 }, DataInicial = new DateTime(2026, 1, 1), DataFinal = new DateTime(2026, 12, 31),
                IsConsiderarEncerramentoExercicio = considerar
            });
            Assert.Equal(new decimal?[] { considerar ? 81400M : 0M, 81400M, saldoFinal }, new[] { razao.Partidas.Last().ValorDebito, razao.Partidas.Last().ValorCredito, razao.Partidas.Last().ValorSaldo });
            Assert.Equal(considerar ? 4 : 3, razao.Partidas.Count);
        }

        [Fact]
        public void DemonstrativoTemOsMesesDoAnoEAbreORazaoDaContaAnalitica()
        {
            var view = new RelatoriosViewDeTeste();
            // Filtra gets its filter from the view's EditaFiltro, which fixes year 2026 and
            // company 3. The headings then run from JAN/2026 to DEZ/2026.
            var viewModel = new DemonstrativoDeResultadoIRPFViewModel(view);
            viewModel.Filtra();
            Assert.Equal(new[] { "JAN/2026", "DEZ/2026" }, new[] { view.Cabecalhos.First(), view.Cabecalhos.Last() });
            Assert.Equal("SÍTIO SÃO JOSÉ", viewModel.NomesDasEmpresas);
            Assert.Equal(4, viewModel.GrauMaximo);

            // Row 0 is a group row, so opening its razão is refused with an information message.
            // Account 35 opens a razão that carries its DRE line name and leaves out the closing
            // entry.
            viewModel.ConsultaRazao(0);
            Assert.Equal("Para esta operação selecione apenas contas analíticas!", Assert.Single(view.Informacoes));
            viewModel.ConsultaRazao(viewModel.Detalhes.ToList().FindIndex(d => d.IdConta == 35));
            Assert.Equal(new object[] { 35, "COMBUSTÍVEIS", 3, new DateTime(2026, 1, 1), new DateTime(2026, 12, 31), false },
                new object[] { view.RazaoApresentado.IdContaContabil, view.RazaoApresentado.ContaDoDRE, view.RazaoApresentado.IdsEmpresas.Single(),
                    view.RazaoApresentado.DataInicial, view.RazaoApresentado.DataFinal, view.RazaoApresentado.IsConsiderarEncerramentoExercicio });
            Assert.Empty(view.Mensagens);
        }

        [Fact]
        public void DemonstrativoSeparaOsMesesAgrupaPeloDREEDeixaDeForaOEncerramento()
        {
            var dre = IRPFService.GeraDemonstrativoDeResultadoParaIRPF(Login.SessionId, new FiltroDoDemonstrativoDeResultadoIRPFDTO
            {
                Ano = 2026, Grau = "Analítico", Ordem = FiltroDoDemonstrativoDeResultadoIRPFDTO.Ordens[0], Abrangencia = "Individual", IdsEmpresas = new List<int> { 3 }
            });
            // Rows are keyed by name plus IdConta. Group rows have IdConta 0, hence keys such as
            // "DESPESAS FINANCEIRAS0".
            var linhas = dre.Detalhes.ToDictionary(d => d.NomeConta + d.IdConta);
            Assert.Equal(new[] { 81400M, 0M, 81400M }, new[] { linhas["VENDA DE SOJA25"].Valor02, linhas["VENDA DE SOJA25"].Valor12, linhas["VENDA DE SOJA25"].ValorTotal });
            // Expenses come out negative by month: 2121.2 in May plus the test's 1000 in December
            // give a total of −3121.2. The soja sale counts in February only, since the December
            // closing entry is left out.
            Assert.Equal(new[] { -2121.2M, -1000M, -3121.2M }, new[] { linhas["COMBUSTÍVEIS35"].Valor05, linhas["COMBUSTÍVEIS35"].Valor12, linhas["COMBUSTÍVEIS35"].ValorTotal });
            Assert.Equal(147576M, linhas["RECEITA BRUTA DA ATIVIDADE RURAL0"].ValorTotal);
            Assert.Equal(-1386.33M, linhas["DESPESAS FINANCEIRAS0"].Valor08);
            // Account 38's August −1386.33 appears under the DRE group DESPESAS FINANCEIRAS, while
            // account 29 DESPESAS shows 0 in that month.
            Assert.Equal(new[] { 0M, -1386.33M }, new[] { linhas["DESPESAS29"].Valor08, linhas["DESPESAS FINANCEIRAS38"].Valor08 });
            Assert.Equal(new[] { "RESULTADO DO PERÍODO", "76474.25" }, new[] { dre.Detalhes.Last().NomeConta, dre.Detalhes.Last().ValorTotal.ToString() });
            Assert.DoesNotContain("RECEITA DE ARRENDAMENTO28", linhas.Keys);
        }

        [Theory]
        [InlineData(3, "Analítico", 0, "Individual", "RECEITA BRUTA DA ATIVIDADE RURAL|RECEITAS|RECEITA DA ATIVIDADE RURAL|VENDAS|VENDA DE SOJA|VENDA DE MILHO|VENDA DE GADO", 81400)]
        [InlineData(3, "Analítico", 1, "Individual", "RECEITA BRUTA DA ATIVIDADE RURAL|RECEITAS|RECEITA DA ATIVIDADE RURAL|VENDAS|VENDA DE GADO|VENDA DE MILHO|VENDA DE SOJA", 81400)]
        [InlineData(3, "2", 0, "Individual", "RECEITA BRUTA DA ATIVIDADE RURAL|RECEITAS|RECEITA DA ATIVIDADE RURAL", 81400)]
        [InlineData(1, "1", 0, "Individual", "RECEITA BRUTA DA ATIVIDADE RURAL|RECEITAS", 203500)]
        [InlineData(1, "1", 0, "Grupo", "RECEITA BRUTA DA ATIVIDADE RURAL|RECEITAS", 407000)]
        public void DemonstrativoRespeitaGrauOrdemEAbrangencia(int idEmpresa, string grau, int ordem, string abrangencia, string receitas, decimal fevereiro)
        {
            var dre = IRPFService.GeraDemonstrativoDeResultadoParaIRPF(Login.SessionId, new FiltroDoDemonstrativoDeResultadoIRPFDTO
            {
                Ano = 2026, Grau = grau, Ordem = FiltroDoDemonstrativoDeResultadoIRPFDTO.Ordens[ordem], Abrangencia = abrangencia, IdsEmpresas = new List<int> { idEmpresa }
            });
            // Finds the next group row after row 0, so the names compared are those of the first
            // group only. If no later group exists, FindIndex gives −1 and Take gives no rows.
            var grupoSeguinte = dre.Detalhes.FindIndex(1, d => d.IdConta == 0);
            Assert.Equal(receitas, string.Join("|", dre.Detalhes.Take(grupoSeguinte).Select(d => d.NomeConta)));
            // The Grupo case adds the other companies of company 1's group: 407000 is twice the
            // 203500 of company 1 alone. Ordens[1] lists the sales alphabetically, and grau "2"
            // and "1" cut the tree at three and two names.
            Assert.Equal(fevereiro, dre.Detalhes[0].Valor02);
        }
    }
}
