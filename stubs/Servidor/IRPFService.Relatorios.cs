// Substituto (stand-in) do servidor do ERP: balancete, razão e demonstrativo de resultado do IRPF.
// Os lançamentos de encerramento de exercício do período ficam de fora do balancete e do demonstrativo, e do razão
// quando ele não considera o encerramento; os de períodos anteriores entram sempre no saldo anterior.
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;

namespace Servidor
{
    public partial class IRPFService : Servico
    {
        private static readonly string[] meses = { "JAN", "FEV", "MAR", "ABR", "MAI", "JUN", "JUL", "AGO", "SET", "OUT", "NOV", "DEZ" };

        [Rota("IrpfAPI/ConsultaBalancete")]
        public BalanceteDTO ConsultaBalancete(FiltroDoBalanceteIRPFDTO filtro)
        {
            var grau = Banco.GrausDeContas.FirstOrDefault(g => g.Id == filtro.IdGrau) ?? throw new Exception("Grau não encontrado!");
            var balancete = new BalanceteDTO();
            foreach (var conta in Banco.ContasIRPF.Where(c => c.Grau <= grau.Grau).OrderBy(c => c.Classificacao))
            {
                var anterior = Banco.MovimentoAnterior(conta, filtro.IdsEmpresas, filtro.DataInicial);
                var partidas = movimento(conta, filtro.IdsEmpresas, filtro.DataInicial, filtro.DataFinal, false);
                var detalhe = new BalanceteDTO.Detalhe
                {
                    IdConta = conta.Id,
                    Grau = conta.Grau,
                    ClassificacaoConta = conta.Classificacao,
                    CodigoReduzidoConta = conta.CodigoReduzido,
                    NomeConta = conta.Nome,
                    Natureza = conta.Natureza,
                    SaldoInicial = Banco.SaldoNaNatureza(conta, anterior.Debitos, anterior.Creditos),
                    Debitos = partidas.Sum(p => p.Partida.ValorDebito ?? 0),
                    Creditos = partidas.Sum(p => p.Partida.ValorCredito ?? 0)
                };
                detalhe.SaldoAtual = detalhe.SaldoInicial + Banco.SaldoNaNatureza(conta, detalhe.Debitos, detalhe.Creditos);
                if (filtro.IncluirContasSemSaldo || detalhe.SaldoInicial != 0 || detalhe.Debitos != 0 || detalhe.Creditos != 0 || detalhe.SaldoAtual != 0)
                    balancete.Detalhes.Add(detalhe);
            }
            return balancete;
        }

        public RazaoIRPFDTO ConsultaRazaoParaIRPF(string sessionId, FiltroDoRazaoIRPFDTO filtro)
        {
            var conta = Banco.Conta(filtro.IdContaContabil);
            var anterior = Banco.MovimentoAnterior(conta, filtro.IdsEmpresas, filtro.DataInicial);
            var saldo = Banco.SaldoNaNatureza(conta, anterior.Debitos, anterior.Creditos);
            var razao = new RazaoIRPFDTO
            {
                DescricaoDaContaContabil = (conta.CodigoReduzido == 0 ? "" : $"{conta.CodigoReduzido} - ") + $"{conta.Classificacao} {conta.Nome}",
                NomesDasEmpresas = string.Join(", ", Banco.Empresas.Where(e => filtro.IdsEmpresas.Contains(e.Id)).Select(e => e.Nome)),
                Periodo = $"De {filtro.DataInicial.ToString("dd/MM/yyyy")} a {filtro.DataFinal.ToString("dd/MM/yyyy")}"
            };
            razao.Partidas.Add(new RazaoIRPFDTO.Partida { IsSaldoInicial = true, Data = filtro.DataInicial, Historico = "SALDO ANTERIOR", ValorSaldo = saldo });
            var partidas = movimento(conta, filtro.IdsEmpresas, filtro.DataInicial, filtro.DataFinal, filtro.IsConsiderarEncerramentoExercicio)
                .OrderBy(p => p.Lancamento.DataReferencia).ThenBy(p => p.Lancamento.Id).ToList();
            foreach (var p in partidas)
            {
                saldo += Banco.SaldoNaNatureza(conta, p.Partida.ValorDebito ?? 0, p.Partida.ValorCredito ?? 0);
                razao.Partidas.Add(new RazaoIRPFDTO.Partida
                {
                    Data = p.Lancamento.DataReferencia,
                    IdLancamento = p.Lancamento.Id,
                    IdLancamentoBaixa = p.Lancamento.IdOrigem,
                    NumeroDocumento = p.Lancamento.NumeroDocumento,
                    Historico = p.Lancamento.Historico,
                    ContraPartidas = contraPartidas(p.Lancamento, p.Partida),
                    ValorDebito = p.Partida.ValorDebito,
                    ValorCredito = p.Partida.ValorCredito,
                    ValorSaldo = saldo
                });
            }
            razao.Partidas.Add(new RazaoIRPFDTO.Partida
            {
                IsSaldoFinal = true,
                Data = filtro.DataFinal,
                Historico = "SALDO FINAL",
                ValorDebito = partidas.Sum(p => p.Partida.ValorDebito ?? 0),
                ValorCredito = partidas.Sum(p => p.Partida.ValorCredito ?? 0),
                ValorSaldo = saldo
            });
            return razao;
        }

