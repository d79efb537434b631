/*
 * Shows a modal form that collects the options for generating an EFD ICMS/IPI file and passes them
 * to the view model, which runs the export when Exportar is clicked. The combos bind to ids and
 * codes through ValueMember, and dates and the block K flag bind two-way on every change. The view
 * model asks for the target path through ApresentaSaveDialog.
 */
using System;
using System.Windows.Forms;
using DataTransfer.DTO;
using GRBase.components;
using GRBase.generico;
using SOLLANEX.Interfaces;
using SOLLANEX.ViewModels;

namespace SOLLANEX.Views
{
    /// <summary>
    /// Geração de um arquivo da EFD ICMS/IPI
    /// </summary>
    public class ExportacaoEFDView : GenericFormModal, IExportacaoEFDView
    {
        private readonly ExportacaoEFDViewModel viewModel;
        private ComboBox cbInscricaoEstadual;
        private ComboBox cbFinalidade;
        private DateTextBox tbDataInicial;
        private DateTextBox tbDataFinal;
        private CheckBox ckIncluirBlocoK;
        private Button btExportar;
        private SaveFileDialog saveDialog;

        public ExportacaoEFDView(ExportacaoEFDDTO exportacao)
        {
            InitializeComponent();
            viewModel = new ExportacaoEFDViewModel(this, exportacao);
        }

        public override void AtribuiDataSources()
        {
            cbInscricaoEstadual.DataSource = viewModel.InscricoesEstaduais;
            cbFinalidade.DataSource = viewModel.Finalidades;
        }

        public override void AtribuiDataBindings()
        {
            // SelectedValue works here because the data sources are set before these bindings and
            // ValueMember is Id or Codigo.
            cbInscricaoEstadual.DataBindings.Add("SelectedValue", viewModel, "IdInscricaoEstadual", true, DataSourceUpdateMode.OnPropertyChanged);
            cbFinalidade.DataBindings.Add("SelectedValue", viewModel, "CodigoFinalidade", true, DataSourceUpdateMode.OnPropertyChanged);
            tbDataInicial.TextBox.DataBindings.Add("Text", viewModel, "DataInicial", true, DataSourceUpdateMode.OnPropertyChanged);
            tbDataFinal.TextBox.DataBindings.Add("Text", viewModel, "DataFinal", true, DataSourceUpdateMode.OnPropertyChanged);
            ckIncluirBlocoK.DataBindings.Add("Checked", viewModel, "IsIncluirBlocoK", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        public string ApresentaSaveDialog()
        {
            // A cancelled dialog yields null, which the caller must treat as no file chosen.
            return saveDialog.ShowDialog(this) == DialogResult.OK ? saveDialog.FileName : null;
        }

        private void InitializeComponent()
        {
            cbInscricaoEstadual = new ComboBox { Name = "cbInscricaoEstadual", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Numero", ValueMember = "Id", Width = 200 };
            cbFinalidade = new ComboBox { Name = "cbFinalidade", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Nome", ValueMember = "Codigo", Width = 260 };
            tbDataInicial = new DateTextBox { Name = "tbDataInicial" };
            tbDataFinal = new DateTextBox { Name = "tbDataFinal" };
            ckIncluirBlocoK = new CheckBox { Name = "ckIncluirBlocoK", Text = "Incluir bloco K", AutoSize = true };
            btExportar = new Button { Name = "btExportar", Text = "Exportar" };
            saveDialog = new SaveFileDialog { DefaultExt = "txt", FileName = "EFD.txt", Filter = "Arquivos de texto (*.txt)|*.txt", Title = "Salvar arquivo da EFD em..." };
            LayoutDeDialogo.Monta(this, btExportar,
                ("Inscrição estadual: *", cbInscricaoEstadual),
                ("Finalidade: *", cbFinalidade),
                ("Período: *", LayoutDeDialogo.Periodo(tbDataInicial, tbDataFinal)),
                ("", ckIncluirBlocoK));
            Text = "Exportação da EFD ICMS/IPI";
            btExportar.Click += btExportar_Click;
            Load += view_Load;
        }

        private void btExportar_Click(object sender, EventArgs e)
        {
            viewModel.Exporta();
        }

        private void view_Load(object sender, EventArgs e)
        {
            // The lists are set before the bindings so that the bound values can select existing
            // items.
            AtribuiDataSources();
            AtribuiDataBindings();
        }
    }
}
