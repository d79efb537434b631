/*
 * Requests linking ledger entries to a rural property. It carries a target property id plus items,
 * each with an entry id, an optional client/supplier id, an optional property id and a nature
 * string.
 */
using System.Collections.Generic;

namespace DataTransfer.Command
{
    public class VinculacaoDeImovelRuralCommand
    {
        public int IdImovelRural { get; set; }
        public List<Item> Itens { get; set; } = new List<Item>();

        public class Item
        {
            public int IdLancamento { get; set; }
            public int? IdClienteFornecedor { get; set; }
            public int? IdImovelRural { get; set; }
            public string Natureza { get; set; }
        }
    }
}