        /// <summary>
        /// Contas de resultado por grupo do DRE, com o valor de cada mês do ano (créditos - débitos) e o total
        /// </summary>
        public DemonstrativoDeResultadoIRPFDTO GeraDemonstrativoDeResultadoParaIRPF(string sessionId, FiltroDoDemonstrativoDeResultadoIRPFDTO filtro)
        {
            var empresas = Banco.Empresas.Where(e => filtro.IdsEmpresas.Contains(e.Id)).ToList();
            if (filtro.Abrangencia == Constants.Constants.AbrangenciasDoLCDPR.GRUPO)
                empresas = Banco.Empresas.Where(e => empresas.Any(s => s.CnpjCpf == e.CnpjCpf)).ToList();
            var partidas = Banco.Partidas(empresas.Select(e => e.Id), new DateTime(filtro.Ano, 1, 1), new DateTime(filtro.Ano, 12, 31))
                .Where(p => p.Lancamento.AnoDeEncerramento == null).ToList();
            var grauMaximo = filtro.Grau == FiltroDoDemonstrativoDeResultadoIRPFDTO.GRAU_ANALITICO ? Banco.MaiorGrau : int.Parse(filtro.Grau);
            var contasDeResultado = Banco.ContasIRPF.Where(c => c.GrupoDoDRE != "NÃO SE APLICA").OrderBy(c => c.Classificacao).ToList();
            var dre = new DemonstrativoDeResultadoIRPFDTO
            {
                Empresas = string.Join(", ", empresas.Select(e => e.Nome)),
                Meses = meses.Select(m => $"{m}/{filtro.Ano}").ToList(),
                Descricoes = new Dictionary<string, string>
                {
                    { "Ano:", filtro.Ano.ToString() }, { "Grau:", filtro.Grau }, { "Ordem:", filtro.Ordem }, { "Abrangência:", filtro.Abrangencia }
                }
            };
            foreach (var grupo in contasDeResultado.Select(c => c.GrupoDoDRE).Distinct())
            {
                var contas = contasDeResultado.Where(c => c.GrupoDoDRE == grupo).ToList();
                dre.Detalhes.Add(itemDoDRE(0, grupo, contas.Intersect(Banco.ContasAnaliticas), partidas));
                adicionaContasDoDRE(dre, contas, contas.Where(c => contas.All(m => m.Id != c.IdContaMae)), grauMaximo, filtro.Ordem, partidas);
            }
            dre.Detalhes.Add(itemDoDRE(0, "RESULTADO DO PERÍODO", contasDeResultado.Intersect(Banco.ContasAnaliticas), partidas));
            return dre;
        }

