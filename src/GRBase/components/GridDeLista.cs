using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Facilities.classes;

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

        /// <summary>
        /// Dá às colunas os títulos em português, pelo nome da propriedade
        /// </summary>
        public void DefineTitulos(IDictionary<string, string> titulos)
        {
            foreach (var titulo in titulos)
                Columns[titulo.Key].HeaderText = titulo.Value;
        }

        /// <summary>
        /// Põe em negrito as linhas indicadas e ajusta a largura das colunas a elas
        /// </summary>
        public void DestacaLinhas(Func<int, bool> isDestacada)
        {
            foreach (DataGridViewRow linha in Rows)
                linha.DefaultCellStyle.Font = isDestacada(linha.Index) ? Fontes.Bold : null;
            AutoResizeColumns();
        }
    }
}
