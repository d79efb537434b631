/*
 * Tests the LCDPR cash book screen and the IRPF service calls behind it, each run against the
 * ServidorDeTeste that its test instance creates and disposes. A test opens the screen by storing
 * a serialized filter under the "FiltroDoLCDPR" preference and then building an LCDPRViewModel
 * over a view double that answers its dialogs in a fixed way. Changes made through the screen are
 * then checked on the server side. Some checks read a fresh book through consulta, which calls
 * ConsultaLCDPR and then Denormaliza; others read servidor.Banco directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.Command;
using DataTransfer.DTO;
using Facilities.classes;
using Newtonsoft.Json;
using SOLLANEX.Interfaces;
using SOLLANEX.ViewModels;
using WebserviceClients.Rest;
using WebserviceClients.Services;
using Xunit;

namespace SOLLANEX.Tests
{
    public class LCDPRTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so every test gets its own
        /// server, and Dispose releases it when the test ends.
        /// </summary>
        private readonly ServidorDeTeste servidor = new ServidorDeTeste();

        public void Dispose() => servidor.Dispose();

        /// <summary>
        /// A tela do LCDPR: o editor do lançamento aplica a Edicao (por padrão, altera o histórico) e salva, a consulta da origem escolhe o primeiro,
        /// a exportação guarda o livro e o diálogo de gravação responde Arquivo
        /// </summary>
        internal class LCDPRViewDeTeste : ViewDeTeste, ILCDPRView
        {
            /// <summary>
            /// Returned as is by ApresentaSaveDialog, so it stays null unless a test sets it.
            /// </summary>
            public string Arquivo { get; set; }
            public LCDPRDTO LivroExportado { get; private set; }
            /// <summary>
            /// The default edit only rewrites the history, so AlteraLancamento stays a plain save
            /// unless a test swaps in another action.
            /// </summary>
            public Action<LancamentoIRPFViewModel> Edicao { get; set; } = lancamento => lancamento.Historico = "VENDA DE SOJA ALTERADA";

            /// <summary>
            /// Builds the real editor view model over this same double, so whatever Salva reports
            /// or closes is recorded here. It returns true only when Salva set Fechada to true; a
            /// refused save leaves Fechada unset and the result false.
            /// </summary>
            public bool EditaLancamentoFiscal(LancamentoIRPFDTO lancamento, bool isModoConsulta)
            {
                var viewModel = new LancamentoIRPFViewModel(this, lancamento, isModoConsulta);
                Edicao(viewModel);
                viewModel.Salva();
                return Fechada == true;
            }

            /// <summary>
            /// Always picks the first offered entry and throws on an empty sequence, as First does.
            /// </summary>
            public LancamentoContabilDTO SelecionaLancamentoContabil(IEnumerable<LancamentoContabilDTO> lancamentos) => lancamentos.First();
            public void Exporta(LCDPRDTO livroCaixa) => LivroExportado = livroCaixa;
            /// <summary>
            /// No file is ever offered for import, and EditaArquivo does nothing.
            /// </summary>
            public string SelecionaArquivo() => null;
            public void EditaArquivo(string nomeDoArquivo) { }
            public string ApresentaSaveDialog(string defaultFileName) => Arquivo;
        }

        /// <summary>
        /// The period is always the 2025 calendar year. The scope text goes through unchanged, and
        /// filtro("Individual", 1, 3) gives IdsEmpresas [1, 3].
        /// </summary>
        internal static FiltroDoLCDPRDTO filtro(string abrangencia, params int[] idsEmpresas) => new FiltroDoLCDPRDTO
        {
            IdsEmpresas = idsEmpresas.ToList(), Abrangencia = abrangencia, Periodo = new BasicPeriodoDTO(new DateTime(2025, 1, 1), new DateTime(2025, 12, 31))
        };

        /// <summary>
        /// Denormaliza runs before returning because the assertions read names, such as bank and
        /// property names, that it fills in from the book's own lists.
        /// </summary>
        private static LCDPRDTO consulta(FiltroDoLCDPRDTO filtro)
        {
            var livro = IRPFService.ConsultaLCDPR(Login.SessionId, filtro);
            livro.Denormaliza();
            return livro;
        }

        internal static LCDPRViewModel abreTela(LCDPRViewDeTeste view, FiltroDoLCDPRDTO filtro)
        {
            // The filter reaches the view model only through this stored preference, so it is
            // written before the constructor runs.
            Login.SetPreferencia("FiltroDoLCDPR", JsonConvert.SerializeObject(filtro));
            return new LCDPRViewModel(view);
        }

        /// <summary>
        /// Follows one session from start to end: load, change of scope, text search, linking,
        /// editing and deleting lançamento 21. It checks both the screen rows and the server after
        /// each change.
        /// </summary>
        [Fact]
        public void LivroCaixaFiltraPesquisaVinculaAlteraEExcluiItens()
        {
            var view = new LCDPRViewDeTeste();
            var viewModel = abreTela(view, filtro("Individual", 1));
            // Ten lançamento rows plus two extra rows: the opening balance row first and the
            // summary row last.
            Assert.Equal(10 + 2, viewModel.Itens.Count);
            Assert.IsType<LCDPRViewModel.SaldoInicialVM>(viewModel.Itens[0]);
            var sumario = Assert.IsType<LCDPRViewModel.SumarioVM>(viewModel.Itens.Last());
            // The summary balance is entries minus exits: 478170 − 167288.26 = 310881.74.
            Assert.Equal(new decimal?[] { 478170M, 167288.26M, 310881.74M }, new[] { sumario.ValorEntrada, sumario.ValorSaida, sumario.Saldo });

            view.SelecaoDeItem = itens => itens.Single(i => i.Caption == "Grupo");
            // The pending scope choice shows the filter buttons, and CancelaFiltro reverts the
            // description to the applied "Individual".
            viewModel.SelecionaAbrangencia();
            Assert.True(viewModel.IsBotoesDoFiltroVisiveis);
            viewModel.CancelaFiltro();
            Assert.Equal("Individual", viewModel.DescricaoDaAbrangencia);
            viewModel.SelecionaAbrangencia();
            viewModel.AplicaFiltro();
            // The group scope brings in 15 lançamentos, plus the same two extra rows.
            Assert.Equal(15 + 2, viewModel.Itens.Count);
            Assert.False(viewModel.IsBotoesDoFiltroVisiveis);

            // The search narrows the rows to lançamento 12 plus the summary row, which has a null
            // IdLancamento. The summary is recomputed over the visible rows, so its exit total
            // becomes 44100.
            viewModel.TextoParaBusca = "sementes";
            Assert.Equal(new int?[] { 12, null }, viewModel.Itens.Select(i => i.IdLancamento));
            Assert.Equal(44100M, viewModel.Itens.Last().ValorSaida);
            viewModel.TextoParaBusca = "";
            // Clearing the search brings back all 17 rows.
            Assert.Equal(17, viewModel.Itens.Count);

            // Evaluated anew on every use because rows can move after each command. After the
            // deletion it returns -1.
            Func<int> indice = () => viewModel.Itens.ToList().FindIndex(i => i.IdLancamento == 21);
            view.SelecaoDeItem = itens => itens.Single(i => i.Caption == "BENEDITO SOUZA LIMA");
            // The command returns the indices of the rows it touched; here only the one selected
            // row.
            var selecionados = viewModel.VinculaClienteFornecedor(new[] { indice() }).ToList();
            Assert.Equal(new[] { indice() }, selecionados);
            Assert.Equal(new[] { "BENEDITO SOUZA LIMA", "714.287.938-60" }, new[] { viewModel.Itens[indice()].NomeDoClienteFornecedor, viewModel.Itens[indice()].IdPartic });

            view.SelecaoDeItem = itens => itens.Single(i => i.Caption == "FAZENDA SANTA RITA");
            viewModel.VinculaImovelRural(new[] { indice() });
            view.SelecaoDeItem = itens => itens.Single(i => i.Caption == "Recibo");
            viewModel.AtribuiTipoDeDocumento(new[] { indice() });
            viewModel.AlteraLancamento(new[] { indice() });
            Assert.Equal(new[] { "002 - FAZENDA SANTA RITA", "Recibo", "VENDA DE SOJA ALTERADA" },
                new[] { viewModel.Itens[indice()].DescricaoDoImovelRural, viewModel.Itens[indice()].NomeDoTipoDeDocumento, viewModel.Itens[indice()].Historico });
            // Reads lançamento 21 back from company 2's book to confirm that the client, property,
            // document type and history links were stored, not only shown.
            var item = consulta(filtro("Individual", 2)).Itens.Single(i => i.IdLancamento == 21);
            Assert.Equal(new object[] { 9, 2, "FAZENDA SANTA RITA", 3, "VENDA DE SOJA ALTERADA" },
                new object[] { item.IdClienteFornecedor, item.IdImovelRural, item.NomeDoImovelRural, item.CodigoDoTipoDeDocumento, item.Historico });

            // The view double picks the first offered accounting entry, and the test checks that
            // the one shown belongs to company 2.
            viewModel.ConsultaLancamentosContabeis(new[] { indice() });
            Assert.Equal(2, view.LancamentoContabilApresentado.IdEmpresa);
            // The confirmation text marks the entry as coming from management accounting. The row
            // vanishing afterwards shows that the exclusion went ahead.
            viewModel.ExcluiLancamento(new[] { indice() });
            Assert.Equal("Lançamento originado na contabilidade gerencial. Confirma a exclusão?", view.Confirmacao);
            Assert.Equal(-1, indice());
            // The group book for company 1 no longer has the entry either, so it was removed on
            // the server.
            Assert.DoesNotContain(consulta(filtro("Grupo", 1)).Itens, i => i.IdLancamento == 21);
            // No error was reported at any step of the flow above.
            Assert.Empty(view.Mensagens);
        }

        /// <summary>
        /// Changing the client and property inside the editor must refresh those columns of the
        /// edited row in the book.
        /// </summary>
        [Fact]
        public void EdicaoQueTrocaClienteEImovelAtualizaALinha()
        {
            var view = new LCDPRViewDeTeste
            {
                Edicao = lancamento =>
                {
                    lancamento.Historico = "COMPRA DE FERTILIZANTES ALTERADA";
                    // Picks the partida now linked to client 3. Typing "9" as the client name is
                    // resolved to client 9, which shows as "BENEDITO SOUZA LIMA".
                    var partida = lancamento.Partidas.Single(p => p.Partida.IdClienteFornecedor == 3);
                    partida.NomeDoClienteFornecedor = "9";
                    // Property Id 1 is displayed as "001 - FAZENDA BOA VISTA".
                    partida.IdImovelRural = 1;
                }
            };
            var viewModel = abreTela(view, filtro("Individual", 1));
            var indice = viewModel.Itens.ToList().FindIndex(i => i.IdLancamento == 13);
            viewModel.AlteraLancamento(new[] { indice });

            var item = viewModel.Itens[indice];
            Assert.Equal(new[] { "COMPRA DE FERTILIZANTES ALTERADA", "BENEDITO SOUZA LIMA", "001 - FAZENDA BOA VISTA" },
                new[] { item.Historico, item.NomeDoClienteFornecedor, item.DescricaoDoImovelRural });
            Assert.Empty(view.Mensagens);
        }

        /// <summary>
        /// An auto-filter must keep an exclusion even while another filter hides that row. It must
        /// also never bring back a row that was deleted.
        /// </summary>
        [Fact]
        public void AutoFiltroGuardaAExclusaoEscondidaPorOutroFiltroENaoTrazDeVoltaOExcluido()
        {
            var view = new LCDPRViewDeTeste();
            var viewModel = abreTela(view, filtro("Individual", 1));
            // Only rows with a lançamento Id are compared, which leaves out the opening balance
            // and summary rows.
            Func<int?[]> lancamentos = () => viewModel.Itens.Select(i => i.IdLancamento).Where(i => i != null).ToArray();
            var banco = viewModel.Itens.Single(i => i.IdLancamento == 13).NomeDoBanco;
            var todos = lancamentos();

            // The options callback unticks lançamento 13, then the next filter hides 13's bank.
            view.OpcoesDeAutoFiltro = opcoes => opcoes.Single(o => Equals(o.Tag, 13)).Selected = false;
            viewModel.Filtra("IdLancamento");
            view.OpcoesDeAutoFiltro = opcoes => opcoes.Single(o => Equals(o.Tag, banco)).Selected = false;
            viewModel.Filtra("NomeDoBanco");
            // Reopening the IdLancamento filter with no callback changes nothing. It must not drop
            // the exclusion of 13, even though 13 is currently hidden by the bank filter.
            view.OpcoesDeAutoFiltro = null;
            viewModel.Filtra("IdLancamento");
            // Ticking every bank again shows every row except 13.
            view.OpcoesDeAutoFiltro = opcoes => opcoes.ForEach(o => o.Selected = true);
            viewModel.Filtra("NomeDoBanco");
            Assert.Equal(todos.Where(i => i != 13), lancamentos());

            viewModel.ExcluiLancamento(new[] { viewModel.Itens.ToList().FindIndex(i => i.IdLancamento == 12) });
            // After 12 is deleted, re-running the bank filter must not restore it.
            viewModel.Filtra("NomeDoBanco");
            Assert.Equal(todos.Where(i => i != 12 && i != 13), lancamentos());
            Assert.Empty(view.Mensagens);
        }

        /// <summary>
        /// Companies 1 and 3 are loaded so that lançamentos 11 and 26 can belong to different
        /// taxpayers.
        /// </summary>
        [Fact]
        public void LivroCaixaRecusaImovelParaOutroContribuinteEComandosSemPermissao()
        {
            var view = new LCDPRViewDeTeste();
            var viewModel = abreTela(view, filtro("Individual", 1, 3));
            var indices = new[] { 11, 26 }.Select(id => viewModel.Itens.ToList().FindIndex(i => i.IdLancamento == id)).ToList();
            viewModel.VinculaImovelRural(indices);
            // Linking a property across taxpayers is refused with a single information message.
            Assert.Equal("Para esta operação, selecione apenas itens do mesmo contribuinte!", Assert.Single(view.Informacoes));

            // A read-only session then turns every one of the six commands below into one "Sem
            // permissão!" message each.
            Login.AbreSessao("CONSULTA");
            viewModel.VinculaClienteFornecedor(indices);
            viewModel.VinculaImovelRural(indices);
            viewModel.AtribuiTipoDeDocumento(indices);
            viewModel.AlteraLancamento(indices.Take(1));
            viewModel.ExcluiLancamento(indices.Take(1));
            viewModel.ExportaLayoutRFB();
            Assert.Equal(Enumerable.Repeat("Sem permissão!", 6), view.Mensagens);
        }

        /// <summary>
        /// Checks the balances the server computes for company 3 and the month summaries, on the
        /// data as sent after Denormaliza.
        /// </summary>
        [Fact]
        public void SaldoAcumuladoEResumosMensaisDoServidor()
        {
            var livro = consulta(filtro("Individual", 3));
            // A running balance: 77700 after the sale, then −17640 gives 60060, then −25830 gives
            // 34230.
            Assert.Equal(new[] { 77700M, 60060M, 34230M, 18164.79M, 16140.01M, 12108.01M, 52596.01M, 51272.69M, 73952.69M, 124352.69M }, livro.Itens.Select(i => i.Saldo));
            Assert.Equal(12, livro.ResumosDosMeses.Count);
            var marco = livro.ResumosDosMeses[2];
            // March has exits 17640 + 25830 = 43470 and no entries, ending at 34230 with natureza
            // "P".
            Assert.Equal(new object[] { new DateTime(2025, 3, 1), 0M, 43470M, 34230M, "P" }, new object[] { marco.DataReferencia, marco.ValorEntrada, marco.ValorSaida, marco.Saldo, marco.NaturezaDoSaldo });
            // Month indices 0, 8, 9 and 11: January ends at zero, September and October share a
            // balance because October has no movement, and December matches the last item.
            Assert.Equal(new[] { 0M, 73952.69M, 73952.69M, 124352.69M }, new[] { 0, 8, 9, 11 }.Select(m => livro.ResumosDosMeses[m].Saldo));

            // Denormaliza preenche os nomes a partir das listas do próprio livro
            Assert.Equal(new[] { 0, 2 }, livro.ContasCorrentes.Keys.OrderBy(k => k));
            var venda = livro.Itens[0];
            var combustivel = livro.Itens[4];
            Assert.Equal(new object[] { "SÍTIO SÃO JOSÉ", 2, "SICREDI", "551012", 1, "11222333000181" },
                new object[] { venda.NomeDaEmpresa, venda.CodConta, venda.NomeDoBanco, venda.NumeroDaContaCorrente, venda.TipoLanc, venda.IdPartic });
            Assert.Equal(new object[] { 0, null, "CAIXA", 2, 2024.78M }, new object[] { combustivel.CodConta, combustivel.NomeDoBanco, combustivel.TipoDeConta, combustivel.TipoLanc, combustivel.ValorSaida });
            var imovel = Assert.Single(livro.ImoveisRurais);
            Assert.Equal("71428793860", Assert.Single(imovel.Contrapartes).CnpjCpf);

            var aPartirDeMarco = filtro("Individual", 3);
            // Starting the period in March, the first item's balance is −17640 with natureza "N".
            // The February sale is not carried into it.
            aPartirDeMarco.Periodo.DataInicial = new DateTime(2025, 3, 1);
            var primeiro = consulta(aPartirDeMarco).Itens[0];
            Assert.Equal(new object[] { -17640M, "N" }, new object[] { primeiro.Saldo, primeiro.NaturezaDoSaldo });
        }

        /// <summary>
        /// The "Grupo" scope adds every company of the same CPF as the chosen ones: choosing 2
        /// gives 1, 2 and 4, and adding 3 gives 1 to 4.
        /// </summary>
        [Theory]
        [InlineData("Individual", new[] { 2 }, new[] { 2 })]
        [InlineData("Grupo", new[] { 2 }, new[] { 1, 2, 4 })]
        [InlineData("Grupo", new[] { 2, 3 }, new[] { 1, 2, 3, 4 })]
        public void AbrangenciaGrupoReuneAsUnidadesDoMesmoCpf(string abrangencia, int[] escolhidas, int[] esperadas)
        {
            var livro = consulta(filtro(abrangencia, escolhidas));
            Assert.Equal(esperadas, livro.Empresas.Select(e => e.Id));
            // The expected lançamentos come straight from the bank: 2025 entries of the expected
            // companies with any partida on an IRPF account up to 6. The order and Ids are
            // compared with the book's distinct Ids.
            var lancamentos = servidor.Banco.Lancamentos.Where(l => esperadas.Contains(l.IdEmpresa) && l.DataReferencia.Year == 2025 && l.Partidas.Any(p => p.IdContaIRPF <= 6));
            Assert.Equal(lancamentos.Select(l => l.Id), livro.Itens.Select(i => i.IdLancamento).Distinct().OrderBy(i => i));
            // a unidade sem conta corrente movimenta o banco e o caixa das outras unidades do mesmo CPF
            Assert.Equal(escolhidas.Contains(3) ? new[] { 0, 1, 2 } : new[] { 0, 1 }, livro.ContasCorrentes.Keys.OrderBy(k => k));
        }

        /// <summary>
        /// Links made through the service and the REST endpoint must show up in the next book
        /// query.
        /// </summary>
        [Fact]
        public void VinculacoesMudamAProximaConsulta()
        {
            IRPFService.VinculaLancamentosDoLCDPRaClienteFornecedor(Login.SessionId, new[] { 12 }, 9);
            IRPFService.AtribuiTipoDeDocumentoALancamentosDoLCDPR(Login.SessionId, new[] { 12 }, 4);
            // Posts the property link straight to the REST route with two items: lançamento 12 as
            // a debit with client 9, and lançamento 13 as a credit with client 3.
            RestClient.Post("IrpfAPI/LCDPR/VinculaLancamentosAImovelRural", new VinculacaoDeImovelRuralCommand
            {
                IdImovelRural = 2,
                Itens = { new VinculacaoDeImovelRuralCommand.Item { IdLancamento = 12, IdClienteFornecedor = 9, Natureza = "DEBITO" },
                          new VinculacaoDeImovelRuralCommand.Item { IdLancamento = 13, IdClienteFornecedor = 3, Natureza = "CREDITO" } }
            });

            var itens = consulta(filtro("Individual", 1)).Itens;
            var sementes = itens.Single(i => i.IdLancamento == 12);
            Assert.Equal(new object[] { 9, "71428793860", 4, 2, "FAZENDA SANTA RITA" },
                new object[] { sementes.IdClienteFornecedor, sementes.IdPartic, sementes.CodigoDoTipoDeDocumento, sementes.IdImovelRural, sementes.NomeDoImovelRural });
            // Only lançamento 12 ends up with the property; 13 stays without one.
            Assert.Null(itens.Single(i => i.IdLancamento == 13).IdImovelRural);
            // In the raw data, the partida of lançamento 12 on IRPF account 5 keeps a null client.
            Assert.Null(servidor.Banco.Lancamentos.Single(l => l.Id == 12).Partidas.Single(p => p.IdContaIRPF == 5).IdClienteFornecedor);
        }

        /// <summary>
        /// Each refused link must leave lançamento 12 exactly as it was loaded: client 5 on its
        /// first partida, document type 1 and no property.
        /// </summary>
        [Theory]
        [InlineData("periodoFechado", "Período fechado até 31/12/2024!")]
        [InlineData("clienteInexistente", "Cliente/fornecedor não encontrado!")]
        [InlineData("lancamentoInexistente", "Lançamento não encontrado!")]
        [InlineData("imovelDeOutraEmpresa", "Imóvel rural não habilitado para a empresa!")]
        public void VinculacoesRecusamSemAlterarNada(string caso, string mensagem)
        {
            Action vinculacao;
            switch (caso)
            {
                // Lançamento 2 lies in the closed period, so the whole batch is refused and 12 is
                // not changed either.
                case "periodoFechado": vinculacao = () => IRPFService.VinculaLancamentosDoLCDPRaClienteFornecedor(Login.SessionId, new[] { 12, 2 }, 9); break;
                case "clienteInexistente": vinculacao = () => IRPFService.VinculaLancamentosDoLCDPRaClienteFornecedor(Login.SessionId, new[] { 12 }, 99); break;
                // Id 999 does not exist, and the existing 12 in the same call stays untouched.
                case "lancamentoInexistente": vinculacao = () => IRPFService.AtribuiTipoDeDocumentoALancamentosDoLCDPR(Login.SessionId, new[] { 12, 999 }, 4); break;
                default:
                    // Property 3 is not enabled for lançamento 12's company.
                    vinculacao = () => RestClient.Post("IrpfAPI/LCDPR/VinculaLancamentosAImovelRural", new VinculacaoDeImovelRuralCommand
                    {
                        IdImovelRural = 3, Itens = { new VinculacaoDeImovelRuralCommand.Item { IdLancamento = 12, IdClienteFornecedor = 5, Natureza = "DEBITO" } }
                    });
                    break;
            }
            // The call must throw a plain Exception carrying exactly the server's message.
            Assert.Equal(mensagem, Assert.Throws<Exception>(vinculacao).Message);
            var sementes = servidor.Banco.Lancamentos.Single(l => l.Id == 12);
            Assert.Equal(new int?[] { 5, 1, null }, new[] { sementes.Partidas[0].IdClienteFornecedor, sementes.CodigoDoTipoDeDocumento, sementes.Partidas[0].IdImovelRural });
        }
    }
}
