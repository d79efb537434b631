/*
 * Loads a reconciliation of financial movements against IRPF entries and shows it as a grid list,
 * then lets the user filter, search and open, add, edit or delete entries. The filter is kept in a
 * FiltroClass that is first read from user preferences, edited through string and id properties,
 * and either applied (saved back to preferences and reloaded) or cancelled (restored from a
 * snapshot). Each load wraps the service's entries in Detalhe rows and runs them through a
 * FilterManager and the text search. It then appends one Sumario totals row, which operations
 * taking a row index reject as the last index. Every action that changes data reloads the whole
 * list afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Domain.selectable;
using DataTransfer.DTO;
using Facilities.classes;
using Facilities.Caches;
using SOLLANEX.Interfaces;
using DataTransfer;
using WebserviceClients.Services;
using Microsoft.Win32;
using System.Drawing.Imaging;
using GRBase.viewModel;
using Presentation.Infra;
using Presentation.Infra.Images;
using Infra.Type;
using GRBase.Properties;
using Infra.TypeExtension;

namespace SOLLANEX.ViewModels
{
    public class ConciliacaoFinanceiroIRPFViewModel : VmBase
    {
        /// <summary>
        /// One grid row that exposes a single reconciliation entry read-only; members are virtual
        /// so the Sumario row can replace every value that reads Lancamento.
        /// </summary>
        public class Detalhe : VmBase
        {
            public ConciliacaoFinanceiroIRPFDTO.Lancamento Lancamento { get; }

            public virtual int? IdMovimentacao { get { return Lancamento.IdMovimentacao; } }
            public virtual DateTime? Data { get { return Lancamento.Data; } }
            public virtual string Historico { get { return Lancamento.Historico; } }
            public virtual decimal? ValorEntrada { get { return Lancamento.ValorEntrada; } }
            public virtual decimal? ValorSaida { get { return Lancamento.ValorSaida; } }
            public virtual decimal ValorSaldoFinanceiro { get { return Lancamento.ValorSaldoFinanceiro; } }

            public virtual decimal? ValorDebito { get { return Lancamento.ValorDebito; } }
            public virtual decimal? ValorCredito { get { return Lancamento.ValorCredito; } }
            public virtual decimal ValorSaldoContabil { get { return Lancamento.ValorSaldoContabil; } }

            /// <summary>
            /// When the entry carries no movement value at all, only the two balances are compared;
            /// otherwise entrada is matched against debito and saida against credito, with null
            /// counted as zero. Example: entrada 100 and debito null gives 100 != 0, so the row is
            /// a difference.
            /// </summary>
            public virtual bool IsDiferenca {
                get {
                    if (Lancamento.ValorEntrada == null && Lancamento.ValorSaida == null && Lancamento.ValorDebito == null && Lancamento.ValorCredito == null) {
                        return Lancamento.ValorSaldoContabil != Lancamento.ValorSaldoFinanceiro;
                    }
                    return Lancamento.ValorEntrada.GetValueOrDefault() != Lancamento.ValorDebito.GetValueOrDefault()
                        || Lancamento.ValorSaida.GetValueOrDefault() != Lancamento.ValorCredito.GetValueOrDefault()
                        ;
                }
            }
            /// <summary>
            /// A message exists only for entries with an origin whose update time is later than the
            /// entry's own update time. Example: origin changed 10/03 14:00 and entry updated 09/03
            /// gives "Origem modificada em 10/03/yyyy 14:00"; a null entry update time never
            /// compares as later.
            /// </summary>
            public virtual string Mensagem {
                get {
                    if (Lancamento.IdOrigem == null) {
                        return null;
                    }
                    if (Lancamento.DataEHoraAtualizacaoOrigem != null && Lancamento.DataEHoraAtualizacaoOrigem > Lancamento.DataEHoraAtualizacao) {
                        return string.Format("Origem modificada em {0:dd/MM/yyyy HH:mm}", Lancamento.DataEHoraAtualizacaoOrigem.Value);
                    }
                    return null;
                }
            }
            public virtual bool IsContemMensagem { get { return Mensagem != null; } }
            /// <summary>
            /// Rows without a message get a transparent bitmap instead of null, so the image column
            /// always has an image to draw.
            /// </summary>
            public virtual Image Imagem { get { return IsContemMensagem ? Resources.alert_circle_outline : TransparentBitmap.Bitmap; } }

            /// <summary>
            /// Leaves Lancamento null; Sumario uses this path, which is why it overrides every
            /// member that would read Lancamento.
            /// </summary>
            public Detalhe()
            {
            }
            public Detalhe(ConciliacaoFinanceiroIRPFDTO.Lancamento lancamento)
            {
                Lancamento = lancamento;
            }
        }

        /// <summary>
        /// Totals row kept as the last item of Detalhes. It reads the full conciliacao on each
        /// access, so column filters and text search do not change its figures.
        /// </summary>
        public class Sumario : Detalhe
        {
            private readonly ConciliacaoFinanceiroIRPFDTO conciliacao;

            public override int? IdMovimentacao { get { return null; } }
            public override DateTime? Data { get { return null; } }
            public override string Historico { get { return null; } }
            /// <summary>
            /// Sum over nullable decimals skips nulls. Example: entrada values 100, null and 50
            /// give 150; an empty list gives 0.
            /// </summary>
            public override decimal? ValorEntrada
            {
                get
                {
                    return conciliacao.Lancamentos.Any() ? conciliacao.Lancamentos.Sum(l => l.ValorEntrada) : (decimal?)0;
                }
            }
            public override decimal? ValorSaida
            {
                get
                {
                    return conciliacao.Lancamentos.Any() ? conciliacao.Lancamentos.Sum(l => l.ValorSaida) : (decimal?)0;
                }
            }
            /// <summary>
            /// Balances are not summed: the closing balance is that of the last entry, or 0 when
            /// there are none.
            /// </summary>
            public override decimal ValorSaldoFinanceiro
            {
                get
                {
                    return conciliacao.Lancamentos.Any() ? conciliacao.Lancamentos.Last().ValorSaldoFinanceiro : 0;
                }
            }
            public override decimal? ValorDebito
            {
                get
                {
                    return conciliacao.Lancamentos.Any() ? conciliacao.Lancamentos.Sum(l => l.ValorDebito) : (decimal?)0;
                }
            }
            public override decimal? ValorCredito
            {
                get
                {
                    return conciliacao.Lancamentos.Any() ? conciliacao.Lancamentos.Sum(l => l.ValorCredito) : (decimal?)0;
                }
            }
            public override decimal ValorSaldoContabil
            {
                get
                {
                    return conciliacao.Lancamentos.Any() ? conciliacao.Lancamentos.Last().ValorSaldoContabil : 0;
                }
            }
            /// <summary>
            /// The totals row is never flagged as a difference and never shows an alert.
            /// </summary>
            public override bool IsDiferenca { get { return false; } }
            public override string Mensagem { get { return null; } }
            public override bool IsContemMensagem { get { return false; } }
            public override Image Imagem { get { return TransparentBitmap.Bitmap; } }

            public Sumario(ConciliacaoFinanceiroIRPFDTO conciliacao)
            {
                this.conciliacao = conciliacao;
            }
        }

        /// <summary>
        /// Editable filter state: selected checking account ids and an optional date range.
        /// </summary>
        private class FiltroClass : VmBase
        {
            private DateTime? dataInicial;
            private DateTime? dataFinal;
            private List<int> idsContasCorrentes;

            public List<int> IdsContasCorrentes
            {
                get { return idsContasCorrentes; }
                set
                {
                    // List equality here is by reference, so assigning a new list with the same
                    // ids still counts as a change and raises notification.
                    if (Equals(idsContasCorrentes, value)) {
                        return;
                    }
                    idsContasCorrentes = value;
                    notify(nameof(IdsContasCorrentes));
                }
            }

            public DateTime? DataInicial
            {
                get { return dataInicial; }
                set
                {
                    if (dataInicial == value) {
                        return;
                    }
                    // SpecifyKind only marks the value as Utc without shifting the clock time;
                    // 05/03 00:00 stays 05/03 00:00.
                    dataInicial = value != null ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : (DateTime?)null;
                    notify(nameof(DataInicial));
                }
            }

            public DateTime? DataFinal
            {
                get { return dataFinal; }
                set
                {
                    if (dataFinal == value) {
                        return;
                    }
                    dataFinal = value != null ? DateTime.SpecifyKind(value.Value, DateTimeKind.Utc) : (DateTime?)null;
                    notify(nameof(DataFinal));
                }
            }

            /// <summary>
            /// Copies the id list into a new list so origem and destino never share one instance;
            /// origem must have a non-null id list or ToList throws.
            /// </summary>
            public static void Copia(FiltroClass origem, FiltroClass destino)
            {
                destino.IdsContasCorrentes = origem.IdsContasCorrentes.ToList();
                destino.DataInicial = origem.DataInicial;
                destino.DataFinal = origem.DataFinal;
            }

            public FiltroClass Clona()
            {
                FiltroClass clone = new FiltroClass();
                Copia(this, clone);
                return clone;
            }
        }

        private FiltroClass filtro;
        /// <summary>
        /// Created on first access from the user's saved preferences, with an empty id list as
        /// default. The same access stores cloneDoFiltro, so CancelaFiltro has a baseline before
        /// any filter is applied. The constructor's first load is what normally triggers this.
        /// </summary>
        private FiltroClass Filtro
        {
            get
            {
                if (filtro != null) {
                    return filtro;
                }
                filtro = new FiltroClass();
                filtro.IdsContasCorrentes = Login.GetPreferenciaAsIntList("ConciliacaoFinanceiroIRPFIdsContasCorrentes", new List<int>());
                filtro.DataInicial = Login.GetPreferenciaAsNullableDateTime("ConciliacaoFinanceiroIRPFDataInicial");
                filtro.DataFinal = Login.GetPreferenciaAsNullableDateTime("ConciliacaoFinanceiroIRPFDataFinal");
                cloneDoFiltro = filtro.Clona();
                return filtro;
            }
        }

        /// <summary>
        /// Rebuilt on each access from the permitted accounts in the local cache, ordered by name.
        /// </summary>
        public List<ContaCorrenteDTO> ContasCorrentes { get { return CacheLocal.ContasCorrentesPermitidas.OrderBy(c => c.Nome).ToList(); } }
        public List<int> IdsContasCorrentes
        {
            get { return Filtro.IdsContasCorrentes; }
            // Any real change marks the filter as edited, which shows the apply and cancel buttons
            // and disables the other controls.
            set
            {
                if (Equals(IdsContasCorrentes, value)) {
                    return;
                }
                Filtro.IdsContasCorrentes = value;
                IsBotoesDoFiltroVisiveis = true;
                notify("DescricaoDasContasCorrentes");
                notify(nameof(NomesDasContasCorrentes));
                notify(nameof(IdsContasCorrentes));
            }
        }
        public string NomesDasContasCorrentes
        {
            get
            {
                // Ids that are not among the permitted accounts are dropped, so a selection of
                // only unknown ids still shows "Selecione". Several names keep the name order of
                // ContasCorrentes and are joined by FromList with ", ".
                if (IdsContasCorrentes == null || !IdsContasCorrentes.Any()) {
                    return "Selecione";
                }
                List<string> nomes = ContasCorrentes.Where(c => IdsContasCorrentes.Contains(c.Id)).Select(c => c.Nome).ToList();
                return !nomes.Any() ? "Selecione" : nomes.Count == 1 ? nomes.First() : nomes.FromList(", ");
            }
        }

        public string DataInicial
        {
            // The filter date is exposed as dd/MM/yyyy text, and as an empty string when no date
            // is set; the setter parses text back through ParseNull.
            get { return Filtro.DataInicial != null ? Filtro.DataInicial.Value.ToString("dd/MM/yyyy") : string.Empty; }
            set
            {
                if (DataInicial == value) {
                    return;
                }
                Filtro.DataInicial = value.ParseNull();
                IsBotoesDoFiltroVisiveis = true;
                notify(nameof(DataInicial));
            }
        }
        public string DataFinal
        {
            get { return Filtro.DataFinal != null ? Filtro.DataFinal.Value.ToString("dd/MM/yyyy") : string.Empty; }
            set
            {
                if (DataFinal == value) {
                    return;
                }
                Filtro.DataFinal = value.ParseNull();
                IsBotoesDoFiltroVisiveis = true;
                notify(nameof(DataFinal));
            }
        }

        /// <summary>
        /// Each change re-runs Detalhes.Search with the new text. Filtra sets this back to empty
        /// after it changes the column filters.
        /// </summary>
        public string TextoBusca
        {
            get { return textoBusca; }
            set
            {
                if (textoBusca == value) {
                    return;
                }
                textoBusca = value;
                notify(nameof(TextoBusca));
                Detalhes.Search(textoBusca, 1);
            }
        }

        /// <summary>
        /// True while filter edits are pending; IsControlesHabilitados is its inverse, so the rest
        /// of the screen is disabled until the filter is applied or cancelled.
        /// </summary>
        public bool IsBotoesDoFiltroVisiveis
        {
            get { return isBotoesDoFiltroVisiveis; }
            set
            {
                if (isBotoesDoFiltroVisiveis == value) {
                    return;
                }
                isBotoesDoFiltroVisiveis = value;
                notify(nameof(IsControlesHabilitados));
                notify(nameof(IsBotoesDoFiltroVisiveis));
                notify("IsControlesHabilitados");
            }
        }
        public bool IsControlesHabilitados { get { return !IsBotoesDoFiltroVisiveis; } }

        /// <summary>
        /// Permissions are checked through Login.PodeAcessar on each read, so they are never cached
        /// in this view model.
        /// </summary>
        public bool IsInclusaoPermitida { get { return Login.PodeAcessar(251); } }
        public bool IsAlteracaoPermitida { get { return Login.PodeAcessar(252); } }
        public bool IsExclusaoPermitida { get { return Login.PodeAcessar(253); } }

        /// <summary>
        /// Bound row list; after a successful load its last item is always the Sumario row.
        /// </summary>
        public ExtendedBindingList<Detalhe> Detalhes { get; } = new ExtendedBindingList<Detalhe>();

        private readonly IConciliacaoFinanceiroIRPFView view;
        /// <summary>
        /// Snapshot of the filter as last loaded or applied; CancelaFiltro copies it back into
        /// Filtro.
        /// </summary>
        private FiltroClass cloneDoFiltro;

        private string textoBusca;
        /// <summary>
        /// Created on the first load and kept across reloads, so column filters chosen by the user
        /// survive AplicaFiltro and AtualizaView.
        /// </summary>
        private FilterManager<Detalhe> filterManager;
        private ConciliacaoFinanceiroIRPFDTO conciliacao;
        private bool isBotoesDoFiltroVisiveis;

        /// <summary>
        /// Loads data at once, which also reads the filter from preferences through Filtro.
        /// </summary>
        public ConciliacaoFinanceiroIRPFViewModel(IConciliacaoFinanceiroIRPFView view)
        {
            this.view = view;

            carregaConciliacao();
        }

        /// <summary>
        /// Refreshes the company and client/supplier caches before reloading, so the lists the
        /// screen reads from the cache are current.
        /// </summary>
        public void AtualizaView()
        {
            try {
                view.showWaitCursor();
                Cache.Atualiza(new List<CacheBase>() { Cache.EmpresaCache, Cache.ClienteFornecedorCache });
                carregaConciliacao();
            } catch (Exception ex) {
                view.showMessage(ex);
            } finally {
                view.showDefaultCursor();
            }
        }

        /// <summary>
        /// A null result from the dialog means the user cancelled, and the selection is left
        /// unchanged; otherwise the setter marks the filter as edited.
        /// </summary>
        public void SelecionaContasCorrentes()
        {
            try {
                view.showWaitCursor();
                List<ContaCorrenteDTO> contasCorrentes = view.SelecionaContasCorrentes(ContasCorrentes, IdsContasCorrentes);
                if (contasCorrentes == null) {
                    return;
                }
                IdsContasCorrentes = contasCorrentes.Select(c => c.Id).ToList();
            } catch (Exception ex) {
                view.showMessage(ex);
            } finally {
                view.showDefaultCursor();
            }
        }
        public void Filtra(string nomeDaPropriedade)
        {
            try {
                // Options are chosen on a clone, so a cancelled dialog leaves the active column
                // filters untouched; they are copied back only on confirmation.
                FilterManager<Detalhe> novoFilterManager = filterManager.Clone();
                SelectableList options = novoFilterManager.GetOptions(nomeDaPropriedade);
                if (!view.SelecionaOpcoesDeAutoFiltro(options)) {
                    return;
                }
                FilterManager<Detalhe>.Copy(novoFilterManager, filterManager);
                // The Sumario row is never part of the manager's data, because loads hand it the
                // rows before Sumario is added. It is saved here and appended again after the
                // filtered rows replace the list.
                Detalhe sumario = Detalhes.Last();
                filterManager.ApplyFilters();
                Detalhes.Replace(filterManager.FilteredData.ToList());
                Detalhes.AddItem(sumario);
                if (!string.IsNullOrEmpty(TextoBusca)) {
                    TextoBusca = string.Empty;
                }
            } catch (Exception ex) {
                view.showMessage(ex);
            } finally {
                view.showDefaultCursor();
            }
        }
        /// <summary>
        /// False before the first load, when no manager exists yet.
        /// </summary>
        public bool FiltroAtivado(string nomeDaPropriedade) { return filterManager != null && filterManager.IsFiltered(nomeDaPropriedade); }

        public void AplicaFiltro()
        {
            try {
                // Validation throws before any state changes, so an invalid filter keeps the
                // buttons visible and nothing is saved.
                validaFiltro();
                IsBotoesDoFiltroVisiveis = false;
                // Snapshot, preferences and reload all use the same validated filter, so the next
                // session opens with this filter.
                cloneDoFiltro = Filtro.Clona();
                Login.SetPreferencia("ConciliacaoFinanceiroIRPFIdsContasCorrentes", Filtro.IdsContasCorrentes);
                Login.SetPreferencia("ConciliacaoFinanceiroIRPFDataInicial", Filtro.DataInicial);
                Login.SetPreferencia("ConciliacaoFinanceiroIRPFDataFinal", Filtro.DataFinal);
                carregaConciliacao();
            } catch (Exception ex) {
                view.showMessage(ex);
            }
        }
        public void CancelaFiltro()
        {
            // Restores the last applied filter and raises notifications for the bound filter
            // properties so the controls show the restored values.
            IsBotoesDoFiltroVisiveis = false;
            FiltroClass.Copia(cloneDoFiltro, Filtro);
            notify("IdsContasCorrentes");
            notify("NomesDasContasCorrentes");
            notify("NumeroInicial");
            notify("NumeroFinal");
            notify("DataInicial");
            notify("DataFinal");
        }

        public bool IncluiLancamentoFiscal()
        {
            try {
                if (!IsInclusaoPermitida) {
                    return false;
                }
                view.showWaitCursor();
                // The company comes from the ID_EMPRESA preference, with the first cached company
                // as default. That default is evaluated before the call, so an empty company cache
                // throws and the error is shown.
                int idEmpresa = Login.GetPreferenciaAsInt("ID_EMPRESA", Cache.EmpresaCache.Empresas.FirstOrDefault().Id);
                EmpresaDTO empresa = Cache.EmpresaCache.Consulta(idEmpresa);
                // New entry dated today (as Utc) with one debit and one credit partida at zero for
                // the user to fill in.
                LancamentoIRPFDTO lancamento = new LancamentoIRPFDTO() {
                    DataReferencia = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc),
                    IdEmpresa = idEmpresa,
                    NomeDaEmpresa = empresa?.Nome,
                    Partidas = new List<LancamentoIRPFDTO.Partida>() {
                        new LancamentoIRPFDTO.Partida() { ValorDebito = 0 },
                        new LancamentoIRPFDTO.Partida() { ValorCredito = 0 },
                    },
                };
                // The view returns false when the edit is not saved; the list is reloaded only
                // after a save.
                if (!view.EditaLancamento(lancamento, false)) {
                    return false;
                }
                carregaConciliacao();
                return true;
            } catch (Exception ex) {
                view.showMessage(ex);
                return false;
            } finally {
                view.showDefaultCursor();
            }
        }

        /// <summary>
        /// Returns true only when the entry was saved and the list reloaded. The last index is
        /// refused because it holds the Sumario row, whose Lancamento is null.
        /// </summary>
        public bool AlteraLancamentoFiscal(int indice)
        {
            try {
                if (!IsAlteracaoPermitida) {
                    return false;
                }
                if (indice == Detalhes.LastIndex) {
                    return false;
                }
                Detalhe detalhe = Detalhes[indice];
                // Rows whose entry has no IdLancamento cannot be opened; the thrown message is
                // shown to the user.
                if (detalhe.Lancamento.IdLancamento == null) {
                    throw new Exception("O lançamento não existe!");
                }
                view.showWaitCursor();
                // The full entry is fetched again from the service, because the grid row holds
                // only reconciliation fields. A null result means it no longer exists.
                LancamentoIRPFDTO lancamento = IRPFService.ConsultaLancamento(Login.SessionId, detalhe.Lancamento.IdLancamento.Value);
                // The wait cursor is cleared before the edit dialog opens, so the user does not
                // interact with it under a busy cursor.
                view.showDefaultCursor();
                if (lancamento == null) {
                    throw new Exception("Lançamento não encontrado!");
                }
                bool isSomenteLeitura = !IsAlteracaoPermitida;
                if (!view.EditaLancamento(lancamento, isSomenteLeitura)) {
                    return false;
                }
                carregaConciliacao();
                return true;
            } catch (ArgumentOutOfRangeException) {
                return false;
            } catch (Exception ex) {
                view.showMessage(ex);
                return false;
            } finally {
                view.showDefaultCursor();
            }
        }

        /// <summary>
        /// Same index and id checks as AlteraLancamentoFiscal. Confirmation comes before any
        /// service call, and the entry is fetched again so the delete uses the id returned by the
        /// service.
        /// </summary>
        public bool ExcluiLancamentoFiscal(int indice)
        {
            try {
                if (!IsExclusaoPermitida) {
                    return false;
                }
                if (indice == Detalhes.LastIndex) {
                    return false;
                }
                Detalhe detalhe = Detalhes[indice];
                if (detalhe.Lancamento.IdLancamento == null) {
                    throw new Exception("O lançamento não existe!");
                }
                if (!view.Confirma("Confirma a exclusão?")) {
                    return false;
                }
                view.showWaitCursor();
                LancamentoIRPFDTO lancamento = IRPFService.ConsultaLancamento(Login.SessionId, detalhe.Lancamento.IdLancamento.Value);
                view.showDefaultCursor();
                if (lancamento == null) {
                    throw new Exception("Lançamento não encontrado!");
                }
                view.showWaitCursor();
                IRPFService.ExcluiLancamento(Login.SessionId, lancamento.Id);
                carregaConciliacao();
                return true;
            } catch (ArgumentOutOfRangeException) {
                return false;
            } catch (Exception ex) {
                view.showMessage(ex);
                return false;
            } finally {
                view.showDefaultCursor();
            }
        }

        public void ConsultaLancamentosContabeis(IEnumerable<int> indices)
        {
            try {
                // The upper bound LastIndex - 1 keeps the Sumario row out of the valid indices.
                // Only the first index given is used.
                ValidadorDeIndices.Valida(indices, Detalhes.LastIndex - 1, true);
                ConciliacaoFinanceiroIRPFDTO.Lancamento lancamento = indices.Select(i => Detalhes[i]).FirstOrDefault().Lancamento;
                view.showWaitCursor();
                LancamentoContabilDTO[] lancamentosContabeis = ContabilidadeGerencial.ListaLancamentosContabeisRelacionadasALancamentoFiscal(Login.SessionId, lancamento.IdLancamento.GetValueOrDefault());
                view.showDefaultCursor();
                if (!lancamentosContabeis.Any()) {
                    throw new Exception("Nenhum lançamento encontrado!");
                }
                // A single related accounting entry is shown directly; with several, the user
                // picks one, and a null pick means cancelled.
                LancamentoContabilDTO lancamentoContabil = lancamentosContabeis.Length == 1 ? lancamentosContabeis.First() : view.SelecionaLancamentoContabil(lancamentosContabeis);
                if (lancamentoContabil == null) {
                    return;
                }
                view.ApresentaLancamentoContabil(lancamentoContabil);
            } catch (ArgumentOutOfRangeException) {
                return;
            } catch (Exception ex) {
                view.showMessage(ex);
            } finally {
                view.showDefaultCursor();
            }
        }

        /// <summary>
        /// Reload order: clear the list, suspend change events, query the service, wrap each entry
        /// in a row, pass the rows to the filter manager, re-run any search, then append Sumario
        /// last. The finally block always turns events back on and resets bindings, so the grid
        /// redraws once, including after a failure.
        /// </summary>
        private void carregaConciliacao()
        {
            try {
                Detalhes.ClearAll();
                Detalhes.RaiseListChangedEvents = false;
                view.showWaitCursor();
                conciliacao = IRPFService.ConsultaConciliacaoFinanceiroIRPF(Login.SessionId, Filtro.IdsContasCorrentes.ToArray(), Filtro.DataInicial, Filtro.DataFinal);
                foreach (ConciliacaoFinanceiroIRPFDTO.Lancamento lancamento in conciliacao.Lancamentos) {
                    Detalhes.AddItem(new Detalhe(lancamento));
                }
                if (filterManager == null) {
                    // On the first load the manager gets the unfiltered rows, so there is nothing
                    // to apply yet.
                    filterManager = new FilterManager<Detalhe>(Detalhes.ToList());
                } else {
                    // Later loads swap the manager's source rows and show only those passing the
                    // active column filters.
                    filterManager.ReplaceOriginalData(Detalhes.ToList());
                    Detalhes.Replace(filterManager.FilteredData.ToList());
                }
                if (!string.IsNullOrEmpty(textoBusca)) {
                    Detalhes.Search(textoBusca);
                }
                Detalhes.AddItem(new Sumario(conciliacao));
            } catch (Exception ex) {
                view.showMessage(ex);
            } finally {
                Detalhes.RaiseListChangedEvents = true;
                Detalhes.ResetBindings();
                view.showDefaultCursor();
            }
        }

        /// <summary>
        /// Collects every problem before throwing, so one message lists all of them. Example: no
        /// accounts and no start date give two lines in the message that AplicaFiltro shows.
        /// </summary>
        private void validaFiltro()
        {
            StringBuilder sb = new StringBuilder();
            if (IdsContasCorrentes == null || !IdsContasCorrentes.Any()) {
                sb.AppendLine("Conta(s) corrente(s) não informada(s)!");
            }
            bool dataInicialInformada = Filtro.DataInicial != null;
            if (!dataInicialInformada) {
                sb.AppendLine("Data inicial não informada!");
            }
            bool dataFinalInformada = DataFinal != null;
            // Dates are compared only when both are present; an initial date after the final date
            // is rejected.
            if (dataInicialInformada && dataFinalInformada && Filtro.DataInicial > Filtro.DataFinal) {
                sb.AppendLine("Datas de emissão inválidas!");
            }
            if (sb.Length > 0) {
                throw new Exception(sb.ToString());
            }
        }
    }
}
