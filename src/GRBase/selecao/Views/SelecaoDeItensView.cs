/*
 * Modal picker over a list of SelectableItem, in single mode (one row) or multiple mode (a check
 * column plus mark/unmark all). Rows are added in list order, so a row's index is its item's
 * index, and OK relies on that. The search box hides non-matching rows without removing them. OK
 * writes the marks back into the items, or sets ItemSelecionado, and then closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Domain.selectable;
using GRBase.generico;

namespace GRBase.selecao.Views
{
    /// <summary>
    /// Lista de itens para seleção de um item, ou de vários com caixas de marcação
    /// </summary>
    public class SelecaoDeItensView : GenericFormModal
    {
        private readonly IList<SelectableItem> itens;
        private readonly bool isMultiplaSelecao;
        private TextBox tbBusca;
        private DataGridView grid;
        private Button btOk;
        private Button btCancelar;

        public bool IsSelecaoObrigatoria { get; set; }
        public SelectableItem ItemSelecionado { get; private set; }

        public SelecaoDeItensView(string titulo, IList<SelectableItem> itens, bool isMultiplaSelecao)
        {
            this.itens = itens;
            this.isMultiplaSelecao = isMultiplaSelecao;
            InitializeComponent();
            Text = titulo;
            // Row i is item i; filtering only hides rows, so this match holds for the dialog's
            // whole life.
            foreach (var item in itens)
                grid.Rows.Add(item.Selected, item.Caption);
        }

        private void InitializeComponent()
        {
            tbBusca = new TextBox { Dock = DockStyle.Top, Name = "tbBusca" };
            grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                Name = "grid",
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                RowHeadersVisible = false,
                ColumnHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "colSelecionado", Visible = isMultiplaSelecao, FillWeight = 10 });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "colCaption", ReadOnly = true, FillWeight = 90 });
            var ckTodos = new CheckBox { Text = "Marcar/desmarcar todos", Name = "ckTodos", Dock = DockStyle.Top, Visible = isMultiplaSelecao, Checked = itens.All(i => i.Selected) };
            ckTodos.CheckedChanged += (s, e) =>
            {
                grid.EndEdit();
                foreach (var row in grid.Rows.Cast<DataGridViewRow>().Where(r => r.Visible))
                    row.Cells[0].Value = ckTodos.Checked;
            };
            btOk = new Button { Text = "OK", Name = "btOk" };
            btCancelar = new Button { Text = "Cancelar", Name = "btCancelar", DialogResult = DialogResult.Cancel };
            var panelBotoes = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            panelBotoes.Controls.Add(btCancelar);
            panelBotoes.Controls.Add(btOk);
            Controls.Add(grid);
            Controls.Add(ckTodos);
            Controls.Add(tbBusca);
            Controls.Add(panelBotoes);
            AcceptButton = btOk;
            CancelButton = btCancelar;
            ClientSize = new System.Drawing.Size(420, 360);
            tbBusca.TextChanged += tbBusca_TextChanged;
            btOk.Click += btOk_Click;
            grid.CellDoubleClick += grid_CellDoubleClick;
        }

        private void tbBusca_TextChanged(object sender, EventArgs e)
        {
            // Clears the current cell first, since WinForms won't hide the current row.
            grid.CurrentCell = null;
            foreach (DataGridViewRow row in grid.Rows)
                row.Visible = string.IsNullOrEmpty(tbBusca.Text)
                    || (row.Cells[1].Value?.ToString() ?? "").IndexOf(tbBusca.Text, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        private void grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Double-click confirms only in single mode; a RowIndex of -1 is the header.
            if (!isMultiplaSelecao && e.RowIndex >= 0)
                btOk_Click(sender, e);
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            // Commits a checkbox still in edit so its value is counted.
            grid.EndEdit();
            if (isMultiplaSelecao)
            {
                // Hidden rows count too, so marks made before filtering are kept.
                var marcados = grid.Rows.Cast<DataGridViewRow>().Select(r => Equals(r.Cells[0].Value, true)).ToList();
                if (IsSelecaoObrigatoria && !marcados.Contains(true))
                {
                    showMessage(new Exception("Selecione ao menos um item!"));
                    return;
                }
                for (int i = 0; i < itens.Count; i++)
                    itens[i].Selected = marcados[i];
            }
            else
            {
                // With no current row, for instance after a search cleared it, OK does nothing.
                if (grid.CurrentRow == null)
                    return;
                ItemSelecionado = itens[grid.CurrentRow.Index];
            }
            Fecha(true);
        }
    }
}
