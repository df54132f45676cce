/*
 * Represents one selectable UI language and exposes a command that raises NotifyMainWindow with
 * the culture code as sender, so a subscriber can switch the culture. The command lives in a
 * static field shared by all items.
 */
using System;
using System.Windows.Input;
using Syrovio.Tools.Mvvm;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    public class LanguageItem
    {
        private static RelayCommand changeLanguageCommand;

        public event EventHandler NotifyMainWindow;

        public string Name { get; set; }

        public string Code { get; set; }

        public string Flag { get; set; }

        /// <summary>
        /// Every read builds a new RelayCommand and overwrites the static field, so the field holds
        /// only the command most recently requested by any item.
        /// </summary>
        public ICommand ChangeLanguageCommand
        {
            get
            {
                changeLanguageCommand = new RelayCommand(
                    p =>
                    {
                        ChangeCurrentCulture(p);
                    },
                    p =>
                    {
                        return CanChangeCurrentCultureExecuted();
                    });
                return changeLanguageCommand;
            }
        }

        /// <summary>
        /// Clears the shared static field, which affects every item, not only this one.
        /// </summary>
        public void Dispose()
        {
            changeLanguageCommand = null;
        }

        /// <summary>
        /// The command parameter is ignored; nothing is raised when Code is null or empty or when
        /// no handler is attached.
        /// </summary>
        private void ChangeCurrentCulture(object p)
        {
            if (Code != null && !string.IsNullOrEmpty(Code))
            {
                if (NotifyMainWindow != null)
                {
                    NotifyMainWindow.Invoke(Code, EventArgs.Empty);
                }
            }
        }

        private bool CanChangeCurrentCultureExecuted()
        {
            return true;
        }
    }
}
