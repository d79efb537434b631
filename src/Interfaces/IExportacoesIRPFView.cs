/*
 * Extends IView with ExportaParaDominio and ExportaParaNasajon, which both take the same IRPF
 * export DTO type and return a bool.
 */
using DataTransfer.DTO;
namespace SOLLANEX.Interfaces
{
    public interface IExportacoesIRPFView : GRBase.generico.IView
    {
        bool ExportaParaDominio(ExportacaoIRPFDTO exportacao);
        bool ExportaParaNasajon(ExportacaoIRPFDTO exportacao);
    }
}
