/*
 * String helpers for CNPJ/CPF masks, fixed-width text and number parsing. FormataCnpjCpf chooses a
 * mask by digit count and fills it through Format. The parsing helpers use the invariant culture
 * and return 0 instead of throwing.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Infra.TypeExtension
{
    public static class ExtensoesDeString
    {
        public static string FromList(this IEnumerable<string> list, string separator)
        {
            // A null list gives an empty string, and string.Join writes null elements as empty.
            return list == null ? string.Empty : string.Join(separator, list);
        }

        public static string FormataCnpjCpf(this string s)
        {
            // A null input reaches no mask and is returned as null.
            string digitos = s.RemoveNonNumericChars();
            if (digitos.Length == 11)
            {
                // For example, "12345678901" gives "123.456.789-01".
                return digitos.Format("###.###.###-##");
            }
            if (digitos.Length == 14)
            {
                return digitos.Format("##.###.###/####-##");
            }
            // Any other digit count returns the input unchanged, punctuation included.
            return s;
        }

        public static string DesformataCnpjCpf(this string s)
        {
            // A null input gives an empty string.
            return s.RemoveNonNumericChars();
        }

        // Preenche os '#' da máscara com os caracteres do texto: "12345678".Format("#####-###") = "12345-678"
        public static string Format(this string s, string mask)
        {
            if (s == null || string.IsNullOrEmpty(mask))
            {
                return s;
            }
            StringBuilder sb = new StringBuilder();
            int posicao = 0;
            foreach (char c in mask)
            {
                // Formatting stops once the text runs out, so "1234".Format("##-##-##") gives
                // "12-34", and characters beyond the mask are ignored.
                if (posicao >= s.Length)
                {
                    break;
                }
                if (c == '#')
                {
                    sb.Append(s[posicao++]);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        // Texto para os arquivos da Receita Federal: sem acentos, só ASCII imprimível, sem o separador '|'
        public static string ToAsciiReceitaFederal(this string s)
        {
            if (s == null)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder(s.Length);
            foreach (char c in s.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark)
                {
                    continue;
                }
                // º and ª have no canonical decomposition, so they survive FormD and are mapped to
                // letters here before the ASCII filter would drop them.
                if (c == 'º')
                {
                    sb.Append('o');
                }
                else if (c == 'ª')
                {
                    sb.Append('a');
                }
                else if (c >= ' ' && c <= '~' && c != '|')
                {
                    sb.Append(c);
                }
                else if (char.IsWhiteSpace(c))
                {
                    sb.Append(' ');
                }
            }
            return sb.ToString().Trim();
        }

        public static string Truncate(this string s, int max)
        {
            // A negative max on a non-empty string reaches Substring and throws
            // ArgumentOutOfRangeException.
            if (s == null || s.Length <= max)
            {
                return s;
            }
            return s.Substring(0, max);
        }

        public static string RemoveNonNumericChars(this string s)
        {
            return s == null ? string.Empty : new string(s.Where(char.IsDigit).ToArray());
        }

        public static string Left(this string s, int n)
        {
            return s.Truncate(n);
        }

        public static string Right(this string s, int n)
        {
            if (s == null || s.Length <= n)
            {
                return s;
            }
            // For example, "12345".Right(2) gives "45"; a negative n throws.
            return s.Substring(s.Length - n);
        }

        public static int ToInt(this string s)
        {
            int valor;
            // Surrounding whitespace and a sign are allowed, but "1.000" and values outside int
            // range give 0.
            return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out valor) ? valor : 0;
        }

        public static decimal ToDecimal(this string s)
        {
            decimal valor;
            // Only a dot separates decimals and thousands separators are not accepted, so "1.5"
            // gives 1.5 and "1,5" gives 0.
            NumberStyles estilo = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint;
            return decimal.TryParse(s, estilo, CultureInfo.InvariantCulture, out valor) ? valor : 0;
        }
    }
}
