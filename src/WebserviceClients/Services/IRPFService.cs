/*
 * Wraps the IRPF module routes. Each method posts to "IRPFService/" plus its own name with a
 * positional JSON array whose order must match the server's parameters, starting with the session
 * id. Typed methods deserialize the reply. Void methods discard the body but still throw when the
 * server answers with an error.
 */
using System;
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

        /// <summary>
        /// The reply body is ignored, and a failure arrives as the exception raised by RestClient.
        /// </summary>
        public static void ExcluiContabilista(string sessionId, int id) =>
            RestClient.Post("IRPFService/ExcluiContabilista", new object[] { sessionId, id });

        public static ContaIRPFDTO[] ListaContasIRPF(string sessionId) =>
            RestClient.Post<ContaIRPFDTO[]>("IRPFService/ListaContasIRPF", new object[] { sessionId });

        /// <summary>
        /// Returns the account as the server sends it back after saving.
        /// </summary>
        public static ContaIRPFDTO SalvaContaIRPF(string sessionId, ContaIRPFDTO conta) =>
            RestClient.Post<ContaIRPFDTO>("IRPFService/SalvaContaIRPF", new object[] { sessionId, conta });

        public static void ExcluiContaIRPF(string sessionId, int id) =>
            RestClient.Post("IRPFService/ExcluiContaIRPF", new object[] { sessionId, id });

        /// <summary>
        /// The new situation goes after the id, and the reply is read as a long.
        /// </summary>
        public static long AlteraSituacaoDeContaIRPF(string sessionId, int id, bool ativa) =>
            RestClient.Post<long>("IRPFService/AlteraSituacaoDeContaIRPF", new object[] { sessionId, id, ativa });

        /// <summary>
        /// Only the session id is sent.
        /// </summary>
        public static void ImportaPlanoDeContasGerencial(string sessionId) =>
            RestClient.Post("IRPFService/ImportaPlanoDeContasGerencial", new object[] { sessionId });

        public static ContaIRPFDTO ConsultaContaPeloCodigoReduzido(string sessionId, int codigoReduzido) =>
            RestClient.Post<ContaIRPFDTO>("IRPFService/ConsultaContaPeloCodigoReduzido", new object[] { sessionId, codigoReduzido });

        /// <summary>
        /// The container read for a company has the same type that SalvaSaldosIniciaisIRPF sends
        /// back.
        /// </summary>
        public static SaldosIniciaisIRPFContainerDTO ConsultaSaldosIniciaisIRPF(string sessionId, int idEmpresa) =>
            RestClient.Post<SaldosIniciaisIRPFContainerDTO>("IRPFService/ConsultaSaldosIniciaisIRPF", new object[] { sessionId, idEmpresa });

        public static void SalvaSaldosIniciaisIRPF(string sessionId, SaldosIniciaisIRPFContainerDTO container) =>
            RestClient.Post("IRPFService/SalvaSaldosIniciaisIRPF", new object[] { sessionId, container });

        public static LancamentoIRPFDTO ConsultaLancamento(string sessionId, int id) =>
            RestClient.Post<LancamentoIRPFDTO>("IRPFService/ConsultaLancamento", new object[] { sessionId, id });

        /// <summary>
        /// Returns the entry as saved by the server.
        /// </summary>
        public static LancamentoIRPFDTO SalvaLancamento(string sessionId, LancamentoIRPFDTO lancamento) =>
            RestClient.Post<LancamentoIRPFDTO>("IRPFService/SalvaLancamento", new object[] { sessionId, lancamento });

        public static void ExcluiLancamento(string sessionId, int id) =>
            RestClient.Post("IRPFService/ExcluiLancamento", new object[] { sessionId, id });

        /// <summary>
        /// The filter object is serialized whole as the second element.
        /// </summary>
        public static RazaoIRPFDTO ConsultaRazaoParaIRPF(string sessionId, FiltroDoRazaoIRPFDTO filtro) =>
            RestClient.Post<RazaoIRPFDTO>("IRPFService/ConsultaRazaoParaIRPF", new object[] { sessionId, filtro });

        public static DemonstrativoDeResultadoIRPFDTO GeraDemonstrativoDeResultadoParaIRPF(string sessionId, FiltroDoDemonstrativoDeResultadoIRPFDTO filtro) =>
            RestClient.Post<DemonstrativoDeResultadoIRPFDTO>("IRPFService/GeraDemonstrativoDeResultadoParaIRPF", new object[] { sessionId, filtro });

        public static LivroDiarioIRPFDTO ConsultaLivroDiarioParaIRPF(string sessionId, FiltroDoLivroDiarioIRPFDTO filtro) =>
            RestClient.Post<LivroDiarioIRPFDTO>("IRPFService/ConsultaLivroDiarioParaIRPF", new object[] { sessionId, filtro });

        public static LivroRazaoIRPFDTO ConsultaLivroRazaoParaIRPF(string sessionId, FiltroDoLivroRazaoIRPFDTO filtro) =>
            RestClient.Post<LivroRazaoIRPFDTO>("IRPFService/ConsultaLivroRazaoParaIRPF", new object[] { sessionId, filtro });

        /// <summary>
        /// The reporting routes take a filter DTO, while the year-end closing routes take a year
        /// and, when needed, a company id.
        /// </summary>
        public static EncerramentoDeExercicioIRPFDTO[] ListaEncerramentosDeExercicio(string sessionId, int ano) =>
            RestClient.Post<EncerramentoDeExercicioIRPFDTO[]>("IRPFService/ListaEncerramentosDeExercicio", new object[] { sessionId, ano });

        /// <summary>
        /// Both closing queries send the year before the company id.
        /// </summary>
        public static LancamentoIRPFDTO ConsultaLancamentoParaEncerramentoDeExercicio(string sessionId, int ano, int idEmpresa) =>
            RestClient.Post<LancamentoIRPFDTO>("IRPFService/ConsultaLancamentoParaEncerramentoDeExercicio", new object[] { sessionId, ano, idEmpresa });

        public static LancamentoIRPFDTO ConsultaLancamentoDeEncerramentoDeExercicio(string sessionId, int ano, int idEmpresa) =>
            RestClient.Post<LancamentoIRPFDTO>("IRPFService/ConsultaLancamentoDeEncerramentoDeExercicio", new object[] { sessionId, ano, idEmpresa });

        /// <summary>
        /// The argument order is session id, year, then company id.
        /// </summary>
        public static void ReverteEncerramentoDeExercicio(string sessionId, int ano, int idEmpresa) =>
            RestClient.Post("IRPFService/ReverteEncerramentoDeExercicio", new object[] { sessionId, ano, idEmpresa });

        /// <summary>
        /// Json.NET writes the date in ISO 8601 form.
        /// </summary>
        public static void GeraLancamentosRetroativos(string sessionId, DateTime data) =>
            RestClient.Post("IRPFService/GeraLancamentosRetroativos", new object[] { sessionId, data });

        /// <summary>
        /// Dates left empty are sent as JSON null, and the account ids go as a JSON array.
        /// </summary>
        public static ConciliacaoFinanceiroIRPFDTO ConsultaConciliacaoFinanceiroIRPF(string sessionId, int[] idsContasCorrentes, DateTime? dataInicial, DateTime? dataFinal) =>
            RestClient.Post<ConciliacaoFinanceiroIRPFDTO>("IRPFService/ConsultaConciliacaoFinanceiroIRPF", new object[] { sessionId, idsContasCorrentes, dataInicial, dataFinal });

        public static LCDPRDTO ConsultaLCDPR(string sessionId, FiltroDoLCDPRDTO filtro) =>
            RestClient.Post<LCDPRDTO>("IRPFService/ConsultaLCDPR", new object[] { sessionId, filtro });

        /// <summary>
        /// Every entry in the array is linked to the same client or supplier in one call.
        /// </summary>
        public static void VinculaLancamentosDoLCDPRaClienteFornecedor(string sessionId, int[] idsLancamentos, int idClienteFornecedor) =>
            RestClient.Post("IRPFService/VinculaLancamentosDoLCDPRaClienteFornecedor", new object[] { sessionId, idsLancamentos, idClienteFornecedor });

        /// <summary>
        /// The same document type code is applied to every listed entry.
        /// </summary>
        public static void AtribuiTipoDeDocumentoALancamentosDoLCDPR(string sessionId, int[] idsLancamentos, int codigoDoTipoDeDocumento) =>
            RestClient.Post("IRPFService/AtribuiTipoDeDocumentoALancamentosDoLCDPR", new object[] { sessionId, idsLancamentos, codigoDoTipoDeDocumento });

        /// <summary>
        /// Sends and receives the same DTO type.
        /// </summary>
        public static ExportacaoIRPFDTO ExportaLancamentos(string sessionId, ExportacaoIRPFDTO exportacao) =>
            RestClient.Post<ExportacaoIRPFDTO>("IRPFService/ExportaLancamentos", new object[] { sessionId, exportacao });
    }
}
