/*
 * Wraps a TextBox docked to fill a user control, limited to 10 characters and exposed through the
 * TextBox property.
 */
using System.Windows.Forms;

namespace GRBase.components
{
    /// <summary>
    /// Caixa de texto de data (dd/MM/yyyy)
    /// </summary>
    public class DateTextBox : UserControl
    {
        public TextBox TextBox { get; }

        public DateTextBox()
        {
            TextBox = new TextBox { Dock = DockStyle.Fill, MaxLength = 10 };
            Controls.Add(TextBox);
            Size = new System.Drawing.Size(100, 21);
        }
    }
}
