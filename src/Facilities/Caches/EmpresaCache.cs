using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Facilities.classes;
using WebserviceClients.Services;

namespace Facilities.Caches
{
    public class EmpresaCache : CacheBase
    {
        private List<EmpresaDTO> empresas;

        public List<EmpresaDTO> Empresas
        {
            get
            {
                garanteCarga();
                return empresas;
            }
        }

        public IEnumerable<EmpresaDTO> EmpresasAtivas => Empresas.Where(e => e.Ativa);

        protected override object Dados => empresas;

        public override void Carrega()
        {
            empresas = Administracao.ListaEmpresas(Login.SessionId).ToList();
            IsCarregado = true;
        }

        public EmpresaDTO Consulta(int id)
        {
            return Empresas.FirstOrDefault(e => e.Id == id);
        }

        /// <summary>
        /// Empresas dos ids, uma por CNPJ/CPF
        /// </summary>
        public IEnumerable<EmpresaDTO> ListaEmpresasDistintas(IEnumerable<int> ids)
        {
            return Empresas.Where(e => ids.Contains(e.Id)).GroupBy(e => e.CnpjCpf).Select(g => g.First()).ToList();
        }
    }
}
