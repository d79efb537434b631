/*
 * Backs an editable grid of the IRPF chart of accounts. It fills Detalhes from the ContaIRPF
 * cache, using either every account or only active ones, and filters the rows by TextoBusca.
 * Include, edit, delete, activate, deactivate and import each check a Login.PodeAcessar permission
 * and go through the view's dialogs, IRPFService and the cache. Each action reports exceptions
 * through view.showMessage and restores the default cursor in finally. After a change, the rows
 * are reloaded or reset and IndiceCorrente is set so the view can reselect the affected row. The
 * view model's own PropertyChanged handler ties TextoBusca to a search and MostrarContasInativas
 * to a full reload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DataTransfer.DTO;
using Facilities.Caches;
using Facilities.classes;
using GRBase.viewModel;
using SOLLANEX.Interfaces;
using Infra.Type;
using Presentation.Infra.Factory;
using WebserviceClients.Services;

namespace SOLLANEX.ViewModels
{
    public class PlanoDeContasIRPFViewModel : VmBase
    { 
        private readonly IPlanoDeContasIRPFView view;

        /// <summary>
        /// Backing value for MaiorGrau. It is filled on the first read and then kept for the life
        /// of the view model.
        /// </summary>
        private  int? maiorGrau;
    
        ExtendedBindingList<Detalhe> detalhes;
    
        /// <summary>
        /// True only while CarregaPlanoDeContas is rebuilding the rows, so bindings can tell a
        /// reload from user edits.
        /// </summary>
        private bool carregandoPlanoDeContas;
    
        private bool mostrarContasInativas;
    
        private string textoBusca;
    
        /// <summary>
        /// Row position the view should select after an action. It is set from Detalhes.IndexOf
        /// after include and edit, and kept at the deleted position after delete.
        /// </summary>
        private int indiceCorrente;

        /// <summary>
        /// Deepest grade of the accounting chart, fetched from ContabilidadeGerencial with the
        /// session id on first read. IncluiConta treats accounts at this grade as leaves. An empty
        /// grade list makes Max throw, and IncluiConta reports that through showMessage.
        /// </summary>
        private int MaiorGrau
        {
            get
            {
                if (maiorGrau != null)
                {
                    return maiorGrau.Value;
                }

                var grausDeContasContabeis = ContabilidadeGerencial.ListaGrausDeContasContabeis (Login.SessionId);

                maiorGrau = grausDeContasContabeis.Max(g => g.Grau);

                return maiorGrau.Value;
            }
        }

        public ExtendedBindingList<PlanoDeContasIRPFViewModel.Detalhe> Detalhes
        {
            get { 
                return detalhes;
            }
            set { 
                
                // Equals compares by reference here, so reassigning the same list raises no
                // notification.
                if (Equals(detalhes, value)) 
                {
                    return;
                }
                
                detalhes = value;
                notify (nameof(Detalhes));
            }
        }
        
        public bool CarregandoPlanoDeContas
        {
            get { 
                return carregandoPlanoDeContas;
            }
            set { 
                
                if (carregandoPlanoDeContas == value) 
                {
                    return;
                }
                
                carregandoPlanoDeContas = value;
                notify (nameof(CarregandoPlanoDeContas));
            }
        }
        
        public bool MostrarContasInativas
        {
            get { 
                return mostrarContasInativas;
            }
            set { 
                
                if (mostrarContasInativas == value) 
                {
                    return;
                }
                
                mostrarContasInativas = value;
                notify (nameof(MostrarContasInativas));
            }
        }
        
        public string TextoBusca
        {
            get { 
                return textoBusca;
            }
            set { 
                
                if (string.Equals(textoBusca, value)) 
                {
                    return;
                }
                
                textoBusca = value;
                notify (nameof(TextoBusca));
            }
        }
        
        public int IndiceCorrente
        {
            get { 
                return indiceCorrente;
            }
            set { 
                
                if (indiceCorrente == value) 
                {
                    return;
                }
                
                indiceCorrente = value;
                notify (nameof(IndiceCorrente));
            }
        }

        /// <summary>
        /// Each permission property asks Login.PodeAcessar on every read, so a change in rights is
        /// seen without rebuilding the view model.
        /// </summary>
        public bool IsInclusaoPermitida
        {
            get
            {
                return Login.PodeAcessar (738);
            }
        }
        
        public bool IsAlteracaoPermitida
        {
            get
            {
                return Login.PodeAcessar (739);
            }
        }
        
        public bool IsExclusaoPermitida
        {
            get
            {
                return Login.PodeAcessar (740);
            }
        }
        
        public bool IsImportacaoPermitida
        {
            get
            {
                return Login.PodeAcessar (741);
            }
        }
        
        /// <summary>
        /// Read from the system parameter cache on every access; AtualizaView refreshes that cache.
        /// </summary>
        public bool IsMapeamentoEntreContasVisivel
        {
            get {
                return Cache.ParametroDeSistemaCache.ValorDeParametroAsBool ("MAPEAR_CONTAS_IRPF_PARA_EXPORTACAO");
            }

        }
        
        public PlanoDeContasIRPFViewModel (IPlanoDeContasIRPFView view)
        {
            this.view = view;
            // The list is assigned before the handler is attached, so this notification never
            // reaches viewModel_PropertyChanged.
            Detalhes = new ExtendedBindingList<PlanoDeContasIRPFViewModel.Detalhe>();
            PropertyChanged += viewModel_PropertyChanged;
        }

        /// <summary>
        /// Rebuilds every row from ContaIRPFCache, taking Contas when inactive accounts are shown
        /// and ContasAtivas otherwise. A non-empty TextoBusca is then reapplied to the fresh rows.
        /// </summary>
        public void CarregaPlanoDeContas()
        {
            try
            {
                view.showWaitCursor();

                var contas = MostrarContasInativas ? Cache.ContaIRPFCache.Contas : Cache.ContaIRPFCache.ContasAtivas;

                CarregandoPlanoDeContas = true;
                Detalhes.ClearAll();

                foreach (var conta in contas)
                {
                    Detalhes.AddItem(new Detalhe(conta));
                }

                if (!string.IsNullOrEmpty(TextoBusca))
                {
                    Detalhes.Search(TextoBusca);
                }

                CarregandoPlanoDeContas = false;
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

        /// <summary>
        /// Refreshes system parameters, clears the cached chart grades, reinitialises the IRPF
        /// account cache, refreshes the parameters again and then reloads the rows. Importa relies
        /// on this to show a replaced chart.
        /// </summary>
        public void AtualizaView()
        {
            try
            {
                view.showWaitCursor();

                Cache.Atualiza(new List<CacheBase> {Cache.ParametroDeSistemaCache});

                CacheLocal.GrausDoPlanoDeContas = null;
                Cache.ContaIRPFCache.Reinicia();

                Cache.Atualiza(new List<CacheBase> {Cache.ParametroDeSistemaCache});

                CarregaPlanoDeContas();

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

        /// <summary>
        /// Creates an account relative to the selected row. With no selection, the new account is
        /// top-level with fixed defaults. A selected account above MaiorGrau becomes the parent. A
        /// selected leaf hands over its own parent from ContasSinteticas, so the new account
        /// becomes its sibling. For example, with MaiorGrau 4, selecting a grade 2 account yields a
        /// grade 3 child. Selecting a grade 4 account whose IdContaMae is 12 yields a new grade 4
        /// account under synthetic account 12.
        /// </summary>
        public void IncluiConta(int indice)
        {
            try
            {
                if (!IsInclusaoPermitida)
                {
                    return;
                }
                
                // A negative indice means no selection. An index past the end throws
                // ArgumentOutOfRangeException, which the empty handler below swallows without a
                // message.
                var contaMae = indice < 0 ? null : Detalhes[indice].Conta;
                ContaIRPFDTO contaMaeContabil;

                if (contaMae == null)
                {
                    contaMaeContabil = null;
                }
                else if (contaMae.Grau < MaiorGrau)
                {
                    contaMaeContabil = contaMae;
                }
                else
                {
                    contaMaeContabil = contaMae.IdContaMae.HasValue 
                        ? Cache.ContaIRPFCache.ContasSinteticas.FirstOrDefault (c => c.Id == contaMae.IdContaMae.Value) 
                        : null;
                }
                
                ContaIRPFDTO conta;

                if (contaMaeContabil == null)
                {
                    conta = new ContaIRPFDTO()
                    {
                        Ativa = true,
                        GrupoDoDRE = "NÃO SE APLICA",
                        Natureza = "CREDORA",
                    };
                }
                else
                {
                    // Single throws unless exactly one grade entry matches the parent grade plus
                    // one. The sequence is the parent's highest child sequence plus one, so
                    // children numbered up to 3 give 4.
                    var grauDaConta = CacheLocal.GrausDoPlanoDeContas.Where(g => g.Grau == contaMaeContabil.Grau + 1)
                        .Single();
                    var sequenciaDaConta = Cache.ContaIRPFCache.MaiorSequenciaClassificacao(contaMaeContabil) + 1;
                    conta = new ContaIRPFFactory().Cria(contaMaeContabil, grauDaConta, sequenciaDaConta);
                }
                
                // EditaConta returns false on cancel, and then nothing is added to the cache.
                if (!view.EditaConta(conta))
                {
                    return;
                }

                // After the cache takes the account, the list is rebuilt and the new row is
                // located by Id so the view can select it.
                Cache.ContaIRPFCache.AdicionaConta (conta);
                CarregaPlanoDeContas();
                
                var detalhe = Detalhes.Where (d => d.Conta.Id == conta.Id).FirstOrDefault();
                IndiceCorrente = Detalhes.IndexOf (detalhe);
            }
            catch (ArgumentOutOfRangeException)
            {
                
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

        /// <summary>
        /// Edits a clone, so cancelling the dialog leaves the cached DTO untouched. On confirm, the
        /// edited values are copied back onto the cached instance.
        /// </summary>
        public void AlteraConta(int indice)
        {
            try
            {
                if (!IsAlteracaoPermitida)
                {
                    return;
                }

                var conta = Detalhes[indice].Conta;
                var copia = conta.Clona();

                if (!view.EditaConta(copia))
                {
                    return;
                }

                ContaIRPFDTO.Copia(copia, conta);

                // Editing an account above the cache's deepest grade reloads the whole cache. A
                // leaf edit only recalculates the cache version. The comparison uses
                // ContaIRPFCache.MaiorGrau, not this class's MaiorGrau.
                if (conta.Grau < Cache.ContaIRPFCache.MaiorGrau)
                {
                    Cache.ContaIRPFCache.Carrega();
                }
                else
                {
                    Cache.ContaIRPFCache.CalculaVersao();    
                }

                CarregaPlanoDeContas();
                
                var detalhe = Detalhes.FirstOrDefault (d => d.Conta.Id == conta.Id);
                IndiceCorrente = Detalhes.IndexOf (detalhe);
            }
            catch (ArgumentOutOfRangeException)
            {
                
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

        /// <summary>
        /// Refuses grade 1 accounts. It also refuses accounts whose highest child sequence is above
        /// 0, meaning they have at least one subordinate. After confirmation, it deletes on the
        /// server first, so a service failure leaves the cache and the rows unchanged.
        /// </summary>
        public void ExcluiConta(int indice)
        {
            try
            {
                if (!IsExclusaoPermitida)
                {
                    return;
                }

                var detalhe = Detalhes[indice];
                var conta = detalhe.Conta;

                if (conta.Grau == 1)
                {
                    view.showInfo("Não é possível excluir contas de grau 1!");
                    return;
                }

                if (Cache.ContaIRPFCache.MaiorSequenciaClassificacao(conta) > 0)
                {
                    view.showInfo("Não é possível excluir contas que possuem contas subordinadas!");
                    return;
                }

                if (!view.Confirma("Confirma exclusão?"))
                {
                    return;
                }

                view.showWaitCursor();

                IRPFService.ExcluiContaIRPF(Login.SessionId, conta.Id);
                Cache.ContaIRPFCache.ExcluiConta(conta);
                Detalhes.RemoveItem(detalhe);

                // Keeps the selection at the same position, which now holds the row that followed
                // the deleted one.
                IndiceCorrente = indice;
            }
            catch (ArgumentOutOfRangeException)
            {
                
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

        /// <summary>
        /// Reactivates an inactive account on the server and stores the returned timestamp on the
        /// DTO for later edits. Only that row is refreshed through ResetItem, without a full
        /// reload.
        /// </summary>
        public void AtivaConta(int indice)
        {
            try
            {
                if (!IsAlteracaoPermitida)
                {
                    return;
                }
            
                var conta = Detalhes[indice].Conta;
            
                if (conta.Ativa)
                {
                    view.showInfo("A conta já está ativa!");
                    return;
                }

                view.showWaitCursor();

                var timeStampAtualizado = IRPFService.AlteraSituacaoDeContaIRPF (
                        Login.SessionId,
                        conta.Id,
                        true);
                
                conta.Ativa = true;
                conta.TimeStamp = timeStampAtualizado; 
                
                Cache.ContaIRPFCache.CalculaVersao();
                Detalhes.ResetItem(indice);
            }
            catch (ArgumentOutOfRangeException)
            {
                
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

        /// <summary>
        /// Mirror of AtivaConta. When only active accounts are shown, the deactivated row still
        /// stays in the list, showing Inativa, until the next reload.
        /// </summary>
        public void DesativaConta(int indice)
        {
            try
            {
                if (!IsAlteracaoPermitida)
                {
                    return;
                }
            
                var conta = Detalhes[indice].Conta;
            
                if (!conta.Ativa)
                {
                    view.showInfo("A conta já está inativa!");
                    return;
                }
                
                view.showWaitCursor();

                var timeStampAtualizado = IRPFService.AlteraSituacaoDeContaIRPF (
                        Login.SessionId,
                        conta.Id,
                        false);
                
                conta.Ativa = false;
                conta.TimeStamp = timeStampAtualizado; 
                
                Cache.ContaIRPFCache.CalculaVersao();
                Detalhes.ResetItem(indice);
            }
            catch (ArgumentOutOfRangeException)
            {
                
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

        /// <summary>
        /// After confirmation, the server replaces the current chart with one imported from the
        /// management chart. AtualizaView then reloads the caches and the rows.
        /// </summary>
        public void Importa()
        {
            try
            {
                if (!IsImportacaoPermitida)
                {
                    return;
                }

                if (!view.Confirma ("O plano de contas atual será substituído. Confirma importação?"))
                {
                    return;
                }

                view.showWaitCursor();

                IRPFService.ImportaPlanoDeContasGerencial (Login.SessionId);
                
                AtualizaView();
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

        /// <summary>
        /// A search change filters the existing rows. A change to the inactive-accounts toggle
        /// needs a full reload, because it changes which source list is used.
        /// </summary>
        private void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof (TextoBusca):
                    Detalhes.Search(TextoBusca);
                    break;
                case nameof (MostrarContasInativas):
                    CarregaPlanoDeContas();
                    break;
            }
        }

        /// <summary>
        /// Read-only grid row wrapping one ContaIRPFDTO. GrupoDeOrcamentoAgricola and GrupoDoIRPF
        /// are always null.
        /// </summary>
        public class Detalhe
        {
            public ContaIRPFDTO Conta { get; }

            public int CodigoReduzido => Conta.CodigoReduzido;

            public string Classificacao => Conta.Classificacao;

            /// <summary>
            /// Trims existing leading spaces, then adds four spaces for each grade beyond the
            /// first. A grade 3 account loops for i = 0, 1 and 2 and adds spaces only for 1 and 2,
            /// giving 8 spaces.
            /// </summary>
            public string Nome
            {
                get
                {
                    var nome = Conta.Nome.TrimStart();

                    for (var i = 0; i < Conta.Grau; i++)
                    {
                        nome = i > 0
                            ? "    " + nome
                            : nome;
                    }

                    return nome;
                }
            }

            public string Natureza => Conta.Natureza;

            public string GrupoDeOrcamentoAgricola => null;

            public string GrupoDoDRE => Conta.GrupoDoDRE;

            public string GrupoDoIRPF => null;

            public string Situacao => Conta.Ativa ? "Ativa" : "Inativa";

            public string ClassificacaoDestino => Conta.ClassificacaoDestino;

            public Detalhe(ContaIRPFDTO conta)
            {
                Conta = conta;
            }
        }
    }
}
