/*
 * A modal dialog that edits a FiltroDoDemonstrativoDeResultadoIRPFDTO: year, account level, order,
 * scope and companies. Load fills the lists from the local cache of account levels, the DTO's
 * order list, the LCDPR scope values and the company cache, then selects the DTO's current values.
 * On OK it requires a level, an order, a scope and at least one company, writes them into the same
 * DTO and saves level, order and scope as user preferences.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DataTransfer.DTO;
using Facilities.Caches;
using Facilities.classes;
using GRBase.generico;
using Abrangencias = Constants.Constants.AbrangenciasDoLCDPR;

namespace SOLLANEX.Views
{
    /// <summary>
    /// Filtro do demonstrativo de resultado: ano, grau das contas, ordem, abrangência e empresas
    /// </summary>
    public class FiltroDoDemonstrativoDeResultadoIRPFView : GenericFormModal
    {
        private readonly FiltroDoDemonstrativoDeResultadoIRPFDTO filtro;
        private NumericUpDown nuAno;
        private ComboBox cbGrau;
        private ComboBox cbOrdem;
        private ComboBox cbAbrangencia;
        private CheckedListBox lbEmpresas;

        public FiltroDoDemonstrativoDeResultadoIRPFView(FiltroDoDemonstrativoDeResultadoIRPFDTO filtro)
        {
            this.filtro = filtro;
            InitializeComponent();
        }

        public override void AtribuiDataSources()
        {
            // The deepest level is replaced by GRAU_ANALITICO: levels 1 to 5 give the items "1",
            // "2", "3", "4" and then the analytic entry.
            var maiorGrau = CacheLocal.GrausDeContasContabeisDTO.Max(g => g.Grau);
            cbGrau.Items.AddRange(CacheLocal.GrausDeContasContabeisDTO.Where(g => g.Grau < maiorGrau).Select(g => (object)g.Grau.ToString())
                .Concat(new[] { FiltroDoDemonstrativoDeResultadoIRPFDTO.GRAU_ANALITICO }).ToArray());
            cbOrdem.Items.AddRange(FiltroDoDemonstrativoDeResultadoIRPFDTO.Ordens);
            cbAbrangencia.Items.AddRange(Abrangencias.Valores.ToArray());
            // Companies are added in cache order, which lets btOk_Click map checked index i back
            // to Empresas[i].
            foreach (var empresa in Cache.EmpresaCache.Empresas)
                lbEmpresas.Items.Add(empresa.Nome, filtro.IdsEmpresas?.Contains(empresa.Id) ?? false);
        }

        public override void AtribuiDataBindings()
        {
            // NumericUpDown throws when Value falls outside 2000–2100, so the DTO's year must lie
            // in that range.
            nuAno.Value = filtro.Ano;
            cbGrau.SelectedItem = filtro.Grau;
            cbOrdem.SelectedItem = filtro.Ordem;
            cbAbrangencia.SelectedItem = filtro.Abrangencia;
        }

        private void InitializeComponent()
        {
            nuAno = new NumericUpDown { Name = "nuAno", Minimum = 2000, Maximum = 2100, Location = new System.Drawing.Point(100, 10), Width = 70 };
            cbGrau = new ComboBox { Name = "cbGrau", DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(100, 40), Width = 120 };
            cbOrdem = new ComboBox { Name = "cbOrdem", DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(100, 70), Width = 300 };
            cbAbrangencia = new ComboBox { Name = "cbAbrangencia", DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(100, 100), Width = 120 };
            lbEmpresas = new CheckedListBox { Name = "lbEmpresas", Location = new System.Drawing.Point(12, 150), Size = new System.Drawing.Size(388, 124), CheckOnClick = true };
            var btOk = new Button { Text = "OK", Location = new System.Drawing.Point(244, 284) };
            var btCancelar = new Button { Text = "Cancelar", Location = new System.Drawing.Point(325, 284), DialogResult = DialogResult.Cancel };
            Controls.Add(new Label { Text = "Ano:", Location = new System.Drawing.Point(12, 12), AutoSize = true });
            Controls.Add(new Label { Text = "Grau:", Location = new System.Drawing.Point(12, 42), AutoSize = true });
            Controls.Add(new Label { Text = "Ordem:", Location = new System.Drawing.Point(12, 72), AutoSize = true });
            Controls.Add(new Label { Text = "Abrangência:", Location = new System.Drawing.Point(12, 102), AutoSize = true });
            Controls.Add(new Label { Text = "Empresas:", Location = new System.Drawing.Point(12, 132), AutoSize = true });
            Controls.AddRange(new Control[] { nuAno, cbGrau, cbOrdem, cbAbrangencia, lbEmpresas, btOk, btCancelar });
            AcceptButton = btOk;
            CancelButton = btCancelar;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(412, 318);
            Text = "Filtro do demonstrativo de resultado";
            btOk.Click += btOk_Click;
            Load += (s, e) => { AtribuiDataSources(); AtribuiDataBindings(); };
        }

        /// <summary>
        /// Guarda no filtro o que foi escolhido, e nas preferências o grau, a ordem e a abrangência
        /// </summary>
        private void btOk_Click(object sender, EventArgs e)
        {
            // Any missing choice shows a single message and leaves the DTO unchanged.
            if (lbEmpresas.CheckedIndices.Count == 0 || cbGrau.SelectedItem == null || cbOrdem.SelectedItem == null || cbAbrangencia.SelectedItem == null)
            {
                showMessage(new Exception("Escolha o grau, a ordem, a abrangência e ao menos uma empresa!"));
                return;
            }
            filtro.Ano = (int)nuAno.Value;
            filtro.Grau = (string)cbGrau.SelectedItem;
            filtro.Ordem = (string)cbOrdem.SelectedItem;
            filtro.Abrangencia = (string)cbAbrangencia.SelectedItem;
            // A checked index i becomes the Id of Empresas[i], relying on the fill order from
            // AtribuiDataSources.
            filtro.IdsEmpresas = lbEmpresas.CheckedIndices.Cast<int>().Select(i => Cache.EmpresaCache.Empresas[i].Id).ToList();
            // Only these three values are remembered; year and companies are not stored as
            // preferences.
            Login.SetPreferencia("DemonstrativoDeResultadoIrpfGrau", filtro.Grau);
            Login.SetPreferencia("DemonstrativoDeResultadoIrpfOrdem", filtro.Ordem);
            Login.SetPreferencia("DemonstrativoDeResultadoIrpfAbrangencia", filtro.Abrangencia);
            Fecha(true);
        }
    }
}
