/*
 * Edits the parameters of an IRPF entries export and saves the exported entries to a text file,
 * with all state held in a single ExportacaoIRPFDTO. The bindable properties read and write that
 * DTO directly, and the code, branch and user setters also store each new value as a user
 * preference. Exporta runs valida first, then calls IRPFService.ExportaLancamentos with the
 * session id and passes the result to ExportacaoIRPFDTO.Copia together with the bound DTO. It then
 * asks the view for a file name and writes one line per entry. Every exception, including the
 * joined validation messages, is shown through view.showMessage.
 */
using DataTransfer.DTO;
using Facilities.Caches;
using Facilities.classes;
using GRBase.viewModel;
using SOLLANEX.Interfaces;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using WebserviceClients.Services;

namespace SOLLANEX.ViewModels
{
    public class ExportacaoIRPFDominioViewModel : VmBase
    {
        private readonly IExportacaoIRPFDominioView view;

        private readonly ExportacaoIRPFDTO exportacao;

        // Empresa
        public List<EmpresaDTO> Empresas
        {
            get
            {
                // Rebuilt on every read from the shared company cache, keeping only companies
                // flagged Ativa, ordered by Nome.
                return Cache.EmpresaCache.Empresas.Where(empresa => empresa.Ativa).OrderBy(empresa => empresa.Nome).ToList();
            }
        }
        public int IdEmpresa
        {
            get => exportacao.IdEmpresa;
            set
            {
                if (IdEmpresa == value) { return; }
                exportacao.IdEmpresa = value;
                NotifyChanges(nameof(IdEmpresa));
            }
        }

        public string DataInicial
        {
            // DateTime.MinValue marks an unset date and is shown as an empty string; any other
            // value is shown as dd/MM/yyyy.
            get => exportacao.DataInicial != DateTime.MinValue ? exportacao.DataInicial.ToString("dd/MM/yyyy") : string.Empty;
            set
            {
                // Compares against the formatted text, so typing the same date again raises no
                // notification; MyDate.FormatAndParse then turns the text into the stored
                // DateTime.
                if (DataInicial.Equals(value)) { return; }
                exportacao.DataInicial = MyDate.FormatAndParse(value);
                NotifyChanges(nameof(DataInicial));
            }
        }

        public string DataFinal
        {
            get => exportacao.DataFinal != DateTime.MinValue ? exportacao.DataFinal.ToString("dd/MM/yyyy") : string.Empty;
            set
            {
                if (DataFinal.Equals(value)) { return; }
                exportacao.DataFinal = MyDate.FormatAndParse(value);
                NotifyChanges(nameof(DataFinal));
            }
        }

        public int CodigoDaEmpresa
        {
            get => exportacao.CodigoDaEmpresa;
            set
            {
                if (CodigoDaEmpresa == value) { return; }
                exportacao.CodigoDaEmpresa = value;
                // Stored under a preference key of its own on each real change; this view model
                // only writes the preference and never reads it back.
                Login.SetPreferencia("ExportacaoContabilDominioCodigoDaEmpresa", value);
                NotifyChanges(nameof(CodigoDaEmpresa));
            }
        }

        public int CodigoDaFilial
        {
            get => exportacao.CodigoDaFilial;
            set
            {
                if (CodigoDaFilial == value) { return; }
                exportacao.CodigoDaFilial = value;
                Login.SetPreferencia("ExportacaoContabilDominioCodigoDaFilial", value);
                NotifyChanges(nameof(CodigoDaFilial));
            }
        }

        public string NomeDoUsuario
        {
            get => exportacao.NomeDoUsuario;
            set
            {
                if (string.Equals(NomeDoUsuario, value)) { return; }
                exportacao.NomeDoUsuario = value;
                Login.SetPreferencia("ExportacaoContabilDominioNomeDoUsuario", value);
                NotifyChanges(nameof(NomeDoUsuario));
            }
        }

        /// <summary>
        /// The DTO is the single shared state: the properties, valida and Exporta all read and
        /// write this same instance.
        /// </summary>
        public ExportacaoIRPFDominioViewModel(IExportacaoIRPFDominioView view, ExportacaoIRPFDTO exportacao)
        {
            this.view = view;
            this.exportacao = exportacao;
        }

