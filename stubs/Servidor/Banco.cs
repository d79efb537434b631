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

    public partial class Banco
    {
        private long ultimoTimeStamp;

        public List<Usuario> Usuarios { get; set; } = new List<Usuario>();
        public List<MunicipioDTO> Municipios { get; set; } = new List<MunicipioDTO>();
        public List<ContabilistaDTO> Contabilistas { get; set; } = new List<ContabilistaDTO>();
        public List<EmpresaDTO> Empresas { get; set; } = new List<EmpresaDTO>();
        public List<GrauDeContaContabilDTO> GrausDeContas { get; set; } = new List<GrauDeContaContabilDTO>();
        public List<ContaIRPFDTO> ContasIRPF { get; set; } = new List<ContaIRPFDTO>();
        public List<ContaIRPFDTO> ContasContabeis { get; set; } = new List<ContaIRPFDTO>();
        public List<ParametroDeSistemaDTO> ParametrosDeSistema { get; set; } = new List<ParametroDeSistemaDTO>();
        public List<ClienteFornecedorDTO> ClientesFornecedores { get; set; } = new List<ClienteFornecedorDTO>();
        public List<ContaCorrente> ContasCorrentes { get; set; } = new List<ContaCorrente>();
        public List<SaldoInicialIRPF> SaldosIniciais { get; set; } = new List<SaldoInicialIRPF>();
        public List<Lancamento> Lancamentos { get; set; } = new List<Lancamento>();
        public List<LancamentoContabil> LancamentosContabeis { get; set; } = new List<LancamentoContabil>();
        public List<MovimentacaoFinanceira> MovimentacoesFinanceiras { get; set; } = new List<MovimentacaoFinanceira>();
        public List<ModeloDeDocumentoDTO> ModelosDeDocumentos { get; set; } = new List<ModeloDeDocumentoDTO>();
        public List<ImovelRural> ImoveisRurais { get; set; } = new List<ImovelRural>();
        public List<InscricaoEstadualDTO> InscricoesEstaduais { get; set; } = new List<InscricaoEstadualDTO>();
        public List<ExportacoesEFDDTO.Item> ExportacoesEFD { get; set; } = new List<ExportacoesEFDDTO.Item>();
        public List<PermissaoDeContasCorrentes> PermissoesDeContasCorrentes { get; set; } = new List<PermissaoDeContasCorrentes>();
        public List<UnidadeDeNegocioDTO> UnidadesDeNegocio { get; set; } = new List<UnidadeDeNegocioDTO>();
        public List<AnoAgricolaDTO> AnosAgricolas { get; set; } = new List<AnoAgricolaDTO>();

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
