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
using SOLLANEX.Writers;
using Xunit;

namespace SOLLANEX.Tests
{
    /// <summary>
    /// Exportações do LCDPR (leiaute da Receita Federal, AlterData, grade em PDF) e o editor do arquivo, na cultura do programa
    /// </summary>
    public class LCDPRExportacoesTests : IDisposable
    {
        private readonly ServidorDeTeste servidor = new ServidorDeTeste();
        private readonly CultureInfo cultura = Thread.CurrentThread.CurrentCulture;
        private readonly string pasta = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public LCDPRExportacoesTests()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            Directory.CreateDirectory(pasta);
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = cultura;
            Directory.Delete(pasta, true);
            servidor.Dispose();
        }

        private class ExportacaoViewDeTeste : ViewDeTeste, IExportacaoLCDPRView, IViewServices
        {
            public string Arquivo { get; set; }
            public string NomeSugerido { get; private set; }

            public string ApresentaSaveDialog(string defaultFileName)
            {
                NomeSugerido = defaultFileName;
                return Arquivo;
            }

            public void ShowWaitCursor() { }
            public void ShowDefaultCursor() { }
            public void ShowError(Exception exception) => Mensagens.Add(exception.Message);
            public void ShowInfo(string mensagem) => Informacoes.Add(mensagem);
        }

        private static LCDPRDTO.Item item(string data, decimal? entrada, decimal? saida, decimal saldo, string cpf = null)
        {
            return new LCDPRDTO.Item
            {
                DataReferencia = DateTime.ParseExact(data, "dd/MM/yyyy", CultureInfo.InvariantCulture), CodConta = 1,
                NumeroDocumento = "NF " + data.Substring(0, 2), CodigoDoTipoDeDocumento = 1, IdImovelRural = 1, Historico = "VENDA DE SOJA Nº " + data,
                CnpjCpfDoClienteFornecedor = cpf, TipoLanc = entrada == null ? 2 : 1, ValorEntrada = entrada, ValorSaida = saida,
                Saldo = saldo, NaturezaDoSaldo = saldo < 0 ? "N" : "P"
            };
        }

        private static EmpresaDTO empresa(string cpf, string email)
        {
            return new EmpresaDTO
            {
                Id = 1, Nome = "FAZENDA BOA VISTA", RazaoSocial = "JOÃO DA SILVA", CnpjCpf = cpf, CpfProdutorRural = cpf,
                Endereco = new EnderecoDTO { Logradouro = "Rodovia GO-174", Numero = "Km 12", Bairro = "Zona Rural", SiglaDoEstado = "GO", CodigoIbgeDoMunicipio = "5218805", Cep = "75900-000", Telefone = "(64) 3621-5000", Email = email }
            };
        }

        /// <summary>
        /// O livro caixa como ConsultaLCDPR o devolve: um produtor, um imóvel com contraparte, uma conta bancária e o caixa, dois meses
        /// </summary>
        private static LCDPRDTO livroCaixa(params EmpresaDTO[] empresas)
        {
            return new LCDPRDTO
            {
                Empresas = empresas.ToList(),
                ImoveisRurais = { new LCDPRDTO.ImovelRural
                {
                    Id = 1, Nirf = "1234567", Caepf = "123.456.789/001-23", NumeroDaInscricaoEstadual = "10.123.456-7", Nome = "FAZENDA BOA VISTA", Endereco = "RODOVIA GO-174",
                    Numero = "KM 12", Bairro = "ZONA RURAL", SiglaDoEstado = "GO", CodigoIbgeDoMunicipio = "5218805", Cep = "75900000", CodigoDoTipoDeExploracao = 2, PercentagemDeParticipacao = 50,
                    Contrapartes = { new LCDPRDTO.Contraparte { CodigoDoTipo = 1, CnpjCpf = "11144477735", Nome = "MARIA OLIVEIRA", PercentagemDeParticipacao = 50 } }
                } },
                ContasCorrentes =
                {
                    [1] = new LCDPRDTO.ContaCorrente { Id = 1, CodigoDoBanco = "748", NomeDoBanco = "SICREDI", CodigoAgenciaSemDigitoVerificador = "0812", Numero = "12345-6" },
                    [2] = new LCDPRDTO.ContaCorrente { Id = 2, TipoDeConta = "CAIXA" }
                },
                Itens = { item("10/01/2025", 1500m, null, 1500m, "111.444.777-35"), item("20/01/2025", null, 2000.5m, -500.5m), item("05/02/2025", 800m, null, 299.5m) },
                ResumosDosMeses =
                {
                    new LCDPRDTO.ResumoDoMes { DataReferencia = new DateTime(2025, 1, 31), ValorEntrada = 1500m, ValorSaida = 2000.5m, Saldo = -500.5m, NaturezaDoSaldo = "N" },
                    new LCDPRDTO.ResumoDoMes { DataReferencia = new DateTime(2025, 2, 28), ValorEntrada = 800m, ValorSaida = 0m, Saldo = 299.5m, NaturezaDoSaldo = "P" }
                }
            };
        }

