/*
 * Extends IView with only the fiscal-entry editing and accounting-entry selection calls also found
 * in ILancamentosIRPFView and ILCDPRView.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
namespace SOLLANEX.Interfaces
{
    public interface IRazaoIRPFView : GRBase.generico.IView
    {
        bool EditaLancamentoFiscal(LancamentoIRPFDTO lancamento, bool isModoConsulta);
        LancamentoContabilDTO SelecionaLancamentoContabil(IEnumerable<LancamentoContabilDTO> lancamentos);
    }
}
