/*
 * Tests the year-end closing of the IRPF books, the closing-date setting and the retroactive
 * generation of IRPF entries from accounting entries. The stub view either saves the proposed
 * closing entry through LancamentoIRPFViewModel or keeps the entry opened for consultation.
 * saldosDeResultado reads result-account balances straight from the test server's in-memory bank.
 * Tests drive the view models and also call IRPFService directly, after adjusting
 * CONTA_IRPF_LUCROS or the seeded entries in servidor.Banco when a case needs it.
 */
using System;
using System.Linq;
using DataTransfer.DTO;
using Facilities.classes;
using SOLLANEX.Interfaces;
using SOLLANEX.ViewModels;
using WebserviceClients.Services;
using Xunit;

namespace SOLLANEX.Tests
{
    public class EncerramentoDeExercicioTests : IDisposable
    {
        private readonly ServidorDeTeste servidor = new ServidorDeTeste();

        public void Dispose() => servidor.Dispose();

        /// <summary>
        /// Abre o editor do lançamento como a tela faz: grava o proposto ou guarda o consultado
        /// </summary>
        private class EncerramentoViewDeTeste : ViewDeTeste, IEncerramentoDeExercicioIRPFView
        {
            public LancamentoIRPFDTO Consultado { get; private set; }

            public bool EditaLancamento(LancamentoIRPFDTO lancamento, bool isModoConsulta)
            {
                // In consultation mode nothing is saved, and the DTO is kept for the test to
                // inspect. Otherwise the proposed entry is saved, and success means the shared
                // message list is still empty.
                if (isModoConsulta)
                    Consultado = lancamento;
                else
                    new LancamentoIRPFViewModel(this, lancamento, false).Salva();
                return Mensagens.Count == 0;
            }
        }

        /// <summary>
        /// Debit-minus-credit balances, taken from MovimentoAnterior for one company and date, of
        /// the grade-4 accounts whose DRE group is not "NÃO SE APLICA". After a closing, every one
        /// of them must be 0 on 1 January of the next year.
        /// </summary>
        private decimal[] saldosDeResultado(int idEmpresa, DateTime data) => servidor.Banco.ContasIRPF
            .Where(c => c.Grau == 4 && c.GrupoDoDRE != "NÃO SE APLICA")
            .Select(c => servidor.Banco.MovimentoAnterior(c, new[] { idEmpresa }, data))
            .Select(m => m.Debitos - m.Creditos).ToArray();

        [Fact]
        public void EncerraConsultaEReverteOExercicio()
        {
            var view = new EncerramentoViewDeTeste();
            // Year 1900 is rejected before anything is listed.
            var viewModel = new EncerramentoDeExercicioIRPFViewModel(view) { Ano = 1900 };
            viewModel.Atualiza();
            Assert.Equal("Ano incorreto!", view.Mensagens.Single());
            view.Mensagens.Clear();
            viewModel.Ano = 2025;
            viewModel.Atualiza();
            // For 2025 there are three rows, all of them "Não encerrado".
            Assert.Equal(new[] { "Não encerrado" }, viewModel.Encerramentos.Select(e => e.Situacao).Distinct());
            Assert.Equal(3, viewModel.Encerramentos.Count);

            // Consulting or reverting a year that is still open only produces an information, once
            // for each call.
            viewModel.ConsultaLancamento(0);
            viewModel.ReverteEncerramentoDeExercicio(0);
            Assert.Equal(new[] { "Ano exercício ainda não encerrado!", "Ano exercício ainda não encerrado!" }, view.Informacoes);

            // SelecaoDeConta supplies the account chosen during the closing. Account 19 is refused
            // as not analytic, while account 21 is accepted and CONTA_IRPF_LUCROS then holds "10".
            view.SelecaoDeConta = () => servidor.Banco.Conta(19);
            viewModel.EncerraExercicio(0);
            Assert.Equal("Para esta operação, selecione uma conta analítica!", view.Mensagens.Single());
            view.Mensagens.Clear();
            view.SelecaoDeConta = () => servidor.Banco.Conta(21);
            viewModel.EncerraExercicio(0);
            Assert.Empty(view.Mensagens);
            Assert.Equal("10", servidor.Banco.Parametro("CONTA_IRPF_LUCROS").Valor);
            Assert.Equal("Encerrado", viewModel.Encerramentos[0].Situacao);
            // The closing must leave every result account of company 1 at zero on 01/01/2026.
            Assert.All(saldosDeResultado(1, new DateTime(2026, 1, 1)), saldo => Assert.Equal(0M, saldo));

            // Closing a second time only informs that the year is already closed. Consulting then
            // returns the 2025 closing entry dated 31/12/2025.
            viewModel.EncerraExercicio(0);
            viewModel.ConsultaLancamento(0);
            Assert.Equal("Ano exercício já encerrado!", view.Informacoes.Last());
            Assert.Equal(new object[] { 2025, "ENCERRAMENTO DO EXERCÍCIO 2025", new DateTime(2025, 12, 31) },
                new object[] { view.Consultado.AnoDeEncerramento, view.Consultado.Historico, view.Consultado.DataReferencia });

            // Declining the confirmation leaves the year closed on the server. Accepting reopens
            // it both in the list and on the server, and the result balances are no longer all
            // zero.
            view.RespostaDaConfirmacao = false;
            viewModel.ReverteEncerramentoDeExercicio(0);
            Assert.Equal("Encerrado", IRPFService.ListaEncerramentosDeExercicio(Login.SessionId, 2025)[0].Situacao);
            view.RespostaDaConfirmacao = true;
            viewModel.ReverteEncerramentoDeExercicio(0);
            Assert.Equal("Não encerrado", viewModel.Encerramentos[0].Situacao);
            Assert.Equal("Não encerrado", IRPFService.ListaEncerramentosDeExercicio(Login.SessionId, 2025)[0].Situacao);
            Assert.NotEqual(0M, saldosDeResultado(1, new DateTime(2026, 1, 1)).Sum());
        }

