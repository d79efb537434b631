using System;
using System.Windows.Forms;
using Presentation.Infra.Context;
using SOLLANEX.Views;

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
            menuIRPF.DropDownItems.Add("Livro diário", null, (s, e) => abre(new LivroDiarioIRPFView()));
            menuIRPF.DropDownItems.Add("Livro razão", null, (s, e) => abre(new LivroRazaoIRPFView()));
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

        private void abre(Form tela)
        {
            tela.MdiParent = this;
            tela.WindowState = FormWindowState.Maximized;
            tela.Show();
        }
    }
}
