/*
 * Static helpers for a Windows Forms DataGridView. They read the current or selected rows, select
 * rows and scroll to them by index, and make column headers wrap.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Facilities.classes
{
    public static class DataGridFacilities
    {
        /// <summary>
        /// Índice da linha corrente (ou da primeira selecionada); -1 se não houver
        /// </summary>
        public static int SelectedIndex(DataGridView grid)
        {
            // The current row takes precedence over the selection, so with several rows selected
            // the result is the current cell's row.
            if (grid.CurrentRow != null)
                return grid.CurrentRow.Index;
            return grid.SelectedRows.Count > 0 ? grid.SelectedRows[0].Index : -1;
        }

        public static List<int> SelectedIndexes(DataGridView grid)
        {
            var indices = grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).ToList();
            // With no rows selected, the current row alone is returned. The result is sorted in
            // ascending order, whatever order SelectedRows gives.
            if (indices.Count == 0 && grid.CurrentRow != null)
                indices.Add(grid.CurrentRow.Index);
            return indices.OrderBy(i => i).ToList();
        }

        public static void SelectRows(DataGridView grid, IEnumerable<int> indices)
        {
            foreach (var indice in indices.Where(i => i >= 0 && i < grid.Rows.Count))
                grid.Rows[indice].Selected = true;
            // Scrolls to the lowest valid index. If no index is valid, DefaultIfEmpty yields -1,
            // which ScrollToRow ignores. For example, indices {5, 2, 99} on a 10-row grid select
            // rows 2 and 5 and scroll to row 2.
            ScrollToRow(grid, indices.Where(i => i >= 0 && i < grid.Rows.Count).DefaultIfEmpty(-1).Min());
        }

        /// <summary>
        /// Rola a grade até a linha, se ela existir
        /// </summary>
        public static void ScrollToRow(DataGridView grid, int indice)
        {
            if (indice >= 0 && indice < grid.Rows.Count)
                grid.FirstDisplayedScrollingRowIndex = indice;
        }

        public static void WrapColumnHeaders(DataGridView grid)
        {
            grid.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        }
    }
}
