/*
 * Accepts a trimmed address with exactly one '@', no whitespace, and a dot in the domain followed
 * by a non-empty last label.
 */
using System.Text.RegularExpressions;

namespace Infra.Service
{
    public static class ValidadorDeEmail
    {
        private static readonly Regex formato = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s.]+$", RegexOptions.Compiled);

        public static bool Valida(string email)
        {
            return !string.IsNullOrWhiteSpace(email) && formato.IsMatch(email.Trim());
        }
    }
}
