using Xunit;

// Os testes compartilham o estado estático do cliente (sessão, endereço do servidor, caches)
[assembly: CollectionBehavior(DisableTestParallelization = true)]
