/*
 * Caches the IRPF chart of accounts ordered by classification and derives the active, synthetic
 * and analytic subsets from the account grade. Local edits go through AdicionaConta and
 * ExcluiConta on the cached list. Reinicia only marks the cache unloaded, so the next read fetches
 * it again.
 */
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using WebserviceClients.Services;

namespace Facilities.Caches
{
    /// <summary>
    /// Plano de contas do IRPF
    /// </summary>
    public class ContaIRPFCache : CacheDeLista<ContaIRPFDTO>
    {
        public ContaIRPFCache() : base(sessionId => IRPFService.ListaContasIRPF(sessionId).OrderBy(c => c.Classificacao).ToArray()) { }

        public List<ContaIRPFDTO> Contas => Itens;

        public List<ContaIRPFDTO> ContasAtivas => Contas.Where(c => c.Ativa).ToList();
        /// <summary>
        /// Grades below the highest count as synthetic and the highest as analytic; MaiorGrau is
        /// evaluated again for each account inside the filter.
        /// </summary>
        public List<ContaIRPFDTO> ContasSinteticas => Contas.Where(c => c.Grau < MaiorGrau).ToList();
        public List<ContaIRPFDTO> ContasAnaliticas => Contas.Where(c => c.Grau == MaiorGrau).ToList();

        /// <summary>
        /// Grau das contas analíticas
        /// </summary>
        public int MaiorGrau => Contas.Select(c => c.Grau).DefaultIfEmpty(0).Max();

        public void Reinicia()
        {
            IsCarregado = false;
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
            // Takes the last dot-separated segment, so children 1.2.3 and 1.2.10 give 10; a
            // non-numeric segment counts as 0.
            return Contas.Where(c => c.IdContaMae == contaMae.Id)
                .Select(c => int.TryParse(c.Classificacao.Split('.').Last(), out var sequencia) ? sequencia : 0)
                .DefaultIfEmpty(0).Max();
        }

        public void AdicionaConta(ContaIRPFDTO conta)
        {
            Contas.Add(conta);
            // Re-sorts ordinally by Classificacao so the new account takes its place among the
            // others.
            Contas.Sort((a, b) => string.CompareOrdinal(a.Classificacao, b.Classificacao));
        }

        public void ExcluiConta(ContaIRPFDTO conta)
        {
            Contas.RemoveAll(c => c.Id == conta.Id);
        }
    }
}
