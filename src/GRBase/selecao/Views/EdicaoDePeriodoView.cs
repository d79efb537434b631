/*
 * Fixed dialog that edits a PeriodoDTO in place: the dates are shown as dd/MM/yyyy and written
 * back only when OK finds a valid period. OK has no DialogResult of its own, so the dialog stays
 * open until validation passes and Fecha(true) ends it.
 */
using System;
using System.Windows.Forms;
using DataTransfer.DTO;
using GRBase.components;
using GRBase.generico;
using Infra.TypeExtension;

namespace GRBase.selecao.Views
{
    /// <summary>
    /// Edição das datas inicial e final de um período
    /// </summary>
    public class EdicaoDePeriodoView : GenericFormModal
    {
        private readonly PeriodoDTO periodo;
        private DateTextBox tbDataInicial;
        private DateTextBox tbDataFinal;

        public EdicaoDePeriodoView(PeriodoDTO periodo)
        {
            this.periodo = periodo;
            InitializeComponent();
            tbDataInicial.TextBox.Text = periodo.DataInicial.ToString("dd/MM/yyyy");
            tbDataFinal.TextBox.Text = periodo.DataFinal.ToString("dd/MM/yyyy");
        }

        private void InitializeComponent()
        {
            tbDataInicial = new DateTextBox { Name = "tbDataInicial", Location = new System.Drawing.Point(100, 12) };
            tbDataFinal = new DateTextBox { Name = "tbDataFinal", Location = new System.Drawing.Point(100, 42) };
            var btOk = new Button { Text = "OK", Location = new System.Drawing.Point(110, 80) };
            var btCancelar = new Button { Text = "Cancelar", Location = new System.Drawing.Point(190, 80), DialogResult = DialogResult.Cancel };
            Controls.Add(new Label { Text = "Data inicial:", Location = new System.Drawing.Point(12, 15), AutoSize = true });
            Controls.Add(new Label { Text = "Data final:", Location = new System.Drawing.Point(12, 45), AutoSize = true });
            Controls.AddRange(new Control[] { tbDataInicial, tbDataFinal, btOk, btCancelar });
            AcceptButton = btOk;
            CancelButton = btCancelar;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(280, 116);
            Text = "Período";
            btOk.Click += btOk_Click;
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            // A result of DateTime.MinValue is treated as an unreadable date.
            var dataInicial = tbDataInicial.TextBox.Text.FormatAndParse();
            var dataFinal = tbDataFinal.TextBox.Text.FormatAndParse();
            // Rejects an unreadable date or an end date earlier than the start; equal dates are
            // accepted, e.g. 01/03 to 01/03.
            if (dataInicial == DateTime.MinValue || dataFinal == DateTime.MinValue || dataFinal < dataInicial)
            {
                showMessage(new Exception("Período inválido!"));
                return;
            }
            periodo.DataInicial = dataInicial;
            periodo.DataFinal = dataFinal;
            Fecha(true);
        }
    }
}
