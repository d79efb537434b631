/*
 * Holds a municipality's id, name and state abbreviation, with its IBGE code kept as a string.
 */
namespace DataTransfer.DTO
{
    public class MunicipioDTO
    {
        public int Id { get; set; }
        public string Nome { get; set; }
        public string SiglaDoEstado { get; set; }
        public string CodigoIbge { get; set; }
    }
}
