namespace Domain.entity
{
    // Existe apenas para que o namespace exista: PlanoDeContasIRPFViewModel e SaldosIniciaisIRPFViewModel importam Domain.entity sem usar tipos dele.
    internal static class MarcadorDeEntidade
    {
    }
}
