/*
 * A fixed-size modal dialog for exporting the LCDPR in the federal revenue layout: it picks the
 * special situation, the start indicator and the accountant, plus a situation date whose row is
 * shown only when the view model says so. Controls are placed by absolute coordinates. On Load the
 * three combos receive their lists from the view model and are then bound to its properties.
 * Exportar delegates to the view model, and ApresentaSaveDialog asks for a path starting from a
 * suggested file name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DataTransfer.DTO;
using GRBase.components;
using GRBase.generico;
using SOLLANEX.Interfaces;
using SOLLANEX.ViewModels;

namespace SOLLANEX.Views
{
    /// <summary>
    /// Exportação do LCDPR no leiaute da Receita Federal
    /// </summary>
    public class ExportacaoLCDPRView : GenericFormModal, IExportacaoLCDPRView
    {
        private readonly ExportacaoLCDPRViewModel viewModel;

        private ComboBox cbSituacao;
        private ComboBox cbIndicadorDeInicio;
        private ComboBox cbContabilista;
        private Panel panelDataSituacaoEspecial;
        private DateTextBox tbDataSituacaoEspecial;
        private Button btExportar;
        private Button btCancelar;
        private SaveFileDialog saveDialog;

        public ExportacaoLCDPRView(LCDPRDTO livroCaixa)
        {
            InitializeComponent();
            viewModel = new ExportacaoLCDPRViewModel(this, livroCaixa);
        }

        public override void AtribuiDataSources()
        {
            cbSituacao.DataSource = viewModel.Situacoes;
            cbIndicadorDeInicio.DataSource = viewModel.IndicadoresDeInicio;
            cbContabilista.DataSource = viewModel.Contabilistas;
        }

        public override void AtribuiDataBindings()
        {
            cbSituacao.DataBindings.Add("SelectedValue", viewModel, "CodigoSituacao", true, DataSourceUpdateMode.OnPropertyChanged);
            cbIndicadorDeInicio.DataBindings.Add("SelectedValue", viewModel, "CodigoIndicadorDeInicio", true, DataSourceUpdateMode.OnPropertyChanged);
            cbContabilista.DataBindings.Add("SelectedValue", viewModel, "IdContabilista", true, DataSourceUpdateMode.OnPropertyChanged);
            // OnValidation: the view model sees the date only when the field validates, such as on
            // losing focus, not on every keystroke.
            tbDataSituacaoEspecial.TextBox.DataBindings.Add("Text", viewModel, "DataSituacaoEspecial", true, DataSourceUpdateMode.OnValidation);
            // Never means the panel only reads IsDataSituacaoEspecialVisivel and never writes its
            // visibility back.
            panelDataSituacaoEspecial.DataBindings.Add("Visible", viewModel, "IsDataSituacaoEspecialVisivel", true, DataSourceUpdateMode.Never);
        }

        public string ApresentaSaveDialog(string defaultFileName)
        {
            // Overwriting the name each time makes every call start from defaultFileName rather
            // than the previous choice.
            saveDialog.FileName = defaultFileName;

            return saveDialog.ShowDialog(this) == DialogResult.OK ? saveDialog.FileName : null;
        }

        /// <summary>
        /// Every combo shares x 140, width 300 and a non-editable drop-down; only name, row and
        /// member names vary.
        /// </summary>
        private static ComboBox combo(string nome, int y, string displayMember, string valueMember)
        {
            return new ComboBox
            {
                Name = nome, Location = new Point(140, y), Width = 300, DropDownStyle = ComboBoxStyle.DropDownList,
                DisplayMember = displayMember, ValueMember = valueMember
            };
        }

        /// <summary>
        /// The date panel at y 40 sits between the situation row (12) and the start indicator row
        /// (72). Cancelar closes through its DialogResult; Exportar has none, so closing after it
        /// is left to the code it runs. Enter triggers Exportar as AcceptButton.
        /// </summary>
        private void InitializeComponent()
        {
            cbSituacao = combo("cbSituacao", 12, "Nome", "Codigo");
            cbIndicadorDeInicio = combo("cbIndicadorDeInicio", 72, "Nome", "Codigo");
            cbContabilista = combo("cbContabilista", 102, "Nome", "Id");
            tbDataSituacaoEspecial = new DateTextBox { Name = "tbDataSituacaoEspecial", Location = new Point(140, 0) };
            panelDataSituacaoEspecial = new Panel { Location = new Point(0, 40), Size = new Size(450, 24) };
            panelDataSituacaoEspecial.Controls.Add(new Label { Text = "Data da situação:", Location = new Point(12, 3), AutoSize = true });
            panelDataSituacaoEspecial.Controls.Add(tbDataSituacaoEspecial);
            btExportar = new Button { Text = "Exportar", Location = new Point(284, 140) };
            btCancelar = new Button { Text = "Cancelar", Location = new Point(365, 140), DialogResult = DialogResult.Cancel };
            saveDialog = new SaveFileDialog { Filter = "Arquivo texto (*.txt)|*.txt", DefaultExt = "txt" };
            Controls.Add(new Label { Text = "Situação especial:", Location = new Point(12, 15), AutoSize = true });
            Controls.Add(new Label { Text = "Indicador de início:", Location = new Point(12, 75), AutoSize = true });
            Controls.Add(new Label { Text = "Contabilista:", Location = new Point(12, 105), AutoSize = true });
            Controls.AddRange(new Control[] { cbSituacao, panelDataSituacaoEspecial, cbIndicadorDeInicio, cbContabilista, btExportar, btCancelar });
            AcceptButton = btExportar;
            CancelButton = btCancelar;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(456, 176);
            Text = "Exportação do LCDPR - leiaute da Receita Federal";
            btExportar.Click += btExportar_Click;
            Load += view_Load;
        }

        /// <summary>
        /// Lists are set before bindings so each SelectedValue finds its items.
        /// </summary>
        private void view_Load(object sender, EventArgs e)
        {
            AtribuiDataSources();
            AtribuiDataBindings();
        }

        private void btExportar_Click(object sender, EventArgs e)
        {
            viewModel.Exporta();
        }
    }
}
