/*
 * Stores the column names a view hides as a list under a per-view preference key, and applies that
 * list to the view's grid columns.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Facilities.classes
{
    /// <summary>
    /// Colunas ocultas de cada tela, guardadas nas preferências do usuário
    /// </summary>
    public static class PreferenciasDeColunasCache
    {
        public static void AplicaPreferencias(string nomeDaView, DataGridViewColumnCollection colunas)
        {
            // Columns not in the saved list become visible, so a view with no saved entry shows
            // every column.
            var ocultas = Login.GetPreferencia(chave(nomeDaView), new List<string>());
            foreach (DataGridViewColumn coluna in colunas)
                coluna.Visible = !ocultas.Contains(coluna.Name);
        }

        public static void SalvaPreferencias(string nomeDaView, DataGridViewColumnCollection colunas)
        {
            // Saves only the names of hidden columns.
            Login.SetPreferencia(chave(nomeDaView), colunas.Cast<DataGridViewColumn>().Where(c => !c.Visible).Select(c => c.Name).ToList());
        }

        private static string chave(string nomeDaView) => "ColunasOcultas" + nomeDaView;
    }
}
