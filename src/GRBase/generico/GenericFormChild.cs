namespace GRBase.generico
{
    /// <summary>
    /// Tela filha (MDI) da janela principal
    /// </summary>
    public class GenericFormChild : GenericForm
    {
    }
}
