/*
 * Form that lists view-model detail rows comparing account movements with IRPF entries. On Load it
 * first sets up the grid columns and then the bindings. Every button and grid event is passed to
 * the view model, along with the selected row index or indexes. The view model in turn calls back
 * through the interface methods to open the selection and editing dialogs. The last grid row is
 * the summary and is drawn in bold; rows marked IsDiferenca get red colors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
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
    /// Conciliação da movimentação financeira das contas correntes com os lançamentos do IRPF
    /// </summary>
    public class ConciliacaoFinanceiroIRPFView : GenericFormChild, IConciliacaoFinanceiroIRPFView
    {
        private readonly ConciliacaoFinanceiroIRPFViewModel viewModel;

        private ToolStrip toolBar;
        private ToolStripButton btIncluir;
        private ToolStripButton btAlterar;
        private ToolStripButton btExcluir;
        private ToolStripButton btLancamentosContabeis;
        private ToolStripDropDownButton btFiltrar;
        private ToolStripButton btAtualizar;
        private FlowLayoutPanel panelFiltro;
        private Label lbNomesDasContasCorrentes;
        private DateTextBox tbDataInicial;
        private DateTextBox tbDataFinal;
        private FlowLayoutPanel panelBotoesDoFiltro;
        private Button btAplicarFiltro;
        private Button btCancelarFiltro;
        private TextBox tbBusca;
        private GridDeLista grid;

        public ConciliacaoFinanceiroIRPFView()
        {
            InitializeComponent();
            viewModel = new ConciliacaoFinanceiroIRPFViewModel(this);
        }

        /// <summary>
        /// The columns are hidden before the filter menu is built, so only the visible columns
        /// become filter options. Values whose property name starts with "Valor" use N2, e.g.
        /// 1500.5 shows 1.500,50 under pt-BR.
        /// </summary>
        public override void AtribuiDataSources()
        {
            grid.DataSource = viewModel.Detalhes;
            foreach (var coluna in new[] { "Lancamento", "Mensagem", "IsContemMensagem" })
                grid.Columns[coluna].Visible = false;
            grid.DefineTitulos(new Dictionary<string, string>
            {
                { "IdMovimentacao", "Movimentação" }, { "Historico", "Histórico" }, { "ValorEntrada", "Entrada" }, { "ValorSaida", "Saída" },
                { "ValorSaldoFinanceiro", "Saldo financeiro" }, { "ValorDebito", "Débito IRPF" }, { "ValorCredito", "Crédito IRPF" },
                { "ValorSaldoContabil", "Saldo IRPF" }, { "IsDiferenca", "Diferença" }
            });
            foreach (DataGridViewColumn coluna in grid.Columns)
            {
                if (coluna.DataPropertyName.StartsWith("Valor"))
                    coluna.DefaultCellStyle.Format = "N2";
                // The image column is left out of the filter menu; each item's Tag holds the
                // property name that Filtra receives.
                if (coluna.Visible && coluna.DataPropertyName != "Imagem")
                    btFiltrar.DropDownItems.Add(new ToolStripMenuItem(coluna.HeaderText) { Tag = coluna.DataPropertyName });
            }
            grid.Columns["Data"].DefaultCellStyle.Format = "dd/MM/yyyy";
            // o Mono gera a coluna da imagem como texto
            grid.Columns.Remove("Imagem");
            // Reinserted as the first column so the row's alert icon appears at the far left.
            grid.Columns.Insert(0, new DataGridViewImageColumn { Name = "Imagem", DataPropertyName = "Imagem", HeaderText = "" });
            // o Mono não avisa o fim da ligação quando a lista é recarregada
            viewModel.Detalhes.ListChanged += (s, e) => destacaSumario();
            // Applied once now for the rows already loaded; the handler above covers later
            // reloads.
            destacaSumario();
        }

        /// <summary>
        /// Dates and search text reach the view model on each keystroke. Visibility and Enabled are
        /// one-way (Never), so the view model alone decides them.
        /// </summary>
        public override void AtribuiDataBindings()
        {
            lbNomesDasContasCorrentes.DataBindings.Add("Text", viewModel, "NomesDasContasCorrentes");
            tbDataInicial.TextBox.DataBindings.Add("Text", viewModel, "DataInicial", true, DataSourceUpdateMode.OnPropertyChanged);
            tbDataFinal.TextBox.DataBindings.Add("Text", viewModel, "DataFinal", true, DataSourceUpdateMode.OnPropertyChanged);
            panelBotoesDoFiltro.DataBindings.Add("Visible", viewModel, "IsBotoesDoFiltroVisiveis", true, DataSourceUpdateMode.Never);
            toolBar.DataBindings.Add("Enabled", viewModel, "IsControlesHabilitados", true, DataSourceUpdateMode.Never);
            grid.DataBindings.Add("Enabled", viewModel, "IsControlesHabilitados", true, DataSourceUpdateMode.Never);
            tbBusca.DataBindings.Add("Text", viewModel, "TextoBusca", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// Only the three editing buttons depend on permissions; the query, filter and refresh
        /// buttons stay enabled.
        /// </summary>
        public override void AtribuiPermissoes()
        {
            btIncluir.Enabled = viewModel.IsInclusaoPermitida;
            btAlterar.Enabled = viewModel.IsAlteracaoPermitida;
            btExcluir.Enabled = viewModel.IsExclusaoPermitida;
        }

        /// <summary>
        /// Passes both the full list and the ids already chosen to the base multi-select dialog.
        /// </summary>
        public List<ContaCorrenteDTO> SelecionaContasCorrentes(IEnumerable<ContaCorrenteDTO> contasCorrentes, IEnumerable<int> idsContasCorrentes)
        {
            return SelecionaVarios("Selecione as contas correntes", contasCorrentes, idsContasCorrentes);
        }

        public bool EditaLancamento(LancamentoIRPFDTO lancamento, bool isModoConsulta) =>
            LancamentoIRPFView.Edita(this, lancamento, isModoConsulta);

        public LancamentoContabilDTO SelecionaLancamentoContabil(IEnumerable<LancamentoContabilDTO> lancamentos) =>
            SelecaoDeLancamentoContabilView.Seleciona(this, lancamentos);

        /// <summary>
        /// Top-docked controls stack in reverse order of addition, so the toolbar ends up topmost,
        /// then the filter panel, the search label, the box and the grid. Double-click ignores the
        /// header row (index -1) and opens the entry for editing; the tooltip shows the row's
        /// Mensagem.
        /// </summary>
        private void InitializeComponent()
        {
            toolBar = new ToolStrip();
            btIncluir = new ToolStripButton("Incluir");
            btAlterar = new ToolStripButton("Alterar");
            btExcluir = new ToolStripButton("Excluir");
            btLancamentosContabeis = new ToolStripButton("Lançamentos contábeis");
            btFiltrar = new ToolStripDropDownButton("Filtrar coluna");
            btAtualizar = new ToolStripButton("Atualizar");
            toolBar.Items.AddRange(new ToolStripItem[] { btIncluir, btAlterar, btExcluir, btLancamentosContabeis, btFiltrar, btAtualizar });

            lbNomesDasContasCorrentes = new Label { Name = "lbNomesDasContasCorrentes", AutoSize = true, ForeColor = Color.Blue, Cursor = Cursors.Hand, Margin = new Padding(3, 7, 12, 3) };
            lbNomesDasContasCorrentes.Font = new Font(lbNomesDasContasCorrentes.Font, FontStyle.Underline);
            tbDataInicial = new DateTextBox { Name = "tbDataInicial", Margin = new Padding(3, 3, 3, 3) };
            tbDataFinal = new DateTextBox { Name = "tbDataFinal", Margin = new Padding(3, 3, 12, 3) };
            btAplicarFiltro = new Button { Name = "btAplicarFiltro", Text = "Aplicar", AutoSize = true };
            btCancelarFiltro = new Button { Name = "btCancelarFiltro", Text = "Cancelar", AutoSize = true };
            panelBotoesDoFiltro = new FlowLayoutPanel { Name = "panelBotoesDoFiltro", AutoSize = true, WrapContents = false, Margin = new Padding(0) };
            panelBotoesDoFiltro.Controls.AddRange(new Control[] { btAplicarFiltro, btCancelarFiltro });
            panelFiltro = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(4) };
            panelFiltro.Controls.AddRange(new Control[]
            {
                new Label { Text = "Conta(s) corrente(s):", AutoSize = true, Margin = new Padding(3, 7, 3, 3) }, lbNomesDasContasCorrentes,
                new Label { Text = "Período:", AutoSize = true, Margin = new Padding(3, 7, 3, 3) }, tbDataInicial,
                new Label { Text = "a", AutoSize = true, Margin = new Padding(3, 7, 3, 3) }, tbDataFinal, panelBotoesDoFiltro
            });

            tbBusca = new TextBox { Name = "tbBusca", Dock = DockStyle.Top };
            grid = new GridDeLista { Name = "grid" };
            Controls.Add(grid);
            Controls.Add(tbBusca);
            Controls.Add(new Label { Text = "Pesquisar:", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(panelFiltro);
            Controls.Add(toolBar);
            ClientSize = new Size(1000, 560);
            Text = "Conciliação financeiro x IRPF";

            btIncluir.Click += (s, e) => viewModel.IncluiLancamentoFiscal();
            btAlterar.Click += (s, e) => viewModel.AlteraLancamentoFiscal(DataGridFacilities.SelectedIndex(grid));
            btExcluir.Click += (s, e) => viewModel.ExcluiLancamentoFiscal(DataGridFacilities.SelectedIndex(grid));
            btLancamentosContabeis.Click += (s, e) => viewModel.ConsultaLancamentosContabeis(DataGridFacilities.SelectedIndexes(grid));
            btFiltrar.DropDownOpening += btFiltrar_DropDownOpening;
            btFiltrar.DropDownItemClicked += (s, e) => viewModel.Filtra((string)e.ClickedItem.Tag);
            btAtualizar.Click += (s, e) => viewModel.AtualizaView();
            lbNomesDasContasCorrentes.Click += (s, e) => viewModel.SelecionaContasCorrentes();
            btAplicarFiltro.Click += (s, e) => viewModel.AplicaFiltro();
            btCancelarFiltro.Click += (s, e) => viewModel.CancelaFiltro();
            grid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) viewModel.AlteraLancamentoFiscal(e.RowIndex); };
            grid.CellFormatting += grid_CellFormatting;
            grid.CellToolTipTextNeeded += (s, e) => { if (e.RowIndex >= 0) e.ToolTipText = viewModel.Detalhes[e.RowIndex].Mensagem; };
            Load += view_Load;
        }

        /// <summary>
        /// Data sources come before bindings; the grid columns must exist before anything refers to
        /// them.
        /// </summary>
        private void view_Load(object sender, EventArgs e)
        {
            AtribuiDataSources();
            AtribuiDataBindings();
        }

        /// <summary>
        /// Before the menu shows, each item's check is refreshed from the view model, so it
        /// reflects filters set elsewhere.
        /// </summary>
        private void btFiltrar_DropDownOpening(object sender, EventArgs e)
        {
            foreach (ToolStripMenuItem item in btFiltrar.DropDownItems)
                item.Checked = viewModel.FiltroAtivado((string)item.Tag);
        }

        /// <summary>
        /// Põe em negrito a última linha, o sumário
        /// </summary>
        private void destacaSumario()
        {
            // Only the row whose index equals Rows.Count - 1 is bold, e.g. with 10 rows, row 9; on
            // an empty grid no index matches.
            grid.DestacaLinhas(i => i == grid.Rows.Count - 1);
        }

        /// <summary>
        /// Destaca as linhas com diferença entre o financeiro e o IRPF
        /// </summary>
        private void grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Header cells (RowIndex -1) are skipped.
            if (e.RowIndex >= 0 && viewModel.Detalhes[e.RowIndex].IsDiferenca)
            {
                e.CellStyle.BackColor = Color.MistyRose;
                e.CellStyle.ForeColor = Color.DarkRed;
            }
        }
    }
}
