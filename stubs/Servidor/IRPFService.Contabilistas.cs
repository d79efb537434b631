// Substituto (stand-in) do servidor do ERP: cadastro de contabilistas.
using System;
using System.Linq;
using DataTransfer.DTO;
using Infra.Service;
using Infra.TypeExtension;

namespace Servidor
{
    public partial class IRPFService : Servico
    {
        public ContabilistaDTO[] ListaContabilistas(string sessionId)
        {
            return Banco.Contabilistas.Select(denormaliza).ToArray();
        }

        public ContabilistaDTO ConsultaContabilista(string sessionId, int id)
        {
            return denormaliza(contabilista(id));
        }

        public IdentificadorDTO SalvaContabilista(string sessionId, ContabilistaDTO dto)
        {
            if (string.IsNullOrWhiteSpace(dto.Nome))
                throw new Exception("Nome não informado!");
            if (!ValidadorDeCpf.Valida(dto.Cpf))
                throw new Exception("CPF incorreto!");
            if (!Banco.Municipios.Any(m => m.Id == dto.IdMunicipio))
                throw new Exception("Município não cadastrado!");

            var salvo = dto.Id == 0 ? new ContabilistaDTO() : contabilista(dto.Id);
            if (salvo.TimeStamp != dto.TimeStamp)
                throw new Exception("O contabilista foi alterado por outro usuário. Atualize a lista e tente novamente.");
            ContabilistaDTO.Copia(dto, salvo);
            salvo.Cpf = salvo.Cpf.RemoveNonNumericChars();
            salvo.Cnpj = salvo.Cnpj.RemoveNonNumericChars();
            salvo.Cep = salvo.Cep.RemoveNonNumericChars();
            if (salvo.Id == 0)
            {
                salvo.Id = Banco.ProximoId(Banco.Contabilistas, c => c.Id);
                Banco.Contabilistas.Add(salvo);
            }
            salvo.TimeStamp = Banco.NovoTimeStamp();
            return new IdentificadorDTO { Id = salvo.Id, TimeStamp = salvo.TimeStamp };
        }

        public void ExcluiContabilista(string sessionId, int id)
        {
            Banco.Contabilistas.Remove(contabilista(id));
        }

        private ContabilistaDTO contabilista(int id)
        {
            return Banco.Contabilistas.FirstOrDefault(c => c.Id == id)
                ?? throw new Exception("Contabilista não encontrado!");
        }

        private ContabilistaDTO denormaliza(ContabilistaDTO contabilista)
        {
            var municipio = Banco.Municipios.FirstOrDefault(m => m.Id == contabilista.IdMunicipio);
            contabilista.NomeDoMunicipio = municipio?.Nome;
            contabilista.SiglaDoEstado = municipio?.SiglaDoEstado;
            return contabilista;
        }
    }
}
