/*
 * Builds an A4 ledger PDF in memory from a ledger DTO, with optional opening and closing terms
 * after the ledger table. GeraPdf runs the steps in order on one builder. That builder's writer,
 * document, table and current font come from the base class. The opening term is written after the
 * details and then moved to page one, which needs linear page mode set before the document opens.
 * Once the document is closed, its bytes are read back and every page gets a centered "Página
 * n/total" footer in a new stream.
 */
using System.IO;
using DataTransfer.DTO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using PdfUtility;
using Infra.Service;

namespace SOLLANEX.Builders
{
    public class LivroRazaoIRPFPdfBuilder : BasicPdfWriter
    {
        /// <summary>
        /// Each call builds its own document; each term is written only when the DTO asks for terms
        /// and that term's text is not null.
        /// </summary>
        public static MemoryStream GeraPdf(LivroRazaoIRPFDTO livroRazao)
        {
            var builder = new LivroRazaoIRPFPdfBuilder();
            builder.initDocument(PageSize.A4, 20f, 20f, 20f, 20f);
            // Page reordering in reposicionaTermoDeAbertura requires linear page mode, so it is
            // set before the document opens.
            builder.writer.SetLinearPageMode();
            builder.document.Open();
            builder.montaDetalhes(livroRazao);
            if (livroRazao.IncluirTermosDeAberturaEEncerramento)
            {
                if (livroRazao.TermoDeAbertura != null)
                {
                    builder.montaTermoDeAbertura(livroRazao.TermoDeAbertura);
                    // Runs right after the opening term and before the closing term, while the
                    // opening term is still the last page written.
                    builder.reposicionaTermoDeAbertura();
                }

                if (livroRazao.TermoDeEncerramento != null)
                {
                    builder.montaTermoDeEncerramento(livroRazao.TermoDeEncerramento);
                }
            }

            // Closing the document completes the PDF bytes, and the footer pass reads those bytes,
            // so it must come after this.
            builder.document.Close();
            return builder.adicionaRodape();
        }

        /// <summary>
        /// Second pass over the finished PDF: a PdfStamper copies it into a fresh stream and draws
        /// page numbers, since the total page count is only known once the document is complete.
        /// </summary>
        private MemoryStream adicionaRodape()
        {
            //Cria um PdfReader na memória para central o conteúdo do PDF que já foi gerado
            var reader = new PdfReader(GetMemoryStream().ToArray());

            //Cria um outro MemoryStream para guardar o novo PDF que será criado
            var stream = new MemoryStream();

            //Cria o PdfStamper
            var stamper = new PdfStamper(reader, stream);

            //Recupera o número de páginas do PdfReader
            var totalDePaginas = reader.NumberOfPages;

            for (var i = 1; i <= totalDePaginas; i++)
            {
                var text = new Phrase(string.Format("Página {0}/{1}", i, totalDePaginas), ARIAL_6_NORMAL);
                // Drawn on the under-content layer at x=297, about the middle of a 595-point A4
                // page, 15 points above the bottom; page 2 of 5 reads "Página 2/5".
                ColumnText.ShowTextAligned(stamper.GetUnderContent(i), Element.ALIGN_CENTER, text, 297, 15, 0);
            }

            stamper.Close();
            reader.Close();

            return stream;
        }

        /// <summary>
        /// Moves the last page to the front and shifts every other page back by one.
        /// </summary>
        private void reposicionaTermoDeAbertura()
        {
            //Recupera o número de páginas no writter
            const int newPagePosition = 1;

            // With a null order, ReorderPages only returns the number of pages written so far.
            var totalDePaginas = writer.ReorderPages(null);

            //se não tem página, não necessita
            if (totalDePaginas == 0)
            {
                return;
            }

            //cria o vetor com o número de páginas, adicionando o termo de abertura na posição informada
            var order = new int[totalDePaginas];

            //Na primeira página do documento vai a última página, que contém o termo de abertura
            order[newPagePosition - 1] = totalDePaginas;

            //Reprojeta o restante das páginas no documento, seguindo a ordem original
            for (var i = 1; i < totalDePaginas; i++)
            {
                // For 4 pages the order becomes [4, 1, 2, 3]: the term page first, then the detail
                // pages in their original order.
                order[i] = i;
            }

            writer.ReorderPages(order);
        }

