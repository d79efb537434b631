/*
 * Checks a CNPJ by recomputing its two check digits, ignoring any non-digit characters such as
 * mask punctuation. digitoVerificador takes a weighted sum modulo 11 of the digits that precede
 * each check digit, using the matching weight table.
 */
using System.Linq;

namespace Infra.Service
{
    public static class ValidadorDeCnpj
    {
        /// <summary>
        /// The first table weights the first 12 digits. The second weights 13 digits, so it
        /// includes the first check digit.
        /// </summary>
        private static readonly int[] pesosDoPrimeiroDigito = { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };
        private static readonly int[] pesosDoSegundoDigito = { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };

        public static bool Valida(string cnpj)
        {
            if (cnpj == null)
            {
                return false;
            }
            int[] digitos = cnpj.Where(char.IsDigit).Select(c => c - '0').ToArray();
            // Exactly 14 digits are required, and a string of one repeated digit is rejected
            // before any check digit is computed.
            if (digitos.Length != 14 || digitos.All(d => d == digitos[0]))
            {
                return false;
            }
            return digitos[12] == digitoVerificador(digitos, pesosDoPrimeiroDigito)
                && digitos[13] == digitoVerificador(digitos, pesosDoSegundoDigito);
        }

        private static int digitoVerificador(int[] digitos, int[] pesos)
        {
            int soma = 0;
            for (int i = 0; i < pesos.Length; i++)
            {
                soma += digitos[i] * pesos[i];
            }
            int resto = soma % 11;
            // A remainder of 0 or 1 gives digit 0; otherwise the digit is 11 minus the remainder,
            // so a sum of 58 gives remainder 3 and digit 8.
            return resto < 2 ? 0 : 11 - resto;
        }
    }
}
