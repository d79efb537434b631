using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Facilities.classes;
using Servidor;
using WebserviceClients.Rest;

namespace SOLLANEX.Tests
{
    /// <summary>
    /// Inicia o servidor substituto no próprio processo, numa porta livre, e abre a sessão do usuário ADMIN
    /// </summary>
    public class ServidorDeTeste : IDisposable
    {
        private readonly ServidorHttp servidor;

        public Banco Banco { get; }

        public ServidorDeTeste()
        {
            var porta = new TcpListener(IPAddress.Loopback, 0);
            porta.Start();
            var endereco = "http://127.0.0.1:" + ((IPEndPoint)porta.LocalEndpoint).Port + "/";
            porta.Stop();
            Banco = Banco.Carrega(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dados.json"));
            servidor = new ServidorHttp(Banco);
            servidor.Inicia(endereco);
            RestClient.EnderecoDoServidor = endereco;
            Login.AbreSessao("ADMIN");
        }

        public void Dispose()
        {
            servidor.Dispose();
        }
    }
}
