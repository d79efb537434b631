/*
 * Lists the EFD exports recorded for the company held in the ID_EMPRESA preference and lets the
 * user filter, sort, create and delete them. recuperaExportacoes fetches the data from a REST
 * endpoint into the exportacoes DTO, and carregaExportacoes then wraps it into ItemVM rows. The
 * two always run as a pair, in that order, from the constructor, the IdEmpresa setter and
 * Atualiza. filterManager keeps the full set of rows while Itens shows only those passing the
 * active filters, so every add or removal has to reach both. Cursor changes and error display go
 * through the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infra.Type;
using Domain.selectable;
using WebserviceClients.Rest;
using WebserviceClients.Services;
using SOLLANEX.Interfaces;
using Facilities.classes;
using DataTransfer.DTO;
using Facilities.Caches;
using GRBase.viewModel;

namespace SOLLANEX.ViewModels
{
    public class ExportacoesEFDViewModel
    {
        private readonly IExportacoesEFDView view;

        /// <summary>
        /// Replaced on each recuperaExportacoes call and not null afterwards, because a failed
        /// request stores an empty DTO.
        /// </summary>
        private ExportacoesEFDDTO exportacoes;

        /// <summary>
        /// Holds every row of the company regardless of filters; its FilteredData is what Itens
        /// shows.
        /// </summary>
        private readonly FilterManager<ItemVM> filterManager = new FilterManager<ItemVM>();

        public ExtendedBindingList<ItemVM> Itens { get; } = new ExtendedBindingList<ItemVM>();

        public bool IsExportacaoHabilitada
        {
            // Both flags just pass through the access check for their fixed permission code.
            get { return Login.PodeAcessar(921); }
        }

        public bool IsExclusaoHabilitada
        {
            get { return Login.PodeAcessar(922); }
        }

        public List<EmpresaDTO> Empresas
        {
            // Unlike the export dialogs, this list also includes inactive companies.
            get { return Cache.EmpresaCache.Empresas.OrderBy(e => e.Nome).ToList(); }
        }
        
        public int IdEmpresa
        {
            // Kept as a user preference rather than a field, read as 0 when none is saved.
            get { return Login.GetPreferenciaAsInt("ID_EMPRESA", 0); }
            set
            {
                // There is no equality check, so assigning even the same id refetches and rebuilds
                // the list.
                Login.SetPreferencia("ID_EMPRESA", value);
                recuperaExportacoes();
                carregaExportacoes();
            }
        }

        public string NomeDaEmpresa
        {
            // Null when the cache has no company for the current id.
            get { return Cache.EmpresaCache.Consulta(IdEmpresa)?.RazaoSocial; }
        }

        public ExportacoesEFDViewModel(IExportacoesEFDView view)
        {
            this.view = view;

            recuperaExportacoes();
            carregaExportacoes();
        }

        public void Filtra(string nomeDaPropriedade)
        {
            try
            {
                // The work is done on a copy, so closing the option dialog without confirming
                // leaves the active filters unchanged.
                var clone = filterManager.Clone();
                SelectableList options = clone.GetOptions(nomeDaPropriedade);
                if (!view.SelecionaOpcoesDeAutoFiltro(options)) { return; }
                // Only after confirmation are the chosen options copied back, applied and shown.
                FilterManager<ItemVM>.Copy(clone, filterManager);
                filterManager.ApplyFilters();
                Itens.Replace(filterManager.FilteredData.ToList());
            }
            catch (Exception ex)
            {
                view.showMessage(ex);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        public bool FiltroAtivado(string nomeDaPropriedade)
        {
            // True only when a filter is set for that property name.
            return filterManager != null && filterManager.IsFiltered(nomeDaPropriedade);
        }

        public void Ordena(string nomeDaPropriedade)
        {
            try
            {
                view.showWaitCursor();
                // Sorts the displayed rows in place by the named property.
                Itens.Sort(nomeDaPropriedade);
            }
            catch (Exception ex)
            {
                view.showMessage(ex);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        public void Atualiza()
        {
            // The company cache is refreshed first so the company list and names match the
            // reloaded data.
            Cache.Atualiza(new List<CacheBase> { Cache.EmpresaCache });
            recuperaExportacoes();
            carregaExportacoes();
        }

        public void Exporta()
        {
            try
            {
                var hoje = DateTime.Today;
                // The new export starts with today as both period dates and the current time as
                // its run time; the view fills in the rest.
                var exportacao = new ExportacaoEFDDTO { DataDeRealizacao = DateTime.Now, DataInicial = hoje, DataFinal = hoje };
                // False means the view did not complete the export, and nothing is added.
                if (!view.Exporta(exportacao)) { return; }
                // A fresh DTO item is wrapped and filled from the completed export, then added to
                // both lists so the row stays through later filter passes without a refetch.
                var item = new ItemVM(new ExportacoesEFDDTO.Item());
                item.Adapta(exportacao);
                Itens.AddItem(item);
                filterManager.Add(item);
            }
            catch (Exception ex)
            {
                view.showMessage(ex);
            }
        }

        public void Exclui(IEnumerable<int> indices)
        {
            try
            {
                ValidadorDeIndices.Valida(indices);
                // The indices point into Itens as currently displayed; the rows are taken from it
                // before the confirmation prompt.
                var itens = indices.Select(i => Itens[i]).ToList();
                if (!view.Confirma("Confirma a exclusão?")) { return; }
                view.showWaitCursor();
                var ids = itens.Select(i => i.Id).ToArray();
                // Rows are removed locally only after this request returns without an exception; a
                // failure leaves the list as it was.
                RestClient.Post("IrpfAPI/SpedEfdIcmsIpi/ExcluiExportacoes", ids);
                foreach (var item in itens)
                {
                    Itens.RemoveItem(item);
                    filterManager.Remove(item);
                }
                // Rebuilds the displayed rows from the filter output so they match the filter
                // state after the removals.
                Itens.Replace(filterManager.FilteredData.ToList());
            }
            catch (Exception ex)
            {
                view.showMessage(ex);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        private void recuperaExportacoes()
        {
            try
            {
                view.showWaitCursor();
                // Fetched by company id; Denormaliza runs on the result before any rows are built
                // from it.
                exportacoes = RestClient.Get<ExportacoesEFDDTO>("IrpfAPI/SpedEfdIcmsIpi/Exportacoes", IdEmpresa);
                exportacoes.Denormaliza();
            }
            catch (Exception ex)
            {
                // On failure an empty DTO keeps carregaExportacoes working, and it shows an empty
                // list.
                exportacoes = new ExportacoesEFDDTO();
                view.showMessage(ex);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        private void carregaExportacoes()
        {
            try
            {
                // List-change events are off during the rebuild, and ResetBindings then sends one
                // reset instead of one event per row.
                Itens.RaiseListChangedEvents = false;
                Itens.ClearAll();
                foreach (var i in exportacoes.Itens)
                {
                    Itens.AddItem(new ItemVM(i));
                }
                // The new rows become the filter's full data set and the display is narrowed to
                // what the current filters let through, so filters remain after a company change
                // or refresh.
                filterManager.ReplaceOriginalData(Itens.ToList());
                Itens.Replace(filterManager.FilteredData.ToList());
                Itens.RaiseListChangedEvents = true;
                Itens.ResetBindings();
            }
            catch (Exception ex)
            {
                view.showMessage(ex);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        /// <summary>
        /// Read-only row wrapper over an ExportacoesEFDDTO.Item that exposes display values; Adapta
        /// is its only way to change the wrapped data.
        /// </summary>
        public class ItemVM : VmBase
        {
            public DataTransfer.DTO.ExportacoesEFDDTO.Item Item { get; }

            public int Id { get { return Item.Id; } }
            public DateTime DataDeRealizacao { get { return Item.DataDeRealizacao; } }
            /// <summary>
            /// Same value as RazaoSocialEmpresa, under a second name.
            /// </summary>
            public string NomeDaEmpresa { get { return Item.RazaoSocialEmpresa; } }
            public string RazaoSocialEmpresa { get { return Item.RazaoSocialEmpresa; } }
            public string NumeroInscricaoEstadual { get { return Item.NumeroInscricaoEstadual; } }
            public string DescricaoDoPeriodo { get { return Item.Periodo.Descricao; } }
            /// <summary>
            /// Turns the finality code into its display name through FinalidadeRemessaEFDVO.
            /// </summary>
            public string DescricaoFinalidade { get { return Constants.VO.FinalidadeRemessaEFDVO.Finalidade(Item.CodigoFinalidade).Nome; } }
            /// <summary>
            /// Gives the text Sim or Não rather than a bool.
            /// </summary>
            public string IsIncluirBlocoK { get { return Item.IsIncluirBlocoK ? "Sim" : "Não"; } }

            public ItemVM() : base()
            {
            }

            public ItemVM(DataTransfer.DTO.ExportacoesEFDDTO.Item item) : base()
            {
                this.Item = item;
            }

            /// <summary>
            /// Copies the completed export's fields into the wrapped item and builds its period
            /// from the two dates; NotifyAll then refreshes every bound property.
            /// </summary>
            public void Adapta(ExportacaoEFDDTO exportacao)
            {
                Item.CodigoFinalidade = exportacao.CodigoFinalidade;
                Item.DataDeRealizacao = exportacao.DataDeRealizacao;
                Item.Id = exportacao.Id;
                Item.IdEmpresa = exportacao.IdEmpresa;
                Item.IdInscricaoEstadual = exportacao.IdInscricaoEstadual;
                Item.IsIncluirBlocoK = exportacao.IsIncluirBlocoK;
                Item.NumeroInscricaoEstadual = exportacao.NumeroInscricaoEstadual;
                Item.Periodo = new BasicPeriodoDTO(exportacao.DataInicial, exportacao.DataFinal);
                Item.RazaoSocialEmpresa = exportacao.RazaoSocialEmpresa;
                NotifyAll();
            }
        }
    }
}
