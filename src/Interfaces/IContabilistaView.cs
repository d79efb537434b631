/*
 * View contract adding one operation that picks and returns a municipality.
 */
using DataTransfer.DTO;
using GRBase.generico;

namespace SOLLANEX.Interfaces
{
    public interface IContabilistaView : IView
    {
        MunicipioDTO SelecionaMunicipio();
    }
}
