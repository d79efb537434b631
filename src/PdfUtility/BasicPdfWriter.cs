using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace PdfUtility
{
    /// <summary>
    /// Base dos geradores de PDF: documento em memória, tabela corrente e fontes
    /// </summary>
    public class BasicPdfWriter
    {
        protected const int HORIZONTAL_ALIGN_LEFT = Element.ALIGN_LEFT;
        protected const int HORIZONTAL_ALIGN_CENTER = Element.ALIGN_CENTER;
        protected const int HORIZONTAL_ALIGN_RIGHT = Element.ALIGN_RIGHT;
        protected const int HORIZONTAL_ALIGN_JUSTIFY = Element.ALIGN_JUSTIFIED;
        protected const int VERTICAL_ALIGN_CENTER = Element.ALIGN_MIDDLE;

        protected static readonly Font ARIAL_6_NORMAL = FontFactory.GetFont(FontFactory.HELVETICA, 6, Font.NORMAL);
        protected static readonly Font ARIAL_6_BOLD = FontFactory.GetFont(FontFactory.HELVETICA, 6, Font.BOLD);
        protected static readonly Font ARIAL_8_NORMAL = FontFactory.GetFont(FontFactory.HELVETICA, 8, Font.NORMAL);

        private MemoryStream memoryStream;
        protected Document document;
        protected PdfWriter writer;
        protected PdfPTable table;
        protected Font currentFont;

        protected void initDocument(Rectangle pageSize, float marginLeft, float marginRight, float marginTop, float marginBottom)
        {
            document = new Document(pageSize, marginLeft, marginRight, marginTop, marginBottom);
            memoryStream = new MemoryStream();
            writer = PdfWriter.GetInstance(document, memoryStream);
        }

        protected MemoryStream GetMemoryStream()
        {
            return memoryStream;
        }

        /// <summary>
        /// Acrescenta à tabela uma célula com as definições da célula padrão; a altura fixa vale como mínima,
        /// para que o texto que não cabe nela (com os espaçamentos) não deixe de ser escrito
        /// </summary>
        protected void AddCell(string text, int horizontalAlignment)
        {
            var cell = new PdfPCell(table.DefaultCell) { Phrase = new Phrase(text, currentFont), HorizontalAlignment = horizontalAlignment };
            cell.MinimumHeight = cell.FixedHeight;
            cell.FixedHeight = 0;
            table.AddCell(cell);
        }
    }
}
