using System.Collections.ObjectModel;

namespace Presentation.Infra.Collections
{
    /// <summary>
    /// Coleção observável das telas WPF
    /// </summary>
    public class ExtendedObservableCollection<T> : ObservableCollection<T>
    {
        public void AddItem(T item)
        {
            Add(item);
        }
    }
}
