/*
 * Extends IView with a save-dialog call that, unlike the other export views, takes a default file
 * name.
 */
namespace SOLLANEX.Interfaces
{
    public interface IExportacaoLCDPRView : GRBase.generico.IView
    {
        string ApresentaSaveDialog(string defaultFileName);
    }
}
