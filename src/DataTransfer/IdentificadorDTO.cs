/*
 * Carries only a record id and its timestamp value.
 */
namespace DataTransfer.DTO
{
    public class IdentificadorDTO
    {
        public int Id { get; set; }
        public long TimeStamp { get; set; }
    }
}