        /// <summary>
        /// As contas do nível e, abaixo de cada uma, as suas filhas do mesmo grupo até o grau pedido; as sem movimento no ano ficam de fora
        /// </summary>
        private void adicionaContasDoDRE(DemonstrativoDeResultadoIRPFDTO dre, List<ContaIRPFDTO> contasDoGrupo, IEnumerable<ContaIRPFDTO> nivel, int grauMaximo, string ordem,
            List<(Lancamento Lancamento, LancamentoIRPFDTO.Partida Partida)> partidas)
        {
            foreach (var conta in nivel.Where(c => c.Grau <= grauMaximo).OrderBy(c => ordem == FiltroDoDemonstrativoDeResultadoIRPFDTO.Ordens[1] ? c.Nome : c.Classificacao))
            {
                var analiticas = Banco.ContasAnaliticasDe(conta).Where(c => c.GrupoDoDRE == conta.GrupoDoDRE).ToList();
                if (!partidas.Any(p => analiticas.Any(c => c.Id == p.Partida.IdContaIRPF)))
                    continue;
                var item = itemDoDRE(conta.Id, conta.Nome, analiticas, partidas);
                item.Grau = conta.Grau;
                dre.Detalhes.Add(item);
                adicionaContasDoDRE(dre, contasDoGrupo, contasDoGrupo.Where(c => c.IdContaMae == conta.Id), grauMaximo, ordem, partidas);
            }
        }

        private static DemonstrativoDeResultadoIRPFDTO.Item itemDoDRE(int idConta, string nome, IEnumerable<ContaIRPFDTO> analiticas,
            List<(Lancamento Lancamento, LancamentoIRPFDTO.Partida Partida)> partidas)
        {
            var ids = analiticas.Select(c => c.Id).ToList();
            var item = new DemonstrativoDeResultadoIRPFDTO.Item { IdConta = idConta, Grau = 1, NomeConta = nome };
            foreach (var mes in Enumerable.Range(1, 12))
            {
                var valor = partidas.Where(p => p.Lancamento.DataReferencia.Month == mes && ids.Contains(p.Partida.IdContaIRPF))
                    .Sum(p => (p.Partida.ValorCredito ?? 0) - (p.Partida.ValorDebito ?? 0));
                typeof(DemonstrativoDeResultadoIRPFDTO.Item).GetProperty($"Valor{mes:00}").SetValue(item, valor);
                item.ValorTotal += valor;
            }
            return item;
        }

        /// <summary>
        /// Partidas das contas analíticas sob a conta no período; as de encerramento de exercício só quando pedidas
        /// </summary>
        private List<(Lancamento Lancamento, LancamentoIRPFDTO.Partida Partida)> movimento(ContaIRPFDTO conta, IEnumerable<int> idsEmpresas, DateTime de, DateTime ate, bool incluiEncerramento)
        {
            var ids = Banco.ContasAnaliticasDe(conta).Select(c => c.Id).ToList();
            return Banco.Partidas(idsEmpresas, de, ate)
                .Where(p => ids.Contains(p.Partida.IdContaIRPF) && (incluiEncerramento || p.Lancamento.AnoDeEncerramento == null)).ToList();
        }

        /// <summary>
        /// A conta do outro lado do lançamento, ou DIVERSOS se houver mais de uma
        /// </summary>
        private string contraPartidas(Lancamento lancamento, LancamentoIRPFDTO.Partida partida)
        {
            var contas = lancamento.Partidas.Where(o => (o.ValorDebito ?? 0) > 0 != (partida.ValorDebito ?? 0) > 0)
                .Select(o => Banco.Conta(o.IdContaIRPF)).Distinct().ToList();
            return contas.Count > 1 ? "DIVERSOS" : string.Join(string.Empty, contas.Select(c => $"{c.CodigoReduzido} - {c.Nome}"));
        }
    }
}
