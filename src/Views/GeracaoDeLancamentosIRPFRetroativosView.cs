/*
 * A small modal dialog that takes a start date and, through its view model, starts generating the
 * missing IRPF entries for management entries from that date. Everything shown is bound to the
 * view model: the message, the date and the enabled state of both buttons.
 */
using System;
using System.Windows.Forms;
using GRBase.components;
using GRBase.generico;
using SOLLANEX.ViewModels;

namespace SOLLANEX.Views
{
    /// <summary>
    /// Gera os lançamentos do IRPF que faltam para os lançamentos gerenciais a partir de uma data
    /// </summary>
    public class GeracaoDeLancamentosIRPFRetroativosView : GenericFormModal
    {
        private readonly GeracaoDeLancamentosIRPFRetroativosViewModel viewModel;
        private Label lbMensagem;
        private DateTextBox tbData;
        private Button btIniciar;
        private Button btCancelar;

        public GeracaoDeLancamentosIRPFRetroativosView()
        {
            InitializeComponent();
            viewModel = new GeracaoDeLancamentosIRPFRetroativosViewModel(this);
        }

        public override void AtribuiDataBindings()
        {
            lbMensagem.DataBindings.Add("Text", viewModel, "Mensagem");
            tbData.TextBox.DataBindings.Add("Text", viewModel, "DataFormatada", true, DataSourceUpdateMode.OnPropertyChanged);
            // Both buttons share IsBotoesHabilitados, so while the view model turns it off neither
            // Iniciar nor Cancelar can be pressed.
            btIniciar.DataBindings.Add("Enabled", viewModel, "IsBotoesHabilitados");
            btCancelar.DataBindings.Add("Enabled", viewModel, "IsBotoesHabilitados");
        }

        /// <summary>
        /// No AcceptButton is set, so Enter does not start the generation; Cancelar closes through
        /// its DialogResult.
        /// </summary>
        private void InitializeComponent()
        {
            lbMensagem = new Label { Name = "lbMensagem", Location = new System.Drawing.Point(12, 12), AutoSize = true };
            tbData = new DateTextBox { Name = "tbData", Location = new System.Drawing.Point(130, 40) };
            btIniciar = new Button { Text = "Iniciar", Location = new System.Drawing.Point(92, 80) };
            btCancelar = new Button { Text = "Cancelar", Location = new System.Drawing.Point(175, 80), DialogResult = DialogResult.Cancel };
            Controls.Add(new Label { Text = "A partir de:", Location = new System.Drawing.Point(12, 44), AutoSize = true });
            Controls.AddRange(new Control[] { lbMensagem, tbData, btIniciar, btCancelar });
            CancelButton = btCancelar;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            ClientSize = new System.Drawing.Size(262, 114);
            Text = "Geração de lançamentos IRPF retroativos";
            btIniciar.Click += btIniciar_Click;
            Load += (s, e) => AtribuiDataBindings();
        }

        private void btIniciar_Click(object sender, EventArgs e)
        {
            viewModel.IniciaGeracao();
        }
    }
}
