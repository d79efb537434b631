using System.Windows.Forms;

namespace GRBase.components
{
    /// <summary>
    /// Linhas "rótulo valor" no topo de uma tela, para mostrar o filtro aplicado
    /// </summary>
    public class PainelDeDescricoes : TableLayoutPanel
    {
        public PainelDeDescricoes()
        {
            Dock = DockStyle.Top;
            AutoSize = true;
            ColumnCount = 2;
        }

        /// <summary>
        /// Acrescenta uma linha e devolve o rótulo do valor
        /// </summary>
        public Label Adiciona(string rotulo)
        {
            var valor = new Label { AutoSize = true };
            Controls.Add(new Label { Text = rotulo, AutoSize = true, ForeColor = System.Drawing.Color.Gray });
            Controls.Add(valor);
            return valor;
        }
    }
}
