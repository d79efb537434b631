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
    }
}
