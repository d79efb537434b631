// Substituto (stand-in) do servidor do ERP: lançamentos do IRPF (consulta, gravação, exclusão e lista)
// e os lançamentos gerenciais relacionados a eles.
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;

namespace Servidor
{
    public partial class IRPFService : Servico
    {
        public LancamentoIRPFDTO ConsultaLancamento(string sessionId, int id)
        {
            var lancamento = Banco.Lancamentos.FirstOrDefault(l => l.Id == id);
            return lancamento == null ? null : denormaliza(lancamento.Clona());
        }

        /// <summary>
        /// Inclui (Id 0) ou substitui o lançamento e todas as suas partidas; devolve o lançamento gravado
        /// </summary>
        public LancamentoIRPFDTO SalvaLancamento(string sessionId, LancamentoIRPFDTO dto)
        {
            var anterior = dto.Id == 0 ? null : Banco.LancamentoAberto(dto.Id);
            valida(dto);

            var salvo = new Lancamento
            {
                IdMovimentacaoFinanceira = anterior?.IdMovimentacaoFinanceira,
                CodigoDoTipoDeDocumento = anterior?.CodigoDoTipoDeDocumento,
                DataEHoraAtualizacao = DateTime.Now
            };
            LancamentoIRPFDTO.Copia(dto, salvo);
            salvo.DataReferencia = salvo.DataReferencia.Date;
            salvo.Valor = salvo.Partidas.Sum(p => p.ValorDebito ?? 0);
            var proximaPartida = Banco.ProximoId(Banco.Lancamentos.SelectMany(l => l.Partidas), p => p.Id);
            if (anterior == null)
            {
                salvo.Id = Banco.ProximoId(Banco.Lancamentos, l => l.Id);
                Banco.Lancamentos.Add(salvo);
            }
            else
                Banco.Lancamentos[Banco.Lancamentos.IndexOf(anterior)] = salvo;
            foreach (var partida in salvo.Partidas)
            {
                if (partida.Id == 0)
                    partida.Id = proximaPartida++;
                partida.IdLancamento = salvo.Id;
            }
            return denormaliza(salvo.Clona());
        }

        public void ExcluiLancamento(string sessionId, int id)
        {
            Banco.Lancamentos.Remove(Banco.LancamentoAberto(id));
        }

        private void valida(LancamentoIRPFDTO dto)
        {
            if (!Banco.Empresas.Any(e => e.Id == dto.IdEmpresa))
                throw new Exception("Empresa não encontrada!");
            if (dto.DataReferencia == DateTime.MinValue)
                throw new Exception("Data de referência não informada!");
            Banco.VerificaPeriodoAberto(dto.DataReferencia);
            if (dto.AnoDeEncerramento is int ano && encerramento(ano, dto.IdEmpresa) is Lancamento encerrado && encerrado.Id != dto.Id)
                throw new Exception($"O exercício de {ano} da empresa já foi encerrado pelo lançamento {encerrado.Id}!");
            if (dto.Partidas == null || dto.Partidas.Count < 2)
                throw new Exception("O lançamento deve ter ao menos duas partidas!");

            var numero = 0;
            foreach (var partida in dto.Partidas)
            {
                numero++;
                var conta = Banco.ContasIRPF.FirstOrDefault(c => c.Id == partida.IdContaIRPF);
                if (conta == null || !conta.Ativa || conta.Grau != Banco.MaiorGrau)
                    throw new Exception($"Partida {numero}: informe uma conta analítica ativa!");
                if (!(partida.ValorDebito > 0 ^ partida.ValorCredito > 0) || partida.ValorDebito < 0 || partida.ValorCredito < 0)
                    throw new Exception($"Partida {numero}: informe um valor a débito ou a crédito!");
                if (partida.IdImovelRural != null && !Banco.ImoveisRurais.Any(i => i.Id == partida.IdImovelRural && i.IdsEmpresasHabilitadas.Contains(dto.IdEmpresa)))
                    throw new Exception($"Partida {numero}: imóvel rural não habilitado para a empresa!");
                if (partida.IdClienteFornecedor != null && !Banco.ClientesFornecedores.Any(c => c.Id == partida.IdClienteFornecedor))
                    throw new Exception($"Partida {numero}: cliente/fornecedor não encontrado!");
            }

            var debitos = dto.Partidas.Sum(p => p.ValorDebito ?? 0);
            var creditos = dto.Partidas.Sum(p => p.ValorCredito ?? 0);
            if (debitos != creditos)
                throw new Exception($"O total dos débitos ({debitos:N2}) é diferente do total dos créditos ({creditos:N2})!");
        }

