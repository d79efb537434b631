/*
 * Tests the LCDPR exports under the pt-BR culture: the Receita Federal text layout and its
 * rejections, the editor that reloads that file and recomputes balances, the AlterData
 * spreadsheet, and a PDF built from a grid. The constructor switches the thread culture and
 * creates a random temporary folder. Dispose restores the culture, deletes the folder and releases
 * the server. The list screen and filters are opened with the helpers on LCDPRTests, and the text
 * layout is exported through exportaRFB. The screen hands its book to ExportacaoLCDPRViewModel,
 * whose save dialog is the nested test view.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DataTransfer.DTO;
using GRBase.Interfaces;
using NPOI.HSSF.UserModel;
using PdfUtility;
using SOLLANEX.Interfaces;
using SOLLANEX.ViewModels;
using Xunit;

namespace SOLLANEX.Tests
{
    /// <summary>
    /// Exportações do LCDPR (leiaute da Receita Federal, AlterData, grade em PDF) e o editor do arquivo, na cultura do programa
    /// </summary>
    public class LCDPRExportacoesTests : IDisposable
    {
        private readonly ServidorDeTeste servidor = new ServidorDeTeste();
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the culture in
        /// force before the test changed it, and Dispose can put it back.
        /// </summary>
        private readonly CultureInfo cultura = Thread.CurrentThread.CurrentCulture;
        private readonly string pasta = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public LCDPRExportacoesTests()
        {
            // pt-BR makes numbers such as "77.700,00" and dates such as "10/02/2025" format and
            // parse the way the expected strings are written.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            Directory.CreateDirectory(pasta);
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = cultura;
            // Deleting recursively removes every exported file with the folder.
            Directory.Delete(pasta, true);
            servidor.Dispose();
        }

        /// <summary>
        /// Besides the save dialog, this view implements IViewServices: errors are recorded in
        /// Mensagens, information in Informacoes, and the cursor calls do nothing.
        /// </summary>
        private class ExportacaoViewDeTeste : ViewDeTeste, IExportacaoLCDPRView, IViewServices
        {
            public string Arquivo { get; set; }
            public string NomeSugerido { get; private set; }

            public string ApresentaSaveDialog(string defaultFileName)
            {
                // NomeSugerido stays null unless the dialog is reached, which the rejection test
                // relies on.
                NomeSugerido = defaultFileName;
                return Arquivo;
            }

            public void ShowWaitCursor() { }
            public void ShowDefaultCursor() { }
            public void ShowError(Exception exception) => Mensagens.Add(exception.Message);
            public void ShowInfo(string mensagem) => Informacoes.Add(mensagem);
        }

        /// <summary>
        /// A tela do LCDPR do filtro exporta no leiaute da Receita Federal: o diálogo de exportação com o contabilista 1 grava lcdpr.txt
        /// </summary>
        private ExportacaoViewDeTeste exportaRFB(FiltroDoLCDPRDTO filtro, Action<ExportacaoLCDPRViewModel> preenchimento = null)
        {
            var tela = new LCDPRTests.LCDPRViewDeTeste();
            // Exporting from the list screen fills tela.LivroExportado, which becomes the book
            // given to the export dialog.
            LCDPRTests.abreTela(tela, filtro).ExportaLayoutRFB();
            var view = new ExportacaoViewDeTeste { Arquivo = Path.Combine(pasta, "lcdpr.txt") };
            var viewModel = new ExportacaoLCDPRViewModel(view, tela.LivroExportado) { IdContabilista = 1 };
            // The optional filling runs after contabilista 1 is set and before Exporta, so a test
            // can change fields such as CodigoSituacao.
            preenchimento?.Invoke(viewModel);
            viewModel.Exporta();
            return view;
        }

        [Fact]
        public void ExportacaoRFBGravaOsRegistrosDoLivroCaixa()
        {
            var view = exportaRFB(LCDPRTests.filtro("Individual", 1));

            Assert.Empty(view.Mensagens);
            Assert.Equal("LCDPR 2025 - JOÃO DA SILVA.txt", view.NomeSugerido);
            Assert.True(view.Fechada);
            var linhas = File.ReadAllLines(view.Arquivo);
            // The expected record order is the header records (0040 twice), ten Q100 entries,
            // twelve Q200 records (one per month) and the 9999 closing record.
            Assert.Equal(new[] { "0000", "0010", "0030", "0040", "0040", "0045", "0050" }.Concat(Enumerable.Repeat("Q100", 10)).Concat(Enumerable.Repeat("Q200", 12)).Concat(new[] { "9999" }),
                linhas.Select(l => l.Substring(0, 4)));
            // The header writes the name without accents ("JOAO"), while the suggested file name
            // keeps "JOÃO".
            Assert.Equal("0000|LCDPR|0012|52998224725|JOAO DA SILVA|0|0||10022025|03112025", linhas[0]);
            Assert.Equal("0045|002|1|39053344705|ANTONIO PEREIRA DOS SANTOS|05000", linhas[5]);
            Assert.Equal("0050|001|BR|001|BANCO DO BRASIL|1234|0000000000102030", linhas[6]);
            // Amounts carry no decimal separator. This fifth Q100 has 506194 in field 11, while
            // the AlterData test shows 5061.94 for the same fifth entry.
            Assert.Equal("Q100|08052025|000|000|1015|1|ABASTECIMENTO DE MAQUINAS NF 1015|33000167000101|2|000|506194|4035003|P", linhas[11]);
            // The last field of 9999 must equal the file's total line count.
            Assert.Equal($"9999|MARIA APARECIDA SOUZA|11222333000181|GO-012345/O-6|maria@contabilrv.com.br|6436211000|{linhas.Length}", linhas.Last());
            // as entradas e saídas de cada mês do Q200 são a soma dos Q100 do mês; o saldo final é o do último Q100
            var q100 = linhas.Where(l => l.StartsWith("Q100")).Select(l => l.Split('|')).ToList();
            var q200 = linhas.Where(l => l.StartsWith("Q200")).Select(l => l.Split('|')).ToList();
            foreach (var mes in q200)
            {
                // Substring(2) turns the Q100 date "08052025" into "052025", the month-and-year
                // key that Q200 holds in field 1.
                var doMes = q100.Where(c => c[1].Substring(2) == mes[1]).ToList();
                // Fields 9 and 10 of Q100 are entrada and saída, and they sum to Q200 fields 2 and
                // 3; Q100 field 11 and Q200 field 4 are balances.
                Assert.Equal(doMes.Sum(c => decimal.Parse(c[9])), decimal.Parse(mes[2]));
                Assert.Equal(doMes.Sum(c => decimal.Parse(c[10])), decimal.Parse(mes[3]));
            }
            Assert.Equal(q100.Last()[11], q200.Last()[4]);
        }

        [Theory]
        [InlineData("cpfs", "Operação não permitida para mais de 1 CPF!")]
        [InlineData("email", "E-mail do declarante não informado!")]
        [InlineData("situacao", "Data da situação especial não informada!")]
        public void ExportacaoRFBRecusaOLivroCaixaIncompleto(string caso, string mensagem)
        {
            if (caso == "email")
                servidor.Banco.Empresas.Single(e => e.Id == 1).Endereco.Email = null;

            // The "cpfs" case selects companies 1 and 3. Situation code "1" needs a date that is
            // never filled, while the other cases use "0".
            var view = exportaRFB(caso == "cpfs" ? LCDPRTests.filtro("Individual", 1, 3) : LCDPRTests.filtro("Individual", 1), vm => vm.CodigoSituacao = caso == "situacao" ? "1" : "0");

            Assert.Equal(mensagem, Assert.Single(view.Mensagens).Trim());
            // No suggested name and no file show that the rejection happened before the save
            // dialog was shown.
            Assert.Null(view.NomeSugerido);
            Assert.False(File.Exists(view.Arquivo));
        }

        [Fact]
        public void ArquivoLCDPRRecalculaOsSaldosDepoisDeUmaAlteracaoEGravaOutroArquivo()
        {
            var exportacao = exportaRFB(LCDPRTests.filtro("Individual", 1));
            var original = File.ReadAllLines(exportacao.Arquivo);
            var view = new ExportacaoViewDeTeste();
            var viewModel = new ArquivoLCDPRViewModel(view, exportacao.Arquivo);
            // The editor groups the two 0040 rows and the 0045 row together in Registros0040.
            Assert.Equal(new[] { "0040", "0040", "0045" }, viewModel.Registros0040.Select(r => r.TipoDeRegistro));
            Assert.Equal(12, viewModel.RegistrosQ200.Count);

            // Setting the second entry's outflow to 300000 recomputes every later balance. 194250
            // minus 300000 gives -105750, and the next entry lowers it by 64575 to -170325. March
            // (Q200 index 2) then shows 364575 of outflow, which is 300000 plus 64575.
            viewModel.RegistrosQ100[1].ValorSaida = 300000m;
            viewModel.NomeDoArquivoDeSaida = Path.Combine(pasta, "alterado.txt");

            Assert.Equal(new[] { 194250m, -105750m, -170325m }, viewModel.RegistrosQ100.Take(3).Select(r => r.ValorSaldo));
            Assert.Equal(new[] { 364575m, -170325m }, new[] { viewModel.RegistrosQ200[2].ValorSaida, viewModel.RegistrosQ200[2].ValorSaldo });
            Assert.True(viewModel.Salva());
            Assert.Empty(view.Mensagens);
            var alterado = File.ReadAllLines(viewModel.NomeDoArquivoDeSaida);
            // In the file the amounts are in cents, and a negative balance is written unsigned
            // with a trailing "N" (the positive Q100 above ends in "P"). So -105750 becomes
            // 10575000|N, and March becomes 36457500|17032500|N.
            Assert.Equal("Q100|05032025|000|001|1012|1|COMPRA DE SEMENTES NF 1012|60746948000112|2|000|30000000|10575000|N", alterado[8]);
            Assert.Equal("Q200|032025|000|36457500|17032500|N", alterado[19]);
            // The first eight lines and the 9999 record are unchanged, and the result is written
            // to NomeDoArquivoDeSaida instead of the loaded file.
            Assert.Equal(original.Take(8).Append(original.Last()), alterado.Take(8).Append(alterado.Last()));
        }

        [Fact]
        public void LeiauteAlterDataTemOCabecalhoEUmaLinhaPorItemDoLivroCaixa()
        {
            var tela = new LCDPRTests.LCDPRViewDeTeste { Arquivo = Path.Combine(pasta, "alterdata.xls") };
            var viewModel = LCDPRTests.abreTela(tela, LCDPRTests.filtro("Individual", 1));

            viewModel.ExportaLayoutAlterData();

            Assert.Equal("Concluído!", Assert.Single(tela.Informacoes));
            using (var stream = File.OpenRead(tela.Arquivo))
            {
                var planilha = new HSSFWorkbook(stream).GetSheetAt(0);
                Assert.Equal(new[] { "CodLancAutom", "Conta Débito", "Conta Crédito", "Data", "Valor" }, Enumerable.Range(0, 5).Select(c => planilha.GetRow(0).GetCell(c).StringCellValue));
                Assert.Equal("CPF", planilha.GetRow(0).GetCell(12).StringCellValue);
                // Row 0 is the header and LastRowNum is zero-based, so this compares the data row
                // count with the items that have a lancamento.
                Assert.Equal(viewModel.Itens.Count(i => i.IdLancamento != null), planilha.LastRowNum);
                // entrada: débito no banco, crédito na receita; saída: débito na despesa, crédito no banco ou caixa (classificação de destino)
                var linhas = Enumerable.Range(1, planilha.LastRowNum).Select(planilha.GetRow).ToList();
                var venda = linhas[0];
                Assert.Equal(new[] { "1101002", "3101001", "VENDA DE SOJA NF 1011", "1011", "11222333000181" },
                    new[] { 1, 2, 6, 9, 12 }.Select(c => venda.GetCell(c).StringCellValue));
                // The sale row stores the date as a date cell and the amount as a number, with 1
                // in column 11 and column 10 left blank.
                Assert.Equal(new object[] { new DateTime(2025, 2, 10), 194250d, 1d, NPOI.SS.UserModel.CellType.Blank },
                    new object[] { venda.GetCell(3).DateCellValue, venda.GetCell(4).NumericCellValue, venda.GetCell(11).NumericCellValue, venda.GetCell(10).CellType });
                // The fifth row is an outflow: the debit goes to 4101004 and the credit to
                // 1101001, and the amount 5061.94 is in reais.
                Assert.Equal(new[] { "4101004", "1101001" }, new[] { 1, 2 }.Select(c => linhas[4].GetCell(c).StringCellValue));
                Assert.Equal(5061.94d, linhas[4].GetCell(4).NumericCellValue);
            }
        }

        [Theory]
        [InlineData("Individual", new[] { 1, 3 }, "Para esta operação, selecione apenas um contribuinte!")]
        [InlineData("Grupo", new[] { 1 }, "Para esta operação, selecione a opção INDIVIDUAL!")]
        public void LeiauteAlterDataSoParaUmContribuinteIndividual(string abrangencia, int[] idsEmpresas, string mensagem)
        {
            var tela = new LCDPRTests.LCDPRViewDeTeste { Arquivo = Path.Combine(pasta, "alterdata.xls") };

            LCDPRTests.abreTela(tela, LCDPRTests.filtro(abrangencia, idsEmpresas)).ExportaLayoutAlterData();

            Assert.Equal(mensagem, Assert.Single(tela.Mensagens).Trim());
            // The rule is checked before anything is written, so no spreadsheet exists afterwards.
            Assert.False(File.Exists(tela.Arquivo));
        }

        [Fact]
        public void PdfDaGradeTemOsFiltrosEAsColunasVisiveis()
        {
            // AllowUserToAddRows is false so the grid has no trailing empty new-row line to print.
            var grid = new DataGridView { AllowUserToAddRows = false };
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Id", HeaderText = "Id", Visible = false });
            grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Data", ValueType = typeof(DateTime), DefaultCellStyle = { Format = "dd/MM/yyyy" } });
            grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Histórico" });
            grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Valor de entrada", ValueType = typeof(decimal), DefaultCellStyle = { Format = "#,##0.00" } });
            grid.Rows.Add(7, new DateTime(2025, 2, 10), "VENDA DE SOJA NF 1026", 77700m);
            grid.Rows.Add(8, new DateTime(2025, 3, 5), "VENDA DE MILHO", 1234.5m);
            grid.Rows.Add(9, new DateTime(2025, 4, 1), "VENDA FILTRADA", 1m);
            // The hidden column "Id" and the hidden third row must both be left out of the PDF.
            grid.Rows[2].Visible = false;
            var filtros = new Dictionary<string, string> { { "Empresa: ", "FAZENDA BOA VISTA" }, { "Período: ", "01/01/2025 a 31/12/2025" } };

            var pdf = Path.Combine(pasta, "grade.pdf");
            // Columns print with their DefaultCellStyle formats, so 77700 appears as "77.700,00"
            // under pt-BR, and the filters follow the title in insertion order.
            File.WriteAllBytes(pdf, PdfBuilder.Build(0, grid, "Livro caixa digital do produtor rural", filtros, "SOLLANEX IRPF", true));

            var texto = Assert.Single(LivrosTests.paginas(pdf));
            Assert.Contains("Livro caixa digital do produtor rural Empresa: FAZENDA BOA VISTA Período: 01/01/2025 a 31/12/2025 Data Histórico Valor de entrada", texto);
            Assert.Contains("10/02/2025 VENDA DE SOJA NF 1026 77.700,00 05/03/2025 VENDA DE MILHO 1.234,50", texto);
            Assert.DoesNotContain("Id", texto);
            Assert.DoesNotContain("VENDA FILTRADA", texto);
        }
    }
}
