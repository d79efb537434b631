using System;
using NPOI.SS.UserModel;

namespace ExcelUtility
{
    /// <summary>
    /// Base dos geradores de planilhas (NPOI): pasta, planilha corrente, estilos e valores das células
    /// </summary>
    public class BasicExcelWriter
    {
        protected IWorkbook workbook;
        protected ISheet sheet;

        protected ICellStyle CreateCellStyle(HorizontalAlignment alignment, BorderStyle border, short borderColor, string dataFormat = null)
        {
            var style = workbook.CreateCellStyle();
            style.Alignment = alignment;
            style.BorderTop = style.BorderBottom = style.BorderLeft = style.BorderRight = border;
            style.TopBorderColor = style.BottomBorderColor = style.LeftBorderColor = style.RightBorderColor = borderColor;
            if (dataFormat != null)
                style.DataFormat = workbook.CreateDataFormat().GetFormat(dataFormat);
            return style;
        }

        /// <summary>
        /// Cria a célula com o valor no seu tipo: número, data ou texto; nulo deixa a célula vazia
        /// </summary>
        protected void WriteCellValue(object value, IRow row, int column, ICellStyle style)
        {
            var cell = row.CreateCell(column);
            cell.CellStyle = style;
            switch (value)
            {
                case null:
                    break;
                case DateTime data:
                    cell.SetCellValue(data);
                    break;
                case decimal _:
                case int _:
                case double _:
                    cell.SetCellValue(Convert.ToDouble(value));
                    break;
                default:
                    cell.SetCellValue(value.ToString());
                    break;
            }
        }

        protected void AutoSizeColumns(int columnCount)
        {
            for (var i = 0; i < columnCount; i++)
                sheet.AutoSizeColumn(i);
        }
    }
}
