/*
 * A BindingList that keeps a master list beside its visible contents, so it can be searched and
 * sorted without losing items. Edits made through the BindingList are mirrored into the master
 * list by the overridden hooks. repopula rebuilds the visible contents from a filtered copy and
 * sets the repopulando flag so those hooks leave the master list alone. Search and Sort keep a
 * tail of fixed items out of filtering and ordering. ITypedList makes bound controls take their
 * columns from T.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Infra.Type
{
    // Lista com duas camadas: a lista mestra (os dados, já com os autofiltros aplicados)
    // e a lista visível (o conteúdo do BindingList: a mestra filtrada pelo texto de busca).
    public class ExtendedBindingList<T> : BindingList<T>, ITypedList
    {
        private readonly List<T> listaMestra = new List<T>();
        /// <summary>
        /// True only while repopula rebuilds the visible list; the overrides then skip the master
        /// list.
        /// </summary>
        private bool repopulando;
        /// <summary>
        /// A null value means no filter. The text is kept so that Sort can reapply the current
        /// search.
        /// </summary>
        private string textoDaBusca;
        /// <summary>
        /// Zero means the fixed tail is detected automatically as a total row.
        /// </summary>
        private int itensFixosDaBusca;
        private string propriedadeDaOrdenacao;
        /// <summary>
        /// Calling Sort again on the same property flips this flag; a different property resets it
        /// to ascending.
        /// </summary>
        private bool isOrdemDecrescente;

        public ExtendedBindingList()
        {
        }

        public ExtendedBindingList(IEnumerable<T> itens)
        {
            if (itens == null)
            {
                return;
            }
            // Each Add goes through InsertItem, so every item also lands in the master list.
            foreach (T item in itens.ToList())
            {
                Add(item);
            }
        }

        // As colunas vêm das propriedades de T: o Mono as leria do primeiro item, que pode ser de um tipo derivado
        // (ex.: a linha de saldo inicial), e falharia nos itens dos outros tipos
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return TypeDescriptor.GetProperties(typeof(T));
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return typeof(T).Name;
        }

        public int LastIndex
        {
            // This is -1 when empty, and it refers to the visible list only.
            get { return Count - 1; }
        }

        public void AddItem(T item)
        {
            Add(item);
        }

        public void RemoveItem(T item)
        {
            // An item hidden by the current search is not in the visible list, so it is removed
            // from the master list only.
            int indice = IndexOf(item);
            if (indice >= 0)
            {
                RemoveAt(indice);
            }
            else
            {
                listaMestra.Remove(item);
            }
        }

        public void InsertNewItem(int index, T item)
        {
            Insert(index, item);
        }

        public void ClearAll()
        {
            // Resetting the search state means a later Add is shown unfiltered.
            textoDaBusca = null;
            itensFixosDaBusca = 0;
            Clear();
            listaMestra.Clear();
        }

        /// <summary>
        /// This discards the search and the fixed count but keeps the sort state; the items are
        /// shown unfiltered and in the order given.
        /// </summary>
        public void Replace(List<T> items)
        {
            textoDaBusca = null;
            itensFixosDaBusca = 0;
            listaMestra.Clear();
            if (items != null)
            {
                listaMestra.AddRange(items);
            }
            repopula(listaMestra);
        }

        public void Search(string text)
        {
            Search(text, 0);
        }

        public void Search(string text, int fixedTrailingItems)
        {
            // Blank text clears the filter, and a negative fixed count becomes 0.
            textoDaBusca = string.IsNullOrWhiteSpace(text) ? null : text.Trim();
            itensFixosDaBusca = fixedTrailingItems < 0 ? 0 : fixedTrailingItems;
            repopula(filtraPeloTextoDaBusca());
        }

        public void Sort(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return;
            }
            // Sort("X") is ascending, a second Sort("X") is descending, and a third is ascending
            // again.
            isOrdemDecrescente = propertyName == propriedadeDaOrdenacao && !isOrdemDecrescente;
            propriedadeDaOrdenacao = propertyName;

            // With 10 items whose last is a total row, only the first 9 are ordered and the total
            // stays last.
            int fixos = quantidadeDeItensFixos();
            List<T> corpo = listaMestra.Take(listaMestra.Count - fixos).ToList();
            List<T> cauda = listaMestra.Skip(listaMestra.Count - fixos).ToList();
            // Compara places nulls first and can compare values of mixed types. OrderBy is stable,
            // so items with equal keys keep their relative order.
            Comparer<object> comparador = Comparer<object>.Create(LeitorDePropriedades.Compara);
            List<T> ordenados = isOrdemDecrescente
                ? corpo.OrderByDescending(i => LeitorDePropriedades.Valor(i, propertyName), comparador).ToList()
                : corpo.OrderBy(i => LeitorDePropriedades.Valor(i, propertyName), comparador).ToList();

            // The master list itself is reordered, so later searches keep this order, and the
            // visible list is then refiltered with the current search.
            listaMestra.Clear();
            listaMestra.AddRange(ordenados);
            listaMestra.AddRange(cauda);
            repopula(filtraPeloTextoDaBusca());
        }

        protected override void InsertItem(int index, T item)
        {
            if (!repopulando)
            {
                // A visible position is mapped to the master list by inserting before the master
                // copy of the item now at that position. With master [A,B,C] and visible [A,C],
                // Insert(1, X) gives master [A,B,X,C]; inserting at the end of the visible list
                // appends to the master list.
                int indiceNaMestra = index < Count ? listaMestra.IndexOf(this[index]) : -1;
                if (indiceNaMestra < 0)
                {
                    listaMestra.Add(item);
                }
                else
                {
                    listaMestra.Insert(indiceNaMestra, item);
                }
            }
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            if (!repopulando)
            {
                // IndexOf finds the first equal element, so with duplicate items the earliest
                // master copy is the one affected.
                int indiceNaMestra = listaMestra.IndexOf(this[index]);
                if (indiceNaMestra >= 0)
                {
                    listaMestra.RemoveAt(indiceNaMestra);
                }
            }
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, T item)
        {
            if (!repopulando)
            {
                // As in RemoveItem, the first equal element in the master list is the one
                // replaced.
                int indiceNaMestra = listaMestra.IndexOf(this[index]);
                if (indiceNaMestra >= 0)
                {
                    listaMestra[indiceNaMestra] = item;
                }
            }
            base.SetItem(index, item);
        }

        protected override void ClearItems()
        {
            // During repopula only the visible list is emptied; otherwise both lists are cleared.
            if (!repopulando)
            {
                listaMestra.Clear();
            }
            base.ClearItems();
        }

        private List<T> filtraPeloTextoDaBusca()
        {
            int fixos = quantidadeDeItensFixos();
            // Take and Skip are lazy, but ToList below materializes them before the master list
            // can change.
            IEnumerable<T> corpo = listaMestra.Take(listaMestra.Count - fixos);
            IEnumerable<T> cauda = listaMestra.Skip(listaMestra.Count - fixos);
            if (textoDaBusca != null)
            {
                // The search text is normalized once and each value the same way, so "joao"
                // matches "João".
                string textoNormalizado = LeitorDePropriedades.Normaliza(textoDaBusca);
                corpo = corpo.Where(i => contemTexto(i, textoNormalizado));
            }
            return corpo.Concat(cauda).ToList();
        }

        // Os itens finais que não entram na busca nem na ordenação: os pedidos por quem chamou
        // ou, se nenhum, a linha de total (último item de tipo diferente dos demais).
        private int quantidadeDeItensFixos()
        {
            if (itensFixosDaBusca > 0)
            {
                // The caller's count is capped at the master size; a fixed count of 3 with 2 items
                // gives 2.
                return itensFixosDaBusca > listaMestra.Count ? listaMestra.Count : itensFixosDaBusca;
            }
            return isUltimoItemUmTotal() ? 1 : 0;
        }

        private bool isUltimoItemUmTotal()
        {
            if (listaMestra.Count < 2)
            {
                return false;
            }
            T primeiro = listaMestra[0];
            T ultimo = listaMestra[listaMestra.Count - 1];
            if (ultimo == null || primeiro == null)
            {
                return false;
            }
            // The last row counts as a total only when its runtime type differs from both T and
            // the first item's type. Lists with fewer than 2 items, or with null at either end,
            // have no total.
            return ultimo.GetType() != typeof(T) && ultimo.GetType() != primeiro.GetType();
        }

        private static bool contemTexto(T item, string textoNormalizado)
        {
            if (item == null)
            {
                return false;
            }
            // The item's runtime type is read, so properties of derived classes are searched too.
            foreach (PropertyInfo propriedade in LeitorDePropriedades.Propriedades(item.GetType()))
            {
                // Only properties of simple types are searched, so bool and object-typed
                // properties never match.
                if (!LeitorDePropriedades.IsTipoSimples(propriedade.PropertyType))
                {
                    continue;
                }
                object valor = LeitorDePropriedades.Valor(item, propriedade);
                if (valor == null)
                {
                    continue;
                }
                if (LeitorDePropriedades.Normaliza(LeitorDePropriedades.Formata(valor)).Contains(textoNormalizado))
                {
                    return true;
                }
            }
            return false;
        }

        private void repopula(List<T> itens)
        {
            // The loop enumerates a copy, so the source list, which may be listaMestra itself, is
            // not enumerated while the visible list changes.
            List<T> novosItens = itens.ToList();
            bool isNotificando = RaiseListChangedEvents;
            repopulando = true;
            try
            {
                // Events are suppressed during the rebuild and restored to their previous setting
                // in finally, even if an Add throws.
                RaiseListChangedEvents = false;
                Clear();
                foreach (T item in novosItens)
                {
                    Add(item);
                }
            }
            finally
            {
                repopulando = false;
                RaiseListChangedEvents = isNotificando;
            }
            // A single Reset notification replaces one event per item.
            ResetBindings();
        }
    }
}
