/*
 * Builds an A4 PDF of a general journal (the detail table is titled "DIÁRIO GERAL"). GeraPdf opens
 * the document, writes the entries table, optionally writes an opening term that is then moved to
 * the front, optionally writes a closing term, and closes the document. It then makes a second
 * pass over the finished bytes to stamp "Página n/total" footers. All methods share the base
 * class's writer, document, table and currentFont fields. The footer pass needs the document
 * closed first, and the page reordering must run right after the opening term is written.
 */
using System;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using DataTransfer.DTO;
using Infra.Service;
using PdfUtility;

// ReSharper disable AssignNullToNotNullAttribute
// ReSharper disable PossibleNullReferenceException

namespace SOLLANEX.Builders
{
    public class LivroDiarioIRPFPdfBuilder : BasicPdfWriter
    {
        public static MemoryStream GeraPdf(LivroDiarioIRPFDTO livroDiario)
        {
            var pdf = new LivroDiarioIRPFPdfBuilder();
            pdf.initDocument(PageSize.A4, 20f, 20f, 20f, 20f);
            // Linear page mode is what lets writer.ReorderPages move the opening term to the front
            // later.
            pdf.writer.SetLinearPageMode();
            pdf.document.Open();
            // The details are written first, so an opening term added afterwards lands at the end
            // and has to be moved.
            pdf.montaDetalhes(livroDiario);
            if (livroDiario.IncluirTermosDeAberturaEEncerramento && livroDiario.TermoDeAbertura != null)
            {
                pdf.montaTermoDeAbertura(livroDiario.TermoDeAbertura);
                // This takes the last written page as the opening term, so it must run before
                // anything else is added.
                pdf.reposicionaTermoDeAbertura();
            }
            if (livroDiario.IncluirTermosDeAberturaEEncerramento && livroDiario.TermoDeEncerramento != null)
                pdf.montaTermoDeEncerramento(livroDiario.TermoDeEncerramento);
            pdf.document.Close();
            // Footers are stamped only after Close, because "n/total" needs the final page count.
            return pdf.adicionaRodape();
        }

        /// <summary>
        /// Reads the closed document's bytes from the base stream and stamps each page with its
        /// number at x 297, about the middle of the 595-point A4 width, and y 15, inside the
        /// 20-point bottom margin. It returns the new stream, not the base one.
        /// </summary>
        private MemoryStream adicionaRodape()
        {
            var pdfBody = new PdfReader(base.GetMemoryStream().ToArray());
            var outputStream = new MemoryStream();
            var stamper = new PdfStamper(pdfBody, outputStream);
            var pageCount = pdfBody.NumberOfPages;
            for (var page = 1; page <= pageCount; page++)
            {
                var phrase = new Phrase($"Página {page}/{pageCount}", ARIAL_6_NORMAL);
                // Under-content draws beneath the page's existing content.
                ColumnText.ShowTextAligned(stamper.GetUnderContent(page),
                    Element.ALIGN_CENTER, phrase,
                    x: 297f,
                    y: 15,
                    rotation: 0);
            }
            stamper.Close();
            pdfBody.Close();
            return outputStream;
        }

        /// <summary>
        /// Moves the last written page, the opening term, to position 1 and shifts every other page
        /// down by one.
        /// </summary>
        private void reposicionaTermoDeAbertura()
        {
            // Passing null only returns the number of pages written so far; it reorders nothing.
            var sequenciaOriginal = writer.ReorderPages(null);
            if (sequenciaOriginal == 0) return;
            var novaSequencia = new int[sequenciaOriginal];
            // For 5 pages the order becomes {5, 1, 2, 3, 4}.
            novaSequencia[0] = sequenciaOriginal;
            for (var i = 1; i < sequenciaOriginal; i++)
                novaSequencia[i] = i;
            writer.ReorderPages(novaSequencia);
        }

