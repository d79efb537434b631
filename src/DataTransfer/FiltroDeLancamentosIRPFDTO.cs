/*
 * Filters IRPF entries by a date range, where each end applies only when its flag is set, and by a
 * list of companies. Clona builds an independent copy through Copia.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class FiltroDeLancamentosIRPFDTO
    {
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        public bool IsConsiderarDataInicial { get; set; }
        public bool IsConsiderarDataFinal { get; set; }
        public List<int> IdsEmpresas { get; set; }

        public static void Copia(FiltroDeLancamentosIRPFDTO origem, FiltroDeLancamentosIRPFDTO destino)
        {
            destino.DataInicial = origem.DataInicial;
            destino.DataFinal = origem.DataFinal;
            destino.IsConsiderarDataInicial = origem.IsConsiderarDataInicial;
            destino.IsConsiderarDataFinal = origem.IsConsiderarDataFinal;
            // A fresh list keeps the copy's company selection separate from the original's; a null
            // list is copied as null.
            destino.IdsEmpresas = origem.IdsEmpresas?.ToList();
        }

        public FiltroDeLancamentosIRPFDTO Clona()
        {
            var clone = new FiltroDeLancamentosIRPFDTO();
            Copia(this, clone);
            return clone;
        }
    }
}
