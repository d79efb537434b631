/*
 * Lays out an export dialog. A two-column table of label and control rows fills the form. The
 * given confirm button and a new Cancel button sit in a strip docked at the bottom, and the border
 * is fixed and cannot be maximized. Periodo packs two date boxes into one control so a date range
 * fits on a single row.
 */
using System.Drawing;
using System.Windows.Forms;
using GRBase.components;

namespace SOLLANEX.Views
{
    /// <summary>
    /// Monta os diálogos de exportação: uma linha por rótulo e controle e, embaixo, o botão de confirmação e o Cancelar
    /// </summary>
    internal static class LayoutDeDialogo
    {
        /// <summary>
        /// Each row adds its label and then its control, and with two columns the table places them
        /// left and right. The client height is 54 plus 30 per row, so three rows give a 480 by 144
        /// client area.
        /// </summary>
        public static void Monta(Form form, Button btConfirmar, params (string Rotulo, Control Controle)[] linhas)
        {
            var tabela = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(10) };
            foreach (var linha in linhas)
            {
                tabela.Controls.Add(new Label { Text = linha.Rotulo, AutoSize = true, Anchor = AnchorStyles.Left });
                tabela.Controls.Add(linha.Controle);
            }
            var btCancelar = new Button { Name = "btCancelar", Text = "Cancelar", DialogResult = DialogResult.Cancel };
            // The flow runs right to left and Cancel is added first, so Cancel sits at the far
            // right with the confirm button to its left.
            var botoes = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            botoes.Controls.Add(btCancelar);
            botoes.Controls.Add(btConfirmar);
            // The table is added before the button strip, so the strip docks first and the table
            // fills only the space left above it.
            form.Controls.Add(tabela);
            form.Controls.Add(botoes);
            // Enter triggers the confirm button and Esc triggers Cancel, whose DialogResult closes
            // the dialog as Cancel.
            form.AcceptButton = btConfirmar;
            form.CancelButton = btCancelar;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = false;
            form.ClientSize = new Size(480, 54 + 30 * linhas.Length);
        }

        public static Control Periodo(DateTextBox tbDataInicial, DateTextBox tbDataFinal)
        {
            var painel = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = Padding.Empty };
            painel.Controls.AddRange(new Control[] { tbDataInicial, new Label { Text = "a", AutoSize = true, Margin = new Padding(3, 6, 3, 0) }, tbDataFinal });
            return painel;
        }
    }
}
