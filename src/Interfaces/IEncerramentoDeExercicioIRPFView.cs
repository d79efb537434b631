/*
 * Extends IView with a single call that edits an IRPF entry DTO under a consultation-mode flag and
 * returns a bool.
 */
using DataTransfer.DTO;
namespace SOLLANEX.Interfaces
{
    public interface IEncerramentoDeExercicioIRPFView : GRBase.generico.IView
    {
        bool EditaLancamento(LancamentoIRPFDTO lancamento, bool isModoConsulta);
    }
}
