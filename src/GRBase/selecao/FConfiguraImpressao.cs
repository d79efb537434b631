/*
 * Fixed dialog for the paper and orientation of a grid's PDF print; the combos are public so the
 * caller can read the choice, and start at A4 and Paisagem.
 */
using System.Drawing;
using System.Windows.Forms;
using GRBase.generico;

namespace GRBase.selecao
{
    /// <summary>
    /// Papel e orientação da impressão de uma grade em PDF
    /// </summary>
    public class FConfiguraImpressao : GenericFormModal
    {
        public ComboBox cbPapel;
        public ComboBox cbOrientacao;

        public FConfiguraImpressao()
        {
            InitializeComponent();
            cbPapel.SelectedIndex = 0;
            cbOrientacao.SelectedIndex = 0;
        }

        private void InitializeComponent()
        {
            cbPapel = new ComboBox { Name = "cbPapel", Location = new Point(90, 12), Width = 160, DropDownStyle = ComboBoxStyle.DropDownList };
            // Na ordem dos papéis de PdfUtility.PdfBuilder
            cbPapel.Items.AddRange(new object[] { "A4", "A3", "Carta", "Ofício" });
            cbOrientacao = new ComboBox { Name = "cbOrientacao", Location = new Point(90, 42), Width = 160, DropDownStyle = ComboBoxStyle.DropDownList };
            cbOrientacao.Items.AddRange(new object[] { "Paisagem", "Retrato" });
            var btOk = new Button { Text = "OK", Location = new Point(94, 80), DialogResult = DialogResult.OK };
            var btCancelar = new Button { Text = "Cancelar", Location = new Point(175, 80), DialogResult = DialogResult.Cancel };
            Controls.Add(new Label { Text = "Papel:", Location = new Point(12, 15), AutoSize = true });
            Controls.Add(new Label { Text = "Orientação:", Location = new Point(12, 45), AutoSize = true });
            Controls.AddRange(new Control[] { cbPapel, cbOrientacao, btOk, btCancelar });
            AcceptButton = btOk;
            CancelButton = btCancelar;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(264, 116);
            Text = "Configuração da impressão";
        }
    }
}
