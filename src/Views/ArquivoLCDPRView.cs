/*
 * Builds a WPF window in code that shows the LCDPR records loaded by the view model, one tab and
 * editable grid per record group. A footer holds the output file name, bound two-way to the view
 * model. The window closes with a true DialogResult only when the view model's Salva reports
 * success. The view-service methods let the view model switch the wait cursor and report errors or
 * information. ShowError first restores the normal cursor, so a failure never leaves the wait
 * cursor set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using GRBase.Interfaces;
using Microsoft.Win32;
using SOLLANEX.ViewModels;

namespace SOLLANEX.Views
{
    /// <summary>
    /// Edição dos registros de um arquivo do LCDPR e gravação em outro arquivo (janela WPF)
    /// </summary>
    public class ArquivoLCDPRView : Window, IViewServices
    {
        private readonly ArquivoLCDPRViewModel viewModel;

        public ArquivoLCDPRView(string nomeDoArquivo)
        {
            Title = "Arquivo do LCDPR - " + nomeDoArquivo;
            Width = 1000;
            Height = 600;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // The view model receives this window as its view services, so it can show cursors and
            // messages.
            viewModel = new ArquivoLCDPRViewModel(this, nomeDoArquivo);
            DataContext = viewModel;
            var abas = new TabControl { Margin = new Thickness(4) };
            abas.Items.Add(aba("0000", viewModel.Registros0000));
            abas.Items.Add(aba("0010", viewModel.Registros0010));
            abas.Items.Add(aba("0030", viewModel.Registros0030));
            abas.Items.Add(aba("0040/0045", viewModel.Registros0040));
            abas.Items.Add(aba("0050", viewModel.Registros0050));
            abas.Items.Add(aba("Q100", viewModel.RegistrosQ100));
            abas.Items.Add(aba("Q200", viewModel.RegistrosQ200));
            abas.Items.Add(aba("9999", viewModel.Registros9999));
            var tbSaida = new TextBox { Width = 600, Margin = new Thickness(4) };
            // PropertyChanged updates the view model on every keystroke, so the name is current
            // when Salvar is clicked without leaving the box.
            tbSaida.SetBinding(TextBox.TextProperty, new Binding(nameof(viewModel.NomeDoArquivoDeSaida)) { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            var btProcurar = new Button { Content = "...", Width = 30, Margin = new Thickness(4) };
            var btSalvar = new Button { Content = "Salvar", Width = 80, Margin = new Thickness(4) };
            // IsCancel makes Esc or this button close the window with a false result without
            // calling Salva.
            var btCancelar = new Button { Content = "Cancelar", Width = 80, Margin = new Thickness(4), IsCancel = true };
            var rodape = new StackPanel { Orientation = Orientation.Horizontal };
            rodape.Children.Add(new Label { Content = "Arquivo de saída:", VerticalAlignment = VerticalAlignment.Center });
            foreach (var controle in new UIElement[] { tbSaida, btProcurar, btSalvar, btCancelar })
                rodape.Children.Add(controle);
            var painel = new DockPanel();
            // The footer is added before the tabs so it docks at the bottom and the tab control
            // fills the remaining space.
            DockPanel.SetDock(rodape, Dock.Bottom);
            painel.Children.Add(rodape);
            painel.Children.Add(abas);
            Content = painel;
            btProcurar.Click += btProcurar_Click;
            // A false return keeps the window open so the user can correct the data or the file
            // name.
            btSalvar.Click += (s, e) => { if (viewModel.Salva()) DialogResult = true; };
        }

        private static TabItem aba(string titulo, System.Collections.IEnumerable registros)
        {
            var grade = new DataGrid { ItemsSource = registros, CanUserAddRows = false, CanUserDeleteRows = false };
            // Properties of type string[] get no generated column, so each grid shows only scalar
            // fields.
            grade.AutoGeneratingColumn += (s, e) => e.Cancel = e.PropertyType == typeof(string[]);
            return new TabItem { Header = titulo, Content = grade };
        }

        private void btProcurar_Click(object sender, RoutedEventArgs e)
        {
            // The dialog's FileName must not be null, so a missing name becomes an empty string.
            var dialogo = new SaveFileDialog { Filter = "Arquivo texto (*.txt)|*.txt", FileName = viewModel.NomeDoArquivoDeSaida ?? string.Empty };
            // ShowDialog returns a nullable bool, and only an explicit true (OK) replaces the file
            // name.
            if (dialogo.ShowDialog(this) == true)
                viewModel.NomeDoArquivoDeSaida = dialogo.FileName;
        }

        public void ShowWaitCursor()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void ShowDefaultCursor()
        {
            Mouse.OverrideCursor = null;
        }

        public void ShowError(Exception exception)
        {
            ShowDefaultCursor();
            MessageBox.Show(exception.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public void ShowInfo(string mensagem)
        {
            MessageBox.Show(mensagem, Title, MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
