namespace SOLLANEX.Views
{
    partial class LCDPRView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LCDPRView));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle21 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle22 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle23 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle24 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle25 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle26 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle27 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle28 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle29 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle30 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle31 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle32 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle33 = new System.Windows.Forms.DataGridViewCellStyle();
            this.grid = new System.Windows.Forms.DataGridView();
            this.IdLancamento = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DataReferencia = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NomeDaEmpresa = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IdMovimentacaoFinanceira = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NomeDoBanco = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NumeroDaContaCorrente = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NumeroDocumento = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NomeDoTipoDeDocumento = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DescricaoDoImovelRural = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Origem = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Historico = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IdClienteFornecedor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IdPartic = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NomeDoClienteFornecedor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TipoLanc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ValorEntrada = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ValorSaida = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Saldo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.toolBar = new System.Windows.Forms.ToolStrip();
            this.btAlterar = new System.Windows.Forms.ToolStripButton();
            this.btExcluir = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btConsultarLancamentosContabeis = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btFiltrar = new System.Windows.Forms.ToolStripDropDownButton();
            this.btAtualizar = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.mnExportarParaExcel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnExportarParaPdf = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.miExportarParaTextoLayoutRFB = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btMaisAcoes = new System.Windows.Forms.ToolStripDropDownButton();
            this.miVincularClienteFornecedor = new System.Windows.Forms.ToolStripMenuItem();
            this.miVincularImovelRural = new System.Windows.Forms.ToolStripMenuItem();
            this.miAtribuirTipoDeDocumento = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.mnSelecionarColunas = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.miEditarArquivo = new System.Windows.Forms.ToolStripMenuItem();
            this.layoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panelFiltros = new System.Windows.Forms.FlowLayoutPanel();
            this.lbEmpresas = new GRBase.components.FilterButton();
            this.lbAbrangencia = new GRBase.components.FilterButton();
            this.lbPeriodo = new GRBase.components.FilterButton();
            this.panelBotoesDoFiltro = new System.Windows.Forms.FlowLayoutPanel();
            this.btAplicarFiltro = new System.Windows.Forms.Button();
            this.btCancelarFiltro = new System.Windows.Forms.Button();
            this.tbLocalizar = new System.Windows.Forms.TextBox();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.openDialog = new System.Windows.Forms.OpenFileDialog();
            this.miExportarParaExcelLayoutAlterData = new System.Windows.Forms.ToolStripMenuItem();
            this.saveDialog = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.toolBar.SuspendLayout();
            this.layoutPanel.SuspendLayout();
            this.panelFiltros.SuspendLayout();
            this.panelBotoesDoFiltro.SuspendLayout();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToResizeRows = false;
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grid.AutoGenerateColumns = false;
            this.grid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.grid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.grid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleVertical;
            this.grid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle19.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle19.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle19.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle19.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle19.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle19.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle19;
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IdLancamento,
            this.DataReferencia,
            this.NomeDaEmpresa,
            this.IdMovimentacaoFinanceira,
            this.NomeDoBanco,
            this.NumeroDaContaCorrente,
            this.NumeroDocumento,
            this.NomeDoTipoDeDocumento,
            this.DescricaoDoImovelRural,
            this.Origem,
            this.Historico,
            this.IdClienteFornecedor,
            this.IdPartic,
            this.NomeDoClienteFornecedor,
            this.TipoLanc,
            this.ValorEntrada,
            this.ValorSaida,
            this.Saldo});
            this.grid.DataSource = this.bindingSource;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.MenuHighlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grid.DefaultCellStyle = dataGridViewCellStyle1;
            this.grid.GridColor = System.Drawing.SystemColors.ControlLight;
            this.grid.Location = new System.Drawing.Point(3, 33);
            this.grid.Name = "grid";
            this.grid.ReadOnly = true;
            dataGridViewCellStyle20.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle20.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle20.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle20.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle20.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle20.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid.RowHeadersDefaultCellStyle = dataGridViewCellStyle20;
            this.grid.RowHeadersVisible = false;
            this.grid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.grid.RowTemplate.Height = 18;
            this.grid.RowTemplate.ReadOnly = true;
            this.grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grid.ShowEditingIcon = false;
            this.grid.Size = new System.Drawing.Size(978, 577);
            this.grid.StandardTab = true;
            this.grid.TabIndex = 8;
            this.grid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grid_CellDoubleClick);
            this.grid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.grid_KeyDown);
            // 
            // IdLancamento
            // 
            this.IdLancamento.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.IdLancamento.DataPropertyName = "IdLancamento";
            dataGridViewCellStyle21.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle21.Format = "#";
            this.IdLancamento.DefaultCellStyle = dataGridViewCellStyle21;
            this.IdLancamento.HeaderText = "Lanc.";
            this.IdLancamento.Name = "IdLancamento";
            this.IdLancamento.ReadOnly = true;
            this.IdLancamento.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.IdLancamento.Width = 70;
            // 
            // DataReferencia
            // 
            this.DataReferencia.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.DataReferencia.DataPropertyName = "DataReferencia";
            dataGridViewCellStyle22.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle22.Format = "dd/MM/yyyy";
            this.DataReferencia.DefaultCellStyle = dataGridViewCellStyle22;
            this.DataReferencia.HeaderText = "Data";
            this.DataReferencia.Name = "DataReferencia";
            this.DataReferencia.ReadOnly = true;
            this.DataReferencia.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.DataReferencia.Width = 80;
            // 
            // NomeDaEmpresa
            // 
            this.NomeDaEmpresa.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.NomeDaEmpresa.DataPropertyName = "NomeDaEmpresa";
            dataGridViewCellStyle23.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.NomeDaEmpresa.DefaultCellStyle = dataGridViewCellStyle23;
            this.NomeDaEmpresa.HeaderText = "Pagador/Recebedor";
            this.NomeDaEmpresa.Name = "NomeDaEmpresa";
            this.NomeDaEmpresa.ReadOnly = true;
            this.NomeDaEmpresa.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.NomeDaEmpresa.Width = 109;
            // 
            // IdMovimentacaoFinanceira
            // 
            this.IdMovimentacaoFinanceira.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.IdMovimentacaoFinanceira.DataPropertyName = "IdMovimentacaoFinanceira";
            dataGridViewCellStyle24.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle24.Format = "#";
            this.IdMovimentacaoFinanceira.DefaultCellStyle = dataGridViewCellStyle24;
            this.IdMovimentacaoFinanceira.HeaderText = "Movimento";
            this.IdMovimentacaoFinanceira.Name = "IdMovimentacaoFinanceira";
            this.IdMovimentacaoFinanceira.ReadOnly = true;
            this.IdMovimentacaoFinanceira.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.IdMovimentacaoFinanceira.Width = 80;
            // 
            // NomeDoBanco
            // 
            this.NomeDoBanco.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.NomeDoBanco.DataPropertyName = "NomeDoBanco";
            dataGridViewCellStyle25.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.NomeDoBanco.DefaultCellStyle = dataGridViewCellStyle25;
            this.NomeDoBanco.HeaderText = "Banco";
            this.NomeDoBanco.Name = "NomeDoBanco";
            this.NomeDoBanco.ReadOnly = true;
            this.NomeDoBanco.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.NomeDoBanco.Width = 42;
            // 
            // NumeroDaContaCorrente
            // 
            this.NumeroDaContaCorrente.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.NumeroDaContaCorrente.DataPropertyName = "NumeroDaContaCorrente";
            dataGridViewCellStyle26.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.NumeroDaContaCorrente.DefaultCellStyle = dataGridViewCellStyle26;
            this.NumeroDaContaCorrente.HeaderText = "Conta_Corrente";
            this.NumeroDaContaCorrente.Name = "NumeroDaContaCorrente";
            this.NumeroDaContaCorrente.ReadOnly = true;
            this.NumeroDaContaCorrente.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // NumeroDocumento
            // 
            this.NumeroDocumento.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.NumeroDocumento.DataPropertyName = "NumeroDocumento";
            dataGridViewCellStyle27.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.NumeroDocumento.DefaultCellStyle = dataGridViewCellStyle27;
            this.NumeroDocumento.HeaderText = "Numero_Documento";
            this.NumeroDocumento.Name = "NumeroDocumento";
            this.NumeroDocumento.ReadOnly = true;
            this.NumeroDocumento.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.NumeroDocumento.Width = 110;
            // 
            // NomeDoTipoDeDocumento
            // 
            this.NomeDoTipoDeDocumento.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.NomeDoTipoDeDocumento.DataPropertyName = "NomeDoTipoDeDocumento";
            dataGridViewCellStyle28.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.NomeDoTipoDeDocumento.DefaultCellStyle = dataGridViewCellStyle28;
            this.NomeDoTipoDeDocumento.HeaderText = "Tipo_Documento";
            this.NomeDoTipoDeDocumento.Name = "NomeDoTipoDeDocumento";
            this.NomeDoTipoDeDocumento.ReadOnly = true;
            this.NomeDoTipoDeDocumento.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DescricaoDoImovelRural
            // 
            this.DescricaoDoImovelRural.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DescricaoDoImovelRural.DataPropertyName = "DescricaoDoImovelRural";
            dataGridViewCellStyle29.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.DescricaoDoImovelRural.DefaultCellStyle = dataGridViewCellStyle29;
            this.DescricaoDoImovelRural.HeaderText = "Imóvel";
            this.DescricaoDoImovelRural.Name = "DescricaoDoImovelRural";
            this.DescricaoDoImovelRural.ReadOnly = true;
            this.DescricaoDoImovelRural.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.DescricaoDoImovelRural.Width = 45;
            // 
            // Origem
            // 
            this.Origem.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Origem.DataPropertyName = "Origem";
            dataGridViewCellStyle30.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.Origem.DefaultCellStyle = dataGridViewCellStyle30;
            this.Origem.HeaderText = "Origem";
            this.Origem.Name = "Origem";
            this.Origem.ReadOnly = true;
            this.Origem.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Origem.Width = 130;
            // 
            // Historico
            // 
            this.Historico.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.Historico.DataPropertyName = "Historico";
            dataGridViewCellStyle31.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.Historico.DefaultCellStyle = dataGridViewCellStyle31;
            this.Historico.HeaderText = "Histórico";
            this.Historico.Name = "Historico";
            this.Historico.ReadOnly = true;
            this.Historico.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Historico.Width = 54;
            // 
            // IdClienteFornecedor
            // 
            this.IdClienteFornecedor.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.IdClienteFornecedor.DataPropertyName = "IdClienteFornecedor";
            dataGridViewCellStyle32.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle32.Format = "#";
            this.IdClienteFornecedor.DefaultCellStyle = dataGridViewCellStyle32;
            this.IdClienteFornecedor.HeaderText = "Cliente/_Fornecedor";
            this.IdClienteFornecedor.Name = "IdClienteFornecedor";
            this.IdClienteFornecedor.ReadOnly = true;
            this.IdClienteFornecedor.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // IdPartic
            // 
            this.IdPartic.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.IdPartic.DataPropertyName = "IdPartic";
            dataGridViewCellStyle33.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.IdPartic.DefaultCellStyle = dataGridViewCellStyle33;
            this.IdPartic.HeaderText = "CNPJ/CPF";
            this.IdPartic.Name = "IdPartic";
            this.IdPartic.ReadOnly = true;
            this.IdPartic.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.IdPartic.Width = 110;
            // 
            // NomeDoClienteFornecedor
            // 
            this.NomeDoClienteFornecedor.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.NomeDoClienteFornecedor.DataPropertyName = "NomeDoClienteFornecedor";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.NomeDoClienteFornecedor.DefaultCellStyle = dataGridViewCellStyle3;
            this.NomeDoClienteFornecedor.HeaderText = "Nome";
            this.NomeDoClienteFornecedor.Name = "NomeDoClienteFornecedor";
            this.NomeDoClienteFornecedor.ReadOnly = true;
            this.NomeDoClienteFornecedor.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.NomeDoClienteFornecedor.Width = 40;
            // 
            // TipoLanc
            // 
            this.TipoLanc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.TipoLanc.DataPropertyName = "TipoLanc";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.Format = "#";
            this.TipoLanc.DefaultCellStyle = dataGridViewCellStyle4;
            this.TipoLanc.HeaderText = "Tipo_Lanc.";
            this.TipoLanc.Name = "TipoLanc";
            this.TipoLanc.ReadOnly = true;
            this.TipoLanc.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.TipoLanc.Width = 60;
            // 
            // ValorEntrada
            // 
            this.ValorEntrada.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ValorEntrada.DataPropertyName = "ValorEntrada";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle5.Format = "#,##0.00";
            this.ValorEntrada.DefaultCellStyle = dataGridViewCellStyle5;
            this.ValorEntrada.HeaderText = "Valor Entrada";
            this.ValorEntrada.Name = "ValorEntrada";
            this.ValorEntrada.ReadOnly = true;
            this.ValorEntrada.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ValorEntrada.Width = 110;
            // 
            // ValorSaida
            // 
            this.ValorSaida.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ValorSaida.DataPropertyName = "ValorSaida";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle6.Format = "#,##0.00";
            this.ValorSaida.DefaultCellStyle = dataGridViewCellStyle6;
            this.ValorSaida.HeaderText = "Valor Saída";
            this.ValorSaida.Name = "ValorSaida";
            this.ValorSaida.ReadOnly = true;
            this.ValorSaida.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ValorSaida.Width = 110;
            // 
            // Saldo
            // 
            this.Saldo.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Saldo.DataPropertyName = "Saldo";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle7.Format = "#,##0.00";
            this.Saldo.DefaultCellStyle = dataGridViewCellStyle7;
            this.Saldo.HeaderText = "Saldo";
            this.Saldo.Name = "Saldo";
            this.Saldo.ReadOnly = true;
            this.Saldo.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Saldo.Width = 110;
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(SOLLANEX.ViewModels.LCDPRViewModel.ItemVM);
            // 
            // toolBar
            // 
            this.toolBar.BackColor = System.Drawing.Color.LightSteelBlue;
            this.toolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btAlterar,
            this.btExcluir,
            this.toolStripSeparator3,
            this.btConsultarLancamentosContabeis,
            this.toolStripSeparator4,
            this.btFiltrar,
            this.btAtualizar,
            this.toolStripSeparator2,
            this.toolStripDropDownButton1,
            this.toolStripSeparator1,
            this.btMaisAcoes});
            this.toolBar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolBar.Location = new System.Drawing.Point(0, 0);
            this.toolBar.MinimumSize = new System.Drawing.Size(0, 50);
            this.toolBar.Name = "toolBar";
            this.toolBar.Padding = new System.Windows.Forms.Padding(4);
            this.toolBar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolBar.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.toolBar.Size = new System.Drawing.Size(984, 50);
            this.toolBar.TabIndex = 4;
            this.toolBar.TabStop = true;
            // 
            // btAlterar
            // 
            this.btAlterar.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btAlterar.Image = global::SOLLANEX.Properties.Resources.page_white_edit;
            this.btAlterar.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btAlterar.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btAlterar.Margin = new System.Windows.Forms.Padding(2);
            this.btAlterar.Name = "btAlterar";
            this.btAlterar.Size = new System.Drawing.Size(45, 38);
            this.btAlterar.Text = "Alterar";
            this.btAlterar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btAlterar.ToolTipText = "Alterar (F2)";
            this.btAlterar.Click += new System.EventHandler(this.btAlterar_Click);
            // 
            // btExcluir
            // 
            this.btExcluir.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btExcluir.Image = global::SOLLANEX.Properties.Resources.page_white_delete;
            this.btExcluir.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btExcluir.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btExcluir.Margin = new System.Windows.Forms.Padding(2);
            this.btExcluir.Name = "btExcluir";
            this.btExcluir.Size = new System.Drawing.Size(44, 38);
            this.btExcluir.Text = "Excluir";
            this.btExcluir.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btExcluir.ToolTipText = "Excluir (Del)";
            this.btExcluir.Click += new System.EventHandler(this.btExcluir_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Margin = new System.Windows.Forms.Padding(2);
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 38);
            // 
            // btConsultarLancamentosContabeis
            // 
            this.btConsultarLancamentosContabeis.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btConsultarLancamentosContabeis.Image = global::SOLLANEX.Properties.Resources.application_form_magnify;
            this.btConsultarLancamentosContabeis.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btConsultarLancamentosContabeis.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btConsultarLancamentosContabeis.Margin = new System.Windows.Forms.Padding(2);
            this.btConsultarLancamentosContabeis.Name = "btConsultarLancamentosContabeis";
            this.btConsultarLancamentosContabeis.Size = new System.Drawing.Size(102, 38);
            this.btConsultarLancamentosContabeis.Text = "Consultar Origem";
            this.btConsultarLancamentosContabeis.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btConsultarLancamentosContabeis.Click += new System.EventHandler(this.btConsultarLancamento_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Margin = new System.Windows.Forms.Padding(2);
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 38);
            // 
            // btFiltrar
            // 
            this.btFiltrar.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btFiltrar.Image = ((System.Drawing.Image)(resources.GetObject("btFiltrar.Image")));
            this.btFiltrar.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btFiltrar.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btFiltrar.Margin = new System.Windows.Forms.Padding(2);
            this.btFiltrar.Name = "btFiltrar";
            this.btFiltrar.Size = new System.Drawing.Size(50, 38);
            this.btFiltrar.Text = "Filtrar";
            this.btFiltrar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btFiltrar.ToolTipText = "Filtrar";
            this.btFiltrar.DropDownOpening += new System.EventHandler(this.btFiltrar_DropDownOpening);
            this.btFiltrar.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.btFiltrar_DropDownItemClicked);
            // 
            // btAtualizar
            // 
            this.btAtualizar.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btAtualizar.Image = ((System.Drawing.Image)(resources.GetObject("btAtualizar.Image")));
            this.btAtualizar.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btAtualizar.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btAtualizar.Margin = new System.Windows.Forms.Padding(2);
            this.btAtualizar.Name = "btAtualizar";
            this.btAtualizar.Size = new System.Drawing.Size(56, 38);
            this.btAtualizar.Text = "Atualizar";
            this.btAtualizar.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btAtualizar.ToolTipText = "Atualizar (F5)";
            this.btAtualizar.Click += new System.EventHandler(this.btAtualizar_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Margin = new System.Windows.Forms.Padding(2);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 38);
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnExportarParaExcel,
            this.mnExportarParaPdf,
            this.toolStripMenuItem2,
            this.miExportarParaTextoLayoutRFB,
            this.miExportarParaExcelLayoutAlterData});
            this.toolStripDropDownButton1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripDropDownButton1.Image = global::SOLLANEX.Properties.Resources.baseline_get_app_black_18dp;
            this.toolStripDropDownButton1.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton1.Margin = new System.Windows.Forms.Padding(2);
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(63, 38);
            this.toolStripDropDownButton1.Text = "Exportar";
            this.toolStripDropDownButton1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // mnExportarParaExcel
            // 
            this.mnExportarParaExcel.Image = global::SOLLANEX.Properties.Resources.page_white_excel;
            this.mnExportarParaExcel.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mnExportarParaExcel.Name = "mnExportarParaExcel";
            this.mnExportarParaExcel.ShortcutKeys = System.Windows.Forms.Keys.F6;
            this.mnExportarParaExcel.Size = new System.Drawing.Size(235, 22);
            this.mnExportarParaExcel.Text = "Excel";
            this.mnExportarParaExcel.Click += new System.EventHandler(this.mnExportarParaExcel_Click);
            // 
            // mnExportarParaPdf
            // 
            this.mnExportarParaPdf.Image = global::SOLLANEX.Properties.Resources.page_white_acrobat;
            this.mnExportarParaPdf.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mnExportarParaPdf.Name = "mnExportarParaPdf";
            this.mnExportarParaPdf.ShortcutKeys = System.Windows.Forms.Keys.F7;
            this.mnExportarParaPdf.Size = new System.Drawing.Size(235, 22);
            this.mnExportarParaPdf.Text = "Pdf";
            this.mnExportarParaPdf.Click += new System.EventHandler(this.mnExportarParaPdf_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(232, 6);
            // 
            // miExportarParaTextoLayoutRFB
            // 
            this.miExportarParaTextoLayoutRFB.Image = global::SOLLANEX.Properties.Resources.page_white_text;
            this.miExportarParaTextoLayoutRFB.Name = "miExportarParaTextoLayoutRFB";
            this.miExportarParaTextoLayoutRFB.Size = new System.Drawing.Size(235, 22);
            this.miExportarParaTextoLayoutRFB.Text = "Texto - Layout Receita Federal...";
            this.miExportarParaTextoLayoutRFB.Click += new System.EventHandler(this.miExportarParaTextoLayoutRFB_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Margin = new System.Windows.Forms.Padding(2);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 38);
            // 
            // btMaisAcoes
            // 
            this.btMaisAcoes.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miVincularClienteFornecedor,
            this.miVincularImovelRural,
            this.miAtribuirTipoDeDocumento,
            this.toolStripMenuItem7,
            this.mnSelecionarColunas,
            this.toolStripMenuItem1,
            this.miEditarArquivo});
            this.btMaisAcoes.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btMaisAcoes.Image = global::SOLLANEX.Properties.Resources.baseline_menu_black_18dp;
            this.btMaisAcoes.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btMaisAcoes.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btMaisAcoes.Margin = new System.Windows.Forms.Padding(2);
            this.btMaisAcoes.Name = "btMaisAcoes";
            this.btMaisAcoes.Size = new System.Drawing.Size(77, 38);
            this.btMaisAcoes.Text = "Mais Ações";
            this.btMaisAcoes.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // miVincularClienteFornecedor
            // 
            this.miVincularClienteFornecedor.Image = global::SOLLANEX.Properties.Resources.link_add;
            this.miVincularClienteFornecedor.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.miVincularClienteFornecedor.Name = "miVincularClienteFornecedor";
            this.miVincularClienteFornecedor.ShortcutKeys = System.Windows.Forms.Keys.F3;
            this.miVincularClienteFornecedor.Size = new System.Drawing.Size(243, 22);
            this.miVincularClienteFornecedor.Text = "Vincular cliente/fornecedor...";
            this.miVincularClienteFornecedor.Click += new System.EventHandler(this.miVincularClienteFornecedor_Click);
            // 
            // miVincularImovelRural
            // 
            this.miVincularImovelRural.Image = global::SOLLANEX.Properties.Resources.page_white_link;
            this.miVincularImovelRural.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.miVincularImovelRural.Name = "miVincularImovelRural";
            this.miVincularImovelRural.ShortcutKeys = System.Windows.Forms.Keys.F4;
            this.miVincularImovelRural.Size = new System.Drawing.Size(243, 22);
            this.miVincularImovelRural.Text = "Vincular imóvel...";
            this.miVincularImovelRural.Click += new System.EventHandler(this.miVincularImovelRural_Click);
            // 
            // miAtribuirTipoDeDocumento
            // 
            this.miAtribuirTipoDeDocumento.Image = global::SOLLANEX.Properties.Resources.page_white_star;
            this.miAtribuirTipoDeDocumento.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.miAtribuirTipoDeDocumento.Name = "miAtribuirTipoDeDocumento";
            this.miAtribuirTipoDeDocumento.ShortcutKeys = System.Windows.Forms.Keys.F8;
            this.miAtribuirTipoDeDocumento.Size = new System.Drawing.Size(243, 22);
            this.miAtribuirTipoDeDocumento.Text = "Atribuir tipo de documento...";
            this.miAtribuirTipoDeDocumento.Click += new System.EventHandler(this.miAtribuirTipoDeDocumento_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(240, 6);
            // 
            // mnSelecionarColunas
            // 
            this.mnSelecionarColunas.Image = global::SOLLANEX.Properties.Resources.text_columns;
            this.mnSelecionarColunas.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mnSelecionarColunas.Name = "mnSelecionarColunas";
            this.mnSelecionarColunas.Size = new System.Drawing.Size(243, 22);
            this.mnSelecionarColunas.Text = "Selecionar colunas...";
            this.mnSelecionarColunas.Click += new System.EventHandler(this.mnSelecionarColunas_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(240, 6);
            // 
            // miEditarArquivo
            // 
            this.miEditarArquivo.Image = global::SOLLANEX.Properties.Resources.table_edit;
            this.miEditarArquivo.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.miEditarArquivo.Name = "miEditarArquivo";
            this.miEditarArquivo.Size = new System.Drawing.Size(243, 22);
            this.miEditarArquivo.Text = "Editar arquivo...";
            this.miEditarArquivo.Click += new System.EventHandler(this.miEditarArquivo_Click);
            // 
            // layoutPanel
            // 
            this.layoutPanel.AutoSize = true;
            this.layoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.layoutPanel.ColumnCount = 1;
            this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.layoutPanel.Controls.Add(this.panelFiltros, 0, 0);
            this.layoutPanel.Controls.Add(this.grid, 0, 1);
            this.layoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutPanel.Location = new System.Drawing.Point(0, 50);
            this.layoutPanel.Name = "layoutPanel";
            this.layoutPanel.RowCount = 2;
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.layoutPanel.Size = new System.Drawing.Size(984, 613);
            this.layoutPanel.TabIndex = 10;
            // 
            // panelFiltros
            // 
            this.panelFiltros.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelFiltros.AutoSize = true;
            this.panelFiltros.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelFiltros.Controls.Add(this.lbEmpresas);
            this.panelFiltros.Controls.Add(this.lbAbrangencia);
            this.panelFiltros.Controls.Add(this.lbPeriodo);
            this.panelFiltros.Controls.Add(this.panelBotoesDoFiltro);
            this.panelFiltros.Location = new System.Drawing.Point(0, 0);
            this.panelFiltros.Margin = new System.Windows.Forms.Padding(0);
            this.panelFiltros.Name = "panelFiltros";
            this.panelFiltros.Size = new System.Drawing.Size(984, 30);
            this.panelFiltros.TabIndex = 6;
            // 
            // lbEmpresas
            // 
            this.lbEmpresas.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbEmpresas.AutoSize = true;
            this.lbEmpresas.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.lbEmpresas.Location = new System.Drawing.Point(0, 0);
            this.lbEmpresas.Margin = new System.Windows.Forms.Padding(0);
            this.lbEmpresas.Name = "lbEmpresas";
            this.lbEmpresas.Size = new System.Drawing.Size(73, 30);
            this.lbEmpresas.TabIndex = 15;
            this.lbEmpresas.TextClick += new GRBase.components.FilterButton.TextClickHandler(this.lbEmpresa_TextClick);
            // 
            // lbAbrangencia
            // 
            this.lbAbrangencia.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbAbrangencia.AutoSize = true;
            this.lbAbrangencia.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.lbAbrangencia.Location = new System.Drawing.Point(73, 0);
            this.lbAbrangencia.Margin = new System.Windows.Forms.Padding(0);
            this.lbAbrangencia.Name = "lbAbrangencia";
            this.lbAbrangencia.Size = new System.Drawing.Size(73, 30);
            this.lbAbrangencia.TabIndex = 16;
            this.lbAbrangencia.TextClick += new GRBase.components.FilterButton.TextClickHandler(this.lbAbrangencia_TextClick);
            // 
            // lbPeriodo
            // 
            this.lbPeriodo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbPeriodo.AutoSize = true;
            this.lbPeriodo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.lbPeriodo.Location = new System.Drawing.Point(146, 0);
            this.lbPeriodo.Margin = new System.Windows.Forms.Padding(0);
            this.lbPeriodo.Name = "lbPeriodo";
            this.lbPeriodo.Size = new System.Drawing.Size(73, 30);
            this.lbPeriodo.TabIndex = 13;
            this.lbPeriodo.TextClick += new GRBase.components.FilterButton.TextClickHandler(this.lbPeriodo_TextClick);
            // 
            // panelBotoesDoFiltro
            // 
            this.panelBotoesDoFiltro.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.panelBotoesDoFiltro.AutoSize = true;
            this.panelBotoesDoFiltro.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelBotoesDoFiltro.Controls.Add(this.btAplicarFiltro);
            this.panelBotoesDoFiltro.Controls.Add(this.btCancelarFiltro);
            this.panelBotoesDoFiltro.Location = new System.Drawing.Point(219, 0);
            this.panelBotoesDoFiltro.Margin = new System.Windows.Forms.Padding(0);
            this.panelBotoesDoFiltro.Name = "panelBotoesDoFiltro";
            this.panelBotoesDoFiltro.Size = new System.Drawing.Size(117, 29);
            this.panelBotoesDoFiltro.TabIndex = 4;
            this.panelBotoesDoFiltro.WrapContents = false;
            // 
            // btAplicarFiltro
            // 
            this.btAplicarFiltro.BackColor = System.Drawing.SystemColors.MenuHighlight;
            this.btAplicarFiltro.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btAplicarFiltro.ForeColor = System.Drawing.Color.White;
            this.btAplicarFiltro.Location = new System.Drawing.Point(3, 3);
            this.btAplicarFiltro.Margin = new System.Windows.Forms.Padding(3, 3, 1, 3);
            this.btAplicarFiltro.Name = "btAplicarFiltro";
            this.btAplicarFiltro.Size = new System.Drawing.Size(49, 23);
            this.btAplicarFiltro.TabIndex = 0;
            this.btAplicarFiltro.Text = "Ok";
            this.btAplicarFiltro.UseVisualStyleBackColor = false;
            this.btAplicarFiltro.Click += new System.EventHandler(this.btAplicarFiltro_Click);
            // 
            // btCancelarFiltro
            // 
            this.btCancelarFiltro.BackColor = System.Drawing.SystemColors.MenuHighlight;
            this.btCancelarFiltro.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btCancelarFiltro.ForeColor = System.Drawing.Color.White;
            this.btCancelarFiltro.Location = new System.Drawing.Point(54, 3);
            this.btCancelarFiltro.Margin = new System.Windows.Forms.Padding(1, 3, 3, 3);
            this.btCancelarFiltro.Name = "btCancelarFiltro";
            this.btCancelarFiltro.Size = new System.Drawing.Size(60, 23);
            this.btCancelarFiltro.TabIndex = 1;
            this.btCancelarFiltro.Text = "Cancelar";
            this.btCancelarFiltro.UseVisualStyleBackColor = false;
            this.btCancelarFiltro.Click += new System.EventHandler(this.btCancelarFiltro_Click);
            // 
            // tbLocalizar
            // 
            this.tbLocalizar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tbLocalizar.Location = new System.Drawing.Point(721, 15);
            this.tbLocalizar.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.tbLocalizar.Name = "tbLocalizar";
            this.tbLocalizar.Size = new System.Drawing.Size(261, 21);
            this.tbLocalizar.TabIndex = 17;
            this.tbLocalizar.TabStop = false;
            this.tbLocalizar.TextChanged += new System.EventHandler(this.tbLocalizar_TextChanged);
            this.tbLocalizar.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbLocalizar_KeyDown);
            // 
            // timer
            // 
            this.timer.Interval = 700;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "filter.png");
            // 
            // openDialog
            // 
            this.openDialog.Filter = "TXT Arquivos (.txt)|*.txt";
            // 
            // miExportarParaExcelLayoutAlterData
            // 
            this.miExportarParaExcelLayoutAlterData.Image = global::SOLLANEX.Properties.Resources.page_white_excel;
            this.miExportarParaExcelLayoutAlterData.Name = "miExportarParaExcelLayoutAlterData";
            this.miExportarParaExcelLayoutAlterData.Size = new System.Drawing.Size(235, 22);
            this.miExportarParaExcelLayoutAlterData.Text = "Excel - Layout Alter Data";
            this.miExportarParaExcelLayoutAlterData.Click += new System.EventHandler(this.miExportarParaExcelLayoutAlterData_Click);
            // 
            // saveDialog
            // 
            this.saveDialog.DefaultExt = "txt";
            this.saveDialog.Filter = "Arquivos de texto  (*.txt) |*.txt";
            this.saveDialog.RestoreDirectory = true;
            this.saveDialog.Title = "Salvar LCDPR";
            // 
            // LCDPRView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 663);
            this.Controls.Add(this.layoutPanel);
            this.Controls.Add(this.tbLocalizar);
            this.Controls.Add(this.toolBar);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "LCDPRView";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "233 - LCDPR - Livro caixa digital do produtor rural";
            this.Load += new System.EventHandler(this.view_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.toolBar.ResumeLayout(false);
            this.toolBar.PerformLayout();
            this.layoutPanel.ResumeLayout(false);
            this.layoutPanel.PerformLayout();
            this.panelFiltros.ResumeLayout(false);
            this.panelFiltros.PerformLayout();
            this.panelBotoesDoFiltro.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStrip toolBar;
        private System.Windows.Forms.DataGridView grid;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.ToolStripButton btAtualizar;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.TableLayoutPanel layoutPanel;
        private System.Windows.Forms.FlowLayoutPanel panelFiltros;
        private GRBase.components.FilterButton lbEmpresas;
        private GRBase.components.FilterButton lbPeriodo;
        private System.Windows.Forms.FlowLayoutPanel panelBotoesDoFiltro;
        private System.Windows.Forms.Button btAplicarFiltro;
        private System.Windows.Forms.Button btCancelarFiltro;
        private System.Windows.Forms.TextBox tbLocalizar;
        private System.Windows.Forms.Timer timer;
        private GRBase.components.FilterButton lbAbrangencia;
        private System.Windows.Forms.DataGridViewTextBoxColumn IdLancamento;
        private System.Windows.Forms.DataGridViewTextBoxColumn DataReferencia;
        private System.Windows.Forms.DataGridViewTextBoxColumn NomeDaEmpresa;
        private System.Windows.Forms.DataGridViewTextBoxColumn IdMovimentacaoFinanceira;
        private System.Windows.Forms.DataGridViewTextBoxColumn NomeDoBanco;
        private System.Windows.Forms.DataGridViewTextBoxColumn NumeroDaContaCorrente;
        private System.Windows.Forms.DataGridViewTextBoxColumn NumeroDocumento;
        private System.Windows.Forms.DataGridViewTextBoxColumn NomeDoTipoDeDocumento;
        private System.Windows.Forms.DataGridViewTextBoxColumn DescricaoDoImovelRural;
        private System.Windows.Forms.DataGridViewTextBoxColumn Origem;
        private System.Windows.Forms.DataGridViewTextBoxColumn Historico;
        private System.Windows.Forms.DataGridViewTextBoxColumn IdClienteFornecedor;
        private System.Windows.Forms.DataGridViewTextBoxColumn IdPartic;
        private System.Windows.Forms.DataGridViewTextBoxColumn NomeDoClienteFornecedor;
        private System.Windows.Forms.DataGridViewTextBoxColumn TipoLanc;
        private System.Windows.Forms.DataGridViewTextBoxColumn ValorEntrada;
        private System.Windows.Forms.DataGridViewTextBoxColumn ValorSaida;
        private System.Windows.Forms.DataGridViewTextBoxColumn Saldo;
        private System.Windows.Forms.ToolStripButton btAlterar;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton btConsultarLancamentosContabeis;
        private System.Windows.Forms.ToolStripDropDownButton btFiltrar;
        public System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripMenuItem mnExportarParaExcel;
        private System.Windows.Forms.ToolStripMenuItem mnExportarParaPdf;
        private System.Windows.Forms.ToolStripMenuItem miExportarParaTextoLayoutRFB;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripDropDownButton btMaisAcoes;
        private System.Windows.Forms.ToolStripMenuItem mnSelecionarColunas;
        private System.Windows.Forms.ToolStripMenuItem miVincularClienteFornecedor;
        private System.Windows.Forms.ToolStripMenuItem miVincularImovelRural;
        private System.Windows.Forms.ToolStripMenuItem miAtribuirTipoDeDocumento;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btExcluir;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem miEditarArquivo;
        private System.Windows.Forms.OpenFileDialog openDialog;
        private System.Windows.Forms.ToolStripMenuItem miExportarParaExcelLayoutAlterData;
        private System.Windows.Forms.SaveFileDialog saveDialog;
    }
}
