/*
 * Exposes one shared instance of each server-data cache as a static property, created when the
 * class is first used. Atualiza forces a reload of whichever caches the caller passes.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
using WebserviceClients.Services;

namespace Facilities.Caches
{
    /// <summary>
    /// Caches dos cadastros do servidor, carregados no primeiro uso
    /// </summary>
    public static class Cache
    {
        public static EmpresaCache EmpresaCache { get; } = new EmpresaCache();
        public static ContaIRPFCache ContaIRPFCache { get; } = new ContaIRPFCache();
        public static ParametroDeSistemaCache ParametroDeSistemaCache { get; } = new ParametroDeSistemaCache();
        public static ClienteFornecedorCache ClienteFornecedorCache { get; } = new ClienteFornecedorCache();
        public static ContaContabilCache ContaContabilCache { get; } = new ContaContabilCache();
        /// <summary>
        /// These plain list caches take a ContabilidadeGerencial query directly as their loading
        /// delegate.
        /// </summary>
        public static CacheDeLista<UnidadeDeNegocioDTO> UnidadeDeNegocioCache { get; } = new CacheDeLista<UnidadeDeNegocioDTO>(ContabilidadeGerencial.ListaUnidadesDeNegocio);
        public static CacheDeLista<AnoAgricolaDTO> AnoAgricolaCache { get; } = new CacheDeLista<AnoAgricolaDTO>(ContabilidadeGerencial.ListaAnosAgricolas);

        /// <summary>
        /// Recarrega os caches informados
        /// </summary>
        public static void Atualiza(List<CacheBase> caches)
        {
            // Calls Carrega directly, so each cache reloads in list order even if it is already
            // loaded.
            foreach (var cache in caches)
                cache.Carrega();
        }
    }
}
