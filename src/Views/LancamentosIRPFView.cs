/*
 * A child window listing IRPF entries with a search box, a toolbar and a grid whose last row, the
 * total, is shown in bold. Load binds the grid to the view model's Detalhes, hides internal
 * columns, formats dates and values, and binds the search text. Every action passes the selected
 * row index or a column's property name to the view model. The view also exposes dialogs the view
 * model can open: the filter, the entry editor and the accounting-entry picker.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DataTransfer.DTO;
using Facilities.classes;
using GRBase.components;
using GRBase.generico;
using GRBase.selecao.Views;
using SOLLANEX.Interfaces;
using SOLLANEX.ViewModels;

namespace SOLLANEX.Views
{
    /// <summary>
    /// Lista dos lançamentos do IRPF
    /// </summary>
    public class LancamentosIRPFView : GenericFormChild, ILancamentosIRPFView
    {
        private readonly LancamentosIRPFViewModel viewModel;

        private ToolStrip toolBar;
        private ToolStripButton btFiltrar;
        private ToolStripButton btIncluir;
        private ToolStripButton btAlterar;
        private ToolStripButton btCopiar;
        private ToolStripButton btExcluir;
        private ToolStripButton btConsultar;
        private ToolStripButton btLancamentosContabeis;
        private ToolStripButton btAtualizar;
        private TextBox tbBusca;
        private GridDeLista grid;

        public LancamentosIRPFView()
        {
            InitializeComponent();
            viewModel = new LancamentosIRPFViewModel(this);
        }

        public override void AtribuiDataSources()
        {
            grid.DataSource = viewModel.Detalhes;
            // o Mono não avisa o fim da ligação quando a lista é recarregada
            viewModel.Detalhes.ListChanged += (s, e) => destacaTotal();
            // The hidden columns stay bound; Mensagem still feeds the cell tooltips.
            foreach (var coluna in new[] { "Lancamento", "IdOrigem", "Mensagem", "IsContemMensagem" })
                grid.Columns[coluna].Visible = false;
            grid.DefineTitulos(new Dictionary<string, string>
            {
                { "DataReferencia", "Data" }, { "NomeDaEmpresa", "Empresa" }, { "Historico", "Histórico" }, { "NumeroDocumento", "Documento" }
            });
            grid.Columns["DataReferencia"].DefaultCellStyle.Format = "dd/MM/yyyy";
            // N2 shows two decimals with group separators in the current culture.
            grid.Columns["Valor"].DefaultCellStyle.Format = "N2";
            // Called directly as well, for the rows already present before the handler above was
            // attached.
            destacaTotal();
        }

        public override void AtribuiDataBindings()
        {
            tbBusca.DataBindings.Add("Text", viewModel, "TextoBusca", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        public override void AtribuiPermissoes()
        {
            // Alterar, Consultar and Lançamentos contábeis stay enabled whatever this permission
            // is.
            btIncluir.Enabled = viewModel.IsAlteracaoPermitida;
            btCopiar.Enabled = viewModel.IsAlteracaoPermitida;
            btExcluir.Enabled = viewModel.IsAlteracaoPermitida;
        }

        public bool EditaFiltro(FiltroDeLancamentosIRPFDTO filtro)
        {
            // The filter DTO is edited in place; true means OK was pressed and the DTO changed.
            using (var view = new FiltroDeLancamentosIRPFView(filtro))
                return view.ShowDialog(this) == DialogResult.OK;
        }

        public bool EditaLancamentoFiscal(LancamentoIRPFDTO lancamento, bool isModoConsulta) =>
            LancamentoIRPFView.Edita(this, lancamento, isModoConsulta);

        public LancamentoContabilDTO SelecionaLancamentoContabil(IEnumerable<LancamentoContabilDTO> lancamentos) =>
            SelecaoDeLancamentoContabilView.Seleciona(this, lancamentos);

        /// <summary>
        /// Header cells have RowIndex -1, so the double-click and tooltip handlers skip them.
        /// </summary>
        private void InitializeComponent()
        {
            toolBar = new ToolStrip();
            btFiltrar = new ToolStripButton("Filtrar");
            btIncluir = new ToolStripButton("Incluir");
            btAlterar = new ToolStripButton("Alterar");
            btCopiar = new ToolStripButton("Copiar");
            btExcluir = new ToolStripButton("Excluir");
            btConsultar = new ToolStripButton("Consultar");
            btLancamentosContabeis = new ToolStripButton("Lançamentos contábeis");
            btAtualizar = new ToolStripButton("Atualizar");
            tbBusca = new TextBox { Name = "tbBusca", Dock = DockStyle.Top };
            grid = new GridDeLista { Name = "grid" };
            toolBar.Items.AddRange(new ToolStripItem[] { btFiltrar, btIncluir, btAlterar, btCopiar, btExcluir, btConsultar, btLancamentosContabeis, btAtualizar });
            grid.Columns.Add(new DataGridViewImageColumn { Name = "Imagem", DataPropertyName = "Imagem", HeaderText = "" });
            Controls.Add(grid);
            Controls.Add(tbBusca);
            Controls.Add(new Label { Text = "Pesquisar:", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(toolBar);
            ClientSize = new System.Drawing.Size(900, 500);
            Text = "Lançamentos do IRPF";
            btFiltrar.Click += (s, e) => viewModel.Filtra();
            btIncluir.Click += (s, e) => viewModel.Inclui();
            btAlterar.Click += (s, e) => viewModel.Altera(DataGridFacilities.SelectedIndex(grid));
            btCopiar.Click += (s, e) => viewModel.Copia(DataGridFacilities.SelectedIndex(grid));
            btExcluir.Click += (s, e) => viewModel.Exclui(DataGridFacilities.SelectedIndex(grid));
            btConsultar.Click += (s, e) => viewModel.Consulta(DataGridFacilities.SelectedIndex(grid));
            btLancamentosContabeis.Click += (s, e) => viewModel.ConsultaLancamentosContabeis(DataGridFacilities.SelectedIndex(grid));
            btAtualizar.Click += (s, e) => viewModel.Atualiza();
            grid.ColumnHeaderMouseClick += (s, e) => viewModel.Ordena(grid.Columns[e.ColumnIndex].DataPropertyName);
            grid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) viewModel.Altera(e.RowIndex); };
            grid.CellToolTipTextNeeded += (s, e) => { if (e.RowIndex >= 0) e.ToolTipText = viewModel.Detalhes[e.RowIndex].Mensagem; };
            Load += view_Load;
        }

        private void view_Load(object sender, EventArgs e)
        {
            AtribuiDataSources();
            AtribuiDataBindings();
        }

        /// <summary>
        /// Põe em negrito a última linha, o total
        /// </summary>
        private void destacaTotal()
        {
            // Only the last index matches: with 10 rows only row 9 is bold; an empty grid gives -1
            // and no row matches.
            grid.DestacaLinhas(i => i == grid.Rows.Count - 1);
        }
    }
}
