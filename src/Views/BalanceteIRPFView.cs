/*
 * Shows the IRPF balance sheet in a grid fed by the view model's detail list, with synthetic
 * accounts highlighted. Labels above the grid echo the current filter. On load it wires data
 * sources and bindings and then asks the view model to load the data. Filtering and drill-down
 * into the ledger are requested by the view model through the view interface methods, which open a
 * modal filter dialog or the ledger screen.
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
    /// Balancete do IRPF: saldo anterior, débitos, créditos e saldo atual das contas até o grau do filtro
    /// </summary>
    public class BalanceteIRPFView : GenericFormChild, IBalanceteIRPFView
    {
        private readonly BalanceteIRPFViewModel viewModel;

        private ToolStrip toolBar;
        private ToolStripButton btFiltrar;
        private ToolStripButton btAtualizar;
        private ToolStripButton btDetalhar;
        private PainelDeDescricoes painelDoFiltro;
        private Label lbPeriodo;
        private Label lbGrau;
        private Label lbEmpresas;
        private TextBox tbBusca;
        private GridDeLista grid;

        public BalanceteIRPFView()
        {
            InitializeComponent();
            viewModel = new BalanceteIRPFViewModel(this);
        }

        public override void AtribuiDataSources()
        {
            grid.DataSource = viewModel.Detalhes;
            // Highlighting is recomputed on every list change, because a reload or a search
            // rebuilds the rows and would lose it.
            viewModel.Detalhes.ListChanged += (s, e) => grid.DestacaLinhas(i => viewModel.Detalhes[i].IsContaSintetica);
            // These columns are present in the data but are only used to pick highlighting and
            // drill-down targets.
            grid.Columns["IsContaSintetica"].Visible = false;
            grid.Columns["IdConta"].Visible = false;
            foreach (var coluna in new[] { "SaldoInicial", "Debitos", "Creditos", "SaldoAtual" })
                grid.Columns[coluna].DefaultCellStyle.Format = "N2";
            grid.DefineTitulos(new Dictionary<string, string>
            {
                { "ClassificacaoConta", "Classificação" }, { "CodigoReduzidoConta", "Código" }, { "NomeConta", "Conta" }, { "SaldoInicial", "Saldo anterior" },
                { "SaldoAtual", "Saldo atual" }, { "Debitos", "Débitos" }, { "Creditos", "Créditos" }
            });
        }

        public override void AtribuiDataBindings()
        {
            lbPeriodo.DataBindings.Add("Text", viewModel, nameof(BalanceteIRPFViewModel.DescricaoDoPeriodo));
            lbGrau.DataBindings.Add("Text", viewModel, nameof(BalanceteIRPFViewModel.DescricaoDoGrau));
            lbEmpresas.DataBindings.Add("Text", viewModel, nameof(BalanceteIRPFViewModel.DescricaoDasEmpresas));
            // The search text reaches the view model on every keystroke.
            tbBusca.DataBindings.Add("Text", viewModel, nameof(BalanceteIRPFViewModel.TextoParaBusca), true, DataSourceUpdateMode.OnPropertyChanged);
        }

        public bool EditaFiltro(FiltroDoBalanceteIRPFDTO filtro)
        {
            using (var view = new FiltroDoBalanceteIRPFView(filtro))
                return view.ShowDialog(this) == DialogResult.OK;
        }

        public void ApresentaRazao(FiltroDoRazaoIRPFDTO filtro)
        {
            RazaoIRPFView.Abre(this, filtro);
        }

        private void InitializeComponent()
        {
            toolBar = new ToolStrip();
            btFiltrar = new ToolStripButton("Filtrar");
            btAtualizar = new ToolStripButton("Atualizar");
            btDetalhar = new ToolStripButton("Detalhar");
            painelDoFiltro = new PainelDeDescricoes();
            lbPeriodo = painelDoFiltro.Adiciona("Período:");
            lbGrau = painelDoFiltro.Adiciona("Grau:");
            lbEmpresas = painelDoFiltro.Adiciona("Empresa(s):");
            tbBusca = new TextBox { Name = "tbBusca", Dock = DockStyle.Top };
            grid = new GridDeLista { Name = "grid" };
            toolBar.Items.AddRange(new ToolStripItem[] { btFiltrar, btAtualizar, btDetalhar });
            Controls.Add(grid);
            Controls.Add(tbBusca);
            Controls.Add(new Label { Text = "Pesquisar:", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(painelDoFiltro);
            Controls.Add(toolBar);
            ClientSize = new System.Drawing.Size(900, 500);
            Text = "Balancete IRPF";
            btFiltrar.Click += (s, e) => viewModel.Filtra();
            btAtualizar.Click += (s, e) => viewModel.Atualiza();
            btDetalhar.Click += (s, e) => viewModel.Detalha(DataGridFacilities.SelectedIndex(grid));
            grid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) viewModel.Detalha(e.RowIndex); };
            Load += view_Load;
        }

        private void view_Load(object sender, EventArgs e)
        {
            // Data sources come before the bindings and the first load, so the column setup and
            // highlighting handler exist before any rows arrive.
            AtribuiDataSources();
            AtribuiDataBindings();
            viewModel.Atualiza();
        }
    }
}