        /// <summary>
        /// O encerramento zera as contas de resultado e a conta de lucros recebe a diferença: a crédito no lucro, a débito no prejuízo
        /// </summary>
        [Theory]
        [InlineData(1, false, 10, 228131.24)]
        [InlineData(3, true, 8, -100935.51)]
        public void LancamentoDeEncerramentoZeraAsContasDeResultado(int idEmpresa, bool semVendasDeGraos, int partidas, decimal lucro)
        {
            // Account 10 is set as the profits account directly in the bank. For company 3, every
            // entry that touches accounts 25 or 26 is removed, which turns the result negative.
            // The profits leg then ends with more debit than credit (-100935.51).
            servidor.Banco.Parametro("CONTA_IRPF_LUCROS").Valor = "10";
            if (semVendasDeGraos)
                servidor.Banco.Lancamentos.RemoveAll(l => l.IdEmpresa == idEmpresa && l.Partidas.Any(p => p.IdContaIRPF == 25 || p.IdContaIRPF == 26));

            var lancamento = IRPFService.ConsultaLancamentoParaEncerramentoDeExercicio(Login.SessionId, 2025, idEmpresa);
            // The count includes the profits leg, which must come last.
            Assert.Equal(partidas, lancamento.Partidas.Count);
            var partidaDeLucros = lancamento.Partidas.Last();
            Assert.Equal("10 - LUCROS OU PREJUÍZOS ACUMULADOS", partidaDeLucros.NomeDaConta);
            Assert.Equal(lucro, (partidaDeLucros.ValorCredito ?? 0) - (partidaDeLucros.ValorDebito ?? 0));
            // The entry's Valor must equal the sum of all credits.
            Assert.Equal(lancamento.Valor, lancamento.Partidas.Sum(p => p.ValorCredito ?? 0));

            // After the save, the result balances are zero. Saving the same closing again must
            // throw with "já foi encerrado".
            IRPFService.SalvaLancamento(Login.SessionId, lancamento);
            Assert.All(saldosDeResultado(idEmpresa, new DateTime(2026, 1, 1)), saldo => Assert.Equal(0M, saldo));
            Assert.Contains("já foi encerrado", Assert.Throws<Exception>(() => IRPFService.SalvaLancamento(Login.SessionId, lancamento)).Message);
        }

        [Theory]
        [InlineData(2024, 1, "10", "Período fechado até 31/12/2024!")]
        [InlineData(2025, 1, "", "A conta de lucros e prejuízos (parâmetro CONTA_IRPF_LUCROS) não está definida!")]
        [InlineData(2025, 4, "10", "As contas de resultado da empresa não têm saldo em 2025!")]
        public void EncerramentoRecusado(int ano, int idEmpresa, string contaDeLucros, string mensagem)
        {
            // Refusals arrive as exceptions from the service: a year inside the closed period, an
            // empty profits-account parameter, or a company whose result accounts have no balance.
            servidor.Banco.Parametro("CONTA_IRPF_LUCROS").Valor = contaDeLucros;
            Assert.Equal(mensagem, Assert.Throws<Exception>(() => IRPFService.ConsultaLancamentoParaEncerramentoDeExercicio(Login.SessionId, ano, idEmpresa)).Message);
        }

