/*
 * Carries an accountant's registration: CPF, CRC and CNPJ identifiers, contact data and address,
 * with the municipality stored both as an id and as a name plus state abbreviation. Copia copies
 * every field onto an existing instance. No clone helper is defined here, so callers must create
 * the destination themselves.
 */
namespace DataTransfer.DTO
{
    public class ContabilistaDTO
    {
        public int Id { get; set; }
        public long TimeStamp { get; set; }
        public bool Ativo { get; set; }
        public string Nome { get; set; }
        public string Cpf { get; set; }
        public string Crc { get; set; }
        public string Cnpj { get; set; }
        public string Cep { get; set; }
        public string Logradouro { get; set; }
        public string NumeroDoImovel { get; set; }
        public string ComplementoDoEndereco { get; set; }
        public string Bairro { get; set; }
        public string Telefone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// The id and the municipality name and state are set independently of one another. Copia
        /// moves all three together, so a copy stays matched to its source.
        /// </summary>
        public int IdMunicipio { get; set; }
        public string NomeDoMunicipio { get; set; }
        public string SiglaDoEstado { get; set; }

        /// <summary>
        /// Overwrites all eighteen properties of destino. Each is a value type or string, so
        /// afterward the two instances share nothing mutable.
        /// </summary>
        public static void Copia(ContabilistaDTO origem, ContabilistaDTO destino)
        {
            destino.Id = origem.Id;
            destino.TimeStamp = origem.TimeStamp;
            destino.Ativo = origem.Ativo;
            destino.Nome = origem.Nome;
            destino.Cpf = origem.Cpf;
            destino.Crc = origem.Crc;
            destino.Cnpj = origem.Cnpj;
            destino.Cep = origem.Cep;
            destino.Logradouro = origem.Logradouro;
            destino.NumeroDoImovel = origem.NumeroDoImovel;
            destino.ComplementoDoEndereco = origem.ComplementoDoEndereco;
            destino.Bairro = origem.Bairro;
            destino.Telefone = origem.Telefone;
            destino.Fax = origem.Fax;
            destino.Email = origem.Email;
            destino.IdMunicipio = origem.IdMunicipio;
            destino.NomeDoMunicipio = origem.NomeDoMunicipio;
            destino.SiglaDoEstado = origem.SiglaDoEstado;
        }
    }
}
