/*
 * Tests the IRPF lançamento list, the lançamento editor view model, the WinForms editor form and
 * the save and delete rules of IRPFService, each against a fresh ServidorDeTeste. The list is
 * opened by storing a filter under the "FiltroDeLancamentosIrpf" preference before building
 * LancamentosIRPFViewModel. Its view double opens the real editor view model, lets the test's
 * Preenchimento fill it, and calls Salva, the same way the screen does. The service tests start
 * from lancamentoValido and change one field per case, so each rule is checked on its own.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DataTransfer.DTO;
using Facilities.classes;
using Newtonsoft.Json;
using SOLLANEX.Interfaces;
using SOLLANEX.ViewModels;
using SOLLANEX.Views;
using WebserviceClients.Services;
using Xunit;

namespace SOLLANEX.Tests
{
    public class LancamentosTests : IDisposable
    {
        private readonly ServidorDeTeste servidor = new ServidorDeTeste();

        public void Dispose() => servidor.Dispose();

        /// <summary>
        /// A lista abre o editor do lançamento como a tela faz: o editor preenche o lançamento e salva
        /// </summary>
        private class LancamentosViewDeTeste : ViewDeTeste, ILancamentosIRPFView
        {
            /// <summary>
            /// When null, the editor saves the lançamento unchanged, which the copy step relies on.
            /// </summary>
            public Action<LancamentoIRPFViewModel> Preenchimento { get; set; }
            public List<LancamentoContabilDTO> LancamentosContabeisOferecidos { get; private set; }

            public bool EditaFiltro(FiltroDeLancamentosIRPFDTO filtro) => false;

            /// <summary>
            /// Returns true only while no message has been recorded. Mensagens accumulates, so one
            /// earlier message makes every later edit report failure.
            /// </summary>
            public bool EditaLancamentoFiscal(LancamentoIRPFDTO lancamento, bool isModoConsulta)
            {
                var viewModel = new LancamentoIRPFViewModel(this, lancamento, isModoConsulta);
                Preenchimento?.Invoke(viewModel);
                viewModel.Salva();
                return Mensagens.Count == 0;
            }

            public LancamentoContabilDTO SelecionaLancamentoContabil(IEnumerable<LancamentoContabilDTO> lancamentos)
            {
                // Keeps the offered list so that a test can check its order. The first entry is
                // always the one chosen.
                LancamentosContabeisOferecidos = lancamentos.ToList();
                return LancamentosContabeisOferecidos.First();
            }
        }

        /// <summary>
        /// Opens companies 1 and 2 over the whole given year, with both dates taken into account.
        /// </summary>
        private static LancamentosIRPFViewModel abreLista(LancamentosViewDeTeste view, int ano)
        {
            Login.SetPreferencia("FiltroDeLancamentosIrpf", JsonConvert.SerializeObject(new FiltroDeLancamentosIRPFDTO
            {
                DataInicial = new DateTime(ano, 1, 1), DataFinal = new DateTime(ano, 12, 31),
                IsConsiderarDataInicial = true, IsConsiderarDataFinal = true, IdsEmpresas = new List<int> { 1, 2 }
            }));
            return new LancamentosIRPFViewModel(view);
        }

        /// <summary>
        /// A balanced entry of 100: a debit on account 35 with property 2 and a credit on account
        /// 4, for company 1 in June 2026. Each refusal case in SalvarRecusaLancamentoInvalido
        /// breaks exactly one part of it.
        /// </summary>
        private static LancamentoIRPFDTO lancamentoValido() => new LancamentoIRPFDTO
        {
            IdEmpresa = 1,
            DataReferencia = new DateTime(2026, 6, 1),
            Historico = "TESTE",
            Partidas = new List<LancamentoIRPFDTO.Partida>
            {
                new LancamentoIRPFDTO.Partida { IdContaIRPF = 35, ValorDebito = 100M, IdImovelRural = 2 },
                new LancamentoIRPFDTO.Partida { IdContaIRPF = 4, ValorCredito = 100M }
            }
        };

        [Fact]
        public void ListaIncluiAlteraCopiaExcluiEConsultaOsLancamentosContabeis()
        {
            var view = new LancamentosViewDeTeste();
            var viewModel = abreLista(view, 2026);
            // Fifteen lançamentos plus a closing row whose value is their sum.
            Assert.Equal(15 + 1, viewModel.Detalhes.Count);
            Assert.Equal(viewModel.Detalhes.Take(15).Sum(d => d.Valor), viewModel.Detalhes.Last().Valor);

            view.Preenchimento = vm =>
            {
                vm.IdEmpresa = 2;
                vm.Historico = "COMPRA DE DIESEL";
                vm.Partidas[0].NomeDaContaContabil = "18";
                vm.Partidas[0].ValorDebito = 250M;
                vm.Partidas[1].NomeDaContaContabil = "1";
                vm.Partidas[1].ValorCredito = 250M;
            };
            viewModel.Inclui();
            Assert.Empty(view.Mensagens);
            // A new entry lands just before the closing total row.
            var incluido = viewModel.Detalhes[viewModel.Detalhes.Count - 2];
            Assert.Equal(new object[] { "COMPRA DE DIESEL", 250M, "FAZENDA SANTA RITA" }, new object[] { incluido.Historico, incluido.Valor, incluido.NomeDaEmpresa });
            Assert.Equal("18 - COMBUSTÍVEIS", IRPFService.ConsultaLancamento(Login.SessionId, incluido.Id.Value).Partidas[0].NomeDaConta);

            view.Preenchimento = vm => vm.Historico = "DIESEL S10";
            viewModel.Altera(viewModel.Detalhes.IndexOf(incluido));
            Assert.Equal("DIESEL S10", IRPFService.ConsultaLancamento(Login.SessionId, incluido.Id.Value).Historico);

            // Lançamento 40 is kept for the copy and for the accounting query below.
            var indiceDoOriginado = viewModel.Detalhes.ToList().FindIndex(d => d.Id == 40);
            view.Preenchimento = null;
            // Copying with no edits saves a new lançamento. It gets a higher Id, its origin is
            // cleared, and every partida points at the copy and has a zero IdLancamentoProvisao.
            viewModel.Copia(indiceDoOriginado);
            var copia = IRPFService.ConsultaLancamento(Login.SessionId, viewModel.Detalhes[viewModel.Detalhes.Count - 2].Id.Value);
            Assert.True(copia.Id > 40 && copia.IdOrigem == null && copia.Partidas.All(p => p.IdLancamento == copia.Id && p.IdLancamentoProvisao == 0));

            // Deleting removes the entry from both the server and the list.
            viewModel.Exclui(viewModel.Detalhes.IndexOf(incluido));
            Assert.Null(IRPFService.ConsultaLancamento(Login.SessionId, incluido.Id.Value));
            Assert.DoesNotContain(incluido, viewModel.Detalhes);

            viewModel.ConsultaLancamentosContabeis(indiceDoOriginado);
            // Entries 60 and 38 are offered in that order. The double takes 60, whose company is
            // shown.
            Assert.Equal(new[] { 60, 38 }, view.LancamentosContabeisOferecidos.Select(l => l.Id));
            Assert.Equal("FAZENDA BOA VISTA", view.LancamentoContabilApresentado.NomeDaEmpresa);
            Assert.Empty(view.Mensagens);
        }

        /// <summary>
        /// The 2024 list flags entries whose management origin was deleted or changed. A filter
        /// that sets only the final date must list from the first entry on.
        /// </summary>
        [Fact]
        public void ListaAvisaOrigemExcluidaOuModificadaERespeitaAsDatasConsideradas()
        {
            var view = new LancamentosViewDeTeste();
            var viewModel = abreLista(view, 2024);
            Assert.Equal("O lançamento gerencial de origem foi excluído!", viewModel.Detalhes.Single(d => d.Id == 5).Mensagem);
            Assert.Null(viewModel.Detalhes.Single(d => d.Id == 1).Mensagem);
            // Lançamento 7 belongs to company 3, which this list leaves out.
            Assert.DoesNotContain(viewModel.Detalhes, d => d.Id == 7);

            // Only DataFinal is considered, so the list runs from the earliest entry up to
            // 31/12/2024.
            var filtro = new FiltroDeLancamentosIRPFDTO { DataFinal = new DateTime(2024, 12, 31), IsConsiderarDataFinal = true, IdsEmpresas = new List<int> { 3 } };
            var lista = WebserviceClients.Rest.RestClient.Post<LancamentosIRPFDTO>("IrpfAPI/Lancamentos/Lista", filtro).Lancamentos;
            Assert.Equal(new[] { 7, 8, 9, 10 }, lista.Select(l => l.Id));
            // A Detalhe built directly from the DTO derives the "modified" warning on its own.
            Assert.Equal("O lançamento gerencial de origem foi modificado após o encerramento da contabilidade fiscal",
                new LancamentosIRPFViewModel.Detalhe(lista[0]).Mensagem);
        }

        [Fact]
        public void EditorResolveContasDigitadasSelecionaImovelEMostraORecusoDoServidor()
        {
            // The double's account dialog always returns account Id 5, and its item dialog picks
            // "FAZENDA SANTA RITA".
            var view = new ViewDeTeste
            {
                SelecaoDeConta = () => Facilities.Caches.Cache.ContaIRPFCache.ConsultaContaPorId(5),
                SelecaoDeItem = itens => itens.Single(i => i.Caption == "FAZENDA SANTA RITA")
            };
            var lancamento = new LancamentoIRPFDTO { IdEmpresa = 1, DataReferencia = new DateTime(2026, 7, 1), Partidas = new List<LancamentoIRPFDTO.Partida> { new LancamentoIRPFDTO.Partida(), new LancamentoIRPFDTO.Partida() } };
            var viewModel = new LancamentoIRPFViewModel(view, lancamento, false);
            // An unknown code clears the field, while a known one is shown as "code - name".
            viewModel.Partidas[0].NomeDaContaContabil = "999";
            Assert.Equal(string.Empty, viewModel.Partidas[0].NomeDaContaContabil);
            viewModel.Partidas[0].NomeDaContaContabil = "16";
            Assert.Equal("16 - FERTILIZANTES", viewModel.Partidas[0].NomeDaContaContabil);
            // The account chosen through the dialog, Id 5, is shown as "2 - BANCO DO BRASIL C/C".
            viewModel.SelecionaConta(1);
            Assert.Equal("2 - BANCO DO BRASIL C/C", viewModel.Partidas[1].NomeDaContaContabil);
            viewModel.SelecionaImovelRural(0);
            Assert.Equal(2, viewModel.Partidas[0].IdImovelRural);
            // Typing client "3" resolves to that client's full caption.
            viewModel.Partidas[0].NomeDoClienteFornecedor = "3";
            Assert.Equal("3 - AGRO INSUMOS RIO VERDE LTDA", viewModel.Partidas[0].NomeDoClienteFornecedor);
            viewModel.Partidas[0].ValorDebito = 900M;
            viewModel.Partidas[1].ValorCredito = 800M;
            // A third partida of 1000 is added and then removed. The totals return to 900 and 800,
            // and the lançamento value follows the debits at 900.
            viewModel.IncluiPartida();
            viewModel.Partidas[2].ValorDebito = 1000M;
            viewModel.ExcluiPartida(2);
            Assert.Equal(900M, lancamento.Valor);
            Assert.Equal(new[] { 900M, 800M }, new[] { viewModel.TotalDebitos, viewModel.TotalCreditos });

            viewModel.Salva();
            // The unbalanced save is refused with one message and leaves Fechada unset, so the
            // editor stays open.
            Assert.Equal("O total dos débitos (900,00) é diferente do total dos créditos (800,00)!", Assert.Single(view.Mensagens));
            Assert.Null(view.Fechada);

            viewModel.Partidas[1].ValorCredito = 900M;
            // Once balanced, the save closes the editor, assigns an Id, fills the company name and
            // stores the property link.
            viewModel.Salva();
            Assert.True(view.Fechada);
            Assert.True(lancamento.Id > 0);
            Assert.Equal(new object[] { 900M, "FAZENDA BOA VISTA" }, new object[] { lancamento.Valor, lancamento.NomeDaEmpresa });
            Assert.Equal(2, IRPFService.ConsultaLancamento(Login.SessionId, lancamento.Id).Partidas[0].IdImovelRural);
        }

        /// <summary>
        /// O editor como o programa o abre: o valor escrito como a grade o mostra (1.500,00) é aceito, e os comandos da barra
        /// gravam a célula em edição antes de rodar, ou desfazem a edição que não é um valor
        /// </summary>
        [Fact]
        public void EditorAceitaValorComSeparadorDeMilharEGravaACelulaEmEdicaoAntesDosComandos()
        {
            // The culture is set to pt-BR for this thread so that "1.500,00" parses as 1500. The
            // finally block restores it because the setting is thread-wide.
            var cultura = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            try
            {
                var lancamento = lancamentoValido();
                lancamento.Partidas[0].ValorDebito = 1500M;
                // The real form is shown so that its grid can enter edit mode.
                using (var view = new LancamentoIRPFView(lancamento, false))
                {
                    view.Show();
                    var grid = (DataGridView)view.Controls.Find("grid", true).Single();
                    // Moves to the credit cell of a row, starts editing and types text without
                    // committing it.
                    Action<int, string> digita = (linha, texto) =>
                    {
                        grid.CurrentCell = grid.Rows[linha].Cells["ValorCredito"];
                        grid.BeginEdit(true);
                        grid.EditingControl.Text = texto;
                    };
                    // Finds a toolbar button by its text across all the form's ToolStrips and
                    // clicks it.
                    Action<string> clica = texto => view.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).Single(i => i.Text == texto).PerformClick();

                    // The "Incluir partida" click must first commit the pending "1.500,00", giving
                    // 1500 on row 1, and then add a third row.
                    digita(1, "1.500,00");
                    clica("Incluir partida");
                    Assert.Equal(new object[] { 3, 1500M }, new[] { grid.Rows.Count, grid.Rows[1].Cells["ValorCredito"].Value });
                    // Text that is not a number is discarded, and the "Excluir partida" click then
                    // removes the row, leaving two.
                    digita(2, "abc");
                    clica("Excluir partida");
                    Assert.Equal(2, grid.Rows.Count);
                    ((Button)view.Controls.Find("btSalvar", true).Single()).PerformClick();
                }
                // The saved credit proves that the committed value reached the server.
                Assert.Equal(1500M, IRPFService.ConsultaLancamento(Login.SessionId, lancamento.Id).Partidas[1].ValorCredito);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = cultura;
            }
        }

        /// <summary>
        /// Each case changes one field of lancamentoValido and expects that exact server message.
        /// </summary>
        [Theory]
        [InlineData("desbalanceado", "O total dos débitos (1.000,00) é diferente do total dos créditos (100,00)!")]
        [InlineData("sintetica", "Partida 1: informe uma conta analítica ativa!")]
        [InlineData("inativa", "Partida 2: informe uma conta analítica ativa!")]
        [InlineData("semValor", "Partida 2: informe um valor a débito ou a crédito!")]
        [InlineData("doisLados", "Partida 1: informe um valor a débito ou a crédito!")]
        [InlineData("umaPartida", "O lançamento deve ter ao menos duas partidas!")]
        [InlineData("imovelDeOutraEmpresa", "Partida 1: imóvel rural não habilitado para a empresa!")]
        [InlineData("periodoFechado", "Período fechado até 31/12/2024!")]
        [InlineData("origemNoPeriodoFechado", "Período fechado até 31/12/2024!")]
        public void SalvarRecusaLancamentoInvalido(string caso, string mensagem)
        {
            var lancamento = lancamentoValido();
            switch (caso)
            {
                case "desbalanceado": lancamento.Partidas[0].ValorDebito = 1000M; break;
                case "sintetica": lancamento.Partidas[0].IdContaIRPF = 3; break;
                case "inativa": lancamento.Partidas[1].IdContaIRPF = 28; break;
                case "semValor": lancamento.Partidas[1].ValorCredito = 0M; break;
                case "doisLados": lancamento.Partidas[0].ValorCredito = 100M; break;
                case "umaPartida": lancamento.Partidas.RemoveAt(1); break;
                case "imovelDeOutraEmpresa": lancamento.Partidas[0].IdImovelRural = 3; break;
                case "periodoFechado": lancamento.DataReferencia = new DateTime(2024, 12, 31); break;
                // Id 1 makes the save an edit of an existing lançamento whose origin lies in the
                // closed period.
                case "origemNoPeriodoFechado": lancamento.Id = 1; break;
            }
            var erro = Assert.Throws<Exception>(() => IRPFService.SalvaLancamento(Login.SessionId, lancamento));
            Assert.Equal(mensagem, erro.Message);
            // The bank still holds 60 lançamentos, so nothing was inserted.
            Assert.Equal(60, servidor.Banco.Lancamentos.Count);
        }

        /// <summary>
        /// Saving a lançamento read from the server keeps the data the editor does not expose, and
        /// deleting follows the closed period.
        /// </summary>
        [Fact]
        public void AlterarMantemOsDadosDoServidorEExcluirRespeitaOPeriodoFechado()
        {
            var lancamento = IRPFService.ConsultaLancamento(Login.SessionId, 40);
            Assert.Equal("4 - POSTO DE COMBUSTÍVEIS CENTRAL LTDA", lancamento.Partidas[0].NomeDoClienteFornecedor);
            lancamento.Historico = "ALTERADO";
            lancamento.AnoDeEncerramento = 2026;
            IRPFService.SalvaLancamento(Login.SessionId, lancamento);
            var salvo = servidor.Banco.Lancamentos.Single(l => l.Id == 40);
            // Changes the history and closing year while keeping the financial movement 38,
            // document type 1 and partida Id 79.
            Assert.Equal(new object[] { "ALTERADO", 38, 1, 2026, 79 }, new object[] { salvo.Historico, salvo.IdMovimentacaoFinanceira, salvo.CodigoDoTipoDeDocumento, salvo.AnoDeEncerramento, salvo.Partidas[0].Id });

            // Lançamento 5 is in the period closed up to 2024 and cannot be deleted, while 40 is
            // deleted and can no longer be read.
            Assert.Equal("Período fechado até 31/12/2024!", Assert.Throws<Exception>(() => IRPFService.ExcluiLancamento(Login.SessionId, 5)).Message);
            IRPFService.ExcluiLancamento(Login.SessionId, 40);
            Assert.Null(IRPFService.ConsultaLancamento(Login.SessionId, 40));
        }
    }
}
