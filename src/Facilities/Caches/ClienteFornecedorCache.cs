/*
 * Caches the client/supplier list from Vendas and finds an entry by id.
 */
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using WebserviceClients.Services;

namespace Facilities.Caches
{
    public class ClienteFornecedorCache : CacheDeLista<ClienteFornecedorDTO>
    {
        public ClienteFornecedorCache() : base(Vendas.ListaClientesFornecedores) { }

        public IEnumerable<ClienteFornecedorDTO> ClientesFornecedores => Itens;

        public ClienteFornecedorDTO Consulta(int? id)
        {
            // A null id returns null without loading the list; an unknown id also gives null.
            return id == null ? null : ClientesFornecedores.FirstOrDefault(c => c.Id == id);
        }
    }
}
