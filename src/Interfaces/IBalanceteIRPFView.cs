/*
 * View contract for the IRPF trial balance: editing its filter and opening the ledger.
 */
using DataTransfer.DTO;
using GRBase.generico;

namespace SOLLANEX.Interfaces
{
    public interface IBalanceteIRPFView : IView
    {
        bool EditaFiltro(FiltroDoBalanceteIRPFDTO filtro);

        void ApresentaRazao(FiltroDoRazaoIRPFDTO filtro);
    }
}
