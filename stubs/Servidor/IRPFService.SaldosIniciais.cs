// Substituto (stand-in) do servidor do ERP: saldos iniciais do IRPF de cada empresa.
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Infra.TypeExtension;

namespace Servidor
{
    public partial class IRPFService : Servico
    {
        /// <summary>
        /// Árvore das contas ativas com os saldos guardados da empresa (sintéticas totalizadas) e a data deles,
        /// ou a de implantação dos saldos quando a empresa não tem saldos
        /// </summary>
        public SaldosIniciaisIRPFContainerDTO ConsultaSaldosIniciaisIRPF(string sessionId, int idEmpresa)
        {
            var empresa = Banco.Empresas.FirstOrDefault(e => e.Id == idEmpresa) ?? throw new Exception("Empresa não encontrada!");
            var saldos = Banco.SaldosIniciais.Where(s => s.IdEmpresa == idEmpresa).ToList();
            var container = new SaldosIniciaisIRPFContainerDTO
            {
                IdEmpresa = idEmpresa,
                NomeDaEmpresa = empresa.Nome,
                DataDeReferencia = saldos.Select(s => s.DataDeReferencia)
                    .DefaultIfEmpty(Banco.Parametro("DATA_IMPLANTACAO_SALDO_CONTABIL").Valor.FormatAndParse()).Max(),
                Saldos = saldosDasFilhas(null, saldos),
            };
            container.Calcula();
            return container;
        }

        /// <summary>
        /// Substitui os saldos da empresa pelos valores das contas analíticas (os das sintéticas são totais)
        /// </summary>
        public void SalvaSaldosIniciaisIRPF(string sessionId, SaldosIniciaisIRPFContainerDTO container)
        {
            if (container.DataDeReferencia == DateTime.MinValue)
                throw new Exception("Data de referência não informada!");
            var fechamento = Banco.DataDeFechamento;
            if (container.DataDeReferencia <= fechamento || Banco.SaldosIniciais.Any(s => s.IdEmpresa == container.IdEmpresa && s.DataDeReferencia <= fechamento))
                throw new Exception("Saldos iniciais até a data de fechamento do IRPF (" + fechamento.ToString("dd/MM/yyyy") + ") não podem ser incluídos nem alterados!");

            var analiticas = Banco.ContasAnaliticas.ToDictionary(c => c.Classificacao);
            Banco.SaldosIniciais.RemoveAll(s => s.IdEmpresa == container.IdEmpresa);
            Banco.SaldosIniciais.AddRange(container.SaldosSemHierarquia
                .Where(s => analiticas.ContainsKey(s.Classificacao) && ((s.ValorDebito ?? 0) != 0 || (s.ValorCredito ?? 0) != 0))
                .Select(s => new SaldoInicialIRPF
                {
                    IdEmpresa = container.IdEmpresa,
                    IdContaIRPF = analiticas[s.Classificacao].Id,
                    DataDeReferencia = container.DataDeReferencia,
                    ValorDebito = s.ValorDebito,
                    ValorCredito = s.ValorCredito,
                }));
        }

        private List<SaldosIniciaisIRPFContainerDTO.Saldo> saldosDasFilhas(int? idContaMae, List<SaldoInicialIRPF> saldos)
        {
            return Banco.ContasIRPF.Where(c => c.Ativa && c.IdContaMae == idContaMae).OrderBy(c => c.Classificacao).Select(c =>
            {
                var saldo = saldos.FirstOrDefault(s => s.IdContaIRPF == c.Id);
                return new SaldosIniciaisIRPFContainerDTO.Saldo
                {
                    Classificacao = c.Classificacao,
                    CodigoReduzido = c.CodigoReduzido,
                    Nome = c.Nome,
                    Grau = c.Grau,
                    ValorDebito = saldo?.ValorDebito,
                    ValorCredito = saldo?.ValorCredito,
                    Saldos = saldosDasFilhas(c.Id, saldos),
                };
            }).ToList();
        }
    }
}
