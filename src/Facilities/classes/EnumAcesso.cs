namespace Facilities.classes
{
    /// <summary>
    /// Códigos de acesso nomeados
    /// </summary>
    public enum EnumAcesso
    {
        ManutencaoModelosIrpf = 756,
        ManutencaoLancamentosIrpf = 768
    }
}
