/*
 * Builds a yearly income statement report and lets the user open the ledger for one of its
 * accounts. The constructor refreshes the company, business-unit and crop-year caches, builds a
 * default filter, fetches the report from IRPFService and loads its rows into Detalhes. Filtra
 * lets the view edit a copy of the filter, then repeats that refresh, fetch and load sequence
 * through Atualiza. The fetched DTO in demonstrativo is shared by the header properties and the
 * row loader, so recuperaDemonstrativo must run before carregaDemonstrativo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataTransfer.DTO;
using Facilities.Caches;
using Facilities.classes;
using GRBase.viewModel;
using SOLLANEX.Interfaces;
using Infra.Type;
using Infra.TypeExtension;
using WebserviceClients.Services;

namespace SOLLANEX.ViewModels
{
    public class DemonstrativoDeResultadoIRPFViewModel : VmBase
    {
        private readonly IDemonstrativoDeResultadoIRPFView view;
        private readonly FiltroDoDemonstrativoDeResultadoIRPFDTO filtro;
        /// <summary>
        /// Replaced on every fetch attempt; when the service call fails it becomes a newly
        /// constructed DTO, so the field itself is not left null afterwards.
        /// </summary>
        private DemonstrativoDeResultadoIRPFDTO demonstrativo;

        /// <summary>
        /// Reads demonstrativo directly, so it reflects the latest fetch, but only NomesDasEmpresas
        /// gets a change notification when rows are reloaded.
        /// </summary>
        public Dictionary<string, string> DescricoesDosFiltros => demonstrativo.Descricoes;
        public string NomesDasEmpresas => demonstrativo.Empresas;
        public ExtendedBindingList<Detalhe> Detalhes { get; } = new ExtendedBindingList<Detalhe>();
        /// <summary>
        /// Rows at this level count as analytic accounts; ConsultaRazao rejects any row with a
        /// lower Grau.
        /// </summary>
        public int GrauMaximo => Cache.ContaContabilCache.MaiorGrau;

        public DemonstrativoDeResultadoIRPFViewModel(IDemonstrativoDeResultadoIRPFView view)
        {
            this.view = view;

            // The caches are refreshed before criaFiltro, which takes its company ids from
            // EmpresaCache.
            Cache.Atualiza(new List<CacheBase> { Cache.EmpresaCache, Cache.UnidadeDeNegocioCache, Cache.AnoAgricolaCache });

            filtro = criaFiltro();

            recuperaDemonstrativo();
            carregaDemonstrativo();
        }

        public void Atualiza()
        {
            Cache.Atualiza(new List<CacheBase> { Cache.EmpresaCache, Cache.UnidadeDeNegocioCache, Cache.AnoAgricolaCache });

            recuperaDemonstrativo();
            carregaDemonstrativo();
        }

        public void Filtra()
        {
            try
            {
                // The view edits a clone, so cancelling leaves the live filter untouched.
                var cloneDoFiltro = filtro.Clone();

                if (!view.EditaFiltro(cloneDoFiltro)) return;

                // Copy writes into the existing readonly instance, so the fetch in Atualiza sees
                // the accepted values.
                FiltroDoDemonstrativoDeResultadoIRPFDTO.Copy(cloneDoFiltro, filtro);

                view.AtribuiPermissoes();

                Atualiza();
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

        public void ConsultaRazao(int indice)
        {
            try
            {
                // An index outside Detalhes throws ArgumentOutOfRangeException, which the first
                // catch turns into the "no account selected" message.
                var detalhe = Detalhes[indice];

                // With GrauMaximo 5, a row of grau 3 is stopped here and only grau 5 rows reach
                // the ledger.
                if (detalhe.Grau < GrauMaximo)
                {
                    view.showInfo("Para esta operação selecione apenas contas analíticas!");
                    return;
                }

                // Both years come from filtro.Ano, so for year N the ledger range starts on 1
                // January of N and ends at MyDate.UltimoDiaDoMes for month 12 of N.
                var anoExercicio = filtro.Ano;
                var anoAgricola = filtro.Ano;

                var filtroParaRazao = new FiltroDoRazaoIRPFDTO
                {
                    IdContaContabil = detalhe.IdConta,
                    ContaDoDRE = detalhe.NomeConta,
                    IdsEmpresas = filtro.IdsEmpresas,
                    DataFinal = MyDate.UltimoDiaDoMes(12, anoAgricola),
                    DataInicial = new DateTime(anoExercicio, 1, 1),
                    IsConsiderarEncerramentoExercicio = false
                };

                view.ApresentaRazao(filtroParaRazao);
            }
            catch (ArgumentOutOfRangeException)
            {
                view.showInfo("Nenhuma conta selecionada!");
                return;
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

        /// <summary>
        /// Shows the wait cursor while fetching; on error it stores an empty DTO and reports the
        /// exception instead of rethrowing it.
        /// </summary>
        private void recuperaDemonstrativo()
        {
            try
            {
                view.showWaitCursor();
                demonstrativo = IRPFService.GeraDemonstrativoDeResultadoParaIRPF(Login.SessionId, filtro);
            }
            catch (Exception ex)
            {
                demonstrativo = new DemonstrativoDeResultadoIRPFDTO();
                view.showMessage(ex);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        private void carregaDemonstrativo()
        {
            try
            {
                view.showWaitCursor();

                // The list is cleared before adding, so repeated refreshes do not stack rows from
                // earlier fetches.
                Detalhes.ClearAll();
                foreach (var detalhe in demonstrativo.Detalhes)
                {
                    Detalhes.AddItem(new Detalhe(detalhe));
                }

                notify(nameof(NomesDasEmpresas));
                // Month headers go straight to the view rather than through a bound property.
                view.AtribuiCabecalhos(demonstrativo.Meses);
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


        /// <summary>
        /// Defaults are the current year, the stored user preferences (with the given fallbacks for
        /// grau, order and scope), and every company in the cache.
        /// </summary>
        private FiltroDoDemonstrativoDeResultadoIRPFDTO criaFiltro()
        {
            return new FiltroDoDemonstrativoDeResultadoIRPFDTO
            {
                Ano = DateTime.Today.Year,
                Grau = Login.GetPreferencia("DemonstrativoDeResultadoIrpfGrau", "Analítico"),
                Ordem = Login.GetPreferencia("DemonstrativoDeResultadoIrpfOrdem", "Classificação das contas no plano de contas"),
                Abrangencia = Login.GetPreferencia("DemonstrativoDeResultadoIrpfAbrangencia", "Individual"),
                IdsEmpresas = Cache.EmpresaCache.Empresas.Select(e => e.Id).ToList()
            };
        }

        /// <summary>
        /// Read-only row wrapper that exposes one report item for binding: account id, level, name,
        /// twelve monthly values and the total.
        /// </summary>
        public class Detalhe : VmBase
        {
            private readonly DemonstrativoDeResultadoIRPFDTO.Item detalhe;

            public int IdConta => detalhe.IdConta;
            public int Grau => detalhe.Grau;
            public string NomeConta => detalhe.NomeConta;
            public decimal Valor01 => detalhe.Valor01;
            public decimal Valor02 => detalhe.Valor02;
            public decimal Valor03 => detalhe.Valor03;
            public decimal Valor04 => detalhe.Valor04;
            public decimal Valor05 => detalhe.Valor05;
            public decimal Valor06 => detalhe.Valor06;
            public decimal Valor07 => detalhe.Valor07;
            public decimal Valor08 => detalhe.Valor08;
            public decimal Valor09 => detalhe.Valor09;
            public decimal Valor10 => detalhe.Valor10;
            public decimal Valor11 => detalhe.Valor11;
            public decimal Valor12 => detalhe.Valor12;
            public decimal ValorTotal => detalhe.ValorTotal;

            public Detalhe(DemonstrativoDeResultadoIRPFDTO.Item detalhe)
            {
                this.detalhe = detalhe;
            }
        }

    }
}
