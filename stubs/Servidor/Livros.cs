// Substituto (stand-in) do servidor do ERP: livros diário e razão do IRPF e os modelos dos seus termos.
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Infra.TypeExtension;

namespace Servidor
{
    public partial class Ferramentas : Servico
    {
        /// <summary>
        /// O modelo com o nome; se não existir, cria um com o título como texto
        /// </summary>
        public ModeloDeDocumentoDTO ConsultaModeloDeDocumentoPorNome(string sessionId, string nome, string titulo)
        {
            var modelo = Banco.ModelosDeDocumentos.FirstOrDefault(m => m.Nome == nome);
            if (modelo != null)
                return modelo;
            modelo = new ModeloDeDocumentoDTO { Id = Banco.ProximoId(Banco.ModelosDeDocumentos, m => m.Id), Nome = nome, Texto = titulo, TimeStamp = Banco.NovoTimeStamp() };
            Banco.ModelosDeDocumentos.Add(modelo);
            return modelo;
        }

        public IdentificadorDTO SalvaModeloDeDocumento(string sessionId, ModeloDeDocumentoDTO dto)
        {
            var modelo = Banco.ModelosDeDocumentos.FirstOrDefault(m => m.Id == dto.Id) ?? throw new Exception("Modelo de documento não encontrado!");
            modelo.Texto = dto.Texto;
            modelo.TimeStamp = Banco.NovoTimeStamp();
            return new IdentificadorDTO { Id = modelo.Id, TimeStamp = modelo.TimeStamp };
        }
    }

    public partial class IRPFService : Servico
    {
        public LivroDiarioIRPFDTO ConsultaLivroDiarioParaIRPF(string sessionId, FiltroDoLivroDiarioIRPFDTO filtro)
        {
            var livro = new LivroDiarioIRPFDTO
            {
                IncluirTermosDeAberturaEEncerramento = filtro.IncluirTermosDeAberturaEEncerramento,
                TermoDeAbertura = termo("TERMO DE ABERTURA DIÁRIO IRPF", filtro.IdsEmpresas, filtro.DataInicial, filtro.DataFinal),
                TermoDeEncerramento = termo("TERMO DE ENCERRAMENTO DIÁRIO IRPF", filtro.IdsEmpresas, filtro.DataInicial, filtro.DataFinal),
                Cabecalho = new LivroDiarioIRPFDTO.CabecalhoDoLivro { NomeDaEmpresa = nomeDoContribuinte(filtro.IdsEmpresas), DataInicial = filtro.DataInicial, DataFinal = filtro.DataFinal }
            };
            foreach (var dia in Banco.Partidas(filtro.IdsEmpresas, filtro.DataInicial, filtro.DataFinal).GroupBy(p => p.Lancamento.DataReferencia).OrderBy(g => g.Key))
            {
                livro.Movimentos.Add(new LivroDiarioIRPFDTO.Movimento
                {
                    Data = dia.Key,
                    ValorDebito = dia.Sum(p => p.Partida.ValorDebito ?? 0),
                    ValorCredito = dia.Sum(p => p.Partida.ValorCredito ?? 0),
                    Partidas = dia.OrderBy(p => p.Lancamento.Id).Select(p => new LivroDiarioIRPFDTO.Partida
                    {
                        CodigoReduzido = Banco.Conta(p.Partida.IdContaIRPF).CodigoReduzido,
                        NomeDaConta = Banco.Conta(p.Partida.IdContaIRPF).Nome,
                        Historico = p.Lancamento.Historico,
                        ValorDebito = p.Partida.ValorDebito,
                        ValorCredito = p.Partida.ValorCredito
                    }).ToList()
                });
            }
            return livro;
        }

