using System.Windows.Forms;

namespace GRBase.components
{
    /// <summary>
    /// Grade somente leitura de uma lista: uma linha selecionada por vez, colunas ajustadas ao conteúdo
    /// </summary>
    public class GridDeLista : DataGridView
    {
        public GridDeLista()
        {
            Dock = DockStyle.Fill;
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            MultiSelect = false;
            DataBindingComplete += (s, e) => AutoResizeColumns();
        }
    }
}
