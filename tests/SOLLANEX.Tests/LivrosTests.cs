/*
 * Tests the IRPF journal and ledger PDF books and the amount-to-words converter against a
 * ServidorDeTeste. The view double keeps the path of the PDF it is asked to show and edits the
 * opening-term model through the real editor view model. paginas reads that file back into one
 * text string per page for the assertions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DataTransfer.DTO;
using Facilities.classes;
using GRBase.viewModel;
using Infra.Service;
using iTextSharp.text.pdf;
using SOLLANEX.Interfaces;
using SOLLANEX.ViewModels;
using Xunit;

namespace SOLLANEX.Tests
{
    public class LivrosTests : IDisposable
    {
        private readonly ServidorDeTeste servidor = new ServidorDeTeste();

        public void Dispose() => servidor.Dispose();

        /// <summary>
        /// Dublê das telas dos livros: guarda o PDF exibido e edita o modelo pelo view model do editor
        /// </summary>
        private class LivroViewDeTeste : ViewDeTeste, ILivroDiarioIRPFView, ILivroRazaoIRPFView
        {
            /// <summary>
            /// Holds whatever ExibeDiario or ExibeRazao received, and paginas opens it as a file
            /// path.
            /// </summary>
            public string Pdf { get; private set; }
            public string AcrescimoAoModelo { get; set; }
            public List<int> ContasSelecionadas { get; set; }

            public void ExibeDiario(string url) => Pdf = url;
            public void ExibeRazao(string url) => Pdf = url;
            /// <summary>
            /// The current selection passed in is ignored, and the test's list is returned.
            /// </summary>
            public List<int> SelecionaContas(List<int> idsContasSelecionadas) => ContasSelecionadas;

            /// <summary>
            /// Appends AcrescimoAoModelo to the model text and saves. It returns true only if
            /// saving closed the view.
            /// </summary>
            public bool EditaModelo(ModeloDeDocumentoDTO modelo, bool modoConsulta)
            {
                var editor = new ModeloDeDocumentoViewModel(this, modelo, modoConsulta);
                editor.Texto += AcrescimoAoModelo;
                editor.Salva();
                return Fechada == true;
            }
        }

        /// <summary>
        /// O texto de cada página do PDF, lido dos operadores de texto do conteúdo
        /// </summary>
        internal static List<string> paginas(string arquivo)
        {
            // PdfReader numbers pages from 1, so the range covers every page.
            var reader = new PdfReader(arquivo);
            return Enumerable.Range(1, reader.NumberOfPages).Select(p =>
            {
                // The page content stream is decoded with code page 1252 so that accented
                // characters survive the regex.
                var conteudo = Encoding.GetEncoding(1252).GetString(reader.GetPageContent(p));
                // Keeps only literal strings drawn with the Tj operator. A backslash escape is
                // replaced by the character after it, so "(A\)) Tj" yields "A)". The pieces are
                // joined with single spaces.
                return string.Join(" ", Regex.Matches(conteudo, @"\(((?:\\.|[^\\)])*)\)\s*Tj").Cast<Match>()
                    .Select(m => Regex.Replace(m.Groups[1].Value, @"\\(.)", "$1")));
            }).ToList();
        }

        private static LivroViewDeTeste viewDasEmpresas(params int[] ids)
        {
            // The multiple-selection dialog always returns these Ids, whatever it is offered.
            return new LivroViewDeTeste { SelecaoMultipla = lista => ids.ToList() };
        }

        [Fact]
        public void LivroDiarioComTermosTemOsLancamentosOsTotaisDoDiaEAsPaginas()
        {
            var view = viewDasEmpresas(3);
            var viewModel = new LivroDiarioIRPFViewModel(view);
            // Messages from construction are cleared so that the final Assert.Empty covers only
            // the steps that follow.
            view.Mensagens.Clear();
            viewModel.SelecionaEmpresas();
            viewModel.DataInicial = "01/01/2025";
            viewModel.DataFinal = "31/12/2025";
            view.AcrescimoAoModelo = "\r\nLIVRO NÚMERO 7";
            // The appended line must show up on the opening term page.
            viewModel.AlteraModeloDoTermoDeAbertura();
            viewModel.AplicaFiltro();
            // The terms are switched on after the filter is applied, and the checked PDF has them:
            // three pages in all.
            viewModel.IncluirTermosDeAberturaEEncerramento = true;

            Assert.Empty(view.Mensagens);
            var paginas = LivrosTests.paginas(view.Pdf);
            var n = paginas.Count;
            Assert.Equal(3, n);
            Assert.Contains("TERMO DE ABERTURA", paginas[0]);
            Assert.Contains("Contém este livro 3 (três) folhas", paginas[0]);
            Assert.Contains("MARIA OLIVEIRA", paginas[0]);
            Assert.Contains("LIVRO NÚMERO 7", paginas[0]);
            Assert.Contains("DIÁRIO GERAL", paginas[1]);
            Assert.Contains("VENDA DE SOJA NF 1026", paginas[1]);
            // The PDF text formats numbers with comma thousands and a dot decimal.
            Assert.Contains("Total do dia 77,700.00 77,700.00", paginas[1]);
            Assert.DoesNotContain("NF 1011", paginas[1]);
            Assert.Contains("TERMO DE ENCERRAMENTO", paginas[n - 1]);
            // Every page footer shows its own number over the total.
            for (var i = 0; i < n; i++)
                Assert.Contains($"Página {i + 1}/{n}", paginas[i]);
        }

        [Fact]
        public void LivroDiarioRecusaDatasEmAnosDiferentes()
        {
            var view = viewDasEmpresas(1);
            var viewModel = new LivroDiarioIRPFViewModel(view);
            view.Mensagens.Clear();
            viewModel.DataInicial = "01/12/2024";
            viewModel.DataFinal = "31/01/2025";
            viewModel.AplicaFiltro();
            // Dates in different years are refused, and the filter buttons stay visible because
            // nothing was applied.
            Assert.Equal("Data inicial e final em anos diferentes!", Assert.Single(view.Mensagens).Trim());
            Assert.True(viewModel.IsBotoesDoFiltroVisiveis);
        }

        [Fact]
        public void LivroRazaoTemOSaldoAnteriorEOSaldoAcumuladoDasContasEscolhidas()
        {
            var view = viewDasEmpresas(3);
            var viewModel = new LivroRazaoIRPFViewModel(view);
            viewModel.SelecionaEmpresas();
            // Only account 6 is selected, so no cash box line may appear.
            view.ContasSelecionadas = new List<int> { 6 };
            viewModel.SelecionaContas();
            viewModel.DataInicial = "01/01/2025";
            viewModel.DataFinal = "31/12/2025";
            viewModel.AplicaFiltro();

            Assert.Empty(view.Mensagens);
            var texto = Assert.Single(paginas(view.Pdf));
            Assert.Contains("Contas: SICREDI C/C", texto);
            Assert.Contains("1.1.01.003 SICREDI C/C (3)", texto);
            // saldo inicial de 30.000,00 mais o movimento de 2024
            Assert.Contains("SALDO ANTERIOR 47,299.80", texto);
            // The running balance is 47299.80 + 77700 = 124999.80, and then 124999.80 − 17640 =
            // 107359.80.
            Assert.Contains("10/02/2025 VENDA DE SOJA NF 1026 77,700.00 124,999.80", texto);
            Assert.Contains("05/03/2025 COMPRA DE SEMENTES NF 1027 17,640.00 107,359.80", texto);
            Assert.DoesNotContain("CAIXA", texto);
            Assert.Contains("Página 1/1", texto);
        }

        [Fact]
        public void LivrosSemDadosDoServidorAceitamMarcarOsTermos()
        {
            // The server is disposed first, so both view models are built without data, and the
            // term option must still be stored in the preferences.
            servidor.Dispose();
            var view = viewDasEmpresas(1);
            new LivroDiarioIRPFViewModel(view).IncluirTermosDeAberturaEEncerramento = true;
            new LivroRazaoIRPFViewModel(view).IncluirTermosDeAberturaEEncerramento = true;

            Assert.True(Login.GetPreferenciaAsBool("LivroDiarioIRPFIncluirTermosDeAberturaEEncerramento", false));
            Assert.True(Login.GetPreferenciaAsBool("LivroRazaoIRPFIncluirTermosDeAberturaEEncerramento", false));
        }

        [Theory]
        [InlineData(1, "UM REAL")]
        [InlineData(3, "TRÊS REAIS")]
        [InlineData(21, "VINTE E UM REAIS")]
        [InlineData(100, "CEM REAIS")]
        [InlineData(115, "CENTO E QUINZE REAIS")]
        [InlineData(2345, "DOIS MIL TREZENTOS E QUARENTA E CINCO REAIS")]
        [InlineData(1000000, "UM MILHÃO DE REAIS")]
        public void ConversorParaExtensoEscreveOValorPorExtenso(int valor, string extenso)
        {
            // Whole amounts only, from one real up to one million, covering the "E" joins and "DE
            // REAIS" after "MILHÃO".
            Assert.Equal(extenso, new ConversorParaExtenso().Converte(valor));
        }
    }
}
