/*
 * A Windows Forms child window that shows a diary report for a date range in an embedded web
 * browser, with the filter and options held in a LivroDiarioIRPFViewModel. The constructor builds
 * the controls first and then hands the view model this form. The view model drives the window
 * back through ExibeDiario, which loads a URL, and EditaModelo, which opens a modal editor.
 * Loading the form binds the controls to view-model properties, and each button, menu item or
 * shortcut key only forwards to a view-model method.
 */
using DataTransfer.DTO;
using GRBase.generico;
using GRBase.generico.Views;
using SOLLANEX.Interfaces;
using SOLLANEX.Properties;
using SOLLANEX.ViewModels;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SOLLANEX.Views
{
    public class LivroDiarioIRPFView : GenericFormChild, ILivroDiarioIRPFView
    {
        /// <summary>
        /// Created after InitializeComponent, so every control already exists when the view model
        /// receives this view.
        /// </summary>
        private readonly LivroDiarioIRPFViewModel viewModel;

        public bool ShowIcon;

        private IContainer components;
        private ToolStrip toolBar;
        private TableLayoutPanel layoutPanel;
        private TableLayoutPanel layoutPanel1;
        private ToolStripButton btAtualizar;
        private TableLayoutPanel layoutFiltro;
        private FlowLayoutPanel panelBotoesDoFiltro;
        private Button btAplicarFiltro;
        private Button btCancelarFiltro;
        private Label label3;
        private Label lbNomesDasEmpresas;
        private Label lbDataDeEntrada;
        private FlowLayoutPanel flowLayoutPanel1;
        private GRBase.components.DateTextBox tbDataInicial;
        private Label label1;
        private GRBase.components.DateTextBox tbDataFinal;
        private WebBrowser webBrowser;
        private Panel panelDados;
        private ToolStripDropDownButton btAlterarPreferencias;
        private ToolStripMenuItem miAlterarModeloDoTermoDeAbertura;
        private ToolStripMenuItem miAlterarModeloDoTermoDeEncerramento;
        private CheckBox ckIncluirTermosDeAberturaEEncerramento;

        public LivroDiarioIRPFView()
        {
            this.InitializeComponent();

            viewModel = new LivroDiarioIRPFViewModel(this);
        }

        /// <summary>
        /// Runs from view_Load, and adding a second binding for the same control property throws
        /// ArgumentException, so this must run only once. The date and checkbox bindings use
        /// formatting and OnPropertyChanged, so the view model gets each edit as it is made rather
        /// than on leaving the field.
        /// </summary>
        public override void AtribuiDataBindings()
        {
            //Label de seleção de empresas
            lbNomesDasEmpresas.DataBindings.Add("Text", viewModel, "NomesDasEmpresas");

            //Datas do filtro
            tbDataInicial.TextBox.DataBindings.Add("Text", viewModel, "DataInicial", true, DataSourceUpdateMode.OnPropertyChanged);
            tbDataFinal.TextBox.DataBindings.Add("Text", viewModel, "DataFinal", true, DataSourceUpdateMode.OnPropertyChanged);

            //Controle que habilita/desabilita exibição dos termos de abertura e encerramento
            ckIncluirTermosDeAberturaEEncerramento.DataBindings.Add("Checked", viewModel, "IncluirTermosDeAberturaEEncerramento", true, DataSourceUpdateMode.OnPropertyChanged);

            //Layout que contém os botões Aplicar filtro/Cancelar filtro
            panelBotoesDoFiltro.DataBindings.Add("Visible", viewModel, "IsBotoesDoFiltroVisiveis");
        }

        /// <summary>
        /// Reads the flag once, at call time; a later change to IsAlteracaoDeTermosHabilitada does
        /// not reach the button until this runs again.
        /// </summary>
        public override void AtribuiPermissoes()
        {
            // Habilita ou desabilita edição dos termos de abertura e encerramento
            btAlterarPreferencias.Enabled = viewModel.IsAlteracaoDeTermosHabilitada;
        }

        /// <summary>
        /// The Uri constructor throws UriFormatException for a malformed or relative URL, and
        /// setting Url starts navigation without waiting for the page to load.
        /// </summary>
        public void ExibeDiario(string url)
        {
            this.webBrowser.Url = new Uri(url);
        }

        /// <summary>
        /// ShowDialog blocks until the editor closes. The method returns true only for
        /// DialogResult.OK, and the using block disposes the dialog after that result is read.
        /// </summary>
        public bool EditaModelo(ModeloDeDocumentoDTO modelo, bool modoConsulta)
        {
            using (var edicao = new ModeloDeDocumentoView(modelo, modoConsulta))
            {
                edicao.ShowDialog();

                return edicao.DialogResult == DialogResult.OK;
            }
        }

        private void view_Load(object sender, System.EventArgs e)
        {
            this.AtribuiDataBindings();
        }

        private void btAtualizar_Click(object sender, System.EventArgs e)
        {
            viewModel.Atualiza();
        }

        /// <summary>
        /// Uses an as cast, so a sender that is not a Label would raise NullReferenceException;
        /// only lbNomesDasEmpresas is wired here.
        /// </summary>
        private void label_MouseEnter(object sender, System.EventArgs e)
        {
            (sender as Label).ForeColor = Color.Red;
            (sender as Label).Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Restores Blue, the colour InitializeComponent gives lbNomesDasEmpresas, so the link
        /// styling survives a hover.
        /// </summary>
        private void label_MouseLeave(object sender, System.EventArgs e)
        {
            (sender as Label).ForeColor = Color.Blue;
            (sender as Label).Cursor = Cursors.Default;
        }

        private void lbNomesDasEmpresas_Click(object sender, System.EventArgs e)
        {
            viewModel.SelecionaEmpresas();
        }

        private void btAplicarFiltro_Click(object sender, System.EventArgs e)
        {
            viewModel.AplicaFiltro();
        }

        private void btCancelarFiltro_Click(object sender, System.EventArgs e)
        {
            viewModel.CancelaFiltro();
        }

        private void miAlterarModeloDoTermoDeAbertura_Click(object sender, System.EventArgs e)
        {
            viewModel.AlteraModeloDoTermoDeAbertura();
        }

        private void miAlterarModeloDoTermoDeEncerramento_Click(object sender, System.EventArgs e)
        {
            viewModel.AlteraModeloDoTermoDeEncerramento();
        }

        /// <summary>
        /// KeyPreview is set, so the form sees these keys before the focused control does. F5
        /// reuses the refresh button's handler.
        /// </summary>
        private void view_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    Close();
                    break;
                case Keys.F5:
                    btAtualizar_Click(btAtualizar, e);
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on every container before configuration and resumed afterwards, so
        /// the nested tables are laid out once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LivroDiarioIRPFView));
            this.toolBar = new ToolStrip();
            this.btAtualizar = new ToolStripButton();
            this.btAlterarPreferencias = new ToolStripDropDownButton();
            this.miAlterarModeloDoTermoDeAbertura = new ToolStripMenuItem();
            this.miAlterarModeloDoTermoDeEncerramento = new ToolStripMenuItem();
            this.layoutPanel = new TableLayoutPanel();
            this.layoutPanel1 = new TableLayoutPanel();
            this.layoutFiltro = new TableLayoutPanel();
            this.label3 = new Label();
            this.lbNomesDasEmpresas = new Label();
            this.lbDataDeEntrada = new Label();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.tbDataInicial = new GRBase.components.DateTextBox();
            this.label1 = new Label();
            this.tbDataFinal = new GRBase.components.DateTextBox();
            this.panelBotoesDoFiltro = new FlowLayoutPanel();
            this.btAplicarFiltro = new Button();
            this.btCancelarFiltro = new Button();
            this.ckIncluirTermosDeAberturaEEncerramento = new CheckBox();
            this.panelDados = new Panel();
            this.webBrowser = new WebBrowser();
            this.toolBar.SuspendLayout();
            this.layoutPanel.SuspendLayout();
            this.layoutPanel1.SuspendLayout();
            this.layoutFiltro.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panelBotoesDoFiltro.SuspendLayout();
            this.panelDados.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.BackColor = Color.LightSteelBlue;
            this.toolBar.GripStyle = ToolStripGripStyle.Hidden;
            this.toolBar.ImageScalingSize = new Size(20, 20);
            this.toolBar.Items.AddRange(new ToolStripItem[] {
            this.btAtualizar,
            this.btAlterarPreferencias});
            this.toolBar.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolBar.Location = new Point(0, 0);
            this.toolBar.MinimumSize = new Size(0, 50);
            this.toolBar.Name = "toolBar";
            this.toolBar.Padding = new Padding(4);
            this.toolBar.RenderMode = ToolStripRenderMode.System;
            this.toolBar.RightToLeft = RightToLeft.No;
            this.toolBar.Size = new Size(1030, 50);
            this.toolBar.TabIndex = 3;
            this.toolBar.TabStop = true;
            // 
            // btAtualizar
            // 
            this.btAtualizar.Font = new Font("Segoe UI", 8.25F);
            this.btAtualizar.Image = ((Image)(resources.GetObject("btAtualizar.Image")));
            this.btAtualizar.ImageScaling = ToolStripItemImageScaling.None;
            this.btAtualizar.ImageTransparentColor = Color.Magenta;
            this.btAtualizar.Margin = new Padding(0, 1, 4, 0);
            this.btAtualizar.Name = "btAtualizar";
            this.btAtualizar.Size = new Size(56, 41);
            this.btAtualizar.Text = "Atualizar";
            this.btAtualizar.TextImageRelation = TextImageRelation.ImageAboveText;
            this.btAtualizar.Click += new System.EventHandler(this.btAtualizar_Click);
            // 
            // btAlterarPreferencias
            // 
            this.btAlterarPreferencias.DropDownItems.AddRange(new ToolStripItem[] {
            this.miAlterarModeloDoTermoDeAbertura,
            this.miAlterarModeloDoTermoDeEncerramento});
            this.btAlterarPreferencias.Font = new Font("Segoe UI", 8.25F);
            this.btAlterarPreferencias.Image = Resources.preferencias;
            this.btAlterarPreferencias.ImageScaling = ToolStripItemImageScaling.None;
            this.btAlterarPreferencias.ImageTransparentColor = Color.Magenta;
            this.btAlterarPreferencias.Margin = new Padding(0, 1, 4, 0);
            this.btAlterarPreferencias.Name = "btAlterarPreferencias";
            this.btAlterarPreferencias.Size = new Size(82, 41);
            this.btAlterarPreferencias.Text = "Preferências";
            this.btAlterarPreferencias.TextImageRelation = TextImageRelation.ImageAboveText;
            this.btAlterarPreferencias.ToolTipText = "Alterar preferências";
            // 
            // miAlterarModeloDoTermoDeAbertura
            // 
            this.miAlterarModeloDoTermoDeAbertura.Name = "miAlterarModeloDoTermoDeAbertura";
            this.miAlterarModeloDoTermoDeAbertura.Size = new Size(204, 22);
            this.miAlterarModeloDoTermoDeAbertura.Text = "Termo de abertura...";
            this.miAlterarModeloDoTermoDeAbertura.Click += new System.EventHandler(this.miAlterarModeloDoTermoDeAbertura_Click);
            // 
            // miAlterarModeloDoTermoDeEncerramento
            // 
            this.miAlterarModeloDoTermoDeEncerramento.Name = "miAlterarModeloDoTermoDeEncerramento";
            this.miAlterarModeloDoTermoDeEncerramento.Size = new Size(204, 22);
            this.miAlterarModeloDoTermoDeEncerramento.Text = "Termo de encerramento...";
            this.miAlterarModeloDoTermoDeEncerramento.Click += new System.EventHandler(this.miAlterarModeloDoTermoDeEncerramento_Click);
            // 
            // layoutPanel
            // 
            this.layoutPanel.BackColor = Color.WhiteSmoke;
            this.layoutPanel.ColumnCount = 1;
            this.layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.layoutPanel.Controls.Add(this.layoutPanel1, 0, 0);
            this.layoutPanel.Controls.Add(this.panelDados, 0, 1);
            this.layoutPanel.Dock = DockStyle.Fill;
            this.layoutPanel.Location = new Point(0, 50);
            this.layoutPanel.Name = "layoutPanel";
            this.layoutPanel.RowCount = 2;
            this.layoutPanel.RowStyles.Add(new RowStyle());
            this.layoutPanel.RowStyles.Add(new RowStyle());
            this.layoutPanel.Size = new Size(1030, 496);
            this.layoutPanel.TabIndex = 0;
            // 
            // layoutPanel1
            // 
            this.layoutPanel1.AutoSize = true;
            this.layoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.layoutPanel1.ColumnCount = 1;
            this.layoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.layoutPanel1.Controls.Add(this.layoutFiltro, 0, 0);
            this.layoutPanel1.Dock = DockStyle.Top;
            this.layoutPanel1.Location = new Point(10, 10);
            this.layoutPanel1.Margin = new Padding(10, 10, 10, 5);
            this.layoutPanel1.Name = "layoutPanel1";
            this.layoutPanel1.RowCount = 1;
            this.layoutPanel1.RowStyles.Add(new RowStyle());
            this.layoutPanel1.Size = new Size(1010, 85);
            this.layoutPanel1.TabIndex = 10;
            // 
            // layoutFiltro
            // 
            this.layoutFiltro.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.layoutFiltro.AutoSize = true;
            this.layoutFiltro.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.layoutFiltro.ColumnCount = 3;
            this.layoutFiltro.ColumnStyles.Add(new ColumnStyle());
            this.layoutFiltro.ColumnStyles.Add(new ColumnStyle());
            this.layoutFiltro.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 702F));
            this.layoutFiltro.Controls.Add(this.label3, 0, 0);
            this.layoutFiltro.Controls.Add(this.lbNomesDasEmpresas, 1, 0);
            this.layoutFiltro.Controls.Add(this.lbDataDeEntrada, 0, 1);
            this.layoutFiltro.Controls.Add(this.flowLayoutPanel1, 1, 1);
            this.layoutFiltro.Controls.Add(this.panelBotoesDoFiltro, 1, 2);
            this.layoutFiltro.Controls.Add(this.ckIncluirTermosDeAberturaEEncerramento, 2, 0);
            this.layoutFiltro.Location = new Point(0, 0);
            this.layoutFiltro.Margin = new Padding(0);
            this.layoutFiltro.Name = "layoutFiltro";
            this.layoutFiltro.RowCount = 3;
            this.layoutFiltro.RowStyles.Add(new RowStyle());
            this.layoutFiltro.RowStyles.Add(new RowStyle());
            this.layoutFiltro.RowStyles.Add(new RowStyle());
            this.layoutFiltro.Size = new Size(1010, 85);
            this.layoutFiltro.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.Anchor = AnchorStyles.Left;
            this.label3.AutoSize = true;
            this.label3.Location = new Point(3, 7);
            this.label3.Margin = new Padding(3, 7, 3, 7);
            this.label3.Name = "label3";
            this.label3.Size = new Size(52, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Empresa:";
            // 
            // lbNomesDasEmpresas
            // 
            this.lbNomesDasEmpresas.Anchor = AnchorStyles.Left;
            this.lbNomesDasEmpresas.AutoSize = true;
            this.lbNomesDasEmpresas.Font = new Font("Tahoma", 8.25F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
            this.lbNomesDasEmpresas.ForeColor = Color.Blue;
            this.lbNomesDasEmpresas.Location = new Point(61, 7);
            this.lbNomesDasEmpresas.Margin = new Padding(3, 7, 3, 7);
            this.lbNomesDasEmpresas.Name = "lbNomesDasEmpresas";
            this.lbNomesDasEmpresas.Size = new Size(111, 13);
            this.lbNomesDasEmpresas.TabIndex = 1;
            this.lbNomesDasEmpresas.Text = "lbNomesDasEmpresas";
            this.lbNomesDasEmpresas.Click += new System.EventHandler(this.lbNomesDasEmpresas_Click);
            this.lbNomesDasEmpresas.MouseEnter += new System.EventHandler(this.label_MouseEnter);
            this.lbNomesDasEmpresas.MouseLeave += new System.EventHandler(this.label_MouseLeave);
            // 
            // lbDataDeEntrada
            // 
            this.lbDataDeEntrada.Anchor = AnchorStyles.Left;
            this.lbDataDeEntrada.AutoSize = true;
            this.lbDataDeEntrada.ForeColor = Color.Black;
            this.lbDataDeEntrada.Location = new Point(3, 35);
            this.lbDataDeEntrada.Name = "lbDataDeEntrada";
            this.lbDataDeEntrada.Size = new Size(47, 13);
            this.lbDataDeEntrada.TabIndex = 2;
            this.lbDataDeEntrada.Text = "Período:";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.tbDataInicial);
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Controls.Add(this.tbDataFinal);
            this.flowLayoutPanel1.Location = new Point(58, 27);
            this.flowLayoutPanel1.Margin = new Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(255, 29);
            this.flowLayoutPanel1.TabIndex = 3;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // tbDataInicial
            // 
            this.tbDataInicial.Location = new Point(4, 4);
            this.tbDataInicial.Margin = new Padding(4);
            this.tbDataInicial.Name = "tbDataInicial";
            this.tbDataInicial.Size = new Size(104, 21);
            this.tbDataInicial.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(115, 8);
            this.label1.Name = "label1";
            this.label1.Size = new Size(25, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "  a  ";
            // 
            // tbDataFinal
            // 
            this.tbDataFinal.Location = new Point(147, 4);
            this.tbDataFinal.Margin = new Padding(4);
            this.tbDataFinal.Name = "tbDataFinal";
            this.tbDataFinal.Size = new Size(104, 21);
            this.tbDataFinal.TabIndex = 2;
            // 
            // panelBotoesDoFiltro
            // 
            this.panelBotoesDoFiltro.AutoSize = true;
            this.panelBotoesDoFiltro.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.panelBotoesDoFiltro.Controls.Add(this.btAplicarFiltro);
            this.panelBotoesDoFiltro.Controls.Add(this.btCancelarFiltro);
            this.panelBotoesDoFiltro.Location = new Point(58, 56);
            this.panelBotoesDoFiltro.Margin = new Padding(0);
            this.panelBotoesDoFiltro.Name = "panelBotoesDoFiltro";
            this.panelBotoesDoFiltro.Size = new Size(162, 29);
            this.panelBotoesDoFiltro.TabIndex = 6;
            this.panelBotoesDoFiltro.WrapContents = false;
            // 
            // btAplicarFiltro
            // 
            this.btAplicarFiltro.BackColor = SystemColors.MenuHighlight;
            this.btAplicarFiltro.FlatStyle = FlatStyle.Flat;
            this.btAplicarFiltro.ForeColor = Color.White;
            this.btAplicarFiltro.Location = new Point(3, 3);
            this.btAplicarFiltro.Name = "btAplicarFiltro";
            this.btAplicarFiltro.Size = new Size(75, 23);
            this.btAplicarFiltro.TabIndex = 1;
            this.btAplicarFiltro.Text = "Ok";
            this.btAplicarFiltro.UseVisualStyleBackColor = false;
            this.btAplicarFiltro.Click += new System.EventHandler(this.btAplicarFiltro_Click);
            // 
            // btCancelarFiltro
            // 
            this.btCancelarFiltro.BackColor = SystemColors.MenuHighlight;
            this.btCancelarFiltro.FlatStyle = FlatStyle.Flat;
            this.btCancelarFiltro.ForeColor = Color.White;
            this.btCancelarFiltro.Location = new Point(84, 3);
            this.btCancelarFiltro.Name = "btCancelarFiltro";
            this.btCancelarFiltro.Size = new Size(75, 23);
            this.btCancelarFiltro.TabIndex = 0;
            this.btCancelarFiltro.Text = "Cancelar";
            this.btCancelarFiltro.UseVisualStyleBackColor = false;
            this.btCancelarFiltro.Click += new System.EventHandler(this.btCancelarFiltro_Click);
            // 
            // ckIncluirTermosDeAberturaEEncerramento
            // 
            this.ckIncluirTermosDeAberturaEEncerramento.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.ckIncluirTermosDeAberturaEEncerramento.AutoSize = true;
            this.ckIncluirTermosDeAberturaEEncerramento.CheckAlign = ContentAlignment.MiddleRight;
            this.ckIncluirTermosDeAberturaEEncerramento.Location = new Point(782, 6);
            this.ckIncluirTermosDeAberturaEEncerramento.Margin = new Padding(3, 6, 3, 3);
            this.ckIncluirTermosDeAberturaEEncerramento.Name = "ckIncluirTermosDeAberturaEEncerramento";
            this.ckIncluirTermosDeAberturaEEncerramento.Size = new Size(230, 17);
            this.ckIncluirTermosDeAberturaEEncerramento.TabIndex = 5;
            this.ckIncluirTermosDeAberturaEEncerramento.Text = "Incluir termos de abertura e encerramento";
            this.ckIncluirTermosDeAberturaEEncerramento.UseVisualStyleBackColor = true;
            // 
            // panelDados
            // 
            this.panelDados.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.panelDados.BorderStyle = BorderStyle.FixedSingle;
            this.panelDados.Controls.Add(this.webBrowser);
            this.panelDados.Location = new Point(10, 110);
            this.panelDados.Margin = new Padding(10);
            this.panelDados.Name = "panelDados";
            this.panelDados.Size = new Size(1010, 395);
            this.panelDados.TabIndex = 11;
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = DockStyle.Fill;
            this.webBrowser.Location = new Point(0, 0);
            this.webBrowser.Margin = new Padding(0);
            this.webBrowser.MinimumSize = new Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new Size(1008, 393);
            this.webBrowser.TabIndex = 0;
            // 
            // LivroDiarioIRPFView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1030, 546);
            this.Controls.Add(this.layoutPanel);
            this.Controls.Add(this.toolBar);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "LivroDiarioIRPFView";
            this.ShowInTaskbar = false;
            this.Text = "189 - Livro diário para IRPF";
            this.Load += new System.EventHandler(this.view_Load);
            this.KeyDown += new KeyEventHandler(this.view_KeyDown);
            this.toolBar.ResumeLayout(false);
            this.toolBar.PerformLayout();
            this.layoutPanel.ResumeLayout(false);
            this.layoutPanel.PerformLayout();
            this.layoutPanel1.ResumeLayout(false);
            this.layoutPanel1.PerformLayout();
            this.layoutFiltro.ResumeLayout(false);
            this.layoutFiltro.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panelBotoesDoFiltro.ResumeLayout(false);
            this.panelDados.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
