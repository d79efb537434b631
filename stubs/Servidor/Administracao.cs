// Substituto (stand-in) do servidor do ERP: serviço de administração (sessão, municípios, empresas, parâmetros).
using System;
using System.Linq;
using DataTransfer.DTO;

namespace Servidor
{
    public partial class Administracao : Servico
    {
        /// <summary>
        /// Abre a sessão do usuário (entrada no sistema simplificada: sem senha)
        /// </summary>
        public SessaoDTO AbreSessao(string nomeDoUsuario)
        {
            var usuario = Banco.Usuarios.FirstOrDefault(u => string.Equals(u.Nome, nomeDoUsuario, StringComparison.OrdinalIgnoreCase));
            if (usuario == null)
                throw new Exception("Usuário não cadastrado: " + nomeDoUsuario);
            var sessao = Guid.NewGuid().ToString("N");
            Banco.Sessoes[sessao] = usuario;
            return new SessaoDTO { SessionId = sessao, NomeDoUsuario = usuario.Nome, Acessos = usuario.Acessos.ToList() };
        }

        public MunicipioDTO[] ListaMunicipios(string sessionId)
        {
            return Banco.Municipios.OrderBy(m => m.Nome).ToArray();
        }

        public EmpresaDTO[] ListaEmpresas(string sessionId)
        {
            return Banco.Empresas.ToArray();
        }

        public ParametroDeSistemaDTO[] ListaParametrosDeSistema(string sessionId)
        {
            return Banco.ParametrosDeSistema.ToArray();
        }

        /// <summary>
        /// Grava o valor do parâmetro, que passa a valer de imediato nas regras do servidor
        /// </summary>
        public IdentificadorDTO SalvaParametroDeSistema(string sessionId, ParametroDeSistemaDTO dto)
        {
            var parametro = Banco.ParametrosDeSistema.FirstOrDefault(p => p.Id == dto.Id) ?? throw new Exception("Parâmetro não encontrado!");
            parametro.Valor = dto.Valor;
            parametro.TimeStamp = Banco.NovoTimeStamp();
            return new IdentificadorDTO { Id = parametro.Id, TimeStamp = parametro.TimeStamp };
        }
    }
}
