/*
 * Drives a screen that loads an IRPF ledger from IRPFService for a date range, a set of companies
 * and a set of accounts, then renders it as a PDF file shown by the view. Edits to dates,
 * companies and accounts change only a working filter and reveal the filter buttons; AplicaFiltro
 * validates, snapshots, saves preferences, reloads and re-renders, while CancelaFiltro copies the
 * last snapshot back. The working filter is seeded lazily from saved user preferences.
 * carregaLivroRazao must run before geraPdf, because geraPdf renders whatever ledger was last
 * loaded and does nothing when that ledger is null.
 */
using DataTransfer.DTO;
using Facilities.Caches;
using Facilities.classes;
using GRBase.viewModel;
using SOLLANEX.Builders;
using SOLLANEX.Interfaces;
using Infra.Type;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WebserviceClients.Services;

namespace SOLLANEX.ViewModels
{

    public class LivroRazaoIRPFViewModel : VmBase
    {
        private readonly ILivroRazaoIRPFView view;
        /// <summary>
        /// Working filter that the bindings edit; cloneDoFiltro holds the last applied state that
        /// CancelaFiltro restores.
        /// </summary>
        private FiltroDoLivroRazaoIRPFDTO filtro;
        private FiltroDoLivroRazaoIRPFDTO cloneDoFiltro;
        private Domain.selectable.ExtendedSelectableList empresas;
        private LivroRazaoIRPFDTO livroRazao;
        private ExtendedBindingList<ContaIRPFDTO> contas;
        /// <summary>
        /// Cached account label; SelecionaContas sets it to null so the next read recomputes it.
        /// </summary>
        private string nomesDasContas;
        private bool isBotoesDoFiltroVisiveis;

        /// <summary>
        /// Built on first access from preferences, defaulting to the last month up to today and to
        /// every active company. IdsContas always starts empty, which NomesDasContas treats as all
        /// accounts. The snapshot is taken here too, so cancelling before any apply returns to
        /// these preference values.
        /// </summary>
        private FiltroDoLivroRazaoIRPFDTO Filtro
        {
            get
            {
                if (filtro != null) return filtro;

                filtro = new FiltroDoLivroRazaoIRPFDTO();
                filtro.DataInicial = Login.GetPreferenciaAsDateTime("LivroRazaoIRPFDataInicial", DateTime.Today.AddMonths(-1));
                filtro.DataFinal = Login.GetPreferenciaAsDateTime("LivroRazaoIRPFDataFinal", DateTime.Today);
                filtro.IdsEmpresas = Login.GetPreferenciaAsIntList("LivroRazaoIRPFIdsEmpresas", Cache.EmpresaCache.EmpresasAtivas.Select(e => e.Id).ToList());
                filtro.IdsContas = new List<int>();
                filtro.IncluirTermosDeAberturaEEncerramento = Login.GetPreferenciaAsBool("LivroRazaoIRPFIncluirTermosDeAberturaEEncerramento", false);
                cloneDoFiltro = filtro.Clona();
                return filtro;
            }
        }

        public string NomesDasEmpresas
        {
            get
            {
                var empresas = Cache.EmpresaCache.ListaEmpresasDistintas(Filtro.IdsEmpresas).ToList();
                // With two companies this yields "cnpj - name, cnpj - name"; with five it yields
                // the first company followed by " e outros".
                if (empresas.Count <= 3) return empresas.Select(e => $"{e.CnpjCpf} - {e.RazaoSocial}").ToList().FromList(", ");

                var primeiraEmpresa = empresas.Select(e => $"{e.CnpjCpf} - {e.RazaoSocial}").FirstOrDefault();
                return $"{primeiraEmpresa} e outros";
            }
        }

        public string NomesDasContas
        {
            get
            {
                if (nomesDasContas != null) return nomesDasContas;

                // An empty list and a list as long as the cached analytic accounts both mean
                // "Todas". With two ids, the names are joined in cache order, not selection order.
                // With five ids, the label is the first id's name plus " e outras", or "Selecione"
                // when that id is not in the cache.
                if (!Filtro.IdsContas.Any())
                    nomesDasContas = "Todas";
                else if (Filtro.IdsContas.Count == Cache.ContaIRPFCache.ContasAnaliticas.Count)
                    nomesDasContas = "Todas";
                else if (Filtro.IdsContas.Count <= 3)
                {
                    var contas = Cache.ContaIRPFCache.ContasAnaliticas
                        .Where(c => Filtro.IdsContas.Contains(c.Id))
                        .Select(c => c.Nome)
                        .ToList();

                    nomesDasContas = contas.FromList(", ");
                }
                else
                {
                    var primeiraConta = Cache.ContaIRPFCache.ConsultaContaPorId(Filtro.IdsContas.First());
                    nomesDasContas = (primeiraConta == null) ? "Selecione" : $"{primeiraConta.Nome} e outras";
                }

                return nomesDasContas;
            }
        }

