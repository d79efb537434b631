/*
 * Modal editor for one IRPF entry and its split lines, created and shown through Edita, which
 * returns true only on OK. On Load it first configures the company combo and the lines grid, then
 * binds the header fields and totals, and in read-only mode it then locks the form. Each toolbar
 * command first commits or discards the cell being edited, so the view model sees the current
 * values. The grid's value columns use a custom cell that reads numbers as the user types them,
 * and the rural property column shows the name instead of the id.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DataTransfer.DTO;
using Facilities.classes;
using GRBase.components;
using GRBase.generico;
using SOLLANEX.ViewModels;

namespace SOLLANEX.Views
{
    /// <summary>
    /// Edição (ou consulta) de um lançamento do IRPF e das suas partidas
    /// </summary>
    public class LancamentoIRPFView : GenericFormModal
    {
        private readonly LancamentoIRPFViewModel viewModel;

        private Panel panelDados;
        private ComboBox cbEmpresa;
        private DateTextBox tbDataReferencia;
        private TextBox tbNumeroDocumento;
        private TextBox tbHistorico;
        private Label lbOrigem;
        private ToolStrip toolBarPartidas;
        private ToolStripButton btIncluirPartida;
        private ToolStripButton btExcluirPartida;
        private ToolStripButton btSelecionarConta;
        private ToolStripButton btSelecionarImovelRural;
        private ToolStripButton btSelecionarClienteFornecedor;
        private DataGridView grid;
        private Label lbTotalDebitos;
        private Label lbTotalCreditos;
        private Button btSalvar;
        private Button btCancelar;

        /// <summary>
        /// Abre o lançamento no editor; true se foi gravado
        /// </summary>
        public static bool Edita(IWin32Window dono, LancamentoIRPFDTO lancamento, bool isModoConsulta)
        {
            // The using block disposes the form after the dialog closes, whatever the result.
            using (var view = new LancamentoIRPFView(lancamento, isModoConsulta))
                return view.ShowDialog(dono) == DialogResult.OK;
        }

        public LancamentoIRPFView(LancamentoIRPFDTO lancamento, bool isModoConsulta)
        {
            InitializeComponent();
            // The view model receives this form, so it can call back into it for dialogs and
            // closing.
            viewModel = new LancamentoIRPFViewModel(this, lancamento, isModoConsulta);
        }

        public override void AtribuiDataSources()
        {
            // The combo shows each company's Nome and stores its Id, which the IdEmpresa binding
            // reads and writes.
            cbEmpresa.DataSource = viewModel.Empresas;
            cbEmpresa.DisplayMember = "Nome";
            cbEmpresa.ValueMember = "Id";
            grid.DataSource = viewModel.Partidas;
            grid.Columns["Partida"].Visible = false;
            grid.Columns["Id"].Visible = false;
            // Read-only because these values are filled by the selection buttons, not typed in.
            grid.Columns["CodigoReduzidoDaContaContabil"].ReadOnly = true;
            grid.Columns["IdImovelRural"].ReadOnly = true;
            grid.Columns["NomeDaContaContabil"].HeaderText = "Conta";
            grid.Columns["CodigoReduzidoDaContaContabil"].HeaderText = "Código";
            grid.Columns["IdImovelRural"].HeaderText = "Imóvel rural";
            grid.Columns["NomeDoClienteFornecedor"].HeaderText = "Cliente/fornecedor";
            grid.Columns["ValorDebito"].HeaderText = "Débito";
            grid.Columns["ValorCredito"].HeaderText = "Crédito";
            grid.Columns["ValorDebito"].DefaultCellStyle.Format = "N2";
            grid.Columns["ValorCredito"].DefaultCellStyle.Format = "N2";
            // Both value columns get the custom cell so typed amounts with thousands separators
            // are accepted.
            grid.Columns["ValorDebito"].CellTemplate = new CelulaDeValor();
            grid.Columns["ValorCredito"].CellTemplate = new CelulaDeValor();
            // Resets the list's bindings once the columns are configured, so the grid reloads its
            // rows.
            viewModel.Partidas.ResetBindings();
        }

        public override void AtribuiDataBindings()
        {
            // The company is pushed on each change; text fields use OnValidation, so they reach
            // the view model only when validated, as ValidateChildren does before saving.
            cbEmpresa.DataBindings.Add("SelectedValue", viewModel, "IdEmpresa", true, DataSourceUpdateMode.OnPropertyChanged);
            tbDataReferencia.TextBox.DataBindings.Add("Text", viewModel, "DataReferencia", true, DataSourceUpdateMode.OnValidation);
            tbDataReferencia.DataBindings.Add("Enabled", viewModel, "IsDataReferenciaHabilitada");
            tbNumeroDocumento.DataBindings.Add("Text", viewModel, "NumeroDocumento", true, DataSourceUpdateMode.OnValidation);
            tbHistorico.DataBindings.Add("Text", viewModel, "Historico", true, DataSourceUpdateMode.OnValidation);
            lbOrigem.DataBindings.Add("Visible", viewModel, "IsOrigemVisivel");
            // Set once here, so the text does not follow later changes to IdOrigem.
            lbOrigem.Text = "Originado do lançamento gerencial " + viewModel.IdOrigem;
            // Formats the total with a literal prefix, e.g. 1500.5 shows "Débitos: 1.500,50" under
            // pt-BR.
            lbTotalDebitos.DataBindings.Add("Text", viewModel, "TotalDebitos", true, DataSourceUpdateMode.Never, null, "'Débitos: '#,##0.00");
            lbTotalCreditos.DataBindings.Add("Text", viewModel, "TotalCreditos", true, DataSourceUpdateMode.Never, null, "'Créditos: '#,##0.00");
        }

        /// <summary>
        /// Locks the header panel and grid, and hides the line toolbar and Salvar. The form can
        /// then only be closed.
        /// </summary>
        public override void AplicaModoConsulta()
        {
            AplicaModoConsulta(panelDados);
            grid.ReadOnly = true;
            toolBarPartidas.Visible = false;
            btSalvar.Visible = false;
            btCancelar.Text = "Fechar";
        }

        /// <summary>
        /// btCancelar has DialogResult.Cancel and is the CancelButton, so both the click and Escape
        /// close the dialog without saving. Every toolbar lambda calls terminaEdicao before using
        /// the selected index.
        /// </summary>
        private void InitializeComponent()
        {
            panelDados = new Panel { Dock = DockStyle.Top, Height = 118 };
            cbEmpresa = new ComboBox { Name = "cbEmpresa", DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(100, 8), Width = 300 };
            tbDataReferencia = new DateTextBox { Name = "tbDataReferencia", Location = new System.Drawing.Point(500, 8) };
            tbNumeroDocumento = new TextBox { Name = "tbNumeroDocumento", Location = new System.Drawing.Point(100, 36), Width = 140 };
            tbHistorico = new TextBox { Name = "tbHistorico", Location = new System.Drawing.Point(100, 64), Size = new System.Drawing.Size(560, 46), Multiline = true };
            lbOrigem = new Label { Name = "lbOrigem", Location = new System.Drawing.Point(260, 39), AutoSize = true };
            panelDados.Controls.Add(new Label { Text = "Empresa:", Location = new System.Drawing.Point(12, 11), AutoSize = true });
            panelDados.Controls.Add(new Label { Text = "Data:", Location = new System.Drawing.Point(440, 11), AutoSize = true });
            panelDados.Controls.Add(new Label { Text = "Documento:", Location = new System.Drawing.Point(12, 39), AutoSize = true });
            panelDados.Controls.Add(new Label { Text = "Histórico:", Location = new System.Drawing.Point(12, 67), AutoSize = true });
            panelDados.Controls.AddRange(new Control[] { cbEmpresa, tbDataReferencia, tbNumeroDocumento, lbOrigem, tbHistorico });

            toolBarPartidas = new ToolStrip();
            btIncluirPartida = new ToolStripButton("Incluir partida");
            btExcluirPartida = new ToolStripButton("Excluir partida");
            btSelecionarConta = new ToolStripButton("Conta...");
            btSelecionarImovelRural = new ToolStripButton("Imóvel rural...");
            btSelecionarClienteFornecedor = new ToolStripButton("Cliente/fornecedor...");
            toolBarPartidas.Items.AddRange(new ToolStripItem[] { btIncluirPartida, btExcluirPartida, btSelecionarConta, btSelecionarImovelRural, btSelecionarClienteFornecedor });

            grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                Name = "grid",
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.CellSelect,
                MultiSelect = false
            };

            lbTotalDebitos = new Label { Name = "lbTotalDebitos", AutoSize = true, Margin = new Padding(12, 8, 12, 0) };
            lbTotalCreditos = new Label { Name = "lbTotalCreditos", AutoSize = true, Margin = new Padding(12, 8, 12, 0) };
            btSalvar = new Button { Name = "btSalvar", Text = "Salvar" };
            btCancelar = new Button { Name = "btCancelar", Text = "Cancelar", DialogResult = DialogResult.Cancel };
            var panelBotoes = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            panelBotoes.Controls.AddRange(new Control[] { btCancelar, btSalvar, lbTotalCreditos, lbTotalDebitos });

            Controls.Add(grid);
            Controls.Add(toolBarPartidas);
            Controls.Add(panelDados);
            Controls.Add(panelBotoes);
            CancelButton = btCancelar;
            ClientSize = new System.Drawing.Size(900, 420);
            Text = "Lançamento do IRPF";
            btIncluirPartida.Click += (s, e) => { terminaEdicao(); viewModel.IncluiPartida(); };
            btExcluirPartida.Click += (s, e) => { terminaEdicao(); viewModel.ExcluiPartida(DataGridFacilities.SelectedIndex(grid)); };
            btSelecionarConta.Click += (s, e) => { terminaEdicao(); viewModel.SelecionaConta(DataGridFacilities.SelectedIndex(grid)); };
            btSelecionarImovelRural.Click += (s, e) => { terminaEdicao(); viewModel.SelecionaImovelRural(DataGridFacilities.SelectedIndex(grid)); };
            btSelecionarClienteFornecedor.Click += (s, e) => { terminaEdicao(); viewModel.SelecionaClienteFornecedor(DataGridFacilities.SelectedIndex(grid)); };
            btSalvar.Click += btSalvar_Click;
            grid.CellFormatting += grid_CellFormatting;
            grid.DataBindingComplete += (s, e) => grid.AutoResizeColumns();
            grid.CellClick += (s, e) => grid.Focus(); // no Mono, a grade não retoma o foco do teclado depois que o Tab o leva para fora dela
            Load += view_Load;
        }

        /// <summary>
        /// Read-only mode is applied after bindings, so the controls exist and are filled before
        /// being locked.
        /// </summary>
        private void view_Load(object sender, EventArgs e)
        {
            AtribuiDataSources();
            AtribuiDataBindings();
            if (viewModel.IsModoConsulta)
                AplicaModoConsulta();
        }

        /// <summary>
        /// Order matters: ValidateChildren pushes the OnValidation text fields and terminaEdicao
        /// commits the grid cell; without them, Salva would see stale values.
        /// </summary>
        private void btSalvar_Click(object sender, EventArgs e)
        {
            ValidateChildren();
            terminaEdicao();
            viewModel.Salva();
        }

        /// <summary>
        /// Grava a célula em edição antes de um comando; se o valor não for aceito, desfaz a edição
        /// </summary>
        private void terminaEdicao()
        {
            // If the typed value is rejected, the edit is undone, so the cell keeps its previous
            // value.
            if (!grid.EndEdit())
                grid.CancelEdit();
        }

        /// <summary>
        /// Célula de valor que aceita o valor escrito como o programa o mostra, com separador de milhar (1.500,00);
        /// o Mono não passa pelo evento CellParsing
        /// </summary>
        private class CelulaDeValor : DataGridViewTextBoxCell
        {
            /// <summary>
            /// NumberStyles.Number accepts thousands and decimal separators, so "1.500,00" under
            /// pt-BR becomes 1500.00. Text that fails is left to the default parsing.
            /// </summary>
            public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
            {
                return decimal.TryParse(formattedValue as string, NumberStyles.Number, CultureInfo.CurrentCulture, out var valor)
                    ? valor : base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
            }
        }

        /// <summary>
        /// Mostra o nome do imóvel rural da partida
        /// </summary>
        private void grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Only non-empty cells of the rural property column are changed; every other cell
            // keeps its default formatting.
            if (grid.Columns[e.ColumnIndex].Name != "IdImovelRural" || e.Value == null)
                return;
            // Shows the id as text when the list is null or has no match, e.g. an unknown id 7
            // shows "7".
            e.Value = viewModel.ImoveisRurais?.Itens.FirstOrDefault(i => i.Id == (int)e.Value)?.Nome ?? e.Value.ToString();
            // Marks the value as final, so the grid does not convert it again.
            e.FormattingApplied = true;
        }
    }
}
