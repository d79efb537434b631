/*
 * Holds the parameters and output lines of an IRPF export: destination system, company id, period,
 * company and branch codes, user name, and the exported entries as strings. Copia copies all of
 * them onto an existing instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class ExportacaoIRPFDTO
    {
        /// <summary>
        /// Sistema de destino, que define o leiaute: "Domínio" ou "Nasajon"
        /// </summary>
        public string Sistema { get; set; }
        public int IdEmpresa { get; set; }
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        public int CodigoDaEmpresa { get; set; }
        public int CodigoDaFilial { get; set; }
        public string NomeDoUsuario { get; set; }
        public List<string> Lancamentos { get; set; } = new List<string>();

        public static void Copia(ExportacaoIRPFDTO origem, ExportacaoIRPFDTO destino)
        {
            destino.Sistema = origem.Sistema;
            destino.IdEmpresa = origem.IdEmpresa;
            destino.DataInicial = origem.DataInicial;
            destino.DataFinal = origem.DataFinal;
            destino.CodigoDaEmpresa = origem.CodigoDaEmpresa;
            destino.CodigoDaFilial = origem.CodigoDaFilial;
            destino.NomeDoUsuario = origem.NomeDoUsuario;
            // ToList gives destino its own list so the two objects never share entries; null stays
            // null.
            destino.Lancamentos = origem.Lancamentos?.ToList();
        }
    }
}
