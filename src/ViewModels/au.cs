namespace SOLLANEX.ViewModels
{
    /// <summary>
    /// Nomes das propriedades notificadas pelos view models
    /// </summary>
    internal static class au
    {
        public const string Ativo = nameof(Ativo);
        public const string Nome = nameof(Nome);
        public const string Cpf = nameof(Cpf);
        public const string Crc = nameof(Crc);
        public const string Cnpj = nameof(Cnpj);
        public const string Cep = nameof(Cep);
        public const string Logradouro = nameof(Logradouro);
        public const string NumeroDoImovel = nameof(NumeroDoImovel);
        public const string ComplementoDoEndereco = nameof(ComplementoDoEndereco);
        public const string Bairro = nameof(Bairro);
        public const string Telefone = nameof(Telefone);
        public const string Fax = nameof(Fax);
        public const string Email = nameof(Email);
        public const string IdMunicipio = nameof(IdMunicipio);
        public const string NomeDoMunicipio = nameof(NomeDoMunicipio);
        public const string SiglaDoEstado = nameof(SiglaDoEstado);
        public const string IdEmpresa = nameof(IdEmpresa);
        public const string DataInicial = nameof(DataInicial);
        public const string DataFinal = nameof(DataFinal);
        public const string CodigoDaEmpresa = nameof(CodigoDaEmpresa);
        public const string CodigoDaFilial = nameof(CodigoDaFilial);
        public const string NomeDoUsuario = nameof(NomeDoUsuario);
    }
}
