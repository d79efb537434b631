using System;
using System.Drawing;
using System.Windows.Forms;

namespace GRBase.components
{
    /// <summary>
    /// Botão de filtro: a descrição do filtro (clicável) e um ícone de fechar
    /// </summary>
    public class FilterButton : UserControl
    {
        public delegate void TextClickHandler(object sender, EventArgs e);

        public event TextClickHandler TextClick;

        /// <summary>
        /// A descrição do filtro; as telas ligam o texto dela ao view model
        /// </summary>
        public new Label Text { get; }

        public Control CloseIcon { get; }

        public FilterButton()
        {
            Text = new Label { AutoSize = true, Margin = new Padding(3, 6, 0, 3), Padding = new Padding(4, 2, 4, 2), BackColor = Color.LightSteelBlue, Cursor = Cursors.Hand };
            CloseIcon = new Label { AutoSize = true, Margin = new Padding(0, 8, 3, 3), Text = "×", Cursor = Cursors.Hand };
            var painel = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, Margin = new Padding(0) };
            painel.Controls.Add(Text);
            painel.Controls.Add(CloseIcon);
            Controls.Add(painel);
            AutoSize = true;
            Text.Click += (s, e) => TextClick?.Invoke(this, e);
        }
    }
}
