/*
 * Declares UI services that switch the wait cursor and show errors and messages.
 */
using System;

namespace GRBase.Interfaces
{
    public interface IViewServices
    {
        void ShowWaitCursor();
        void ShowDefaultCursor();
        void ShowError(Exception exception);
        void ShowInfo(string mensagem);
    }
}
