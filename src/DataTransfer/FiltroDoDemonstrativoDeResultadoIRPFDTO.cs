/*
 * Holds income statement criteria: year, account level as text, sort order, scope and companies.
 * It also exposes the text of the analytic level and the two sort-order texts for use as choices.
 * Copy and Clone duplicate the criteria, including the company list.
 */
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class FiltroDoDemonstrativoDeResultadoIRPFDTO
    {
        public const string GRAU_ANALITICO = "Analítico";
        public static readonly string[] Ordens = { "Classificação das contas no plano de contas", "Nome das contas" };

        public int Ano { get; set; }
        public string Grau { get; set; }
        public string Ordem { get; set; }
        public string Abrangencia { get; set; }
        public List<int> IdsEmpresas { get; set; }

        public static void Copy(FiltroDoDemonstrativoDeResultadoIRPFDTO origem, FiltroDoDemonstrativoDeResultadoIRPFDTO destino)
        {
            destino.Ano = origem.Ano;
            destino.Grau = origem.Grau;
            destino.Ordem = origem.Ordem;
            destino.Abrangencia = origem.Abrangencia;
            // The copy receives its own list, so editing the clone's companies leaves the
            // original's alone; null is kept.
            destino.IdsEmpresas = origem.IdsEmpresas?.ToList();
        }

        public FiltroDoDemonstrativoDeResultadoIRPFDTO Clone()
        {
            var clone = new FiltroDoDemonstrativoDeResultadoIRPFDTO();
            Copy(this, clone);
            return clone;
        }
    }
}
