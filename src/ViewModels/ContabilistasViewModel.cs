/*
 * Manages a list of accountants (contabilistas). It fetches them through IRPFService with the
 * session id, wraps each DTO in a ContabilistaVM inside a searchable, sortable binding list, and
 * handles include, alter, delete and view actions through dialogs on the view. Two collections run
 * side by side: the raw DTO list and the bound wrappers around those same DTO objects, so values
 * copied into a DTO appear after a bindings reset. The constructor and Atualiza both load by
 * calling recuperaContabilistas and then carregaContabilistas.
 */
using DataTransfer.DTO;
using Facilities.classes;
using SOLLANEX.Interfaces;
using Infra.Type;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;
using WebserviceClients.Services;

namespace SOLLANEX.ViewModels
{
    public class ContabilistasViewModel : GRBase.viewModel.VmBase
    {
        private readonly IContabilistasView view;
        /// <summary>
        /// DTO list returned by the service; each wrapper in Contabilistas refers to one of these
        /// objects, and include and delete update both lists.
        /// </summary>
        private List<ContabilistaDTO> contabilistas;
        private string textoBusca;

        public ExtendedBindingList<ContabilistaVM> Contabilistas { get; } = new ExtendedBindingList<ContabilistaVM>();

        /// <summary>
        /// Each action is enabled by its own numeric permission check through Login.PodeAcessar.
        /// </summary>
        public bool IsInclusaoHabilitada => Login.PodeAcessar(926);
        public bool IsAlteracaoHabilitada => Login.PodeAcessar(927);
        public bool IsExclusaoHabilitada => Login.PodeAcessar(928);

        public string TextoBusca
        {
            get => textoBusca;
            set
            {
                if (textoBusca == value)
                    return;
                textoBusca = value;
                notify(nameof(TextoBusca));
                // The grid refreshes only after an explicit ResetBindings following the search.
                Contabilistas.Search(textoBusca);
                Contabilistas.ResetBindings();
            }
        }

        public ContabilistasViewModel(IContabilistasView view)
        {
            this.view = view;
            // Loading runs inside the constructor, so the view must already be able to show
            // cursors and messages when it is passed in.
            recuperaContabilistas();
            carregaContabilistas();
        }

