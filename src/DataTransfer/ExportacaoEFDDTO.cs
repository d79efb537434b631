/*
 * Describes one EFD export run for a company and one of its state registrations. It records the
 * purpose code, the covered date range, whether block K is included, and the exported entries as
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class ExportacaoEFDDTO
    {
        public int Id { get; set; }
        public DateTime DataDeRealizacao { get; set; }
        public int IdEmpresa { get; set; }
        public string RazaoSocialEmpresa { get; set; }
        public int IdInscricaoEstadual { get; set; }
        public string NumeroInscricaoEstadual { get; set; }
        /// <summary>
        /// Meant for codes such as those listed by FinalidadeRemessaEFDVO; nothing here checks that
        /// the value is one of them.
        /// </summary>
        public string CodigoFinalidade { get; set; }
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        public bool IsIncluirBlocoK { get; set; }
        public List<string> Lancamentos { get; set; } = new List<string>();

        public static void Copia(ExportacaoEFDDTO origem, ExportacaoEFDDTO destino)
        {
            destino.Id = origem.Id;
            destino.DataDeRealizacao = origem.DataDeRealizacao;
            destino.IdEmpresa = origem.IdEmpresa;
            destino.RazaoSocialEmpresa = origem.RazaoSocialEmpresa;
            destino.IdInscricaoEstadual = origem.IdInscricaoEstadual;
            destino.NumeroInscricaoEstadual = origem.NumeroInscricaoEstadual;
            destino.CodigoFinalidade = origem.CodigoFinalidade;
            destino.DataInicial = origem.DataInicial;
            destino.DataFinal = origem.DataFinal;
            destino.IsIncluirBlocoK = origem.IsIncluirBlocoK;
            // ToList gives the copy its own list, so adding entries to it leaves the source
            // untouched. A null source list stays null rather than becoming empty.
            destino.Lancamentos = origem.Lancamentos?.ToList();
        }
    }
}
