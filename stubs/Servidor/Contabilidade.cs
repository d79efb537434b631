// Substituto (stand-in) do servidor do ERP: regras contábeis comuns (contas, partidas, saldos, período fechado).
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Infra.TypeExtension;

namespace Servidor
{
    public partial class Banco
    {
        public ContaIRPFDTO Conta(int id)
        {
            return ContasIRPF.FirstOrDefault(c => c.Id == id) ?? throw new Exception("Conta do IRPF não encontrada!");
        }

        /// <summary>
        /// Grau das contas analíticas
        /// </summary>
        public int MaiorGrau => ContasIRPF.Select(c => c.Grau).DefaultIfEmpty(0).Max();

        /// <summary>
        /// As contas analíticas (as do maior grau)
        /// </summary>
        public IEnumerable<ContaIRPFDTO> ContasAnaliticas
        {
            get
            {
                var maiorGrau = MaiorGrau;
                return ContasIRPF.Where(c => c.Grau == maiorGrau);
            }
        }

        /// <summary>
        /// As contas analíticas sob a conta (ela mesma, se analítica)
        /// </summary>
        public List<ContaIRPFDTO> ContasAnaliticasDe(ContaIRPFDTO conta)
        {
            return ContasAnaliticas.Where(c => c.Id == conta.Id || c.Classificacao.StartsWith(conta.Classificacao + ".")).ToList();
        }

        public IEnumerable<(Lancamento Lancamento, LancamentoIRPFDTO.Partida Partida)> Partidas(IEnumerable<int> idsEmpresas, DateTime? de, DateTime? ate)
        {
            return Lancamentos
                .Where(l => idsEmpresas.Contains(l.IdEmpresa) && (de == null || l.DataReferencia >= de) && (ate == null || l.DataReferencia <= ate))
                .SelectMany(l => l.Partidas.Select(p => (l, p)));
        }

        /// <summary>
        /// Saldo na natureza da conta: devedora = débitos - créditos, credora = créditos - débitos
        /// </summary>
        public static decimal SaldoNaNatureza(ContaIRPFDTO conta, decimal debitos, decimal creditos)
        {
            return conta.Natureza == "CREDORA" ? creditos - debitos : debitos - creditos;
        }

        /// <summary>
        /// Débitos e créditos acumulados antes da data: saldos iniciais com data até ela e partidas anteriores a ela
        /// </summary>
        public (decimal Debitos, decimal Creditos) MovimentoAnterior(ContaIRPFDTO conta, IEnumerable<int> idsEmpresas, DateTime data)
        {
            var ids = ContasAnaliticasDe(conta).Select(c => c.Id).ToList();
            var saldos = SaldosIniciais.Where(s => idsEmpresas.Contains(s.IdEmpresa) && ids.Contains(s.IdContaIRPF) && s.DataDeReferencia <= data).ToList();
            var partidas = Partidas(idsEmpresas, null, data.AddDays(-1)).Where(p => ids.Contains(p.Partida.IdContaIRPF)).ToList();
            return (saldos.Sum(s => s.ValorDebito ?? 0) + partidas.Sum(p => p.Partida.ValorDebito ?? 0),
                    saldos.Sum(s => s.ValorCredito ?? 0) + partidas.Sum(p => p.Partida.ValorCredito ?? 0));
        }

        /// <summary>
        /// Código da conta nas exportações: a classificação de destino quando MAPEAR_CONTAS_IRPF_PARA_EXPORTACAO = S, senão o código reduzido
        /// </summary>
        public string CodigoDeExportacao(int idConta)
        {
            return Parametro("MAPEAR_CONTAS_IRPF_PARA_EXPORTACAO").Valor == "S" ? Conta(idConta).ClassificacaoDestino : Conta(idConta).CodigoReduzido.ToString();
        }

        public ParametroDeSistemaDTO Parametro(string nome)
        {
            return ParametrosDeSistema.First(p => p.Nome == nome);
        }

        /// <summary>
        /// Lançamentos com data até a de fechamento não podem ser incluídos, alterados nem excluídos
        /// </summary>
        public DateTime DataDeFechamento => Parametro("DATA_FECHAMENTO_IRPF").Valor.FormatAndParse();

        public void VerificaPeriodoAberto(DateTime data)
        {
            if (data.Date <= DataDeFechamento)
                throw new Exception($"Período fechado até {DataDeFechamento:dd/MM/yyyy}!");
        }

        /// <summary>
        /// O lançamento, se existir e estiver no período aberto
        /// </summary>
        public Lancamento LancamentoAberto(int id)
        {
            var lancamento = Lancamentos.FirstOrDefault(l => l.Id == id) ?? throw new Exception("Lançamento não encontrado!");
            VerificaPeriodoAberto(lancamento.DataReferencia);
            return lancamento;
        }
    }
}
