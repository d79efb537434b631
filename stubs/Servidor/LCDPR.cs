// Substituto (stand-in) do servidor do ERP: o LCDPR (livro caixa digital do produtor rural), a vinculação dos seus
// lançamentos a cliente/fornecedor, tipo de documento e imóvel rural, e a lista dos imóveis rurais.
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.Command;
using DataTransfer.DTO;

namespace Servidor
{
    public partial class Banco
    {
        /// <summary>
        /// Empresas do livro caixa: as escolhidas ou, na abrangência "Grupo", todas as unidades do mesmo CPF
        /// </summary>
        public List<EmpresaDTO> EmpresasDoLCDPR(FiltroDoLCDPRDTO filtro)
        {
            var cpfs = Empresas.Where(e => filtro.IdsEmpresas.Contains(e.Id)).Select(cpf).ToList();
            return Empresas.Where(e => filtro.IsGrupo ? cpfs.Contains(cpf(e)) : filtro.IdsEmpresas.Contains(e.Id)).ToList();
        }

        private static string cpf(EmpresaDTO empresa) => empresa.CpfProdutorRural ?? empresa.CnpjCpf;

        /// <summary>
        /// A conta corrente (caixa ou banco) que corresponde à conta do IRPF na empresa: a da própria empresa
        /// ou a de outra unidade do mesmo CPF; null se a conta não é de caixa nem de banco
        /// </summary>
        public ContaCorrente ContaCorrenteDoLCDPR(int idContaIRPF, int idEmpresa)
        {
            var declarante = cpf(Empresas.First(e => e.Id == idEmpresa));
            return ContasCorrentes
                .Where(c => c.IdContaIRPF == idContaIRPF && cpf(Empresas.First(e => e.Id == c.IdEmpresa)) == declarante)
                .OrderBy(c => c.IdEmpresa != idEmpresa)
                .FirstOrDefault();
        }

        /// <summary>
        /// Os itens do LCDPR do filtro, na ordem da data: em cada lançamento que movimenta uma conta de caixa ou banco,
        /// cada uma das outras partidas (a receita ou a despesa), com a conta corrente movimentada
        /// </summary>
        public List<(Lancamento Lancamento, LancamentoIRPFDTO.Partida Partida, ContaCorrente Conta)> ItensDoLCDPR(FiltroDoLCDPRDTO filtro)
        {
            var periodo = filtro.Periodo;
            var itens = new List<(Lancamento, LancamentoIRPFDTO.Partida, ContaCorrente)>();
            var lancamentos = Partidas(EmpresasDoLCDPR(filtro).Select(e => e.Id).ToList(),
                    periodo.ConsiderarDataInicial ? periodo.DataInicial.Date : (DateTime?)null,
                    periodo.ConsiderarDataFinal ? periodo.DataFinal.Date : (DateTime?)null)
                .Select(p => p.Lancamento).Distinct().OrderBy(l => l.DataReferencia).ThenBy(l => l.Id);
            foreach (var lancamento in lancamentos)
            {
                var contas = lancamento.Partidas.Select(p => ContaCorrenteDoLCDPR(p.IdContaIRPF, lancamento.IdEmpresa)).ToList();
                var conta = contas.FirstOrDefault(c => c != null);
                if (conta != null)
                    itens.AddRange(lancamento.Partidas.Where((p, i) => contas[i] == null).Select(p => (lancamento, p, conta)));
            }
            return itens;
        }
    }

