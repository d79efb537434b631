// Substituto (stand-in) do servidor do ERP: cadastros lidos pelos caches do cliente.
using System.Linq;
using DataTransfer.DTO;

namespace Servidor
{
    public partial class IRPFService : Servico
    {
        public ContaIRPFDTO[] ListaContasIRPF(string sessionId)
        {
            return Banco.ContasIRPF.OrderBy(c => c.Classificacao).ToArray();
        }
    }

    public partial class ContabilidadeGerencial : Servico
    {
        public GrauDeContaContabilDTO[] ListaGrausDeContasContabeis(string sessionId)
        {
            return Banco.GrausDeContas.OrderBy(g => g.Grau).ToArray();
        }

        public ContaIRPFDTO[] ListaContasContabeis(string sessionId)
        {
            return Banco.ContasContabeis.OrderBy(c => c.Classificacao).ToArray();
        }

        public UnidadeDeNegocioDTO[] ListaUnidadesDeNegocio(string sessionId)
        {
            return Banco.UnidadesDeNegocio.OrderBy(u => u.Nome).ToArray();
        }

        public AnoAgricolaDTO[] ListaAnosAgricolas(string sessionId)
        {
            return Banco.AnosAgricolas.OrderBy(a => a.DataInicial).ToArray();
        }
    }

    public partial class Vendas : Servico
    {
        public ClienteFornecedorDTO[] ListaClientesFornecedores(string sessionId)
        {
            return Banco.ClientesFornecedores.OrderBy(c => c.Nome).ToArray();
        }
    }
}
