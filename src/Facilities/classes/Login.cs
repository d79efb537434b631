/*
 * Holds the logged-in user's session in static state; AbreSessao asks the server for a session and
 * stores its id, user name and access codes. Preferences are string values keyed by name, read
 * lazily from a per-user JSON file in the application data folder and written back whole on every
 * change. Typed getters deserialize the stored JSON and fall back to a default when the key is
 * missing or the JSON does not parse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DataTransfer.DTO;
using Newtonsoft.Json;
using WebserviceClients.Services;

namespace Facilities.classes
{
    /// <summary>
    /// Sessão do usuário logado: identificação, acessos e preferências
    /// </summary>
    public static class Login
    {
        private static HashSet<int> acessos = new HashSet<int>();
        private static Dictionary<string, string> preferencias;

        public static string SessionId { get; private set; }
        public static string NomeDoUsuario { get; private set; }

        /// <summary>
        /// Abre a sessão do usuário no servidor
        /// </summary>
        public static void AbreSessao(string nomeDoUsuario)
        {
            SessaoDTO sessao = Administracao.AbreSessao(nomeDoUsuario);
            SessionId = sessao.SessionId;
            NomeDoUsuario = sessao.NomeDoUsuario;
            acessos = new HashSet<int>(sessao.Acessos);
            // Drops the loaded preferences so the next read loads the new user's file.
            preferencias = null;
        }

        public static bool PodeAcessar(int codigo)
        {
            return acessos.Contains(codigo);
        }

        public static string GetPreferencia(string chave)
        {
            return Preferencias.TryGetValue(chave, out var valor) ? valor : null;
        }

        public static T GetPreferencia<T>(string chave, T padrao)
        {
            var valor = GetPreferencia(chave);
            if (valor == null)
                return padrao;
            // Strings are stored raw rather than as JSON, and SetPreferencia writes them the same
            // way, so they are returned as they are.
            if (typeof(T) == typeof(string))
                return (T)(object)valor;
            try
            {
                // A stored "[1,2]" read as List<int> gives two items, while "abc" read as int
                // throws a JsonException and the default is returned.
                return JsonConvert.DeserializeObject<T>(valor);
            }
            catch (JsonException)
            {
                return padrao;
            }
        }

        public static int GetPreferenciaAsInt(string chave, int padrao) => GetPreferencia(chave, padrao);

        public static bool GetPreferenciaAsBool(string chave, bool padrao) => GetPreferencia(chave, padrao);

        public static DateTime GetPreferenciaAsDateTime(string chave, DateTime padrao) => GetPreferencia(chave, padrao);

        public static DateTime? GetPreferenciaAsNullableDateTime(string chave) => GetPreferencia<DateTime?>(chave, null);

        public static List<int> GetPreferenciaAsIntList(string chave, List<int> padrao) => GetPreferencia(chave, padrao);

        public static void SetPreferencia<T>(string chave, T valor)
        {
            Preferencias[chave] = valor is string texto ? texto : JsonConvert.SerializeObject(valor);
            Directory.CreateDirectory(Path.GetDirectoryName(ArquivoDePreferencias));
            // Rewrites the whole dictionary as indented JSON after creating the folder if it is
            // absent.
            File.WriteAllText(ArquivoDePreferencias, JsonConvert.SerializeObject(preferencias, Formatting.Indented));
        }

        /// <summary>
        /// Before AbreSessao the user name is null, which makes the file name "preferencias-.json".
        /// </summary>
        private static string ArquivoDePreferencias => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SOLLANEX", "preferencias-" + NomeDoUsuario + ".json");

        private static Dictionary<string, string> Preferencias
        {
            get
            {
                if (preferencias == null)
                {
                    preferencias = File.Exists(ArquivoDePreferencias)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(ArquivoDePreferencias))
                        : new Dictionary<string, string>();
                }
                return preferencias;
            }
        }
    }
}
