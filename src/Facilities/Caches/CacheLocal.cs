/*
 * Lazily loads the chart-of-accounts grades and the session user's permitted checking accounts,
 * keeping each in a static field after one server query. A null field makes the next read query
 * the server again. The grades can be reset by assigning null through the setter.
 */
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Facilities.classes;
using WebserviceClients.Services;

namespace Facilities.Caches
{
    /// <summary>
    /// Dados do servidor guardados na sessão, recarregados quando anulados
    /// </summary>
    public static class CacheLocal
    {
        private static List<GrauDeContaContabilDTO> grausDoPlanoDeContas;
        private static List<ContaCorrenteDTO> contasCorrentesPermitidas;

        public static List<GrauDeContaContabilDTO> GrausDoPlanoDeContas
        {
            // Sorted by Grau ascending, so list order follows grade order.
            get => grausDoPlanoDeContas ?? (grausDoPlanoDeContas = ContabilidadeGerencial.ListaGrausDeContasContabeis(Login.SessionId).OrderBy(g => g.Grau).ToList());
            set => grausDoPlanoDeContas = value;
        }

        public static IEnumerable<GrauDeContaContabilDTO> GrausDeContasContabeisDTO => GrausDoPlanoDeContas;

        /// <summary>
        /// Contas correntes que o usuário da sessão pode movimentar
        /// </summary>
        public static List<ContaCorrenteDTO> ContasCorrentesPermitidas =>
            contasCorrentesPermitidas ?? (contasCorrentesPermitidas = ContabilidadeGerencial.ListaContasCorrentesPermitidas(Login.SessionId).ToList());
    }
}
