/*
 * Holds the fixed text values for the LCDPR scope choice, both as single constants and as a
 * sequence listing them in order.
 */
using System.Collections.Generic;

namespace Constants
{
    public static class Constants
    {
        public static class AbrangenciasDoLCDPR
        {
            public const string INDIVIDUAL = "Individual";
            public const string GRUPO = "Grupo";

            public static IEnumerable<string> Valores
            {
                get { return new[] { INDIVIDUAL, GRUPO }; }
            }
        }
    }
}