        public void Ordena(string nomeDaPropriedade)
        {
            try
            {
                view.showWaitCursor();
                Contabilistas.Sort(nomeDaPropriedade);
                view.showDefaultCursor();
            }
            catch (Exception e)
            {
                view.showMessage(e);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        public void Atualiza()
        {
            try
            {
                recuperaContabilistas();
                carregaContabilistas();
            }
            catch (Exception e)
            {
                view.showMessage(e);
            }
        }

        public void IncluiContabilista()
        {
            try
            {
                // New accountants start as active. If the dialog returns false nothing is added;
                // otherwise the DTO goes into both lists with no new fetch.
                var contabilistaDTO = new ContabilistaDTO { Ativo = true };
                if (!view.EditaContabilista(contabilistaDTO, false))
                    return;
                contabilistas.Add(contabilistaDTO);
                Contabilistas.AddItem(new ContabilistaVM(contabilistaDTO));
            }
            catch (Exception e)
            {
                view.showMessage(e);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        public void AlteraContabilista(int indice)
        {
            try
            {
                // The handler below returns silently on ArgumentOutOfRangeException, such as one
                // raised by this index lookup.
                var contabilistaVM = Contabilistas[indice];
                view.showWaitCursor();
                // The editor gets a freshly queried DTO, not the listed one, so cancelling leaves
                // the row as it was. On confirm, Copia carries the values into the listed DTO.
                var consultado = IRPFService.ConsultaContabilista(Login.SessionId, contabilistaVM.Id);
                view.showDefaultCursor();
                if (!view.EditaContabilista(consultado, false))
                    return;
                ContabilistaDTO.Copia(consultado, contabilistaVM.Contabilista);
                Contabilistas.ResetBindings();
            }
            catch (ArgumentOutOfRangeException)
            {
                return;
            }
            catch (Exception e)
            {
                view.showMessage(e);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        public void ExcluiContabilista(int indice)
        {
            try
            {
                var contabilistaVM = Contabilistas[indice];
                if (!view.Confirma("Confirma a exclusão?"))
                    return;
                view.showWaitCursor();
                // The service delete comes before the local removals; if it throws, both lists
                // keep the row and the error is shown.
                IRPFService.ExcluiContabilista(Login.SessionId, contabilistaVM.Id);
                Contabilistas.Remove(contabilistaVM);
                contabilistas.Remove(contabilistaVM.Contabilista);
                Contabilistas.ResetBindings();
            }
            catch (ArgumentOutOfRangeException)
            {
                return;
            }
            catch (Exception e)
            {
                view.showMessage(e);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        public void ConsultaContabilista(int indice)
        {
            try
            {
                var contabilistaVM = Contabilistas[indice];
                view.showWaitCursor();
                var consultado = IRPFService.ConsultaContabilista(Login.SessionId, contabilistaVM.Id);
                view.showDefaultCursor();
                // Called with true, where include and alter pass false; the return value is
                // ignored.
                view.EditaContabilista(consultado, true);
            }
            catch (ArgumentOutOfRangeException)
            {
                return;
            }
            catch (Exception e)
            {
                view.showMessage(e);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        private void recuperaContabilistas()
        {
            try
            {
                view.showWaitCursor();
                contabilistas = IRPFService.ListaContabilistas(Login.SessionId).ToList();
            }
            catch (Exception e)
            {
                // On failure the list becomes empty, so carregaContabilistas still has a list to
                // iterate.
                contabilistas = new List<ContabilistaDTO>();
                view.showMessage(e);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        private void carregaContabilistas()
        {
            try
            {
                // Change events are off during the bulk fill, then one reset refreshes the grid.
                Contabilistas.RaiseListChangedEvents = false;
                Contabilistas.ClearAll();
                foreach (var contabilistaDTO in contabilistas)
                {
                    Contabilistas.AddItem(new ContabilistaVM(contabilistaDTO));
                }
                Contabilistas.RaiseListChangedEvents = true;
                Contabilistas.ResetBindings();
            }
            catch (Exception e)
            {
                view.showMessage(e);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        /// <summary>
        /// Display wrapper that holds the DTO reference itself, so Copia in AlteraContabilista and
        /// Remove in ExcluiContabilista act on the same object kept in contabilistas.
        /// </summary>
        public class ContabilistaVM : GRBase.viewModel.VmBase
        {
            public ContabilistaDTO Contabilista { get; }
            public int Id => Contabilista.Id;
            public string Nome => Contabilista.Nome;
            /// <summary>
            /// CPF and CNPJ go through FormataCnpjCpf; the CEP is masked as #####-###.
            /// </summary>
            public string Cpf => Contabilista.Cpf.FormataCnpjCpf();
            public string Crc => Contabilista.Crc;
            public string Cnpj => Contabilista.Cnpj.FormataCnpjCpf();
            public string Cep => Contabilista.Cep.Format("#####-###");
            public string Logradouro => Contabilista.Logradouro;
            public string NumeroDoImovel => Contabilista.NumeroDoImovel;
            public string ComplementoDoEndereco => Contabilista.ComplementoDoEndereco;
            public string Bairro => Contabilista.Bairro;
            public string Telefone => Contabilista.Telefone;
            public string Fax => Contabilista.Fax;
            public string Email => Contabilista.Email;
            public string NomeDoMunicipio => Contabilista.NomeDoMunicipio;
            public string SiglaDoEstado => Contabilista.SiglaDoEstado;
            public string Situacao => Contabilista.Ativo ? "Ativo" : "Inativo";

            public ContabilistaVM(ContabilistaDTO contabilista)
            {
                Contabilista = contabilista;
            }
        }
    }
}
