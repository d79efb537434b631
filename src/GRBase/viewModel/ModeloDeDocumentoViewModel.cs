/*
 * Holds a document-template DTO for an edit dialog, exposing its name and text for binding and
 * writing text edits straight into that DTO. Salva sends the whole DTO to the Ferramentas service
 * with the current session id, copies the returned Id and TimeStamp back into it, and then closes
 * the view with true. Any exception is shown through the view instead of propagating, and the
 * cursor is restored whether or not the save succeeded.
 */
using System;
using DataTransfer.DTO;
using Facilities.classes;
using GRBase.generico;
using WebserviceClients.Services;

namespace GRBase.viewModel
{
    /// <summary>
    /// Edição do texto de um modelo de documento (termos de abertura e encerramento dos livros)
    /// </summary>
    public class ModeloDeDocumentoViewModel : VmBase
    {
        private readonly IView view;
        private readonly ModeloDeDocumentoDTO modelo;

        public bool IsModoConsulta { get; }
        public string Nome => modelo.Nome;

        public string Texto
        {
            get => modelo.Texto;
            set
            {
                // Returning on an equal value means no PropertyChanged is raised when a bound
                // control writes back text that has not changed.
                if (string.Equals(Texto, value))
                    return;
                modelo.Texto = value;
                notify(nameof(Texto));
            }
        }

        public ModeloDeDocumentoViewModel(IView view, ModeloDeDocumentoDTO modelo, bool isModoConsulta)
        {
            this.view = view;
            this.modelo = modelo;
            IsModoConsulta = isModoConsulta;
        }

        public void Salva()
        {
            try
            {
                view.showWaitCursor();
                var id = Ferramentas.SalvaModeloDeDocumento(Login.SessionId, modelo);
                // The returned Id and TimeStamp are stored on the DTO the constructor received, so
                // the caller that passed it in can read the saved identity after the dialog
                // closes.
                modelo.Id = id.Id;
                modelo.TimeStamp = id.TimeStamp;
                // This line is reached only when the save did not throw, so on failure the dialog
                // stays open with the user's text intact.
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
    }
}
