/*
 * Gathers the data for an LCDPR report: entry rows, companies, rural properties, bank accounts
 * keyed by id, and monthly summaries. Rows hold only ids for these related records. Denormaliza
 * copies the matching names onto the rows, so the lookup collections must be filled before it is
 * called. MenorData and MaiorData give the date span of the rows, or null when there are none.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class LCDPRDTO
    {
        public List<Item> Itens { get; set; } = new List<Item>();
        public List<EmpresaDTO> Empresas { get; set; } = new List<EmpresaDTO>();
        public List<ImovelRural> ImoveisRurais { get; set; } = new List<ImovelRural>();
        /// <summary>
        /// Keyed by the value that rows carry in CodConta, so Denormaliza finds each row's account
        /// with one lookup instead of a scan.
        /// </summary>
        public Dictionary<int, ContaCorrente> ContasCorrentes { get; set; } = new Dictionary<int, ContaCorrente>();
        public List<ResumoDoMes> ResumosDosMeses { get; set; } = new List<ResumoDoMes>();

        /// <summary>
        /// The Any check keeps Min from throwing on an empty list. With rows dated in March and May
        /// of one year, MenorData is the March date and MaiorData the May one.
        /// </summary>
        public DateTime? MenorData => !Itens.Any() ? (DateTime?)null : Itens.Min(i => i.DataReferencia);

        public DateTime? MaiorData => !Itens.Any() ? (DateTime?)null : Itens.Max(i => i.DataReferencia);

        /// <summary>
        /// For each row, scans the company and property lists and looks up the account in the
        /// dictionary; when ids repeat, the first match wins. A missing company or property sets
        /// that name to null. A missing account leaves the three bank fields as they were. Running
        /// it again gives the same result.
        /// </summary>
        public void Denormaliza()
        {
            foreach (var item in Itens)
            {
                item.NomeDaEmpresa = Empresas.FirstOrDefault(e => e.Id == item.IdEmpresa)?.Nome;
                if (ContasCorrentes.TryGetValue(item.CodConta, out var conta))
                {
                    item.NomeDoBanco = conta.NomeDoBanco;
                    item.NumeroDaContaCorrente = conta.Numero;
                    item.TipoDeConta = conta.TipoDeConta;
                }
                // A row whose IdImovelRural is null matches no property, because Id is never null,
                // so its property name becomes null.
                item.NomeDoImovelRural = ImoveisRurais.FirstOrDefault(r => r.Id == item.IdImovelRural)?.Nome;
            }
        }

        public class Item
        {
            public int IdLancamento { get; set; }
            public int? IdOrigem { get; set; }
            public int IdEmpresa { get; set; }
            public string NomeDaEmpresa { get; set; }
            public DateTime DataReferencia { get; set; }
            public int? IdMovimentacaoFinanceira { get; set; }
            public int CodConta { get; set; }
            public string NomeDoBanco { get; set; }
            public string TipoDeConta { get; set; }
            public string NumeroDaContaCorrente { get; set; }
            public string NumeroDocumento { get; set; }
            public int CodigoDoTipoDeDocumento { get; set; }
            public int? IdImovelRural { get; set; }
            public string NomeDoImovelRural { get; set; }
            public string Origem { get; set; }
            public string Historico { get; set; }
            public int? IdClienteFornecedor { get; set; }
            public string CnpjCpfDoClienteFornecedor { get; set; }
            public string NomeDoClienteFornecedor { get; set; }
            public int TipoLanc { get; set; }
            public decimal? ValorEntrada { get; set; }
            public decimal? ValorSaida { get; set; }
            public decimal Saldo { get; set; }
            public string NaturezaDoSaldo { get; set; }

            public string IdPartic
            {
                get
                {
                    // Keeps only the digits, in order, so "1.2-3" becomes "123". A null or
                    // digit-free value gives a fixed string of fourteen zeros instead of an empty
                    // one.
                    var digitos = new string((CnpjCpfDoClienteFornecedor ?? string.Empty).Where(char.IsDigit).ToArray());
                    return digitos.Length == 0 ? "00000000000000" : digitos;
                }
            }
        }

        /// <summary>
        /// Holds a rural property's identifiers, address and exploration type code, with linked
        /// parties in Contrapartes and a participation percentage.
        /// </summary>
        public class ImovelRural
        {
            public int Id { get; set; }
            public string Nirf { get; set; }
            public string Caepf { get; set; }
            public string NumeroDaInscricaoEstadual { get; set; }
            public string Nome { get; set; }
            public string Endereco { get; set; }
            public string Numero { get; set; }
            public string Complemento { get; set; }
            public string Bairro { get; set; }
            public string SiglaDoEstado { get; set; }
            public string CodigoIbgeDoMunicipio { get; set; }
            public string Cep { get; set; }
            public int CodigoDoTipoDeExploracao { get; set; }
            public decimal PercentagemDeParticipacao { get; set; }
            public List<Contraparte> Contrapartes { get; set; } = new List<Contraparte>();
        }

        public class Contraparte
        {
            public int CodigoDoTipo { get; set; }
            public string CnpjCpf { get; set; }
            public string NomeDaEmpresa { get; set; }
            public string Nome { get; set; }
            public decimal PercentagemDeParticipacao { get; set; }
        }

        /// <summary>
        /// Only the bank name, number and account type are copied onto rows by Denormaliza.
        /// </summary>
        public class ContaCorrente
        {
            public int Id { get; set; }
            public string CodigoDoBanco { get; set; }
            public string NomeDoBanco { get; set; }
            public string CodigoAgenciaSemDigitoVerificador { get; set; }
            public string Numero { get; set; }
            public string TipoDeConta { get; set; }
        }

        /// <summary>
        /// One month's totals: entries, exits, and the balance with its nature text.
        /// </summary>
        public class ResumoDoMes
        {
            public DateTime DataReferencia { get; set; }
            public decimal ValorEntrada { get; set; }
            public decimal ValorSaida { get; set; }
            public decimal Saldo { get; set; }
            public string NaturezaDoSaldo { get; set; }
        }
    }
}
