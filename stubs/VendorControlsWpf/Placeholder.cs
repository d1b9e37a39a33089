namespace Altium.Controls.Wpf { }
