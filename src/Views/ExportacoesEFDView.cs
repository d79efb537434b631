/*
 * A child window listing a company's EFD ICMS/IPI exports, with a company selector and a toolbar
 * to export, delete, filter, sort and refresh. On Load the grid and combo get their sources from
 * the view model, the company is bound, and the filter menu is built from the visible grid
 * columns, each item carrying the column's DataPropertyName in Tag. Toolbar, menu and header
 * clicks pass selected row indexes or property names to the view model. Exporta opens the
 * single-export dialog for a DTO and returns true only when it closes with OK.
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
    /// Exportações da EFD ICMS/IPI da empresa
    /// </summary>
    public class ExportacoesEFDView : GenericFormChild, IExportacoesEFDView
    {
        private readonly ExportacoesEFDViewModel viewModel;

        private ToolStrip toolBar;
        private ToolStripButton btExportar;
        private ToolStripButton btExcluir;
        private ToolStripDropDownButton btFiltrar;
        private ToolStripButton btAtualizar;
        private ComboBox cbEmpresa;
        private GridDeLista grid;

        public ExportacoesEFDView()
        {
            InitializeComponent();
            viewModel = new ExportacoesEFDViewModel(this);
        }

        public override void AtribuiDataSources()
        {
            cbEmpresa.DataSource = viewModel.Empresas;
            grid.DataSource = viewModel.Itens;
            // Hidden before view_Load builds the filter menu, so Item and NomeDaEmpresa get no
            // filter entries.
            grid.Columns["Item"].Visible = false;
            grid.Columns["NomeDaEmpresa"].Visible = false;
            // These titles become the filter menu captions too, since the menu is built from
            // HeaderText after this runs.
            grid.DefineTitulos(new Dictionary<string, string>
            {
                { "DataDeRealizacao", "Data de realização" }, { "RazaoSocialEmpresa", "Razão social" }, { "NumeroInscricaoEstadual", "Inscrição estadual" },
                { "DescricaoDoPeriodo", "Período" }, { "DescricaoFinalidade", "Finalidade" }, { "IsIncluirBlocoK", "Bloco K" }
            });
        }

        public override void AtribuiDataBindings()
        {
            cbEmpresa.DataBindings.Add("SelectedValue", viewModel, "IdEmpresa", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        public override void AtribuiPermissoes()
        {
            // Only these two buttons follow the view model's flags; Filtrar and Atualizar stay
            // enabled.
            btExportar.Enabled = viewModel.IsExportacaoHabilitada;
            btExcluir.Enabled = viewModel.IsExclusaoHabilitada;
        }

        public bool Exporta(ExportacaoEFDDTO exportacao)
        {
            // The using block disposes the dialog once ShowDialog returns.
            using (var view = new ExportacaoEFDView(exportacao))
                return view.ShowDialog(this) == DialogResult.OK;
        }

        private void InitializeComponent()
        {
            toolBar = new ToolStrip();
            btExportar = new ToolStripButton("Exportar");
            btExcluir = new ToolStripButton("Excluir");
            btFiltrar = new ToolStripDropDownButton("Filtrar");
            btAtualizar = new ToolStripButton("Atualizar");
            cbEmpresa = new ComboBox { Name = "cbEmpresa", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Nome", ValueMember = "Id" };
            grid = new GridDeLista { Name = "grid", MultiSelect = true };
            toolBar.Items.AddRange(new ToolStripItem[] { btExportar, btExcluir, btFiltrar, btAtualizar });
            Controls.Add(grid);
            Controls.Add(cbEmpresa);
            Controls.Add(new Label { Text = "Empresa:", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(toolBar);
            ClientSize = new System.Drawing.Size(900, 500);
            Text = "Exportações da EFD ICMS/IPI";
            btExportar.Click += btExportar_Click;
            btExcluir.Click += btExcluir_Click;
            btAtualizar.Click += btAtualizar_Click;
            btFiltrar.DropDownOpening += btFiltrar_DropDownOpening;
            btFiltrar.DropDownItemClicked += btFiltrar_DropDownItemClicked;
            grid.ColumnHeaderMouseClick += grid_ColumnHeaderMouseClick;
            Load += view_Load;
        }

        private void view_Load(object sender, EventArgs e)
        {
            AtribuiDataSources();
            AtribuiDataBindings();
            // Runs after the sources are set, because the grid's columns exist only once it has a
            // data source.
            foreach (DataGridViewColumn column in grid.Columns)
            {
                if (column.Visible)
                    btFiltrar.DropDownItems.Add(column.HeaderText).Tag = column.DataPropertyName;
            }
        }

        private void btExportar_Click(object sender, EventArgs e)
        {
            viewModel.Exporta();
        }

        private void btExcluir_Click(object sender, EventArgs e)
        {
            // MultiSelect is on, so the indexes of all selected rows go to the view model
            // together.
            viewModel.Exclui(DataGridFacilities.SelectedIndexes(grid));
        }

        private void btAtualizar_Click(object sender, EventArgs e)
        {
            viewModel.Atualiza();
        }

        private void btFiltrar_DropDownOpening(object sender, EventArgs e)
        {
            // Check marks are refreshed from the view model each time the menu opens, keyed by the
            // Tag property name, so they show the current filters.
            foreach (ToolStripMenuItem item in btFiltrar.DropDownItems)
                item.Checked = viewModel.FiltroAtivado(item.Tag as string);
        }

        private void btFiltrar_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Clicking only passes the column's property name; the check mark is recomputed on the
            // next opening.
            viewModel.Filtra(e.ClickedItem.Tag as string);
        }

        private void grid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            viewModel.Ordena(grid.Columns[e.ColumnIndex].DataPropertyName);
        }
    }
}
