/*
 * Builds an SPED EFD ICMS/IPI export request from user input, sends it to the server, and saves
 * the returned lines to a file the user picks. The injected ExportacaoEFDDTO holds the whole
 * request, and the bound properties read and write it directly. The state registration list, the
 * selected registration and its company are loaded on first read and cached, and changing
 * IdInscricaoEstadual clears those caches. Exporta runs valida first, so a bad request never
 * reaches the server, then posts the DTO, copies the response back into the same instance, and
 * writes its Lancamentos to disk.
 */
using constants = Constants;
using dto = DataTransfer.DTO;
using GRBase.viewModel;
using SOLLANEX.Interfaces;
using service = WebserviceClients.Services.IRPFService;
using vendas = WebserviceClients.Services.Vendas;
using Facilities.classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Facilities.Caches;
using System.IO;
using Infra.TypeExtension;
using WebserviceClients.Rest;

namespace SOLLANEX.ViewModels
{
    public class ExportacaoEFDViewModel : VmBase
    {
        #region Campos

        private readonly IExportacaoEFDView view;
        /// <summary>
        /// Doubles as bound form state and as the request body; Exporta overwrites its fields with
        /// the server response.
        /// </summary>
        private readonly dto.ExportacaoEFDDTO exportacao;
        private List<dto.InscricaoEstadualDTO> inscricoesEstaduais;
        private dto.InscricaoEstadualDTO inscricaoEstadual;
        private dto.EmpresaDTO empresa;

        #endregion

        #region Propriedades

        public List<dto.InscricaoEstadualDTO> InscricoesEstaduais 
        { 
            get
            {
                try
                {
                    // A cache hit returns here, but the finally block below still resets the
                    // cursor.
                    if (this.inscricoesEstaduais != null)
                        return this.inscricoesEstaduais;

                    this.view.showWaitCursor();

                    // Only active registrations that have an EFD profile can be selected.
                    this.inscricoesEstaduais = vendas.ListaInscricoesEstaduais(Login.SessionId).
                        Where(i => i.Ativa && i.PerfilEFD != null).
                        ToList();

                    return this.inscricoesEstaduais;
                }
                catch (Exception ex)
                {
                    // On failure an empty list is returned without caching it, so the next read
                    // calls the service again.
                    this.view.showMessage(ex);
                    return new List<dto.InscricaoEstadualDTO>();
                }
                finally
                {
                    this.view.showDefaultCursor();
                }
            }
        }

        public List<constants.VO.FinalidadeRemessaEFDVO> Finalidades
        {
            get
            {
                return constants.VO.FinalidadeRemessaEFDVO.Finalidades();
            }
        }

        public dto.InscricaoEstadualDTO InscricaoEstadual
        {
            get
            {
                if (this.inscricaoEstadual != null)
                    return this.inscricaoEstadual;

                // A registration id with no match gives null, which is not cached, so every later
                // read searches the list again.
                this.inscricaoEstadual = this.InscricoesEstaduais.FirstOrDefault(
                    i => i.Id == exportacao.IdInscricaoEstadual);

                return this.inscricaoEstadual;
            }
        }

        public dto.EmpresaDTO Empresa
        {
            get
            {
                if (this.empresa != null)
                    return this.empresa;

                // When no registration is resolved the company stays null, and the next read tries
                // again.
                this.empresa = this.InscricaoEstadual == null ? null :
                    Cache.EmpresaCache.Consulta(this.inscricaoEstadual.IdEmpresa);

                return this.empresa;
            }
        }

        public int IdInscricaoEstadual
        {
            get
            {
                return this.exportacao.IdInscricaoEstadual;
            }
            set
            {
                if (this.IdInscricaoEstadual == value)
                    return;

                // The caches are cleared before the new id is stored so the getters used below
                // resolve the new registration and not the previous one.
                this.inscricaoEstadual = null;
                this.empresa = null;
                this.exportacao.IdInscricaoEstadual = value;
                // If the id matches no listed registration, IdEmpresa becomes 0 and the number and
                // company name become null.
                this.exportacao.IdEmpresa = this.InscricaoEstadual?.IdEmpresa ?? 0;
                this.exportacao.NumeroInscricaoEstadual = this.InscricaoEstadual?.Numero;
                this.exportacao.RazaoSocialEmpresa = this.Empresa?.RazaoSocial;
                this.notify(() => this.IdInscricaoEstadual);
            }
        }

        #region CodigoFinalidade

        public string CodigoFinalidade
        {
            get
            {
                return this.exportacao.CodigoFinalidade;
            }
            set
            {
                if (string.Equals(this.CodigoFinalidade, value, StringComparison.Ordinal))
                    return;

                this.exportacao.CodigoFinalidade = value;
                this.notify(() => this.CodigoFinalidade);
            }
        }
        #endregion

        #region DataInicial

