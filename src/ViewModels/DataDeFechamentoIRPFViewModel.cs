/*
 * Lets the user view and change the system parameter DATA_FECHAMENTO_IRPF as a dd/MM/yyyy date.
 * The constructor refreshes the system parameter cache and loads the stored date. Salva validates
 * the date, writes it into the parameter, saves it through Administracao with the session id,
 * copies the returned Id and TimeStamp back and recalculates the cache version before closing the
 * view. Any exception is shown through the view, and the default cursor is always restored.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Text;
using DataTransfer.DTO;
using Facilities.Caches;
using Facilities.classes;
using GRBase.generico;
using GRBase.viewModel;
using Infra.TypeExtension;
using WebserviceClients.Services;

namespace SOLLANEX.ViewModels
{
    public class DataDeFechamentoIRPFViewModel : VmBase
    {
        private readonly IView view;
        /// <summary>
        /// DateTime.MinValue means no date has been entered and is displayed as an empty string.
        /// </summary>
        private DateTime dataDoFechamento;
        public string DataDoFechamento
        {
            get
            {
                return dataDoFechamento == DateTime.MinValue ? string.Empty : dataDoFechamento.ToString("dd/MM/yyyy");
            }
            set
            {
                // If the new text equals the text already shown, the value is not re-parsed and no
                // change is notified.
                if (string.Equals(DataDoFechamento, value, StringComparison.Ordinal)) return;

                dataDoFechamento = value.FormatAndParse();
                notify(nameof(DataDoFechamento));
            }
        }

        public DataDeFechamentoIRPFViewModel(IView view)
        {
            this.view = view;

            try
            {
                view.showWaitCursor();
                // If loading fails, the date stays unset and the error is shown instead.
                Cache.Atualiza(new List<CacheBase> { Cache.ParametroDeSistemaCache });
                dataDoFechamento = Cache.ParametroDeSistemaCache.ValorDeParametroAsDateTime("DATA_FECHAMENTO_IRPF");
            }
            catch (Exception ex)
            {
                view.showMessage(ex);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        public void Salva()
        {
            try
            {
                view.showWaitCursor();
                valida();

                var parametro = Cache.ParametroDeSistemaCache.Consulta("DATA_FECHAMENTO_IRPF");

                parametro.Valor = dataDoFechamento.ToString("dd/MM/yyyy");

                var id = Administracao.SalvaParametroDeSistema(Login.SessionId, parametro);

                parametro.Id = id.Id;
                parametro.TimeStamp = id.TimeStamp;

                Cache.ParametroDeSistemaCache.CalculaVersao();

                // The view only closes when validation and saving both succeed; an exception skips
                // this call.
                view.Fecha(true);
            }
            catch (Exception ex)
            {
                view.showMessage(ex);
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        private void valida()
        {
            var erros = new StringBuilder();

            if (dataDoFechamento == DateTime.MinValue) erros.AppendLine("Data não informada!");

            if (dataDoFechamento != DateTime.MinValue)
            {
                // Rejects dates earlier than the SqlDateTime minimum (year 1753) and any date
                // after today.
                if (dataDoFechamento < (DateTime)SqlDateTime.MinValue || dataDoFechamento > DateTime.Today)
                {
                    erros.AppendLine("Data inválida!");
                }
            }

            // All collected messages are thrown as one exception, which Salva catches and shows.
            if (erros.Length > 0) throw new Exception(erros.ToString());
        }
    }
}
