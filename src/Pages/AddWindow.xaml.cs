/*
 * Modal dialog that exposes an OcenaKontroliZarzadczej through Data for editing; OK and Cancel set
 * DialogResult to true or false, which closes the window and becomes the value ShowDialog returns.
 */
using Prinebex.Features.Data;
using MahApps.Metro.Controls;
using System.Windows;

namespace Prinebex.Features.Pages
{
    public partial class AddWindow : MetroWindow
    {
        public AddWindow(Window owner, OcenaKontroliZarzadczej data)
        {
            this.Owner = owner;
            this.Data = data;
            InitializeComponent();
        }

        public OcenaKontroliZarzadczej Data { get; }

        private void OnOkButtonClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