        public string DataInicial
        {
            get
            {
                // DateTime.MinValue marks an unset date; it shows as empty text, and valida
                // rejects it.
                return (Filtro.DataInicial != DateTime.MinValue) ? Filtro.DataInicial.ToString("dd/MM/yyyy") : string.Empty;
            }
            set
            {
                // Comparing against the formatted text keeps an unchanged value from marking the
                // filter as edited.
                if (string.Equals(DataInicial, value, StringComparison.Ordinal)) return;

                // Only the working filter changes here; the date reaches preferences only in
                // AplicaFiltro.
                Filtro.DataInicial = value.FormatAndParse();
                IsBotoesDoFiltroVisiveis = true;
                notify(() => DataInicial);
            }
        }

        public string DataFinal
        {
            get
            {
                return (Filtro.DataFinal != DateTime.MinValue) ? Filtro.DataFinal.ToString("dd/MM/yyyy") : string.Empty;
            }
            set
            {
                if (string.Equals(DataFinal, value, StringComparison.Ordinal)) return;

                Filtro.DataFinal = value.FormatAndParse();
                IsBotoesDoFiltroVisiveis = true;
                notify(() => DataFinal);
            }
        }

        public bool IncluirTermosDeAberturaEEncerramento
        {
            get
            {
                // Reads the field directly, so it relies on the constructor having already created
                // the filter through carregaLivroRazao.
                return filtro.IncluirTermosDeAberturaEEncerramento;
            }
            set
            {
                if (IncluirTermosDeAberturaEEncerramento == value) return;

                // Unlike the other filter fields, this one takes effect at once. It patches the
                // loaded ledger, saves the preference and re-renders the PDF without a reload or
                // AplicaFiltro.
                filtro.IncluirTermosDeAberturaEEncerramento = value;
                if (livroRazao != null)
                    livroRazao.IncluirTermosDeAberturaEEncerramento = value;
                Login.SetPreferencia("LivroRazaoIRPFIncluirTermosDeAberturaEEncerramento", Filtro.IncluirTermosDeAberturaEEncerramento);
                geraPdf();
                notify(() => IncluirTermosDeAberturaEEncerramento);
            }
        }

        /// <summary>
        /// True while the working filter holds changes that have not been applied; only this class
        /// sets it.
        /// </summary>
        public bool IsBotoesDoFiltroVisiveis
        {
            get => isBotoesDoFiltroVisiveis;
            private set
            {
                if (isBotoesDoFiltroVisiveis == value) return;
                isBotoesDoFiltroVisiveis = value;
                notify(() => IsBotoesDoFiltroVisiveis);
            }
        }

        public bool IsAlteracaoDeTermosHabilitada
        {
            get
            {
                // Gates the commands that edit the opening and closing term templates.
                return Login.PodeAcessar((int)EnumAcesso.ManutencaoModelosIrpf);
            }
        }

        public ExtendedBindingList<ContaIRPFDTO> Contas
        {
            get
            {
                if (contas != null) return contas;
                // Built once from the cache and not rebuilt afterwards.
                contas = new ExtendedBindingList<ContaIRPFDTO>(Cache.ContaIRPFCache.ContasAnaliticas);
                return contas;
            }
        }

        /// <summary>
        /// Loads and renders at once, using the filter seeded from preferences.
        /// </summary>
        public LivroRazaoIRPFViewModel(ILivroRazaoIRPFView view)
        {
            this.view = view;
            carregaLivroRazao();
            geraPdf();
        }

        /// <summary>
        /// Reloads with the working filter as it stands, unapplied edits included, without taking a
        /// snapshot or saving preferences.
        /// </summary>
        public void Atualiza()
        {
            carregaLivroRazao();
            geraPdf();
        }

