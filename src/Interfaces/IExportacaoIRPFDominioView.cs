/*
 * Has the same shape as IExportacaoEFDView: IView plus a parameterless save-dialog call returning
 * a string.
 */
namespace SOLLANEX.Interfaces
{
    public interface IExportacaoIRPFDominioView : GRBase.generico.IView
    {
        string ApresentaSaveDialog();
    }
}
