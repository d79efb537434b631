/*
 * Lists accountants from the view model in a searchable grid. The toolbar, F5/Escape and grid
 * clicks forward to the view model with the selected row index, and the view model opens the
 * editor through EditaContabilista. Grid columns and the search binding are set on Load. Clicking
 * a column header asks the view model to sort by that column's property.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DataTransfer.DTO;
using Facilities.classes;
using GRBase.components;
using GRBase.generico;
using SOLLANEX.Interfaces;
using SOLLANEX.ViewModels;

namespace SOLLANEX.Views
{
    /// <summary>
    /// 227 - Lista dos contabilistas
    /// </summary>
    public class ContabilistasView : GenericFormChild, IContabilistasView
    {
        private readonly ContabilistasViewModel viewModel;

        private ToolStrip toolBar;
        private ToolStripButton btIncluir;
        private ToolStripButton btAlterar;
        private ToolStripButton btExcluir;
        private ToolStripButton btConsultar;
        private ToolStripButton btAtualizar;
        private TextBox tbBusca;
        private GridDeLista grid;

        public ContabilistasView()
        {
            InitializeComponent();
            viewModel = new ContabilistasViewModel(this);
        }

        /// <summary>
        /// Hides the whole-object and Id columns, then renames the remaining headers.
        /// </summary>
        public override void AtribuiDataSources()
        {
            grid.DataSource = viewModel.Contabilistas;
            grid.Columns["Contabilista"].Visible = false;
            grid.Columns["Id"].Visible = false;
            grid.DefineTitulos(new Dictionary<string, string>
            {
                { "Cpf", "CPF" }, { "Crc", "CRC" }, { "Cnpj", "CNPJ" }, { "Cep", "CEP" }, { "NumeroDoImovel", "Número" },
                { "ComplementoDoEndereco", "Complemento" }, { "Email", "E-mail" }, { "NomeDoMunicipio", "Município" }, { "SiglaDoEstado", "UF" },
                { "Situacao", "Situação" }
            });
        }

        /// <summary>
        /// Sends every keystroke in the search box to the view model at once.
        /// </summary>
        public override void AtribuiDataBindings()
        {
            tbBusca.DataBindings.Add("Text", viewModel, "TextoBusca", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// Consulting and refreshing stay available whatever the permissions.
        /// </summary>
        public override void AtribuiPermissoes()
        {
            btIncluir.Enabled = viewModel.IsInclusaoHabilitada;
            btAlterar.Enabled = viewModel.IsAlteracaoHabilitada;
            btExcluir.Enabled = viewModel.IsExclusaoHabilitada;
        }

        /// <summary>
        /// Opens the editor as a modal dialog owned by this form; true only when it closes with OK.
        /// The using block disposes the form in either case.
        /// </summary>
        public bool EditaContabilista(ContabilistaDTO contabilista, bool isModoConsulta)
        {
            using (var view = new ContabilistaView(contabilista, isModoConsulta))
                return view.ShowDialog(this) == DialogResult.OK;
        }

        /// <summary>
        /// KeyPreview lets the form see F5 and Escape even while the grid or the search box has
        /// focus.
        /// </summary>
        private void InitializeComponent()
        {
            toolBar = new ToolStrip();
            btIncluir = new ToolStripButton("Incluir");
            btAlterar = new ToolStripButton("Alterar");
            btExcluir = new ToolStripButton("Excluir");
            btConsultar = new ToolStripButton("Consultar");
            btAtualizar = new ToolStripButton("Atualizar");
            tbBusca = new TextBox { Name = "tbBusca", Dock = DockStyle.Top };
            grid = new GridDeLista { Name = "grid" };
            toolBar.Items.AddRange(new ToolStripItem[] { btIncluir, btAlterar, btExcluir, btConsultar, btAtualizar});
            Controls.Add(grid);
            Controls.Add(tbBusca);
            Controls.Add(new Label { Text = "Pesquisar:", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(toolBar);
            ClientSize = new System.Drawing.Size(900, 500);
            KeyPreview = true;
            Text = "227 - Contabilistas";
            btIncluir.Click += btIncluir_Click;
            btAlterar.Click += btAlterar_Click;
            btExcluir.Click += btExcluir_Click;
            btConsultar.Click += btConsultar_Click;
            btAtualizar.Click += btAtualizar_Click;
            grid.ColumnHeaderMouseClick += grid_ColumnHeaderMouseClick;
            grid.CellDoubleClick += grid_CellDoubleClick;
            Load += view_Load;
            KeyDown += view_KeyDown;
        }

        private void view_Load(object sender, EventArgs e)
        {
            AtribuiDataSources();
            AtribuiDataBindings();
        }

        /// <summary>
        /// F5 reloads the list; Escape closes the form; other keys pass through untouched.
        /// </summary>
        private void view_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
                viewModel.Atualiza();
            else if (e.KeyCode == Keys.Escape)
                Close();
        }

        private void btIncluir_Click(object sender, EventArgs e)
        {
            viewModel.IncluiContabilista();
        }

        private void btAlterar_Click(object sender, EventArgs e)
        {
            viewModel.AlteraContabilista(DataGridFacilities.SelectedIndex(grid));
        }

        private void btExcluir_Click(object sender, EventArgs e)
        {
            viewModel.ExcluiContabilista(DataGridFacilities.SelectedIndex(grid));
        }

        private void btConsultar_Click(object sender, EventArgs e)
        {
            viewModel.ConsultaContabilista(DataGridFacilities.SelectedIndex(grid));
        }

        private void btAtualizar_Click(object sender, EventArgs e)
        {
            viewModel.Atualiza();
        }

        /// <summary>
        /// Double-click opens the row in read-only mode, not in edit mode; header row (-1) is
        /// ignored.
        /// </summary>
        private void grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
                viewModel.ConsultaContabilista(e.RowIndex);
        }

        /// <summary>
        /// Sorts by the bound property name, not the header text shown.
        /// </summary>
        private void grid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            viewModel.Ordena(grid.Columns[e.ColumnIndex].DataPropertyName);
        }
    }
}
