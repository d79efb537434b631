/*
 * A modal dialog that collects the company, period, company and branch codes and user name for
 * exporting IRPF entries in the Domínio layout, then hands the export to its view model. The
 * constructor builds the controls first and then the view model, passing it this form and the DTO.
 * On Load the combo gets its list and every field is bound to a view-model property.
 * ApresentaSaveDialog, public through the view interface, returns the chosen output path or null.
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
    /// Exportação dos lançamentos do IRPF no leiaute do sistema Domínio
    /// </summary>
    public class ExportacaoIRPFDominioView : GenericFormModal, IExportacaoIRPFDominioView
    {
        private readonly ExportacaoIRPFDominioViewModel viewModel;
        private ComboBox cbEmpresa;
        private DateTextBox tbDataInicial;
        private DateTextBox tbDataFinal;
        private NumericTextBox tbCodigoDaEmpresa;
        private NumericTextBox tbCodigoDaFilial;
        private TextBox tbNomeDoUsuario;
        private Button btExportar;
        private SaveFileDialog saveDialog;

        public ExportacaoIRPFDominioView(ExportacaoIRPFDTO exportacao)
        {
            InitializeComponent();
            // The view model is created after InitializeComponent, so every control already
            // exists; bindings wait until Load.
            viewModel = new ExportacaoIRPFDominioViewModel(this, exportacao);
        }

        public override void AtribuiDataSources()
        {
            cbEmpresa.DataSource = viewModel.Empresas;
        }

        public override void AtribuiDataBindings()
        {
            // SelectedValue maps to the Id member set in InitializeComponent; this overload uses
            // the default OnValidation mode, so IdEmpresa is written when the combo validates, not
            // on every change like the text fields below.
            cbEmpresa.DataBindings.Add("SelectedValue", viewModel, "IdEmpresa");
            // Dates bind to the inner TextBox of DateTextBox, with formatting on and the view
            // model updated on each text change.
            tbDataInicial.TextBox.DataBindings.Add("Text", viewModel, "DataInicial", true, DataSourceUpdateMode.OnPropertyChanged);
            tbDataFinal.TextBox.DataBindings.Add("Text", viewModel, "DataFinal", true, DataSourceUpdateMode.OnPropertyChanged);
            tbCodigoDaEmpresa.DataBindings.Add("Text", viewModel, "CodigoDaEmpresa", true, DataSourceUpdateMode.OnPropertyChanged);
            tbCodigoDaFilial.DataBindings.Add("Text", viewModel, "CodigoDaFilial", true, DataSourceUpdateMode.OnPropertyChanged);
            tbNomeDoUsuario.DataBindings.Add("Text", viewModel, "NomeDoUsuario", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        public string ApresentaSaveDialog()
        {
            // The dialog instance is reused, so after one save its FileName holds that path
            // instead of LOTE01.txt; cancelling returns null.
            return saveDialog.ShowDialog(this) == DialogResult.OK ? saveDialog.FileName : null;
        }

        /// <summary>
        /// Both code fields accept at most 7 characters; the asterisks appear only in the label
        /// text.
        /// </summary>
        private void InitializeComponent()
        {
            cbEmpresa = new ComboBox { Name = "cbEmpresa", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Nome", ValueMember = "Id", Width = 290 };
            tbDataInicial = new DateTextBox { Name = "tbDataInicial" };
            tbDataFinal = new DateTextBox { Name = "tbDataFinal" };
            tbCodigoDaEmpresa = new NumericTextBox { Name = "tbCodigoDaEmpresa", MaxLength = 7 };
            tbCodigoDaFilial = new NumericTextBox { Name = "tbCodigoDaFilial", MaxLength = 7 };
            tbNomeDoUsuario = new TextBox { Name = "tbNomeDoUsuario", Width = 200 };
            btExportar = new Button { Name = "btExportar", Text = "Exportar" };
            saveDialog = new SaveFileDialog { DefaultExt = "txt", FileName = "LOTE01.txt", Filter = "Arquivos de texto (*.txt)|*.txt", Title = "Salvar lançamentos em..." };
            LayoutDeDialogo.Monta(this, btExportar,
                ("Empresa: *", cbEmpresa),
                ("Período: *", LayoutDeDialogo.Periodo(tbDataInicial, tbDataFinal)),
                ("Código da empresa: *", tbCodigoDaEmpresa),
                ("Código da filial: *", tbCodigoDaFilial),
                ("Nome do usuário: *", tbNomeDoUsuario));
            Text = "Exportação de Lançamentos do IRPF - Layout Domínio";
            btExportar.Click += btExportar_Click;
            Load += view_Load;
        }

        /// <summary>
        /// Sources go first, so the combo has its Id/Nome items before SelectedValue is bound to
        /// IdEmpresa.
        /// </summary>
        private void view_Load(object sender, EventArgs e)
        {
            AtribuiDataSources();
            AtribuiDataBindings();
        }

        private void btExportar_Click(object sender, EventArgs e)
        {
            // The form checks nothing itself before exporting.
            viewModel.Exporta();
        }
    }
}
