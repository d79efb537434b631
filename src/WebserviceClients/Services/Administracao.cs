/*
 * Wraps the server's administration routes. Each method posts to "Administracao/" plus its own
 * name with the arguments in a positional JSON array, the session id first, and deserializes the
 * reply into its DTO type.
 */
using DataTransfer.DTO;
using WebserviceClients.Rest;

namespace WebserviceClients.Services
{
    /// <summary>
    /// Operações de administração do ERP no servidor (sessão, municípios, empresas, parâmetros)
    /// </summary>
    public static partial class Administracao
    {
        /// <summary>
        /// Only the user name is sent, since no session exists yet, and the reply is the new
        /// session.
        /// </summary>
        public static SessaoDTO AbreSessao(string nomeDoUsuario) =>
            RestClient.Post<SessaoDTO>("Administracao/AbreSessao", new object[] { nomeDoUsuario });

        public static MunicipioDTO[] ListaMunicipios(string sessionId) =>
            RestClient.Post<MunicipioDTO[]>("Administracao/ListaMunicipios", new object[] { sessionId });

        public static EmpresaDTO[] ListaEmpresas(string sessionId) =>
            RestClient.Post<EmpresaDTO[]>("Administracao/ListaEmpresas", new object[] { sessionId });

        public static ParametroDeSistemaDTO[] ListaParametrosDeSistema(string sessionId) =>
            RestClient.Post<ParametroDeSistemaDTO[]>("Administracao/ListaParametrosDeSistema", new object[] { sessionId });

        /// <summary>
        /// The parameter follows the session id, and the reply identifies the saved record.
        /// </summary>
        public static IdentificadorDTO SalvaParametroDeSistema(string sessionId, ParametroDeSistemaDTO parametro) =>
            RestClient.Post<IdentificadorDTO>("Administracao/SalvaParametroDeSistema", new object[] { sessionId, parametro });
    }
}
