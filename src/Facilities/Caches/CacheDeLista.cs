/*
 * Keeps a whole server list in memory behind a query delegate that takes the session id. The first
 * read of Itens runs the query through garanteCarga. Later reads return the same list object until
 * Carrega runs again. ContaContabilCache adds the highest account grade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Facilities.classes;
using WebserviceClients.Services;

namespace Facilities.Caches
{
    /// <summary>
    /// Cache de um cadastro lido inteiro do servidor
    /// </summary>
    public class CacheDeLista<T> : CacheBase
    {
        private readonly Func<string, T[]> consulta;
        private List<T> itens;

        public CacheDeLista(Func<string, T[]> consulta)
        {
            this.consulta = consulta;
        }

        public List<T> Itens
        {
            get
            {
                garanteCarga();
                return itens;
            }
        }

        public override void Carrega()
        {
            // Replaces the list, so references taken earlier keep the old data; Login.SessionId is
            // read at call time.
            itens = consulta(Login.SessionId).ToList();
            IsCarregado = true;
        }
    }

    /// <summary>
    /// Plano de contas gerencial
    /// </summary>
    public class ContaContabilCache : CacheDeLista<ContaIRPFDTO>
    {
        public ContaContabilCache() : base(ContabilidadeGerencial.ListaContasContabeis) { }

        /// <summary>
        /// Grau das contas analíticas
        /// </summary>
        public int MaiorGrau => Itens.Select(c => c.Grau).DefaultIfEmpty(0).Max();
    }
}
