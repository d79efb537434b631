// Substituto (stand-in) do servidor do ERP: exportações da EFD ICMS/IPI e dos lançamentos do IRPF (Domínio e Nasajon).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DataTransfer.DTO;

namespace Servidor
{
    public partial class Vendas : Servico
    {
        public InscricaoEstadualDTO[] ListaInscricoesEstaduais(string sessionId)
        {
            return Banco.InscricoesEstaduais.ToArray();
        }
    }

    public partial class IRPFService : Servico
    {
        /// <summary>
        /// Leiaute do substituto: uma linha por partida "data;conta débito;conta crédito;valor;documento;histórico",
        /// com a classificação de destino das contas quando MAPEAR_CONTAS_IRPF_PARA_EXPORTACAO = S, senão o código reduzido;
        /// no Domínio, antes, o cabeçalho "código da empresa;código da filial;usuário"
        /// </summary>
        public ExportacaoIRPFDTO ExportaLancamentos(string sessionId, ExportacaoIRPFDTO exportacao)
        {
            if (!Banco.Empresas.Any(e => e.Id == exportacao.IdEmpresa))
                throw new Exception("Empresa não informada!");
            var linhas = Banco.Partidas(new[] { exportacao.IdEmpresa }, exportacao.DataInicial, exportacao.DataFinal)
                .OrderBy(p => p.Lancamento.DataReferencia).ThenBy(p => p.Lancamento.Id)
                .Select(p => string.Join(";", p.Lancamento.DataReferencia.ToString("dd/MM/yyyy"),
                    p.Partida.ValorDebito > 0 ? Banco.CodigoDeExportacao(p.Partida.IdContaIRPF) : "",
                    p.Partida.ValorCredito > 0 ? Banco.CodigoDeExportacao(p.Partida.IdContaIRPF) : "",
                    (p.Partida.ValorDebito ?? p.Partida.ValorCredito ?? 0).ToString("0.00", new CultureInfo("pt-BR")),
                    p.Lancamento.NumeroDocumento, p.Lancamento.Historico));
            var cabecalho = exportacao.Sistema == "Domínio"
                ? new[] { string.Join(";", exportacao.CodigoDaEmpresa, exportacao.CodigoDaFilial, exportacao.NomeDoUsuario) }
                : new string[0];
            exportacao.Lancamentos = cabecalho.Concat(linhas).ToList();
            return exportacao;
        }
    }

    /// <summary>
    /// Rotas REST da EFD ICMS/IPI. A EFD completa exige o cadastro de notas fiscais, que este substituto não tem:
    /// o arquivo traz o registro 0000, a abertura e o encerramento de cada bloco sem dados (o bloco K só quando pedido)
    /// e o bloco 9 com as quantidades contadas das linhas escritas
    /// </summary>
    public partial class IrpfAPI : Servico
    {
        [Rota("IrpfAPI/SpedEfdIcmsIpi/GeraExportacao")]
        public ExportacaoEFDDTO GeraExportacao(ExportacaoEFDDTO exportacao)
        {
            var inscricao = Banco.InscricoesEstaduais.FirstOrDefault(i => i.Id == exportacao.IdInscricaoEstadual)
                ?? throw new Exception("Inscrição estadual não encontrada!");
            var empresa = Banco.Empresas.First(e => e.Id == inscricao.IdEmpresa);
            exportacao.Id = Banco.ProximoId(Banco.ExportacoesEFD, e => e.Id);
            exportacao.IdEmpresa = empresa.Id;
            exportacao.RazaoSocialEmpresa = empresa.RazaoSocial;
            exportacao.NumeroInscricaoEstadual = inscricao.Numero;
            exportacao.Lancamentos = linhasDaEFD(exportacao, inscricao, empresa);
            Banco.ExportacoesEFD.Add(new ExportacoesEFDDTO.Item
            {
                Id = exportacao.Id,
                DataDeRealizacao = exportacao.DataDeRealizacao,
                IdEmpresa = exportacao.IdEmpresa,
                IdInscricaoEstadual = exportacao.IdInscricaoEstadual,
                Periodo = new BasicPeriodoDTO(exportacao.DataInicial, exportacao.DataFinal),
                CodigoFinalidade = exportacao.CodigoFinalidade,
                IsIncluirBlocoK = exportacao.IsIncluirBlocoK
            });
            return exportacao;
        }

        /// <summary>
        /// As exportações da empresa (todas, se 0), as mais recentes primeiro
        /// </summary>
        [Rota("IrpfAPI/SpedEfdIcmsIpi/Exportacoes")]
        public ExportacoesEFDDTO Exportacoes(int idEmpresa)
        {
            var itens = Banco.ExportacoesEFD.Where(e => idEmpresa == 0 || e.IdEmpresa == idEmpresa).OrderByDescending(e => e.DataDeRealizacao).ToList();
            foreach (var item in itens)
            {
                item.RazaoSocialEmpresa = Banco.Empresas.FirstOrDefault(e => e.Id == item.IdEmpresa)?.RazaoSocial;
                item.NumeroInscricaoEstadual = Banco.InscricoesEstaduais.FirstOrDefault(i => i.Id == item.IdInscricaoEstadual)?.Numero;
            }
            return new ExportacoesEFDDTO { Itens = itens };
        }

        [Rota("IrpfAPI/SpedEfdIcmsIpi/ExcluiExportacoes")]
        public void ExcluiExportacoes(int[] ids)
        {
            Banco.ExportacoesEFD.RemoveAll(e => ids.Contains(e.Id));
        }

        private static List<string> linhasDaEFD(ExportacaoEFDDTO exportacao, InscricaoEstadualDTO inscricao, EmpresaDTO empresa)
        {
            var isCpf = empresa.CnpjCpf.Length == 11;
            var linhas = new List<string>
            {
                registro("0000", (exportacao.DataInicial.Year - 2006).ToString("000"), exportacao.CodigoFinalidade,
                    exportacao.DataInicial.ToString("ddMMyyyy"), exportacao.DataFinal.ToString("ddMMyyyy"), empresa.RazaoSocial,
                    isCpf ? "" : empresa.CnpjCpf, isCpf ? empresa.CnpjCpf : "", empresa.Endereco?.SiglaDoEstado, inscricao.Numero,
                    empresa.Endereco?.CodigoIbgeDoMunicipio, "", "", inscricao.PerfilEFD, "1")
            };
            foreach (var bloco in new[] { "0", "B", "C", "D", "E", "G", "H", "K", "1" }.Where(b => b != "K" || exportacao.IsIncluirBlocoK))
            {
                linhas.Add(registro(bloco + "001", "1"));
                linhas.Add(registro(bloco + "990", (bloco == "0" ? 3 : 2).ToString()));
            }
            var quantidades = linhas.GroupBy(l => l.Substring(1, 4)).ToDictionary(g => g.Key, g => g.Count());
            foreach (var registroDoBloco9 in new[] { "9001", "9900", "9990", "9999" })
                quantidades[registroDoBloco9] = 1;
            quantidades["9900"] = quantidades.Count;
            linhas.Add(registro("9001", "0"));
            linhas.AddRange(quantidades.Select(q => registro("9900", q.Key, q.Value.ToString())));
            linhas.Add(registro("9990", (quantidades.Count + 3).ToString()));
            linhas.Add(registro("9999", (linhas.Count + 1).ToString()));
            return linhas;
        }

        private static string registro(params string[] campos)
        {
            return "|" + string.Join("|", campos) + "|";
        }
    }
}