        private ExportacaoViewDeTeste exporta(LCDPRDTO livro, Action<ExportacaoLCDPRViewModel> preenchimento = null)
        {
            var view = new ExportacaoViewDeTeste { Arquivo = Path.Combine(pasta, "lcdpr.txt") };
            var viewModel = new ExportacaoLCDPRViewModel(view, livro) { IdContabilista = 1 };
            preenchimento?.Invoke(viewModel);
            viewModel.Exporta();
            return view;
        }

        [Fact]
        public void ExportacaoRFBGravaOsRegistrosDoLivroCaixa()
        {
            var view = exporta(livroCaixa(empresa("529.982.247-25", "joao@fazenda.com.br")));

            Assert.Empty(view.Mensagens);
            Assert.Equal("LCDPR 2025 - JOÃO DA SILVA.txt", view.NomeSugerido);
            Assert.True(view.Fechada);
            var linhas = File.ReadAllLines(view.Arquivo);
            Assert.Equal(new[] { "0000", "0010", "0030", "0040", "0045", "0050", "Q100", "Q100", "Q100", "Q200", "Q200", "9999" }, linhas.Select(l => l.Substring(0, 4)));
            Assert.Equal("0000|LCDPR|0012|52998224725|JOAO DA SILVA|0|0||10012025|05022025", linhas[0]);
            Assert.Equal("0030|Rodovia GO-174|Km 12||Zona Rural|GO|5218805|75900000|6436215000|joao@fazenda.com.br", linhas[2]);
            Assert.Equal("0040|001|BR|BRL|01234567|12345678900123|00000101234567|FAZENDA BOA VISTA|RODOVIA GO-174|KM 12||ZONA RURAL|GO|5218805|75900000|2|05000", linhas[3]);
            Assert.Equal("0045|001|1|11144477735|MARIA OLIVEIRA|05000", linhas[4]);
            Assert.Equal("0050|001|BR|748|SICREDI|0812|0000000000123456", linhas[5]);
            Assert.Equal("Q100|10012025|001|001|NF 10|1|VENDA DE SOJA No 10/01/2025|11144477735|1|150000|000|150000|P", linhas[6]);
            Assert.Equal("Q100|20012025|001|001|NF 20|1|VENDA DE SOJA No 20/01/2025|00000000000000|2|000|200050|50050|N", linhas[7]);
            Assert.Equal("9999|MARIA APARECIDA SOUZA|11222333000181|GO-012345/O-6|maria@contabilrv.com.br|6436211000|12", linhas[11]);
            // as entradas e saídas de cada mês do Q200 são a soma dos Q100 do mês
            var q100 = linhas.Where(l => l.StartsWith("Q100")).Select(l => l.Split('|'));
            var q200 = linhas.Where(l => l.StartsWith("Q200")).Select(l => l.Split('|')).ToList();
            Assert.Equal(new[] { "012025", "022025" }, q200.Select(c => c[1]));
            foreach (var mes in q200)
            {
                var doMes = q100.Where(c => c[1].Substring(2) == mes[1]).ToList();
                Assert.Equal(doMes.Sum(c => decimal.Parse(c[9])), decimal.Parse(mes[2]));
                Assert.Equal(doMes.Sum(c => decimal.Parse(c[10])), decimal.Parse(mes[3]));
            }
        }

        [Theory]
        [InlineData("cpfs", "Operação não permitida para mais de 1 CPF!")]
        [InlineData("email", "E-mail do declarante não informado!")]
        [InlineData("situacao", "Data da situação especial não informada!")]
        public void ExportacaoRFBRecusaOLivroCaixaIncompleto(string caso, string mensagem)
        {
            var declarante = empresa("52998224725", caso == "email" ? null : "joao@fazenda.com.br");
            var livro = caso == "cpfs" ? livroCaixa(declarante, empresa("11144477735", "maria@sitio.com.br")) : livroCaixa(declarante);

            var view = exporta(livro, vm => vm.CodigoSituacao = caso == "situacao" ? "1" : "0");

            Assert.Equal(mensagem, Assert.Single(view.Mensagens).Trim());
            Assert.Null(view.NomeSugerido);
            Assert.False(File.Exists(view.Arquivo));
        }

