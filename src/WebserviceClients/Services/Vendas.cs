/*
 * Wraps the sales routes under "Vendas/". Each sends only the session id and receives an array.
 */
using DataTransfer.DTO;
using WebserviceClients.Rest;

namespace WebserviceClients.Services
{
    /// <summary>
    /// Operações de vendas no servidor (clientes/fornecedores, inscrições estaduais)
    /// </summary>
    public static partial class Vendas
    {
        public static ClienteFornecedorDTO[] ListaClientesFornecedores(string sessionId) =>
            RestClient.Post<ClienteFornecedorDTO[]>("Vendas/ListaClientesFornecedores", new object[] { sessionId });

        public static InscricaoEstadualDTO[] ListaInscricoesEstaduais(string sessionId) =>
            RestClient.Post<InscricaoEstadualDTO[]>("Vendas/ListaInscricoesEstaduais", new object[] { sessionId });
    }
}
