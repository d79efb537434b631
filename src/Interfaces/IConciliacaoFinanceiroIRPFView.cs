/*
 * View contract for IRPF reconciliation: picking checking accounts against preselected ids,
 * editing an entry, optionally read-only, and choosing one accounting entry.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
using GRBase.generico;

namespace SOLLANEX.Interfaces
{
    public interface IConciliacaoFinanceiroIRPFView : IView
    {
        List<ContaCorrenteDTO> SelecionaContasCorrentes(IEnumerable<ContaCorrenteDTO> contasCorrentes, IEnumerable<int> idsContasCorrentes);

        bool EditaLancamento(LancamentoIRPFDTO lancamento, bool isModoConsulta);

        LancamentoContabilDTO SelecionaLancamentoContabil(IEnumerable<LancamentoContabilDTO> lancamentos);
    }
}
