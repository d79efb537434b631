/*
 * Lists the IRPF chart of accounts. The grid shows the view model's Detalhes list, and the search
 * box and the inactive-accounts checkbox are bound two-way to view model properties. The toolbar
 * buttons and double-clicks pass the selected row index to the view model, which calls back
 * EditaConta to show the edit dialog. On Load the data sources and bindings are attached before
 * the plan is loaded, and view model property changes resize the columns and move the current
 * cell.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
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
    /// Plano de contas do IRPF
    /// </summary>
    public class PlanoDeContasIRPFView : GenericFormChild, IPlanoDeContasIRPFView
    {
        private readonly PlanoDeContasIRPFViewModel viewModel;

        private ToolStrip toolBar;
        private ToolStripButton btIncluir;
        private ToolStripButton btAlterar;
        private ToolStripButton btExcluir;
        private ToolStripButton btAtivar;
        private ToolStripButton btDesativar;
        private ToolStripButton btImportar;
        private ToolStripButton btAtualizar;
        private TextBox tbBusca;
        private CheckBox ckMostrarContasInativas;
        private GridDeLista grid;

        public PlanoDeContasIRPFView()
        {
            InitializeComponent();
            viewModel = new PlanoDeContasIRPFViewModel(this);
        }

        public override void AtribuiDataSources()
        {
            grid.DataSource = viewModel.Detalhes;
            // Columns for the linked objects are hidden, and the destination classification column
            // appears only when mapping between accounts is visible.
            grid.Columns["Conta"].Visible = false;
            grid.Columns["GrupoDeOrcamentoAgricola"].Visible = false;
            grid.Columns["GrupoDoIRPF"].Visible = false;
            grid.Columns["ClassificacaoDestino"].Visible = viewModel.IsMapeamentoEntreContasVisivel;
            grid.DefineTitulos(new Dictionary<string, string>
            {
                { "CodigoReduzido", "Código" }, { "Classificacao", "Classificação" }, { "GrupoDoDRE", "Grupo do DRE" }, { "Situacao", "Situação" },
                { "ClassificacaoDestino", "Classificação de destino" }
            });
        }

        public override void AtribuiDataBindings()
        {
            // OnPropertyChanged pushes each keystroke or check change to the view model at once,
            // instead of waiting for the control to lose focus.
            tbBusca.DataBindings.Add("Text", viewModel, nameof(PlanoDeContasIRPFViewModel.TextoBusca), true, DataSourceUpdateMode.OnPropertyChanged);
            ckMostrarContasInativas.DataBindings.Add("Checked", viewModel, nameof(PlanoDeContasIRPFViewModel.MostrarContasInativas), true, DataSourceUpdateMode.OnPropertyChanged);
            viewModel.PropertyChanged += viewModel_PropertyChanged;
        }

        public override void AtribuiPermissoes()
        {
            btIncluir.Enabled = viewModel.IsInclusaoPermitida;
            // Alter, activate and deactivate share the alteration permission.
            btAlterar.Enabled = btAtivar.Enabled = btDesativar.Enabled = viewModel.IsAlteracaoPermitida;
            btExcluir.Enabled = viewModel.IsExclusaoPermitida;
            btImportar.Enabled = viewModel.IsImportacaoPermitida;
        }

        /// <summary>
        /// Returns true only when the dialog closes with OK, and the dialog is disposed either way.
        /// </summary>
        public bool EditaConta(ContaIRPFDTO conta)
        {
            using (var view = new ContaIRPFView(conta, viewModel.IsMapeamentoEntreContasVisivel))
                return view.ShowDialog(this) == DialogResult.OK;
        }

        private void InitializeComponent()
        {
            toolBar = new ToolStrip();
            btIncluir = new ToolStripButton("Incluir");
            btAlterar = new ToolStripButton("Alterar");
            btExcluir = new ToolStripButton("Excluir");
            btAtivar = new ToolStripButton("Ativar");
            btDesativar = new ToolStripButton("Desativar");
            btImportar = new ToolStripButton("Importar plano gerencial");
            btAtualizar = new ToolStripButton("Atualizar");
            tbBusca = new TextBox { Name = "tbBusca", Dock = DockStyle.Top };
            ckMostrarContasInativas = new CheckBox { Name = "ckMostrarContasInativas", Text = "Mostrar contas inativas", Dock = DockStyle.Top };
            grid = new GridDeLista { Name = "grid" };
            toolBar.Items.AddRange(new ToolStripItem[] { btIncluir, btAlterar, btExcluir, btAtivar, btDesativar, btImportar, btAtualizar });
            Controls.Add(grid);
            Controls.Add(ckMostrarContasInativas);
            Controls.Add(tbBusca);
            Controls.Add(new Label { Text = "Pesquisar:", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(toolBar);
            ClientSize = new System.Drawing.Size(900, 500);
            Text = "Plano de contas IRPF";
            btIncluir.Click += (s, e) => viewModel.IncluiConta(DataGridFacilities.SelectedIndex(grid));
            btAlterar.Click += (s, e) => viewModel.AlteraConta(DataGridFacilities.SelectedIndex(grid));
            btExcluir.Click += (s, e) => viewModel.ExcluiConta(DataGridFacilities.SelectedIndex(grid));
            btAtivar.Click += (s, e) => viewModel.AtivaConta(DataGridFacilities.SelectedIndex(grid));
            btDesativar.Click += (s, e) => viewModel.DesativaConta(DataGridFacilities.SelectedIndex(grid));
            btImportar.Click += (s, e) => viewModel.Importa();
            btAtualizar.Click += (s, e) => viewModel.AtualizaView();
            grid.CellDoubleClick += grid_CellDoubleClick;
            Load += view_Load;
        }

        private void view_Load(object sender, EventArgs e)
        {
            // Sources and bindings come first, so the loaded rows land in the bound list and the
            // handler is already listening when CarregandoPlanoDeContas turns false.
            AtribuiDataSources();
            AtribuiDataBindings();
            viewModel.CarregaPlanoDeContas();
        }

        private void grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Double-clicks on the header have RowIndex -1 and are ignored.
            if (e.RowIndex >= 0)
                viewModel.AlteraConta(e.RowIndex);
        }

        private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Columns are resized once, when loading finishes.
            if (e.PropertyName == nameof(PlanoDeContasIRPFViewModel.CarregandoPlanoDeContas) && !viewModel.CarregandoPlanoDeContas)
                grid.AutoResizeColumns();
            // An index outside the grid, such as -1 or the row count, is ignored. Otherwise the
            // Classificacao cell of that row becomes current, which selects the row and scrolls to
            // it.
            if (e.PropertyName != nameof(PlanoDeContasIRPFViewModel.IndiceCorrente) || viewModel.IndiceCorrente < 0 || viewModel.IndiceCorrente >= grid.Rows.Count)
                return;
            grid.CurrentCell = grid.Rows[viewModel.IndiceCorrente].Cells["Classificacao"];
        }
    }
}
