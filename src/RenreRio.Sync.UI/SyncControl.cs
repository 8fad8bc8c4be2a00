/*
 * A WPF control that creates one button per visible command in Configure and redraws its whole
 * state in Refresh. Refresh runs whenever the view model raises Changed. Changed can be raised on
 * the view model's worker thread, so the handler queues Refresh on the control's dispatcher.
 * Signing in first copies the typed server URL and user name into the view model, then passes the
 * password.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autofac;

namespace RenreRio.Sync.UI
{
    /// <summary>
    /// The sync window's content: sign-in, a button per visible command, messages and link settings of <see cref="SyncViewModel"/>
    /// </summary>
    public partial class SyncControl : UserControl
    {
        private readonly SyncViewModel _viewModel = new SyncViewModel();

        public SyncControl()
        {
            InitializeComponent();
            // BeginInvoke queues Refresh without blocking the thread that raised the event, so a
            // running command is not held up by the UI.
            _viewModel.Changed += (sender, e) => Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(Refresh));
        }

        public IContainer Configure(List<Type> commands, Dictionary<Type, Type> implementationToInterface, Dictionary<Type, Type> types)
        {
            var container = _viewModel.Configure(commands, implementationToInterface, types);
            serverUrl.Text = _viewModel.ServerUrl;
            userName.Text = _viewModel.UserName;
            // Visibility is decided only here. Later, buttons are only enabled or disabled, never
            // added or removed.
            foreach (var command in commands.Where(_viewModel.CommandControlsConfig.IsVisible))
            {
                var button = new Button { Content = _viewModel.GetDisplayName(command), Tag = command, Margin = new Thickness(2) };
                // Since C# 5 each foreach iteration has its own variable, so each button captures
                // and runs its own command.
                button.Click += (sender, e) => _viewModel.Run(command);
                commandButtons.Children.Add(button);
            }
            // Sets the initial enabled states immediately instead of waiting for a Changed event.
            Refresh();
            return container;
        }

        private void Refresh()
        {
            signInButton.IsEnabled = !_viewModel.IsBusy && !_viewModel.IsSignedIn;
            signOutButton.IsEnabled = !_viewModel.IsBusy && _viewModel.IsSignedIn;
            cancelButton.IsEnabled = _viewModel.IsBusy;
            foreach (var button in commandButtons.Children.OfType<Button>())
                button.IsEnabled = _viewModel.IsAvailable((Type)button.Tag);
            // Newest messages come first. Reverse works on the copy that Messages returns under
            // lock.
            messages.ItemsSource = _viewModel.Messages.Reverse().Select(x => new SyncMessageViewModel(x)).ToList();
            linkSettings.ItemsSource = _viewModel.GetLinkSettings();
        }

        private void SignIn_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.ServerUrl = serverUrl.Text;
            _viewModel.UserName = userName.Text;
            _viewModel.SignIn(password.Password);
        }

        private void SignOut_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.SignOut();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.Cancel();
        }
    }
}
