/*
 * Extends IView with ExibeDiario, which takes a URL string, and EditaModelo, which edits a
 * document model DTO under a consultation flag.
 */
using DataTransfer.DTO;
namespace SOLLANEX.Interfaces
{
    public interface ILivroDiarioIRPFView : GRBase.generico.IView
    {
        void ExibeDiario(string url);
        bool EditaModelo(ModeloDeDocumentoDTO modelo, bool modoConsulta);
    }
}
