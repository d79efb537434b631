/*
 * Exercises the IRPF chart of accounts against an in-process test server. xUnit builds a new class
 * instance for each test, so every test gets its own ServidorDeTeste loaded from the same data and
 * disposed afterwards. The scenario test drives PlanoDeContasIRPFViewModel through a view double
 * whose EditaConta plays the account editor. It then checks both the rows on screen and the server
 * copy read through IRPFService. The other tests call ContaIRPFFactory and
 * IRPFService.SalvaContaIRPF directly to pin down how classifications are built, how reduced codes
 * are numbered and when the server refuses a save.
 */
using System;
using System.Linq;
using DataTransfer.DTO;
using Facilities.classes;
using Presentation.Infra.Factory;
using SOLLANEX.Interfaces;
using SOLLANEX.ViewModels;
using WebserviceClients.Services;
using Xunit;

namespace SOLLANEX.Tests
{
    public class PlanoDeContasIRPFTests : IDisposable
    {
        private readonly ServidorDeTeste servidor = new ServidorDeTeste();

        public void Dispose() => servidor.Dispose();

        /// <summary>
        /// O plano abre o editor da conta como a tela faz: o editor preenche os campos e salva
        /// </summary>
        private class PlanoDeContasViewDeTeste : ViewDeTeste, IPlanoDeContasIRPFView
        {
            /// <summary>
            /// Runs on the editor's view model before Salva, standing in for the user filling the
            /// fields; when null the account is saved as passed.
            /// </summary>
            public Action<ContaIRPFViewModel> Preenchimento { get; set; }

            public bool EditaConta(ContaIRPFDTO conta)
            {
                // The editor reports its errors through this same view, so a failed save lands in
                // Mensagens.
                var viewModel = new ContaIRPFViewModel(this, conta, true);
                Preenchimento?.Invoke(viewModel);
                viewModel.Salva();
                // Mensagens keeps earlier messages, so once a save fails, later calls on the same
                // view return false as well.
                return Mensagens.Count == 0;
            }
        }

        /// <summary>
        /// FindIndex gives -1 when the classification is not among the rows currently shown, which
        /// is how the test proves that a row disappeared.
        /// </summary>
        private static int indice(PlanoDeContasIRPFViewModel viewModel, string classificacao) =>
            viewModel.Detalhes.ToList().FindIndex(d => d.Classificacao == classificacao);

        /// <summary>
        /// SingleOrDefault returns null once the account is deleted and throws if two accounts
        /// share the classification.
        /// </summary>
        private static ContaIRPFDTO contaNoServidor(string classificacao) =>
            IRPFService.ListaContasIRPF(Login.SessionId).SingleOrDefault(c => c.Classificacao == classificacao);

        [Fact]
        public void ListaIncluiAlteraExcluiAtivaDesativaEImportaOPlanoDeContas()
        {
            var view = new PlanoDeContasViewDeTeste();
            var viewModel = new PlanoDeContasIRPFViewModel(view);
            viewModel.CarregaPlanoDeContas();
            Assert.Equal(39, viewModel.Detalhes.Count);
            viewModel.MostrarContasInativas = true;
            Assert.Equal("Inativa", viewModel.Detalhes[indice(viewModel, "3.1.01.004")].Situacao);

            view.Preenchimento = vm => vm.Nome = "APLICAÇÕES";
            viewModel.IncluiConta(indice(viewModel, "1.1.01"));
            var incluida = contaNoServidor("1.1.01.004");
            Assert.Equal(21, incluida.CodigoReduzido);
            Assert.Equal(3, incluida.IdContaMae);
            Assert.Equal(indice(viewModel, "1.1.01.004"), viewModel.IndiceCorrente);

            view.Preenchimento = vm => vm.Nome = "APLICAÇÕES FINANCEIRAS";
            viewModel.AlteraConta(viewModel.IndiceCorrente);
            Assert.Equal("APLICAÇÕES FINANCEIRAS", contaNoServidor("1.1.01.004").Nome);

            viewModel.DesativaConta(viewModel.IndiceCorrente);
            Assert.False(contaNoServidor("1.1.01.004").Ativa);
            // The second deactivation and the second activation are expected to leave the server
            // unchanged and produce only the two info messages checked below, in that order.
            viewModel.DesativaConta(viewModel.IndiceCorrente);
            viewModel.AtivaConta(viewModel.IndiceCorrente);
            viewModel.AtivaConta(viewModel.IndiceCorrente);
            Assert.True(contaNoServidor("1.1.01.004").Ativa);
            Assert.Equal(new[] { "A conta já está inativa!", "A conta já está ativa!" }, view.Informacoes);

            viewModel.ExcluiConta(viewModel.IndiceCorrente);
            Assert.Null(contaNoServidor("1.1.01.004"));
            Assert.Equal(-1, indice(viewModel, "1.1.01.004"));

            viewModel.TextoBusca = "soja";
            Assert.Equal("3.1.01.001", Assert.Single(viewModel.Detalhes).Classificacao);
            viewModel.TextoBusca = "";

            viewModel.Importa();
            Assert.Empty(view.Mensagens);
            Assert.Equal(41, viewModel.Detalhes.Count);
            Assert.Equal("MÁQUINAS, VEÍCULOS E EQUIPAMENTOS", viewModel.Detalhes[indice(viewModel, "1.2.01.001")].Conta.Nome);
            Assert.Equal(21, viewModel.Detalhes[indice(viewModel, "4.1.01.005")].CodigoReduzido);
            Assert.Equal(25, contaNoServidor("3.1.01.001").Id);
        }

