/*
 * Carries a company bank account, optionally linked to an IRPF account.
 */
namespace DataTransfer.DTO
{
    public class ContaCorrenteDTO
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public int IdEmpresa { get; set; }
        public int? IdContaIRPF { get; set; }
    }
}
