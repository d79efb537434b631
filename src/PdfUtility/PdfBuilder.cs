/*
 * Renders the visible columns and rows of a grid as a PDF table in memory and returns its bytes.
 * The first rows are full-width and borderless: the application name with the current time, the
 * title, and one row per filter. Next comes one bottom-bordered header cell per column, then each
 * row's formatted values. The header rows repeat on every page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace PdfUtility
{
    /// <summary>
    /// Relatório em PDF das colunas e linhas visíveis de uma grade, com as descrições dos filtros no cabeçalho
    /// </summary>
    public class PdfBuilder : BasicPdfWriter
    {
        // Na ordem dos papéis de GRBase.selecao.FConfiguraImpressao
        private static readonly Rectangle[] papeis = { PageSize.A4, PageSize.A3, PageSize.Letter, PageSize.Legal };

        public static byte[] Build(int tipoDePapel, DataGridView grid, string titulo, Dictionary<string, string> descricoesDosFiltros, string nomeDoAplicativo, bool isPaisagem)
        {
            var colunas = grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            var alinhamentos = colunas.Select(c => isNumerica(c) ? HORIZONTAL_ALIGN_RIGHT : HORIZONTAL_ALIGN_LEFT).ToList();
            var relatorio = new PdfBuilder();
            // tipoDePapel indexes papeis, and landscape rotates the chosen size. Margins are 20
            // points on every side.
            relatorio.initDocument(isPaisagem ? papeis[tipoDePapel].Rotate() : papeis[tipoDePapel], 20, 20, 20, 20);
            relatorio.document.Open();
            // HeaderRows counts the name line, the title line, one line per filter and the
            // column-title row. With two filters, the first five rows repeat on each page.
            relatorio.table = new PdfPTable(colunas.Count) { WidthPercentage = 100, HeaderRows = descricoesDosFiltros.Count + 3 };
            // Relative widths come from the on-screen column widths, and WidthPercentage 100
            // stretches them across the page.
            relatorio.table.SetWidths(colunas.Select(c => (float)c.Width).ToArray());
            // While Colspan covers every column, each AddCell fills a whole table row.
            relatorio.table.DefaultCell.Colspan = colunas.Count;
            relatorio.table.DefaultCell.Border = Rectangle.NO_BORDER;
            relatorio.currentFont = ARIAL_8_NORMAL;
            relatorio.AddCell(nomeDoAplicativo + " - " + DateTime.Now.ToString("dd/MM/yyyy HH:mm"), HORIZONTAL_ALIGN_LEFT);
            relatorio.AddCell(titulo, HORIZONTAL_ALIGN_CENTER);
            foreach (var filtro in descricoesDosFiltros)
                relatorio.AddCell(filtro.Key + filtro.Value, HORIZONTAL_ALIGN_LEFT);
            relatorio.table.DefaultCell.Colspan = 1;
            relatorio.table.DefaultCell.Border = Rectangle.BOTTOM_BORDER;
            relatorio.currentFont = ARIAL_6_BOLD;
            for (var i = 0; i < colunas.Count; i++)
                relatorio.AddCell(colunas[i].HeaderText, alinhamentos[i]);
            relatorio.currentFont = ARIAL_6_NORMAL;
            foreach (DataGridViewRow linha in grid.Rows)
            {
                // The new-row and hidden-row checks sit in the loop condition, so such rows add no
                // cells and the remaining rows stay aligned with the columns.
                for (var i = 0; i < colunas.Count && !linha.IsNewRow && linha.Visible; i++)
                    relatorio.AddCell(linha.Cells[colunas[i].Index].FormattedValue?.ToString(), alinhamentos[i]);
            }
            relatorio.document.Add(relatorio.table);
            relatorio.document.Close();
            return relatorio.GetMemoryStream().ToArray();
        }

        private static bool isNumerica(DataGridViewColumn coluna)
        {
            // Nullable types are unwrapped, so int? and decimal? columns are right-aligned as
            // well. Other numeric types, such as long, stay left-aligned.
            var tipo = coluna.ValueType == null ? null : Nullable.GetUnderlyingType(coluna.ValueType) ?? coluna.ValueType;
            return tipo == typeof(decimal) || tipo == typeof(int) || tipo == typeof(double);
        }
    }
}
