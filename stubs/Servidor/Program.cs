// Substituto (stand-in) do servidor do ERP: o servidor real não está disponível.
using System;
using System.Configuration;
using System.IO;
using System.Threading;

namespace Servidor
{
    static class Program
    {
        static void Main(string[] args)
        {
            var endereco = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["Endereco"];
            var dados = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dados.json");
            using (var servidor = new ServidorHttp(Banco.Carrega(dados)))
            {
                servidor.Inicia(endereco);
                Console.WriteLine("Servidor em " + endereco);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
