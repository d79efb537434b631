/*
 * Shows a modal dialog where the user picks a company and a date period, then starts an export.
 * The view model is built with this form as its view, and the form exposes a save dialog that
 * returns a file path or null. On Load, the company list is assigned first and the bindings
 * second, so the bound SelectedValue can match an item in the list. Exportar hands the work to the
 * view model, and Cancelar closes the dialog with a Cancel result.
 */
using DataTransfer.DTO;
using GRBase.components;
using GRBase.generico;
using SOLLANEX.Interfaces;
using SOLLANEX.ViewModels;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SOLLANEX.Views
{
    public class ExportacaoIRPFNasajonView : GenericFormModal, IExportacaoIRPFNasajonView
    {
        private readonly ExportacaoIRPFNasajonViewModel viewModel;
        private IContainer components;
        private Button btCancelar;
        private Button btExportar;
        private Label lbDivisaoDatas;
        private Label label2;
        private SaveFileDialog saveDialog;
        private Label label3;
        private ComboBox cbEmpresa;
        private DateTextBox tbDataFinal;
        private DateTextBox tbDataInicial;
        private BindingSource bindingSource;
        private TableLayoutPanel layoutExterno;
        private Panel panelDados;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panelBotoes;
        private FlowLayoutPanel panelPeriodo;

        public ExportacaoIRPFNasajonView(ExportacaoIRPFDTO exportacao)
        {
            InitializeComponent();
            // This is created after the controls exist, and bindings that read it are added only
            // at Load.
            viewModel = new ExportacaoIRPFNasajonViewModel(this, exportacao);
        }

        public override void AtribuiDataSources()
        {
            cbEmpresa.DataSource = viewModel.Empresas;
        }

        public override void AtribuiDataBindings()
        {
            // SelectedValue is the chosen item's Id, since ValueMember is "Id".
            cbEmpresa.DataBindings.Add("SelectedValue", viewModel, "IdEmpresa");
            // Each edit is parsed and written to the view model as it is typed, and values are
            // shown as dd/MM/yyyy.
            tbDataInicial.TextBox.DataBindings.Add("Text", viewModel, "DataInicial", true, DataSourceUpdateMode.OnPropertyChanged, null, "dd/MM/yyyy");
            tbDataFinal.TextBox.DataBindings.Add("Text", viewModel, "DataFinal", true, DataSourceUpdateMode.OnPropertyChanged, null, "dd/MM/yyyy");
        }
        /// <summary>
        /// Returns null when the user cancels or closes the dialog.
        /// </summary>
        public string ApresentaSaveDialog()
        {
            if (saveDialog.ShowDialog() == DialogResult.OK)
                return saveDialog.FileName;
            else
                return null;
        }
        private void exportacaoIRPFNasajonView_Load(object sender, EventArgs e)
        {
            AtribuiDataSources();
            AtribuiDataBindings();
        }

        private void btExportar_Click(object sender, EventArgs e)
        {
            viewModel.Exporta();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            cbEmpresa = new ComboBox();
            label3 = new Label();
            lbDivisaoDatas = new Label();
            label2 = new Label();
            btCancelar = new Button();
            btExportar = new Button();
            saveDialog = new SaveFileDialog();
            bindingSource = new BindingSource(components);
            tbDataFinal = new DateTextBox();
            tbDataInicial = new DateTextBox();
            layoutExterno = new TableLayoutPanel();
            panelDados = new Panel();
            tableLayoutPanel1 = new TableLayoutPanel();
            panelPeriodo = new FlowLayoutPanel();
            panelBotoes = new Panel();
            ((ISupportInitialize)bindingSource).BeginInit();
            layoutExterno.SuspendLayout();
            panelDados.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            panelPeriodo.SuspendLayout();
            panelBotoes.SuspendLayout();
            SuspendLayout();
            // cbEmpresa
            cbEmpresa.AutoCompleteMode = AutoCompleteMode.Suggest;
            cbEmpresa.AutoCompleteSource = AutoCompleteSource.ListItems;
            cbEmpresa.DisplayMember = "Nome";
            cbEmpresa.DropDownStyle = ComboBoxStyle.DropDownList;
            cbEmpresa.FormattingEnabled = true;
            cbEmpresa.Location = new Point(70, 3);
            cbEmpresa.Name = "cbEmpresa";
            cbEmpresa.Size = new Size(288, 21);
            cbEmpresa.TabIndex = 1;
            cbEmpresa.ValueMember = "Id";
            // label3
            label3.Anchor = AnchorStyles.Left;
            label3.AutoSize = true;
            label3.Location = new Point(3, 7);
            label3.Name = "label3";
            label3.Size = new Size(61, 13);
            label3.TabIndex = 0;
            label3.Text = "Empresa: *";
            // lbDivisaoDatas
            lbDivisaoDatas.AutoSize = true;
            lbDivisaoDatas.Location = new Point(113, 6);
            lbDivisaoDatas.Margin = new Padding(3, 6, 3, 0);
            lbDivisaoDatas.Name = "lbDivisaoDatas";
            lbDivisaoDatas.Size = new Size(13, 13);
            lbDivisaoDatas.TabIndex = 1;
            lbDivisaoDatas.Text = "a";
            // label2
            label2.Anchor = AnchorStyles.Left;
            label2.AutoSize = true;
            label2.Location = new Point(3, 34);
            label2.Name = "label2";
            label2.Size = new Size(56, 13);
            label2.TabIndex = 2;
            label2.Text = "Período: *";
            // btCancelar
            btCancelar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btCancelar.DialogResult = DialogResult.Cancel;
            btCancelar.Location = new Point(308, 10);
            btCancelar.Margin = new Padding(3, 3, 0, 0);
            btCancelar.Name = "btCancelar";
            btCancelar.Size = new Size(75, 23);
            btCancelar.TabIndex = 1;
            btCancelar.Text = "Cancelar";
            btCancelar.UseVisualStyleBackColor = true;
            // btExportar
            btExportar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btExportar.Location = new Point(227, 10);
            btExportar.Margin = new Padding(3, 3, 3, 0);
            btExportar.Name = "btExportar";
            btExportar.Size = new Size(75, 23);
            btExportar.TabIndex = 0;
            btExportar.Text = "Exportar";
            btExportar.UseVisualStyleBackColor = true;
            btExportar.Click += new EventHandler(btExportar_Click);
            // saveDialog
            saveDialog.DefaultExt = "txt";
            saveDialog.FileName = "LOTE01.txt";
            saveDialog.Filter = "Arquivos de texto  (*.txt) |*.txt";
            saveDialog.RestoreDirectory = true;
            saveDialog.Title = "Salvar lançamentos em...";
            // bindingSource
            bindingSource.DataSource = typeof(ExportacoesIRPFViewModel.ItemVM);
            // tbDataFinal
            tbDataFinal.Location = new Point(132, 3);
            tbDataFinal.Name = "tbDataFinal";
            tbDataFinal.Size = new Size(104, 21);
            tbDataFinal.TabIndex = 2;
            // tbDataInicial
            tbDataInicial.Location = new Point(3, 3);
            tbDataInicial.Name = "tbDataInicial";
            tbDataInicial.Size = new Size(104, 21);
            tbDataInicial.TabIndex = 0;
            // layoutExterno
            layoutExterno.AutoSize = true;
            layoutExterno.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            layoutExterno.ColumnCount = 1;
            layoutExterno.ColumnStyles.Add(new ColumnStyle());
            layoutExterno.Controls.Add(panelDados, 0, 0);
            layoutExterno.Controls.Add(panelBotoes, 0, 1);
            layoutExterno.Location = new Point(0, 0);
            layoutExterno.Margin = new Padding(0);
            layoutExterno.Name = "layoutExterno";
            layoutExterno.Padding = new Padding(4);
            layoutExterno.RowCount = 2;
            layoutExterno.RowStyles.Add(new RowStyle());
            layoutExterno.RowStyles.Add(new RowStyle());
            layoutExterno.Size = new Size(391, 117);
            layoutExterno.TabIndex = 0;
            // panelDados
            panelDados.AutoSize = true;
            panelDados.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            panelDados.BackColor = Color.White;
            panelDados.BorderStyle = BorderStyle.FixedSingle;
            panelDados.Controls.Add(tableLayoutPanel1);
            panelDados.Location = new Point(4, 4);
            panelDados.Margin = new Padding(0);
            panelDados.Name = "panelDados";
            panelDados.Padding = new Padding(10);
            panelDados.Size = new Size(383, 76);
            panelDados.TabIndex = 0;
            // tableLayoutPanel1
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Controls.Add(panelPeriodo, 1, 1);
            tableLayoutPanel1.Controls.Add(label3, 0, 0);
            tableLayoutPanel1.Controls.Add(label2, 0, 1);
            tableLayoutPanel1.Controls.Add(cbEmpresa, 1, 0);
            tableLayoutPanel1.Location = new Point(10, 10);
            tableLayoutPanel1.Margin = new Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Size = new Size(361, 54);
            tableLayoutPanel1.TabIndex = 0;
            // panelPeriodo
            panelPeriodo.AutoSize = true;
            panelPeriodo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            panelPeriodo.Controls.Add(tbDataInicial);
            panelPeriodo.Controls.Add(lbDivisaoDatas);
            panelPeriodo.Controls.Add(tbDataFinal);
            panelPeriodo.Location = new Point(67, 27);
            panelPeriodo.Margin = new Padding(0);
            panelPeriodo.Name = "panelPeriodo";
            panelPeriodo.Size = new Size(239, 27);
            panelPeriodo.TabIndex = 3;
            // panelBotoes
            panelBotoes.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            panelBotoes.Controls.Add(btCancelar);
            panelBotoes.Controls.Add(btExportar);
            panelBotoes.Location = new Point(4, 80);
            panelBotoes.Margin = new Padding(0);
            panelBotoes.Name = "panelBotoes";
            panelBotoes.Size = new Size(383, 33);
            panelBotoes.TabIndex = 1;
            // ExportacaoIRPFNasajonView
            AcceptButton = btExportar;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            CancelButton = btCancelar;
            ClientSize = new Size(391, 118);
            Controls.Add(layoutExterno);
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ExportacaoIRPFNasajonView";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "214 – Exportação de Lançamentos do IRPF - Layout Nasajon";
            Load += new EventHandler(exportacaoIRPFNasajonView_Load);
            ((ISupportInitialize)bindingSource).EndInit();
            layoutExterno.ResumeLayout(false);
            layoutExterno.PerformLayout();
            panelDados.ResumeLayout(false);
            panelDados.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            panelPeriodo.ResumeLayout(false);
            panelPeriodo.PerformLayout();
            panelBotoes.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
