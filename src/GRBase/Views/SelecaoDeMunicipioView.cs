/*
 * Builds a WPF dialog in code that lists the server's municipalities sorted by name, with a search
 * box above and OK/Cancel buttons below. Each change to the search text filters the full list
 * again. Confirming sets DialogResult only when an item is selected, and the caller reads
 * MunicipioSelecionado afterwards.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DataTransfer.DTO;
using Facilities.classes;
using WebserviceClients.Services;

namespace GRBase.Views
{
    /// <summary>
    /// Seleção de um município da lista do servidor (janela WPF)
    /// </summary>
    public class SelecaoDeMunicipioView : Window
    {
        private readonly MunicipioDTO[] municipios;
        private readonly TextBox tbBusca = new TextBox { Margin = new Thickness(4) };
        private readonly ListBox lista = new ListBox { Margin = new Thickness(4), DisplayMemberPath = "Nome" };

        public MunicipioDTO MunicipioSelecionado => lista.SelectedItem as MunicipioDTO;

        public SelecaoDeMunicipioView()
        {
            Title = "Selecione o município";
            Width = 360;
            Height = 420;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Loads the list once in the constructor with the current session, so filtering never
            // calls the server.
            municipios = Administracao.ListaMunicipios(Login.SessionId).OrderBy(m => m.Nome).ToArray();
            lista.ItemsSource = municipios;
            var btOk = new Button { Content = "OK", Width = 80, Margin = new Thickness(4), IsDefault = true };
            var btCancelar = new Button { Content = "Cancelar", Width = 80, Margin = new Thickness(4), IsCancel = true };
            var botoes = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            botoes.Children.Add(btOk);
            botoes.Children.Add(btCancelar);
            var painel = new DockPanel();
            DockPanel.SetDock(tbBusca, Dock.Top);
            DockPanel.SetDock(botoes, Dock.Bottom);
            painel.Children.Add(tbBusca);
            painel.Children.Add(botoes);
            // Added last so that the list fills the space left by the docked search box and
            // buttons.
            painel.Children.Add(lista);
            Content = painel;
            // Matches names that contain the text, ignoring case, or an exact IBGE code; an empty
            // box matches every name.
            tbBusca.TextChanged += (s, e) => lista.ItemsSource = municipios
                .Where(m => m.Nome.IndexOf(tbBusca.Text, StringComparison.CurrentCultureIgnoreCase) >= 0 || m.CodigoIbge == tbBusca.Text).ToArray();
            btOk.Click += (s, e) => { if (MunicipioSelecionado != null) DialogResult = true; };
            lista.MouseDoubleClick += (s, e) => { if (MunicipioSelecionado != null) DialogResult = true; };
        }
    }
}
