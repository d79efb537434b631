/*
 * Edits one IRPF entry and its partidas by wrapping the LancamentoIRPFDTO given to the constructor
 * and writing every change straight into it. Each DTO partida gets a PartidaVM in Partidas, at the
 * same index as in lancamento.Partidas, so index-based operations act on both lists together.
 * PartidaVM setters write to their DTO partida and reach into the parent to set IsAlterado and
 * refresh the debit and credit totals. When the entry has no IdOrigem, they also recompute
 * lancamento.Valor. Salva sends the DTO to IRPFService, passes the returned DTO to Copia together
 * with the local one and closes the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.selectable;
using Facilities.Caches;
using Facilities.classes;
using GRBase.generico;
using GRBase.viewModel;
using Infra.Type;
using Infra.TypeExtension;
using WebserviceClients.Services;

namespace SOLLANEX.ViewModels
{
    public class LancamentoIRPFViewModel : VmBase
    {
        private readonly IView view;
        private readonly LancamentoIRPFDTO lancamento;
        private bool isAlterado;
        private EmpresaDTO empresa;
        /// <summary>
        /// Tied to the current company; the IdEmpresa setter clears it so the next read reloads the
        /// list for the new company.
        /// </summary>
        private ImoveisRuraisDTO imoveisRurais;

        public List<EmpresaDTO> Empresas { get { return Cache.EmpresaCache.Empresas; } }

        public ImoveisRuraisDTO ImoveisRurais
        {
            get
            {
                // Loads lazily on first read. A failed load shows the error and returns null,
                // leaving the field empty so the next read tries again.
                try
                {
                    if (imoveisRurais != null) return imoveisRurais;

                    view.showWaitCursor();

                    imoveisRurais = Imobilizado.ListaImoveisHabilitadosParaLancamentos(Login.SessionId, lancamento.IdEmpresa);
                    return imoveisRurais;
                }
                catch (Exception ex)
                {
                    view.showMessage(ex);
                }
                finally
                {
                    view.showDefaultCursor();
                }

                return null;
            }
        }

        public bool IsModoConsulta { get; }
        /// <summary>
        /// Entries with an IdOrigem show the origin and lock DataReferencia; the same condition
        /// also stops Valor from being recomputed from the totals.
        /// </summary>
        public bool IsOrigemVisivel { get { return lancamento.IdOrigem.HasValue; } }
        public bool IsDataReferenciaHabilitada { get { return !lancamento.IdOrigem.HasValue; } }
        public int MaiorGrau { get { return Cache.ContaIRPFCache.MaiorGrau; } }

        public bool IsAlterado
        {
            get
            {
                return isAlterado;
            }

            private set
            {
                // Notifies only on an actual change, so edits made while already flagged raise no
                // further notification.
                if (isAlterado == value) return;

                isAlterado = value;
                notify(nameof(IsAlterado));
            }
        }

        public string DataReferencia
        {
            get
            {
                return lancamento.DataReferencia != DateTime.MinValue ? lancamento.DataReferencia.ToString("dd/MM/yyyy") : string.Empty;
            }
            set
            {
                if (string.Equals(DataReferencia, value, StringComparison.Ordinal)) return;

                lancamento.DataReferencia = value.FormatAndParse();
                IsAlterado = true;
                notify("DataReferencia");
            }
        }

        public int IdEmpresa
        {
            get
            {
                return lancamento.IdEmpresa;
            }

            set
            {
                if (IdEmpresa == value) return;

                // Both cached values belong to the old company and must be cleared before Empresa
                // is read below, otherwise NomeDaEmpresa would get the previous company's name.
                empresa = null;
                imoveisRurais = null;

                lancamento.IdEmpresa = value;
                // An id not found in the company cache leaves NomeDaEmpresa null.
                lancamento.NomeDaEmpresa = Empresa?.Nome;

                IsAlterado = true;
                notify("IdEmpresa");
            }
        }

        public string NumeroDocumento
		{
            get
			{
                return lancamento.NumeroDocumento;
            }
            set
			{
                if (string.Equals(NumeroDocumento, value, StringComparison.Ordinal)) return;

                lancamento.NumeroDocumento = value;
                IsAlterado = true;
                notify(nameof(NumeroDocumento));
            }
        }

        public string Historico
		{
            get
			{
                return lancamento.Historico;
            }
            set
			{
                if (string.Equals(Historico, value, StringComparison.Ordinal)) return;

                lancamento.Historico = value;
                IsAlterado = true;
                notify(nameof(Historico));
            }
        }

        public decimal TotalDebitos
        {
            get
            {
                // Partidas with no debit are skipped, e.g. debits 100 and 50 plus one credit-only
                // partida give 150; TotalCreditos works the same way for credits.
                return lancamento.Partidas
                    .Where(p => p.ValorDebito.HasValue)
                    .Sum(d => d.ValorDebito.Value);
            }
        }

        public decimal TotalCreditos
        {
            get
            {
                return lancamento.Partidas
                    .Where(p => p.ValorCredito.HasValue)
                    .Sum(d => d.ValorCredito.Value);
            }
        }

        public int? IdOrigem { get { return lancamento.IdOrigem; } }
        public EmpresaDTO Empresa
        {
            get
            {
                if (empresa != null) return empresa;

                // The lookup result is kept in empresa, but a miss returns null, which is not
                // kept, so the lookup runs again on the next read.
                empresa = Empresas.FirstOrDefault(e => e.Id == lancamento.IdEmpresa);

                return empresa;
            }
        }

        /// <summary>
        /// Kept index-aligned with lancamento.Partidas: filled in the same order by carregaPartidas
        /// and added to or removed from together by IncluiPartida and ExcluiPartida.
        /// </summary>
        public ExtendedBindingList<PartidaVM> Partidas { get; } = new ExtendedBindingList<PartidaVM>();

        public LancamentoIRPFViewModel(IView view, LancamentoIRPFDTO lancamento, bool isModoConsulta)
        {
            this.view = view;
            this.lancamento = lancamento;

            IsModoConsulta = isModoConsulta;
            carregaPartidas();
        }

        public void SelecionaConta(int indice)
        {
            try
            {
                view.showWaitCursor();

                // When the indexer throws ArgumentOutOfRangeException for a row with no partida,
                // the catch below ignores it and nothing changes.
                var partida = Partidas[indice].Partida;

                var contaIrpf = view.SelecionaContaIRPF(false, true, true);
                // Returning inside try still runs finally, so a cancelled selection resets the
                // cursor without marking the entry as changed.
                if (contaIrpf == null) return;

                partida.IdContaIRPF = contaIrpf.Id;
                partida.CodigoReduzidoDaConta = contaIrpf.CodigoReduzido;
                partida.NomeDaConta = $"{contaIrpf.CodigoReduzido} - {contaIrpf.Nome}";

                IsAlterado = true;
                // The DTO was changed directly, not through PartidaVM, so no per-property
                // notification fires; ResetBindings refreshes the whole list instead.
                Partidas.ResetBindings();
            }
            catch (ArgumentOutOfRangeException)
			{
                // Ignora
			}
            catch (Exception ex)
            {
                view.showMessage(ex);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        public void SelecionaImovelRural(int indice)
        {
            try
            {
                view.showWaitCursor();

                var partida = Partidas[indice];
                // If ImoveisRurais returned null after a load error, reading Itens throws and the
                // general catch shows the error.
                var imoveis = new ExtendedSelectableListFactory().Create(ImoveisRurais.Itens, null);
                var item = view.SelecionaItem("Selecione o imóvel", imoveis);
                if (item == null) return;

                // Goes through the PartidaVM.IdImovelRural setter, so its change check, the
                // mapping of 0 to null and IsAlterado all apply.
                partida.IdImovelRural = item.Id;
                IsAlterado = true;
                Partidas.ResetBindings();
            }
            catch (ArgumentOutOfRangeException)
            {
                // Ignora
            }
            catch (Exception ex)
            {
                view.showMessage(ex);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        public void SelecionaClienteFornecedor(int indice)
        {
            try
            {
                view.showWaitCursor();

                var partida = Partidas[indice];
                var clientesFornecedores = Cache.ClienteFornecedorCache.ClientesFornecedores.OrderBy(c => c.Nome);
                var clifor = view.SelecionaClienteFornecedor(clientesFornecedores);
                if (clifor == null) return;

                partida.AtribuiClienteFornecedor(clifor);

                IsAlterado = true;
                Partidas.ResetBindings();
            }
            catch (ArgumentOutOfRangeException)
            {
                // Ignora
            }
            catch (Exception ex)
            {
                view.showMessage(ex);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        public void IncluiPartida()
        {
            var partida = new LancamentoIRPFDTO.Partida();
            // A new partida starts with CodigoReduzidoDaConta 0, and neither Valor nor IsAlterado
            // changes until a value is entered.
            partida.CodigoReduzidoDaConta = 0;


            lancamento.Partidas.Add(partida);
            Partidas.AddItem(new PartidaVM(partida, this));
            Partidas.ResetBindings();
        }

        public void ExcluiPartida(int indice)
        {
            try
            {
                view.showWaitCursor();

                // The view list is removed from first, so an out-of-range index throws before the
                // DTO list is touched and the two stay aligned.
                Partidas.RemoveAt(indice);
                lancamento.Partidas.RemoveAt(indice);
                if (!lancamento.IdOrigem.HasValue)
                {
                    // Example: remaining debits of 300 and credits of 250 give a Valor of 300.
                    lancamento.Valor = Math.Max(TotalDebitos, TotalCreditos);
                }
                IsAlterado = true;
                Partidas.ResetBindings();
                notify(nameof(TotalDebitos));
                notify(nameof(TotalCreditos));
            }
            catch (ArgumentOutOfRangeException)
            {
                // Ignora
            }
            catch (Exception ex)
            {
                view.showMessage(ex);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        public void Salva()
        {
            try
            {
                view.showWaitCursor();

                var dtoRetorno = IRPFService.SalvaLancamento(Login.SessionId, lancamento);
                // The field is readonly, so lancamento keeps its identity and the returned DTO is
                // handed to Copia together with it instead of replacing it.
                LancamentoIRPFDTO.Copia(dtoRetorno, lancamento);

                // The saved company id is stored as the ID_EMPRESA preference.
                Login.SetPreferencia("ID_EMPRESA", lancamento.IdEmpresa);

                view.Fecha(true);
            }
            catch (Exception ex)
            {
                view.showMessage(ex);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        private void carregaPartidas()
		{
            foreach (var partida in lancamento.Partidas)
            {
                Partidas.AddItem(new PartidaVM(partida, this));
            }
        }

        /// <summary>
        /// Row wrapper for one DTO partida. It holds the parent view model to flag changes and to
        /// update the parent's totals and Valor, which it reaches through the parent's private
        /// lancamento field, as a nested type may.
        /// </summary>
        public class PartidaVM : VmBase
        {
            private readonly LancamentoIRPFViewModel viewModel;

            public LancamentoIRPFDTO.Partida Partida { get; }

            public int Id { get { return Partida.Id; } }
            public string NomeDaContaContabil
            {
                get
                {
                    return Partida.NomeDaConta;
                }
                set
                {
                    if (string.Equals(NomeDaContaContabil, value, StringComparison.Ordinal)) return;

                    Partida.NomeDaConta = value;

                    try
                    {
                        var extrator = new ExtratorDeCodigos();
                        // The typed text is reduced to a code and then matched only against active
                        // accounts at the deepest grau (MaiorGrau).
                        Partida.CodigoReduzidoDaConta = extrator.ExtraiCodigo(Partida.NomeDaConta);
                        var conta = Cache.ContaIRPFCache.Contas.FirstOrDefault(c => c.CodigoReduzido == Partida.CodigoReduzidoDaConta && c.Ativa && c.Grau == viewModel.MaiorGrau);
                        // When no account matches, conta is null and this line throws, so the
                        // catch clears the account; an exception from the extractor ends the same
                        // way.
                        Partida.IdContaIRPF = conta.Id;

                        Partida.NomeDaConta = $"{conta.CodigoReduzido} - {conta.Nome}";
                    }
                    catch
                    {
                        Partida.IdContaIRPF = 0;
                        Partida.NomeDaConta = string.Empty;
                    }

                    notify(nameof(NomeDaContaContabil));
                    viewModel.IsAlterado = true;
                    notify(nameof(NomeDaContaContabil));
                }
            }

            public int? CodigoReduzidoDaContaContabil { get { return Partida.CodigoReduzidoDaConta; } }

            public int? IdImovelRural
            {
                get
                {
                    return Partida.IdImovelRural;
                }
                set
                {
                    if (IdImovelRural == value) return;

                    // A 0 coming from the binding is stored as null.
                    Partida.IdImovelRural = value == 0 ? null : value;

                    viewModel.IsAlterado = true;
                    notify(nameof(IdImovelRural));
                }
            }

            public string NomeDoClienteFornecedor
            {
                get
                {
                    return Partida.NomeDoClienteFornecedor;
                }
                set
                {
                    if (string.Equals(NomeDoClienteFornecedor, value, StringComparison.Ordinal)) return;

                    Partida.NomeDoClienteFornecedor = value;

                    try
                    {
                        var extrator = new ExtratorDeCodigos();
                        // The extracted code is used as the client or supplier id and looked up in
                        // the cache; any failure clears both the id and the name and still marks
                        // the entry as changed.
                        Partida.IdClienteFornecedor = extrator.ExtraiCodigo(Partida.NomeDoClienteFornecedor);
                        var clifor = Cache.ClienteFornecedorCache.Consulta(Partida.IdClienteFornecedor);
                        Partida.NomeDoClienteFornecedor = $"{clifor.Id} - {clifor.Nome}";
                        viewModel.IsAlterado = true;
                    }
                    catch
                    {
                        Partida.IdClienteFornecedor = null;
                        Partida.NomeDoClienteFornecedor = null;
                        viewModel.IsAlterado = true;
                    }

                    notify(nameof(NomeDoClienteFornecedor));
                    notify(nameof(NomeDoClienteFornecedor));
                }
            }

            public decimal? ValorDebito
            {
                get
                {
                    return Partida.ValorDebito;
                }

                set
                {
                    if (ValorDebito == value) return;

                    // A partida carries either a debit or a credit, so setting one clears the
                    // other; e.g. entering a debit of 80 on a row with a credit of 80 moves 80
                    // from TotalCreditos to TotalDebitos.
                    Partida.ValorDebito = value;
                    Partida.ValorCredito = null;

                    notify(nameof(ValorCredito));
                    viewModel.notify(nameof(viewModel.TotalDebitos));
                    viewModel.notify(nameof(viewModel.TotalCreditos));

                    // Valor follows the larger total only for entries without an IdOrigem; e.g.
                    // debits of 500 and credits of 420 give 500.
                    if (!viewModel.lancamento.IdOrigem.HasValue)
                    {
                        viewModel.lancamento.Valor = Math.Max(viewModel.TotalDebitos, viewModel.TotalCreditos);
                    }
                    viewModel.IsAlterado = true;
                    notify(nameof(ValorDebito));
                }
            }

            public decimal? ValorCredito
            {
                get
                {
                    return Partida.ValorCredito;
                }

                set
                {
                    if (ValorCredito == value) return;

                    // Mirror of ValorDebito with the roles of debit and credit swapped.
                    Partida.ValorCredito = value;
                    Partida.ValorDebito = null;

                    notify(nameof(ValorDebito));
                    viewModel.notify(nameof(viewModel.TotalDebitos));
                    viewModel.notify(nameof(viewModel.TotalCreditos));

                    if (!viewModel.lancamento.IdOrigem.HasValue)
                    {
                        viewModel.lancamento.Valor = Math.Max(viewModel.TotalDebitos, viewModel.TotalCreditos);
                    }
                    viewModel.IsAlterado = true;
                    notify(nameof(ValorCredito));
                }
            }

            public PartidaVM(LancamentoIRPFDTO.Partida partida, LancamentoIRPFViewModel viewModel)
            {
                Partida = partida;
                this.viewModel = viewModel;
            }

            /// <summary>
            /// Called by SelecionaClienteFornecedor; writes the same "id - name" text that the
            /// NomeDoClienteFornecedor setter builds, without that setter's parse and lookup.
            /// </summary>
            public void AtribuiClienteFornecedor(ClienteFornecedorDTO clifor)
            {
                Partida.IdClienteFornecedor = clifor.Id;
                Partida.NomeDoClienteFornecedor = $"{clifor.Id} - {clifor.Nome}";

                notify(nameof(NomeDoClienteFornecedor));
                viewModel.IsAlterado = true;
            }
        }
    }
}
