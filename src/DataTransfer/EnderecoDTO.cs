/*
 * Carries a postal address with phone and email. The municipality appears both as an internal id
 * and as its IBGE code, alongside the state abbreviation.
 */
namespace DataTransfer.DTO
{
    public class EnderecoDTO
    {
        public string Logradouro { get; set; }
        public string Numero { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public int IdMunicipio { get; set; }
        public string SiglaDoEstado { get; set; }
        public string CodigoIbgeDoMunicipio { get; set; }
        public string Cep { get; set; }
        public string Telefone { get; set; }
        public string Email { get; set; }
    }
}
