namespace Facilities.Caches
{
    /// <summary>
    /// Cache local de dados do servidor
    /// </summary>
    public abstract class CacheBase
    {
        protected bool IsCarregado { get; set; }

        /// <summary>
        /// Recarrega os dados do servidor
        /// </summary>
        public abstract void Carrega();

        /// <summary>
        /// Chamado depois de uma mudança local nos dados do cache. Nada a recalcular: o cache não guarda versão à
        /// parte, a versão é a dos próprios dados em memória, e Cache.Atualiza sempre os recarrega do servidor
        /// </summary>
        public void CalculaVersao()
        {
        }

        protected void garanteCarga()
        {
            if (IsCarregado)
                return;
            Carrega();
            IsCarregado = true;
        }
    }
}
