/*
 * Shows the IRPF income statement, with month columns whose headers come from the view model. Rows
 * are either DRE groups, with IdConta zero and highlighted, or accounts indented by grade. The
 * month names may arrive before the grid has columns, so they are stored and applied again on
 * load. Filtering and ledger queries go through the view interface, which opens the filter dialog
 * or the ledger screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// Demonstrativo de resultado do IRPF: as contas de resultado por grupo do DRE, mês a mês no ano
    /// </summary>
    public class DemonstrativoDeResultadoIRPFView : GenericFormChild, IDemonstrativoDeResultadoIRPFView
    {
        private readonly DemonstrativoDeResultadoIRPFViewModel viewModel;
        /// <summary>
        /// Month headers kept until the grid has columns to receive them.
        /// </summary>
        private List<string> meses;

        private ToolStrip toolBar;
        private ToolStripButton btFiltrar;
        private ToolStripButton btAtualizar;
        private ToolStripButton btRazao;
        private PainelDeDescricoes painelDoFiltro;
        private Label lbEmpresas;
        private Label lbFiltro;
        private GridDeLista grid;

        public DemonstrativoDeResultadoIRPFView()
        {
            InitializeComponent();
            viewModel = new DemonstrativoDeResultadoIRPFViewModel(this);
        }

        public override void AtribuiDataSources()
        {
            grid.DataSource = viewModel.Detalhes;
            grid.Columns["IdConta"].Visible = false;
            grid.Columns["Grau"].Visible = false;
            grid.Columns["NomeConta"].HeaderText = "Conta";
            grid.Columns["ValorTotal"].HeaderText = "Total";
            // Every column whose name starts with "Valor", including ValorTotal and the monthly
            // ones, gets two-decimal formatting.
            foreach (var coluna in grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Name.StartsWith("Valor")))
                coluna.DefaultCellStyle.Format = "N2";
        }

        public override void AtribuiDataBindings()
        {
            lbEmpresas.DataBindings.Add("Text", viewModel, nameof(DemonstrativoDeResultadoIRPFViewModel.NomesDasEmpresas));
        }

        public bool EditaFiltro(FiltroDoDemonstrativoDeResultadoIRPFDTO filtro)
        {
            using (var view = new FiltroDoDemonstrativoDeResultadoIRPFView(filtro))
                return view.ShowDialog(this) == DialogResult.OK;
        }

        public void ApresentaRazao(FiltroDoRazaoIRPFDTO filtro)
        {
            RazaoIRPFView.Abre(this, filtro);
        }

        /// <summary>
        /// Guarda os meses do demonstrativo carregado; o view model chama antes de a grade ter colunas (no construtor)
        /// </summary>
        public void AtribuiCabecalhos(List<string> meses)
        {
            this.meses = meses;
            aplicaCabecalhos();
        }

        private void aplicaCabecalhos()
        {
            // When called from the view model's constructor, the viewModel field is still null
            // here and the grid has no columns, so only the stored months remain for view_Load.
            if (viewModel == null || grid.Columns.Count == 0)
                return;
            // Columns are named Valor01, Valor02 and so on: with 3 months, Valor01 to Valor03 get
            // meses[0] to meses[2] as headers.
            for (var mes = 1; mes <= meses.Count; mes++)
                grid.Columns[$"Valor{mes:00}"].HeaderText = meses[mes - 1];
            lbFiltro.Text = string.Join("   ", viewModel.DescricoesDosFiltros.Select(d => $"{d.Key} {d.Value}"));
            grid.DestacaLinhas(i => viewModel.Detalhes[i].IdConta == 0);
        }

        private void InitializeComponent()
        {
            toolBar = new ToolStrip();
            btFiltrar = new ToolStripButton("Filtrar");
            btAtualizar = new ToolStripButton("Atualizar");
            btRazao = new ToolStripButton("Razão");
            painelDoFiltro = new PainelDeDescricoes();
            lbEmpresas = painelDoFiltro.Adiciona("Empresa(s):");
            lbFiltro = painelDoFiltro.Adiciona("Filtro:");
            grid = new GridDeLista { Name = "grid" };
            toolBar.Items.AddRange(new ToolStripItem[] { btFiltrar, btAtualizar, btRazao });
            Controls.Add(grid);
            Controls.Add(painelDoFiltro);
            Controls.Add(toolBar);
            ClientSize = new System.Drawing.Size(900, 500);
            Text = "Demonstrativo de resultado IRPF";
            btFiltrar.Click += (s, e) => viewModel.Filtra();
            btAtualizar.Click += (s, e) => viewModel.Atualiza();
            btRazao.Click += (s, e) => viewModel.ConsultaRazao(DataGridFacilities.SelectedIndex(grid));
            grid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) viewModel.ConsultaRazao(e.RowIndex); };
            grid.CellFormatting += grid_CellFormatting;
            Load += view_Load;
        }

        private void view_Load(object sender, EventArgs e)
        {
            AtribuiDataSources();
            AtribuiDataBindings();
            // Headers received before load are applied now that the data source has created the
            // columns.
            if (meses != null)
                aplicaCabecalhos();
        }

        /// <summary>
        /// As contas recuadas pelo grau, abaixo dos grupos do DRE
        /// </summary>
        private void grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var detalhe = viewModel.Detalhes[e.RowIndex];
            // Group rows keep their name as is, and each account is indented four spaces per
            // grade: grade 2 gives 8 spaces.
            if (detalhe.IdConta != 0 && grid.Columns[e.ColumnIndex].Name == "NomeConta")
                e.Value = new string(' ', detalhe.Grau * 4) + detalhe.NomeConta;
        }
    }
}