        [Fact]
        public void DataDeFechamentoValidaEPassaAValerNoServidor()
        {
            var view = new ViewDeTeste();
            var viewModel = new DataDeFechamentoIRPFViewModel(view);
            // The closing date starts at 31/12/2024.
            Assert.Equal("31/12/2024", viewModel.DataDoFechamento);
            // Tomorrow is built from today's date, so the future date is rejected on any run. Each
            // invalid value gives one message and leaves the dialog open.
            foreach (var data in new[] { "", DateTime.Today.AddDays(1).ToString("dd/MM/yyyy") })
            {
                viewModel.DataDoFechamento = data;
                viewModel.Salva();
            }
            Assert.Equal(new[] { "Data não informada!", "Data inválida!" }, view.Mensagens.Select(m => m.Trim()));
            Assert.Null(view.Fechada);

            // A valid date closes the dialog and applies at once on the server, which then refuses
            // to save entry 41.
            viewModel.DataDoFechamento = "30/06/2026";
            viewModel.Salva();
            Assert.True(view.Fechada);
            var lancamento = IRPFService.ConsultaLancamento(Login.SessionId, 41);
            Assert.Equal("Período fechado até 30/06/2026!", Assert.Throws<Exception>(() => IRPFService.SalvaLancamento(Login.SessionId, lancamento)).Message);
        }

        [Fact]
        public void GeraOsLancamentosQueFaltamUmaSoVez()
        {
            var view = new ViewDeTeste();
            var viewModel = new GeracaoDeLancamentosIRPFRetroativosViewModel(view);
            // Three invalid dates give three messages: empty, before 01/01/2014, and in the
            // future.
            foreach (var data in new[] { "", "31/12/2013", DateTime.Today.AddDays(1).ToString("dd/MM/yyyy") })
            {
                viewModel.DataFormatada = data;
                viewModel.IniciaGeracao();
            }
            Assert.Equal(new[] { "Data não informada!", "Data abaixo do limite permitido (01/01/2014)!", "A data está no futuro!" }, view.Mensagens.Select(m => m.Trim()));

            viewModel.DataFormatada = "01/01/2025";
            viewModel.IniciaGeracao();
            Assert.Equal("Concluído!", view.Informacoes.Single());
            // The bank starts with 60 entries, so Skip(60) takes only the generated ones. These
            // are for movements 59, 57 and 58, in that order, and each records the same id as its
            // origin and as its financial movement.
            var gerados = servidor.Banco.Lancamentos.Skip(60).ToList();
            Assert.Equal(new int?[] { 59, 57, 58 }, gerados.Select(l => l.IdOrigem));
            Assert.Equal(new int?[] { 59, 57, 58 }, gerados.Select(l => l.IdMovimentacaoFinanceira));
            // The third generated entry is the soy sale of company 1 on 21/10/2026 worth 22500,
            // with its first and second legs on IRPF accounts 5 and 25.
            Assert.Equal(new object[] { 1, new DateTime(2026, 10, 21), "VENDA DE SOJA NF 9001", 22500M, 5, 25 },
                new object[] { gerados[2].IdEmpresa, gerados[2].DataReferencia, gerados[2].Historico, gerados[2].Valor, gerados[2].Partidas[0].IdContaIRPF, gerados[2].Partidas[1].IdContaIRPF });

            // A second run from the same date adds nothing, so the count stays at 63.
            IRPFService.GeraLancamentosRetroativos(Login.SessionId, new DateTime(2025, 1, 1));
            Assert.Equal(63, servidor.Banco.Lancamentos.Count);
        }

        [Theory]
        [InlineData("31/12/2024", "Período fechado até 31/12/2024!")]
        [InlineData("01/01/2025", "Lançamento gerencial 61 de 01/12/2026: a conta 4.1.01.005 - CORRETIVOS DE SOLO não existe no plano de contas do IRPF!")]
        public void GeracaoRecusadaNaoGravaNada(string data, string mensagem)
        {
            var corretivo = new Servidor.LancamentoContabil { Id = 61, IdEmpresa = 1, Data = new DateTime(2026, 12, 1), IdMovimentacaoFinanceira = 60 };
            corretivo.Partidas.Add(new LancamentoContabilDTO.Partida { ClassificacaoDaConta = "4.1.01.005", NomeDaConta = "CORRETIVOS DE SOLO", ValorDebito = 10M });
            servidor.Banco.LancamentosContabeis.Add(corretivo);
            var view = new ViewDeTeste();
            var viewModel = new GeracaoDeLancamentosIRPFRetroativosViewModel(view) { DataFormatada = data };
            viewModel.IniciaGeracao();
            Assert.Equal(mensagem, view.Mensagens.Single());
            Assert.True(viewModel.IsBotoesHabilitados);
            Assert.Equal(60, servidor.Banco.Lancamentos.Count);
        }
    }
}
