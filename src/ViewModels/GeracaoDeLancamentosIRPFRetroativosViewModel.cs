/*
 * Collects one date, checks it and asks IRPFService to generate retroactive entries from it in a
 * single blocking call. The date lives only in the data field, which is filled by parsing the text
 * bound to DataFormatada. IniciaGeracao runs Valida first, then disables the buttons, shows the
 * waiting message, calls the service and closes the view on success. On any exception, including
 * the one Valida throws with its collected errors, the message and button state are restored so
 * the user can change the date and try again.
 */
using System;
using System.Text;
using DataTransfer.DTO;
using Facilities.classes;
using GRBase.generico;
using GRBase.viewModel;
using Infra.TypeExtension;
using WebserviceClients.Services;

namespace SOLLANEX.ViewModels
{
    public class GeracaoDeLancamentosIRPFRetroativosViewModel : VmBase
    {
        private readonly IView view;
        /// <summary>
        /// Initial text, which the catch in IniciaGeracao restores after a failure.
        /// </summary>
        private string mensagem = "O processo pode levar alguns minutos!";
        private DateTime data;
        private bool isBotoesHabilitados = true;



        public string Mensagem { get { return mensagem; } }

		public string DataFormatada
		{
            get
			{
                // An unset date (DateTime.MinValue) shows as an empty string rather than as a
                // formatted minimum date.
                return data != DateTime.MinValue ? data.ToString("dd/MM/yyyy") : string.Empty;
            }
            set
			{
                // Comparing with the current formatted text skips the reparse and notification
                // when the binding writes back the same text, e.g. "05/03/2015" over an already
                // parsed 05/03/2015.
                if (string.Equals(DataFormatada, value, StringComparison.Ordinal)) return;

                data = value.FormatAndParse();
                notify(nameof(DataFormatada));
            }
        }

        public DateTime Data { get { return data; } }

        public bool IsBotoesHabilitados { get { return isBotoesHabilitados; } }

        public GeracaoDeLancamentosIRPFRetroativosViewModel(IView view)
		{
            this.view = view;
        }

        public void IniciaGeracao()
		{
            try
            {
				// Valida throws before any UI state changes, so a validation failure only shows
				// the messages through the catch.
				Valida();

                mensagem = "Aguarde!";
                isBotoesHabilitados = false;
                notify(nameof(Mensagem));
                notify(nameof(IsBotoesHabilitados));

                view.showWaitCursor();

                // The service call runs on the calling thread while the wait cursor is shown;
                // finally resets the cursor whether or not it fails.
                IRPFService.GeraLancamentosRetroativos(Login.SessionId, data);

                view.showDefaultCursor();
                view.showInfo("Concluído!");
                view.Fecha(true);

            }
            catch (Exception ex)
            {
                view.showMessage(ex);
                mensagem = "O processo pode levar alguns minutos!";
                isBotoesHabilitados = true;
                notify(nameof(Mensagem));
                notify(nameof(IsBotoesHabilitados));
            }
            finally
            {
                view.showDefaultCursor();
            }
        }

        private void Valida()
        {
            var sb = new StringBuilder();

            // Errors are accumulated so that every problem found is reported together in one
            // exception message.
            if (data <= DateTime.MinValue) sb.AppendLine("Data não informada!");

            DateTime dataLimite = new DateTime(2014, 1, 1);

            // The MinValue check keeps an empty date from also being reported as below the limit.
            if (data > DateTime.MinValue && data < dataLimite)
            {
                sb.AppendLine(string.Format("Data abaixo do limite permitido ({0:dd/MM/yyyy})!", dataLimite));
            }

            if (data > DateTime.Today) sb.AppendLine("A data está no futuro!");
            if (sb.Length > 0) throw new Exception(sb.ToString());
        }
    }
}
