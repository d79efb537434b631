/*
 * Exports the entries of one LCDPRLayoutAlterDataDTO to a legacy binary Excel (.xls) file built
 * with NPOI. Write sets the inherited workbook and sheet fields first, and the helper methods rely
 * on them, so it must run before them. Write then builds a shared set of styles, writes a
 * 13-column header on row 0, and writes one data row per Partida of every Lancamento. Finally it
 * sizes the columns, serialises the workbook to memory and saves the bytes to the given path.
 */
using DataTransfer.DTO;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using System.IO;
using System.Collections.Generic;

namespace SOLLANEX.Writers
{
    public class LCDPRLayoutAlterDataExcelWriter : ExcelUtility.BasicExcelWriter
    {
        public void Write(LCDPRLayoutAlterDataDTO lcdpr, string filename)
        {
            workbook = new HSSFWorkbook();
            sheet = workbook.CreateSheet("Plan1");
            // Gridlines are hidden so the only visible cell lines are the borders from the styles.
            sheet.DisplayGridlines = false;

            int rowIndex = 0;

            Dictionary<string, ICellStyle> styles = createCellStyles();

            // The header takes row 0, and the post-increment makes data rows start at row 1.
            writeColumnHeaders(styles, rowIndex++);

            writeCellValues(lcdpr.Lancamentos, styles, rowIndex);

            // The count of 13 matches the thirteen header columns. It must change if a column is
            // added or removed.
            base.AutoSizeColumns(13);

            MemoryStream stream = new MemoryStream();
            workbook.Write(stream, false);
            workbook.Close();

            // The file is written only after the workbook is fully serialised and closed. An
            // existing file at that path is replaced.
            File.WriteAllBytes(filename, stream.ToArray());
        }

        private Dictionary<string, ICellStyle> createCellStyles()
        {
            // The keys are looked up by literal string in both writer methods. A renamed or
            // missing key throws KeyNotFoundException when the sheet is written. With "#,##0.00",
            // a value of 1234.5 displays with two decimals and thousands grouping, as 1,234.50.
            return new Dictionary<string, ICellStyle>
            {
                { "Data", base.CreateCellStyle(HorizontalAlignment.Center, BorderStyle.Thin, IndexedColors.Grey25Percent.Index, "dd/MM/yyyy") },
                { "TextoLeft", base.CreateCellStyle(HorizontalAlignment.Left, BorderStyle.Thin, IndexedColors.Grey25Percent.Index) },
                { "TextoCenter", base.CreateCellStyle(HorizontalAlignment.Center, BorderStyle.Thin, IndexedColors.Grey25Percent.Index ) },
                { "Int", base.CreateCellStyle(HorizontalAlignment.Center, BorderStyle.Thin, IndexedColors.Grey25Percent.Index, "#") },
                { "Decimal2", base.CreateCellStyle(HorizontalAlignment.Right, BorderStyle.Thin, IndexedColors.Grey25Percent.Index, "#,##0.00") }
            };
        }

        /// <summary>
        /// Each header is written in the same column order as the values in writeCellValues, so
        /// both lists must stay in step.
        /// </summary>
        private void writeColumnHeaders(Dictionary<string, ICellStyle> styles, int rowIndex)
        {
            IRow header = sheet.CreateRow(rowIndex);

            int columnNum = 0;

            base.WriteCellValue("CodLancAutom", header, columnNum++, styles["TextoCenter"]);
            base.WriteCellValue("Conta Débito", header, columnNum++, styles["TextoCenter"]);
            base.WriteCellValue("Conta Crédito", header, columnNum++, styles["TextoCenter"]);
            base.WriteCellValue("Data", header, columnNum++, styles["TextoCenter"]);
            base.WriteCellValue("Valor", header, columnNum++, styles["TextoCenter"]);
            base.WriteCellValue("CodHistórico", header, columnNum++, styles["TextoCenter"]);
            base.WriteCellValue("CompHistórico", header, columnNum++, styles["TextoLeft"]);
            base.WriteCellValue("Centro de custo Débito", header, columnNum++, styles["TextoCenter"]);
            base.WriteCellValue("Centro de custo Crédito", header, columnNum++, styles["TextoCenter"]);
            base.WriteCellValue("Número de Documento", header, columnNum++, styles["TextoCenter"]);
            base.WriteCellValue("Imóvel", header, columnNum++, styles["TextoCenter"]);
            base.WriteCellValue("Tipo de documento", header, columnNum++, styles["TextoCenter"]);
            base.WriteCellValue("CPF", header, columnNum++, styles["TextoLeft"]);
        }

        /// <summary>
        /// The rows are flattened: a Lancamento with three Partidas produces three consecutive
        /// rows, and each repeats the Lancamento's date, history, document number and document
        /// type. For example, lists of 2 and 3 Partidas fill rows 1 to 5. An empty list leaves only
        /// the header row.
        /// </summary>
        private void writeCellValues(List<LCDPRLayoutAlterDataDTO.Lancamento> lancamentos, Dictionary<string, ICellStyle> styles, int rowIndex)
        {
            foreach (var lancamento in lancamentos)
            {
                foreach (var partida in lancamento.Partidas)
                {
                    IRow row = sheet.CreateRow(rowIndex);

                    int columnIndex = 0;

                    // Empty strings fill the columns that have no source value, which keeps the
                    // later values under their headers.
                    base.WriteCellValue(string.Empty, row, columnIndex++, styles["TextoCenter"]);
                    base.WriteCellValue(partida.CodigoDaContaDebito, row, columnIndex++, styles["TextoCenter"]);
                    base.WriteCellValue(partida.CodigoDaContaCredito, row, columnIndex++, styles["TextoCenter"]);
                    base.WriteCellValue(lancamento.DataReferencia, row, columnIndex++, styles["Data"]);
                    base.WriteCellValue(partida.Valor, row, columnIndex++, styles["Decimal2"]);
                    base.WriteCellValue(string.Empty, row, columnIndex++, styles["TextoCenter"]);
                    base.WriteCellValue(lancamento.Historico, row, columnIndex++, styles["TextoLeft"]);
                    base.WriteCellValue(string.Empty, row, columnIndex++, styles["TextoCenter"]);
                    base.WriteCellValue(string.Empty, row, columnIndex++, styles["TextoCenter"]);
                    base.WriteCellValue(lancamento.NumeroDocumento, row, columnIndex++, styles["TextoCenter"]);
                    base.WriteCellValue(partida.IdImovelRural, row, columnIndex++, styles["TextoCenter"]);
                    base.WriteCellValue(lancamento.CodigoDoTipoDeDocumento, row, columnIndex++, styles["Int"]);
                    base.WriteCellValue(partida.CnpjCpfDoParticipante, row, columnIndex++, styles["TextoLeft"]);

                    // rowIndex is a local copy, so only this loop advances it.
                    rowIndex++;
                }
            }
        }
    }
}
