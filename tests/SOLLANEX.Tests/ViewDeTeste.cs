/*
 * Records what the view models show and answers their questions from delegates the test sets. When
 * no delegate is set, selections return null and confirmations return RespostaDaConfirmacao.
 */
using System;
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.selectable;
using GRBase.generico;

namespace SOLLANEX.Tests
{
    /// <summary>
    /// Dublê de IView: guarda as mensagens mostradas e responde às confirmações e seleções com o que o teste definir
    /// </summary>
    public class ViewDeTeste : IView
    {
        public List<string> Mensagens { get; } = new List<string>();
        public List<string> Informacoes { get; } = new List<string>();
        /// <summary>
        /// Defaults to true, so confirmations are accepted unless a test sets it to false;
        /// Confirmacao keeps the last question asked.
        /// </summary>
        public bool RespostaDaConfirmacao { get; set; } = true;
        public string Confirmacao { get; private set; }
        /// <summary>
        /// Stays null until Fecha is called, which lets tests tell "never closed" apart from a
        /// close with false.
        /// </summary>
        public bool? Fechada { get; private set; }
        public Func<SelectableList, SelectableItem> SelecaoDeItem { get; set; }
        public Func<ContaIRPFDTO> SelecaoDeConta { get; set; }
        public Func<PeriodoDTO, bool> EdicaoDePeriodo { get; set; }
        public Func<ExtendedSelectableList, List<int>> SelecaoMultipla { get; set; }
        public Action<SelectableList> OpcoesDeAutoFiltro { get; set; }
        public LancamentoContabilDTO LancamentoContabilApresentado { get; private set; }

        public void showWaitCursor() { }
        public void showDefaultCursor() { }
        /// <summary>
        /// Only the exception's message text is kept.
        /// </summary>
        public void showMessage(Exception ex) => Mensagens.Add(ex.Message);
        public void showInfo(string mensagem) => Informacoes.Add(mensagem);
        public bool Confirma(string mensagem)
        {
            Confirmacao = mensagem;
            return RespostaDaConfirmacao;
        }
        public void Fecha(bool ok) => Fechada = ok;
        public virtual void AtribuiPermissoes() { }
        public SelectableItem SelecionaItem(string titulo, SelectableList selectableList) => SelecaoDeItem?.Invoke(selectableList);
        /// <summary>
        /// Without a delegate the preselected ids come back unchanged, as if the user had accepted
        /// the list.
        /// </summary>
        public List<int> SelecionaMultiplosItens(string titulo, ExtendedSelectableList lista, List<int> idsSelecionados, bool isSelecaoObrigatoria) => SelecaoMultipla == null ? idsSelecionados : SelecaoMultipla(lista);
        public bool SelecionaOpcoesDeAutoFiltro(SelectableList opcoes)
        {
            OpcoesDeAutoFiltro?.Invoke(opcoes);
            // Always reports that the filter options were confirmed.
            return true;
        }
        public ContaIRPFDTO SelecionaContaIRPF(bool isSinteticasVisiveis, bool isAnaliticasVisiveis, bool isApenasAtivas) => SelecaoDeConta?.Invoke();
        public ClienteFornecedorDTO SelecionaClienteFornecedor(IEnumerable<ClienteFornecedorDTO> clientesFornecedores) => null;
        public IEnumerable<EmpresaDTO> SelecionaEmpresas(IEnumerable<EmpresaDTO> empresas, IEnumerable<int> idsSelecionados) => null;
        /// <summary>
        /// The BasicPeriodoDTO overload always answers false. The PeriodoDTO overload asks
        /// EdicaoDePeriodo and also falls back to false.
        /// </summary>
        public bool EditaPeriodo(BasicPeriodoDTO periodo) => false;
        public bool EditaPeriodo(PeriodoDTO periodo) => EdicaoDePeriodo?.Invoke(periodo) ?? false;
        public void ApresentaLancamentoContabil(LancamentoContabilDTO lancamento) => LancamentoContabilApresentado = lancamento;
    }
}
