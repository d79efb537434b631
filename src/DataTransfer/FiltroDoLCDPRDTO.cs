/*
 * Holds LCDPR report criteria: companies, a period and a scope text. IsGrupo reports whether the
 * scope is the group option.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class FiltroDoLCDPRDTO
    {
        public List<int> IdsEmpresas { get; set; }
        public BasicPeriodoDTO Periodo { get; set; }
        public string Abrangencia { get; set; }

        /// <summary>
        /// Compares ignoring case, so "grupo" also counts, and a null Abrangencia gives false. The
        /// literal has the same value as Constants.AbrangenciasDoLCDPR.GRUPO.
        /// </summary>
        public bool IsGrupo => string.Equals(Abrangencia, "Grupo", StringComparison.OrdinalIgnoreCase);

        public static void Copia(FiltroDoLCDPRDTO origem, FiltroDoLCDPRDTO destino)
        {
            destino.IdsEmpresas = origem.IdsEmpresas?.ToList();
            // Clone gives the copy its own period object, so changing its dates or flags leaves
            // the source filter unchanged.
            destino.Periodo = origem.Periodo?.Clone();
            destino.Abrangencia = origem.Abrangencia;
        }

        public FiltroDoLCDPRDTO Clona()
        {
            var clone = new FiltroDoLCDPRDTO();
            Copia(this, clone);
            return clone;
        }
    }
}
