/*
 * Shows a small modal form for editing the IRPF closing date. The text box is bound two-way to the
 * view model when the form loads. Salvar hands over to the view model, and this form does not
 * close itself.
 */
using System;
using System.Windows.Forms;
using GRBase.components;
using GRBase.generico;
using SOLLANEX.ViewModels;

namespace SOLLANEX.Views
{
    /// <summary>
    /// Data de fechamento do IRPF: lançamentos com data até ela não podem ser incluídos, alterados nem excluídos
    /// </summary>
    public class DataDeFechamentoIRPFView : GenericFormModal
    {
        private readonly DataDeFechamentoIRPFViewModel viewModel;
        private DateTextBox tbDataDoFechamento;

        public DataDeFechamentoIRPFView()
        {
            InitializeComponent();
            viewModel = new DataDeFechamentoIRPFViewModel(this);
        }

        public override void AtribuiDataBindings()
        {
            // The binding targets the inner TextBox of the date control, updating the view model
            // on each change.
            tbDataDoFechamento.TextBox.DataBindings.Add("Text", viewModel, "DataDoFechamento", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        private void InitializeComponent()
        {
            tbDataDoFechamento = new DateTextBox { Name = "tbDataDoFechamento", Location = new System.Drawing.Point(140, 12) };
            var btSalvar = new Button { Text = "Salvar", Location = new System.Drawing.Point(86, 50) };
            var btCancelar = new Button { Text = "Cancelar", Location = new System.Drawing.Point(169, 50), DialogResult = DialogResult.Cancel };
            Controls.Add(new Label { Text = "Data do fechamento:", Location = new System.Drawing.Point(12, 16), AutoSize = true });
            Controls.AddRange(new Control[] { tbDataDoFechamento, btSalvar, btCancelar });
            CancelButton = btCancelar;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            ClientSize = new System.Drawing.Size(256, 84);
            Text = "Data de fechamento IRPF";
            btSalvar.Click += btSalvar_Click;
            Load += (s, e) => AtribuiDataBindings();
        }

        private void btSalvar_Click(object sender, EventArgs e)
        {
            viewModel.Salva();
        }
    }
}
