/*
 * Read-only modal view of one accounting entry: a header label with its main data above a grid of
 * its Partidas, and a Fechar button.
 */
using System.Windows.Forms;
using DataTransfer.DTO;

namespace GRBase.generico.Views
{
    /// <summary>
    /// Apresenta, somente para consulta, um lançamento da contabilidade gerencial
    /// </summary>
    public class LancamentoContabilView : GenericFormModal
    {
        public LancamentoContabilView(LancamentoContabilDTO lancamento)
        {
            var cabecalho = new Label
            {
                Dock = DockStyle.Top,
                Height = 70,
                Text = string.Format("Lançamento {0} - {1}\r\nData: {2:dd/MM/yyyy}   Documento: {3}   Valor: {4:#,##0.00}\r\n{5}",
                    lancamento.Id, lancamento.NomeDaEmpresa, lancamento.Data, lancamento.NumeroDocumento, lancamento.Valor, lancamento.Historico)
            };
            var grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                DataSource = lancamento.Partidas
            };
            var btFechar = new Button { Text = "Fechar", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            // WinForms docks the last-added control first, so the Fill grid is added first and
            // takes the space left by the top header and the bottom button.
            Controls.Add(grid);
            Controls.Add(cabecalho);
            Controls.Add(btFechar);
            // As CancelButton with DialogResult Cancel, Esc or Fechar ends ShowDialog.
            CancelButton = btFechar;
            ClientSize = new System.Drawing.Size(640, 360);
            Text = "Lançamento contábil";
        }
    }
}
