/*
 * A bindable menu entry that carries a header, a command and display flags, and holds child
 * entries of the same type, so items nest into a menu tree. The setters for Header, IsChecked,
 * IsValidFile and the luminaire fields raise change notifications through the base class so bound
 * views refresh. The plain auto-properties and the MenuItemsCollection setter raise none, so later
 * changes to them are not pushed to bindings.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Syrovio.Tuner4TRONIC.Resources.Properties;

namespace Syrovio.Tuner4TRONIC.VM
{
    public class MenuItemExtended : BaseVM
    {
        private string header;

        /// <summary>
        /// Backing field for the child entries; it stays null until the property is first read or
        /// set.
        /// </summary>
        private ObservableCollection<MenuItemExtended> menuitemsCollection;
        private bool isChecked;
        private bool isValidFile;
        private string toolTipText;

        /// <summary>
        /// These start as empty strings, so reading a luminaire field before it is set returns ""
        /// rather than null.
        /// </summary>
        private string luminaireName = string.Empty;
        private string orderCode = string.Empty;
        private string customerProject = string.Empty;
        private string description = string.Empty;
        private string luminaireImage = string.Empty;

        /// <summary>
        /// Header is assigned through its property, so a change notification is already raised
        /// during construction.
        /// </summary>
        public MenuItemExtended(string header, ICommand command)
        {
            Header = header;
            Command = command;
        }

        /// <summary>
        /// Leaves Header and Command null; with a null Header, ToolTipText returns an empty string.
        /// </summary>
        public MenuItemExtended()
        {
        }

        #region Property

        public ICommand Command { get; set; }

        public string CommandName { get; set; }

        public object Context { get; set; }

        public string Header
        {
            get
            {
                return header;
            }

            set
            {
                header = value;
                RaisePropertyChanged(() => Header);
            }
        }

        public object Icon { get; set; }

        public string IconPath { get; set; }

        public string InputGestureText { get; set; }

        public int Int_KeyIndex { get; set; }

        public int Int_Sequence { get; set; }

        public bool IsAdminOnly { get; set; }

        public bool IsCheckable { get; set; }

        public bool IsChecked
        {
            get
            {
                return isChecked;
            }

            set
            {
                isChecked = value;
                this.RaisePropertyChanged(() => this.IsChecked);
            }
        }

        public bool IsValidFile
        {
            get
            {
                return isValidFile;
            }

            set
            {
                isValidFile = value;
                this.RaisePropertyChanged(() => this.IsValidFile);
            }
        }

        /// <summary>
        /// The getter never reads the stored toolTipText field and derives its value from header
        /// alone. A value given to the setter is kept and a notification is raised, but reads still
        /// return the derived key.
        /// </summary>
        public string ToolTipText
        {
            get
            {
                // The Clear All resource comparison runs first. For example, a header equal to
                // that resource text yields "IDS_ClearAll", a null header yields "", and any other
                // header, such as a file name, yields "IDS_FileNotFound".
                if (header == Resources.Properties.Resources.IDS_ClearAll)
                {
                    return "IDS_ClearAll";
                }
                else if(header == null)
                {
                    return string.Empty;
                }
                else
                {
                    return "IDS_FileNotFound";
                }
            }

            set
            {
                toolTipText = value;
                this.RaisePropertyChanged(() => this.ToolTipText);
            }
        }

        #endregion //Property

        #region [Luminaire Information]

        public string LuminaireName
        {
            get
            {
                return luminaireName;
            }

            set
            {
                luminaireName = value;
                this.RaisePropertyChanged(() => this.LuminaireName);
            }
        }

        public string OrderCode
        {
            get
            {
                return orderCode;
            }

            set
            {
                orderCode = value;
                this.RaisePropertyChanged(() => this.OrderCode);
            }
        }

        public string CustomerProject
        {
            get
            {
                return customerProject;
            }

            set
            {
                customerProject = value;
                this.RaisePropertyChanged(() => this.CustomerProject);
            }
        }

        public string Description
        {
            get
            {
                return description;
            }

            set
            {
                description = value;
                this.RaisePropertyChanged(() => this.Description);
            }
        }

        public string LuminaireImage
        {
            get
            {
                return luminaireImage;
            }

            set
            {
                luminaireImage = value;
                this.RaisePropertyChanged(() => this.LuminaireImage);
            }
        }

        public bool IsFilePath { get; set; }

        public bool IsSeparator { get; set; }

        #endregion //[Luminaire Information]
        /// <summary>
        /// The getter never returns null, because it creates an empty collection on a read that
        /// finds none. Assigning null makes the next read create a new, empty collection.
        /// </summary>
        public ObservableCollection<MenuItemExtended> MenuItemsCollection
        {
            get
            {
                if (menuitemsCollection == null)
                {
                    menuitemsCollection = new ObservableCollection<MenuItemExtended>();
                }

                return menuitemsCollection;
            }

            set
            {
                menuitemsCollection = value;
            }
        }
    }
}
