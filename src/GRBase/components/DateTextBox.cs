using System;
using System.Windows.Forms;

namespace GRBase.components
{
    /// <summary>
    /// Caixa de texto de data (dd/MM/yyyy) com um botão de calendário
    /// </summary>
    public class DateTextBox : UserControl
    {
        private readonly Button btCalendario;
        private readonly MonthCalendar calendario;

        public TextBox TextBox { get; }

        public DateTextBox()
        {
            TextBox = new TextBox { Dock = DockStyle.Fill, MaxLength = 10 };
            btCalendario = new Button { Dock = DockStyle.Right, Width = 22, Text = "..." };
            calendario = new MonthCalendar { MaxSelectionCount = 1 };
            Controls.Add(TextBox);
            Controls.Add(btCalendario);
            Size = new System.Drawing.Size(100, 21);
            btCalendario.Click += btCalendario_Click;
            calendario.DateSelected += calendario_DateSelected;
        }

        private void btCalendario_Click(object sender, EventArgs e)
        {
            if (DateTime.TryParse(TextBox.Text, out var data))
                calendario.SetDate(data);
            var form = FindForm();
            if (form == null)
                return;
            calendario.Location = form.PointToClient(PointToScreen(new System.Drawing.Point(0, Height)));
            form.Controls.Add(calendario);
            calendario.BringToFront();
            calendario.Focus();
        }

        private void calendario_DateSelected(object sender, DateRangeEventArgs e)
        {
            TextBox.Text = e.Start.ToString("dd/MM/yyyy");
            calendario.Parent?.Controls.Remove(calendario);
            TextBox.Focus();
        }
    }
}
