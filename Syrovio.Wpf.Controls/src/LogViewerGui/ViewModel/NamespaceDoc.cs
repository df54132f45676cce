namespace Syrovio.Wpf.Controls.LogViewerGui.ViewModel { class NamespaceDoc {
}
}
