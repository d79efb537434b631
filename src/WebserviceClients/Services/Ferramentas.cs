/*
 * Wraps the document template routes under "Ferramentas/", using a positional array that starts
 * with the session id.
 */
using DataTransfer.DTO;
using WebserviceClients.Rest;

namespace WebserviceClients.Services
{
    /// <summary>
    /// Ferramentas do ERP no servidor (modelos de documentos)
    /// </summary>
    public static partial class Ferramentas
    {
        /// <summary>
        /// Name and title are sent in this order after the session id.
        /// </summary>
        public static ModeloDeDocumentoDTO ConsultaModeloDeDocumentoPorNome(string sessionId, string nome, string titulo) =>
            RestClient.Post<ModeloDeDocumentoDTO>("Ferramentas/ConsultaModeloDeDocumentoPorNome", new object[] { sessionId, nome, titulo });

        public static IdentificadorDTO SalvaModeloDeDocumento(string sessionId, ModeloDeDocumentoDTO modelo) =>
            RestClient.Post<IdentificadorDTO>("Ferramentas/SalvaModeloDeDocumento", new object[] { sessionId, modelo });
    }
}