        private void montaTermoDeAbertura(string termoDeAbertura)
        {
            document.NewPage();
            if (termoDeAbertura.Contains("[Páginas]"))
            {
                // Uses the writer's current page number plus one, while the closing term uses the
                // current number unchanged.
                var pagina = writer.CurrentPageNumber + 1;
                // The number is spelled out by the amount converter, with the currency word
                // "REAIS" removed, then lowercased and trimmed.
                var paginaExtenso = new ConversorParaExtenso()
                    .Converte(pagina)
                    .Replace("REAIS", string.Empty)
                    .ToLower()
                    .Trim();
                termoDeAbertura = termoDeAbertura.Replace("[Páginas]", pagina.ToString());
                // The spelled-out placeholder is filled only when "[Páginas]" is also present,
                // because it sits inside this if. Replacing "[Páginas]" first does not alter it,
                // since "[Páginas por Extenso]" does not contain "[Páginas]".
                termoDeAbertura = termoDeAbertura.Replace("[Páginas por Extenso]", paginaExtenso);
            }
            // Splitting only on '\r' leaves '\n' at the start of the following pieces. Trim
            // removes it, and empty pieces become a single space so blank lines still take up
            // height.
            var strings = termoDeAbertura.Split('\r');  
            foreach (var value in strings)
            {
                var paragraph = new Paragraph(string.IsNullOrEmpty(value) ? " " : value.Trim(), ARIAL_8_NORMAL);
                // Lines of 100 characters or more are justified, and shorter ones are centred.
                paragraph.Alignment = paragraph.Content.Length >= 100 ? HORIZONTAL_ALIGN_JUSTIFY : HORIZONTAL_ALIGN_CENTER;
                document.Add(paragraph);
            }
            // Ends the term's page so that it is already written when reposicionaTermoDeAbertura
            // counts and reorders pages.
            document.NewPage();
        }

        /// <summary>
        /// Writes the closing term on its own page. It needs no trailing NewPage because
        /// document.Close ends the page.
        /// </summary>
        private void montaTermoDeEncerramento(string termoDeEncerramento)
        {
            document.NewPage();
            if (termoDeEncerramento.Contains("[Páginas]"))
            {
                var pagina = writer.CurrentPageNumber;
                var paginaExtenso = new ConversorParaExtenso()
                    .Converte(pagina)
                    .Replace("REAIS", string.Empty)
                    .ToLower()
                    .Trim();
                termoDeEncerramento = termoDeEncerramento.Replace("[Páginas]", pagina.ToString());
                termoDeEncerramento = termoDeEncerramento.Replace("[Páginas por Extenso]", paginaExtenso);
            }
            var strings = termoDeEncerramento.Split('\r');
            foreach (var value in strings)
            {
                var paragraph = new Paragraph(string.IsNullOrEmpty(value) ? " " : value.Trim(), ARIAL_8_NORMAL);
                paragraph.Alignment = paragraph.Content.Length >= 100 ? HORIZONTAL_ALIGN_JUSTIFY : HORIZONTAL_ALIGN_CENTER;
                document.Add(paragraph);
            }
        }

