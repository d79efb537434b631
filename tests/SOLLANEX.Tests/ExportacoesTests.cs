/*
 * Tests the EFD and IRPF export screens, their export dialogs and the export services behind them,
 * each test against its own ServidorDeTeste and temporary file. The list view models call the
 * nested test view to open a dialog. The view builds the dialog view model, applies the filling
 * delegate the test set, calls Exporta and reports whether the dialog closed. Messages and the
 * closed state go to that same view, so one view records both screens. The written file is read
 * back as code page 1252 so that accented text compares as written.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DataTransfer.DTO;
using Facilities.classes;
using SOLLANEX.Interfaces;
using SOLLANEX.ViewModels;
using WebserviceClients.Rest;
using WebserviceClients.Services;
using Xunit;

namespace SOLLANEX.Tests
{
    public class ExportacoesTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets a fresh server
        /// and temporary file, and Dispose releases both after the test.
        /// </summary>
        private readonly ServidorDeTeste servidor = new ServidorDeTeste();
        /// <summary>
        /// Path.GetTempFileName already creates the empty file, and exports overwrite it through
        /// the save dialog stub.
        /// </summary>
        private readonly string arquivo = Path.GetTempFileName();

        public void Dispose()
        {
            servidor.Dispose();
            File.Delete(arquivo);
        }

        /// <summary>
        /// As telas das listas abrem os diálogos como as views fazem: o diálogo preenche os campos, exporta e grava no arquivo
        /// </summary>
        private class ExportacoesViewDeTeste : ViewDeTeste, IExportacoesEFDView, IExportacaoEFDView, IExportacoesIRPFView, IExportacaoIRPFDominioView, IExportacaoIRPFNasajonView
        {
            public string Arquivo { get; set; }
            /// <summary>
            /// Must be set before an EFD export reaches Exporta, because invoking a null delegate
            /// throws NullReferenceException; PreenchimentoDominio has the same rule for Domínio
            /// exports.
            /// </summary>
            public Action<ExportacaoEFDViewModel> PreenchimentoEFD { get; set; }
            public Action<ExportacaoIRPFDominioViewModel> PreenchimentoDominio { get; set; }

            /// <summary>
            /// Stands in for the save dialog by returning Arquivo without asking, so exports land
            /// in the temporary file.
            /// </summary>
            public string ApresentaSaveDialog() => Arquivo;

            /// <summary>
            /// The dialog view model gets this same view, so its validation messages and closing
            /// reach Mensagens and Fechada. True is returned only when Fechada is true; null or
            /// false give false.
            /// </summary>
            public bool Exporta(ExportacaoEFDDTO exportacao)
            {
                var viewModel = new ExportacaoEFDViewModel(this, exportacao);
                PreenchimentoEFD(viewModel);
                viewModel.Exporta();
                return Fechada == true;
            }

            public bool ExportaParaDominio(ExportacaoIRPFDTO exportacao)
            {
                var viewModel = new ExportacaoIRPFDominioViewModel(this, exportacao);
                PreenchimentoDominio(viewModel);
                viewModel.Exporta();
                return Fechada == true;
            }

            public bool ExportaParaNasajon(ExportacaoIRPFDTO exportacao)
            {
                // The Nasajon dialog gets fixed fields instead of a delegate: company 3 and the
                // whole of February 2024, whose last day is the 29th because 2024 is a leap year.
                var viewModel = new ExportacaoIRPFNasajonViewModel(this, exportacao) { IdEmpresa = 3, DataInicial = "01/02/2024", DataFinal = "29/02/2024" };
                viewModel.Exporta();
                return Fechada == true;
            }
        }

        /// <summary>
        /// Code page 1252 keeps characters such as "Ã" and "í" intact when lines are compared with
        /// the expected strings.
        /// </summary>
        private string[] linhasDoArquivo() => File.ReadAllLines(arquivo, Encoding.GetEncoding(1252));

        [Fact]
        public void ListaExportaEExcluiExportacoesDaEFD()
        {
            var view = new ExportacoesViewDeTeste { Arquivo = arquivo };
            var viewModel = new ExportacoesEFDViewModel(view) { IdEmpresa = 1 };
            // Two exports are already stored, and the list shows the newer period first.
            Assert.Equal(new[] { "01/02/2025 a 28/02/2025", "01/01/2025 a 31/01/2025" }, viewModel.Itens.Select(i => i.DescricaoDoPeriodo));
            Assert.Equal("104567893", viewModel.Itens[0].NumeroInscricaoEstadual);
            Assert.Equal("Sim", viewModel.Itens[0].IsIncluirBlocoK);

            view.PreenchimentoEFD = vm =>
            {
                Assert.Equal(new[] { 1, 2 }, vm.InscricoesEstaduais.Select(i => i.Id));
                vm.IdInscricaoEstadual = 2;
                // Switching to inscription 2 and back to 1 leaves 1 as the last change, and the
                // company checked next must be the one loaded for it.
                vm.IdInscricaoEstadual = 1;
                Assert.Equal("JOÃO DA SILVA", vm.Empresa.RazaoSocial);
                vm.CodigoFinalidade = "1";
                vm.DataInicial = "01/03/2025";
                vm.DataFinal = "31/03/2025";
            };
            viewModel.Exporta();
            Assert.Empty(view.Mensagens);
            // The header record written to the file shows the filled dates as ddMMyyyy without
            // slashes, and empty fields stay as adjacent pipes.
            Assert.StartsWith("|0000|019|1|01032025|31032025|JOÃO DA SILVA||52998224725|GO|104567893|5218805|||B|1|", File.ReadAllText(arquivo, Encoding.GetEncoding(1252)));
            // The new export is appended after the two stored ones with Id 3, and finality code
            // "1" is shown as the substitute file description.
            var novo = viewModel.Itens.Last();
            Assert.Equal(3, novo.Id);
            Assert.Equal("Remessa do arquivo substituto", novo.DescricaoFinalidade);
            Assert.Equal("JOÃO DA SILVA", novo.RazaoSocialEmpresa);

            // excluídas com o filtro escondendo a exportação 1, que volta quando o filtro sai
            view.OpcoesDeAutoFiltro = opcoes => opcoes.Single(o => Equals(o.Tag, 1)).Selected = false;
            viewModel.Filtra("Id");
            viewModel.Exclui(new[] { 0, 1 });
            Assert.Empty(viewModel.Itens);
            view.OpcoesDeAutoFiltro = opcoes => opcoes.ForEach(o => o.Selected = true);
            viewModel.Filtra("Id");
            Assert.Equal(new[] { 1 }, viewModel.Itens.Select(i => i.Id));
            Assert.Equal(new[] { 1 }, servidor.Banco.ExportacoesEFD.Select(e => e.Id));
        }

        [Fact]
        public void ExportaLancamentosParaDominioEParaNasajon()
        {
            var view = new ExportacoesViewDeTeste { Arquivo = arquivo };
            var viewModel = new ExportacoesIRPFViewModel(view);
            view.PreenchimentoDominio = vm =>
            {
                vm.IdEmpresa = 1;
                vm.DataInicial = "01/01/2024";
                vm.DataFinal = "31/03/2024";
                vm.CodigoDaEmpresa = 123;
                vm.CodigoDaFilial = 1;
                vm.NomeDoUsuario = "JOÃO";
            };
            viewModel.ExportaParaDominio();
            // The Domínio file starts with a header of company code, branch code and user name
            // separated by semicolons. Entry lines follow as
            // date;debit;credit;amount;document;history with a decimal comma, so the 7 lines are
            // the header plus six entries.
            Assert.Equal(new[] { "123;1;JOÃO", "10/02/2024;1101002;;185000,00;1001;VENDA DE SOJA NF 1001" }, linhasDoArquivo().Take(2));
            Assert.Equal(7, linhasDoArquivo().Length);

            // The Nasajon dialog's fixed February 2024 period means every line must start with a
            // February 2024 date, and no header line is written.
            viewModel.ExportaParaNasajon();
            Assert.Empty(view.Mensagens);
            Assert.All(linhasDoArquivo(), l => Assert.Matches(@"^\d\d/02/2024;\d*;\d*;[\d,]+;", l));
            Assert.Equal(new[] { "Domínio", "Nasajon" }, viewModel.Itens.Select(i => i.Sistema));
            // The second list item, the Nasajon export, records exactly the number of lines
            // written to the file.
            Assert.Equal(linhasDoArquivo().Length, viewModel.Itens[1].QuantidadeDeLinhas);
        }

        [Theory]
        [InlineData("", "", "Data inicial não informada!|Data final não informada!")]
        [InlineData("01/01/2024", "01/01/2025", "Período superior a 365 dias!")]
        [InlineData("02/01/2024", "01/01/2024", "Data inicial posterior à data final!")]
        public void ExportacoesValidamOsCamposEOPeriodo(string dataInicial, string dataFinal, string mensagens)
        {
            var view = new ExportacoesViewDeTeste { Arquivo = arquivo };
            var efd = new ExportacaoEFDViewModel(view, new ExportacaoEFDDTO()) { DataInicial = dataInicial, DataFinal = dataFinal };
            efd.Exporta();
            var dominio = new ExportacaoIRPFDominioViewModel(view, new ExportacaoIRPFDTO()) { DataInicial = dataInicial, DataFinal = dataFinal };
            dominio.Exporta();
            var nasajon = new ExportacaoIRPFNasajonViewModel(view, new ExportacaoIRPFDTO()) { DataInicial = dataInicial, DataFinal = dataFinal };
            nasajon.Exporta();

            Assert.Equal(3, view.Mensagens.Count);
            foreach (var mensagem in mensagens.Split('|'))
                Assert.All(view.Mensagens, m => Assert.Contains(mensagem, m));
            foreach (var mensagem in new[] { "Inscrição estadual não informada!", "Finalidade não informada!" })
                Assert.Contains(mensagem, view.Mensagens[0]);
            foreach (var mensagem in new[] { "Código da empresa não informado!", "Código da filial não informado!", "Nome do usuário não informado!" })
                Assert.Contains(mensagem, view.Mensagens[1]);
            // Only the Domínio dialog asks for company and branch codes, so the Nasajon message
            // must not mention "Código".
            Assert.DoesNotContain("Código", view.Mensagens[2]);
            Assert.Null(view.Fechada);
            // The two stored EFD exports are untouched, so the failed validations saved nothing.
            Assert.Equal(2, servidor.Banco.ExportacoesEFD.Count);
        }

        [Theory]
        [InlineData(false, 9, 41)]
        [InlineData(true, 10, 45)]
        public void ArquivoDaEFDTemOsBlocosEAsQuantidadesDoBloco9(bool isIncluirBlocoK, int blocos, int totalDeLinhas)
        {
            // Calls the REST endpoint directly instead of going through a view model, so the
            // returned lines can be checked record by record.
            var exportacao = RestClient.Post<ExportacaoEFDDTO>("IrpfAPI/SpedEfdIcmsIpi/GeraExportacao", new ExportacaoEFDDTO
            {
                IdInscricaoEstadual = 2, CodigoFinalidade = "0", DataInicial = new DateTime(2024, 5, 1), DataFinal = new DateTime(2024, 5, 31), IsIncluirBlocoK = isIncluirBlocoK
            });
            var linhas = exportacao.Lancamentos;
            // Each line starts with "|", so element 0 of the split is empty and element 1 is the
            // record code.
            var registros = linhas.Select(l => l.Split('|')).ToList();
            Assert.Equal("|0000|018|0|01052024|31052024|MARIA OLIVEIRA||11144477735|MT|132456781|5107925|||A|1|", linhas[0]);
            // Each block opens with a record whose code ends in "001", and including block K adds
            // one block (9 becomes 10).
            Assert.Equal(blocos, registros.Count(r => r[1].EndsWith("001")));
            Assert.Equal(isIncluirBlocoK, linhas.Contains("|K001|1|"));
            foreach (var encerramento in registros.Where(r => r[1].EndsWith("990")))
                Assert.Equal(registros.Count(r => r[1][0] == encerramento[1][0]), int.Parse(encerramento[2]));
            foreach (var quantidade in registros.Where(r => r[1] == "9900"))
                Assert.Equal(registros.Count(r => r[1] == quantidade[2]), int.Parse(quantidade[3]));
            Assert.Equal(registros.Select(r => r[1]).Distinct().Count(), registros.Count(r => r[1] == "9900"));
            Assert.Equal(totalDeLinhas, linhas.Count);
            Assert.Equal("|9999|" + totalDeLinhas + "|", linhas.Last());
        }

        [Theory]
        [InlineData("S", "10/02/2024;;3101001;185000,00;1001;VENDA DE SOJA NF 1001")]
        [InlineData("N", "10/02/2024;;11;185000,00;1001;VENDA DE SOJA NF 1001")]
        public void ExportacaoDeLancamentosUsaAClassificacaoDeDestinoSoQuandoOMapeamentoEstaLigado(string mapear, string linhaDoCredito)
        {
            // The MAPEAR_CONTAS_IRPF_PARA_EXPORTACAO parameter decides the credit account: "S"
            // writes the destination classification 3101001, "N" writes 11. The single-day period
            // yields one sale as two lines, and the second line carries the credit.
            servidor.Banco.Parametro("MAPEAR_CONTAS_IRPF_PARA_EXPORTACAO").Valor = mapear;
            var dia = new DateTime(2024, 2, 10);
            var exportacao = IRPFService.ExportaLancamentos(Login.SessionId, new ExportacaoIRPFDTO { Sistema = "Nasajon", IdEmpresa = 1, DataInicial = dia, DataFinal = dia });
            Assert.Equal(linhaDoCredito, exportacao.Lancamentos[1]);
            Assert.Equal(2, exportacao.Lancamentos.Count);
        }
    }
}