        public LivroRazaoIRPFDTO ConsultaLivroRazaoParaIRPF(string sessionId, FiltroDoLivroRazaoIRPFDTO filtro)
        {
            var contas = Banco.ContasAnaliticas.Where(c => (filtro.IdsContas == null || filtro.IdsContas.Count == 0 || filtro.IdsContas.Contains(c.Id)))
                .OrderBy(c => c.Classificacao).ToList();
            var livro = new LivroRazaoIRPFDTO
            {
                IncluirTermosDeAberturaEEncerramento = filtro.IncluirTermosDeAberturaEEncerramento,
                TermoDeAbertura = termo("TERMO DE ABERTURA RAZÃO IRPF", filtro.IdsEmpresas, filtro.DataInicial, filtro.DataFinal),
                TermoDeEncerramento = termo("TERMO DE ENCERRAMENTO RAZÃO IRPF", filtro.IdsEmpresas, filtro.DataInicial, filtro.DataFinal),
                Cabecalho = new LivroRazaoIRPFDTO.CabecalhoDoLivro
                {
                    NomeDaEmpresa = nomeDoContribuinte(filtro.IdsEmpresas),
                    NomeDaConta = filtro.IdsContas == null || filtro.IdsContas.Count == 0 ? "Todas" : string.Join(", ", contas.Select(c => c.Nome)),
                    DataInicial = filtro.DataInicial,
                    DataFinal = filtro.DataFinal
                }
            };
            foreach (var conta in contas)
            {
                var anterior = Banco.MovimentoAnterior(conta, filtro.IdsEmpresas, filtro.DataInicial);
                var saldo = Banco.SaldoNaNatureza(conta, anterior.Debitos, anterior.Creditos);
                var partidas = Banco.Partidas(filtro.IdsEmpresas, filtro.DataInicial, filtro.DataFinal)
                    .Where(p => p.Partida.IdContaIRPF == conta.Id).OrderBy(p => p.Lancamento.DataReferencia).ThenBy(p => p.Lancamento.Id).ToList();
                if (partidas.Count == 0 && saldo == 0)
                    continue;
                var razao = new LivroRazaoIRPFDTO.Razao { Conta = conta };
                razao.Partidas.Add(new LivroRazaoIRPFDTO.Partida { Historico = "SALDO ANTERIOR", ValorSaldo = saldo });
                foreach (var p in partidas)
                {
                    saldo += Banco.SaldoNaNatureza(conta, p.Partida.ValorDebito ?? 0, p.Partida.ValorCredito ?? 0);
                    razao.Partidas.Add(new LivroRazaoIRPFDTO.Partida
                    {
                        Data = p.Lancamento.DataReferencia,
                        Historico = p.Lancamento.Historico,
                        ValorDebito = p.Partida.ValorDebito,
                        ValorCredito = p.Partida.ValorCredito,
                        ValorSaldo = saldo
                    });
                }
                livro.Razoes.Add(razao);
            }
            return livro;
        }

        private List<EmpresaDTO> contribuintes(IEnumerable<int> idsEmpresas)
        {
            return Banco.Empresas.Where(e => idsEmpresas.Contains(e.Id)).GroupBy(e => e.CnpjCpf).Select(g => g.First()).ToList();
        }

        private string nomeDoContribuinte(IEnumerable<int> idsEmpresas)
        {
            return string.Join(", ", contribuintes(idsEmpresas).Select(e => e.RazaoSocial + " - " + e.CnpjCpf.FormataCnpjCpf()));
        }

        /// <summary>
        /// Texto do modelo com os dados do contribuinte, do período e do contabilista; as páginas ficam para o cliente
        /// </summary>
        private string termo(string nomeDoModelo, IEnumerable<int> idsEmpresas, DateTime dataInicial, DateTime dataFinal)
        {
            var modelo = Banco.ModelosDeDocumentos.FirstOrDefault(m => m.Nome == nomeDoModelo);
            var empresa = contribuintes(idsEmpresas).FirstOrDefault();
            if (modelo == null || empresa == null)
                return null;
            var endereco = empresa.Endereco ?? new EnderecoDTO();
            var contabilista = Banco.Contabilistas.FirstOrDefault(c => c.Ativo);
            return modelo.Texto
                .Replace("[Nome]", empresa.RazaoSocial)
                .Replace("[CPF/CNPJ]", empresa.CnpjCpf.FormataCnpjCpf())
                .Replace("[Endereço]", string.Join(", ", new[] { endereco.Logradouro, endereco.Numero, endereco.Bairro }.Where(s => !string.IsNullOrEmpty(s))))
                .Replace("[Município]", Banco.Municipios.FirstOrDefault(m => m.Id == endereco.IdMunicipio)?.Nome)
                .Replace("[UF]", endereco.SiglaDoEstado)
                .Replace("[Data Inicial]", dataInicial.ToString("dd/MM/yyyy"))
                .Replace("[Data Final]", dataFinal.ToString("dd/MM/yyyy"))
                .Replace("[Data]", dataFinal.ToString("dd/MM/yyyy"))
                .Replace("[Contabilista]", contabilista?.Nome)
                .Replace("[CRC]", contabilista?.Crc);
        }
    }
}
