/*
 * Holds the balance-sheet filter as editable screen state, copied from a filter DTO in the
 * constructor. AplicaFiltro validates that state and writes it back into the same DTO only when
 * every check passes, then closes the view with a positive result. On any failure the DTO is left
 * untouched and the message is shown. The two toggle methods change company selection and refresh
 * the bound list, so the grid shows the new check marks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.selectable;
using Facilities.Caches;
using GRBase.generico;
using GRBase.viewModel;
using Infra.Type;
using Infra.TypeExtension;

namespace SOLLANEX.ViewModels
{
    /// <summary>
    /// Filtro do balancete do IRPF: período, grau das contas, empresas e se entram as contas não acionadas
    /// </summary>
    public class FiltroDoBalanceteIRPFViewModel : VmBase
    {
        private readonly IView view;
        private readonly FiltroDoBalanceteIRPFDTO filtro;

        public List<GrauDeContaContabilDTO> Graus { get; } = CacheLocal.GrausDeContasContabeisDTO.ToList();
        public ExtendedBindingList<SelectableItem> Empresas { get; }
        public string DataInicial { get; set; }
        public string DataFinal { get; set; }
        public int IdGrau { get; set; }
        public bool IncluirContasSemSaldo { get; set; }

        public FiltroDoBalanceteIRPFViewModel(IView view, FiltroDoBalanceteIRPFDTO filtro)
        {
            this.view = view;
            this.filtro = filtro;
            // The company list is built from every cached company, not only the active ones, with
            // the ids already in the filter passed in as the initial selection.
            Empresas = new ExtendedBindingList<SelectableItem>(new ExtendedSelectableListFactory().Create(Cache.EmpresaCache.Empresas, filtro.IdsEmpresas));
            // Dates are edited as dd/MM/yyyy text and parsed back in AplicaFiltro.
            DataInicial = filtro.DataInicial.ToString("dd/MM/yyyy");
            DataFinal = filtro.DataFinal.ToString("dd/MM/yyyy");
            IdGrau = filtro.IdGrau;
            IncluirContasSemSaldo = filtro.IncluirContasSemSaldo;
        }

        public void AplicaFiltro()
        {
            try
            {
                var dataInicial = DataInicial.FormatAndParse();
                var dataFinal = DataFinal.FormatAndParse();
                // DateTime.MinValue is treated here as a missing date.
                if (dataInicial == DateTime.MinValue || dataFinal == DateTime.MinValue)
                    throw new Exception("Informe as datas inicial e final!");
                if (dataInicial > dataFinal)
                    throw new Exception("A data inicial é posterior à data final!");
                if (!Empresas.Any(e => e.Selected))
                    throw new Exception("Selecione ao menos uma empresa!");
                // The DTO is written only after all three checks pass, so a rejected filter leaves
                // the caller's previous values intact.
                filtro.DataInicial = dataInicial;
                filtro.DataFinal = dataFinal;
                filtro.IdGrau = IdGrau;
                filtro.IncluirContasSemSaldo = IncluirContasSemSaldo;
                filtro.IdsEmpresas = Empresas.Where(e => e.Selected).Select(e => e.Id).ToList();
                view.Fecha(true);
            }
            catch (Exception e)
            {
                view.showMessage(e);
            }
        }

        public void ComutaSelecaoDeEmpresa(int indice)
        {
            // An index from an empty or unselected grid row falls outside the list and is ignored.
            if (indice < 0 || indice >= Empresas.Count)
                return;
            Empresas[indice].Selected = !Empresas[indice].Selected;
            // ResetItem raises a list change for this row only, so the grid redraws its check
            // mark.
            Empresas.ResetItem(indice);
        }

        /// <summary>
        /// Marca todas as empresas, ou desmarca todas se já estiverem marcadas
        /// </summary>
        public void ComutaSelecaoDeEmpresas()
        {
            // If any company is unchecked, all are checked. Example: 3 companies with 2 checked
            // gives true, so all 3 end up checked. An empty list makes All true, so nothing
            // changes.
            var selecionar = !Empresas.All(e => e.Selected);
            foreach (var empresa in Empresas)
                empresa.Selected = selecionar;
            Empresas.ResetBindings();
        }
    }
}
