/*
 * Keeps an on-screen list of the exports done in this session. Each export builds a DTO dated
 * today with company data taken from the login preferences. It then hands the DTO to a view
 * callback, which does the actual export and says whether it happened. Only confirmed exports are
 * added to Itens, wrapped in an ItemVM that reads its columns straight from the DTO.
 */
using System;
using DataTransfer.DTO;
using Facilities.Caches;
using Facilities.classes;
using Infra.Type;
using SOLLANEX.Interfaces;

namespace SOLLANEX.ViewModels
{
    /// <summary>
    /// Exportação dos lançamentos do IRPF para os sistemas Domínio e Nasajon: lista as exportações feitas na tela
    /// </summary>
    public class ExportacoesIRPFViewModel
    {
        private readonly IExportacoesIRPFView view;

        /// <summary>
        /// Only grows; nothing here removes or reloads items.
        /// </summary>
        public ExtendedBindingList<ItemVM> Itens { get; } = new ExtendedBindingList<ItemVM>();

        public ExportacoesIRPFViewModel(IExportacoesIRPFView view)
        {
            this.view = view;
        }

        public void ExportaParaDominio()
        {
            exporta("Domínio", view.ExportaParaDominio);
        }

        public void ExportaParaNasajon()
        {
            exporta("Nasajon", view.ExportaParaNasajon);
        }

        /// <summary>
        /// Both the start and end dates are today. The company code, branch and user name come from
        /// the "ExportacaoContabilDominio…" preferences whichever system is chosen. Missing numeric
        /// preferences default to 0.
        /// </summary>
        private void exporta(string sistema, Func<ExportacaoIRPFDTO, bool> exportaNaView)
        {
            try
            {
                var hoje = DateTime.Today;
                var exportacao = new ExportacaoIRPFDTO
                {
                    Sistema = sistema,
                    IdEmpresa = Login.GetPreferenciaAsInt("ID_EMPRESA", 0),
                    DataInicial = hoje,
                    DataFinal = hoje,
                    CodigoDaEmpresa = Login.GetPreferenciaAsInt("ExportacaoContabilDominioCodigoDaEmpresa", 0),
                    CodigoDaFilial = Login.GetPreferenciaAsInt("ExportacaoContabilDominioCodigoDaFilial", 0),
                    NomeDoUsuario = Login.GetPreferencia("ExportacaoContabilDominioNomeDoUsuario")
                };
                // False from the view means nothing was exported, so no row is added.
                if (!exportaNaView(exportacao)) { return; }
                Itens.AddItem(new ItemVM(exportacao));
            }
            catch (Exception ex)
            {
                // Any failure, from the preferences or the view callback, is shown to the user and
                // leaves Itens unchanged.
                view.showMessage(ex);
            }
        }

        /// <summary>
        /// A grid row for one export; apart from the timestamp, each property is recomputed from
        /// the DTO on every read.
        /// </summary>
        public class ItemVM
        {
            private readonly ExportacaoIRPFDTO exportacao;

            /// <summary>
            /// Captured once, when the row is created right after the export.
            /// </summary>
            public DateTime DataDeRealizacao { get; } = DateTime.Now;
            public string Sistema { get { return exportacao.Sistema; } }
            /// <summary>
            /// Null when the cache has no company with that id, so the cell stays empty.
            /// </summary>
            public string NomeDaEmpresa { get { return Cache.EmpresaCache.Consulta(exportacao.IdEmpresa)?.Nome; } }
            public string DescricaoDoPeriodo { get { return new BasicPeriodoDTO(exportacao.DataInicial, exportacao.DataFinal).Descricao; } }
            /// <summary>
            /// Counts the entries the export DTO holds when the grid reads the cell.
            /// </summary>
            public int QuantidadeDeLinhas { get { return exportacao.Lancamentos.Count; } }

            public ItemVM(ExportacaoIRPFDTO exportacao)
            {
                this.exportacao = exportacao;
            }
        }
    }
}
