/*
 * Carries a company's state registration number, its active flag and its EFD profile text.
 */
namespace DataTransfer.DTO
{
    public class InscricaoEstadualDTO
    {
        public int Id { get; set; }
        public int IdEmpresa { get; set; }
        public string Numero { get; set; }
        public bool Ativa { get; set; }
        public string PerfilEFD { get; set; }
    }
}