        /// <summary>
        /// Writes the opening term on a page of its own and ends that page, so the term becomes the
        /// last page before it is moved to the front.
        /// </summary>
        private void montaTermoDeAbertura(string termoDeAbertura)
        {
            document.NewPage();

            if (termoDeAbertura.Contains("[Páginas]"))
            {
                // Counts one page beyond the current one: if the details take 3 pages, the term is
                // on page 4 and total is 5, the same number the closing term later reports from
                // its own page.
                int total = writer.CurrentPageNumber + 1;
                // The number is spelled out through the converter, with "REAIS" removed and the
                // result lower-cased.
                string totalPorExtenso = new ConversorParaExtenso().Converte(total).Replace("REAIS", string.Empty).ToLower().Trim();
                termoDeAbertura = termoDeAbertura.Replace("[Páginas]", total.ToString());
                // The spelled-out tag is only replaced inside this branch, so it stays as typed
                // when the text has no plain "[Páginas]"; replacing "[Páginas]" first leaves the
                // longer tag intact.
                termoDeAbertura = termoDeAbertura.Replace("[Páginas por Extenso]", totalPorExtenso);
            }

            // Each carriage-return-separated segment becomes a paragraph; empty segments become a
            // single space, and trimming drops a line feed left over from CRLF breaks.
            foreach(var s in termoDeAbertura.Split('\r'))
            {
                var paragraph = new Paragraph(string.IsNullOrEmpty(s) ? " " : s.Trim(), ARIAL_8_NORMAL);
                // Lines shorter than 100 characters are centered and longer ones justified.
                paragraph.Alignment = paragraph.Content.Length < 100 ? HORIZONTAL_ALIGN_CENTER : HORIZONTAL_ALIGN_JUSTIFY;
                document.Add(paragraph);
            }

            document.NewPage();
        }

        private void montaTermoDeEncerramento(string termoDeEncerramento)
        {
            // When the current page is still empty, as after the opening term's closing page
            // break, this adds no extra page.
            document.NewPage();

            if (termoDeEncerramento.Contains("[Páginas]"))
            {
                // Uses the current page number as the total because the closing term is the last
                // page written.
                int total = writer.CurrentPageNumber;
                string totalPorExtenso = new ConversorParaExtenso().Converte(total).Replace("REAIS", string.Empty).ToLower().Trim();
                termoDeEncerramento = termoDeEncerramento.Replace("[Páginas]", total.ToString());
                termoDeEncerramento = termoDeEncerramento.Replace("[Páginas por Extenso]", totalPorExtenso);
            }

            foreach (var s in termoDeEncerramento.Split('\r'))
            {
                var paragraph = new Paragraph(string.IsNullOrEmpty(s) ? " " : s.Trim(), ARIAL_8_NORMAL);
                paragraph.Alignment = paragraph.Content.Length < 100 ? HORIZONTAL_ALIGN_CENTER : HORIZONTAL_ALIGN_JUSTIFY;
                document.Add(paragraph);
            }
        }

