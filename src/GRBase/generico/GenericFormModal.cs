/*
 * Base for modal dialogs: centred on the owner, kept off the taskbar, with no minimise box, plus
 * an empty query-mode hook.
 */
using System.Windows.Forms;

namespace GRBase.generico
{
    /// <summary>
    /// Diálogo modal
    /// </summary>
    public class GenericFormModal : GenericForm
    {
        public GenericFormModal()
        {
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
        }

        public virtual void AplicaModoConsulta() { }
    }
}