        public void Exporta()
        {
            try
            {
                // Runs before the wait cursor and the service call, so invalid input never reaches
                // the service.
                valida();
                view.showWaitCursor();
                // The loop below reads exportacao.Lancamentos, so the lines written are whatever
                // this Copia call leaves in the bound DTO.
                ExportacaoIRPFDTO.Copia(IRPFService.ExportaLancamentos(Login.SessionId, exportacao), exportacao);
                view.showDefaultCursor();

                var fileName = view.ApresentaSaveDialog();
                // A null name ends the method without writing anything and without closing the
                // view; the finally block still restores the cursor.
                if (fileName == null) { return; }
                // File.OpenWrite does not truncate an existing file, so without this delete a
                // shorter export would leave old bytes at the end.
                if (File.Exists(fileName)) { File.Delete(fileName); }
                using (var outputFile = File.OpenWrite(fileName))
                using (var outputWrite = new StreamWriter(outputFile, Encoding.GetEncoding(1252)))
                {
                    foreach (var lancamento in exportacao.Lancamentos)
                    {
                        // Each entry becomes one line through its ToString, encoded with code page
                        // 1252 by the writer above.
                        outputWrite.WriteLine(lancamento);
                    }
                    // The writer is flushed first so its buffered text reaches the stream before
                    // the stream itself is flushed.
                    outputWrite.Flush();
                    outputFile.Flush();
                }
                view.showInfo("Concluído!");
                // Reached only after a complete write, so the view closes only on success.
                view.Fecha(true);
            }
            catch (Exception ex)
            {
                // Validation failures arrive here as one exception whose message lists every
                // problem, one per line.
                view.showMessage(ex);
            }
            finally
            {
                // Runs on success, on error and on a cancelled dialog alike, undoing
                // showWaitCursor.
                view.showDefaultCursor();
            }
        }

        private void valida()
        {
            var errors = new StringBuilder();

            // The comparison with DateTime.MinValue holds only for an unset date; each failed
            // check appends a line instead of stopping, so the user sees all problems at once.
            if (exportacao.DataInicial.Date <= DateTime.MinValue) { errors.AppendLine("Data inicial não informada!"); }
            if (exportacao.DataFinal.Date <= DateTime.MinValue) { errors.AppendLine("Data final não informada!"); }
            // Also fires when the initial date is set and the final one is not, because MinValue
            // is earlier than any set date.
            if (exportacao.DataInicial.Date > exportacao.DataFinal.Date) { errors.AppendLine("Data inicial posterior à data final!"); }

            // Revisão 688/1, data de 18/07/2016,
            // ficou definido, que será permitia a exportação para o períoso máximo de um ano
            if (exportacao.DataInicial.Date > DateTime.MinValue)
                if (exportacao.DataFinal.Date > DateTime.MinValue)
                    if (MyDate.DiferencaEmDias(exportacao.DataInicial, exportacao.DataFinal) > 365)
                        errors.AppendLine("Período superior a 365 dias!");

            // Zero counts as not entered; values above 9999999, that is more than seven digits,
            // are rejected as invalid. The branch code below uses the same limits.
            if (exportacao.CodigoDaEmpresa == 0) { errors.AppendLine("Código da empresa não informado!"); }
            if (exportacao.CodigoDaEmpresa > 9999999) { errors.AppendLine("Código da empresa inválido!"); }

            if (exportacao.CodigoDaFilial == 0) { errors.AppendLine("Código da filial não informado!"); }
            if (exportacao.CodigoDaFilial > 9999999) { errors.AppendLine("Código da filial inválido!"); }

            // Null and empty names are rejected; a name made only of spaces passes.
            if (string.IsNullOrEmpty(exportacao.NomeDoUsuario)) { errors.AppendLine("Nome do usuário não informado!"); }

            // Nothing is thrown when every check passes.
            if (errors.Length > 0) { throw new Exception(errors.ToString()); }
        }
    }
}
