/*
 * Manages the yearly closing of the fiscal period for each company. It lists the closing status
 * for the chosen year and lets the user close the year, reverse a closing, or view the closing
 * entry. The constructor sets Ano to the previous year and loads the list. Changing Ano empties
 * the list until Atualiza runs again. Closing first makes sure a profit-and-loss account parameter
 * exists, asking the user to choose one and saving it if needed. It then shows the proposed entry
 * and marks the row closed only when the view accepts it. Row state is held as the literal strings
 * "Encerrado" and "Não encerrado".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Facilities.Caches;
using Facilities.classes;
using GRBase.viewModel;
using SOLLANEX.Interfaces;
using Infra.Type;
using WebserviceClients.Services;

namespace SOLLANEX.ViewModels
{
    public class EncerramentoDeExercicioIRPFViewModel : VmBase
    {
        private readonly IEncerramentoDeExercicioIRPFView view;

        private int ano;
        /// <summary>
        /// Raw DTOs from the last fetch; Encerramentos wraps these same objects, so status changes
        /// made through a row also change them.
        /// </summary>
        private List<EncerramentoDeExercicioIRPFDTO> encerramentos;

        public int Ano
        {
            get
            {
                return ano;
            }
            set
            {
                // Setting the same year again neither notifies nor clears the rows.
                if (ano == value) return;

                ano = value;

                notify(nameof(Ano));

                // Each operation sends Ano together with the row's company id, so rows left from
                // the previous year are cleared to keep them from being acted on under the new
                // year.
                if (Encerramentos.Any())
                {

                    Encerramentos.ClearAll();
                    Encerramentos.ResetBindings();
                }
            }
        }
        public ExtendedBindingList<EncerramentoVM> Encerramentos { get; } = new ExtendedBindingList<EncerramentoVM>();
        /// <summary>
        /// Evaluated on every read, so permission changes take effect without rebuilding the view
        /// model.
        /// </summary>
        public bool IsEncerramentoHabilitado => Login.PodeAcessar(905);
        public bool IsReversaoHabilitada => Login.PodeAcessar(906);

        public EncerramentoDeExercicioIRPFViewModel(IEncerramentoDeExercicioIRPFView view)
        {
            this.view = view;

            // The previous year falls inside the range Atualiza accepts.
            Ano = DateTime.Today.Year - 1;

            Atualiza();
        }

        public void EncerraExercicio(int indice)
        {
            try
            {
                // A user without closing permission gets no message; the call just returns.
                if (!IsEncerramentoHabilitado) return;

                // An out-of-range index, for example when no row is selected, throws
                // ArgumentOutOfRangeException, which is handled by a silent return below.
                var encerramento = Encerramentos[indice];

                if (encerramento.Situacao == "Encerrado")
                {
                    view.showInfo("Ano exercício já encerrado!");
                    return;
                }

                view.showWaitCursor();

                var contaDeLucros = Cache.ParametroDeSistemaCache.ValorDeParametroAsInt("CONTA_IRPF_LUCROS");
                // A parameter value of 0 is treated as unset and skips the service lookup.
                var conta = contaDeLucros == 0 ? null : IRPFService.ConsultaContaPeloCodigoReduzido(Login.SessionId, contaDeLucros);
                if (conta == null)
                {
                    if (!view.Confirma("A conta de lucros e prejuízos ainda não foi definida. Deseja definir agora?")) return;

                    conta = view.SelecionaContaIRPF(false, true, true);

                    if (conta == null) return;
                    // A selected account with reduced code 0 is rejected with the analytic-account
                    // message.
                    if (conta.CodigoReduzido == 0) throw new Exception("Para esta operação, selecione uma conta analítica!");

                    var parametro = Cache.ParametroDeSistemaCache.Consulta("CONTA_IRPF_LUCROS");
                    // The chosen account is saved only when the parameter already exists in the
                    // cache. Otherwise it is used for this run only and the user will be asked
                    // again next time.
                    if (parametro != null)
                    {
                        parametro.Valor = conta.CodigoReduzido.ToString();

                        var id = Administracao.SalvaParametroDeSistema(Login.SessionId, parametro);

                        // The id and timestamp returned by the save are copied back. CalculaVersao
                        // then updates the cache version to match the changed entry.
                        parametro.Id = id.Id;
                        parametro.TimeStamp = id.TimeStamp;

                        Cache.ParametroDeSistemaCache.CalculaVersao();
                    }
                }

                view.showWaitCursor();

                var lancamento = IRPFService.ConsultaLancamentoParaEncerramentoDeExercicio(Login.SessionId, Ano, encerramento.Encerramento.IdEmpresa);

                view.showDefaultCursor();

                // The entry is opened as editable (false). If the view returns false, the row
                // keeps its current status.
                if (!view.EditaLancamento(lancamento, false)) return;

                // The status is changed locally without fetching the list again. ResetBindings
                // then redraws the grid.
                encerramento.Encerramento.Situacao = "Encerrado";

                Encerramentos.ResetBindings();

            }
            catch (ArgumentOutOfRangeException)
            {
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

        public void ReverteEncerramentoDeExercicio(int indice)
        {
            try
            {
                var encerramento = Encerramentos[indice];

                if (encerramento.Situacao == "Não encerrado")
                {
                    view.showInfo("Ano exercício ainda não encerrado!");
                    return;
                }

                if (!view.Confirma("Confirma a reversão do encerramento?")) return;

                view.showWaitCursor();

                // The local status is changed only after the service call returns without
                // throwing, so a failed reversal leaves the row marked closed.
                IRPFService.ReverteEncerramentoDeExercicio(Login.SessionId, Ano, encerramento.Encerramento.IdEmpresa);

                encerramento.Encerramento.Situacao = "Não encerrado";

                Encerramentos.ResetBindings();
            }
            catch (ArgumentOutOfRangeException)
            {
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

        public void ConsultaLancamento(int indice)
        {
            try
            {
                var encerramento = Encerramentos[indice];

                if (encerramento.Situacao == "Não encerrado")
                {
                    view.showInfo("Ano exercício ainda não encerrado!");
                    return;
                }

                view.showWaitCursor();

                var lancamento = IRPFService.ConsultaLancamentoDeEncerramentoDeExercicio(Login.SessionId, Ano, encerramento.Encerramento.IdEmpresa);

                // A closed row with no stored entry is reported through the general catch.
                if (lancamento == null)
                {
                    throw new Exception("Lançamento não encontrado!");
                }

                // Opened read-only (true), so the result is ignored.
                view.EditaLancamento(lancamento, true);
            }
            catch (ArgumentOutOfRangeException)
            {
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

        public void Atualiza()
        {
            try
            {
                // Accepts years from 50 years ago up to the current year; with current year Y,
                // Y−51 and Y+1 are both rejected and the list stays as it was.
                if (Ano < DateTime.Today.Year - 50 || Ano > DateTime.Today.Year) throw new Exception("Ano incorreto!");

                recuperaEncerramentos();
                carregaEncerramentos();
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

        private void recuperaEncerramentos()
        {
            try
            {
                view.showWaitCursor();

                encerramentos = IRPFService.ListaEncerramentosDeExercicio(Login.SessionId, Ano).ToList();

                view.showDefaultCursor();
            }
            catch (Exception ex)
            {
                // On failure the list is replaced with an empty one, so carregaEncerramentos shows
                // no rows instead of the previous year's data.
                encerramentos = new List<EncerramentoDeExercicioIRPFDTO>();
                view.showMessage(ex);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        private void carregaEncerramentos()
        {
            try
            {
                // List-change events are paused during the bulk reload and replaced by a single
                // ResetBindings afterwards.
                Encerramentos.RaiseListChangedEvents = false;
                Encerramentos.ClearAll();

                foreach (var encerramento in encerramentos)
                {
                    Encerramentos.AddItem(new EncerramentoVM(encerramento));
                }

                Encerramentos.RaiseListChangedEvents = true;

                Encerramentos.ResetBindings();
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
        /// Situacao reads the wrapped DTO each time, so status set on Encerramento appears after
        /// the next ResetBindings.
        /// </summary>
        public class EncerramentoVM : VmBase
        {
            public EncerramentoDeExercicioIRPFDTO Encerramento { get; }
            public string NomeDaEmpresa => Encerramento.NomeDaEmpresa;
            public string Situacao => Encerramento.Situacao;

            public EncerramentoVM(EncerramentoDeExercicioIRPFDTO encerramento)
            {
                Encerramento = encerramento;
            }
        }
    }
}
