/*
 * Caches system parameters and reads a parameter's value by name as text, date, boolean or
 * integer.
 */
using System;
using System.Linq;
using DataTransfer.DTO;
using Infra.TypeExtension;
using WebserviceClients.Services;

namespace Facilities.Caches
{
    public class ParametroDeSistemaCache : CacheDeLista<ParametroDeSistemaDTO>
    {
        public ParametroDeSistemaCache() : base(Administracao.ListaParametrosDeSistema) { }

        public ParametroDeSistemaDTO Consulta(string nome)
        {
            return Itens.FirstOrDefault(p => p.Nome == nome);
        }

        public DateTime ValorDeParametroAsDateTime(string nome)
        {
            return (Consulta(nome)?.Valor).FormatAndParse();
        }

        public bool ValorDeParametroAsBool(string nome)
        {
            var valor = Consulta(nome)?.Valor;
            // True only for "S", "1" or "true" in any letter case; a missing parameter gives
            // false.
            return valor == "S" || string.Equals(valor, "true", StringComparison.OrdinalIgnoreCase) || valor == "1";
        }

        public int ValorDeParametroAsInt(string nome)
        {
            // A missing or non-integer value gives 0.
            return int.TryParse(Consulta(nome)?.Valor, out var valor) ? valor : 0;
        }
    }
}
