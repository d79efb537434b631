/*
 * Pairs an account level with the number of digits its codes use.
 */
namespace DataTransfer.DTO
{
    public class GrauDeContaContabilDTO
    {
        public int Id { get; set; }
        public int Grau { get; set; }
        public int QuantidadeDeDigitos { get; set; }
    }
}
