using DataTransfer.DTO;

namespace Presentation.Infra.Factory
{
    /// <summary>
    /// Cria as contas do IRPF subordinadas a uma conta sintética
    /// </summary>
    public class ContaIRPFFactory
    {
        /// <summary>
        /// Conta filha ativa: classificação da mãe seguida da sequência com os dígitos do grau, natureza e grupo do DRE herdados
        /// </summary>
        public ContaIRPFDTO Cria(ContaIRPFDTO contaMae, GrauDeContaContabilDTO grau, int sequencia)
        {
            // For example, mother "1.01", a grau of 3 digits and sequence 7 give "1.01.007". A
            // sequence longer than the grau's digits is kept whole, not cut.
            return new ContaIRPFDTO
            {
                IdContaMae = contaMae.Id,
                Classificacao = contaMae.Classificacao + "." + sequencia.ToString().PadLeft(grau.QuantidadeDeDigitos, '0'),
                Grau = grau.Grau,
                Natureza = contaMae.Natureza,
                GrupoDoDRE = contaMae.GrupoDoDRE,
                Ativa = true,
            };
        }
    }
}
