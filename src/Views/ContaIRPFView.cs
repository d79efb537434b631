/*
 * Shows a modal form for editing one IRPF account, bound to a view model built from the account
 * DTO. Classification, name, the active flag and the target classification update the view model
 * as they change. The nature and DRE-group combos push their selection through
 * SelectedIndexChanged. Saving first validates the child controls and then hands over to the view
 * model. The target classification row is shown only when the caller asks for account mapping.
 */
using System;
using System.Windows.Forms;
using DataTransfer.DTO;
using GRBase.generico;
using SOLLANEX.ViewModels;

namespace SOLLANEX.Views
{
    /// <summary>
    /// Edição de uma conta do plano de contas do IRPF
    /// </summary>
    public class ContaIRPFView : GenericFormModal
    {
        private readonly ContaIRPFViewModel viewModel;

        private TableLayoutPanel panelDados;
        private TextBox tbClassificacao;
        private TextBox tbCodigoReduzido;
        private TextBox tbNome;
        private ComboBox cbNatureza;
        private ComboBox cbGrupoDoDRE;
        private CheckBox ckAtiva;
        private Label lbClassificacaoDestino;
        private TextBox tbClassificacaoDestino;
        private Button btSalvar;
        private Button btCancelar;

        public ContaIRPFView(ContaIRPFDTO conta, bool isMapeamentoEntreContasVisivel)
        {
            InitializeComponent();
            viewModel = new ContaIRPFViewModel(this, conta, isMapeamentoEntreContasVisivel);
        }

        public override void AtribuiDataSources()
        {
            // The combo lists must be set before the Text bindings in AtribuiDataBindings, or the
            // bound text would have no matching item to select.
            cbNatureza.DataSource = viewModel.Naturezas;
            cbGrupoDoDRE.DataSource = viewModel.GruposDoDRE;
        }

        public override void AtribuiDataBindings()
        {
            tbClassificacao.DataBindings.Add("Text", viewModel, nameof(ContaIRPFViewModel.Classificacao), true, DataSourceUpdateMode.OnPropertyChanged);
            tbCodigoReduzido.DataBindings.Add("Text", viewModel, nameof(ContaIRPFViewModel.CodigoReduzido));
            tbNome.DataBindings.Add("Text", viewModel, nameof(ContaIRPFViewModel.Nome), true, DataSourceUpdateMode.OnPropertyChanged);
            cbNatureza.DataBindings.Add("Text", viewModel, nameof(ContaIRPFViewModel.Natureza));
            cbGrupoDoDRE.DataBindings.Add("Text", viewModel, nameof(ContaIRPFViewModel.GrupoDoDRE));
            // With a DropDownList combo the Text binding alone does not push a new choice at once,
            // so the selection is copied into the view model directly.
            cbNatureza.SelectedIndexChanged += (s, e) => viewModel.Natureza = (string)cbNatureza.SelectedItem;
            cbGrupoDoDRE.SelectedIndexChanged += (s, e) => viewModel.GrupoDoDRE = (string)cbGrupoDoDRE.SelectedItem;
            ckAtiva.DataBindings.Add("Checked", viewModel, nameof(ContaIRPFViewModel.Ativa), true, DataSourceUpdateMode.OnPropertyChanged);
            tbClassificacaoDestino.DataBindings.Add("Text", viewModel, nameof(ContaIRPFViewModel.ClassificacaoDestino), true, DataSourceUpdateMode.OnPropertyChanged);
            // Both the label and the box come from the constructor flag, so the whole row is
            // hidden together.
            lbClassificacaoDestino.Visible = tbClassificacaoDestino.Visible = viewModel.IsMapeamentoEntreContasVisivel;
        }

        private void InitializeComponent()
        {
            panelDados = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(8) };
            tbClassificacao = new TextBox { Name = "tbClassificacao", Width = 120 };
            tbCodigoReduzido = new TextBox { Name = "tbCodigoReduzido", Width = 60, ReadOnly = true };
            tbNome = new TextBox { Name = "tbNome", Width = 320 };
            cbNatureza = new ComboBox { Name = "cbNatureza", Width = 120, DropDownStyle = ComboBoxStyle.DropDownList };
            cbGrupoDoDRE = new ComboBox { Name = "cbGrupoDoDRE", Width = 320, DropDownStyle = ComboBoxStyle.DropDownList };
            ckAtiva = new CheckBox { Name = "ckAtiva", Text = "Ativa", AutoSize = true };
            tbClassificacaoDestino = new TextBox { Name = "tbClassificacaoDestino", Width = 120 };
            btSalvar = new Button { Name = "btSalvar", Text = "&Salvar" };
            btCancelar = new Button { Name = "btCancelar", Text = "&Cancelar", DialogResult = DialogResult.Cancel };
            adiciona("Classificação: *", tbClassificacao);
            adiciona("Código reduzido:", tbCodigoReduzido);
            adiciona("Nome: *", tbNome);
            adiciona("Natureza: *", cbNatureza);
            adiciona("Grupo do DRE: *", cbGrupoDoDRE);
            adiciona("", ckAtiva);
            lbClassificacaoDestino = adiciona("Classificação destino:", tbClassificacaoDestino);
            var panelBotoes = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            panelBotoes.Controls.Add(btCancelar);
            panelBotoes.Controls.Add(btSalvar);
            Controls.Add(panelDados);
            Controls.Add(panelBotoes);
            AcceptButton = btSalvar;
            CancelButton = btCancelar;
            ClientSize = new System.Drawing.Size(480, 260);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            Text = "Conta do IRPF";
            btSalvar.Click += btSalvar_Click;
            Load += view_Load;
        }

        /// <summary>
        /// Each call fills the two columns of the next table row, label first and control second.
        /// The label is returned so callers can hide it.
        /// </summary>
        private Label adiciona(string rotulo, Control controle)
        {
            var label = new Label { Text = rotulo, AutoSize = true, Anchor = AnchorStyles.Left };
            panelDados.Controls.Add(label);
            panelDados.Controls.Add(controle);
            return label;
        }

        private void view_Load(object sender, EventArgs e)
        {
            AtribuiDataSources();
            AtribuiDataBindings();
        }

        private void btSalvar_Click(object sender, EventArgs e)
        {
            // ValidateChildren commits pending values from bindings that update only on
            // validation, such as the reduced code, before Salva reads them.
            ValidateChildren();
            viewModel.Salva();
        }
    }
}
