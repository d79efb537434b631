using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Facilities.classes;
using WebserviceClients.Services;

namespace Facilities.Caches
{
    public class ClienteFornecedorCache : CacheBase
    {
        private List<ClienteFornecedorDTO> clientesFornecedores;

        public IEnumerable<ClienteFornecedorDTO> ClientesFornecedores
        {
            get
            {
                garanteCarga();
                return clientesFornecedores;
            }
        }

        protected override object Dados => clientesFornecedores;

        public override void Carrega()
        {
            clientesFornecedores = Vendas.ListaClientesFornecedores(Login.SessionId).ToList();
            IsCarregado = true;
        }

        public ClienteFornecedorDTO Consulta(int? id)
        {
            return id == null ? null : ClientesFornecedores.FirstOrDefault(c => c.Id == id);
        }
    }
}
