/*
 * Caches the company list from Administracao and offers lookups by id, the active subset and a
 * per-CNPJ/CPF deduplication.
 */
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using WebserviceClients.Services;

namespace Facilities.Caches
{
    public class EmpresaCache : CacheDeLista<EmpresaDTO>
    {
        public EmpresaCache() : base(sessionId => Administracao.ListaEmpresas(sessionId)) { }

        public List<EmpresaDTO> Empresas => Itens;

        public IEnumerable<EmpresaDTO> EmpresasAtivas => Empresas.Where(e => e.Ativa);

        public EmpresaDTO Consulta(int id)
        {
            return Empresas.FirstOrDefault(e => e.Id == id);
        }

        /// <summary>
        /// Empresas dos ids, uma por CNPJ/CPF
        /// </summary>
        public IEnumerable<EmpresaDTO> ListaEmpresasDistintas(IEnumerable<int> ids)
        {
            // For each CnpjCpf, keeps the first company in cached-list order; ids with no matching
            // company are ignored.
            return Empresas.Where(e => ids.Contains(e.Id)).GroupBy(e => e.CnpjCpf).Select(g => g.First()).ToList();
        }
    }
}
