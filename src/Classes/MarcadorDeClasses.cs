namespace SOLLANEX.Classes
{
    // Existe apenas para que o namespace exista: ConciliacaoFinanceiroIRPFViewModel importa SOLLANEX.Classes sem usar tipos dele.
    internal static class MarcadorDeClasses
    {
    }
}
