/*
 * Extends IView with filter editing for entries, plus the fiscal-entry editing and single
 * accounting-entry selection calls that ILCDPRView and IRazaoIRPFView declare too.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
namespace SOLLANEX.Interfaces
{
    public interface ILancamentosIRPFView : GRBase.generico.IView
    {
        bool EditaFiltro(FiltroDeLancamentosIRPFDTO filtro);
        bool EditaLancamentoFiscal(LancamentoIRPFDTO lancamento, bool isModoConsulta);
        LancamentoContabilDTO SelecionaLancamentoContabil(IEnumerable<LancamentoContabilDTO> lancamentos);
    }
}
