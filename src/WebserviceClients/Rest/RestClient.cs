/*
 * Sends JSON requests over HTTP to the server address from the application config, resolving each
 * route against it and attaching the session id header. Get carries its argument as JSON in the
 * query string, and both Post forms send a JSON body. Replies are read as UTF-8 text and
 * deserialized. An HTTP error reply becomes an Exception carrying the server's message.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using Facilities.classes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebserviceClients.Rest
{
    /// <summary>
    /// Cliente JSON sobre HTTP do servidor do ERP
    /// </summary>
    public static class RestClient
    {
        /// <summary>
        /// Read from appSettings when the type is initialized. It must be an absolute URI.
        /// </summary>
        public static string EnderecoDoServidor { get; set; } =
            ConfigurationManager.AppSettings["EnderecoDoServidor"];

        public static T Get<T>(string rota, object argumento)
        {
            // For example, the argument 5 gives "rota?argumento=5", and the string "a b" gives
            // "rota?argumento=%22a%20b%22".
            var url = rota + "?argumento=" + Uri.EscapeDataString(JsonConvert.SerializeObject(argumento));
            return JsonConvert.DeserializeObject<T>(Envia("GET", url, null));
        }

        public static T Post<T>(string rota, object corpo)
        {
            return JsonConvert.DeserializeObject<T>(Envia("POST", rota, corpo));
        }

        public static void Post(string rota, object corpo)
        {
            Envia("POST", rota, corpo);
        }

        private static string Envia(string metodo, string rota, object corpo)
        {
            // The route is resolved relative to the base. If the base ends in a slash the route is
            // appended, otherwise it replaces the last path segment.
            var request = (HttpWebRequest)WebRequest.Create(new Uri(new Uri(EnderecoDoServidor), rota));
            request.Method = metodo;
            // Before a session exists the header is sent empty.
            request.Headers["SessionId"] = Login.SessionId ?? "";
            // Get passes null, so it sends no body and no content type.
            if (corpo != null)
            {
                var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(corpo));
                request.ContentType = "application/json; charset=utf-8";
                using (var stream = request.GetRequestStream())
                    stream.Write(bytes, 0, bytes.Length);
            }
            try
            {
                using (var response = request.GetResponse())
                    return le(response);
            }
            catch (WebException ex) when (ex.Response != null)
            {
                var resposta = le(ex.Response);
                string mensagem;
                try
                {
                    // A JSON object reply supplies its Mensagem property as the message. A reply
                    // that is not a JSON object falls back to the raw text.
                    mensagem = (string)JObject.Parse(resposta)["Mensagem"];
                }
                catch (JsonException)
                {
                    mensagem = resposta;
                }
                throw new Exception(mensagem);
            }
        }

        private static string le(WebResponse response)
        {
            // The body is decoded as UTF-8 whatever charset the reply declares.
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return reader.ReadToEnd();
        }
    }
}
