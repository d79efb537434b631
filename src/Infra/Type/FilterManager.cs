/*
 * Keeps the original items, the filtered items and one option list per property. GetOptions
 * rebuilds a property's options from the items that pass the other properties' filters. Callers
 * then toggle Selected and call ApplyFilters, which recomputes the filtered list from the
 * originals. Empty and whitespace-only strings count as null and are captioned "(vazio)".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.selectable;

namespace Infra.Type
{
    // Autofiltro no estilo do Excel, por nome de propriedade. Para cada propriedade filtrada
    // guarda a lista de opções (um valor distinto por item, e os valores já excluídos, Tag = valor, Selected = valor permitido).
    public class FilterManager<T>
    {
        private const string CaptionDeValorVazio = "(vazio)";

        /// <summary>
        /// The constructor, Copy and ReplaceOriginalData all copy the incoming lists, so later
        /// changes to the caller's list do not affect the filter.
        /// </summary>
        private List<T> dadosOriginais = new List<T>();
        private List<T> dadosFiltrados = new List<T>();
        /// <summary>
        /// An entry exists once GetOptions has been called for that property, even if nothing is
        /// excluded.
        /// </summary>
        private Dictionary<string, SelectableList> opcoesPorPropriedade = new Dictionary<string, SelectableList>();

        public FilterManager()
        {
        }

        public FilterManager(List<T> originalData)
        {
            dadosOriginais = new List<T>(originalData);
            dadosFiltrados = new List<T>(dadosOriginais);
        }

        public IEnumerable<T> FilteredData
        {
            get { return dadosFiltrados; }
        }

        public FilterManager<T> Clone()
        {
            FilterManager<T> clone = new FilterManager<T>();
            Copy(this, clone);
            return clone;
        }

        /// <summary>
        /// Option items are copied field by field, so toggling Selected on the copy leaves the
        /// source unchanged. The items and values inside are not cloned.
        /// </summary>
        public static void Copy(FilterManager<T> origem, FilterManager<T> destino)
        {
            destino.dadosOriginais = new List<T>(origem.dadosOriginais);
            destino.dadosFiltrados = new List<T>(origem.dadosFiltrados);
            destino.opcoesPorPropriedade = new Dictionary<string, SelectableList>();
            foreach (KeyValuePair<string, SelectableList> par in origem.opcoesPorPropriedade)
            {
                SelectableList copia = new SelectableList();
                copia.AddRange(par.Value.Select(o => new SelectableItem
                {
                    Id = o.Id,
                    Caption = o.Caption,
                    Objeto = o.Objeto,
                    Selected = o.Selected,
                    Tag = o.Tag,
                }));
                destino.opcoesPorPropriedade[par.Key] = copia;
            }
        }

        public SelectableList GetOptions(string propertyName)
        {
            SelectableList opcoes;
            if (!opcoesPorPropriedade.TryGetValue(propertyName, out opcoes))
            {
                opcoes = new SelectableList();
                opcoesPorPropriedade[propertyName] = opcoes;
            }
            // Exclusions are read before opcoes is cleared, so they survive the rebuild.
            HashSet<object> excluidos = valoresExcluidos(opcoes);

            Dictionary<string, HashSet<object>> outrosFiltros = filtrosAtivos(propertyName);
            // Concat(excluidos) keeps excluded values listed even when no remaining item has them.
            // For example, with values A, B and C and B excluded, if another filter leaves only A
            // items, the options are A (selected) and B (unselected).
            List<object> valores = dadosOriginais
                .Where(item => passaNosFiltros(item, outrosFiltros))
                .Select(item => valorDoFiltro(item, propertyName))
                .Concat(excluidos)
                .Distinct()
                .OrderBy(v => v, Comparer<object>.Create(LeitorDePropriedades.Compara))
                .ToList();

            opcoes.Clear();
            int id = 0;
            // Ids restart at 0 on every call, so an id is only meaningful until the next
            // GetOptions.
            foreach (object valor in valores)
            {
                opcoes.Add(new SelectableItem
                {
                    Id = id++,
                    Caption = valor == null ? CaptionDeValorVazio : LeitorDePropriedades.Formata(valor),
                    Objeto = valor,
                    Selected = !excluidos.Contains(valor),
                    Tag = valor,
                });
            }
            return opcoes;
        }

        public void ApplyFilters()
        {
            Dictionary<string, HashSet<object>> filtros = filtrosAtivos(null);
            dadosFiltrados = dadosOriginais.Where(item => passaNosFiltros(item, filtros)).ToList();
        }

        public bool IsFiltered(string propertyName)
        {
            SelectableList opcoes;
            // Returns false for a null name or a property never passed to GetOptions. Otherwise it
            // returns true only if some option is unselected.
            return propertyName != null
                && opcoesPorPropriedade.TryGetValue(propertyName, out opcoes)
                && opcoes.Any(o => !o.Selected);
        }

        public void ReplaceOriginalData(List<T> data)
        {
            dadosOriginais = new List<T>(data);
            ApplyFilters();
        }

        public void ClearFilters()
        {
            opcoesPorPropriedade.Clear();
            // Drops every option list, so all exclusions are lost and the next GetOptions call
            // starts from a fresh list.
            dadosFiltrados = new List<T>(dadosOriginais);
        }

        public void Add(T item)
        {
            dadosOriginais.Add(item);
            // Only the new item is tested. The option lists are refreshed only by the next
            // GetOptions call.
            if (passaNosFiltros(item, filtrosAtivos(null)))
            {
                dadosFiltrados.Add(item);
            }
        }

        public void Remove(T item)
        {
            dadosOriginais.Remove(item);
            dadosFiltrados.Remove(item);
        }

        // Valores excluídos de cada propriedade com filtro ativo, exceto a informada.
        private Dictionary<string, HashSet<object>> filtrosAtivos(string propriedadeIgnorada)
        {
            Dictionary<string, HashSet<object>> filtros = new Dictionary<string, HashSet<object>>();
            foreach (KeyValuePair<string, SelectableList> par in opcoesPorPropriedade)
            {
                if (par.Key == propriedadeIgnorada)
                {
                    continue;
                }
                // Properties with every option selected are left out, so passaNosFiltros does not
                // check them.
                HashSet<object> excluidos = valoresExcluidos(par.Value);
                if (excluidos.Count > 0)
                {
                    filtros[par.Key] = excluidos;
                }
            }
            return filtros;
        }

        private static HashSet<object> valoresExcluidos(SelectableList opcoes)
        {
            return new HashSet<object>(opcoes.Where(o => !o.Selected).Select(o => o.Tag));
        }

        private static bool passaNosFiltros(T item, Dictionary<string, HashSet<object>> filtros)
        {
            foreach (KeyValuePair<string, HashSet<object>> filtro in filtros)
            {
                if (filtro.Value.Contains(valorDoFiltro(item, filtro.Key)))
                {
                    return false;
                }
            }
            return true;
        }

        private static object valorDoFiltro(T item, string propriedade)
        {
            object valor = LeitorDePropriedades.Valor(item, propriedade);
            string texto = valor as string;
            // Empty and whitespace-only strings become null, so they share a single "(vazio)"
            // option with null values.
            return texto != null && texto.Trim().Length == 0 ? null : valor;
        }
    }
}
