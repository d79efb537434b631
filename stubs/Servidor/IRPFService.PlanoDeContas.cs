// Substituto (stand-in) do servidor do ERP: manutenção do plano de contas do IRPF.
using System;
using System.Linq;
using DataTransfer.DTO;

namespace Servidor
{
    public partial class IRPFService : Servico
    {
        /// <summary>
        /// Inclui ou altera a conta. O grau e a conta mãe vêm da classificação; as analíticas (grau mais profundo) recebem
        /// o próximo código reduzido, as sintéticas ficam com 0. Devolve a conta salva.
        /// </summary>
        public ContaIRPFDTO SalvaContaIRPF(string sessionId, ContaIRPFDTO dto)
        {
            var graus = Banco.GrausDeContas.OrderBy(g => g.Grau).ToList();
            var partes = (dto.Classificacao ?? "").Split('.');
            if (partes.Length > graus.Count || partes.Where((p, i) => p.Length != graus[i].QuantidadeDeDigitos || !p.All(char.IsDigit)).Any())
                throw new Exception("Classificação inválida! Informe no formato " + string.Join(".", graus.Select(g => new string('9', g.QuantidadeDeDigitos))) + ".");
            if (Banco.ContasIRPF.Any(c => c.Id != dto.Id && c.Classificacao == dto.Classificacao))
                throw new Exception("Já existe uma conta com a classificação " + dto.Classificacao + "!");

            var classificacaoDaMae = string.Join(".", partes.Take(partes.Length - 1));
            var mae = partes.Length == 1 ? null : Banco.ContasIRPF.FirstOrDefault(c => c.Classificacao == classificacaoDaMae)
                ?? throw new Exception("Não existe a conta " + classificacaoDaMae + ", a conta mãe da classificação!");

            var salva = dto.Id == 0 ? new ContaIRPFDTO() : Banco.Conta(dto.Id);
            if (salva.TimeStamp != dto.TimeStamp)
                throw new Exception("A conta foi alterada por outro usuário. Atualize o plano de contas e tente novamente.");
            if (dto.Id != 0 && salva.Classificacao != dto.Classificacao && (salva.Grau != partes.Length || Banco.ContasIRPF.Any(c => c.IdContaMae == dto.Id)))
                throw new Exception("A classificação só pode mudar para outra do mesmo grau, em conta sem contas subordinadas!");

            var isAnalitica = partes.Length == graus.Last().Grau;
            var codigo = !isAnalitica ? 0 : dto.CodigoReduzido != 0 ? dto.CodigoReduzido : Banco.ContasIRPF.Select(c => c.CodigoReduzido).DefaultIfEmpty(0).Max() + 1;
            if (codigo != 0 && Banco.ContasIRPF.Any(c => c.Id != dto.Id && c.CodigoReduzido == codigo))
                throw new Exception("Já existe uma conta com o código reduzido " + codigo + "!");

            ContaIRPFDTO.Copia(dto, salva);
            salva.Grau = partes.Length;
            salva.IdContaMae = mae?.Id;
            salva.CodigoReduzido = codigo;
            if (salva.Id == 0)
            {
                salva.Id = Banco.ProximoId(Banco.ContasIRPF, c => c.Id);
                Banco.ContasIRPF.Add(salva);
            }
            salva.TimeStamp = Banco.NovoTimeStamp();
            return salva;
        }

        public void ExcluiContaIRPF(string sessionId, int id)
        {
            var conta = Banco.Conta(id);
            if (Banco.Lancamentos.Any(l => l.Partidas.Any(p => p.IdContaIRPF == id)))
                throw new Exception("Não é possível excluir contas que possuem lançamentos!");
            if (Banco.SaldosIniciais.Any(s => s.IdContaIRPF == id))
                throw new Exception("Não é possível excluir contas que possuem saldos iniciais!");
            Banco.ContasIRPF.Remove(conta);
        }

        public long AlteraSituacaoDeContaIRPF(string sessionId, int id, bool ativa)
        {
            var conta = Banco.Conta(id);
            conta.Ativa = ativa;
            return conta.TimeStamp = Banco.NovoTimeStamp();
        }

        /// <summary>
        /// Substitui o plano de contas do IRPF pelo gerencial. As contas de mesma classificação mantêm o Id (e assim os
        /// lançamentos e saldos iniciais) e a classificação destino; recusa se uma conta em uso não existir no gerencial.
        /// </summary>
        public void ImportaPlanoDeContasGerencial(string sessionId)
        {
            var proximoId = Math.Max(Banco.ProximoId(Banco.ContasIRPF, c => c.Id), Banco.ProximoId(Banco.ContasContabeis, c => c.Id));
            var ids = Banco.ContasContabeis.ToDictionary(g => g.Id, g => Banco.ContasIRPF.FirstOrDefault(c => c.Classificacao == g.Classificacao)?.Id ?? proximoId++);
            var emUso = Banco.Lancamentos.SelectMany(l => l.Partidas.Select(p => p.IdContaIRPF)).Concat(Banco.SaldosIniciais.Select(s => s.IdContaIRPF));
            var perdida = Banco.ContasIRPF.FirstOrDefault(c => emUso.Contains(c.Id) && !ids.ContainsValue(c.Id));
            if (perdida != null)
                throw new Exception("A conta " + perdida.Classificacao + " - " + perdida.Nome + " possui lançamentos ou saldos iniciais e não existe no plano de contas gerencial!");

            Banco.ContasIRPF = Banco.ContasContabeis.Select(g =>
            {
                var conta = g.Clona();
                conta.Id = ids[g.Id];
                conta.IdContaMae = g.IdContaMae.HasValue ? ids[g.IdContaMae.Value] : (int?)null;
                conta.GrupoDoDRE = g.GrupoDoDRE ?? "NÃO SE APLICA";
                conta.ClassificacaoDestino = Banco.ContasIRPF.FirstOrDefault(c => c.Id == conta.Id)?.ClassificacaoDestino;
                conta.TimeStamp = Banco.NovoTimeStamp();
                return conta;
            }).ToList();
        }
    }
}
