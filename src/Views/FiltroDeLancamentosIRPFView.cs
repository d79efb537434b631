/*
 * A modal dialog that edits a FiltroDeLancamentosIRPFDTO in place: two dates, each with a checkbox
 * saying whether it counts, and a checked list of companies. Load fills the list from the company
 * cache and copies the DTO into the controls. OK validates the dates and writes everything back
 * into the same DTO before closing, so the caller sees the result only through that object; Cancel
 * leaves it unchanged.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DataTransfer.DTO;
using Facilities.Caches;
using GRBase.components;
using GRBase.generico;
using Infra.TypeExtension;

namespace SOLLANEX.Views
{
    /// <summary>
    /// Filtro da lista de lançamentos do IRPF: período (cada data pode ser desconsiderada) e empresas
    /// </summary>
    public class FiltroDeLancamentosIRPFView : GenericFormModal
    {
        /// <summary>
        /// The caller's object, changed only in btOk_Click.
        /// </summary>
        private readonly FiltroDeLancamentosIRPFDTO filtro;
        private CheckBox ckDataInicial;
        private CheckBox ckDataFinal;
        private DateTextBox tbDataInicial;
        private DateTextBox tbDataFinal;
        private CheckedListBox lbEmpresas;

        public FiltroDeLancamentosIRPFView(FiltroDeLancamentosIRPFDTO filtro)
        {
            this.filtro = filtro;
            InitializeComponent();
        }

        public override void AtribuiDataSources()
        {
            lbEmpresas.DataSource = Cache.EmpresaCache.Empresas;
            lbEmpresas.DisplayMember = "Nome";
            // Items follow the cache order, so list index i matches Empresas[i]; a null
            // IdsEmpresas leaves every company unchecked.
            for (int i = 0; i < lbEmpresas.Items.Count; i++)
                lbEmpresas.SetItemChecked(i, filtro.IdsEmpresas?.Contains(Cache.EmpresaCache.Empresas[i].Id) ?? false);
        }

        public override void AtribuiDataBindings()
        {
            ckDataInicial.Checked = filtro.IsConsiderarDataInicial;
            ckDataFinal.Checked = filtro.IsConsiderarDataFinal;
            // Both dates are shown even when their checkbox is off, so an unchecked date still
            // keeps its value.
            tbDataInicial.TextBox.Text = filtro.DataInicial.ToString("dd/MM/yyyy");
            tbDataFinal.TextBox.Text = filtro.DataFinal.ToString("dd/MM/yyyy");
        }

        private void InitializeComponent()
        {
            ckDataInicial = new CheckBox { Name = "ckDataInicial", Text = "Data inicial:", Location = new System.Drawing.Point(12, 12), AutoSize = true };
            ckDataFinal = new CheckBox { Name = "ckDataFinal", Text = "Data final:", Location = new System.Drawing.Point(12, 42), AutoSize = true };
            tbDataInicial = new DateTextBox { Name = "tbDataInicial", Location = new System.Drawing.Point(120, 10) };
            tbDataFinal = new DateTextBox { Name = "tbDataFinal", Location = new System.Drawing.Point(120, 40) };
            lbEmpresas = new CheckedListBox { Name = "lbEmpresas", Location = new System.Drawing.Point(12, 94), Size = new System.Drawing.Size(316, 124), CheckOnClick = true };
            var btOk = new Button { Text = "OK", Location = new System.Drawing.Point(172, 228) };
            var btCancelar = new Button { Text = "Cancelar", Location = new System.Drawing.Point(253, 228), DialogResult = DialogResult.Cancel };
            Controls.Add(new Label { Text = "Empresas:", Location = new System.Drawing.Point(12, 74), AutoSize = true });
            Controls.AddRange(new Control[] { ckDataInicial, tbDataInicial, ckDataFinal, tbDataFinal, lbEmpresas, btOk, btCancelar });
            AcceptButton = btOk;
            CancelButton = btCancelar;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(340, 262);
            Text = "Filtro dos lançamentos";
            btOk.Click += btOk_Click;
            Load += (s, e) => { AtribuiDataSources(); AtribuiDataBindings(); };
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            // The code below treats DateTime.MinValue as an unreadable date.
            var dataInicial = tbDataInicial.TextBox.Text.FormatAndParse();
            var dataFinal = tbDataFinal.TextBox.Text.FormatAndParse();
            // A bad date blocks OK only when its checkbox is on; for example, an unchecked final
            // date with unreadable text passes, and the DTO keeps its previous DataFinal.
            if ((ckDataInicial.Checked && dataInicial == DateTime.MinValue) || (ckDataFinal.Checked && dataFinal == DateTime.MinValue))
            {
                showMessage(new Exception("Data inválida!"));
                return;
            }
            filtro.IsConsiderarDataInicial = ckDataInicial.Checked;
            filtro.IsConsiderarDataFinal = ckDataFinal.Checked;
            if (dataInicial != DateTime.MinValue)
                filtro.DataInicial = dataInicial;
            if (dataFinal != DateTime.MinValue)
                filtro.DataFinal = dataFinal;
            // CheckedItems yields the bound EmpresaDTO objects; with none checked this stores an
            // empty list, not null.
            filtro.IdsEmpresas = lbEmpresas.CheckedItems.Cast<EmpresaDTO>().Select(empresa => empresa.Id).ToList();
            Fecha(true);
        }
    }
}
