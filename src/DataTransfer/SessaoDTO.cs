/*
 * Holds a server session id, the user name and the list of access codes granted.
 */
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class SessaoDTO
    {
        public string SessionId { get; set; }
        public string NomeDoUsuario { get; set; }
        public List<int> Acessos { get; set; } = new List<int>();
    }
}
