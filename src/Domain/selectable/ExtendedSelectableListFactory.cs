using System.Collections.Generic;
using System.Linq;

namespace Domain.selectable
{
    // Monta a lista selecionável de uma coleção, por reflexão: Id = propriedade Id (ou Codigo), Caption = Nome;
    // um texto é a própria legenda, e sua posição, o Id.
    public class ExtendedSelectableListFactory
    {
        public ExtendedSelectableList Create<T>(IEnumerable<T> itens, IEnumerable<int> idsSelecionados = null)
        {
            var lista = new ExtendedSelectableList();
            var posicao = 0;
            foreach (var item in itens)
            {
                var id = item is string ? posicao : (int)valor(item, "Id", "Codigo");
                lista.Add(new SelectableItem
                {
                    Id = id,
                    Caption = item as string ?? (string)valor(item, "Nome"),
                    Objeto = item,
                    Selected = idsSelecionados != null && idsSelecionados.Contains(id)
                });
                posicao++;
            }
            return lista;
        }

        private static object valor(object item, params string[] nomes)
        {
            return nomes.Select(n => item.GetType().GetProperty(n)).First(p => p != null).GetValue(item, null);
        }
    }
}
