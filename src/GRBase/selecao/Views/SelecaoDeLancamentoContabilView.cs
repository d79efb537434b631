/*
 * Modal picker of one accounting entry from a list shown in a GridDeLista. The data source is set
 * on Load, and the static Seleciona opens the dialog and returns the entry chosen, or null. OK or
 * a double-click on a row takes the current row's entry by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DataTransfer.DTO;
using GRBase.components;
using GRBase.generico;

namespace GRBase.selecao.Views
{
    /// <summary>
    /// Seleção de um dos lançamentos da contabilidade gerencial
    /// </summary>
    public class SelecaoDeLancamentoContabilView : GenericFormModal
    {
        private readonly List<LancamentoContabilDTO> lancamentos;
        private GridDeLista grid;

        public LancamentoContabilDTO LancamentoSelecionado { get; private set; }

        /// <summary>
        /// Abre a seleção e devolve o lançamento escolhido, ou null se cancelada
        /// </summary>
        public static LancamentoContabilDTO Seleciona(IWin32Window dono, IEnumerable<LancamentoContabilDTO> lancamentos)
        {
            // The dialog is disposed on return, after LancamentoSelecionado has been read.
            using (var view = new SelecaoDeLancamentoContabilView(lancamentos))
                return view.ShowDialog(dono) == DialogResult.OK ? view.LancamentoSelecionado : null;
        }

        public SelecaoDeLancamentoContabilView(IEnumerable<LancamentoContabilDTO> lancamentos)
        {
            this.lancamentos = lancamentos.ToList();
            InitializeComponent();
        }

        public override void AtribuiDataSources()
        {
            // The grid creates columns named after the DTO properties only once DataSource is set,
            // so they are adjusted afterwards.
            grid.DataSource = lancamentos;
            grid.Columns["IdEmpresa"].Visible = false;
            grid.Columns["Data"].DefaultCellStyle.Format = "dd/MM/yyyy";
            grid.Columns["Valor"].DefaultCellStyle.Format = "N2";
        }

        private void InitializeComponent()
        {
            grid = new GridDeLista { Name = "grid" };
            var btOk = new Button { Text = "OK", Name = "btOk" };
            var btCancelar = new Button { Text = "Cancelar", Name = "btCancelar", DialogResult = DialogResult.Cancel };
            var panelBotoes = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            panelBotoes.Controls.Add(btCancelar);
            panelBotoes.Controls.Add(btOk);
            Controls.Add(grid);
            Controls.Add(panelBotoes);
            AcceptButton = btOk;
            CancelButton = btCancelar;
            ClientSize = new System.Drawing.Size(760, 300);
            Text = "Selecione o lançamento contábil";
            btOk.Click += btOk_Click;
            grid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) btOk_Click(s, e); };
            Load += (s, e) => AtribuiDataSources();
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            // With no current row, OK leaves the dialog open.
            if (grid.CurrentRow == null)
                return;
            // Bound straight to the list, so the row index is also the list index.
            LancamentoSelecionado = lancamentos[grid.CurrentRow.Index];
            Fecha(true);
        }
    }
}