        /// <summary>
        /// Builds a single six-column table with relative widths 7/6/19/50/9/9. The table is added
        /// to the document only after every row is in.
        /// </summary>
        private void montaDetalhes(LivroDiarioIRPFDTO livroDiario)
        {
            table = criaTabela(new[] { 7, 6, 19, 50, 9, 9 });
            // The four header rows (title, taxpayer, period and column headings) repeat on every
            // page.
            table.HeaderRows = 4;

            currentFont = ARIAL_6_BOLD;
            table.DefaultCell.Colspan = 6;
            base.AddCell("DIÁRIO GERAL", HORIZONTAL_ALIGN_CENTER);

            currentFont = ARIAL_6_NORMAL;
            table.DefaultCell.Colspan = 6;
            base.AddCell($"Contribuinte: {livroDiario.Cabecalho.NomeDaEmpresa}", HORIZONTAL_ALIGN_LEFT);
            base.AddCell($"Período: De {livroDiario.Cabecalho.DataInicial:dd/MM/yyyy} a {livroDiario.Cabecalho.DataFinal:dd/MM/yyyy}", HORIZONTAL_ALIGN_LEFT);

            currentFont = ARIAL_6_NORMAL;
            // From here on, the column headings and entry rows take one cell each.
            table.DefaultCell.Colspan = 0;

            // Top and bottom borders are enabled only for the column heading row and switched off
            // again right after it.
            table.DefaultCell.EnableBorderSide(Rectangle.TOP_BORDER);
            table.DefaultCell.EnableBorderSide(Rectangle.BOTTOM_BORDER);
            base.AddCell("Data", HORIZONTAL_ALIGN_CENTER);
            base.AddCell("Código", HORIZONTAL_ALIGN_CENTER);
            base.AddCell("Conta", HORIZONTAL_ALIGN_LEFT);
            base.AddCell("Histórico", HORIZONTAL_ALIGN_LEFT);
            base.AddCell("Débito", HORIZONTAL_ALIGN_RIGHT);
            base.AddCell("Crédito", HORIZONTAL_ALIGN_RIGHT);
            table.DefaultCell.DisableBorderSide(Rectangle.TOP_BORDER);
            table.DefaultCell.DisableBorderSide(Rectangle.BOTTOM_BORDER);

            foreach (var movimento in livroDiario.Movimentos)
            {
                currentFont = ARIAL_6_NORMAL;
                // Entry rows are 8 points tall with no bottom padding. Each day's total row below
                // is 16 points tall with 8 points of bottom padding, which leaves a gap between
                // days.
                table.DefaultCell.FixedHeight = 8;
                table.DefaultCell.PaddingBottom = 0;
                foreach (var partida in movimento.Partidas)
                {
                    // The date is repeated on every entry line of the day.
                    base.AddCell(movimento.Data.ToString("dd/MM/yyyy"), HORIZONTAL_ALIGN_CENTER);
                    base.AddCell(partida.CodigoReduzido.ToString(), HORIZONTAL_ALIGN_CENTER);
                    base.AddCell(partida.NomeDaConta, HORIZONTAL_ALIGN_LEFT);
                    base.AddCell(partida.Historico, HORIZONTAL_ALIGN_LEFT);
                    // A null debit or credit leaves an empty cell. The format follows the current
                    // culture, so 1234.5 shows as 1.234,50 under pt-BR.
                    base.AddCell((partida.ValorDebito == null ? string.Empty : partida.ValorDebito.Value.ToString("#,##0.00")), HORIZONTAL_ALIGN_RIGHT);
                    base.AddCell((partida.ValorCredito == null ? string.Empty : partida.ValorCredito.Value.ToString("#,##0.00")), HORIZONTAL_ALIGN_RIGHT);
                }
                currentFont = ARIAL_6_BOLD;
                table.DefaultCell.FixedHeight = 16;
                table.DefaultCell.PaddingBottom = 8;
                base.AddCell(string.Empty, HORIZONTAL_ALIGN_CENTER);
                base.AddCell(string.Empty, HORIZONTAL_ALIGN_CENTER);
                base.AddCell(string.Empty, HORIZONTAL_ALIGN_LEFT);
                base.AddCell("Total do dia", HORIZONTAL_ALIGN_LEFT);
                // The day totals come from the movement itself and are not summed from its entries
                // here.
                base.AddCell(movimento.ValorDebito.ToString("#,##0.00"), HORIZONTAL_ALIGN_RIGHT);
                base.AddCell(movimento.ValorCredito.ToString("#,##0.00"), HORIZONTAL_ALIGN_RIGHT);
            }
            document.Add(table);
        }

        /// <summary>
        /// Creates a full-width table with no visible borders by default. It also resets
        /// currentFont, which is a side effect on shared state.
        /// </summary>
        private PdfPTable criaTabela(int[] largurasDasColunas)
        {
            var t = new PdfPTable(largurasDasColunas.Count()) {
                HeaderRows = 0,
                WidthPercentage = 100,
            };
            t.SetWidths(largurasDasColunas);
            t.DefaultCell.BackgroundColor = BaseColor.White;
            t.DefaultCell.BorderWidth = 0.3f;
            t.DefaultCell.VerticalAlignment = VERTICAL_ALIGN_CENTER;
            t.DefaultCell.HorizontalAlignment = HORIZONTAL_ALIGN_LEFT;
            t.DefaultCell.DisableBorderSide(Rectangle.RIGHT_BORDER);
            t.DefaultCell.DisableBorderSide(Rectangle.LEFT_BORDER);
            t.DefaultCell.DisableBorderSide(Rectangle.TOP_BORDER);
            t.DefaultCell.DisableBorderSide(Rectangle.BOTTOM_BORDER);
            t.SpacingBefore = 4;
            t.DefaultCell.FixedHeight = 8f;
            currentFont = ARIAL_6_NORMAL;
            return t;
        }
    }
}
