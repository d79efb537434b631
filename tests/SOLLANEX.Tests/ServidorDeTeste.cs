/*
 * Starts ServidorHttp over data read from dados.json next to the test binaries and points
 * RestClient at it. It then logs in, so the client services in the tests talk to this server;
 * Dispose stops it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Facilities.Caches;
using Facilities.classes;
using Servidor;
using WebserviceClients.Rest;

namespace SOLLANEX.Tests
{
    /// <summary>
    /// Inicia o servidor substituto no próprio processo, numa porta livre, e abre a sessão do usuário ADMIN com preferências novas e recarrega os caches
    /// </summary>
    public class ServidorDeTeste : IDisposable
    {
        private readonly ServidorHttp servidor;

        public Banco Banco { get; }

        public ServidorDeTeste()
        {
            // Binding port 0 lets the system pick a free port, and the listener is stopped so the
            // server can take that port.
            var porta = new TcpListener(IPAddress.Loopback, 0);
            porta.Start();
            var endereco = "http://127.0.0.1:" + ((IPEndPoint)porta.LocalEndpoint).Port + "/";
            porta.Stop();
            Banco = Banco.Carrega(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dados.json"));
            servidor = new ServidorHttp(Banco);
            servidor.Inicia(endereco);
            RestClient.EnderecoDoServidor = endereco;
            // Using a new random temporary directory as the configuration home keeps preferences
            // from earlier runs out.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            Login.AbreSessao("ADMIN");
            // The caches are reset after login so data from the previous test's server is not
            // reused.
            Cache.ContaIRPFCache.Reinicia();
            Cache.Atualiza(new List<CacheBase> { Cache.EmpresaCache, Cache.ParametroDeSistemaCache, Cache.ClienteFornecedorCache });
            CacheLocal.GrausDoPlanoDeContas = null;
        }

        public void Dispose()
        {
            servidor.Dispose();
        }
    }
}
