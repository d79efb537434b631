/*
 * Tests the accountant register at two levels. One level uses the list view model with a stub that
 * builds ContabilistaViewModel directly. The other drives the real WinForms ContabilistaView by
 * typing into its text boxes and clicking save. Each test gets a new ServidorDeTeste that starts
 * with two accountants, and results are checked in the view model's list and through IRPFService.
 * Further tests use the editor view model alone to check the required-field, CPF/CNPJ and e-mail
 * messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DataTransfer.DTO;
using SOLLANEX.Interfaces;
using SOLLANEX.ViewModels;
using SOLLANEX.Views;
using WebserviceClients.Services;
using Facilities.classes;
using Xunit;

namespace SOLLANEX.Tests
{
    public class ContabilistasTests : IDisposable
    {
        private readonly ServidorDeTeste servidor = new ServidorDeTeste();

        public void Dispose() => servidor.Dispose();

        /// <summary>
        /// A lista abre o editor do contabilista como a tela faz: o editor preenche os campos e salva
        /// </summary>
        private class ContabilistasViewDeTeste : ViewDeTeste, IContabilistasView, IContabilistaView
        {
            public Action<ContabilistaViewModel> Preenchimento { get; set; }
            /// <summary>
            /// SelecionaMunicipio returns whatever is set here, including null when it is left
            /// unset.
            /// </summary>
            public MunicipioDTO Municipio { get; set; }

            public bool EditaContabilista(ContabilistaDTO contabilista, bool isModoConsulta)
            {
                var viewModel = new ContabilistaViewModel(this, contabilista, isModoConsulta);
                // Preenchimento is optional here. Without it, the editor saves the DTO as it was
                // received.
                Preenchimento?.Invoke(viewModel);
                viewModel.Salva();
                // Success is judged by the shared message list, so a message left over from an
                // earlier step also counts as a failure.
                return Mensagens.Count == 0;
            }

            public MunicipioDTO SelecionaMunicipio() => Municipio;
        }

        /// <summary>
        /// Fills every required field with values the editor accepts and then chooses the município
        /// through the view. The view's Municipio therefore has to be set beforehand.
        /// </summary>
        private static void preencheValido(ContabilistaViewModel vm)
        {
            vm.Nome = "ANA LIMA";
            vm.Cpf = "11144477735";
            vm.Crc = "GO-1/O-1";
            vm.Logradouro = "Rua A";
            vm.NumeroDoImovel = "10";
            vm.Bairro = "Centro";
            vm.Cep = "75900000";
            vm.Telefone = "(64) 3000-0000";
            vm.Email = "ana@lima.com.br";
            vm.SelecionaMunicipio();
        }

        [Fact]
        public void ListaIncluiAlteraExcluiEPesquisaContabilistas()
        {
            // The stub returns Goiânia (id 2) whenever the editor asks for a município.
            var view = new ContabilistasViewDeTeste { Municipio = new MunicipioDTO { Id = 2, Nome = "Goiânia", SiglaDoEstado = "GO" } };
            var viewModel = new ContabilistasViewModel(view);
            // The two starting accountants are listed. The first one's CPF is shown with its mask,
            // and its município appears by name.
            Assert.Equal(2, viewModel.Contabilistas.Count);
            Assert.Equal("529.982.247-25", viewModel.Contabilistas[0].Cpf);
            Assert.Equal("Rio Verde", viewModel.Contabilistas[0].NomeDoMunicipio);

            view.Preenchimento = preencheValido;
            // The new accountant is saved through the service and shows the name of the município
            // that was chosen.
            viewModel.IncluiContabilista();
            Assert.Empty(view.Mensagens);
            var incluido = IRPFService.ListaContabilistas(Login.SessionId).Single(c => c.Nome == "ANA LIMA");
            Assert.Equal("Goiânia", incluido.NomeDoMunicipio);
            Assert.Contains(viewModel.Contabilistas, c => c.Id == incluido.Id);

            // Changing row 0 alters only its name. The server record with id 1 is read back, which
            // ties row 0 to id 1.
            view.Preenchimento = vm => vm.Nome = "MARIA A. SOUZA";
            viewModel.AlteraContabilista(0);
            Assert.Equal("MARIA A. SOUZA", viewModel.Contabilistas[0].Nome);
            Assert.Equal("MARIA A. SOUZA", IRPFService.ConsultaContabilista(Login.SessionId, 1).Nome);

            // Deleting row 1 removes id 2 from the server. The list still holds two accountants
            // because ANA LIMA was added before.
            viewModel.ExcluiContabilista(1);
            Assert.DoesNotContain(IRPFService.ListaContabilistas(Login.SessionId), c => c.Id == 2);
            Assert.Equal(2, viewModel.Contabilistas.Count);

            // The search "ana" matches only "ANA LIMA". Clearing it and sorting by Nome puts ANA
            // LIMA before MARIA A. SOUZA.
            viewModel.TextoBusca = "ana";
            Assert.Equal("ANA LIMA", Assert.Single(viewModel.Contabilistas).Nome);
            viewModel.TextoBusca = "";
            viewModel.Ordena("Nome");
            Assert.Equal("ANA LIMA", viewModel.Contabilistas[0].Nome);
        }

        /// <summary>
        /// A lista abre o editor de verdade, que o usuário preenche pelas caixas de texto (o município, escolhido numa janela WPF, vem no DTO)
        /// </summary>
        private class ContabilistasComEditorViewDeTeste : ViewDeTeste, IContabilistasView
        {
            public Dictionary<string, string> Textos { get; set; }

            /// <summary>
            /// Each text box is found by name anywhere in the form's control tree, focused and then
            /// given its text, in the dictionary's order. Single throws if a name is missing or
            /// appears twice. The result is the form's DialogResult after the save button is
            /// clicked.
            /// </summary>
            public bool EditaContabilista(ContabilistaDTO contabilista, bool isModoConsulta)
            {
                contabilista.IdMunicipio = 1;
                // The form is disposed as soon as its DialogResult has been read.
                using (var view = new ContabilistaView(contabilista, isModoConsulta))
                {
                    view.Show();
                    foreach (var texto in Textos)
                    {
                        var caixa = view.Controls.Find(texto.Key, true).Single();
                        caixa.Focus();
                        caixa.Text = texto.Value;
                    }
                    ((Button)view.Controls.Find("btSalvar", true).Single()).PerformClick();
                    return view.DialogResult == DialogResult.OK;
                }
            }
        }

        [Fact]
        public void ListaMostraOCepDigitadoNoEditorLogoDepoisDeAlterarEDeIncluir()
        {
            // Only the name is typed here. The existing CEP must still appear masked as 75901-000
            // after the change.
            var view = new ContabilistasComEditorViewDeTeste { Textos = new Dictionary<string, string> { { "tbNome", "MARIA APARECIDA SOUZA LIMA" } } };
            var viewModel = new ContabilistasViewModel(view);
            viewModel.AlteraContabilista(0);
            Assert.Equal(new[] { "MARIA APARECIDA SOUZA LIMA", "75901-000" }, new[] { viewModel.Contabilistas[0].Nome, viewModel.Contabilistas[0].Cep });

            // Every field is typed for a new accountant. The CEP goes in unmasked as 74000100 and
            // must be listed as 74000-100 as soon as it is included.
            view.Textos = new Dictionary<string, string>
            {
                { "tbNome", "ANA LIMA" }, { "tbCpf", "52998224725" }, { "tbCrc", "GO-1/O-1" }, { "tbLogradouro", "Rua A" }, { "tbNumeroDoImovel", "10" },
                { "tbBairro", "Centro" }, { "tbCep", "74000100" }, { "tbTelefone", "(64) 3000-0000" }, { "tbEmail", "ana@lima.com.br" }
            };
            viewModel.IncluiContabilista();
            Assert.Equal("74000-100", viewModel.Contabilistas.Single(c => c.Nome == "ANA LIMA").Cep);
            Assert.Empty(view.Mensagens);
        }

        [Fact]
        public void ExclusaoNaoConfirmadaMantemOContabilista()
        {
            // With the confirmation answered no, the server keeps both accountants.
            var view = new ContabilistasViewDeTeste { RespostaDaConfirmacao = false };
            var viewModel = new ContabilistasViewModel(view);
            viewModel.ExcluiContabilista(0);
            Assert.Equal(2, IRPFService.ListaContabilistas(Login.SessionId).Length);
        }

        [Fact]
        public void SalvarSemCamposMostraCadaCampoNaoInformado()
        {
            var view = new ContabilistasViewDeTeste();
            // An empty DTO produces one single message that names every missing field. The editor
            // stays open (Fechada stays null) and nothing is saved.
            var viewModel = new ContabilistaViewModel(view, new ContabilistaDTO { Ativo = true }, false);
            viewModel.Salva();
            var mensagem = Assert.Single(view.Mensagens);
            foreach (var esperada in new[] { "Nome não informado!", "CPF não informado!", "CRC não informado!", "Logradouro não informado!",
                "Número do imóvel não informado!", "Bairro não informado!", "Município não informado!", "Cep não informado!",
                "Telefone não informado!", "E-mail não informado!" })
                Assert.Contains(esperada, mensagem);
            Assert.Null(view.Fechada);
            Assert.Equal(2, IRPFService.ListaContabilistas(Login.SessionId).Length);
        }

        /// <summary>
        /// Each row starts from valid data and breaks one thing: the CPF's last check digit (4
        /// instead of 5), a CNPJ the editor rejects, or an e-mail without a dot after the @.
        /// </summary>
        [Theory]
        [InlineData("52998224724", null, "ana@lima.com.br", "CPF incorreto!")]
        [InlineData("52998224725", "11222333000180", "ana@lima.com.br", "CNPJ incorreto!")]
        [InlineData("52998224725", null, "ana@lima", "E-mail inválido!")]
        public void SalvarComDocumentoOuEmailErradoMostraAMensagem(string cpf, string cnpj, string email, string esperada)
        {
            // Município id 1 is enough for the selection step. The expected message must be the
            // only one, so every other field has to pass.
            var view = new ContabilistasViewDeTeste { Municipio = new MunicipioDTO { Id = 1 } };
            var viewModel = new ContabilistaViewModel(view, new ContabilistaDTO(), false);
            preencheValido(viewModel);
            viewModel.Cpf = cpf;
            viewModel.Cnpj = cnpj;
            viewModel.Email = email;
            viewModel.Salva();
            Assert.Equal(esperada, Assert.Single(view.Mensagens).Trim());
        }
    }
}