        /// <summary>
        /// Builds one table with the report header, the column titles and, for each account, a bold
        /// title row followed by its entry rows, then adds it to the document in one step.
        /// </summary>
        private void montaDetalhes(LivroRazaoIRPFDTO livroRazao)
        {
            table = criaTabela(new[] { 7, 66, 9, 9, 9 });
            // The first six rows (title, three info lines, a blank line and the column titles)
            // repeat at the top of every page the table spans.
            table.HeaderRows = 6;

            currentFont = ARIAL_6_BOLD;

            // Each following cell spans the whole row, so the title and each info line get a row
            // of their own.
            table.DefaultCell.Colspan = 6;
            AddCell("RAZÃO", HORIZONTAL_ALIGN_CENTER);

            currentFont = ARIAL_6_NORMAL;

            table.DefaultCell.Colspan = 6;
            AddCell(string.Format("Contribuinte: {0}", livroRazao.Cabecalho.NomeDaEmpresa), HORIZONTAL_ALIGN_LEFT);
            AddCell(string.Format("Contas: {0}", livroRazao.Cabecalho.NomeDaConta), HORIZONTAL_ALIGN_LEFT);
            AddCell(string.Format("Período: De {0:dd/MM/yyyy} a {1:dd/MM/yyyy}", livroRazao.Cabecalho.DataInicial, livroRazao.Cabecalho.DataFinal), HORIZONTAL_ALIGN_LEFT);
            AddCell(" ", HORIZONTAL_ALIGN_LEFT);

            table.DefaultCell.Colspan = 0;
            // Top and bottom borders are on only for the column-title row and are switched off
            // again for the body.
            table.DefaultCell.EnableBorderSide(Rectangle.TOP_BORDER);
            table.DefaultCell.EnableBorderSide(Rectangle.BOTTOM_BORDER);
            AddCell("Data", HORIZONTAL_ALIGN_CENTER);
            AddCell("Histórico", HORIZONTAL_ALIGN_LEFT);
            AddCell("Débito", HORIZONTAL_ALIGN_RIGHT);
            AddCell("Crédito", HORIZONTAL_ALIGN_RIGHT);
            AddCell("Saldo", HORIZONTAL_ALIGN_RIGHT);
            table.DefaultCell.DisableBorderSide(Rectangle.TOP_BORDER);
            table.DefaultCell.DisableBorderSide(Rectangle.BOTTOM_BORDER);

            foreach (var razao in livroRazao.Razoes)
            {
                currentFont = ARIAL_6_BOLD;
                // Account rows are 32 points tall with 24 points of top padding, leaving a gap
                // before each account; entry rows go back to 8 points with no padding.
                table.DefaultCell.FixedHeight = 32;
                table.DefaultCell.PaddingTop = 24;
                AddCell(string.Empty, HORIZONTAL_ALIGN_CENTER);
                AddCell(string.Format("{0} {1} ({2})", razao.Conta.Classificacao, razao.Conta.Nome, razao.Conta.CodigoReduzido), HORIZONTAL_ALIGN_LEFT);
                AddCell(string.Empty, HORIZONTAL_ALIGN_CENTER);
                AddCell(string.Empty, HORIZONTAL_ALIGN_CENTER);
                AddCell(string.Empty, HORIZONTAL_ALIGN_CENTER);
                currentFont = ARIAL_6_NORMAL;
                table.DefaultCell.FixedHeight = 8;
                table.DefaultCell.PaddingTop = 0;

                foreach (var partida in razao.Partidas)
                {
                    // Missing dates and amounts leave the cell blank; amounts use grouping and two
                    // decimals under the current culture, so 1234.5 shows as 1,234.50 or 1.234,50.
                    AddCell(!partida.Data.HasValue ? string.Empty : partida.Data.Value.ToString("dd/MM/yyyy"), HORIZONTAL_ALIGN_CENTER);
                    AddCell(partida.Historico, HORIZONTAL_ALIGN_LEFT);
                    AddCell(!partida.ValorDebito.HasValue ? string.Empty : partida.ValorDebito.Value.ToString("#,##0.00"), HORIZONTAL_ALIGN_RIGHT);
                    AddCell(!partida.ValorCredito.HasValue ? string.Empty : partida.ValorCredito.Value.ToString("#,##0.00"), HORIZONTAL_ALIGN_RIGHT);
                    AddCell(!partida.ValorSaldo.HasValue ? string.Empty : partida.ValorSaldo.Value.ToString("#,##0.00"), HORIZONTAL_ALIGN_RIGHT);
                }
            }

            document.Add(table);
        }

        /// <summary>
        /// Creates a full-width table with borderless, white, vertically centered default cells 8
        /// points high, and resets the current font to the normal 6-point face.
        /// </summary>
        private PdfPTable criaTabela(int[] largurasDasColunas)
        {
            var table = new PdfPTable(largurasDasColunas.Length) { HeaderRows = 0, WidthPercentage = 100 };
            // Widths are relative: { 7, 66, 9, 9, 9 } gives the history column 66% of the table
            // width.
            table.SetWidths(largurasDasColunas);

            //Configura a borda das células na tabela
            table.DefaultCell.BackgroundColor = BaseColor.White;
            table.DefaultCell.BorderWidth = 0.3f;
            table.DefaultCell.VerticalAlignment = VERTICAL_ALIGN_CENTER;
            table.DefaultCell.HorizontalAlignment = HORIZONTAL_ALIGN_LEFT;
            //Isso remove a borda do campo
            table.DefaultCell.DisableBorderSide(Rectangle.LEFT_BORDER);
            table.DefaultCell.DisableBorderSide(Rectangle.TOP_BORDER);
            table.DefaultCell.DisableBorderSide(Rectangle.RIGHT_BORDER);
            table.DefaultCell.DisableBorderSide(Rectangle.BOTTOM_BORDER);
            //Isso fixa o espaçamento antes da Tabela
            table.SpacingBefore = 4f;
            //Isso coloca o tamanho do campo
            table.DefaultCell.FixedHeight = 8;

            //Isso coloca a Fonte default que você escolher
            currentFont = ARIAL_6_NORMAL;

            return table;
        }
    }
}
