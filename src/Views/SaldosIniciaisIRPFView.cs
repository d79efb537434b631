/*
 * Shows a company's initial balance rows in an editable grid with a reference date, all held by a
 * view model that the constructor builds from this form, the container and the consultation flag.
 * On load the grid and fields are bound to that view model, column headers are wrapped, and
 * consultation mode is applied when the view model reports it. Saving is handed to the view model.
 */
using Facilities.classes;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SOLLANEX.Views
{
    public partial class SaldosIniciaisIRPFView : GRBase.generico.GenericFormModal
    {
        private readonly ViewModels.SaldosIniciaisIRPFViewModel viewModel;

        public SaldosIniciaisIRPFView(DataTransfer.DTO.SaldosIniciaisIRPFContainerDTO container, bool isModoConsulta) : base()
        {
            InitializeComponent();
            this.viewModel = new ViewModels.SaldosIniciaisIRPFViewModel(this, container, isModoConsulta);
        }

        public override void AtribuiDataSources()
        {
            // Replaces the designer's binding source as the grid's source; columns still match by
            // DataPropertyName because AutoGenerateColumns is off.
            this.gridSaldos.DataSource = this.viewModel.Detalhes;
        }

        public override void AtribuiDataBindings()
        {
            this.lbNomeDaEmpresa.DataBindings.Add("Text", this.viewModel, nameof(ViewModels.SaldosIniciaisIRPFViewModel.NomeDaEmpresa));
            // Formatting plus OnPropertyChanged pushes each change to DataDeReferencia as it is
            // typed, not only when the box loses focus.
            this.tbDataDeReferencia.TextBox.DataBindings.Add("Text", this.viewModel, nameof(ViewModels.SaldosIniciaisIRPFViewModel.DataDeReferencia), true, DataSourceUpdateMode.OnPropertyChanged);
        }

        public override void AplicaModoConsulta()
        {
            this.AplicaModoConsulta(this);
            this.btCancelar.Text = "Fechar";
            this.btCancelar.Visible = true;
        }

        private void SaldosIniciaisIRPFView_Load(object sender, EventArgs e)
        {
            this.AtribuiDataSources();
            this.AtribuiDataBindings();

            DataGridFacilities.WrapColumnHeaders(this.gridSaldos);

            if (this.viewModel.IsModoConsulta)
                this.AplicaModoConsulta();
        }

        private void gridSaldos_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            gridSaldos.Refresh();
        }

        private void btSalvar_Click(object sender, EventArgs e)
        {
            this.btSalvar.Enabled = false;

            this.viewModel.Salva();

            this.btSalvar.Enabled = true;
        }

        private void gridSaldos_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            // The header row has index -1 and no bound item, so it is skipped above.
            if ((this.gridSaldos.Rows[e.RowIndex].DataBoundItem as SOLLANEX.ViewModels.SaldosIniciaisIRPFViewModel.Detalhe).IsContaSintetica)
            {
                e.CellStyle.Font = Fontes.Bold;
            }
        }

        private void gridSaldos_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            this.showInfo("Informe um valor numérico!");
            // Cancelling keeps the cell in edit, so the non-numeric text is not committed.
            e.Cancel = true;
        }
    }
}
