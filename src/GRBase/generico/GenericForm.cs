/*
 * Base form shared by screens and dialogs that implements IView once: cursor changes, message
 * boxes, closing with a result, and modal pickers built on SelecaoDeItensView, EdicaoDePeriodoView
 * and LancamentoContabilView. Subclasses override three empty hooks, but only AtribuiPermissoes is
 * called here, from OnLoad after the Load handlers have run. Under Mono, OnLoad then gathers every
 * data binding in the control tree and relays the view models' change notifications to them. The
 * picker methods fill a SelectableList, show the dialog modally over this form, and turn
 * cancellation into null or false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DataTransfer.DTO;
using Domain.selectable;
using Facilities.Caches;
using GRBase.generico.Views;
using GRBase.selecao.Views;

namespace GRBase.generico
{
    /// <summary>
    /// Base comum das telas e dos diálogos: implementa uma única vez os serviços de IView
    /// </summary>
    public class GenericForm : Form, IView
    {
        public virtual void AtribuiDataSources() { }

        public virtual void AtribuiDataBindings() { }

        public virtual void AtribuiPermissoes() { }

        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad raises Load first, so handlers that add bindings there (as
            // ModeloDeDocumentoView does) run before permissions are applied and before the Mono
            // relay collects the bindings.
            base.OnLoad(e);
            AtribuiPermissoes();
            // The Mono.Runtime type exists only under Mono; on .NET Framework the bindings are
            // left to WinForms.
            if (Type.GetType("Mono.Runtime") != null)
                repassaNotificacoes();
        }

        /// <summary>
        /// O WinForms do Mono não repassa às ligações (DataBindings) os avisos de mudança (INotifyPropertyChanged)
        /// dos view models: relê o valor das ligações da propriedade avisada, menos a do controle em edição.
        /// E a caixa com máscara do Mono entrega, durante o seu TextChanged, o texto com os literais da máscara:
        /// as ligações dela gravam o texto no formato pedido (TextMaskFormat)
        /// </summary>
        private void repassaNotificacoes()
        {
            // The bindings are collected only once, at load, from the whole control tree, and this
            // single list is shared by every handler below.
            var ligacoes = controles(this).SelectMany(c => c.DataBindings.Cast<Binding>()).ToList();
            foreach (var ligacao in ligacoes.Where(b => b.Control is MaskedTextBox))
            {
                var caixa = (MaskedTextBox)ligacao.Control;
                // The flags come from TextMaskFormat: with ExcludePromptAndLiterals both are
                // false, so mask 00/00 showing 12/05 stores "1205".
                ligacao.Parse += (sender, e) => e.Value = caixa.MaskedTextProvider.ToString(
                    caixa.TextMaskFormat.HasFlag(MaskFormat.IncludePrompt), caixa.TextMaskFormat.HasFlag(MaskFormat.IncludeLiterals));
                // Writes the current text once so the source starts out in the requested format.
                ligacao.WriteValue();
            }
            // Distinct subscribes each view model only once, even when it backs many bindings.
            foreach (var fonte in ligacoes.Select(b => b.DataSource).OfType<INotifyPropertyChanged>().Distinct())
            {
                fonte.PropertyChanged += (sender, e) =>
                {
                    // A binding whose control holds focus is skipped so text being typed isn't
                    // overwritten, though Visible and Enabled are always re-read. A null or empty
                    // PropertyName re-reads every binding of that source; otherwise, e.g. for
                    // "Texto", only bindings to that field are re-read.
                    foreach (var ligacao in ligacoes.Where(b => b.DataSource == sender && !(b.Control.ContainsFocus && b.PropertyName != "Visible" && b.PropertyName != "Enabled")
                        && (string.IsNullOrEmpty(e.PropertyName) || b.BindingMemberInfo.BindingField == e.PropertyName)))
                        ligacao.ReadValue();
                };
            }
        }

        private static IEnumerable<Control> controles(Control container)
        {
            // Depth-first: each control comes before all of its descendants.
            return container.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(controles(c)));
        }

        public void showWaitCursor()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        public void showDefaultCursor()
        {
            Cursor.Current = Cursors.Default;
        }

        public void showMessage(Exception ex)
        {
            // Restores the cursor first so the error box isn't shown under the wait cursor.
            showDefaultCursor();
            MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void showInfo(string mensagem)
        {
            MessageBox.Show(this, mensagem, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public bool Confirma(string mensagem)
        {
            return MessageBox.Show(this, mensagem, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        public void Fecha(bool ok)
        {
            // On a modal dialog, setting DialogResult already ends ShowDialog; Close also covers a
            // form shown without it.
            DialogResult = ok ? DialogResult.OK : DialogResult.Cancel;
            Close();
        }

        public SelectableItem SelecionaItem(string titulo, SelectableList selectableList)
        {
            // Null whenever the dialog ends without OK.
            using (var view = new SelecaoDeItensView(titulo, selectableList, false))
                return view.ShowDialog(this) == DialogResult.OK ? view.ItemSelecionado : null;
        }

        public List<int> SelecionaMultiplosItens(string titulo, ExtendedSelectableList lista, List<int> idsSelecionados, bool isSelecaoObrigatoria)
        {
            // Presets every item's mark from the ids, overwriting earlier marks; a null list
            // leaves all of them unmarked.
            foreach (var item in lista)
                item.Selected = idsSelecionados != null && idsSelecionados.Contains(item.Id);
            using (var view = new SelecaoDeItensView(titulo, lista, true) { IsSelecaoObrigatoria = isSelecaoObrigatoria })
            {
                // On cancel the result is null, but the marks preset above stay on the items.
                if (view.ShowDialog(this) != DialogResult.OK)
                    return null;
            }
            return lista.Where(i => i.Selected).Select(i => i.Id).ToList();
        }

        public bool SelecionaOpcoesDeAutoFiltro(SelectableList opcoes)
        {
            using (var view = new SelecaoDeItensView("Filtro", opcoes, true))
                return view.ShowDialog(this) == DialogResult.OK;
        }

        public ContaIRPFDTO SelecionaContaIRPF(bool isSinteticasVisiveis, bool isAnaliticasVisiveis, bool isApenasAtivas)
        {
            // Accounts whose Grau equals the highest one follow isAnaliticasVisiveis, all others
            // follow isSinteticasVisiveis; with both false the list is empty.
            var maiorGrau = Cache.ContaIRPFCache.MaiorGrau;
            var contas = Cache.ContaIRPFCache.Contas
                .Where(c => !isApenasAtivas || c.Ativa)
                .Where(c => c.Grau == maiorGrau ? isAnaliticasVisiveis : isSinteticasVisiveis)
                .OrderBy(c => c.Classificacao);
            var lista = new SelectableList();
            // E.g. Classificacao 1.1, Nome Bancos and CodigoReduzido 12 give "1.1 - Bancos (12)";
            // a CodigoReduzido of 0 drops the suffix.
            lista.AddRange(contas.Select(c => new SelectableItem
            {
                Id = c.Id,
                Caption = c.Classificacao + " - " + c.Nome + (c.CodigoReduzido == 0 ? "" : " (" + c.CodigoReduzido + ")"),
                Objeto = c
            }));
            return SelecionaItem("Selecione a conta", lista)?.Objeto as ContaIRPFDTO;
        }

        public ClienteFornecedorDTO SelecionaClienteFornecedor(IEnumerable<ClienteFornecedorDTO> clientesFornecedores)
        {
            var lista = new SelectableList();
            // Caption is "Nome - CpfCnpj".
            lista.AddRange(clientesFornecedores.Select(c => new SelectableItem { Id = c.Id, Caption = c.Nome + " - " + c.CpfCnpj, Objeto = c }));
            return SelecionaItem("Selecione o cliente/fornecedor", lista)?.Objeto as ClienteFornecedorDTO;
        }

        public IEnumerable<EmpresaDTO> SelecionaEmpresas(IEnumerable<EmpresaDTO> empresas, IEnumerable<int> idsSelecionados)
        {
            return SelecionaVarios("Selecione as empresas", empresas, idsSelecionados);
        }

        /// <summary>
        /// Marca ao menos um dos itens (pela propriedade Id); nulo se cancelado
        /// </summary>
        protected List<T> SelecionaVarios<T>(string titulo, IEnumerable<T> itens, IEnumerable<int> idsSelecionados)
        {
            var lista = new ExtendedSelectableListFactory().Create(itens, idsSelecionados);
            // Selection is obligatory, so OK with nothing marked shows an error instead of
            // closing.
            var ids = SelecionaMultiplosItens(titulo, lista, idsSelecionados?.ToList(), true);
            // Null on cancel; otherwise each marked item's Objeto cast back to T.
            return ids == null ? null : lista.Where(i => i.Selected).Select(i => (T)i.Objeto).ToList();
        }

        public bool EditaPeriodo(BasicPeriodoDTO periodo)
        {
            // Edits a copy so that cancelling leaves the caller's period untouched; the dates are
            // copied back only after OK.
            var dto = new PeriodoDTO { DataInicial = periodo.DataInicial, DataFinal = periodo.DataFinal };
            if (!EditaPeriodo(dto))
                return false;
            periodo.DataInicial = dto.DataInicial;
            periodo.DataFinal = dto.DataFinal;
            return true;
        }

        public bool EditaPeriodo(PeriodoDTO periodo)
        {
            // EdicaoDePeriodoView writes into periodo only when OK passes its validation.
            using (var view = new EdicaoDePeriodoView(periodo))
                return view.ShowDialog(this) == DialogResult.OK;
        }

        public void ApresentaLancamentoContabil(LancamentoContabilDTO lancamento)
        {
            using (var view = new LancamentoContabilView(lancamento))
                view.ShowDialog(this);
        }

        /// <summary>
        /// Deixa somente leitura as entradas do container e esconde os botões de ação
        /// </summary>
        public void AplicaModoConsulta(Control container)
        {
            // Recurses into every child, so nested panels are covered too, including dialog
            // buttons, which callers must show again. ComboBox, CheckBox and DateTimePicker have
            // no ReadOnly and are disabled instead.
            foreach (Control control in container.Controls)
            {
                if (control is TextBoxBase textBox)
                    textBox.ReadOnly = true;
                else if (control is DataGridView grid)
                    grid.ReadOnly = true;
                else if (control is Button)
                    control.Visible = false;
                else if (control is ComboBox || control is CheckBox || control is DateTimePicker)
                    control.Enabled = false;
                AplicaModoConsulta(control);
            }
        }
    }
}