    public partial class IRPFService : Servico
    {
        /// <summary>
        /// O livro caixa do filtro: os itens com a entrada ou saída e o saldo acumulado desde o início do período,
        /// as empresas, os imóveis rurais habilitados, as contas correntes movimentadas e o resumo de cada mês
        /// </summary>
        public LCDPRDTO ConsultaLCDPR(string sessionId, FiltroDoLCDPRDTO filtro)
        {
            var livro = new LCDPRDTO { Empresas = Banco.EmpresasDoLCDPR(filtro) };
            var saldo = 0m;
            foreach (var (lancamento, partida, conta) in Banco.ItensDoLCDPR(filtro))
            {
                var isEntrada = partida.ValorCredito > 0;
                saldo += isEntrada ? partida.ValorCredito.Value : -partida.ValorDebito.Value;
                var clienteFornecedor = Banco.ClientesFornecedores.FirstOrDefault(c => c.Id == partida.IdClienteFornecedor);
                livro.Itens.Add(new LCDPRDTO.Item
                {
                    IdLancamento = lancamento.Id,
                    IdOrigem = lancamento.IdOrigem,
                    IdEmpresa = lancamento.IdEmpresa,
                    DataReferencia = lancamento.DataReferencia,
                    IdMovimentacaoFinanceira = lancamento.IdMovimentacaoFinanceira,
                    CodConta = conta.CodigoLCDPR,
                    NumeroDocumento = lancamento.NumeroDocumento,
                    CodigoDoTipoDeDocumento = lancamento.CodigoDoTipoDeDocumento ?? 0,
                    IdImovelRural = partida.IdImovelRural,
                    Origem = lancamento.IdMovimentacaoFinanceira != null ? "FINANCEIRO" : lancamento.IdOrigem != null ? "GERENCIAL" : "MANUAL",
                    Historico = lancamento.Historico,
                    IdClienteFornecedor = partida.IdClienteFornecedor,
                    CnpjCpfDoClienteFornecedor = clienteFornecedor?.CpfCnpj,
                    NomeDoClienteFornecedor = clienteFornecedor?.Nome,
                    TipoLanc = isEntrada ? 1 : 2,
                    ValorEntrada = isEntrada ? partida.ValorCredito : null,
                    ValorSaida = isEntrada ? null : partida.ValorDebito,
                    Saldo = saldo,
                    NaturezaDoSaldo = natureza(saldo)
                });
                livro.ContasCorrentes[conta.CodigoLCDPR] = new LCDPRDTO.ContaCorrente
                {
                    Id = conta.CodigoLCDPR,
                    CodigoDoBanco = conta.CodigoDoBanco,
                    NomeDoBanco = conta.NomeDoBanco,
                    CodigoAgenciaSemDigitoVerificador = conta.Agencia,
                    Numero = conta.Numero,
                    TipoDeConta = conta.CodigoDoBanco == null ? "CAIXA" : "CONTA CORRENTE"
                };
            }

            var idsEmpresas = livro.Empresas.Select(e => e.Id).ToList();
            livro.ImoveisRurais = Banco.ImoveisRurais.Where(i => i.IdsEmpresasHabilitadas.Intersect(idsEmpresas).Any()).OrderBy(i => i.Id).ToList<LCDPRDTO.ImovelRural>();

            var inicio = filtro.Periodo.ConsiderarDataInicial ? filtro.Periodo.DataInicial : livro.MenorData;
            var fim = filtro.Periodo.ConsiderarDataFinal ? filtro.Periodo.DataFinal : livro.MaiorData;
            for (var mes = inicio == null ? DateTime.MaxValue : new DateTime(inicio.Value.Year, inicio.Value.Month, 1); mes <= fim; mes = mes.AddMonths(1))
            {
                var doMes = livro.Itens.Where(i => i.DataReferencia >= mes && i.DataReferencia < mes.AddMonths(1)).ToList();
                var saldoDoMes = livro.Itens.LastOrDefault(i => i.DataReferencia < mes.AddMonths(1))?.Saldo ?? 0;
                livro.ResumosDosMeses.Add(new LCDPRDTO.ResumoDoMes
                {
                    DataReferencia = mes,
                    ValorEntrada = doMes.Sum(i => i.ValorEntrada ?? 0),
                    ValorSaida = doMes.Sum(i => i.ValorSaida ?? 0),
                    Saldo = saldoDoMes,
                    NaturezaDoSaldo = natureza(saldoDoMes)
                });
            }
            return livro;
        }

        private static string natureza(decimal saldo) => saldo < 0 ? "N" : "P";

        /// <summary>
        /// Vincula o cliente/fornecedor às partidas dos lançamentos que não são de caixa nem de banco
        /// </summary>
        public void VinculaLancamentosDoLCDPRaClienteFornecedor(string sessionId, int[] idsLancamentos, int idClienteFornecedor)
        {
            if (!Banco.ClientesFornecedores.Any(c => c.Id == idClienteFornecedor))
                throw new Exception("Cliente/fornecedor não encontrado!");
            foreach (var lancamento in idsLancamentos.Select(Banco.LancamentoAberto).ToList())
                foreach (var partida in lancamento.Partidas.Where(p => Banco.ContaCorrenteDoLCDPR(p.IdContaIRPF, lancamento.IdEmpresa) == null))
                    partida.IdClienteFornecedor = idClienteFornecedor;
        }

