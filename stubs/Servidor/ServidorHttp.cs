// Substituto (stand-in) do servidor do ERP: recebe as chamadas HTTP/JSON do cliente e as despacha
// para os métodos das classes de serviço (IRPFService, Administracao, IrpfAPI, ...).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Servidor
{
    /// <summary>
    /// Rota REST de um método que recebe um único objeto no corpo (ex.: "IrpfAPI/ConsultaBalancete")
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class RotaAttribute : Attribute
    {
        public string Rota { get; }
        public RotaAttribute(string rota) { Rota = rota; }
    }

    /// <summary>
    /// Base das classes de serviço: dá acesso ao banco em memória
    /// </summary>
    public abstract class Servico
    {
        public Banco Banco { get; set; }
    }

    public class ServidorHttp : IDisposable
    {
        private readonly Banco banco;
        private readonly Dictionary<string, Tuple<Servico, MethodInfo>> rotas = new Dictionary<string, Tuple<Servico, MethodInfo>>(StringComparer.OrdinalIgnoreCase);
        private readonly HttpListener listener = new HttpListener();

        public ServidorHttp(Banco banco)
        {
            this.banco = banco;
            foreach (var tipo in typeof(Servico).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Servico)) && !t.IsAbstract))
            {
                var servico = (Servico)Activator.CreateInstance(tipo);
                servico.Banco = banco;
                foreach (var metodo in tipo.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    var rota = metodo.GetCustomAttribute<RotaAttribute>()?.Rota ?? tipo.Name + "/" + metodo.Name;
                    rotas.Add(rota, Tuple.Create(servico, metodo));
                }
            }
        }

        public void Inicia(string endereco)
        {
            listener.Prefixes.Add(endereco);
            listener.Start();
            new Thread(atende) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void atende()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
            while (listener.IsListening)
            {
                HttpListenerContext contexto;
                try
                {
                    contexto = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                string resposta;
                try
                {
                    lock (banco)
                        resposta = JsonConvert.SerializeObject(despacha(contexto.Request));
                    contexto.Response.StatusCode = 200;
                }
                catch (Exception ex)
                {
                    var erro = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                    resposta = JsonConvert.SerializeObject(new { Mensagem = erro.Message });
                    contexto.Response.StatusCode = 500;
                }
                var bytes = Encoding.UTF8.GetBytes(resposta);
                contexto.Response.ContentType = "application/json; charset=utf-8";
                contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
                contexto.Response.Close();
            }
        }

        private object despacha(HttpListenerRequest request)
        {
            var rota = request.Url.AbsolutePath.Trim('/');
            if (!rotas.TryGetValue(rota, out var destino))
                throw new Exception("Operação desconhecida: " + rota);
            if (!rota.Equals("Administracao/AbreSessao", StringComparison.OrdinalIgnoreCase) && !banco.Sessoes.ContainsKey(request.Headers["SessionId"] ?? ""))
                throw new Exception("Sessão inválida!");

            string corpo;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                corpo = reader.ReadToEnd();
            if (request.HttpMethod == "GET")
                corpo = request.QueryString["argumento"];

            var parametros = destino.Item2.GetParameters();
            JArray argumentos = destino.Item2.GetCustomAttribute<RotaAttribute>() != null
                ? new JArray(JToken.Parse(string.IsNullOrEmpty(corpo) ? "null" : corpo))
                : JArray.Parse(corpo);
            var valores = parametros.Select((p, i) => argumentos[i].ToObject(p.ParameterType)).ToArray();
            return destino.Item2.Invoke(destino.Item1, valores);
        }
    }
}
