using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Facilities.classes;
using Infra.TypeExtension;
using WebserviceClients.Services;

namespace Facilities.Caches
{
    public class ParametroDeSistemaCache : CacheBase
    {
        private List<ParametroDeSistemaDTO> parametros;

        protected override object Dados => parametros;

        public override void Carrega()
        {
            parametros = Administracao.ListaParametrosDeSistema(Login.SessionId).ToList();
            IsCarregado = true;
        }

        public ParametroDeSistemaDTO Consulta(string nome)
        {
            garanteCarga();
            return parametros.FirstOrDefault(p => p.Nome == nome);
        }

        public DateTime ValorDeParametroAsDateTime(string nome)
        {
            return (Consulta(nome)?.Valor).FormatAndParse();
        }

        public bool ValorDeParametroAsBool(string nome)
        {
            var valor = Consulta(nome)?.Valor;
            return valor == "S" || string.Equals(valor, "true", StringComparison.OrdinalIgnoreCase) || valor == "1";
        }

        public int ValorDeParametroAsInt(string nome)
        {
            return int.TryParse(Consulta(nome)?.Valor, out var valor) ? valor : 0;
        }
    }
}
