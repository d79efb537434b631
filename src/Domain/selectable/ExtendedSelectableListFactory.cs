using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Domain.selectable
{
    // Monta a lista selecionável de qualquer coleção, por reflexão:
    // Id = propriedade Id (ou Codigo), Caption = Nome (ou RazaoSocial, Descricao, ToString()).
    public class ExtendedSelectableListFactory
    {
        private static readonly string[] propriedadesDeId = { "Id", "Codigo" };
        private static readonly string[] propriedadesDeCaption = { "Nome", "RazaoSocial", "Descricao" };

        public ExtendedSelectableList Create<T>(IEnumerable<T> itens, IEnumerable<int> idsSelecionados = null)
        {
            ExtendedSelectableList lista = new ExtendedSelectableList();
            if (itens == null)
            {
                return lista;
            }
            HashSet<int> selecionados = new HashSet<int>(idsSelecionados ?? Enumerable.Empty<int>());
            int posicao = 0;
            foreach (T item in itens)
            {
                int id = obtemId(item, posicao);
                lista.Add(new SelectableItem
                {
                    Id = id,
                    Caption = obtemCaption(item),
                    Objeto = item,
                    Selected = selecionados.Contains(id),
                });
                posicao++;
            }
            return lista;
        }

        private static int obtemId(object item, int posicao)
        {
            if (item == null || item is string)
            {
                return posicao;
            }
            foreach (string nome in propriedadesDeId)
            {
                object valor = valorDaPropriedade(item, nome);
                if (valor == null)
                {
                    continue;
                }
                if (valor is int)
                {
                    return (int)valor;
                }
                int id;
                if (int.TryParse(Convert.ToString(valor, System.Globalization.CultureInfo.InvariantCulture), out id))
                {
                    return id;
                }
            }
            return posicao;
        }

        private static string obtemCaption(object item)
        {
            if (item == null)
            {
                return string.Empty;
            }
            string texto = item as string;
            if (texto != null)
            {
                return texto;
            }
            foreach (string nome in propriedadesDeCaption)
            {
                object valor = valorDaPropriedade(item, nome);
                if (valor != null)
                {
                    return valor.ToString();
                }
            }
            return item.ToString();
        }

        private static object valorDaPropriedade(object item, string nome)
        {
            PropertyInfo propriedade = item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(p => p.Name == nome && p.GetIndexParameters().Length == 0);
            if (propriedade == null)
            {
                FieldInfo campo = item.GetType().GetField(nome, BindingFlags.Public | BindingFlags.Instance);
                return campo == null ? null : campo.GetValue(item);
            }
            return propriedade.GetValue(item, null);
        }
    }
}
