/*
 * Extends IView for LCDPR work: exporting an LCDPR DTO, editing fiscal entries under a
 * consultation-mode flag, choosing one accounting entry from a sequence, picking and editing a
 * file by name, and a save dialog with a default name.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
namespace SOLLANEX.Interfaces
{
    public interface ILCDPRView : GRBase.generico.IView
    {
        void Exporta(LCDPRDTO livroCaixa);
        bool EditaLancamentoFiscal(LancamentoIRPFDTO lancamento, bool isModoConsulta);
        LancamentoContabilDTO SelecionaLancamentoContabil(IEnumerable<LancamentoContabilDTO> lancamentos);
        string SelecionaArquivo();
        void EditaArquivo(string nomeDoArquivo);
        string ApresentaSaveDialog(string defaultFileName);
    }
}
