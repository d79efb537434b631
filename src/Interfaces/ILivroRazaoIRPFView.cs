/*
 * Mirrors ILivroDiarioIRPFView with the ledger shown by URL, and adds SelecionaContas, which takes
 * and returns lists of integer account ids.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
namespace SOLLANEX.Interfaces
{
    public interface ILivroRazaoIRPFView : GRBase.generico.IView
    {
        void ExibeRazao(string url);
        bool EditaModelo(ModeloDeDocumentoDTO modelo, bool modoConsulta);
        List<int> SelecionaContas(List<int> idsContasSelecionadas);
    }
}
