/*
 * Checks a CPF by recomputing its two check digits after non-digit characters are dropped.
 * digitoVerificador weights the digits before each check digit in descending order and reduces the
 * sum modulo 11.
 */
using System.Linq;

namespace Infra.Service
{
    public static class ValidadorDeCpf
    {
        public static bool Valida(string cpf)
        {
            if (cpf == null)
            {
                return false;
            }
            int[] digitos = cpf.Where(char.IsDigit).Select(c => c - '0').ToArray();
            // Exactly 11 digits are required, and one repeated digit is rejected outright.
            if (digitos.Length != 11 || digitos.All(d => d == digitos[0]))
            {
                return false;
            }
            return digitos[9] == digitoVerificador(digitos, 9) && digitos[10] == digitoVerificador(digitos, 10);
        }

        private static int digitoVerificador(int[] digitos, int quantidade)
        {
            int soma = 0;
            for (int i = 0; i < quantidade; i++)
            {
                // Weights run from quantidade + 1 down to 2. The first check digit uses weights 10
                // to 2 over nine digits, and the second uses 11 to 2 over ten.
                soma += digitos[i] * (quantidade + 1 - i);
            }
            int resto = soma % 11;
            return resto < 2 ? 0 : 11 - resto;
        }
    }
}
