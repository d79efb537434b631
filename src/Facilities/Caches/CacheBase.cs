using Newtonsoft.Json;

namespace Facilities.Caches
{
    /// <summary>
    /// Cache local de dados do servidor
    /// </summary>
    public abstract class CacheBase
    {
        /// <summary>
        /// Versão dos dados mantidos, para saber se mudaram desde a última carga
        /// </summary>
        public int Versao { get; private set; }

        protected bool IsCarregado { get; set; }

        /// <summary>
        /// Recarrega os dados do servidor
        /// </summary>
        public abstract void Carrega();

        protected abstract object Dados { get; }

        public void CalculaVersao()
        {
            Versao = JsonConvert.SerializeObject(Dados).GetHashCode();
        }

        protected void garanteCarga()
        {
            if (IsCarregado)
                return;
            Carrega();
            IsCarregado = true;
            CalculaVersao();
        }
    }
}
