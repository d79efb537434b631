/*
 * Checks the IRPF opening-balance screen. A container fetched per company feeds
 * SaldosIniciaisIRPFViewModel, typed values roll up into the synthetic accounts, and Salva sends
 * them to the server or refuses with a message. The last test runs the container's Calcula on a
 * hand-built tree to show how a synthetic balance is derived from its children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Facilities.classes;
using SOLLANEX.ViewModels;
using WebserviceClients.Services;
using Xunit;

namespace SOLLANEX.Tests
{
    public class SaldosIniciaisIRPFTests : IDisposable
    {
        private readonly ServidorDeTeste servidor = new ServidorDeTeste();

        public void Dispose() => servidor.Dispose();

        /// <summary>
        /// Single throws if the classification is missing or repeated among the rows.
        /// </summary>
        private static SaldosIniciaisIRPFViewModel.Detalhe detalhe(SaldosIniciaisIRPFViewModel viewModel, string classificacao) =>
            viewModel.Detalhes.Single(d => d.Classificacao == classificacao);

        [Fact]
        public void DigitaOsSaldosDaEmpresaTotalizaAsSinteticasESalva()
        {
            var view = new ViewDeTeste();
            var container = IRPFService.ConsultaSaldosIniciaisIRPF(Login.SessionId, 2);
            Assert.Equal("FAZENDA SANTA RITA", container.NomeDaEmpresa);
            var viewModel = new SaldosIniciaisIRPFViewModel(view, container, false);
            Assert.Equal("01/01/2024", viewModel.DataDeReferencia);
            Assert.Equal(39, viewModel.Detalhes.Count);
            Assert.True(detalhe(viewModel, "1.1.01").IsContaSintetica);
            // Synthetic rows carry no reduced code; their values come from their children.
            Assert.Null(detalhe(viewModel, "1.1.01").CodigoReduzido);

            detalhe(viewModel, "1.1.01.001").ValorDebito = 1000;
            detalhe(viewModel, "1.1.01.003").ValorDebito = 500;
            detalhe(viewModel, "2.2.01.001").ValorDebito = 300;
            detalhe(viewModel, "2.2.01.001").ValorCredito = 1500;
            Assert.Null(detalhe(viewModel, "2.2.01.001").ValorDebito);
            // 1.1.01 sums its analytic children, 1000 + 500 = 1500, and that total climbs up to
            // grade 1 "1". Group "2" gets the 1500 credit the same way.
            Assert.Equal(1500, detalhe(viewModel, "1.1.01").ValorDebito);
            Assert.Equal(1500, detalhe(viewModel, "1").ValorDebito);
            Assert.Equal(1500, detalhe(viewModel, "2").ValorCredito);

            viewModel.DataDeReferencia = "01/01/2025";
            viewModel.Salva();
            Assert.Empty(view.Mensagens);
            Assert.True(view.Fechada);

            var salvo = IRPFService.ConsultaSaldosIniciaisIRPF(Login.SessionId, 2);
            Assert.Equal(new DateTime(2025, 1, 1), salvo.DataDeReferencia);
            var saldos = salvo.SaldosSemHierarquia.ToDictionary(s => s.Classificacao);
            Assert.Equal(1000, saldos["1.1.01.001"].ValorDebito);
            Assert.Equal(1500, saldos["2.2.01.001"].ValorCredito);
            // The totals computed on screen are stored too, as 1.1 shows.
            Assert.Equal(1500, saldos["1.1"].ValorDebito);
        }

        [Theory]
        [InlineData(2, "31/12/2024")]
        [InlineData(1, "01/01/2025")]
        [InlineData(2, "")]
        public void SalvarNoPeriodoFechadoOuSemDataERecusado(int idEmpresa, string data)
        {
            var view = new ViewDeTeste();
            var viewModel = new SaldosIniciaisIRPFViewModel(view, IRPFService.ConsultaSaldosIniciaisIRPF(Login.SessionId, idEmpresa), false);
            viewModel.DataDeReferencia = data;
            viewModel.Salva();
            // Both dated cases expect the same closing-date message, including company 1 with
            // 01/01/2025. An empty date fails with its own message instead.
            Assert.Equal(data == "" ? "Data de referência não informada!" : "Saldos iniciais até a data de fechamento do IRPF (31/12/2024) não podem ser incluídos nem alterados!",
                Assert.Single(view.Mensagens));
            Assert.Null(view.Fechada);
        }

        /// <summary>
        /// Builds one node of the balance tree together with its children.
        /// </summary>
        private static SaldosIniciaisIRPFContainerDTO.Saldo saldo(decimal? debito, decimal? credito, params SaldosIniciaisIRPFContainerDTO.Saldo[] filhos) =>
            new SaldosIniciaisIRPFContainerDTO.Saldo { ValorDebito = debito, ValorCredito = credito, Saldos = filhos.ToList() };

        [Theory]
        [InlineData(100, 30, 70, null)]
        [InlineData(30, 100, null, 70)]
        [InlineData(50, 50, null, null)]
        public void CalculaTotalizaAsSinteticasPeloLiquidoDasFilhas(int debito, int credito, int? debitoEsperado, int? creditoEsperado)
        {
            var neta = saldo(null, credito);
            // The mother's own 999 and the middle child's 7 are overwritten, because Calcula works
            // bottom-up. The middle child takes its grandchild's credit, and the mother nets debit
            // against credit. For 100 and 30 the mother ends with a debit of 70, for 30 and 100 a
            // credit of 70, and for 50 and 50 both are null.
            var mae = saldo(999, null, saldo(debito, null), saldo(7, null, neta));
            var container = new SaldosIniciaisIRPFContainerDTO { Saldos = new List<SaldosIniciaisIRPFContainerDTO.Saldo> { saldo(1, 1, mae) } };
            container.Calcula();
            Assert.Equal(debitoEsperado, (int?)mae.ValorDebito);
            Assert.Equal(creditoEsperado, (int?)mae.ValorCredito);
            // The root holds only the mother, so it ends with the mother's values.
            Assert.Equal(debitoEsperado, (int?)container.Saldos[0].ValorDebito);
            Assert.Equal(credito, (int?)mae.Saldos[1].ValorCredito);
        }
    }
}
