/*
 * Hosts one dialog content object at a time and exposes the hosting window's settings by reading
 * them from that object whenever it implements IDialogView. Assigning CurrentDialogView first
 * copies the content's title into this presenter, then stores the content and raises change
 * notifications for both. Until content is assigned, sizing and state properties return fixed
 * defaults. The application mode given at construction only picks between development and
 * production icons.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.VM.DialogViewModel;

namespace Syrovio.Tuner4TRONIC.VM
{
  /// <summary>
  /// This is a presenter class for all the popups used accross the applications
  /// </summary>
  public class DialogWindowPresenterVM : DialogNewVM, IDialogView
  {
    /// <summary>
    /// Fixed at construction; T4TDevelopmentIcon uses it to choose between the development and
    /// production icon.
    /// </summary>
    private ApplicationConstants.AppModes applicationMode;

    private object currentDialogView;
    private string windowTitle;

    public DialogWindowPresenterVM(ApplicationConstants.AppModes applicationMode)
    {
      this.applicationMode = applicationMode;
    }

    #region IDialogView Implementation Properties

    public event EventHandler CancelClicked;

    /// <summary>
    /// Indicates whether the VM can be closed or not.
    /// </summary>
    public bool CanBeClosed
    {
      get
      {
        // With no content assigned the dialog may close; otherwise the content decides.
        return (this.currentDialogView == null || (this.currentDialogView as IDialogView).CanBeClosed);
      }
    }

    /// <summary>
    /// Set the UserControl window to this property to set the content of this window
    /// </summary>
    public object CurrentDialogView
    {
      get
      {
        return this.currentDialogView;
      }
      set
      {
        // Runs before the field is updated, so a Title notification is raised ahead of the
        // CurrentDialogView notification.
        this.UpdateDialogProperties(value);

        this.currentDialogView = value;
        this.RaisePropertyChanged(() => this.CurrentDialogView);
      }
    }

    /// <summary>
    /// Gets the minimum height of the dialog.
    /// </summary>
    public int MinHeight
    {
      get
      {
        if (this.currentDialogView != null)
        {
          return (this.currentDialogView as IDialogView).MinHeight;
        }

        return 0;
      }
      // Assignments are ignored; the value always comes from the hosted content, or 0 when none is
      // assigned.
      set
      { }
    }

    /// <summary>
    /// Gets the minimum width of the dialog.
    /// </summary>
    public int MinWidth
    {
      get
      {
        if (this.currentDialogView != null)
        {
          return (this.currentDialogView as IDialogView).MinWidth;
        }

        return 0;
      }
      // Assignments are ignored, as with MinHeight.
      set
      { }
    }


    public ResizeMode ResizeMode
    {
      get
      {
        if (this.currentDialogView != null)
        {
          return (this.currentDialogView as IDialogView).ResizeMode;
        }

        // A window with no content cannot be resized.
        return ResizeMode.NoResize;
      }
    }

    public String RestrictCloseMessage
    {
      get
      {
        return (this.currentDialogView as IDialogView).RestrictCloseMessage;
      }
    }

    public String T4TDevelopmentIcon
    {
      get
      {
        // OEM icons are used only if customization is supported and both OEM icon names are
        // non-empty. If either is missing, the built-in icons are used.
        if (ApplicationVariables.Instance.IsOEMCustomizationSupported && !String.IsNullOrEmpty(ApplicationVariables.Instance.OEMDevelopmentIcon)
          && !String.IsNullOrEmpty(ApplicationVariables.Instance.OEMProductionIcon))
        {
          return ResourceHandler.GetIconPath(this.applicationMode == ApplicationConstants.AppModes.DevelopmentMode
             ? ApplicationVariables.Instance.OEMDevelopmentIcon
             : ApplicationVariables.Instance.OEMProductionIcon);
        }

        return ResourceHandler.GetIconPath(this.applicationMode == ApplicationConstants.AppModes.DevelopmentMode ? "T4T Development.ico" : "T4T Production.ico");
      }
    }

    /// <summary>
    /// Current Window's Title
    /// </summary>
    public override String Title
    {
      get
      {
        return this.windowTitle;
      }
      set
      {
        this.windowTitle = value;
        this.RaisePropertyChanged(() => this.Title);
      }
    }

    /// <summary>
    /// Gets the window size.
    /// </summary>
    public SizeToContent WindowSize
    {
      get
      {
        if (this.currentDialogView != null)
        {
          return (this.currentDialogView as IDialogView).WindowSize;
        }

        // With no content, the window sizes itself to fit in both directions.
        return SizeToContent.WidthAndHeight;
      }
      // Assignments are ignored; the value comes from the hosted content.
      set
      { }
    }

    /// <summary>
    /// Gets the window state of the current dialog.
    /// </summary>
    public WindowState WindowState
    {
      get
      {
        if (this.currentDialogView != null)
        {
          return (this.currentDialogView as IDialogView).WindowState;
        }

        return WindowState.Normal;
      }
      // Assignments are ignored; the value comes from the hosted content.
      set
      { }
    }

    public Window DialogWindow
    {
      get
      {
        if (this.currentDialogView != null)
        {
          return (this.currentDialogView as IDialogView).DialogWindow;
        }

        return null;
      }
      set
      {
        // With no content assigned, the window is not stored anywhere and the value is lost.
        if (this.currentDialogView != null)
        {
          (this.currentDialogView as IDialogView).DialogWindow = value;
        }
      }
    }
    #endregion

    private void RaiseCancelClicked()
    {
      if (this.CancelClicked != null)
      {
        // Passes null instead of an EventArgs instance, so handlers must not use their second
        // argument.
        this.CancelClicked(this, null);
      }
    }

    private void UpdateDialogProperties(object value)
    {
      // Content that does not implement IDialogView keeps the previous window title.
      if (!(value is IDialogView))
      {
        return;
      }

      var dialogView = (IDialogView)value;

      // Sets the field directly rather than the Title setter, then raises the notification itself.
      this.windowTitle = dialogView.Title;
      this.RaisePropertyChanged(() => this.Title);
    }
  }
}
