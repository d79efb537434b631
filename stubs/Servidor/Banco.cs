// Substituto (stand-in) do servidor do ERP: o banco de dados em memória, semeado de dados.json.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataTransfer.DTO;
using Newtonsoft.Json;

namespace Servidor
{
    public class Usuario
    {
        public string Nome { get; set; }
        public List<int> Acessos { get; set; } = new List<int>();
    }

    public class Banco
    {
        private long ultimoTimeStamp;

        public List<Usuario> Usuarios { get; set; } = new List<Usuario>();
        public List<MunicipioDTO> Municipios { get; set; } = new List<MunicipioDTO>();
        public List<ContabilistaDTO> Contabilistas { get; set; } = new List<ContabilistaDTO>();

        [JsonIgnore]
        public Dictionary<string, Usuario> Sessoes { get; } = new Dictionary<string, Usuario>();

        public static Banco Carrega(string arquivo)
        {
            return JsonConvert.DeserializeObject<Banco>(File.ReadAllText(arquivo));
        }

        public long NovoTimeStamp()
        {
            ultimoTimeStamp = System.Math.Max(ultimoTimeStamp + 1, System.DateTime.UtcNow.Ticks);
            return ultimoTimeStamp;
        }

        public static int ProximoId<T>(IEnumerable<T> itens, System.Func<T, int> id)
        {
            return itens.Select(id).DefaultIfEmpty(0).Max() + 1;
        }
    }
}
