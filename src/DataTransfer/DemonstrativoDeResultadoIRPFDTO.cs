/*
 * Holds an income statement report: label texts keyed by name, the covered companies as one
 * string, the month headings, and one row per account. Each row has twelve monthly columns and a
 * total.
 */
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class DemonstrativoDeResultadoIRPFDTO
    {
        public Dictionary<string, string> Descricoes { get; set; } = new Dictionary<string, string>();
        public string Empresas { get; set; }
        public List<string> Meses { get; set; } = new List<string>();
        public List<Item> Detalhes { get; set; } = new List<Item>();

        public class Item
        {
            public int IdConta { get; set; }
            public int Grau { get; set; }
            public string NomeConta { get; set; }
            /// <summary>
            /// Twelve fixed monthly columns. ValorTotal is stored beside them rather than computed
            /// here, so whoever fills a row must set it as well.
            /// </summary>
            public decimal Valor01 { get; set; }
            public decimal Valor02 { get; set; }
            public decimal Valor03 { get; set; }
            public decimal Valor04 { get; set; }
            public decimal Valor05 { get; set; }
            public decimal Valor06 { get; set; }
            public decimal Valor07 { get; set; }
            public decimal Valor08 { get; set; }
            public decimal Valor09 { get; set; }
            public decimal Valor10 { get; set; }
            public decimal Valor11 { get; set; }
            public decimal Valor12 { get; set; }
            public decimal ValorTotal { get; set; }
        }
    }
}