        [Fact]
        public void ArquivoLCDPRRecalculaOsSaldosDepoisDeUmaAlteracaoEGravaOutroArquivo()
        {
            var exportacao = exporta(livroCaixa(empresa("52998224725", "joao@fazenda.com.br")));
            var original = File.ReadAllLines(exportacao.Arquivo);
            var view = new ExportacaoViewDeTeste();
            var viewModel = new ArquivoLCDPRViewModel(view, exportacao.Arquivo);
            Assert.Equal(new[] { "0040", "0045" }, viewModel.Registros0040.Select(r => r.TipoDeRegistro));
            Assert.Equal(2, viewModel.RegistrosQ200.Count);

            viewModel.RegistrosQ100[1].ValorSaida = 1000m;
            viewModel.NomeDoArquivoDeSaida = Path.Combine(pasta, "alterado.txt");

            Assert.Equal(new[] { 1500m, 500m, 1300m }, viewModel.RegistrosQ100.Select(r => r.ValorSaldo));
            Assert.Equal(1000m, viewModel.RegistrosQ200[0].ValorSaida);
            Assert.Equal(500m, viewModel.RegistrosQ200[0].ValorSaldo);
            Assert.True(viewModel.Salva());
            Assert.Empty(view.Mensagens);
            var alterado = File.ReadAllLines(viewModel.NomeDoArquivoDeSaida);
            Assert.Equal("Q100|20012025|001|001|NF 20|1|VENDA DE SOJA No 20/01/2025|00000000000000|2|000|100000|50000|P", alterado[7]);
            Assert.Equal("Q200|012025|150000|100000|50000|P", alterado[9]);
            Assert.Equal("Q200|022025|80000|000|130000|P", alterado[10]);
            Assert.Equal(original.Take(7).Concat(original.Skip(11)), alterado.Take(7).Concat(alterado.Skip(11)));
        }

        [Fact]
        public void LeiauteAlterDataTemOCabecalhoEUmaLinhaPorPartida()
        {
            var lcdpr = new LCDPRLayoutAlterDataDTO
            {
                Lancamentos =
                {
                    new LCDPRLayoutAlterDataDTO.Lancamento
                    {
                        DataReferencia = new DateTime(2025, 2, 10), Historico = "VENDA DE SOJA", NumeroDocumento = "1026", CodigoDoTipoDeDocumento = 1,
                        Partidas =
                        {
                            new LCDPRLayoutAlterDataDTO.Partida { CodigoDaContaDebito = "3", CodigoDaContaCredito = "12", Valor = 77000m, IdImovelRural = 1, CnpjCpfDoParticipante = "11144477735" },
                            new LCDPRLayoutAlterDataDTO.Partida { CodigoDaContaDebito = "3", CodigoDaContaCredito = "13", Valor = 700m }
                        }
                    }
                }
            };
            var arquivo = Path.Combine(pasta, "alterdata.xls");

            new LCDPRLayoutAlterDataExcelWriter().Write(lcdpr, arquivo);

            using (var stream = File.OpenRead(arquivo))
            {
                var planilha = new HSSFWorkbook(stream).GetSheetAt(0);
                Assert.Equal(2, planilha.LastRowNum);
                Assert.Equal("CodLancAutom", planilha.GetRow(0).GetCell(0).StringCellValue);
                Assert.Equal("CPF", planilha.GetRow(0).GetCell(12).StringCellValue);
                var linha = planilha.GetRow(1);
                Assert.Equal("12", linha.GetCell(2).StringCellValue);
                Assert.Equal(new DateTime(2025, 2, 10), linha.GetCell(3).DateCellValue);
                Assert.Equal(77000d, linha.GetCell(4).NumericCellValue);
                Assert.Equal("VENDA DE SOJA", linha.GetCell(6).StringCellValue);
                Assert.Equal(1d, linha.GetCell(10).NumericCellValue);
                Assert.Equal("11144477735", linha.GetCell(12).StringCellValue);
                Assert.Equal(700d, planilha.GetRow(2).GetCell(4).NumericCellValue);
                Assert.Equal(NPOI.SS.UserModel.CellType.Blank, planilha.GetRow(2).GetCell(10).CellType);
            }
        }

        [Fact]
        public void PdfDaGradeTemOsFiltrosEAsColunasVisiveis()
        {
            var grid = new DataGridView { AllowUserToAddRows = false };
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Id", HeaderText = "Id", Visible = false });
            grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Data", ValueType = typeof(DateTime), DefaultCellStyle = { Format = "dd/MM/yyyy" } });
            grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Histórico" });
            grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Valor de entrada", ValueType = typeof(decimal), DefaultCellStyle = { Format = "#,##0.00" } });
            grid.Rows.Add(7, new DateTime(2025, 2, 10), "VENDA DE SOJA NF 1026", 77700m);
            grid.Rows.Add(8, new DateTime(2025, 3, 5), "VENDA DE MILHO", 1234.5m);
            var filtros = new Dictionary<string, string> { { "Empresa: ", "FAZENDA BOA VISTA" }, { "Período: ", "01/01/2025 a 31/12/2025" } };

            var pdf = Path.Combine(pasta, "grade.pdf");
            File.WriteAllBytes(pdf, PdfBuilder.Build(0, grid, "Livro caixa digital do produtor rural", filtros, "SOLLANEX IRPF", true));

            var texto = Assert.Single(LivrosTests.paginas(pdf));
            Assert.Contains("Livro caixa digital do produtor rural Empresa: FAZENDA BOA VISTA Período: 01/01/2025 a 31/12/2025 Data Histórico Valor de entrada", texto);
            Assert.Contains("10/02/2025 VENDA DE SOJA NF 1026 77.700,00 05/03/2025 VENDA DE MILHO 1.234,50", texto);
            Assert.DoesNotContain("Id", texto);
        }
    }
}
