/*
 * Exports the visible columns and rows of a Windows Forms grid to a temporary .xls file and opens
 * it with the program the system associates with it. View builds the header lines: the application
 * name, the title, then one line per filter. escreve fills a new NPOI HSSF workbook through the
 * base class's style and cell helpers. PdfViewer.View then launches the written file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataGridView = System.Windows.Forms.DataGridView;
using DataGridViewColumn = System.Windows.Forms.DataGridViewColumn;
using DataGridViewRow = System.Windows.Forms.DataGridViewRow;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using PdfUtility;

namespace ExcelUtility
{
    /// <summary>
    /// Planilha (.xls) das colunas e linhas visíveis de uma grade, com o título e os filtros no alto; aberta a seguir
    /// </summary>
    public class XlsViewer : BasicExcelWriter
    {
        public static void View(DataGridView grid, string nomeDoAplicativo, string titulo, Dictionary<string, string> filtros)
        {
            var arquivo = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xls");
            // Each filter's key and value are joined with no separator, so any spacing or
            // punctuation must already be part of the key.
            new XlsViewer().escreve(grid, new[] { nomeDoAplicativo, titulo }.Concat(filtros.Select(f => f.Key + f.Value)), arquivo);
            PdfViewer.View(arquivo);
        }

        private void escreve(DataGridView grid, IEnumerable<string> cabecalho, string arquivo)
        {
            workbook = new HSSFWorkbook();
            sheet = workbook.CreateSheet("Plan1");
            var texto = CreateCellStyle(HorizontalAlignment.Left, BorderStyle.None, IndexedColors.Grey25Percent.Index);
            var data = CreateCellStyle(HorizontalAlignment.Center, BorderStyle.None, IndexedColors.Grey25Percent.Index, "dd/MM/yyyy");
            var numero = CreateCellStyle(HorizontalAlignment.Right, BorderStyle.None, IndexedColors.Grey25Percent.Index, "#,##0.00");
            // Header lines take rows 0 upward, and the pre-increments below leave one blank row.
            // With two header lines, the column titles land on row 3 and the data starts on row 4.
            var linha = 0;
            foreach (var descricao in cabecalho)
                WriteCellValue(descricao, sheet.CreateRow(linha++), 0, texto);
            // Columns are taken in display order, not collection order, so the sheet follows the
            // column order shown on screen.
            var colunas = grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            var titulos = sheet.CreateRow(++linha);
            for (var i = 0; i < colunas.Count; i++)
                WriteCellValue(colunas[i].HeaderText, titulos, i, texto);
            foreach (DataGridViewRow linhaDaGrade in grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow && r.Visible))
            {
                var linhaDaPlanilha = sheet.CreateRow(++linha);
                for (var i = 0; i < colunas.Count; i++)
                {
                    // The grid cell is read by the column's own Index, while i is the column's
                    // position in the sheet.
                    var valor = linhaDaGrade.Cells[colunas[i].Index].Value;
                    // Only DateTime gets the date format, and only decimal and double get the
                    // number format. An int is still written as a number, but with the plain text
                    // style.
                    WriteCellValue(valor, linhaDaPlanilha, i, valor is System.DateTime ? data : valor is decimal || valor is double ? numero : texto);
                }
            }
            AutoSizeColumns(colunas.Count);
            // The workbook is written only after every row is built and the columns are
            // auto-sized.
            using (var arquivoXls = File.Create(arquivo))
                workbook.Write(arquivoXls, false);
        }
    }
}
