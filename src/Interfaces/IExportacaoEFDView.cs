/*
 * Extends IView with a single parameterless save-dialog call returning a string.
 */
namespace SOLLANEX.Interfaces
{
    public interface IExportacaoEFDView : GRBase.generico.IView
    {
        string ApresentaSaveDialog();
    }
}