        public void SelecionaEmpresas()
        {
            try
            {
                view.showWaitCursor();

                // Built once, with the initial selection from the filter at that moment, then
                // reused on every later call.
                if (empresas == null)
                {
                    var lista = Cache.EmpresaCache.Empresas
                        .Where(e => e.Ativa)
                        .OrderBy(e => e.RazaoSocial)
                        .ToList();

                    empresas = new Domain.selectable.ExtendedSelectableListFactory().Create(lista, Filtro.IdsEmpresas);
                }

                var idsSelecionadas = view.SelecionaMultiplosItens("Selecione as empresas", empresas, Filtro.IdsEmpresas, true);
                // A null result leaves the filter untouched; the finally block still restores the
                // cursor.
                if (idsSelecionadas == null) return;

                Filtro.IdsEmpresas = idsSelecionadas;
                IsBotoesDoFiltroVisiveis = true;
                notify("NomesDasEmpresas");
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

        public void SelecionaContas()
        {
            try
            {
                view.showWaitCursor();

                // No change notification is raised here; the label refreshes when AplicaFiltro
                // notifies NomesDasContas.
                nomesDasContas = null;
                var idsContasSelecionadas = view.SelecionaContas(Filtro.IdsContas);

                if (idsContasSelecionadas == null) return;

                // Picking every analytic account is stored as an empty list, the same "all" as the
                // default. For example, with 40 analytic accounts and all 40 chosen, the filter
                // holds [].
                Filtro.IdsContas = idsContasSelecionadas.Count == Cache.ContaIRPFCache.ContasAnaliticas.Count ? new List<int>() : idsContasSelecionadas;
                IsBotoesDoFiltroVisiveis = true;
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

        public void AplicaFiltro()
        {
            try
            {
                // valida throws before any state changes, so on a missing date the buttons stay
                // visible, the snapshot is kept and only the message is shown.
                valida();
                IsBotoesDoFiltroVisiveis = false;
                cloneDoFiltro = Filtro.Clona();

                // Only dates and companies are saved here; accounts are not persisted, and the
                // opening and closing term flag is saved by its own setter.
                Login.SetPreferencia("LivroRazaoIRPFDataInicial", Filtro.DataInicial);
                Login.SetPreferencia("LivroRazaoIRPFDataFinal", Filtro.DataFinal);
                Login.SetPreferencia("LivroRazaoIRPFIdsEmpresas", Filtro.IdsEmpresas);
                // Must precede geraPdf. If the load fails, livroRazao becomes null and geraPdf
                // renders nothing.
                carregaLivroRazao();
                notify("NomesDasEmpresas");
                notify("NomesDasContas");
                geraPdf();
            }
            catch (Exception ex)
            {
                view.showMessage(ex);
            }
        }

        public void CancelaFiltro()
        {
            IsBotoesDoFiltroVisiveis = false;
            // Copies the last applied snapshot into the existing working filter, then refreshes
            // the date and company labels.
            FiltroDoLivroRazaoIRPFDTO.Copia(cloneDoFiltro, Filtro);
            notify("DataInicial");
            notify("DataFinal");
            notify("NomesDasEmpresas");
        }

        public void AlteraModeloDoTermoDeAbertura()
        {
            try
            {
                view.showWaitCursor();

                // Fetches the named template through the current session and hands it to the view
                // for editing.
                var modelo = Ferramentas.ConsultaModeloDeDocumentoPorNome(Login.SessionId, "TERMO DE ABERTURA RAZÃO IRPF", "TERMO DE ABERTURA RAZÃO IRPF");
                view.EditaModelo(modelo, false);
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

        public void AlteraModeloDoTermoDeEncerramento()
        {
            try
            {
                view.showWaitCursor();

                var modelo = Ferramentas.ConsultaModeloDeDocumentoPorNome(Login.SessionId, "TERMO DE ENCERRAMENTO RAZÃO IRPF", "TERMO DE ENCERRAMENTO RAZÃO IRPF");
                view.EditaModelo(modelo, false);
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

        private void valida()
        {
            // Collects every message so both missing dates are reported in a single exception.
            StringBuilder error = new StringBuilder();

            if (Filtro.DataInicial == DateTime.MinValue) error.AppendLine("Data inicial não informada!");

            if (Filtro.DataFinal == DateTime.MinValue) error.AppendLine("Data final não informada!");

            if (error.Length > 0) throw new Exception(error.ToString());
        }

        private void carregaLivroRazao()
        {
            try
            {
                view.showWaitCursor();
                this.livroRazao = IRPFService.ConsultaLivroRazaoParaIRPF(Login.SessionId, Filtro);
            }
            catch (Exception ex)
            {
                // Cleared on failure so that geraPdf does not render a ledger left from an earlier
                // filter.
                this.livroRazao = null;
                view.showMessage(ex);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        private void geraPdf()
        {
            try
            {
                if (this.livroRazao == null) return;

                view.showWaitCursor();

                // Builds the PDF from the loaded ledger, writes it to a file and passes that
                // file's path to the view. The null check above returns before the wait cursor is
                // shown, though the finally block still resets it.
                var caminhoDoArquivo = FileWriter.Write(LivroRazaoIRPFPdfBuilder.GeraPdf(this.livroRazao));
                view.ExibeRazao(caminhoDoArquivo);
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
    }
}