        public void AtribuiTipoDeDocumentoALancamentosDoLCDPR(string sessionId, int[] idsLancamentos, int codigoDoTipoDeDocumento)
        {
            foreach (var lancamento in idsLancamentos.Select(Banco.LancamentoAberto).ToList())
                lancamento.CodigoDoTipoDeDocumento = codigoDoTipoDeDocumento;
        }
    }

    public partial class IrpfAPI : Servico
    {
        /// <summary>
        /// Vincula o imóvel rural às partidas de cada item: as do lado do item (crédito para as entradas) que não são de caixa
        /// nem de banco e têm o cliente/fornecedor e o imóvel atuais do item
        /// </summary>
        [Rota("IrpfAPI/LCDPR/VinculaLancamentosAImovelRural")]
        public void VinculaLancamentosAImovelRural(VinculacaoDeImovelRuralCommand command)
        {
            var itens = command.Itens.Select(i => (Item: i, Lancamento: Banco.LancamentoAberto(i.IdLancamento))).ToList();
            if (itens.Any(i => !Banco.ImoveisRurais.Any(r => r.Id == command.IdImovelRural && r.IdsEmpresasHabilitadas.Contains(i.Lancamento.IdEmpresa))))
                throw new Exception("Imóvel rural não habilitado para a empresa!");
            foreach (var (item, lancamento) in itens)
                foreach (var partida in lancamento.Partidas.Where(p => (item.Natureza == "CREDITO" ? p.ValorCredito > 0 : p.ValorDebito > 0)
                    && p.IdClienteFornecedor == item.IdClienteFornecedor && p.IdImovelRural == item.IdImovelRural
                    && Banco.ContaCorrenteDoLCDPR(p.IdContaIRPF, lancamento.IdEmpresa) == null))
                    partida.IdImovelRural = command.IdImovelRural;
        }

        /// <summary>
        /// Os lançamentos do LCDPR do filtro com as suas partidas no leiaute AlterData: cada receita ou despesa contra a conta
        /// de caixa ou banco (entrada: débito no caixa/banco, crédito na receita; saída: o inverso), com os códigos de exportação
        /// </summary>
        [Rota("IrpfAPI/LCDPR/ListaLCDPRLayoutAlterData")]
        public LCDPRLayoutAlterDataDTO ListaLCDPRLayoutAlterData(FiltroDoLCDPRDTO filtro)
        {
            var livro = new LCDPRLayoutAlterDataDTO();
            foreach (var itens in Banco.ItensDoLCDPR(filtro).GroupBy(i => i.Lancamento))
                livro.Lancamentos.Add(new LCDPRLayoutAlterDataDTO.Lancamento
                {
                    DataReferencia = itens.Key.DataReferencia,
                    Historico = itens.Key.Historico,
                    NumeroDocumento = itens.Key.NumeroDocumento,
                    CodigoDoTipoDeDocumento = itens.Key.CodigoDoTipoDeDocumento ?? 0,
                    Partidas = itens.Select(i =>
                    {
                        var isEntrada = i.Partida.ValorCredito > 0;
                        return new LCDPRLayoutAlterDataDTO.Partida
                        {
                            CodigoDaContaDebito = Banco.CodigoDeExportacao(isEntrada ? i.Conta.IdContaIRPF.Value : i.Partida.IdContaIRPF),
                            CodigoDaContaCredito = Banco.CodigoDeExportacao(isEntrada ? i.Partida.IdContaIRPF : i.Conta.IdContaIRPF.Value),
                            Valor = (isEntrada ? i.Partida.ValorCredito : i.Partida.ValorDebito).Value,
                            IdImovelRural = i.Partida.IdImovelRural,
                            CnpjCpfDoParticipante = Banco.ClientesFornecedores.FirstOrDefault(c => c.Id == i.Partida.IdClienteFornecedor)?.CpfCnpj
                        };
                    }).ToList()
                });
            return livro;
        }
    }

    public partial class Imobilizado : Servico
    {
        public ImoveisRuraisDTO ListaImoveisRurais(string sessionId, FiltroDeImoveisRuraisDTO filtro)
        {
            return new ImoveisRuraisDTO { Itens = Banco.ImoveisRurais.OrderBy(i => i.Nome).Select(i => new ImoveisRuraisDTO.Item { Id = i.Id, Nome = i.Nome }).ToList() };
        }
    }
}
