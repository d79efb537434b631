/*
 * Extends IView with one export call taking an EFD export DTO and returning a bool.
 */
using DataTransfer.DTO;
namespace SOLLANEX.Interfaces
{
    public interface IExportacoesEFDView : GRBase.generico.IView
    {
        bool Exporta(ExportacaoEFDDTO exportacao);
    }
}
