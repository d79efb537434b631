/*
 * Drives an IRPF trial-balance screen. It builds a filter once from saved user preferences, lets
 * the view edit a clone of it, posts it to the IrpfAPI/ConsultaBalancete REST endpoint and turns
 * each returned row into a Detalhe in a searchable binding list. Filtra and Atualiza both call
 * recuperaBalancete before carregaBalancete, because the second reads the balancete field that the
 * first sets. The same filter feeds the description properties, the REST call and Detalha, which
 * asks the view to open the ledger of one analytic account for that period and those companies.
 */
using DataTransfer.DTO;
using Facilities.Caches;
using Facilities.classes;
using SOLLANEX.Interfaces;
using Infra.Type;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;
using WebserviceClients.Rest;

namespace SOLLANEX.ViewModels
{
    public class BalanceteIRPFViewModel : GRBase.viewModel.VmBase
    {
        private readonly IBalanceteIRPFView view;
        private FiltroDoBalanceteIRPFDTO filtro;
        /// <summary>
        /// Rows bound to the view; only carregaBalancete refills them, and TextoParaBusca filters
        /// them in place through Search.
        /// </summary>
        private readonly ExtendedBindingList<Detalhe> detalhes = new ExtendedBindingList<Detalhe>();
        private BalanceteDTO balancete;
        private string textoParaBusca;
        /// <summary>
        /// Cache for GrauAnalitico; zero means it has not been read yet.
        /// </summary>
        private int grauAnalitico;

        public string TextoParaBusca
        {
            get => textoParaBusca;
            set
            {
                if (textoParaBusca == value)
                    return;
                textoParaBusca = value;
                notify(nameof(TextoParaBusca));
                // Search runs only when the text really changes, because of the equality check
                // above.
                detalhes.Search(textoParaBusca);
            }
        }

        public FiltroDoBalanceteIRPFDTO Filtro
        {
            get
            {
                // Built on first read and then reused; Filtra passes this instance to Copia
                // instead of replacing the field. Defaults when no preference is stored: January 1
                // of the current year through today, every cached company, and the id of the grau
                // entry with the highest Grau. If building throws, the error is shown and null is
                // returned, so the next read tries again.
                if (filtro != null)
                    return filtro;
                try
                {
                    view.showWaitCursor();
                    filtro = new FiltroDoBalanceteIRPFDTO
                    {
                        DataInicial = Login.GetPreferenciaAsDateTime("BalanceteIRPFDataInicial", new DateTime(DateTime.Today.Year, 1, 1)),
                        DataFinal = Login.GetPreferenciaAsDateTime("BalanceteIRPFDataFinal", DateTime.Today),
                        IdsEmpresas = Login.GetPreferenciaAsIntList("BalanceteIRPFIdsEmpresas", Cache.EmpresaCache.Empresas.Select(e => e.Id).ToList()),
                        IdGrau = Login.GetPreferenciaAsInt("BalanceteIRPFGrau", CacheLocal.GrausDeContasContabeisDTO.OrderBy(g => g.Grau).Last().Id)
                    };
                }
                catch (Exception e)
                {
                    view.showMessage(e);
                }
                finally
                {
                    view.showDefaultCursor();
                }
                return filtro;
            }

        }

        public ExtendedBindingList<Detalhe> Detalhes => detalhes;

        /// <summary>
        /// Both dates are written day/month/year.
        /// </summary>
        public string DescricaoDoPeriodo => $"De {Filtro.DataInicial:dd/MM/yyyy} a {Filtro.DataFinal:dd/MM/yyyy}";

        /// <summary>
        /// Empty string when IdGrau matches no cached grau.
        /// </summary>
        public string DescricaoDoGrau => CacheLocal.GrausDeContasContabeisDTO.FirstOrDefault(g => g.Id == Filtro.IdGrau)?.Grau.ToString() ?? string.Empty;

        public string DescricaoDasEmpresas
        {
            get
            {
                // Cases in order: no ids gives empty; as many ids as cached companies gives
                // "Todas"; one id gives its RazaoSocial; two or three give their Nome values
                // joined with commas; more give the first company's Nome plus the count of the
                // rest, so five ids give "Nome + 4".
                if (Filtro.IdsEmpresas == null || !Filtro.IdsEmpresas.Any())
                    return string.Empty;
                if (Filtro.IdsEmpresas.Count == Cache.EmpresaCache.Empresas.Count)
                    return "Todas";
                if (Filtro.IdsEmpresas.Count == 1)
                    return Cache.EmpresaCache.Consulta(Filtro.IdsEmpresas.First()).RazaoSocial;
                return Filtro.IdsEmpresas.Count <= 3 ?
                    (Cache.EmpresaCache.Empresas.Where(e => Filtro.IdsEmpresas.Contains(e.Id)).Select(e => e.Nome).ToList().FromList(",")) :
                    $"{Cache.EmpresaCache.Consulta(Filtro.IdsEmpresas.First()).Nome} + {Filtro.IdsEmpresas.Count - 1}";
            }
        }

        /// <summary>
        /// A new dictionary on each read, so the labels always carry the current filter
        /// descriptions.
        /// </summary>
        public Dictionary<string, string> DescricoesDosFiltros => new Dictionary<string, string>
        {
            {"Período:",DescricaoDoPeriodo },
            {"Grau:",DescricaoDoGrau },
            {"Empresa(s):",DescricaoDasEmpresas }
        };

