/*
 * Modal Windows Forms dialog for editing or only viewing one contabilista record, whose fields are
 * all bound to a ContabilistaViewModel that the constructor builds from the DTO and the read-only
 * flag. On Load the bindings are attached and, if the view model reports consultation mode, the
 * save button is hidden. The save and municipality buttons only forward to the view model.
 * Choosing a municipality opens a WPF selection window owned by this form and returns its pick or
 * null. CPF and CNPJ masked boxes move the caret to the start when entered empty, and phone and
 * fax boxes are reformatted when focus leaves them.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Interop;
using GRBase.generico;
using GRBase.Views;
using SOLLANEX.Interfaces;
using SOLLANEX.ViewModels;
using DataTransfer.DTO;

namespace SOLLANEX.Views {
    /// <summary>
    /// Responsável pelas interações com a tela do contabilista
    /// </summary>   
    public class ContabilistaView : GenericFormModal, IContabilistaView, IView {
        #region Atributos e propriedades
        /// <summary>
        /// Created in the constructor and used as the data source of every binding in
        /// AtribuiDataBindings, so it must exist before Load fires.
        /// </summary>
        private readonly ContabilistaViewModel viewModel;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lbCpf;
        private System.Windows.Forms.Button btSalvar;
        private System.Windows.Forms.Button btCancelar;
        private System.Windows.Forms.Label lbNome;
        private System.Windows.Forms.Label lbLogradouro;
        private System.Windows.Forms.Label lbCnpj;
        private System.Windows.Forms.Label lbEmail;
        private System.Windows.Forms.Label lbComplementoDoEndereco;
        private System.Windows.Forms.Label lbTelefones;
        private System.Windows.Forms.BindingSource contasCorrentesBindingSource;
        private System.Windows.Forms.Label lbNomeMunicipio;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TableLayoutPanel panelExterno;
        private System.Windows.Forms.Panel panelPrincipal;
        private System.Windows.Forms.TableLayoutPanel panelDados;
        private System.Windows.Forms.Label lbEndereco;
        private System.Windows.Forms.Panel panelTelefones;
        private System.Windows.Forms.Label lbFax;
        private System.Windows.Forms.TextBox tbTelefone;
        private System.Windows.Forms.TextBox tbFax;
        private System.Windows.Forms.Panel panelMunicipio;
        private System.Windows.Forms.Label lbCep;
        private System.Windows.Forms.TextBox tbNomeMunicipio;
        /// <summary>
        /// Mask 00000-000 with a space prompt and ExcludePromptAndLiterals, so its bound Text holds
        /// only the eight digits.
        /// </summary>
        private System.Windows.Forms.MaskedTextBox tbCep;
        private System.Windows.Forms.Button btSelecionarMunicipio;
        private System.Windows.Forms.Panel panelComplemento;
        private System.Windows.Forms.TextBox tbComplementoDoEndereco;
        private System.Windows.Forms.Label lbBairro;
        private System.Windows.Forms.TextBox tbBairro;
        private System.Windows.Forms.Panel panelLogradouro;
        private System.Windows.Forms.TextBox tbLogradouro;
        private System.Windows.Forms.TextBox tbNumeroDoImovel;
        private System.Windows.Forms.Label lbNumeroDoImovel;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label lbCrc;
        private System.Windows.Forms.MaskedTextBox tbCpf;
        private System.Windows.Forms.TextBox tbCrc;
        private System.Windows.Forms.TextBox tbNome;
        private System.Windows.Forms.TextBox tbEmail;
        /// <summary>
        /// Bound to Ativo; drawn with its box on the right and skipped by Tab.
        /// </summary>
        private System.Windows.Forms.CheckBox ckAtivo;
        private System.Windows.Forms.FlowLayoutPanel panelBotoes;
        private System.Windows.Forms.MaskedTextBox tbCnpj;
        private System.Windows.Forms.Label lbSiglaDoEstado;
        private System.Windows.Forms.TextBox tbSiglaDoEstado;
        #endregion

        #region Metodos publicos

        /// <summary>
        /// Construtor da view do contabilista
        /// </summary>
        /// <param name="contabilista">Contabilista a ser mostrado na tela</param>
        /// <param name="modoConsulta">Indica se a tela deve apenas exibir as informações</param>
        public ContabilistaView(ContabilistaDTO contabilista, bool modoConsulta) {
            // Builds the controls first; the bindings that link them to the view model are added
            // later, in view_Load.
            InitializeComponent();
            viewModel = new ContabilistaViewModel(this, contabilista, modoConsulta);
        }

        /// <summary>
        /// Atribui DataBindings aos componentes visuais
        /// </summary>
        public override void AtribuiDataBindings() {
            // Each binding has formatting enabled and, except for tbNome, pushes the control value
            // into the view model on every change, so the view model sees edits while the user is
            // still typing or clicking.
            ckAtivo.DataBindings.Add(
                "Checked", viewModel, "Ativo",
                true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            // tbNome writes to Nome only when the control validates, normally when focus leaves
            // it, not on every keystroke.
            tbNome.DataBindings.Add(
                "Text", viewModel, "Nome",
                true, System.Windows.Forms.DataSourceUpdateMode.OnValidation);
            // Because tbCpf uses ExcludePromptAndLiterals, the bound Text carries only the typed
            // digits, e.g. 12345678901 rather than the masked form; the same holds for tbCnpj and
            // tbCep.
            tbCpf.DataBindings.Add(
                "Text", viewModel, "Cpf",
                true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            tbCrc.DataBindings.Add(
                "Text", viewModel, "Crc",
                true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            tbCnpj.DataBindings.Add(
                "Text", viewModel, "Cnpj",
                true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            tbLogradouro.DataBindings.Add(
                "Text", viewModel, "Logradouro",
                true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            tbNumeroDoImovel.DataBindings.Add(
                "Text", viewModel, "NumeroDoImovel",
                true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            tbComplementoDoEndereco.DataBindings.Add(
                "Text", viewModel, "ComplementoDoEndereco",
                true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            tbBairro.DataBindings.Add(
                "Text", viewModel, "Bairro",
                true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            // The municipality name and UF boxes are disabled in the designer, so these two values
            // reach the screen only from the view model.
            tbNomeMunicipio.DataBindings.Add(
                "Text", viewModel, "NomeDoMunicipio",
                true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            tbSiglaDoEstado.DataBindings.Add(
                "Text", viewModel, "SiglaDoEstado",
                true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            tbCep.DataBindings.Add(
                "Text", viewModel, "Cep",
                true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            tbTelefone.DataBindings.Add(
                "Text", viewModel, "Telefone",
                true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            tbFax.DataBindings.Add(
                "Text", viewModel, "Fax",
                true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            tbEmail.DataBindings.Add(
                "Text", viewModel, "Email",
                true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
        }

        /// <summary>
        /// Aplica no formulario os parametros para apenas exibir as informações
        /// </summary>
        public override void AplicaModoConsulta() {
            // Cancel still closes the form in this mode because btCancelar carries
            // DialogResult.Cancel; only its caption changes.
            btSalvar.Visible = false;
            btCancelar.Text = "Fechar";
        }

        /// <summary>
        /// Seleciona um municipio da federação
        /// </summary>
        /// <returns>Objeto que representa o municipio selecionado ou null, caso o usuário cancele a seleção</returns>
        public MunicipioDTO SelecionaMunicipio() {
            // SelecaoDeMunicipioView is a WPF window, so WindowInteropHelper is used to make this
            // form's window handle its owner, which keeps the selection window above this form
            // while it is open.
            var view = new SelecaoDeMunicipioView();
            var helper = new WindowInteropHelper(view);
            helper.Owner = Handle;
            view.ShowDialog();
            // ShowDialog returns a nullable bool; only an explicit true yields the selected
            // municipality, while false or null yield null.
            return view.DialogResult == true ? view.MunicipioSelecionado : null;
        }
        #endregion

        #region Metodos privados

        /// <summary>
        /// Metodo que aplica a mascara aos campos que representam um telefone. A mascara é aplicada quando o usuário termina de editar o campo
        /// </summary>
        /// <param name="campoDoForm">Campo do formulario que recebe a mascara</param>
        private void aplicaMascaraTelefone(System.Windows.Forms.TextBox campoDoForm) {
            // deixa o cursor sempre no fim da string para facilitar o preenchimento
            campoDoForm.Select(campoDoForm.Text.Length, 0);
            // Keeps digits only, e.g. "(11) 9876-54321" becomes 11987654321.
            var strNumeroDigitado = Regex.Replace(campoDoForm.Text, @"[^\d]", "");
            // More than ten digits are cut to the first eleven: a 12-digit 551198765432 becomes
            // 55119876543, and an 11-digit value is left as it is.
            if (strNumeroDigitado.Length > 10)
                strNumeroDigitado = strNumeroDigitado.Substring(0, 11);

            // Formatting goes through decimal so the custom numeric pattern can place the digits:
            // 10 digits 1133334444 give (11) 3333-4444, and 11 digits 11987654321 give (11)
            // 98765-4321, which is 15 characters, the MaxLength of both boxes.
            switch (strNumeroDigitado.Length) {
            // An empty field gets the bare placeholder text instead of going through
            // Convert.ToDecimal, which cannot parse an empty string.
            case 0:
                campoDoForm.Text = "( ) -";
                break;
            case 10:
                campoDoForm.Text = Convert.ToDecimal(strNumeroDigitado).ToString(@"(##) ####-####");
                break;
            case 11:
                campoDoForm.Text = Convert.ToDecimal(strNumeroDigitado).ToString(@"(##) #####-####");
                break;
            // With 1 to 9 digits the ten-digit pattern is used; the digits fill it from the right,
            // leaving the leading placeholders empty.
            default:
                campoDoForm.Text = Convert.ToDecimal(strNumeroDigitado).ToString(@"(##) ####-####");
                break;
            }
        }

        /// <summary>
        /// Metodo executado quando a tela eh carregada pela primeira vez
        /// </summary>
        /// <param name="sender">Objeto de origem do evento</param>
        /// <param name="e">Argumentos do evento</param>
        private void view_Load(object sender, EventArgs e) {
            // Runs once when the form first loads; by then the constructor has created the view
            // model that every binding uses as its source, and consultation mode is applied only
            // after the bindings exist.
            AtribuiDataBindings();

            if (viewModel.IsModoConsulta)
                AplicaModoConsulta();
        }

        /// <summary>
        /// Metodo executado quando o botão salvar eh clicado
        /// </summary>
        /// <param name="sender">Objeto de origem do evento</param>
        /// <param name="e">Argumentos do evento</param>
        private void btSalvar_Click(object sender, EventArgs e) {
            // Pressing Enter also reaches this handler, since btSalvar is the form's AcceptButton.
            viewModel.Salva();
        }

        /// <summary>
        /// Metodo executado quando deseja-se selecionar a cidade
        /// </summary>
        /// <param name="sender">Objeto de origem do evento</param>
        /// <param name="e">Argumentos do evento</param>
        private void btSelecionarMunicipio_Click(object sender, EventArgs e) {
            // Only forwards to the view model; the disabled municipality and UF boxes can change
            // only through their bindings.
            viewModel.SelecionaMunicipio();
        }

        /// <summary>
        /// Evento executado quando o usuario entra na caixa de texto do cpf
        /// </summary>
        /// <param name="sender">Objeto que originou o evento</param>
        /// <param name="e">Argumentos do evento</param>
        private void tbCpf_Enter(object sender, EventArgs e) {
            // Removes the mask separators and spaces; if any digit is left, the caret stays where
            // the user put it.
            if (tbCpf.Text.Replace(".", string.Empty).Replace("-", string.Empty).Trim().Length > 0)
                return;
            // With no digits, the caret is moved to the first position; the call is queued with
            // BeginInvoke so it runs after the focus change has finished and is not undone by the
            // caret placement that follows it.
            BeginInvoke(new System.Windows.Forms.MethodInvoker(() => tbCpf.Select(0, 0)));
        }

        /// <summary>
        /// Evento executado quando o usuario entra na caixa de texto do cnpj
        /// </summary>
        /// <param name="sender">Objeto que originou o evento</param>
        /// <param name="e">Argumentos do evento</param>
        private void tbCnpj_Enter(object sender, EventArgs e) {
            // Same check as for CPF, with "/" also removed because the CNPJ mask contains it.
            if (tbCnpj.Text.Replace(".", string.Empty).Replace("/", string.Empty).Replace("-", string.Empty).Trim().Length > 0)
                return;
            BeginInvoke(new System.Windows.Forms.MethodInvoker(() => tbCnpj.Select(0, 0)));
        }

        /// <summary>
        /// Evento executado quando o usuario sair da caixa de texto do telefone
        /// </summary>
        /// <param name="sender">Objeto de origem do evento</param>
        /// <param name="e">Argumentos do evento</param>
        private void tbTelefone_Leave(object sender, EventArgs e) {
            // Reformats what the user typed when focus leaves the box; since the Telefone binding
            // updates on every change, the formatted text then reaches the view model.
            aplicaMascaraTelefone(tbTelefone);
        }

        /// <summary>
        /// Evento executado quando o usuario sair da caixa de texto do fax
        /// </summary>
        /// <param name="sender">Objeto de origem do evento</param>
        /// <param name="e">Argumentos do evento</param>
        private void tbFax_Leave(object sender, EventArgs e) {
            // Fax gets the same formatting as Telefone.
            aplicaMascaraTelefone(tbFax);
        }

        #endregion

        #region Codigo do designer

        /// <summary>
        /// Libera os recursos utilizados
        /// </summary>
        /// <param name="disposing">true se os recursos gerenciados devem ser liberados</param>
        protected override void Dispose(bool disposing) {
            // components owns the binding source and the tool tip created with it, so disposing it
            // releases both.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: an outer one-column table holds the white data panel above the
        /// right-to-left button row, and panelDados is a ten-row, two-column table with Ativo,
        /// Nome, CPF and CRC, CNPJ, an Endereço header spanning both columns, street and number,
        /// complement and district, municipality with UF and CEP, phone and fax, and e-mail. Salvar
        /// is the AcceptButton and Cancelar, with DialogResult.Cancel, the CancelButton, so Enter
        /// saves and Esc closes; Load is wired to view_Load.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            btSalvar = new System.Windows.Forms.Button();
            lbNomeMunicipio = new System.Windows.Forms.Label();
            lbLogradouro = new System.Windows.Forms.Label();
            lbComplementoDoEndereco = new System.Windows.Forms.Label();
            lbTelefones = new System.Windows.Forms.Label();
            contasCorrentesBindingSource = new System.Windows.Forms.BindingSource(components);
            lbEmail = new System.Windows.Forms.Label();
            lbCnpj = new System.Windows.Forms.Label();
            lbNome = new System.Windows.Forms.Label();
            lbCpf = new System.Windows.Forms.Label();
            btCancelar = new System.Windows.Forms.Button();
            toolTip = new System.Windows.Forms.ToolTip(components);
            panelExterno = new System.Windows.Forms.TableLayoutPanel();
            panelBotoes = new System.Windows.Forms.FlowLayoutPanel();
            panelPrincipal = new System.Windows.Forms.Panel();
            panelDados = new System.Windows.Forms.TableLayoutPanel();
            panelTelefones = new System.Windows.Forms.Panel();
            lbFax = new System.Windows.Forms.Label();
            tbTelefone = new System.Windows.Forms.TextBox();
            tbFax = new System.Windows.Forms.TextBox();
            panelMunicipio = new System.Windows.Forms.Panel();
            lbCep = new System.Windows.Forms.Label();
            tbNomeMunicipio = new System.Windows.Forms.TextBox();
            lbSiglaDoEstado = new System.Windows.Forms.Label();
            tbSiglaDoEstado = new System.Windows.Forms.TextBox();
            tbCep = new System.Windows.Forms.MaskedTextBox();
            btSelecionarMunicipio = new System.Windows.Forms.Button();
            tbCnpj = new System.Windows.Forms.MaskedTextBox();
            panelComplemento = new System.Windows.Forms.Panel();
            tbComplementoDoEndereco = new System.Windows.Forms.TextBox();
            lbBairro = new System.Windows.Forms.Label();
            tbBairro = new System.Windows.Forms.TextBox();
            panelLogradouro = new System.Windows.Forms.Panel();
            tbLogradouro = new System.Windows.Forms.TextBox();
            tbNumeroDoImovel = new System.Windows.Forms.TextBox();
            lbNumeroDoImovel = new System.Windows.Forms.Label();
            lbEndereco = new System.Windows.Forms.Label();
            panel3 = new System.Windows.Forms.Panel();
            lbCrc = new System.Windows.Forms.Label();
            tbCpf = new System.Windows.Forms.MaskedTextBox();
            tbCrc = new System.Windows.Forms.TextBox();
            tbNome = new System.Windows.Forms.TextBox();
            tbEmail = new System.Windows.Forms.TextBox();
            ckAtivo = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)contasCorrentesBindingSource).BeginInit();
            panelExterno.SuspendLayout();
            panelBotoes.SuspendLayout();
            panelPrincipal.SuspendLayout();
            panelDados.SuspendLayout();
            panelTelefones.SuspendLayout();
            panelMunicipio.SuspendLayout();
            panelComplemento.SuspendLayout();
            panelLogradouro.SuspendLayout();
            panel3.SuspendLayout();
            SuspendLayout();
            // 
            // btSalvar
            // 
            btSalvar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btSalvar.Location = new System.Drawing.Point(538, 3);
            btSalvar.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            btSalvar.Name = "btSalvar";
            btSalvar.Size = new System.Drawing.Size(75, 23);
            btSalvar.TabIndex = 0;
            btSalvar.Text = "Salvar";
            btSalvar.UseVisualStyleBackColor = true;
            btSalvar.Click += new System.EventHandler(btSalvar_Click);
            // 
            // lbNomeMunicipio
            // 
            lbNomeMunicipio.Anchor = System.Windows.Forms.AnchorStyles.Left;
            lbNomeMunicipio.AutoSize = true;
            lbNomeMunicipio.Location = new System.Drawing.Point(3, 185);
            lbNomeMunicipio.Name = "lbNomeMunicipio";
            lbNomeMunicipio.Size = new System.Drawing.Size(63, 13);
            lbNomeMunicipio.TabIndex = 12;
            lbNomeMunicipio.Text = "Município: *";
            // 
            // lbLogradouro
            // 
            lbLogradouro.Anchor = System.Windows.Forms.AnchorStyles.Left;
            lbLogradouro.AutoSize = true;
            lbLogradouro.Location = new System.Drawing.Point(3, 139);
            lbLogradouro.Name = "lbLogradouro";
            lbLogradouro.Size = new System.Drawing.Size(75, 13);
            lbLogradouro.TabIndex = 8;
            lbLogradouro.Text = "Logradouro: *";
            // 
            // lbComplementoDoEndereco
            // 
            lbComplementoDoEndereco.Anchor = System.Windows.Forms.AnchorStyles.Left;
            lbComplementoDoEndereco.AutoSize = true;
            lbComplementoDoEndereco.Location = new System.Drawing.Point(3, 162);
            lbComplementoDoEndereco.Name = "lbComplementoDoEndereco";
            lbComplementoDoEndereco.Size = new System.Drawing.Size(76, 13);
            lbComplementoDoEndereco.TabIndex = 10;
            lbComplementoDoEndereco.Text = "Complemento:";
            // 
            // lbTelefones
            // 
            lbTelefones.Anchor = System.Windows.Forms.AnchorStyles.Left;
            lbTelefones.AutoSize = true;
            lbTelefones.Location = new System.Drawing.Point(3, 208);
            lbTelefones.Name = "lbTelefones";
            lbTelefones.Size = new System.Drawing.Size(62, 13);
            lbTelefones.TabIndex = 14;
            lbTelefones.Tag = "";
            lbTelefones.Text = "Telefone: *";
            // 
            // contasCorrentesBindingSource
            // 
            // 
            // lbEmail
            // 
            lbEmail.Anchor = System.Windows.Forms.AnchorStyles.Left;
            lbEmail.AutoSize = true;
            lbEmail.Location = new System.Drawing.Point(3, 231);
            lbEmail.Name = "lbEmail";
            lbEmail.Size = new System.Drawing.Size(48, 13);
            lbEmail.TabIndex = 16;
            lbEmail.Text = "E-mail: *";
            // 
            // lbCnpj
            // 
            lbCnpj.Anchor = System.Windows.Forms.AnchorStyles.Left;
            lbCnpj.AutoSize = true;
            lbCnpj.Location = new System.Drawing.Point(3, 74);
            lbCnpj.Name = "lbCnpj";
            lbCnpj.Size = new System.Drawing.Size(39, 13);
            lbCnpj.TabIndex = 5;
            lbCnpj.Text = "CNPJ: ";
            // 
            // lbNome
            // 
            lbNome.Anchor = System.Windows.Forms.AnchorStyles.Left;
            lbNome.AutoSize = true;
            lbNome.Location = new System.Drawing.Point(3, 28);
            lbNome.Name = "lbNome";
            lbNome.Size = new System.Drawing.Size(47, 13);
            lbNome.TabIndex = 1;
            lbNome.Text = "Nome: *";
            // 
            // lbCpf
            // 
            lbCpf.Anchor = System.Windows.Forms.AnchorStyles.Left;
            lbCpf.AutoSize = true;
            lbCpf.Location = new System.Drawing.Point(3, 51);
            lbCpf.Name = "lbCpf";
            lbCpf.Size = new System.Drawing.Size(39, 13);
            lbCpf.TabIndex = 3;
            lbCpf.Text = "CPF: *";
            // 
            // btCancelar
            // 
            btCancelar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btCancelar.Location = new System.Drawing.Point(616, 3);
            btCancelar.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            btCancelar.Name = "btCancelar";
            btCancelar.Size = new System.Drawing.Size(75, 23);
            btCancelar.TabIndex = 1;
            btCancelar.Text = "Cancelar";
            btCancelar.UseVisualStyleBackColor = true;
            // 
            // panelExterno
            // 
            panelExterno.AutoSize = true;
            panelExterno.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            panelExterno.ColumnCount = 1;
            panelExterno.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            panelExterno.Controls.Add(panelBotoes, 0, 1);
            panelExterno.Controls.Add(panelPrincipal, 0, 0);
            panelExterno.Location = new System.Drawing.Point(0, 0);
            panelExterno.Margin = new System.Windows.Forms.Padding(0);
            panelExterno.Name = "panelExterno";
            panelExterno.Padding = new System.Windows.Forms.Padding(6);
            panelExterno.RowCount = 2;
            panelExterno.RowStyles.Add(new System.Windows.Forms.RowStyle());
            panelExterno.RowStyles.Add(new System.Windows.Forms.RowStyle());
            panelExterno.Size = new System.Drawing.Size(703, 312);
            panelExterno.TabIndex = 0;
            // 
            // panelBotoes
            // 
            panelBotoes.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panelBotoes.AutoSize = true;
            panelBotoes.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            panelBotoes.Controls.Add(btCancelar);
            panelBotoes.Controls.Add(btSalvar);
            panelBotoes.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            panelBotoes.Location = new System.Drawing.Point(6, 277);
            panelBotoes.Margin = new System.Windows.Forms.Padding(0);
            panelBotoes.Name = "panelBotoes";
            panelBotoes.Size = new System.Drawing.Size(691, 29);
            panelBotoes.TabIndex = 1;
            // 
            // panelPrincipal
            // 
            panelPrincipal.AutoSize = true;
            panelPrincipal.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            panelPrincipal.BackColor = System.Drawing.Color.White;
            panelPrincipal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panelPrincipal.Controls.Add(panelDados);
            panelPrincipal.Location = new System.Drawing.Point(6, 6);
            panelPrincipal.Margin = new System.Windows.Forms.Padding(0);
            panelPrincipal.Name = "panelPrincipal";
            panelPrincipal.Padding = new System.Windows.Forms.Padding(10);
            panelPrincipal.Size = new System.Drawing.Size(691, 271);
            panelPrincipal.TabIndex = 0;
            // 
            // panelDados
            // 
            panelDados.AutoSize = true;
            panelDados.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            panelDados.ColumnCount = 2;
            panelDados.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            panelDados.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            panelDados.Controls.Add(panelTelefones, 1, 8);
            panelDados.Controls.Add(panelMunicipio, 1, 7);
            panelDados.Controls.Add(tbCnpj, 1, 3);
            panelDados.Controls.Add(lbTelefones, 0, 8);
            panelDados.Controls.Add(panelComplemento, 1, 6);
            panelDados.Controls.Add(panelLogradouro, 1, 5);
            panelDados.Controls.Add(lbNomeMunicipio, 0, 7);
            panelDados.Controls.Add(lbEndereco, 0, 4);
            panelDados.Controls.Add(lbComplementoDoEndereco, 0, 6);
            panelDados.Controls.Add(panel3, 1, 2);
            panelDados.Controls.Add(lbLogradouro, 0, 5);
            panelDados.Controls.Add(lbNome, 0, 1);
            panelDados.Controls.Add(tbNome, 1, 1);
            panelDados.Controls.Add(lbCpf, 0, 2);
            panelDados.Controls.Add(lbCnpj, 0, 3);
            panelDados.Controls.Add(lbEmail, 0, 9);
            panelDados.Controls.Add(tbEmail, 1, 9);
            panelDados.Controls.Add(ckAtivo, 1, 0);
            panelDados.Location = new System.Drawing.Point(10, 10);
            panelDados.Margin = new System.Windows.Forms.Padding(0);
            panelDados.Name = "panelDados";
            panelDados.RowCount = 10;
            panelDados.RowStyles.Add(new System.Windows.Forms.RowStyle());
            panelDados.RowStyles.Add(new System.Windows.Forms.RowStyle());
            panelDados.RowStyles.Add(new System.Windows.Forms.RowStyle());
            panelDados.RowStyles.Add(new System.Windows.Forms.RowStyle());
            panelDados.RowStyles.Add(new System.Windows.Forms.RowStyle());
            panelDados.RowStyles.Add(new System.Windows.Forms.RowStyle());
            panelDados.RowStyles.Add(new System.Windows.Forms.RowStyle());
            panelDados.RowStyles.Add(new System.Windows.Forms.RowStyle());
            panelDados.RowStyles.Add(new System.Windows.Forms.RowStyle());
            panelDados.RowStyles.Add(new System.Windows.Forms.RowStyle());
            panelDados.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            panelDados.Size = new System.Drawing.Size(669, 249);
            panelDados.TabIndex = 0;
            // 
            // panelTelefones
            // 
            panelTelefones.Controls.Add(lbFax);
            panelTelefones.Controls.Add(tbTelefone);
            panelTelefones.Controls.Add(tbFax);
            panelTelefones.Location = new System.Drawing.Point(82, 203);
            panelTelefones.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
            panelTelefones.Name = "panelTelefones";
            panelTelefones.Size = new System.Drawing.Size(583, 23);
            panelTelefones.TabIndex = 15;
            // 
            // lbFax
            // 
            lbFax.AutoSize = true;
            lbFax.Location = new System.Drawing.Point(444, 5);
            lbFax.Name = "lbFax";
            lbFax.Size = new System.Drawing.Size(29, 13);
            lbFax.TabIndex = 1;
            lbFax.Text = "Fax:";
            // 
            // tbTelefone
            // 
            tbTelefone.Location = new System.Drawing.Point(3, 1);
            tbTelefone.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            tbTelefone.MaxLength = 15;
            tbTelefone.Name = "tbTelefone";
            tbTelefone.Size = new System.Drawing.Size(104, 21);
            tbTelefone.TabIndex = 0;
            tbTelefone.Leave += new System.EventHandler(tbTelefone_Leave);
            // 
            // tbFax
            // 
            tbFax.Location = new System.Drawing.Point(479, 1);
            tbFax.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            tbFax.MaxLength = 15;
            tbFax.Name = "tbFax";
            tbFax.Size = new System.Drawing.Size(104, 21);
            tbFax.TabIndex = 2;
            tbFax.Leave += new System.EventHandler(tbFax_Leave);
            // 
            // panelMunicipio
            // 
            panelMunicipio.Controls.Add(lbCep);
            panelMunicipio.Controls.Add(tbNomeMunicipio);
            panelMunicipio.Controls.Add(lbSiglaDoEstado);
            panelMunicipio.Controls.Add(tbSiglaDoEstado);
            panelMunicipio.Controls.Add(tbCep);
            panelMunicipio.Controls.Add(btSelecionarMunicipio);
            panelMunicipio.Location = new System.Drawing.Point(82, 180);
            panelMunicipio.Margin = new System.Windows.Forms.Padding(0);
            panelMunicipio.Name = "panelMunicipio";
            panelMunicipio.Size = new System.Drawing.Size(583, 23);
            panelMunicipio.TabIndex = 13;
            // 
            // lbCep
            // 
            lbCep.AutoSize = true;
            lbCep.Location = new System.Drawing.Point(477, 5);
            lbCep.Name = "lbCep";
            lbCep.Size = new System.Drawing.Size(39, 13);
            lbCep.TabIndex = 2;
            lbCep.Text = "CEP: *";
            // 
            // tbNomeMunicipio
            // 
            tbNomeMunicipio.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            tbNomeMunicipio.Enabled = false;
            tbNomeMunicipio.Location = new System.Drawing.Point(3, 1);
            tbNomeMunicipio.Margin = new System.Windows.Forms.Padding(3, 1, 0, 1);
            tbNomeMunicipio.MaxLength = 40;
            tbNomeMunicipio.Name = "tbNomeMunicipio";
            tbNomeMunicipio.Size = new System.Drawing.Size(324, 21);
            tbNomeMunicipio.TabIndex = 0;
            tbNomeMunicipio.TabStop = false;
            // 
            // lbSiglaDoEstado
            // 
            lbSiglaDoEstado.AutoSize = true;
            lbSiglaDoEstado.Location = new System.Drawing.Point(364, 5);
            lbSiglaDoEstado.Name = "lbSiglaDoEstado";
            lbSiglaDoEstado.Size = new System.Drawing.Size(24, 13);
            lbSiglaDoEstado.TabIndex = 2;
            lbSiglaDoEstado.Text = "UF:";
            // 
            // tbSiglaDoEstado
            // 
            tbSiglaDoEstado.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            tbSiglaDoEstado.Enabled = false;
            tbSiglaDoEstado.Location = new System.Drawing.Point(390, 1);
            tbSiglaDoEstado.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            tbSiglaDoEstado.MaxLength = 40;
            tbSiglaDoEstado.Name = "tbSiglaDoEstado";
            tbSiglaDoEstado.Size = new System.Drawing.Size(49, 21);
            tbSiglaDoEstado.TabIndex = 2;
            tbSiglaDoEstado.TabStop = false;
            // 
            // tbCep
            // 
            tbCep.Location = new System.Drawing.Point(519, 1);
            tbCep.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            tbCep.Mask = "00000-000";
            tbCep.Name = "tbCep";
            tbCep.PromptChar = ' ';
            tbCep.Size = new System.Drawing.Size(63, 21);
            tbCep.TabIndex = 3;
            tbCep.TextMaskFormat = System.Windows.Forms.MaskFormat.ExcludePromptAndLiterals;
            // 
            // btSelecionarMunicipio
            // 
            btSelecionarMunicipio.FlatAppearance.BorderSize = 0;
            btSelecionarMunicipio.Location = new System.Drawing.Point(329, 1);
            btSelecionarMunicipio.Margin = new System.Windows.Forms.Padding(0, 1, 3, 1);
            btSelecionarMunicipio.Name = "btSelecionarMunicipio";
            btSelecionarMunicipio.Size = new System.Drawing.Size(27, 21);
            btSelecionarMunicipio.TabIndex = 1;
            btSelecionarMunicipio.Text = "...";
            btSelecionarMunicipio.UseVisualStyleBackColor = true;
            btSelecionarMunicipio.Click += new System.EventHandler(btSelecionarMunicipio_Click);
            // 
            // tbCnpj
            // 
            tbCnpj.Location = new System.Drawing.Point(85, 70);
            tbCnpj.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            tbCnpj.Mask = "00,000,000/0000-00";
            tbCnpj.Name = "tbCnpj";
            tbCnpj.PromptChar = ' ';
            tbCnpj.Size = new System.Drawing.Size(119, 21);
            tbCnpj.TabIndex = 6;
            tbCnpj.TextMaskFormat = System.Windows.Forms.MaskFormat.ExcludePromptAndLiterals;
            tbCnpj.Enter += new System.EventHandler(tbCnpj_Enter);
            // 
            // panelComplemento
            // 
            panelComplemento.Controls.Add(tbComplementoDoEndereco);
            panelComplemento.Controls.Add(lbBairro);
            panelComplemento.Controls.Add(tbBairro);
            panelComplemento.Location = new System.Drawing.Point(82, 157);
            panelComplemento.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
            panelComplemento.Name = "panelComplemento";
            panelComplemento.Size = new System.Drawing.Size(583, 23);
            panelComplemento.TabIndex = 11;
            // 
            // tbComplementoDoEndereco
            // 
            tbComplementoDoEndereco.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            tbComplementoDoEndereco.Location = new System.Drawing.Point(3, 1);
            tbComplementoDoEndereco.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            tbComplementoDoEndereco.MaxLength = 40;
            tbComplementoDoEndereco.Name = "tbComplementoDoEndereco";
            tbComplementoDoEndereco.Size = new System.Drawing.Size(324, 21);
            tbComplementoDoEndereco.TabIndex = 0;
            // 
            // lbBairro
            // 
            lbBairro.AutoSize = true;
            lbBairro.Location = new System.Drawing.Point(338, 5);
            lbBairro.Name = "lbBairro";
            lbBairro.Size = new System.Drawing.Size(48, 13);
            lbBairro.TabIndex = 1;
            lbBairro.Text = "Bairro: *";
            // 
            // tbBairro
            // 
            tbBairro.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            tbBairro.Location = new System.Drawing.Point(390, 1);
            tbBairro.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            tbBairro.MaxLength = 60;
            tbBairro.Name = "tbBairro";
            tbBairro.Size = new System.Drawing.Size(193, 21);
            tbBairro.TabIndex = 2;
            // 
            // panelLogradouro
            // 
            panelLogradouro.Controls.Add(tbLogradouro);
            panelLogradouro.Controls.Add(tbNumeroDoImovel);
            panelLogradouro.Controls.Add(lbNumeroDoImovel);
            panelLogradouro.Location = new System.Drawing.Point(82, 134);
            panelLogradouro.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
            panelLogradouro.Name = "panelLogradouro";
            panelLogradouro.Size = new System.Drawing.Size(583, 23);
            panelLogradouro.TabIndex = 9;
            // 
            // tbLogradouro
            // 
            tbLogradouro.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            tbLogradouro.Location = new System.Drawing.Point(3, 1);
            tbLogradouro.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            tbLogradouro.MaxLength = 60;
            tbLogradouro.Name = "tbLogradouro";
            tbLogradouro.Size = new System.Drawing.Size(388, 21);
            tbLogradouro.TabIndex = 0;
            // 
            // tbNumeroDoImovel
            // 
            tbNumeroDoImovel.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            tbNumeroDoImovel.Location = new System.Drawing.Point(466, 1);
            tbNumeroDoImovel.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            tbNumeroDoImovel.MaxLength = 10;
            tbNumeroDoImovel.Name = "tbNumeroDoImovel";
            tbNumeroDoImovel.Size = new System.Drawing.Size(116, 21);
            tbNumeroDoImovel.TabIndex = 2;
            // 
            // lbNumeroDoImovel
            // 
            lbNumeroDoImovel.AutoSize = true;
            lbNumeroDoImovel.Location = new System.Drawing.Point(408, 5);
            lbNumeroDoImovel.Name = "lbNumeroDoImovel";
            lbNumeroDoImovel.Size = new System.Drawing.Size(57, 13);
            lbNumeroDoImovel.TabIndex = 1;
            lbNumeroDoImovel.Text = "Número: *";
            // 
            // lbEndereco
            // 
            lbEndereco.BackColor = System.Drawing.Color.WhiteSmoke;
            panelDados.SetColumnSpan(lbEndereco, 2);
            lbEndereco.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lbEndereco.Location = new System.Drawing.Point(3, 112);
            lbEndereco.Margin = new System.Windows.Forms.Padding(3, 20, 1, 4);
            lbEndereco.Name = "lbEndereco";
            lbEndereco.Size = new System.Drawing.Size(665, 18);
            lbEndereco.TabIndex = 7;
            lbEndereco.Text = "Endereço";
            lbEndereco.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel3
            // 
            panel3.Controls.Add(lbCrc);
            panel3.Controls.Add(tbCpf);
            panel3.Controls.Add(tbCrc);
            panel3.Location = new System.Drawing.Point(82, 46);
            panel3.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(586, 23);
            panel3.TabIndex = 4;
            // 
            // lbCrc
            // 
            lbCrc.AutoSize = true;
            lbCrc.Location = new System.Drawing.Point(420, 5);
            lbCrc.Name = "lbCrc";
            lbCrc.Size = new System.Drawing.Size(41, 13);
            lbCrc.TabIndex = 1;
            lbCrc.Text = "CRC: *";
            // 
            // tbCpf
            // 
            tbCpf.Location = new System.Drawing.Point(3, 1);
            tbCpf.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            tbCpf.Mask = "000,000,000-00";
            tbCpf.Name = "tbCpf";
            tbCpf.PromptChar = ' ';
            tbCpf.Size = new System.Drawing.Size(93, 21);
            tbCpf.TabIndex = 0;
            tbCpf.TextMaskFormat = System.Windows.Forms.MaskFormat.ExcludePromptAndLiterals;
            tbCpf.Enter += new System.EventHandler(tbCpf_Enter);
            // 
            // tbCrc
            // 
            tbCrc.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            tbCrc.Location = new System.Drawing.Point(467, 1);
            tbCrc.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            tbCrc.MaxLength = 15;
            tbCrc.Name = "tbCrc";
            tbCrc.Size = new System.Drawing.Size(116, 21);
            tbCrc.TabIndex = 2;
            // 
            // tbNome
            // 
            tbNome.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            tbNome.Location = new System.Drawing.Point(85, 24);
            tbNome.Margin = new System.Windows.Forms.Padding(3, 1, 1, 1);
            tbNome.MaxLength = 100;
            tbNome.Name = "tbNome";
            tbNome.Size = new System.Drawing.Size(583, 21);
            tbNome.TabIndex = 2;
            // 
            // tbEmail
            // 
            tbEmail.CharacterCasing = System.Windows.Forms.CharacterCasing.Lower;
            tbEmail.Location = new System.Drawing.Point(85, 227);
            tbEmail.Margin = new System.Windows.Forms.Padding(3, 1, 1, 1);
            tbEmail.MaxLength = 255;
            tbEmail.Name = "tbEmail";
            tbEmail.Size = new System.Drawing.Size(580, 21);
            tbEmail.TabIndex = 17;
            // 
            // ckAtivo
            // 
            ckAtivo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            ckAtivo.AutoSize = true;
            ckAtivo.Location = new System.Drawing.Point(617, 3);
            ckAtivo.Margin = new System.Windows.Forms.Padding(3, 3, 1, 3);
            ckAtivo.Name = "ckAtivo";
            ckAtivo.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            ckAtivo.Size = new System.Drawing.Size(51, 17);
            ckAtivo.TabIndex = 0;
            ckAtivo.TabStop = false;
            ckAtivo.Text = "Ativo";
            ckAtivo.UseVisualStyleBackColor = true;
            // 
            // ContabilistaView
            // 
            AcceptButton = btSalvar;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            CancelButton = btCancelar;
            ClientSize = new System.Drawing.Size(704, 313);
            Controls.Add(panelExterno);
            Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(600, 39);
            Name = "ContabilistaView";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "227 - Cadastro de contabilistas";
            Load += new System.EventHandler(view_Load);
            ((System.ComponentModel.ISupportInitialize)contasCorrentesBindingSource).EndInit();
            panelExterno.ResumeLayout(false);
            panelExterno.PerformLayout();
            panelBotoes.ResumeLayout(false);
            panelPrincipal.ResumeLayout(false);
            panelPrincipal.PerformLayout();
            panelDados.ResumeLayout(false);
            panelDados.PerformLayout();
            panelTelefones.ResumeLayout(false);
            panelTelefones.PerformLayout();
            panelMunicipio.ResumeLayout(false);
            panelMunicipio.PerformLayout();
            panelComplemento.ResumeLayout(false);
            panelComplemento.PerformLayout();
            panelLogradouro.ResumeLayout(false);
            panelLogradouro.PerformLayout();
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
