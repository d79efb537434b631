/*
 * View contract that edits an accountant, optionally in read-only mode.
 */
using DataTransfer.DTO;
using GRBase.generico;

namespace SOLLANEX.Interfaces
{
    public interface IContabilistasView : IView
    {
        bool EditaContabilista(ContabilistaDTO contabilista, bool isModoConsulta);
    }
}
