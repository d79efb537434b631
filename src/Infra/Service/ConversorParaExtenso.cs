/*
 * Writes a decimal amount of reais as uppercase Portuguese words. Converte rounds the amount to
 * cents, splits it into reais and centavos, and joins the two parts with "E". extensoDoNumero
 * breaks an integer into groups of three digits, spells each group with extensoDoTrio, adds the
 * scale word from grupos, and places "E" before the final group where Portuguese requires it. A
 * negative amount is handled only by a "MENOS" prefix.
 */
using System;
using System.Collections.Generic;

namespace Infra.Service
{
    // Valor monetário por extenso, em maiúsculas: 12 = "DOZE REAIS", 1,50 = "UM REAL E CINQUENTA CENTAVOS"
    public class ConversorParaExtenso
    {
        private static readonly string[] unidades =
        {
            "", "UM", "DOIS", "TRÊS", "QUATRO", "CINCO", "SEIS", "SETE", "OITO", "NOVE",
            "DEZ", "ONZE", "DOZE", "TREZE", "QUATORZE", "QUINZE", "DEZESSEIS", "DEZESSETE", "DEZOITO", "DEZENOVE",
        };
        /// <summary>
        /// Indices 0 and 1 are empty because values below 20 come whole from unidades.
        /// </summary>
        private static readonly string[] dezenas =
        {
            "", "", "VINTE", "TRINTA", "QUARENTA", "CINQUENTA", "SESSENTA", "SETENTA", "OITENTA", "NOVENTA",
        };
        /// <summary>
        /// centenas[1] is "CENTO"; a group of exactly 100 is handled separately as "CEM" in
        /// extensoDoTrio.
        /// </summary>
        private static readonly string[] centenas =
        {
            "", "CENTO", "DUZENTOS", "TREZENTOS", "QUATROCENTOS", "QUINHENTOS", "SEISCENTOS", "SETECENTOS", "OITOCENTOS", "NOVECENTOS",
        };
        // nome do grupo de três dígitos no singular e no plural, do menor para o maior
        private static readonly string[,] grupos =
        {
            { "", "" },
            { "MIL", "MIL" },
            { "MILHÃO", "MILHÕES" },
            { "BILHÃO", "BILHÕES" },
            { "TRILHÃO", "TRILHÕES" },
        };

        public string Converte(decimal valor)
        {
            bool isNegativo = valor < 0;
            // Math.Round uses banker's rounding by default, so 12.345 becomes 12.34 and 12.355
            // becomes 12.36.
            valor = Math.Round(Math.Abs(valor), 2);
            decimal parteInteira = decimal.Truncate(valor);
            // For example, 1.50 gives parteInteira 1 and centavos 50.
            int centavos = (int)((valor - parteInteira) * 100);
            // The cast throws OverflowException for amounts beyond the range of long.
            long reais = (long)parteInteira;

            string texto;
            if (reais == 0 && centavos == 0)
            {
                texto = "ZERO REAIS";
            }
            else if (reais == 0)
            {
                // Amounts under one real get no reais part, so 0.50 gives "CINQUENTA CENTAVOS".
                texto = extensoDosCentavos(centavos);
            }
            else
            {
                texto = extensoDosReais(reais);
                if (centavos > 0)
                {
                    texto += " E " + extensoDosCentavos(centavos);
                }
            }
            return isNegativo ? "MENOS " + texto : texto;
        }

        private static string extensoDosReais(long reais)
        {
            string texto = extensoDoNumero(reais);
            if (reais == 1)
            {
                return texto + " REAL";
            }
            // "UM MILHÃO DE REAIS", "DOIS BILHÕES DE REAIS"
            bool isMilhaoRedondo = reais >= 1000000 && reais % 1000000 == 0;
            return texto + (isMilhaoRedondo ? " DE REAIS" : " REAIS");
        }

        private static string extensoDosCentavos(int centavos)
        {
            return extensoDoNumero(centavos) + (centavos == 1 ? " CENTAVO" : " CENTAVOS");
        }

        private static string extensoDoNumero(long numero)
        {
            // Groups are stored least significant first, so 1234567 becomes [567, 234, 1].
            List<int> trios = new List<int>();
            while (numero > 0)
            {
                trios.Add((int)(numero % 1000));
                numero /= 1000;
            }

            List<string> partes = new List<string>();
            // This is the lowest non-zero index, which is the last group written, because the loop
            // below writes from the highest index down. For 1000200 the groups are [200, 0, 1], so
            // this index is 0.
            int ultimoTrioNaoNulo = -1;
            for (int i = 0; i < trios.Count; i++)
            {
                if (trios[i] != 0)
                {
                    ultimoTrioNaoNulo = i;
                    break;
                }
            }
            for (int i = trios.Count - 1; i >= 0; i--)
            {
                int trio = trios[i];
                if (trio == 0)
                {
                    continue;
                }
                string parte;
                // Numbers from 1000 to 1999 read "MIL", not "UM MIL".
                if (i == 1 && trio == 1)
                {
                    parte = "MIL";
                }
                else
                {
                    parte = extensoDoTrio(trio);
                    if (i > 0)
                    {
                        // The singular is used only for a group equal to 1. 2000000 gives "DOIS
                        // MILHÕES", and 101000000 gives "CENTO E UM MILHÕES".
                        parte += " " + (trio == 1 ? grupos[i, 0] : grupos[i, 1]);
                    }
                }
                if (partes.Count > 0)
                {
                    // "MIL E CEM", "MIL E UM", mas "MIL DUZENTOS E TRINTA"
                    bool isUltimo = i == ultimoTrioNaoNulo;
                    // Every group after the first adds a separator entry. It is "E" only before
                    // the final group and only when that group is below 100 or a whole hundred, so
                    // 1000200 gives "UM MILHÃO E DUZENTOS"; otherwise the entry is an empty
                    // string.
                    partes.Add(isUltimo && (trio < 100 || trio % 100 == 0) ? "E" : string.Empty);
                }
                partes.Add(parte);
            }
            // Dropping the empty separators keeps the join from producing double spaces.
            return string.Join(" ", partes.FindAll(p => p.Length > 0));
        }

        private static string extensoDoTrio(int trio)
        {
            // Only exactly 100 is "CEM"; 101 to 199 use "CENTO", as in 150, "CENTO E CINQUENTA".
            if (trio == 100)
            {
                return "CEM";
            }
            List<string> partes = new List<string>();
            int centena = trio / 100;
            int resto = trio % 100;
            if (centena > 0)
            {
                partes.Add(centenas[centena]);
            }
            if (resto >= 20)
            {
                // Round tens stand alone; others join the ten and the unit, so 40 gives "QUARENTA"
                // and 45 gives "QUARENTA E CINCO".
                partes.Add(resto % 10 == 0 ? dezenas[resto / 10] : dezenas[resto / 10] + " E " + unidades[resto % 10]);
            }
            else if (resto > 0)
            {
                partes.Add(unidades[resto]);
            }
            // Joining the hundred and the rest with " E " gives 345 as "TREZENTOS E QUARENTA E
            // CINCO".
            return string.Join(" E ", partes);
        }
    }
}
