/*
 * Modal editor for a document template's text, binding a multiline TextBox to a
 * ModeloDeDocumentoViewModel that receives this view. Bindings are created on Load, and the view
 * model's query-mode flag turns the form read-only. Salvar only forwards to the view model.
 */
using System;
using System.Windows.Forms;
using DataTransfer.DTO;
using GRBase.viewModel;

namespace GRBase.generico.Views
{
    /// <summary>
    /// Edição de um modelo de documento
    /// </summary>
    public class ModeloDeDocumentoView : GenericFormModal
    {
        private readonly ModeloDeDocumentoViewModel viewModel;
        private TextBox tbTexto;
        private Button btSalvar;
        private Button btCancelar;

        public ModeloDeDocumentoView(ModeloDeDocumentoDTO modelo, bool modoConsulta)
        {
            InitializeComponent();
            viewModel = new ModeloDeDocumentoViewModel(this, modelo, modoConsulta);
        }

        public override void AtribuiDataBindings()
        {
            // OnPropertyChanged pushes every keystroke to the view model's Texto instead of
            // waiting for the box to lose focus.
            tbTexto.DataBindings.Add("Text", viewModel, "Texto", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        public override void AplicaModoConsulta()
        {
            // The recursive pass hides every button, Cancelar included, so it is shown again here
            // as the only way out.
            AplicaModoConsulta(this);
            btCancelar.Text = "Fechar";
            btCancelar.Visible = true;
        }

        private void InitializeComponent()
        {
            tbTexto = new TextBox { Name = "tbTexto", Dock = DockStyle.Fill, Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Both, WordWrap = false };
            btSalvar = new Button { Name = "btSalvar", Text = "Salvar" };
            btCancelar = new Button { Name = "btCancelar", Text = "Cancelar", DialogResult = DialogResult.Cancel };
            var legenda = new Label
            {
                Dock = DockStyle.Top,
                Height = 30,
                Text = "Marcadores: [Nome] [CPF/CNPJ] [Endereço] [Município] [UF] [Data Inicial] [Data Final] [Data] [Contabilista] [CRC] [Páginas] [Páginas por Extenso]"
            };
            var panelBotoes = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            panelBotoes.Controls.Add(btCancelar);
            panelBotoes.Controls.Add(btSalvar);
            Controls.Add(tbTexto);
            Controls.Add(legenda);
            Controls.Add(panelBotoes);
            CancelButton = btCancelar;
            ClientSize = new System.Drawing.Size(640, 420);
            Text = "Modelo de documento";
            btSalvar.Click += btSalvar_Click;
            Load += view_Load;
        }

        /// <summary>
        /// Runs inside GenericForm.OnLoad's base call, so these bindings exist before the Mono
        /// relay collects them.
        /// </summary>
        private void view_Load(object sender, EventArgs e)
        {
            Text = viewModel.Nome;
            AtribuiDataBindings();
            if (viewModel.IsModoConsulta)
                AplicaModoConsulta();
        }

        private void btSalvar_Click(object sender, EventArgs e)
        {
            viewModel.Salva();
        }
    }
}
