using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Facilities.classes;
using WebserviceClients.Services;

namespace Facilities.Caches
{
    /// <summary>
    /// Plano de contas do IRPF
    /// </summary>
    public class ContaIRPFCache : CacheBase
    {
        private List<ContaIRPFDTO> contas;

        public List<ContaIRPFDTO> Contas
        {
            get
            {
                garanteCarga();
                return contas;
            }
        }

        public List<ContaIRPFDTO> ContasAtivas => Contas.Where(c => c.Ativa).ToList();
        public List<ContaIRPFDTO> ContasSinteticas => Contas.Where(c => c.Grau < MaiorGrau).ToList();
        public List<ContaIRPFDTO> ContasAnaliticas => Contas.Where(c => c.Grau == MaiorGrau).ToList();

        /// <summary>
        /// Grau das contas analíticas
        /// </summary>
        public int MaiorGrau => Contas.Select(c => c.Grau).DefaultIfEmpty(0).Max();

        protected override object Dados => contas;

        public override void Carrega()
        {
            contas = IRPFService.ListaContasIRPF(Login.SessionId).OrderBy(c => c.Classificacao).ToList();
            IsCarregado = true;
        }

        public void Reinicia()
        {
            IsCarregado = false;
            contas = null;
        }

        public ContaIRPFDTO ConsultaContaPorId(int id)
        {
            return Contas.FirstOrDefault(c => c.Id == id);
        }

        /// <summary>
        /// Maior sequência entre as filhas da conta mãe (0 se não houver filhas)
        /// </summary>
        public int MaiorSequenciaClassificacao(ContaIRPFDTO contaMae)
        {
            return Contas.Where(c => c.IdContaMae == contaMae.Id)
                .Select(c => int.TryParse(c.Classificacao.Split('.').Last(), out var sequencia) ? sequencia : 0)
                .DefaultIfEmpty(0).Max();
        }

        public void AdicionaConta(ContaIRPFDTO conta)
        {
            Contas.Add(conta);
            contas.Sort((a, b) => string.CompareOrdinal(a.Classificacao, b.Classificacao));
        }

        public void ExcluiConta(ContaIRPFDTO conta)
        {
            Contas.RemoveAll(c => c.Id == conta.Id);
        }
    }
}
