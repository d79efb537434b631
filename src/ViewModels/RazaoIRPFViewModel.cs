/*
 * View model for a ledger screen of IRPF accounts. A filter (account, companies, period) is sent
 * to IRPFService, and the returned entries are wrapped as Detalhe rows for binding. Each selection
 * method changes the filter and then reloads the ledger through CarregaRazao. The edit, delete and
 * consult actions work on the first selected row and ignore opening and closing balance rows.
 * Errors are reported through the view, and the wait cursor is reset in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.selectable;
using Facilities.Caches;
using Facilities.classes;
using GRBase.viewModel;
using SOLLANEX.Interfaces;
using Infra.Type;
using Infra.TypeExtension;
using WebserviceClients.Services;

namespace SOLLANEX.ViewModels
{
    public class RazaoIRPFViewModel : VmBase
    {
        private readonly IRazaoIRPFView view;
        private readonly FiltroDoRazaoIRPFDTO filtro;
        private ExtendedSelectableList empresas;
        private RazaoIRPFDTO razao;
        private string textoBusca;

        /// <summary>
        /// Permissions are checked again on every read, not cached.
        /// </summary>
        public bool IsAlteracaoHabilitada => Login.PodeAcessar((int)EnumAcesso.ManutencaoLancamentosIrpf);
        public bool IsExclusaoHabilitada => Login.PodeAcessar(769);

        public string TextoBusca
        {   get => textoBusca;
            set
            {   if (string.Equals(textoBusca, value, StringComparison.Ordinal)) return;
                textoBusca = value;
                notify(nameof(TextoBusca));
                Detalhes.Search(textoBusca);
            }
        }

        public ExtendedBindingList<Detalhe> Detalhes { get; } = new ExtendedBindingList<Detalhe>();

        public string DescricaoDaContaContabil => razao.DescricaoDaContaContabil;
        public string NomesDasEmpresas => razao.NomesDasEmpresas;
        
        public string NomesDistintosDasEmpresas
        {
            get
            {
                // With three or fewer companies, all are joined with ", ". With more, only the
                // first appears, followed by " e outros"; for 5 companies the result is "cnpj -
                // name e outros".
                var lista = Cache.EmpresaCache.ListaEmpresasDistintas(filtro.IdsEmpresas).ToList();
                if (lista.Count <= 3) 
                    return lista.Select(e => e.CnpjCpf + " - " + e.RazaoSocial).ToList().FromList(", ");
                return lista.Select(e => e.CnpjCpf + " - " + e.RazaoSocial).FirstOrDefault() + " e outros";
            }
        }
        
        public string Periodo => razao.Periodo;

        public RazaoIRPFViewModel(IRazaoIRPFView view, FiltroDoRazaoIRPFDTO filtro)
        {
            this.view = view;
            this.filtro = filtro;
            CarregaRazao();
        }

        public void CarregaRazao()
        {   
            try
            {   view.showWaitCursor();
                // Replaces the whole ledger, then raises change notifications by name for the
                // header properties that read from it.
                razao = IRPFService.ConsultaRazaoParaIRPF(Login.SessionId, filtro);
                notify("DescricaoDaContaContabil");
                notify("NomesDasEmpresas");
                notify("NomesDistintosDasEmpresas");
                notify("Periodo");
                Detalhes.ClearAll();
                // Events are suppressed while rows are added, and a single ResetBindings refreshes
                // the grid once at the end.
                Detalhes.RaiseListChangedEvents = false;
                foreach (var partida in razao.Partidas) 
                    Detalhes.AddItem(new Detalhe(partida));
                Detalhes.RaiseListChangedEvents = true;
                Detalhes.ResetBindings();
            } 
            catch (Exception e) { view.showMessage(e); }
            finally { view.showDefaultCursor(); }
        }

        public void SelecionaContaIRPF()
        {   
            try
            {   view.showWaitCursor();
                var dto = view.SelecionaContaIRPF(true, true, true);
                // A null result means the user cancelled, so the filter stays unchanged.
                if (dto == null) return;
                filtro.IdContaContabil = dto.Id;
                filtro.ContaDoDRE = dto.GrupoDoDRE;
                // Stores the chosen account id as a user preference.
                Login.SetPreferencia("SelecionaContaIRPFId", dto.Id);
                CarregaRazao();
            } 
            catch (Exception e) { view.showMessage(e); }
            finally { view.showDefaultCursor(); }
        }

        public void SelecionaEmpresas()
        {   
            try
            {   view.showWaitCursor();
                // The company list is built once, from active companies sorted by name, and reused
                // on later calls.
                if (empresas == null) {
                    var lista = Cache.EmpresaCache.Empresas.Where(e => e.Ativa).OrderBy(e => e.RazaoSocial).ToList();
                    empresas = new ExtendedSelectableListFactory().Create(lista, filtro.IdsEmpresas);
                }
                var itensSelecionados = view.SelecionaMultiplosItens("Selecione as empresas", empresas, filtro.IdsEmpresas, true);
                if (itensSelecionados == null) return;
                filtro.IdsEmpresas = itensSelecionados;
                CarregaRazao();
            } 
            catch (Exception e) { view.showMessage(e); }
            finally { view.showDefaultCursor(); }
        }

        public void SelecionaPeriodo()
        {   
            // The period is edited on a copy, so the filter changes only when EditaPeriodo returns
            // true.
            try
            {   var dto = new PeriodoDTO {
                    DataInicial = filtro.DataInicial,
                    DataFinal = filtro.DataFinal,
                };
                if (!view.EditaPeriodo(dto)) return;
                filtro.DataInicial = dto.DataInicial;
                filtro.DataFinal = dto.DataFinal;
                CarregaRazao();
            } 
            catch (Exception e) { view.showMessage(e); }
        }

        public void AlteraLancamento(IEnumerable<int> indices)
        {   
            try
            {   ValidadorDeIndices.Valida(indices, true);
                // An index past the end of Detalhes throws ArgumentOutOfRangeException, which is
                // swallowed below without a message.
                var partida = Detalhes[indices.First()].Partida;
                if (partida.IsSaldoInicial || partida.IsSaldoFinal) return;
                
                view.showWaitCursor();
                var lancamento = IRPFService.ConsultaLancamento(Login.SessionId, partida.IdLancamento);
                view.showDefaultCursor();
                
                // Opens the entry read-only when the user lacks alteration permission. The ledger
                // is not reloaded afterwards.
                view.EditaLancamentoFiscal(lancamento, !IsAlteracaoHabilitada);
            } 
            catch (ArgumentOutOfRangeException) { }
            catch (Exception e) { view.showMessage(e); }
            finally { view.showDefaultCursor(); }
        }

        public void ExcluiLancamento(IEnumerable<int> indices)
        {   
            try
            {   if (!IsExclusaoHabilitada)
                    throw new Exception("Sem permissão!");
                ValidadorDeIndices.Valida(indices, true);
                var detalhe = Detalhes[indices.First()];
                if (detalhe.Partida.IsSaldoInicial || detalhe.Partida.IsSaldoFinal) return;
                
                // Entries that have an IdLancamentoBaixa get a stronger warning about their
                // managerial-accounting origin.
                var msg = !detalhe.Partida.IdLancamentoBaixa.HasValue
                    ? "Confirma a exclusão?"
                    : "Lançamento originado na contabilidade gerencial. Confirma a exclusão?";
                if (!view.Confirma(msg)) return;
                
                view.showWaitCursor();
                IRPFService.ExcluiLancamento(Login.SessionId, detalhe.Partida.IdLancamento);
                // The row is removed locally right away, although CarregaRazao then reloads the
                // full ledger.
                razao.Partidas.Remove(detalhe.Partida);
                Detalhes.RemoveItem(detalhe);
                CarregaRazao();
            } 
            catch (ArgumentOutOfRangeException) { }
            catch (Exception e) { view.showMessage(e); }
            finally { view.showDefaultCursor(); }
        }

        public void ConsultaLancamentosContabeis(IEnumerable<int> indices)
        {
            try
            {   ValidadorDeIndices.Valida(indices, true);
                var partida = Detalhes[indices.First()].Partida;
                if (partida.IsSaldoInicial || partida.IsSaldoFinal) return;
                
                view.showWaitCursor();
                var lancamentos = ContabilidadeGerencial.ListaLancamentosContabeisRelacionadasALancamentoFiscal(Login.SessionId, partida.IdLancamento);
                view.showDefaultCursor();
                
                if (!lancamentos.Any()) throw new Exception("Nenhum lançamento encontrado!");

                // A single related entry is shown directly. Several let the user pick one, and a
                // null pick cancels.
                var dto = lancamentos.Length == 1 ? lancamentos.First() : view.SelecionaLancamentoContabil(lancamentos);
                if (dto == null) return;
                view.ApresentaLancamentoContabil(dto);
            } 
            catch (ArgumentOutOfRangeException) { }
            catch (Exception e) { view.showMessage(e); }
            finally { view.showDefaultCursor(); }
        }

        /// <summary>
        /// Read-only row wrapper that exposes a ledger entry's fields for grid binding.
        /// </summary>
        public class Detalhe : VmBase
        {
            public RazaoIRPFDTO.Partida Partida { get; }

            public DateTime? Data => Partida.Data;
            /// <summary>
            /// Balance rows expose no entry id, so the grid shows the column empty for them.
            /// </summary>
            public int? IdLancamento => Partida.IsSaldoInicial || Partida.IsSaldoFinal ? (int?) null : Partida.IdLancamento;
            public string ContraPartidas => Partida.ContraPartidas;
            public string NumeroDocumento => Partida.NumeroDocumento;
            public string Historico => Partida.Historico;
            public decimal? ValorDebito => Partida.ValorDebito;
            public decimal? ValorCredito => Partida.ValorCredito;
            public decimal? ValorSaldo => Partida.ValorSaldo;

            public Detalhe(RazaoIRPFDTO.Partida partida) => Partida = partida;
        }
    }
}
