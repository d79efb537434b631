/*
 * Reports a company's fiscal-year closing status as free text.
 */
namespace DataTransfer.DTO
{
    public class EncerramentoDeExercicioIRPFDTO
    {
        public int IdEmpresa { get; set; }
        public string NomeDaEmpresa { get; set; }
        public string Situacao { get; set; }
    }
}
