/*
 * Shows the view model's items in a grid and passes each user action on to that view model, which
 * in turn receives this form so it can call back here to open dialogs and get their results. On
 * load the form binds the grid and filter labels, applies the permission flags, builds one filter
 * menu entry per grid column and restores saved column preferences. Search text is debounced by
 * the designer's 700 ms timer before it reaches the view model. Most grid actions save the first
 * visible row index, call the view model and then scroll back to that row, so the user keeps their
 * place after a reload.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Interop;
using DataTransfer.DTO;
using ExcelUtility;
using Facilities.classes;
using GRBase.generico;
using GRBase.selecao;
using GRBase.selecao.Views;
using SOLLANEX.Interfaces;
using SOLLANEX.ViewModels;
using PdfUtility;
using Presentation.Infra.Context;

namespace SOLLANEX.Views
{
    public partial class LCDPRView : GenericFormChild, ILCDPRView
    {
        /// <summary>
        /// Holds the grid items, the filter state and the permission flags this form reads; it is
        /// created once in the constructor.
        /// </summary>
        private readonly LCDPRViewModel viewModel;

        public LCDPRView()
        {
            InitializeComponent();

            // The view model gets this form so it can call back into the dialog methods below.
            viewModel = new LCDPRViewModel(this);
        }

        public override void AtribuiDataSources()
        {
            // Replaces the designer's bindingSource with the view model's Itens;
            // AutoGenerateColumns is off, so only the designer columns show, matched by
            // DataPropertyName.
            grid.DataSource = viewModel.Itens;
        }

        public override void AtribuiDataBindings()
        {
            // The three filter labels and the visibility of the OK/Cancel filter panel follow
            // view-model properties through data binding.
            lbEmpresas.Text.DataBindings.Add("Text", viewModel, nameof(viewModel.NomesDasEmpresas));
            lbPeriodo.Text.DataBindings.Add("Text", viewModel, nameof(viewModel.DescricaoDoPeriodo));
            lbAbrangencia.Text.DataBindings.Add("Text", viewModel, nameof(viewModel.DescricaoDaAbrangencia));
            panelBotoesDoFiltro.DataBindings.Add("Visible", viewModel, nameof(viewModel.IsBotoesDoFiltroVisiveis));
        }

        public override void AtribuiPermissoes()
        {
            // The flags are copied once, so later changes in the view model are not reflected
            // until this method runs again.
            btAlterar.Enabled = viewModel.IsAlteracaoHabilitada;
            btExcluir.Enabled = viewModel.IsExclusaoHabilitada;
            miExportarParaTextoLayoutRFB.Enabled = viewModel.IsExportacaoHabilitada;
            miVincularClienteFornecedor.Enabled = viewModel.IsVinculacaoDeClienteFornecedorHabilitada;
            miVincularImovelRural.Enabled = viewModel.IsVinculacaoDeImovelRuralHabilitada;
            miAtribuirTipoDeDocumento.Enabled = viewModel.IsAtribuicaoDeTipoDeDocumentoHabilitada;
        }

        public void Exporta(LCDPRDTO livroCaixa)
        {
            // Opens the export window modally; the using block disposes it once it closes.
            using (ExportacaoLCDPRView frm = new ExportacaoLCDPRView(livroCaixa))
            {
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Returns true only when the fiscal entry dialog closes with OK; isModoConsulta is passed
        /// straight to the dialog.
        /// </summary>
        public bool EditaLancamentoFiscal(LancamentoIRPFDTO lancamento, bool isModoConsulta)
        {
            using (Form frm = new LancamentoIRPFView(lancamento, isModoConsulta))
            {
                frm.ShowDialog();

                return frm.DialogResult == DialogResult.OK;
            }
        }

        public LancamentoContabilDTO SelecionaLancamentoContabil(IEnumerable<LancamentoContabilDTO> lancamentos)
        {
            LancamentoContabilDTO lancamento;

            using (SelecaoDeLancamentoContabilView view = new SelecaoDeLancamentoContabilView(lancamentos))
            {
                view.ShowDialog();

                // Cancelling the selection gives null, so callers must handle a null entry.
                lancamento = view.DialogResult == DialogResult.OK
                    ? view.LancamentoSelecionado
                    : null;
            }

            return lancamento;
        }

        public string SelecionaArquivo()
        {
            // Gives null on cancel and throws when GetFileExtension returns null for the chosen
            // name; otherwise it returns the full path.
            if (openDialog.ShowDialog() != DialogResult.OK)
            {
                return null;
            }

            if (FileNameFacilities.GetFileExtension(openDialog.FileName) == null)
            {
                throw new Exception("O formato do arquivo não é válido!");
            }

            return openDialog.FileName;
        }

        public void EditaArquivo(string nomeDoArquivo)
        {
            ArquivoLCDPRView arquivo = new ArquivoLCDPRView(nomeDoArquivo);
            // ArquivoLCDPRView is a WPF window, so its owner is set to this form's native handle
            // to keep it above the form while it is modal.
            WindowInteropHelper helper = new WindowInteropHelper(arquivo);
            helper.Owner = Handle;
            arquivo.ShowDialog();
        }

        public string ApresentaSaveDialog(string defaultFileName)
        {
            // Preselects the suggested name; the result is null when the user cancels.
            saveDialog.FileName = defaultFileName;

            return saveDialog.ShowDialog() == DialogResult.OK ? saveDialog.FileName : null;
        }

        /// <summary>
        /// Sources, bindings and permissions are set before the columns are processed. Each column
        /// becomes a filter menu item whose Tag is its DataPropertyName, with underscores shown as
        /// spaces, for example "Conta_Corrente" becomes "Conta Corrente". Column preferences are
        /// keyed by the type name, the same key used by mnSelecionarColunas_Click.
        /// </summary>
        private void view_Load(object sender, EventArgs e)
        {
            AtribuiDataSources();
            AtribuiDataBindings();
            AtribuiPermissoes();

            foreach (DataGridViewColumn column in grid.Columns)
            {
                var menuItem = btFiltrar.DropDownItems.Add(column.HeaderText.Replace("_", " "));

                menuItem.Tag = column.DataPropertyName;
            }

            DataGridFacilities.WrapColumnHeaders(grid);
            PreferenciasDeColunasCache.AplicaPreferencias(GetType().Name, grid.Columns);

            // The filter buttons for company, period and scope stay fixed, so their close icons
            // are hidden.
            lbEmpresas.CloseIcon.Visible = false;
            lbPeriodo.CloseIcon.Visible = false;
            lbAbrangencia.CloseIcon.Visible = false;
        }

        private void grid_KeyDown(object sender, KeyEventArgs e)
        {
            // These keys match the toolbar tooltips (Del, F2, F5) and call the same handlers with
            // a null EventArgs.
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    btExcluir_Click(btExcluir, null);
                    break;
                case Keys.F2:
                    btAlterar_Click(btAlterar, null);
                    break;
                case Keys.F5:
                    btAtualizar_Click(btAtualizar, null);
                    break;
            }
        }

        private void btAtualizar_Click(object sender, EventArgs e)
        {
            // The view model reloads the rows, so the scroll position is saved here and restored
            // afterwards.
            var currentRowIndex = grid.FirstDisplayedScrollingRowIndex;

            viewModel.Atualiza();

            DataGridFacilities.ScrollToRow(grid, currentRowIndex);
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Stops the timer first so that each pause in typing starts one search.
                timer.Stop();
                showWaitCursor();

                viewModel.TextoParaBusca = tbLocalizar.Text;
            }
            catch (Exception exception)
            {
                showMessage(exception);
            }
            finally
            {
                showDefaultCursor();
            }
        }

        private void tbLocalizar_TextChanged(object sender, EventArgs e)
        {
            // Each change restarts the 700 ms interval, so typing "abc" quickly produces a single
            // tick 700 ms after the last key.
            timer.Stop();
            timer.Start();
        }

        private void tbLocalizar_KeyDown(object sender, KeyEventArgs e)
        {
            // With no rows there is nothing to move to, so the arrow keys are left to the text
            // box.
            if (grid.RowCount == 0)
            {
                return;
            }

            switch (e.KeyCode)
            {
                case Keys.Up:
                    // Moves focus to the grid and replays the arrow key so the selected row moves
                    // while the user is searching.
                    grid.Focus();
                    SendKeys.Send("{UP}");
                    break;
                case Keys.Down:
                    grid.Focus();
                    SendKeys.Send("{DOWN}");
                    break;
            }

            e.Handled = false;
        }

        private void btAplicarFiltro_Click(object sender, EventArgs e)
        {
            viewModel.AplicaFiltro();
        }

        private void btCancelarFiltro_Click(object sender, EventArgs e)
        {
            viewModel.CancelaFiltro();
        }

        private void lbEmpresa_TextClick(object sender, EventArgs e)
        {
            viewModel.SelecionaEmpresas();
        }

        private void lbPeriodo_TextClick(object sender, EventArgs e)
        {
            viewModel.SelecionaPeriodo();
        }

        private void lbAbrangencia_TextClick(object sender, EventArgs e)
        {
            viewModel.SelecionaAbrangencia();
        }

        private void btAlterar_Click(object sender, EventArgs e)
        {
            // Works on all selected row indexes and restores the scroll position after the view
            // model has changed or reloaded the items.
            var currentLine = grid.FirstDisplayedScrollingRowIndex;
            var indexes = DataGridFacilities.SelectedIndexes(grid);

            viewModel.AlteraLancamento(indexes);

            DataGridFacilities.ScrollToRow(grid, currentLine);
        }

        private void btExcluir_Click(object sender, EventArgs e)
        {
            // Unlike the other row actions, this one does not restore the scroll position.
            var selected = DataGridFacilities.SelectedIndexes(grid);
            viewModel.ExcluiLancamento(selected);
        }

        private void btConsultarLancamento_Click(object sender, EventArgs e)
        {
            var currentLine = grid.FirstDisplayedScrollingRowIndex;
            var indexes = DataGridFacilities.SelectedIndexes(grid);

            viewModel.ConsultaLancamentosContabeis(indexes);

            DataGridFacilities.ScrollToRow(grid, currentLine);
        }

        private void grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Ignores which cell was clicked and edits the current selection, the same as F2.
            btAlterar_Click(btAlterar, null);
        }

        private void btFiltrar_DropDownOpening(object sender, EventArgs e)
        {
            // Shows the filter icon (image 0) next to every column whose property currently has an
            // active filter in the view model.
            foreach (ToolStripItem item in btFiltrar.DropDownItems)
            {
                item.Image = viewModel.FiltroAtivado(item.Tag as string) ? imageList.Images[0] : null;
            }
        }

        private void btFiltrar_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The Tag holds the DataPropertyName set in view_Load.
            string propertyName = e.ClickedItem.Tag as string;

            viewModel.Filtra(propertyName);
        }

        private void mnExportarParaExcel_Click(object sender, EventArgs e)
        {
            try
            {
                showWaitCursor();

                // Exports the grid as it is displayed, with the filter descriptions and the form
                // title.
                XlsViewer.View(grid, Context.NomeDoAplicativo, Text, viewModel.DescricoesDosFiltros);
            }
            catch (Exception exception)
            {
                showMessage(exception);
            }
            finally
            {
                showDefaultCursor();
            }
        }

        private void mnExportarParaPdf_Click(object sender, EventArgs e)
        {
            try
            {
                int tipoDePapel;
                bool isPaisagem;

                using (FConfiguraImpressao frm = new FConfiguraImpressao())
                {
                    if (frm.ShowDialog() != DialogResult.OK)
                    {
                        // Returning here still runs the finally block, which resets the cursor
                        // even though the wait cursor was never shown.
                        return;
                    }

                    // The paper type is the combo's index, and landscape is chosen only when the
                    // orientation text equals "Paisagem".
                    tipoDePapel = frm.cbPapel.SelectedIndex;
                    isPaisagem = frm.cbOrientacao.Text == "Paisagem";
                }

                showWaitCursor();

                byte[] content = PdfBuilder.Build(tipoDePapel,
                    grid,
                    "Livro caixa digital do produtor rural",
                    viewModel.DescricoesDosFiltros,
                    Context.NomeDoAplicativo,
                    isPaisagem);
                // The PDF bytes are written to a file first, and that file is then opened for
                // viewing.
                string fileName = FileWriter.Write(content);

                PdfViewer.View(fileName);
            }
            catch (Exception exception)
            {
                showMessage(exception);
            }
            finally
            {
                showDefaultCursor();
            }
        }

        private void miExportarParaTextoLayoutRFB_Click(object sender, EventArgs e)
        {
            viewModel.ExportaLayoutRFB();
        }

        private void mnSelecionarColunas_Click(object sender, EventArgs e)
        {
            // Uses the same type-name key as AplicaPreferencias; on OK the grid is repainted to
            // show the new column set.
            FSelecionaColunas frm = new FSelecionaColunas(GetType().Name, grid.Columns);

            if (frm.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            grid.Refresh();
        }

        private void miVincularClienteFornecedor_Click(object sender, EventArgs e)
        {
            try
            {
                var selected = DataGridFacilities.SelectedIndexes(grid);
                // The view model returns the indexes to reselect. The selection is cleared first,
                // so only those rows end up selected.
                var indexesToSelect = viewModel.VinculaClienteFornecedor(selected);

                grid.ClearSelection();
                DataGridFacilities.SelectRows(grid, indexesToSelect);
            }
            catch (Exception exception)
            {
                showMessage(exception);
            }
        }

        private void miVincularImovelRural_Click(object sender, EventArgs e)
        {
            // The same save-scroll, act and restore pattern as btAlterar_Click, applied to the
            // selected rows.
            var currentLine = grid.FirstDisplayedScrollingRowIndex;
            var selected = DataGridFacilities.SelectedIndexes(grid);

            viewModel.VinculaImovelRural(selected);

            DataGridFacilities.ScrollToRow(grid, currentLine);
        }

        private void miAtribuirTipoDeDocumento_Click(object sender, EventArgs e)
        {
            // Uses the same scroll-preserving pattern for assigning a document type to the
            // selected rows.
            var currentLine = grid.FirstDisplayedScrollingRowIndex;
            var selected = DataGridFacilities.SelectedIndexes(grid);

            viewModel.AtribuiTipoDeDocumento(selected);

            DataGridFacilities.ScrollToRow(grid, currentLine);
        }

        private void miEditarArquivo_Click(object sender, EventArgs e)
        {
            // The view model drives this flow through SelecionaArquivo and EditaArquivo above.
            viewModel.EditaArquivo();
        }

        private void miExportarParaExcelLayoutAlterData_Click(object sender, EventArgs e)
        {
            // Delegates fully to the view model, and this handler adds no error handling of its
            // own.
            viewModel.ExportaLayoutAlterData();
        }
    }
}