        private int GrauAnalitico
        {
            get
            {
                // The highest Grau among the cached graus counts as the analytic level; it is
                // computed once and kept in the field.
                if (grauAnalitico > 0)
                    return grauAnalitico;
                return grauAnalitico = CacheLocal.GrausDeContasContabeisDTO.Max(g => g.Grau);
            }
        }

        public BalanceteIRPFViewModel(IBalanceteIRPFView view)
        {
            this.view = view;
        }

        public void Detalha(int indice)
        {
            try
            {
                var detalhe = detalhes[indice];
                // Only rows at the analytic level can be opened; a row at a higher level gets an
                // info message and nothing else.
                if (detalhe.Grau < GrauAnalitico)
                {
                    view.showInfo("Para esta operação selecione apenas contas analíticas!");
                    return;
                }
                var filtroDoRazaoIRPFDTO = new FiltroDoRazaoIRPFDTO()
                {
                    IdContaContabil = detalhe.IdConta,
                    IdsEmpresas = filtro.IdsEmpresas,
                    DataInicial = Filtro.DataInicial,
                    DataFinal = Filtro.DataFinal
                };
                view.ApresentaRazao(filtroDoRazaoIRPFDTO);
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

        public void Filtra()
        {
            try
            {
                view.showWaitCursor();
                // The view edits a clone, so a cancelled dialog leaves Filtro untouched. Returning
                // false exits before any preference or data changes, and finally still restores
                // the cursor.
                var filtroAux = Filtro.Clona();
                if (!view.EditaFiltro(filtroAux))
                    return;
                FiltroDoBalanceteIRPFDTO.Copia(filtroAux, Filtro);
                // These stored values become the defaults that the Filtro getter reads the next
                // time it builds a filter.
                Login.SetPreferencia("BalanceteIRPFDataInicial", filtro.DataInicial);
                Login.SetPreferencia("BalanceteIRPFDataFinal", filtro.DataFinal);
                Login.SetPreferencia("BalanceteIRPFIdsEmpresas", filtro.IdsEmpresas);
                Login.SetPreferencia("BalanceteIRPFGrau", filtro.IdGrau);
                // The descriptions are computed properties, so the view has to be told that they
                // changed.
                notify(nameof(DescricaoDoPeriodo));
                notify(nameof(DescricaoDoGrau));
                notify(nameof(DescricaoDasEmpresas));
                recuperaBalancete();
                carregaBalancete();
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

        public void Atualiza()
        {
            recuperaBalancete();
            carregaBalancete();
        }

        private void recuperaBalancete()
        {
            try
            {
                view.showWaitCursor();
                // On failure balancete becomes an empty DTO, so carregaBalancete still has an
                // object to read.
                balancete = RestClient.Post<BalanceteDTO>("IrpfAPI/ConsultaBalancete", Filtro);
            }
            catch (Exception e)
            {
                balancete = new BalanceteDTO();
                view.showMessage(e);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        private void carregaBalancete()
        {
            try
            {
                view.showWaitCursor();
                // Single throws when IdGrau matches zero or several cached graus. That happens
                // before the list is cleared, so on that failure the old rows stay.
                var grauDoRelatorio = CacheLocal.GrausDeContasContabeisDTO.Single(g => g.Id == Filtro.IdGrau).Grau;
                // Static, so every Detalhe row shares this one value.
                Detalhe.GrauAnalitico = GrauAnalitico;
                // Change events are off during the bulk fill; finally turns them back on and sends
                // one reset, even if filling failed.
                detalhes.RaiseListChangedEvents = false;
                detalhes.ClearAll();
                foreach (var detalhe in balancete.Detalhes)
                {
                    detalhes.AddItem(new Detalhe(detalhe) { GrauDoRelatorio = grauDoRelatorio });
                }
            }
            catch (Exception e)
            {
                view.showMessage(e);
            }
            finally
            {
                detalhes.RaiseListChangedEvents = true;
                detalhes.ResetBindings();
                view.showDefaultCursor();
            }
        }

        public class Detalhe : GRBase.viewModel.VmBase
        {
            public int GrauDoRelatorio;
            public static int GrauAnalitico;
            private readonly BalanceteDTO.Detalhe detalhe;

            /// <summary>
            /// Example: with a report grau of 4, an account of grau 2 is synthetic and one of grau
            /// 4 is not.
            /// </summary>
            public bool IsContaSintetica => detalhe.Grau < GrauDoRelatorio;

            public int IdConta => detalhe.IdConta;

            public int Grau => detalhe.Grau;

            public string ClassificacaoConta => detalhe.ClassificacaoConta;

            /// <summary>
            /// Synthetic rows hide the reduced code by returning null.
            /// </summary>
            public int? CodigoReduzidoConta => IsContaSintetica ? null : detalhe.CodigoReduzidoConta as int?;

            /// <summary>
            /// Indents four spaces per level below grau 1, so a grau 3 account gets eight leading
            /// spaces.
            /// </summary>
            public string NomeConta => new string(' ', (detalhe.Grau - 1) * 4) + detalhe.NomeConta;

            public decimal SaldoInicial => detalhe.SaldoInicial;

            public decimal Debitos => detalhe.Debitos;

            public decimal Creditos => detalhe.Creditos;

            public decimal SaldoAtual => detalhe.SaldoAtual;

            /// <summary>
            /// Any value other than exactly "DEVEDORA", null included, shows as "C".
            /// </summary>
            public string Natureza => detalhe.Natureza == "DEVEDORA" ? "D" : "C";

            public Detalhe(BalanceteDTO.Detalhe detalhe)
            {
                this.detalhe = detalhe;
            }
        }
    }
}
