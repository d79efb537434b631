/*
 * Lists export records as plain data. Denormaliza fills in a missing list and missing period
 * objects, so later code can read Itens and each Periodo without null checks.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class ExportacoesEFDDTO
    {
        public List<Item> Itens { get; set; } = new List<Item>();

        /// <summary>
        /// Replaces a null Itens with an empty list first, because the setter accepts null and the
        /// foreach would otherwise throw.
        /// </summary>
        public void Denormaliza()
        {
            if (Itens == null)
                Itens = new List<Item>();

            foreach (var item in Itens)
            {
                // Only an item without a period gets a new empty BasicPeriodoDTO. Existing periods
                // are left untouched.
                if (item.Periodo == null)
                    item.Periodo = new BasicPeriodoDTO();
            }
        }

        public class Item
        {
            public int Id { get; set; }
            public DateTime DataDeRealizacao { get; set; }
            public int IdEmpresa { get; set; }
            public string RazaoSocialEmpresa { get; set; }
            public int IdInscricaoEstadual { get; set; }
            public string NumeroInscricaoEstadual { get; set; }
            public BasicPeriodoDTO Periodo { get; set; }
            public string CodigoFinalidade { get; set; }
            public bool IsIncluirBlocoK { get; set; }
        }
    }
}
