/*
 * Services a screen or dialog offers its view models: cursor, messages, confirmation, closing with
 * a result, permissions, and the standard selection and editing dialogs. GenericForm implements
 * all of them. The selecting and editing methods return null, or false, when the user cancels;
 * SelecionaMultiplosItens also writes the marks back into the list it receives.
 */
using System;
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.selectable;

namespace GRBase.generico
{
    public interface IView
    {
        void showWaitCursor();
        void showDefaultCursor();
        void showMessage(Exception ex);
        void showInfo(string mensagem);
        bool Confirma(string mensagem);
        void Fecha(bool ok);
        void AtribuiPermissoes();
        SelectableItem SelecionaItem(string titulo, SelectableList selectableList);
        List<int> SelecionaMultiplosItens(string titulo, ExtendedSelectableList lista, List<int> idsSelecionados, bool isSelecaoObrigatoria);
        bool SelecionaOpcoesDeAutoFiltro(SelectableList opcoes);
        ContaIRPFDTO SelecionaContaIRPF(bool isSinteticasVisiveis, bool isAnaliticasVisiveis, bool isApenasAtivas);
        ClienteFornecedorDTO SelecionaClienteFornecedor(IEnumerable<ClienteFornecedorDTO> clientesFornecedores);
        IEnumerable<EmpresaDTO> SelecionaEmpresas(IEnumerable<EmpresaDTO> empresas, IEnumerable<int> idsSelecionados);
        bool EditaPeriodo(BasicPeriodoDTO periodo);
        bool EditaPeriodo(PeriodoDTO periodo);
        void ApresentaLancamentoContabil(LancamentoContabilDTO lancamento);
    }
}
