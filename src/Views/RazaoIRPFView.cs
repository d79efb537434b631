/*
 * Shows the IRPF ledger of one account for a filter made of the account, the companies and a
 * period. The grid is bound to the view model's Detalhes list, and labels show the filter
 * descriptions. The toolbar passes the selected row indexes to the view model, which calls back
 * EditaLancamentoFiscal and SelecionaLancamentoContabil. Opening and closing balance rows are
 * highlighted on Load and after every list change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DataTransfer.DTO;
using Facilities.Caches;
using Facilities.classes;
using GRBase.components;
using GRBase.generico;
using GRBase.selecao.Views;
using SOLLANEX.Interfaces;
using SOLLANEX.ViewModels;

namespace SOLLANEX.Views
{
    /// <summary>
    /// Razão de uma conta do IRPF na tela: saldo anterior, partidas com o saldo acumulado e saldo final
    /// </summary>
    public class RazaoIRPFView : GenericFormChild, IRazaoIRPFView
    {
        private readonly RazaoIRPFViewModel viewModel;

        private ToolStrip toolBar;
        private ToolStripButton btConta;
        private ToolStripButton btEmpresas;
        private ToolStripButton btPeriodo;
        private ToolStripButton btAlterar;
        private ToolStripButton btExcluir;
        private ToolStripButton btLancamentosContabeis;
        private PainelDeDescricoes painelDoFiltro;
        private Label lbConta;
        private Label lbEmpresas;
        private Label lbPeriodo;
        private TextBox tbBusca;
        private GridDeLista grid;

        public RazaoIRPFView(FiltroDoRazaoIRPFDTO filtro)
        {
            InitializeComponent();
            viewModel = new RazaoIRPFViewModel(this, filtro);
        }

        /// <summary>
        /// Abre o razão como tela irmã da tela que o pediu
        /// </summary>
        public static void Abre(Form origem, FiltroDoRazaoIRPFDTO filtro)
        {
            // The form shares the origin's MDI parent, so it opens maximized beside the origin
            // instead of inside it, and it is not modal.
            new RazaoIRPFView(filtro) { MdiParent = origem.MdiParent, WindowState = FormWindowState.Maximized }.Show();
        }

        /// <summary>
        /// Filtro de quem abre o razão pelo menu: a última conta escolhida (ou a primeira analítica), as empresas ativas e o ano corrente
        /// </summary>
        public static FiltroDoRazaoIRPFDTO FiltroDaUltimaConta()
        {
            // The fallback account is evaluated before the preference is read, so the cache must
            // hold at least one analytical account. On 15 March the period runs from 1 January to
            // 15 March of the same year.
            return new FiltroDoRazaoIRPFDTO
            {
                IdContaContabil = Login.GetPreferenciaAsInt("SelecionaContaIRPFId", Cache.ContaIRPFCache.ContasAnaliticas.First().Id),
                IdsEmpresas = Cache.EmpresaCache.EmpresasAtivas.Select(e => e.Id).ToList(),
                DataInicial = new DateTime(DateTime.Today.Year, 1, 1),
                DataFinal = DateTime.Today
            };
        }

        public override void AtribuiDataSources()
        {
            grid.DataSource = viewModel.Detalhes;
            // Highlighting is reapplied on every list change, because reloaded rows lose the
            // formatting.
            viewModel.Detalhes.ListChanged += (s, e) => destacaSaldos();
            grid.Columns["Partida"].Visible = false;
            // Dates show as dd/MM/yyyy, and amounts use N2, which means two decimals with group
            // separators in the current culture.
            grid.Columns["Data"].DefaultCellStyle.Format = "dd/MM/yyyy";
            foreach (var coluna in new[] { "ValorDebito", "ValorCredito", "ValorSaldo" })
                grid.Columns[coluna].DefaultCellStyle.Format = "N2";
            grid.DefineTitulos(new Dictionary<string, string>
            {
                { "IdLancamento", "Lançamento" }, { "ContraPartidas", "Contrapartidas" }, { "NumeroDocumento", "Documento" },
                { "Historico", "Histórico" }, { "ValorDebito", "Débito" }, { "ValorCredito", "Crédito" }, { "ValorSaldo", "Saldo" }
            });
        }

        public override void AtribuiDataBindings()
        {
            // These labels only display the filter descriptions, so they use the default update
            // mode.
            lbConta.DataBindings.Add("Text", viewModel, nameof(RazaoIRPFViewModel.DescricaoDaContaContabil));
            lbEmpresas.DataBindings.Add("Text", viewModel, nameof(RazaoIRPFViewModel.NomesDasEmpresas));
            lbPeriodo.DataBindings.Add("Text", viewModel, nameof(RazaoIRPFViewModel.Periodo));
            tbBusca.DataBindings.Add("Text", viewModel, nameof(RazaoIRPFViewModel.TextoBusca), true, DataSourceUpdateMode.OnPropertyChanged);
        }

        public override void AtribuiPermissoes()
        {
            // Only deletion depends on a permission.
            btExcluir.Enabled = viewModel.IsExclusaoHabilitada;
        }

        /// <summary>
        /// Abre o lançamento no editor; se for gravado, o razão é recarregado
        /// </summary>
        public bool EditaLancamentoFiscal(LancamentoIRPFDTO lancamento, bool isModoConsulta)
        {
            // When the editor is not saved, nothing is reloaded and false is returned. After a
            // save the whole ledger is reloaded through CarregaRazao.
            if (!LancamentoIRPFView.Edita(this, lancamento, isModoConsulta))
                return false;
            viewModel.CarregaRazao();
            return true;
        }

        public LancamentoContabilDTO SelecionaLancamentoContabil(IEnumerable<LancamentoContabilDTO> lancamentos) =>
            SelecaoDeLancamentoContabilView.Seleciona(this, lancamentos);

        private void InitializeComponent()
        {
            toolBar = new ToolStrip();
            btConta = new ToolStripButton("Conta");
            btEmpresas = new ToolStripButton("Empresas");
            btPeriodo = new ToolStripButton("Período");
            btAlterar = new ToolStripButton("Alterar");
            btExcluir = new ToolStripButton("Excluir");
            btLancamentosContabeis = new ToolStripButton("Lançamentos contábeis");
            painelDoFiltro = new PainelDeDescricoes();
            lbConta = painelDoFiltro.Adiciona("Conta:");
            lbEmpresas = painelDoFiltro.Adiciona("Empresas:");
            lbPeriodo = painelDoFiltro.Adiciona("Período:");
            tbBusca = new TextBox { Name = "tbBusca", Dock = DockStyle.Top };
            grid = new GridDeLista { Name = "grid" };
            toolBar.Items.AddRange(new ToolStripItem[] { btConta, btEmpresas, btPeriodo, new ToolStripSeparator(), btAlterar, btExcluir, btLancamentosContabeis });
            Controls.Add(grid);
            Controls.Add(tbBusca);
            Controls.Add(new Label { Text = "Pesquisar:", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(painelDoFiltro);
            Controls.Add(toolBar);
            ClientSize = new System.Drawing.Size(900, 500);
            Text = "Razão IRPF";
            btConta.Click += (s, e) => viewModel.SelecionaContaIRPF();
            btEmpresas.Click += (s, e) => viewModel.SelecionaEmpresas();
            btPeriodo.Click += (s, e) => viewModel.SelecionaPeriodo();
            btAlterar.Click += (s, e) => viewModel.AlteraLancamento(DataGridFacilities.SelectedIndexes(grid));
            btExcluir.Click += (s, e) => viewModel.ExcluiLancamento(DataGridFacilities.SelectedIndexes(grid));
            btLancamentosContabeis.Click += (s, e) => viewModel.ConsultaLancamentosContabeis(DataGridFacilities.SelectedIndexes(grid));
            grid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) viewModel.AlteraLancamento(new[] { e.RowIndex }); };
            Load += view_Load;
        }

        private void view_Load(object sender, EventArgs e)
        {
            AtribuiDataSources();
            AtribuiDataBindings();
            // Covers rows already in the list before the ListChanged handler was attached.
            destacaSaldos();
        }

        private void destacaSaldos()
        {
            // The predicate receives a row index, and a row is highlighted when its Partida is the
            // opening or the closing balance.
            grid.DestacaLinhas(i => viewModel.Detalhes[i].Partida.IsSaldoInicial || viewModel.Detalhes[i].Partida.IsSaldoFinal);
        }
    }
}
