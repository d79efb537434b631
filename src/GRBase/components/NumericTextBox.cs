/*
 * A TextBox that drops each keystroke not allowed by the current culture's number format and the
 * Allow* properties.
 */
using System.Globalization;
using System.Windows.Forms;

namespace GRBase.components
{
    /// <summary>
    /// Caixa de texto que aceita apenas números
    /// </summary>
    public class NumericTextBox : TextBox
    {
        public int AllowedDecimalPlaces { get; set; }
        public bool AllowGroupSeparator { get; set; }
        public bool AllowNegative { get; set; }
        public bool AllowSpace { get; set; }
        public string CustomFormat { get; set; }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            var formato = CultureInfo.CurrentCulture.NumberFormat;
            var c = e.KeyChar.ToString();
            // The check runs on the text as it will be once the selection is replaced, so typing
            // over a selected separator can enter a new one.
            var restante = Text.Remove(SelectionStart, SelectionLength);
            var separador = restante.IndexOf(formato.NumberDecimalSeparator);
            // A digit is refused when the caret is after the separator and the decimals already
            // fill AllowedDecimalPlaces. For example, with "1,23", two places and the caret at the
            // end, 4-1-1=2 ≥ 2, so the digit is refused.
            var isCasaDecimalExcedente = separador >= 0 && SelectionStart > separador
                && restante.Length - separador - formato.NumberDecimalSeparator.Length >= AllowedDecimalPlaces;
            bool isPermitido = (char.IsDigit(e.KeyChar) && !isCasaDecimalExcedente) || char.IsControl(e.KeyChar)
                || (AllowedDecimalPlaces > 0 && c == formato.NumberDecimalSeparator && separador < 0)
                || (AllowGroupSeparator && c == formato.NumberGroupSeparator)
                || (AllowNegative && c == formato.NegativeSign)
                || (AllowSpace && e.KeyChar == ' ');
            // Setting Handled drops the character. Control keys such as Backspace always pass.
            e.Handled = !isPermitido;
            base.OnKeyPress(e);
        }
    }
}
