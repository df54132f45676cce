namespace Syrovio.Wpf.Controls.LogViewerGui { class NamespaceDoc {
}
}
