/*
 * Extends IView with one call that edits an IRPF account DTO and returns a bool.
 */
using DataTransfer.DTO;
namespace SOLLANEX.Interfaces
{
    public interface IPlanoDeContasIRPFView : GRBase.generico.IView
    {
        bool EditaConta(ContaIRPFDTO conta);
    }
}
