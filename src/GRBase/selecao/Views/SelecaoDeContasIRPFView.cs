/*
 * Multiple-selection dialog over the analytic IRPF accounts from the cache, with at least one mark
 * required. The marks made on OK are read back as account ids.
 */
using System.Collections.Generic;
using System.Linq;
using Domain.selectable;
using Facilities.Caches;

namespace GRBase.selecao.Views
{
    /// <summary>
    /// Marcação das contas analíticas do IRPF (nenhuma informada = todas)
    /// </summary>
    public class SelecaoDeContasIRPFView : SelecaoDeItensView
    {
        private readonly SelectableList contas;

        public List<int> IdsContasSelecionadas => contas.Where(c => c.Selected).Select(c => c.Id).ToList();

        /// <summary>
        /// A null or empty id list starts with every account marked.
        /// </summary>
        public SelecaoDeContasIRPFView(List<int> idsContasSelecionadas) : this(criaLista(idsContasSelecionadas))
        {
        }

        /// <summary>
        /// Keeps the same list given to the base so that IdsContasSelecionadas sees the marks the
        /// dialog writes on OK.
        /// </summary>
        private SelecaoDeContasIRPFView(SelectableList contas) : base("Selecione as contas", contas, true)
        {
            this.contas = contas;
            IsSelecaoObrigatoria = true;
        }

        private static SelectableList criaLista(List<int> ids)
        {
            var lista = new SelectableList();
            lista.AddRange(Cache.ContaIRPFCache.ContasAnaliticas.Select(c => new SelectableItem
            {
                Id = c.Id,
                Caption = c.Classificacao + " - " + c.Nome,
                Objeto = c,
                Selected = ids == null || ids.Count == 0 || ids.Contains(c.Id)
            }));
            return lista;
        }
    }
}
