/*
 * Builds the main MDI window, whose IRPF menu opens each screen either as a maximized child window
 * or as a modal dialog. The "Janelas" menu lists the open child windows. Initial balances take an
 * extra step: the user picks an active company, its balances are fetched from the service, and the
 * screen opens read-only or editable. Errors in that step are shown in a message box rather than
 * propagated.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Domain.selectable;
using Facilities.Caches;
using Facilities.classes;
using GRBase.selecao.Views;
using Presentation.Infra.Context;
using SOLLANEX.Views;
using WebserviceClients.Services;

namespace SOLLANEX
{
    /// <summary>
    /// Janela principal: abre as telas do módulo IRPF pelo menu
    /// </summary>
    public class PrincipalView : Form
    {
        private MenuStrip menu;
        private ToolStripMenuItem menuIRPF;

        public PrincipalView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            menu = new MenuStrip();
            menuIRPF = new ToolStripMenuItem("IRPF");
            menuIRPF.DropDownItems.Add("Contabilistas", null, (s, e) => abre(new ContabilistasView()));
            menuIRPF.DropDownItems.Add("Plano de contas", null, (s, e) => abre(new PlanoDeContasIRPFView()));
            menuIRPF.DropDownItems.Add("Saldos iniciais", null, (s, e) => abreSaldosIniciais());
            menuIRPF.DropDownItems.Add("Lançamentos", null, (s, e) => abre(new LancamentosIRPFView()));
            menuIRPF.DropDownItems.Add("Lançamentos retroativos", null, (s, e) => abreDialogo(new GeracaoDeLancamentosIRPFRetroativosView()));
            menuIRPF.DropDownItems.Add("Data de fechamento", null, (s, e) => abreDialogo(new DataDeFechamentoIRPFView()));
            menuIRPF.DropDownItems.Add("Encerramento de exercício", null, (s, e) => abreDialogo(new EncerramentoDeExercicioIRPFView()));
            menuIRPF.DropDownItems.Add("Balancete", null, (s, e) => abre(new BalanceteIRPFView()));
            menuIRPF.DropDownItems.Add("Razão", null, (s, e) => abre(new RazaoIRPFView(RazaoIRPFView.FiltroDaUltimaConta())));
            menuIRPF.DropDownItems.Add("Demonstrativo de resultado", null, (s, e) => abre(new DemonstrativoDeResultadoIRPFView()));
            menuIRPF.DropDownItems.Add("Livro diário", null, (s, e) => abre(new LivroDiarioIRPFView()));
            menuIRPF.DropDownItems.Add("Livro razão", null, (s, e) => abre(new LivroRazaoIRPFView()));
            menuIRPF.DropDownItems.Add("Conciliação financeiro x IRPF", null, (s, e) => abre(new ConciliacaoFinanceiroIRPFView()));
            menuIRPF.DropDownItems.Add("LCDPR", null, (s, e) => abre(new LCDPRView()));
            menuIRPF.DropDownItems.Add("Exportações da EFD ICMS/IPI", null, (s, e) => abre(new ExportacoesEFDView()));
            menuIRPF.DropDownItems.Add("Exportação de lançamentos do IRPF", null, (s, e) => abre(new ExportacoesIRPFView()));
            menu.Items.Add(menuIRPF);
            menu.Items.Add(new ToolStripMenuItem("Janelas") { Name = "menuJanelas" });
            MainMenuStrip = menu;
            menu.MdiWindowListItem = (ToolStripMenuItem)menu.Items["menuJanelas"];
            Controls.Add(menu);
            IsMdiContainer = true;
            ClientSize = new System.Drawing.Size(1260, 860);
            WindowState = FormWindowState.Maximized;
            Text = Context.NomeDoAplicativo;
        }

        /// <summary>
        /// The form becomes an MDI child of this window, so it stays inside it and appears in the
        /// "Janelas" list.
        /// </summary>
        private void abre(Form tela)
        {
            tela.MdiParent = this;
            tela.WindowState = FormWindowState.Maximized;
            tela.Show();
        }

        /// <summary>
        /// The using disposes the dialog once ShowDialog returns, whatever the result.
        /// </summary>
        private void abreDialogo(Form dialogo)
        {
            using (dialogo)
                dialogo.ShowDialog(this);
        }

        /// <summary>
        /// Escolhe a empresa e abre os saldos iniciais dela; saldos guardados até a data de fechamento só podem ser consultados
        /// </summary>
        private void abreSaldosIniciais()
        {
            try
            {
                var empresas = new ExtendedSelectableListFactory().Create(Cache.EmpresaCache.EmpresasAtivas);
                using (var selecao = new SelecaoDeItensView("Selecione a empresa", empresas, false))
                {
                    if (selecao.ShowDialog(this) != DialogResult.OK)
                        return;
                    // Runs only after the company choice is confirmed; any other result returns
                    // without calling the service.
                    var container = IRPFService.ConsultaSaldosIniciaisIRPF(Login.SessionId, selecao.ItemSelecionado.Id);
                    // Read-only when the reference date is on or before DATA_FECHAMENTO_IRPF and
                    // at least one balance has a debit or a credit. A company with no stored
                    // values stays editable even inside the closed period.
                    var isModoConsulta = container.DataDeReferencia <= Cache.ParametroDeSistemaCache.ValorDeParametroAsDateTime("DATA_FECHAMENTO_IRPF")
                        && container.SaldosSemHierarquia.Any(s => s.ValorDebito != null || s.ValorCredito != null);
                    using (var view = new SaldosIniciaisIRPFView(container, isModoConsulta))
                        view.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
