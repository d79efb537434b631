/*
 * Extends IView with filter editing, ledger display from a ledger filter DTO, and header
 * assignment from a list of strings.
 */
using DataTransfer.DTO;
using System.Collections.Generic;
namespace SOLLANEX.Interfaces
{
    public interface IDemonstrativoDeResultadoIRPFView : GRBase.generico.IView
    {
        bool EditaFiltro(FiltroDoDemonstrativoDeResultadoIRPFDTO filtro);
        void ApresentaRazao(FiltroDoRazaoIRPFDTO filtro);
        void AtribuiCabecalhos(List<string> meses);
    }
}