        public string DataInicial
        {
            get
            {
                // DateTime.MinValue means the date was not entered and is shown as an empty
                // string; otherwise it appears as day/month/year, for example 05/03/2024.
                if (this.exportacao.DataInicial != DateTime.MinValue)
                    return this.exportacao.DataInicial.ToString("dd/MM/yyyy");

                return string.Empty;
            }
            set
            {
                if (string.Equals(this.DataInicial, value, StringComparison.Ordinal))
                    return;

                // The setter compares against the formatted getter value, so retyping the same
                // date raises no notification.
                this.exportacao.DataInicial = MyDate.FormatAndParse(value);
                this.notify(() => this.DataInicial);
            }
        }

        #endregion

        #region DataFinal

        public string DataFinal
        {
            get
            {
                if (this.exportacao.DataFinal != DateTime.MinValue)
                    return this.exportacao.DataFinal.ToString("dd/MM/yyyy");

                return string.Empty;
            }
            set
            {
                if (string.Equals(this.DataFinal, value, StringComparison.Ordinal))
                    return;

                this.exportacao.DataFinal = MyDate.FormatAndParse(value);
                this.notify(() => this.DataFinal);
            }
        }
        #endregion

        #region IsIncluirBlocoK

        public bool IsIncluirBlocoK
        {
            get
            {
                return this.exportacao.IsIncluirBlocoK;
            }
            set
            {
                if (this.IsIncluirBlocoK == value)
                    return;

                this.exportacao.IsIncluirBlocoK = value;
                this.notify(() => this.IsIncluirBlocoK);
            }
        }
        #endregion
        #endregion

        #region Construtores

        public ExportacaoEFDViewModel(IExportacaoEFDView view,
            dto.ExportacaoEFDDTO exportacao)
        {
            this.view = view;
            this.exportacao = exportacao;
        }

        #endregion

        #region Métodos Públicos

        #region Exporta
        public void Exporta()
        {
            try
            {
                this.valida();

                this.view.showWaitCursor();

                // valida has already thrown if any field was missing, so only complete requests
                // are posted.
                var resp = RestClient.Post<dto.ExportacaoEFDDTO>(
                    "IrpfAPI/SpedEfdIcmsIpi/GeraExportacao", this.exportacao);

                // The response is copied into the existing DTO instead of replacing it, so the
                // view model keeps the same instance it was built with.
                dto.ExportacaoEFDDTO.Copia(resp, this.exportacao);

                // The cursor is reset before the save dialog so the user does not see a wait
                // cursor while choosing a file.
                this.view.showDefaultCursor();

                var arq = this.view.ApresentaSaveDialog();

                // Cancelling the dialog ends the export quietly; the finally block still resets
                // the cursor.
                if (arq == null)
                    return;

                //salva o arquivo
                if (File.Exists(arq))
                    File.Delete(arq);

                // The existing file was deleted first because File.OpenWrite does not truncate, so
                // a shorter new export would otherwise leave old bytes at the end.
                using (var w = File.OpenWrite(arq))
                {
                    // Lines are written in Windows-1252 rather than UTF-8.
                    var sw = new StreamWriter(w, Encoding.GetEncoding(1252));

                    foreach (string l in this.exportacao.Lancamentos)
                        sw.WriteLine(l);

                    // The writer is flushed by hand because it is never disposed; without this
                    // flush, buffered lines would be lost when the stream closes.
                    sw.Flush();
                    w.Flush();

                    w.Close();
                }
                
                this.view.showInfo("Concluído!");

                // Closing with true happens only after a successful write; any exception above
                // skips it and shows the message instead.
                this.view.Fecha(true);
            }
            catch (Exception ex)
            {
                this.view.showMessage(ex);
                return;
            }
            finally
            {
                this.view.showDefaultCursor();
            }
        }
        #endregion

        #region valida
        private void valida()
        {
            // Every failed check adds one line, so the user sees all problems in a single
            // exception message.
            var sb = new StringBuilder();

            if (this.exportacao.IdInscricaoEstadual == 0)
                sb.AppendLine("Inscrição estadual não informada!");

            if (this.exportacao.CodigoFinalidade == null)
                sb.AppendLine("Finalidade não informada!");

            // A date counts as missing only when it still holds DateTime.MinValue.
            if (this.exportacao.DataInicial.Date <= DateTime.MinValue)
                sb.AppendLine("Data inicial não informada!");

            if (this.exportacao.DataFinal.Date <= DateTime.MinValue)
                sb.AppendLine("Data final não informada!");

            if (this.exportacao.DataInicial.Date > this.exportacao.DataFinal.Date)
                sb.AppendLine("Data inicial posterior à data final!");

            // The length check runs only when both dates are set, so a missing date reports only
            // the missing-date message.
            if (this.exportacao.DataInicial.Date > DateTime.MinValue)
            {
                if (this.exportacao.DataFinal.Date > DateTime.MinValue &&
                    MyDate.DiferencaEmDias(this.exportacao.DataInicial, this.exportacao.DataFinal) > 365)
                    sb.AppendLine("Período superior a 365 dias!");
            }

            // The exception text is shown by Exporta's catch block, which also stops the export.
            if (sb.Length > 0)
                throw new Exception(sb.ToString());
        }
        #endregion

        #endregion
    }
}
