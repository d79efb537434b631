// Substituto (stand-in) do servidor do ERP: encerramento do exercício (o lançamento que zera as contas de resultado)
// e geração retroativa dos lançamentos do IRPF a partir dos lançamentos gerenciais.
using System;
using System.Linq;
using DataTransfer.DTO;

namespace Servidor
{
    public partial class IRPFService : Servico
    {
        /// <summary>
        /// As empresas ativas e a situação do exercício: encerrado quando há um lançamento de encerramento do ano
        /// </summary>
        public EncerramentoDeExercicioIRPFDTO[] ListaEncerramentosDeExercicio(string sessionId, int ano)
        {
            return Banco.Empresas.Where(e => e.Ativa).OrderBy(e => e.Nome).Select(e => new EncerramentoDeExercicioIRPFDTO
            {
                IdEmpresa = e.Id,
                NomeDaEmpresa = e.Nome,
                Situacao = encerramento(ano, e.Id) == null ? "Não encerrado" : "Encerrado"
            }).ToArray();
        }

        public ContaIRPFDTO ConsultaContaPeloCodigoReduzido(string sessionId, int codigoReduzido)
        {
            return codigoReduzido == 0 ? null : Banco.ContasIRPF.FirstOrDefault(c => c.CodigoReduzido == codigoReduzido);
        }

        /// <summary>
        /// Monta, sem gravar, o lançamento de encerramento em 31/12 do ano: cada conta analítica de resultado com saldo até
        /// essa data vai a zero contra a conta de lucros e prejuízos (parâmetro CONTA_IRPF_LUCROS), que recebe a diferença
        /// </summary>
        public LancamentoIRPFDTO ConsultaLancamentoParaEncerramentoDeExercicio(string sessionId, int ano, int idEmpresa)
        {
            if (encerramento(ano, idEmpresa) != null)
                throw new Exception("Ano exercício já encerrado!");
            var data = new DateTime(ano, 12, 31);
            Banco.VerificaPeriodoAberto(data);
            int.TryParse(Banco.Parametro("CONTA_IRPF_LUCROS").Valor, out var codigo);
            var contaDeLucros = ConsultaContaPeloCodigoReduzido(sessionId, codigo)
                ?? throw new Exception("A conta de lucros e prejuízos (parâmetro CONTA_IRPF_LUCROS) não está definida!");

            var partidas = Banco.ContasAnaliticas.Where(c => c.GrupoDoDRE != "NÃO SE APLICA")
                .Select(c => (Conta: c, Movimento: Banco.MovimentoAnterior(c, new[] { idEmpresa }, data.AddDays(1))))
                .Select(s => (s.Conta, Saldo: s.Movimento.Debitos - s.Movimento.Creditos))
                .Where(s => s.Saldo != 0)
                .Select(s => partida(s.Conta.Id, -s.Saldo))
                .ToList();
            if (partidas.Count == 0)
                throw new Exception($"As contas de resultado da empresa não têm saldo em {ano}!");
            var resultado = partidas.Sum(p => (p.ValorDebito ?? 0) - (p.ValorCredito ?? 0));
            if (resultado != 0)
                partidas.Add(partida(contaDeLucros.Id, -resultado));

            return denormaliza(new LancamentoIRPFDTO
            {
                IdEmpresa = idEmpresa,
                DataReferencia = data,
                Historico = $"ENCERRAMENTO DO EXERCÍCIO {ano}",
                AnoDeEncerramento = ano,
                Valor = partidas.Sum(p => p.ValorDebito ?? 0),
                Partidas = partidas
            });
        }

        public LancamentoIRPFDTO ConsultaLancamentoDeEncerramentoDeExercicio(string sessionId, int ano, int idEmpresa)
        {
            return encerramento(ano, idEmpresa) is Lancamento lancamento ? denormaliza(lancamento.Clona()) : null;
        }

        public void ReverteEncerramentoDeExercicio(string sessionId, int ano, int idEmpresa)
        {
            ExcluiLancamento(sessionId, (encerramento(ano, idEmpresa) ?? throw new Exception("Ano exercício ainda não encerrado!")).Id);
        }

        /// <summary>
        /// Gera, a partir da data, o lançamento do IRPF de cada lançamento gerencial de movimentação financeira que ainda
        /// não tem um (mesma data, documento e histórico, contas do IRPF de mesma classificação, IdOrigem). Valida todos antes
        /// de gravar o primeiro.
        /// </summary>
        public void GeraLancamentosRetroativos(string sessionId, DateTime data)
        {
            Banco.VerificaPeriodoAberto(data);
            var origens = Banco.Lancamentos.Select(l => l.IdOrigem).ToList();
            var gerados = Banco.LancamentosContabeis
                .Where(c => c.Data >= data.Date && c.IdMovimentacaoFinanceira != null && !origens.Contains(c.Id))
                .OrderBy(c => c.Data).ThenBy(c => c.Id)
                .Select(c =>
                {
                    var gerado = new LancamentoIRPFDTO { IdEmpresa = c.IdEmpresa, DataReferencia = c.Data, NumeroDocumento = c.NumeroDocumento, Historico = c.Historico, IdOrigem = c.Id };
                    try
                    {
                        gerado.Partidas = c.Partidas.Select(p => new LancamentoIRPFDTO.Partida
                        {
                            IdContaIRPF = (Banco.ContasIRPF.FirstOrDefault(i => i.Classificacao == p.ClassificacaoDaConta)
                                ?? throw new Exception($"a conta {p.ClassificacaoDaConta} - {p.NomeDaConta} não existe no plano de contas do IRPF!")).Id,
                            ValorDebito = p.ValorDebito,
                            ValorCredito = p.ValorCredito
                        }).ToList();
                        valida(gerado);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception($"Lançamento gerencial {c.Id} de {c.Data:dd/MM/yyyy}: {ex.Message}");
                    }
                    return (gerado, c.IdMovimentacaoFinanceira);
                })
                .ToList();

            foreach (var (gerado, idMovimentacaoFinanceira) in gerados)
                Banco.LancamentoAberto(SalvaLancamento(sessionId, gerado).Id).IdMovimentacaoFinanceira = idMovimentacaoFinanceira;
        }

        private Lancamento encerramento(int ano, int idEmpresa)
        {
            return Banco.Lancamentos.FirstOrDefault(l => l.IdEmpresa == idEmpresa && l.AnoDeEncerramento == ano);
        }

        /// <summary>
        /// Partida a débito (valor positivo) ou a crédito (negativo)
        /// </summary>
        private static LancamentoIRPFDTO.Partida partida(int idConta, decimal valor)
        {
            return new LancamentoIRPFDTO.Partida { IdContaIRPF = idConta, ValorDebito = valor > 0 ? valor : (decimal?)null, ValorCredito = valor < 0 ? -valor : (decimal?)null };
        }
    }
}
