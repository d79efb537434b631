/*
 * Wraps the rural property routes under "Imobilizado/". Each sends a positional array starting
 * with the session id and deserializes the result.
 */
using DataTransfer.DTO;
using WebserviceClients.Rest;

namespace WebserviceClients.Services
{
    /// <summary>
    /// Operações do imobilizado no servidor (imóveis rurais)
    /// </summary>
    public static partial class Imobilizado
    {
        /// <summary>
        /// The company id follows the session id.
        /// </summary>
        public static ImoveisRuraisDTO ListaImoveisHabilitadosParaLancamentos(string sessionId, int idEmpresa) =>
            RestClient.Post<ImoveisRuraisDTO>("Imobilizado/ListaImoveisHabilitadosParaLancamentos", new object[] { sessionId, idEmpresa });

        public static ImoveisRuraisDTO ListaImoveisRurais(string sessionId, FiltroDeImoveisRuraisDTO filtro) =>
            RestClient.Post<ImoveisRuraisDTO>("Imobilizado/ListaImoveisRurais", new object[] { sessionId, filtro });
    }
}
