/*
 * Holds a system parameter as a name and a string value, with an id and a TimeStamp.
 */
namespace DataTransfer.DTO
{
    public class ParametroDeSistemaDTO
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public string Valor { get; set; }
        public long TimeStamp { get; set; }
    }
}
