using System.Windows.Forms;

namespace SOLLANEX.Views
{
    partial class SaldosIniciaisIRPFView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            this.btCancelar = new System.Windows.Forms.Button();
            this.btSalvar = new System.Windows.Forms.Button();
            this.panelExterno = new System.Windows.Forms.TableLayoutPanel();
            this.panelBotoes = new System.Windows.Forms.Panel();
            this.panelDados = new System.Windows.Forms.Panel();
            this.panelInterno = new System.Windows.Forms.TableLayoutPanel();
            this.lbNomeDaEmpresa = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panelMovimentos = new System.Windows.Forms.Panel();
            this.gridSaldos = new System.Windows.Forms.DataGridView();
            this.Classificacao = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CodigoReduzido = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Nome = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ValorDebito = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ValorCredito = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.saldosBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.tbDataDeReferencia = new GRBase.components.DateTextBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelExterno.SuspendLayout();
            this.panelBotoes.SuspendLayout();
            this.panelDados.SuspendLayout();
            this.panelInterno.SuspendLayout();
            this.panelMovimentos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSaldos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.saldosBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // btCancelar
            // 
            this.btCancelar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancelar.AutoSize = true;
            this.btCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancelar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btCancelar.Location = new System.Drawing.Point(924, 10);
            this.btCancelar.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.btCancelar.Name = "btCancelar";
            this.btCancelar.Size = new System.Drawing.Size(75, 23);
            this.btCancelar.TabIndex = 1;
            this.btCancelar.Text = "&Cancelar";
            this.btCancelar.UseVisualStyleBackColor = true;
            // 
            // btSalvar
            // 
            this.btSalvar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btSalvar.AutoSize = true;
            this.btSalvar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btSalvar.Location = new System.Drawing.Point(843, 10);
            this.btSalvar.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.btSalvar.Name = "btSalvar";
            this.btSalvar.Size = new System.Drawing.Size(75, 23);
            this.btSalvar.TabIndex = 0;
            this.btSalvar.Text = "&Salvar";
            this.btSalvar.UseVisualStyleBackColor = true;
            this.btSalvar.Click += new System.EventHandler(this.btSalvar_Click);
            // 
            // panelExterno
            // 
            this.panelExterno.AutoSize = true;
            this.panelExterno.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelExterno.ColumnCount = 1;
            this.panelExterno.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.panelExterno.Controls.Add(this.panelBotoes, 0, 1);
            this.panelExterno.Controls.Add(this.panelDados, 0, 0);
            this.panelExterno.Location = new System.Drawing.Point(0, 0);
            this.panelExterno.Margin = new System.Windows.Forms.Padding(0);
            this.panelExterno.Name = "panelExterno";
            this.panelExterno.Padding = new System.Windows.Forms.Padding(4);
            this.panelExterno.RowCount = 2;
            this.panelExterno.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.panelExterno.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelExterno.Size = new System.Drawing.Size(1007, 671);
            this.panelExterno.TabIndex = 0;
            // 
            // panelBotoes
            // 
            this.panelBotoes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panelBotoes.Controls.Add(this.btCancelar);
            this.panelBotoes.Controls.Add(this.btSalvar);
            this.panelBotoes.Location = new System.Drawing.Point(4, 634);
            this.panelBotoes.Margin = new System.Windows.Forms.Padding(0);
            this.panelBotoes.Name = "panelBotoes";
            this.panelBotoes.Size = new System.Drawing.Size(999, 33);
            this.panelBotoes.TabIndex = 1;
            // 
            // panelDados
            // 
            this.panelDados.AutoSize = true;
            this.panelDados.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelDados.BackColor = System.Drawing.Color.White;
            this.panelDados.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelDados.Controls.Add(this.panelInterno);
            this.panelDados.Location = new System.Drawing.Point(4, 4);
            this.panelDados.Margin = new System.Windows.Forms.Padding(0);
            this.panelDados.Name = "panelDados";
            this.panelDados.Padding = new System.Windows.Forms.Padding(4);
            this.panelDados.Size = new System.Drawing.Size(999, 630);
            this.panelDados.TabIndex = 0;
            // 
            // panelInterno
            // 
            this.panelInterno.AutoSize = true;
            this.panelInterno.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelInterno.ColumnCount = 2;
            this.panelInterno.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.panelInterno.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 870F));
            this.panelInterno.Controls.Add(this.lbNomeDaEmpresa, 1, 0);
            this.panelInterno.Controls.Add(this.label1, 0, 0);
            this.panelInterno.Controls.Add(this.panelMovimentos, 0, 2);
            this.panelInterno.Controls.Add(this.label3, 0, 1);
            this.panelInterno.Controls.Add(this.tbDataDeReferencia, 1, 1);
            this.panelInterno.Location = new System.Drawing.Point(4, 4);
            this.panelInterno.Margin = new System.Windows.Forms.Padding(0);
            this.panelInterno.Name = "panelInterno";
            this.panelInterno.RowCount = 3;
            this.panelInterno.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelInterno.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelInterno.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.panelInterno.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.panelInterno.Size = new System.Drawing.Size(989, 620);
            this.panelInterno.TabIndex = 0;
            // 
            // lbNomeDaEmpresa
            // 
            this.lbNomeDaEmpresa.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lbNomeDaEmpresa.AutoSize = true;
            this.lbNomeDaEmpresa.ForeColor = System.Drawing.Color.Black;
            this.lbNomeDaEmpresa.Location = new System.Drawing.Point(119, 7);
            this.lbNomeDaEmpresa.Margin = new System.Windows.Forms.Padding(3, 7, 3, 7);
            this.lbNomeDaEmpresa.Name = "lbNomeDaEmpresa";
            this.lbNomeDaEmpresa.Size = new System.Drawing.Size(96, 13);
            this.lbNomeDaEmpresa.TabIndex = 3;
            this.lbNomeDaEmpresa.Text = "lbNomeDaEmpresa";
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            this.label1.Location = new System.Drawing.Point(3, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Empresa:";
            // 
            // panelMovimentos
            // 
            this.panelInterno.SetColumnSpan(this.panelMovimentos, 2);
            this.panelMovimentos.Controls.Add(this.gridSaldos);
            this.panelMovimentos.Location = new System.Drawing.Point(3, 57);
            this.panelMovimentos.Name = "panelMovimentos";
            this.panelMovimentos.Size = new System.Drawing.Size(983, 560);
            this.panelMovimentos.TabIndex = 10;
            // 
            // gridSaldos
            // 
            this.gridSaldos.AllowUserToAddRows = false;
            this.gridSaldos.AllowUserToDeleteRows = false;
            this.gridSaldos.AllowUserToResizeColumns = false;
            this.gridSaldos.AllowUserToResizeRows = false;
            this.gridSaldos.AutoGenerateColumns = false;
            this.gridSaldos.BackgroundColor = System.Drawing.Color.White;
            this.gridSaldos.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.gridSaldos.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridSaldos.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.gridSaldos.ColumnHeadersHeight = 36;
            this.gridSaldos.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.gridSaldos.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Classificacao,
            this.CodigoReduzido,
            this.Nome,
            this.ValorDebito,
            this.ValorCredito});
            this.gridSaldos.DataSource = this.saldosBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.MenuHighlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridSaldos.DefaultCellStyle = dataGridViewCellStyle2;
            this.gridSaldos.GridColor = System.Drawing.SystemColors.ControlLight;
            this.gridSaldos.Location = new System.Drawing.Point(3, 3);
            this.gridSaldos.MultiSelect = false;
            this.gridSaldos.Name = "gridSaldos";
            this.gridSaldos.RowHeadersVisible = false;
            this.gridSaldos.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gridSaldos.RowTemplate.Height = 20;
            this.gridSaldos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.gridSaldos.ShowCellErrors = false;
            this.gridSaldos.ShowCellToolTips = false;
            this.gridSaldos.ShowRowErrors = false;
            this.gridSaldos.Size = new System.Drawing.Size(977, 556);
            this.gridSaldos.TabIndex = 2;
            this.gridSaldos.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridSaldos_CellEndEdit);
            this.gridSaldos.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.gridSaldos_CellPainting);
            this.gridSaldos.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.gridSaldos_DataError);
            // 
            // Classificacao
            // 
            this.Classificacao.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Classificacao.DataPropertyName = "Classificacao";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.Classificacao.DefaultCellStyle = dataGridViewCellStyle3;
            this.Classificacao.HeaderText = "Classificação";
            this.Classificacao.Name = "Classificacao";
            this.Classificacao.ReadOnly = true;
            this.Classificacao.Width = 120;
            // 
            // CodigoReduzido
            // 
            this.CodigoReduzido.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.CodigoReduzido.DataPropertyName = "CodigoReduzido";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.CodigoReduzido.DefaultCellStyle = dataGridViewCellStyle4;
            this.CodigoReduzido.HeaderText = "Código";
            this.CodigoReduzido.Name = "CodigoReduzido";
            this.CodigoReduzido.ReadOnly = true;
            this.CodigoReduzido.Width = 70;
            // 
            // Nome
            // 
            this.Nome.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Nome.DataPropertyName = "Nome";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.Nome.DefaultCellStyle = dataGridViewCellStyle5;
            this.Nome.HeaderText = "Nome";
            this.Nome.Name = "Nome";
            this.Nome.ReadOnly = true;
            // 
            // ValorDebito
            // 
            this.ValorDebito.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ValorDebito.DataPropertyName = "ValorDebito";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle6.Format = "#,##0.00";
            this.ValorDebito.DefaultCellStyle = dataGridViewCellStyle6;
            this.ValorDebito.HeaderText = "Débito";
            this.ValorDebito.Name = "ValorDebito";
            // 
            // ValorCredito
            // 
            this.ValorCredito.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ValorCredito.DataPropertyName = "ValorCredito";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle7.Format = "#,##0.00";
            this.ValorCredito.DefaultCellStyle = dataGridViewCellStyle7;
            this.ValorCredito.HeaderText = "Crédito";
            this.ValorCredito.Name = "ValorCredito";
            // 
            // saldosBindingSource
            // 
            this.saldosBindingSource.DataSource = typeof(SOLLANEX.ViewModels.SaldosIniciaisIRPFViewModel.Detalhe);
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.DimGray;
            this.label3.Location = new System.Drawing.Point(3, 34);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(110, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Data de referência: *";
            // 
            // tbDataDeReferencia
            // 
            this.tbDataDeReferencia.Location = new System.Drawing.Point(119, 30);
            this.tbDataDeReferencia.Name = "tbDataDeReferencia";
            this.tbDataDeReferencia.Size = new System.Drawing.Size(104, 21);
            this.tbDataDeReferencia.TabIndex = 1;
            // 
            // SaldosIniciaisIRPFView
            // 
            this.AcceptButton = this.btSalvar;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.btCancelar;
            this.ClientSize = new System.Drawing.Size(1007, 671);
            this.Controls.Add(this.panelExterno);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaldosIniciaisIRPFView";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "184 - Saldos iniciais IRPF";
            this.Load += new System.EventHandler(this.SaldosIniciaisIRPFView_Load);
            this.panelExterno.ResumeLayout(false);
            this.panelExterno.PerformLayout();
            this.panelBotoes.ResumeLayout(false);
            this.panelBotoes.PerformLayout();
            this.panelDados.ResumeLayout(false);
            this.panelDados.PerformLayout();
            this.panelInterno.ResumeLayout(false);
            this.panelInterno.PerformLayout();
            this.panelMovimentos.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridSaldos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.saldosBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Button btCancelar;
        private Button btSalvar;
        private TableLayoutPanel panelExterno;
        private Panel panelBotoes;
        private Panel panelDados;
        private TableLayoutPanel panelInterno;
        private Label label3;
        private GRBase.components.DateTextBox tbDataDeReferencia;
        private Panel panelMovimentos;
        private DataGridView gridSaldos;
        private BindingSource saldosBindingSource;
        private ToolTip toolTip;
        private Label lbNomeDaEmpresa;
        private Label label1;
        private DataGridViewTextBoxColumn Classificacao;
        private DataGridViewTextBoxColumn CodigoReduzido;
        private DataGridViewTextBoxColumn Nome;
        private DataGridViewTextBoxColumn ValorDebito;
        private DataGridViewTextBoxColumn ValorCredito;
    }
}
