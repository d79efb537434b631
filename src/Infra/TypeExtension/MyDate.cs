/*
 * Parses dates typed into masked fields and provides small date helpers. ParseNull removes mask
 * underscores and spaces and tries a slash-separated day/month/year form first, then a digits-only
 * form. criaData checks the digits, the year width and the real calendar ranges. FormatAndParse
 * turns a failure into DateTime.MinValue.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Infra.TypeExtension
{
    public static class MyDate
    {
        // Data digitada pelo usuário (dd/MM/yyyy, ddMMyyyy, ddMMyy, ignorando os caracteres da máscara);
        // DateTime.MinValue quando vazia ou inválida.
        public static DateTime FormatAndParse(this string s)
        {
            return s.ParseNull() ?? DateTime.MinValue;
        }

        public static DateTime? ParseNull(this string s)
        {
            if (s == null)
            {
                return null;
            }
            // An empty mask such as "__/__/____" reduces to "//", which splits into three empty
            // parts and returns null from the first branch.
            string texto = s.Replace("_", string.Empty).Replace(" ", string.Empty);
            string[] partes = texto.Split('/');
            // Day and month may be one or two characters, so d/M/yy is accepted; the year width is
            // checked in criaData.
            if (partes.Length == 3 && partes[0].Length <= 2 && partes[1].Length <= 2)
            {
                return criaData(partes[0], partes[1], partes[2]);
            }
            string digitos = texto.Replace("/", string.Empty);
            // Eight digits are read as ddMMyyyy and six as ddMMyy.
            if (digitos.Length == 8 || digitos.Length == 6)
            {
                return criaData(digitos.Substring(0, 2), digitos.Substring(2, 2), digitos.Substring(4));
            }
            return null;
        }

        public static int DiferencaEmDias(DateTime dataInicial, DateTime dataFinal)
        {
            // Times are ignored, and the result is negative when dataFinal is earlier.
            return (dataFinal.Date - dataInicial.Date).Days;
        }

        public static DateTime UltimoDiaDoMes(int mes, int ano)
        {
            // A month outside 1 to 12 makes the constructor or DaysInMonth throw.
            return new DateTime(ano, mes, DateTime.DaysInMonth(ano, mes));
        }

        private static DateTime? criaData(string textoDoDia, string textoDoMes, string textoDoAno)
        {
            if (!isNumero(textoDoDia) || !isNumero(textoDoMes) || !isNumero(textoDoAno)
                || (textoDoAno.Length != 2 && textoDoAno.Length != 4))
            {
                return null;
            }
            int dia = int.Parse(textoDoDia, CultureInfo.InvariantCulture);
            int mes = int.Parse(textoDoMes, CultureInfo.InvariantCulture);
            int ano = int.Parse(textoDoAno, CultureInfo.InvariantCulture);
            if (textoDoAno.Length == 2)
            {
                // Two-digit years are expanded using the invariant calendar's TwoDigitYearMax
                // window.
                ano = CultureInfo.InvariantCulture.Calendar.ToFourDigitYear(ano);
            }
            // The month is checked before DaysInMonth, which would throw for a bad month. A day
            // past the month's end returns null instead of reaching the throwing constructor.
            if (ano < 1 || mes < 1 || mes > 12 || dia < 1 || dia > DateTime.DaysInMonth(ano, mes))
            {
                return null;
            }
            return new DateTime(ano, mes, dia);
        }

        private static bool isNumero(string texto)
        {
            // Only ASCII 0 to 9 is accepted, so the int.Parse calls above cannot fail on these
            // strings.
            return texto.Length > 0 && texto.All(c => c >= '0' && c <= '9');
        }
    }
}
