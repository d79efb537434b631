using DataTransfer.DTO;
using WebserviceClients.Rest;

namespace WebserviceClients.Services
{
    /// <summary>
    /// Operações do módulo IRPF no servidor
    /// </summary>
    public static partial class IRPFService
    {
        public static ContabilistaDTO[] ListaContabilistas(string sessionId) =>
            RestClient.Post<ContabilistaDTO[]>("IRPFService/ListaContabilistas", new object[] { sessionId });

        public static ContabilistaDTO ConsultaContabilista(string sessionId, int id) =>
            RestClient.Post<ContabilistaDTO>("IRPFService/ConsultaContabilista", new object[] { sessionId, id });

        public static IdentificadorDTO SalvaContabilista(string sessionId, ContabilistaDTO contabilista) =>
            RestClient.Post<IdentificadorDTO>("IRPFService/SalvaContabilista", new object[] { sessionId, contabilista });

        public static void ExcluiContabilista(string sessionId, int id) =>
            RestClient.Post("IRPFService/ExcluiContabilista", new object[] { sessionId, id });

        public static ContaIRPFDTO[] ListaContasIRPF(string sessionId) =>
            RestClient.Post<ContaIRPFDTO[]>("IRPFService/ListaContasIRPF", new object[] { sessionId });
    }
}
