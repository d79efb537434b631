/*
 * Dialog that lists a grid's columns as marks, one of which must stay marked. On OK it applies
 * each mark to its column's Visible and saves the column set in PreferenciasDeColunasCache under
 * the view name. Nothing changes when the dialog is cancelled.
 */
using System.Linq;
using System.Windows.Forms;
using Domain.selectable;
using Facilities.classes;
using GRBase.selecao.Views;

namespace GRBase.selecao
{
    /// <summary>
    /// Marca as colunas visíveis da grade de uma tela e guarda a escolha nas preferências
    /// </summary>
    public class FSelecionaColunas : SelecaoDeItensView
    {
        public FSelecionaColunas(string nomeDaView, DataGridViewColumnCollection colunas)
            : this(nomeDaView, colunas, opcoes(colunas))
        {
        }

        /// <summary>
        /// The private constructor receives the list so that the base dialog and the FormClosed
        /// handler share the same items whose marks OK writes.
        /// </summary>
        private FSelecionaColunas(string nomeDaView, DataGridViewColumnCollection colunas, SelectableList opcoes)
            : base("Selecione as colunas", opcoes, true)
        {
            IsSelecaoObrigatoria = true;
            FormClosed += (s, e) =>
            {
                // Any close without OK, such as Esc or the window's close box, keeps the columns
                // unchanged.
                if (DialogResult != DialogResult.OK)
                    return;
                foreach (var opcao in opcoes)
                    colunas[opcao.Id].Visible = opcao.Selected;
                PreferenciasDeColunasCache.SalvaPreferencias(nomeDaView, colunas);
            };
        }

        private static SelectableList opcoes(DataGridViewColumnCollection colunas)
        {
            var lista = new SelectableList();
            // Underscores in headers become spaces, e.g. Valor_Total shows as "Valor Total"; marks
            // start from the current visibility.
            lista.AddRange(colunas.Cast<DataGridViewColumn>().Select(c => new SelectableItem { Id = c.Index, Caption = c.HeaderText.Replace("_", " "), Selected = c.Visible }));
            return lista;
        }
    }
}
