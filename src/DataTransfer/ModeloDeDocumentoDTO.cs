/*
 * Holds a named document template text with an id and a long TimeStamp value.
 */
namespace DataTransfer.DTO
{
    public class ModeloDeDocumentoDTO
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public string Texto { get; set; }
        public long TimeStamp { get; set; }
    }
}
