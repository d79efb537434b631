/*
 * Edits one IRPF account through its DTO: each property reads and writes the same ContaIRPFDTO
 * field and notifies only when the value actually changes. Salva first validates the fields, then
 * sends the DTO to IRPFService with the session id. It copies the server's answer back into the
 * same DTO object, so the caller that passed the DTO in sees the saved state after the view
 * closes. The view is used to show the wait cursor, to report any exception and to close with true
 * on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DataTransfer.DTO;
using Facilities.Caches;
using Facilities.classes;
using GRBase.generico;
using GRBase.viewModel;
using WebserviceClients.Services;

namespace SOLLANEX.ViewModels
{
    /// <summary>
    /// Edição de uma conta do plano de contas do IRPF: valida, salva no servidor e devolve à conta o Id, o TimeStamp e o código reduzido
    /// </summary>
    public class ContaIRPFViewModel : VmBase
    {
        /// <summary>
        /// The form that hosts this editor; used for cursors, messages and closing.
        /// </summary>
        private readonly IView view;
        /// <summary>
        /// Shared with the caller: every edit and the saved result land in this same object.
        /// </summary>
        private readonly ContaIRPFDTO conta;

        public bool IsMapeamentoEntreContasVisivel { get; }

        public IEnumerable<string> Naturezas => new[] { "DEVEDORA", "CREDORA" };

        /// <summary>
        /// Recomputed on each read from the cached accounts, so new groups show up. "NÃO SE APLICA"
        /// is always offered, and duplicates are removed before sorting, e.g. cached {"B","A","B"}
        /// gives A, B, NÃO SE APLICA.
        /// </summary>
        public IEnumerable<string> GruposDoDRE => Cache.ContaIRPFCache.Contas.Select(c => c.GrupoDoDRE).Append("NÃO SE APLICA").Distinct().OrderBy(g => g).ToList();

        /// <summary>
        /// A code of 0 is shown as an empty text; e.g. 125 shows "125".
        /// </summary>
        public string CodigoReduzido => conta.CodigoReduzido == 0 ? "" : conta.CodigoReduzido.ToString();

        public string Classificacao
        {
            get => conta.Classificacao;
            set
            {
                // Each setter skips equal values (ordinal string comparison), so no change
                // notification fires for a write that changes nothing.
                if (string.Equals(Classificacao, value))
                    return;
                conta.Classificacao = value;
                notify(nameof(Classificacao));
            }
        }

        public string Nome
        {
            get => conta.Nome;
            set
            {
                if (string.Equals(Nome, value))
                    return;
                conta.Nome = value;
                notify(nameof(Nome));
            }
        }

        public string Natureza
        {
            get => conta.Natureza;
            set
            {
                if (string.Equals(Natureza, value))
                    return;
                conta.Natureza = value;
                notify(nameof(Natureza));
            }
        }

        public string GrupoDoDRE
        {
            get => conta.GrupoDoDRE;
            set
            {
                if (string.Equals(GrupoDoDRE, value))
                    return;
                conta.GrupoDoDRE = value;
                notify(nameof(GrupoDoDRE));
            }
        }

        public bool Ativa
        {
            get => conta.Ativa;
            set
            {
                if (Ativa == value)
                    return;
                conta.Ativa = value;
                notify(nameof(Ativa));
            }
        }

        public string ClassificacaoDestino
        {
            get => conta.ClassificacaoDestino;
            set
            {
                if (string.Equals(ClassificacaoDestino, value))
                    return;
                conta.ClassificacaoDestino = value;
                notify(nameof(ClassificacaoDestino));
            }
        }

        public ContaIRPFViewModel(IView view, ContaIRPFDTO conta, bool isMapeamentoEntreContasVisivel)
        {
            this.view = view;
            this.conta = conta;
            IsMapeamentoEntreContasVisivel = isMapeamentoEntreContasVisivel;
        }

        /// <summary>
        /// Validation runs before the wait cursor is shown, yet finally still resets the cursor in
        /// every case. Fecha(true) is reached only when validation and the server call both
        /// succeed; any exception, including the validation one, goes to showMessage and the form
        /// stays open.
        /// </summary>
        public void Salva()
        {
            try
            {
                valida();
                view.showWaitCursor();

                // The server's returned DTO is copied into the local conta, giving it the values
                // the server assigned.
                ContaIRPFDTO.Copia(IRPFService.SalvaContaIRPF(Login.SessionId, conta), conta);
                view.Fecha(true);
            }
            catch (Exception e)
            {
                view.showMessage(e);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        /// <summary>
        /// Collects every problem before failing, so the user sees all the messages at once, one
        /// per line.
        /// </summary>
        private void valida()
        {
            var mensagem = new StringBuilder();
            if (string.IsNullOrWhiteSpace(conta.Classificacao))
                mensagem.AppendLine("Classificação não informada!");
            if (string.IsNullOrWhiteSpace(conta.Nome))
                mensagem.AppendLine("Nome não informado!");
            // Natureza must be exactly "DEVEDORA" or "CREDORA", compared case-sensitively; null or
            // any other text fails.
            if (!Naturezas.Contains(conta.Natureza))
                mensagem.AppendLine("Natureza não informada!");
            if (string.IsNullOrWhiteSpace(conta.GrupoDoDRE))
                mensagem.AppendLine("Grupo do DRE não informado!");

            // Ativa and ClassificacaoDestino are not checked; an empty builder means the account
            // is accepted.
            if (mensagem.Length > 0)
                throw new Exception(mensagem.ToString());
        }
    }
}