        [Fact]
        public void EditorNaoSalvaContaSemOsCamposObrigatorios()
        {
            var view = new PlanoDeContasViewDeTeste();
            // An empty DTO fails all four required-field checks at once, and they are reported
            // together in a single message rather than one each.
            Assert.False(view.EditaConta(new ContaIRPFDTO()));
            var mensagem = Assert.Single(view.Mensagens);
            foreach (var esperada in new[] { "Classificação não informada!", "Nome não informado!", "Natureza não informada!", "Grupo do DRE não informado!" })
                Assert.Contains(esperada, mensagem);
            Assert.Null(view.Fechada);
            Assert.Equal(40, IRPFService.ListaContasIRPF(Login.SessionId).Length);
        }

        [Theory]
        [InlineData("1.1", 3, 2, 3, "1.1.03")]
        [InlineData("4.1.01", 4, 3, 12, "4.1.01.012")]
        public void FabricaMontaAClassificacaoDaFilhaComOsDigitosDoGrau(string classificacaoDaMae, int grau, int digitos, int sequencia, string esperada)
        {
            var mae = new ContaIRPFDTO { Id = 7, Classificacao = classificacaoDaMae, Natureza = "CREDORA", GrupoDoDRE = "DESPESAS DE CUSTEIO" };
            var conta = new ContaIRPFFactory().Cria(mae, new GrauDeContaContabilDTO { Grau = grau, QuantidadeDeDigitos = digitos }, sequencia);
            Assert.Equal(esperada, conta.Classificacao);
            Assert.Equal(grau, conta.Grau);
            Assert.Equal(7, conta.IdContaMae);
            Assert.Equal("CREDORA", conta.Natureza);
            Assert.Equal("DESPESAS DE CUSTEIO", conta.GrupoDoDRE);
            Assert.True(conta.Ativa);
        }

        [Theory]
        [InlineData("1", "Não é possível excluir contas de grau 1!")]
        [InlineData("1.1.01", "Não é possível excluir contas que possuem contas subordinadas!")]
        [InlineData("3.1.01.001", "Não é possível excluir contas que possuem lançamentos!")]
        [InlineData("1.2.01.001", "Não é possível excluir contas que possuem saldos iniciais!")]
        public void ExclusaoRecusadaMantemAConta(string classificacao, string mensagem)
        {
            var view = new PlanoDeContasViewDeTeste();
            var viewModel = new PlanoDeContasIRPFViewModel(view);
            viewModel.CarregaPlanoDeContas();
            // Each case hits one refusal: grade 1, a mother with children, an account with
            // entries, an account with opening balances.
            viewModel.ExcluiConta(indice(viewModel, classificacao));
            // Some refusals may arrive as info and others as error messages, so both lists are
            // joined and exactly one message is required.
            Assert.Equal(mensagem, view.Informacoes.Concat(view.Mensagens).Single());
            Assert.NotNull(contaNoServidor(classificacao));
        }

        [Theory]
        [InlineData("1.1.02.002", 0, 21)]
        [InlineData("1.1.02.002", 99, 99)]
        [InlineData("1.1.03", 5, 0)]
        public void ServidorDaOProximoCodigoReduzidoSoAsAnaliticas(string classificacao, int codigoInformado, int esperado)
        {
            // An analytic classification sent with code 0 gets the next free code (21 here), and
            // an explicit code is kept (99). The grade-3 1.1.03 is stored with 0 whatever was
            // sent.
            var conta = new ContaIRPFDTO { Classificacao = classificacao, CodigoReduzido = codigoInformado, Nome = "NOVA", Natureza = "DEVEDORA", GrupoDoDRE = "NÃO SE APLICA" };
            Assert.Equal(esperado, IRPFService.SalvaContaIRPF(Login.SessionId, conta).CodigoReduzido);
            Assert.Equal(esperado, contaNoServidor(classificacao).CodigoReduzido);
        }

        [Theory]
        [InlineData(null, "1.1.02.002", 20, "Já existe uma conta com o código reduzido 20!")]
        [InlineData(null, "1.1.01.001", 0, "Já existe uma conta com a classificação 1.1.01.001!")]
        [InlineData(null, "1.1.1.001", 0, "Classificação inválida! Informe no formato 9.9.99.999.")]
        [InlineData(null, "1.3.01", 0, "Não existe a conta 1.3, a conta mãe da classificação!")]
        [InlineData("1.1.01", "1.1.09", 0, "A classificação só pode mudar para outra do mesmo grau, em conta sem contas subordinadas!")]
        [InlineData("1.1.02.001", "1.1.05", 4, "A classificação só pode mudar para outra do mesmo grau, em conta sem contas subordinadas!")]
        public void ServidorRecusaCodigoOuClassificacaoRepetidosMalFormadosOuSemMae(string existente, string classificacao, int codigo, string mensagem)
        {
            // With no existing account a new DTO with the other required fields is used; otherwise
            // the stored account is edited, so both inclusion and change are checked.
            var conta = existente == null ? new ContaIRPFDTO { Nome = "NOVA", Natureza = "DEVEDORA", GrupoDoDRE = "NÃO SE APLICA" } : contaNoServidor(existente);
            conta.Classificacao = classificacao;
            conta.CodigoReduzido = codigo;
            // Assert.Throws requires exactly System.Exception, not a subtype, carrying the
            // server's message.
            Assert.Equal(mensagem, Assert.Throws<Exception>(() => IRPFService.SalvaContaIRPF(Login.SessionId, conta)).Message);
        }
    }
}
