/*
 * A child window listing IRPF entry exports in a grid, with toolbar buttons to export to the
 * Domínio or Nasajon systems. Each button asks the view model to export and then resizes the grid
 * columns. ExportaParaDominio and ExportaParaNasajon, public through the view interface, open the
 * matching dialog modally and return true only when it closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DataTransfer.DTO;
using GRBase.components;
using GRBase.generico;
using SOLLANEX.Interfaces;
using SOLLANEX.ViewModels;

namespace SOLLANEX.Views
{
    /// <summary>
    /// Exportação dos lançamentos do IRPF para os sistemas Domínio e Nasajon
    /// </summary>
    public class ExportacoesIRPFView : GenericFormChild, IExportacoesIRPFView
    {
        private readonly ExportacoesIRPFViewModel viewModel;

        private ToolStrip toolBar;
        private ToolStripButton btExportarParaDominio;
        private ToolStripButton btExportarParaNasajon;
        private GridDeLista grid;

        public ExportacoesIRPFView()
        {
            InitializeComponent();
            viewModel = new ExportacoesIRPFViewModel(this);
        }

        public override void AtribuiDataSources()
        {
            // No column is hidden, so every item property shows; only four headers are renamed.
            grid.DataSource = viewModel.Itens;
            grid.DefineTitulos(new Dictionary<string, string>
            {
                { "DataDeRealizacao", "Data de realização" }, { "NomeDaEmpresa", "Empresa" }, { "DescricaoDoPeriodo", "Período" }, { "QuantidadeDeLinhas", "Linhas" }
            });
        }

        public bool ExportaParaDominio(ExportacaoIRPFDTO exportacao)
        {
            using (var view = new ExportacaoIRPFDominioView(exportacao))
                return view.ShowDialog(this) == DialogResult.OK;
        }

        public bool ExportaParaNasajon(ExportacaoIRPFDTO exportacao)
        {
            using (var view = new ExportacaoIRPFNasajonView(exportacao))
                return view.ShowDialog(this) == DialogResult.OK;
        }

        private void InitializeComponent()
        {
            toolBar = new ToolStrip();
            btExportarParaDominio = new ToolStripButton("Exportar para Domínio");
            btExportarParaNasajon = new ToolStripButton("Exportar para Nasajon");
            grid = new GridDeLista { Name = "grid" };
            toolBar.Items.AddRange(new ToolStripItem[] { btExportarParaDominio, btExportarParaNasajon });
            Controls.Add(grid);
            Controls.Add(toolBar);
            ClientSize = new System.Drawing.Size(900, 500);
            Text = "Exportação de Lançamentos do IRPF";
            btExportarParaDominio.Click += btExportarParaDominio_Click;
            btExportarParaNasajon.Click += btExportarParaNasajon_Click;
            Load += view_Load;
        }

        private void view_Load(object sender, EventArgs e)
        {
            // No data bindings: the grid is the only bound control.
            AtribuiDataSources();
        }

        private void btExportarParaDominio_Click(object sender, EventArgs e)
        {
            viewModel.ExportaParaDominio();
            // Resizing after the export lets columns fit any row the view model has just added.
            grid.AutoResizeColumns();
        }

        private void btExportarParaNasajon_Click(object sender, EventArgs e)
        {
            viewModel.ExportaParaNasajon();
            grid.AutoResizeColumns();
        }
    }
}