        /// <summary>
        /// Preenche os nomes de apresentação: empresa, "código - nome" da conta e "id - nome" do cliente/fornecedor
        /// </summary>
        private LancamentoIRPFDTO denormaliza(LancamentoIRPFDTO dto)
        {
            dto.NomeDaEmpresa = Banco.Empresas.FirstOrDefault(e => e.Id == dto.IdEmpresa)?.Nome;
            foreach (var partida in dto.Partidas)
            {
                var conta = Banco.ContasIRPF.FirstOrDefault(c => c.Id == partida.IdContaIRPF);
                partida.CodigoReduzidoDaConta = conta?.CodigoReduzido;
                partida.NomeDaConta = conta == null ? null : $"{conta.CodigoReduzido} - {conta.Nome}";
                var clienteFornecedor = Banco.ClientesFornecedores.FirstOrDefault(c => c.Id == partida.IdClienteFornecedor);
                partida.NomeDoClienteFornecedor = clienteFornecedor == null ? null : $"{clienteFornecedor.Id} - {clienteFornecedor.Nome}";
            }
            return dto;
        }
    }

    public partial class IrpfAPI : Servico
    {
        /// <summary>
        /// Lançamentos das empresas e do período do filtro, com a data e hora de atualização do lançamento gerencial de origem
        /// (nula quando a origem foi excluída)
        /// </summary>
        [Rota("IrpfAPI/Lancamentos/Lista")]
        public LancamentosIRPFDTO ListaLancamentos(FiltroDeLancamentosIRPFDTO filtro)
        {
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            return new LancamentosIRPFDTO
            {
                Lancamentos = Banco.Lancamentos
                    .Where(l => idsEmpresas.Contains(l.IdEmpresa)
                        && (!filtro.IsConsiderarDataInicial || l.DataReferencia >= filtro.DataInicial.Date)
                        && (!filtro.IsConsiderarDataFinal || l.DataReferencia <= filtro.DataFinal.Date))
                    .OrderBy(l => l.DataReferencia).ThenBy(l => l.Id)
                    .Select(l => new LancamentosIRPFDTO.Lancamento
                    {
                        Id = l.Id,
                        IdEmpresa = l.IdEmpresa,
                        DataReferencia = l.DataReferencia,
                        NumeroDocumento = l.NumeroDocumento,
                        Historico = l.Historico,
                        Valor = l.Valor,
                        IdOrigem = l.IdOrigem,
                        DataEHoraAtualizacao = l.DataEHoraAtualizacao,
                        DataEHoraAtualizacaoOrigem = Banco.LancamentosContabeis.FirstOrDefault(c => c.Id == l.IdOrigem)?.DataEHoraAtualizacao
                    })
                    .ToList()
            };
        }
    }

    public partial class ContabilidadeGerencial : Servico
    {
        /// <summary>
        /// Lançamentos gerenciais por trás do lançamento fiscal: a origem, as provisões das partidas e o da movimentação financeira
        /// </summary>
        public LancamentoContabilDTO[] ListaLancamentosContabeisRelacionadasALancamentoFiscal(string sessionId, int idLancamentoFiscal)
        {
            var lancamento = Banco.Lancamentos.FirstOrDefault(l => l.Id == idLancamentoFiscal) ?? throw new Exception("Lançamento não encontrado!");
            var ids = lancamento.Partidas.Select(p => (int?)p.IdLancamentoProvisao)
                .Append(lancamento.IdOrigem)
                .Append(Banco.MovimentacoesFinanceiras.FirstOrDefault(m => m.Id == lancamento.IdMovimentacaoFinanceira)?.IdLancamentoContabil)
                .ToList();
            var relacionados = Banco.LancamentosContabeis.Where(c => ids.Contains(c.Id)).OrderBy(c => c.Data).ThenBy(c => c.Id).ToArray();
            foreach (var relacionado in relacionados)
                relacionado.NomeDaEmpresa = Banco.Empresas.FirstOrDefault(e => e.Id == relacionado.IdEmpresa)?.Nome;
            return relacionados;
        }
    }

    public partial class Imobilizado : Servico
    {
        public ImoveisRuraisDTO ListaImoveisHabilitadosParaLancamentos(string sessionId, int idEmpresa)
        {
            return new ImoveisRuraisDTO
            {
                Itens = Banco.ImoveisRurais.Where(i => i.IdsEmpresasHabilitadas.Contains(idEmpresa)).OrderBy(i => i.Nome)
                    .Select(i => new ImoveisRuraisDTO.Item { Id = i.Id, Nome = i.Nome }).ToList()
            };
        }
    }
}
