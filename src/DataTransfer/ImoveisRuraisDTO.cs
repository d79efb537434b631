/*
 * Lists rural properties as id and name pairs; the list starts empty rather than null.
 */
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class ImoveisRuraisDTO
    {
        public List<Item> Itens { get; set; } = new List<Item>();

        public class Item
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }
    }
}
