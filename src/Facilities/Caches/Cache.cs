using System.Collections.Generic;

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

        /// <summary>
        /// Recarrega os caches informados
        /// </summary>
        public static void Atualiza(List<CacheBase> caches)
        {
            foreach (var cache in caches)
            {
                cache.Carrega();
                cache.CalculaVersao();
            }
        }
    }
}
