/*
 * Reads public instance properties by reflection, caching the property list per runtime type, and
 * turns values into pt-BR strings. Normaliza strips accents and uppercases, so search text and
 * values meet in the same form. Compara orders nulls first, compares strings culturally without
 * case, compares same-type comparables directly, and falls back to comparing formatted text.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Infra.Type
{
    // Leitura de propriedades por reflexão, formatação e comparação de valores,
    // usadas pela busca/ordenação da ExtendedBindingList e pelo FilterManager.
    internal static class LeitorDePropriedades
    {
        /// <summary>
        /// Dates, decimals and string comparisons use pt-BR regardless of the thread culture.
        /// </summary>
        private static readonly CultureInfo culturaBrasileira = new CultureInfo("pt-BR");
        private static readonly ConcurrentDictionary<System.Type, PropertyInfo[]> propriedadesPorTipo = new ConcurrentDictionary<System.Type, PropertyInfo[]>();

        public static PropertyInfo[] Propriedades(System.Type tipo)
        {
            // This keeps readable, non-indexed properties with a public getter. When a derived
            // class hides a property with new, grouping by name keeps the declaration from the
            // deepest type. GetOrAdd may run the factory twice under concurrency, but only one
            // array is stored.
            return propriedadesPorTipo.GetOrAdd(tipo, t => t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetGetMethod() != null && p.GetIndexParameters().Length == 0)
                .GroupBy(p => p.Name)
                .Select(g => g.OrderBy(p => Profundidade(p.DeclaringType)).Last())
                .ToArray());
        }

        public static PropertyInfo Propriedade(System.Type tipo, string nome)
        {
            // This returns null when the type has no such property, and Valor then reads null.
            return Propriedades(tipo).FirstOrDefault(p => p.Name == nome);
        }

        public static object Valor(object item, string nome)
        {
            if (item == null)
            {
                return null;
            }
            PropertyInfo propriedade = Propriedade(item.GetType(), nome);
            // Null items and unknown names both read as null, which Compara sorts first.
            return propriedade == null ? null : Valor(item, propriedade);
        }

        public static object Valor(object item, PropertyInfo propriedade)
        {
            return propriedade.GetValue(item, null);
        }

        public static bool IsTipoSimples(System.Type tipo)
        {
            // Nullable types count as their underlying type, so int? is treated like int. bool,
            // IntPtr and UIntPtr are excluded, while char, being primitive, is included.
            System.Type tipoBase = Nullable.GetUnderlyingType(tipo) ?? tipo;
            return tipoBase == typeof(string) || tipoBase == typeof(decimal) || tipoBase == typeof(DateTime)
                || tipoBase.IsEnum || (tipoBase.IsPrimitive && tipoBase != typeof(bool) && tipoBase != typeof(IntPtr) && tipoBase != typeof(UIntPtr));
        }

        public static string Formata(object valor)
        {
            if (valor == null)
            {
                return string.Empty;
            }
            if (valor is DateTime)
            {
                // The time of day is dropped, leaving day, month and year separated by slashes.
                return ((DateTime)valor).ToString("dd/MM/yyyy", culturaBrasileira);
            }
            if (valor is decimal)
            {
                // For example, 1234.5m gives "1.234,50".
                return ((decimal)valor).ToString("#,##0.00", culturaBrasileira);
            }
            if (valor is bool)
            {
                return (bool)valor ? "Sim" : "Não";
            }
            IFormattable formatavel = valor as IFormattable;
            if (formatavel != null)
            {
                // Enums and the other numbers go through this branch; enums yield their names.
                return formatavel.ToString(null, culturaBrasileira);
            }
            return valor.ToString();
        }

        public static string Normaliza(string texto)
        {
            if (string.IsNullOrEmpty(texto))
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder(texto.Length);
            // Decomposition splits each accented letter into its base letter and a combining mark,
            // and the marks are dropped, so "Ação" becomes "ACAO" after uppercasing.
            foreach (char c in texto.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    sb.Append(c);
                }
            }
            return sb.ToString().Normalize(NormalizationForm.FormC).ToUpperInvariant();
        }

        public static int Compara(object a, object b)
        {
            if (a == null && b == null)
            {
                return 0;
            }
            if (a == null)
            {
                return -1;
            }
            if (b == null)
            {
                return 1;
            }
            if (a is string && b is string)
            {
                // Case is ignored, but accents still count under this comparison.
                return string.Compare((string)a, (string)b, culturaBrasileira, CompareOptions.IgnoreCase);
            }
            // The types must match exactly. An int 10 against a long 9 falls to text comparison,
            // where "10" sorts before "9".
            if (a.GetType() == b.GetType() && a is IComparable)
            {
                return ((IComparable)a).CompareTo(b);
            }
            return string.Compare(Formata(a), Formata(b), culturaBrasileira, CompareOptions.IgnoreCase);
        }

        private static int Profundidade(System.Type tipo)
        {
            // Counting includes object, so object has depth 1 and a direct subclass has depth 2.
            int profundidade = 0;
            while (tipo != null)
            {
                profundidade++;
                tipo = tipo.BaseType;
            }
            return profundidade;
        }
    }
}
