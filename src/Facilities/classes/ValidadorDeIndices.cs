/*
 * Checks a set of selected row indices and throws when there are none, too many or any out of
 * range.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facilities.classes
{
    /// <summary>
    /// Valida a seleção de linhas de uma grade antes de o view model usá-las
    /// </summary>
    public static class ValidadorDeIndices
    {
        public static void Valida(IEnumerable<int> indices)
        {
            // Using int.MaxValue as the maximum leaves only the negative-index check in effect.
            Valida(indices, int.MaxValue, false);
        }

        public static void Valida(IEnumerable<int> indices, bool apenasUm)
        {
            Valida(indices, int.MaxValue, apenasUm);
        }

        public static void Valida(IEnumerable<int> indices, int indiceMaximo, bool apenasUm)
        {
            // Checks run in order: empty, then more than one when apenasUm is set, then any index
            // below 0 or above indiceMaximo. For example, [0, 5] with a maximum of 4 fails the
            // last check.
            var lista = indices.ToList();
            if (lista.Count == 0)
                throw new Exception("Nenhum registro selecionado!");
            if (apenasUm && lista.Count > 1)
                throw new Exception("Selecione apenas um registro!");
            if (lista.Any(i => i < 0 || i > indiceMaximo))
                throw new ArgumentOutOfRangeException(nameof(indices));
        }
    }
}
