/*
 * Wraps the managerial accounting routes. Each posts to "ContabilidadeGerencial/" plus its name
 * with a positional array that starts with the session id, and deserializes the reply.
 */
using DataTransfer.DTO;
using WebserviceClients.Rest;

namespace WebserviceClients.Services
{
    /// <summary>
    /// Operações da contabilidade gerencial no servidor
    /// </summary>
    public static partial class ContabilidadeGerencial
    {
        public static GrauDeContaContabilDTO[] ListaGrausDeContasContabeis(string sessionId) =>
            RestClient.Post<GrauDeContaContabilDTO[]>("ContabilidadeGerencial/ListaGrausDeContasContabeis", new object[] { sessionId });

        /// <summary>
        /// The fiscal entry id goes second, after the session id, and the reply is the list of
        /// related accounting entries.
        /// </summary>
        public static LancamentoContabilDTO[] ListaLancamentosContabeisRelacionadasALancamentoFiscal(string sessionId, int idLancamentoFiscal) =>
            RestClient.Post<LancamentoContabilDTO[]>("ContabilidadeGerencial/ListaLancamentosContabeisRelacionadasALancamentoFiscal", new object[] { sessionId, idLancamentoFiscal });

        public static ContaCorrenteDTO[] ListaContasCorrentesPermitidas(string sessionId) =>
            RestClient.Post<ContaCorrenteDTO[]>("ContabilidadeGerencial/ListaContasCorrentesPermitidas", new object[] { sessionId });

        /// <summary>
        /// The reply is deserialized into ContaIRPFDTO, the same type the IRPF routes use for
        /// accounts.
        /// </summary>
        public static ContaIRPFDTO[] ListaContasContabeis(string sessionId) =>
            RestClient.Post<ContaIRPFDTO[]>("ContabilidadeGerencial/ListaContasContabeis", new object[] { sessionId });

        public static UnidadeDeNegocioDTO[] ListaUnidadesDeNegocio(string sessionId) =>
            RestClient.Post<UnidadeDeNegocioDTO[]>("ContabilidadeGerencial/ListaUnidadesDeNegocio", new object[] { sessionId });

        public static AnoAgricolaDTO[] ListaAnosAgricolas(string sessionId) =>
            RestClient.Post<AnoAgricolaDTO[]>("ContabilidadeGerencial/ListaAnosAgricolas", new object[] { sessionId });
    }
}
