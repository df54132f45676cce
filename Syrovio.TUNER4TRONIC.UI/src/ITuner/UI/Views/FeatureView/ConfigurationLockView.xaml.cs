namespace Syrovio.ITuner.UI.Views.FeatureView
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using Syrovio.Tuner4TRONIC.DataModel;

    /// <summary>
    /// Interaction logic for ConfigurationLockView.xaml
    /// </summary>
    public partial class ConfigurationLockView : UserControl
    {
        /// <summary>
        /// The first master key text box.
        /// </summary>
        private TextBox masterKeyTextBox1;

        /// <summary>
        /// The second master key text box.
        /// </summary>
        private TextBox masterKeyTextBox2;

        /// <summary>
        /// The third master key text box.
        /// </summary>
        private TextBox masterKeyTextBox3;

        /// <summary>
        /// The fourth master key text box.
        /// </summary>
        private TextBox masterKeyTextBox4;

        /// <summary>
        /// The first service key text box.
        /// </summary>
        private TextBox serviceKeyTextBox1;

        /// <summary>
        /// The second service key text box.
        /// </summary>
        private TextBox serviceKeyTextBox2;

        /// <summary>
        /// The third service key text box.
        /// </summary>
        private TextBox serviceKeyTextBox3;

        /// <summary>
        /// The fourth service key text box.
        /// </summary>
        private TextBox serviceKeyTextBox4;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationLockView" /> class.
        /// </summary>
        public ConfigurationLockView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Handles the Checked event of the MasterKey control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void MasterKey_Checked(object sender, RoutedEventArgs e)
        {
            var masterkeyCheckBox = sender as CheckBox;
            if (masterkeyCheckBox?.IsChecked != true)
            {
                return;
            }

            // Deferred through the dispatcher so focus moves and the borders are recoloured after
            // the Checked event finishes. The checkbox takes focus first, then the first master
            // key part gets keyboard focus with the caret at the start and no selection.
            this.Dispatcher.BeginInvoke(
            new Action(() =>
            {
                masterkeyCheckBox.Focus();
                Keyboard.Focus(this.masterKeyTextBox1);
                this.masterKeyTextBox1.SelectionStart = 0;
                this.masterKeyTextBox1.SelectionLength = 0;

                // Black text marks the parts as active. Unchecking sets them back to gray.
                this.masterKeyTextBox1.Foreground = Brushes.Black;
                this.masterKeyTextBox2.Foreground = Brushes.Black;
                this.masterKeyTextBox3.Foreground = Brushes.Black;
                this.masterKeyTextBox4.Foreground = Brushes.Black;

                // Each part is checked on its own. The result also depends on all four master
                // parts and all four service parts, so one bad part can mark every part red.
                if (this.IsValidMasterKeyValues(this.masterKeyTextBox1))
                {
                    this.masterKeyTextBox1.ClearValue(Border.BorderBrushProperty);
                }
                else
                {
                    this.masterKeyTextBox1.BorderBrush = new SolidColorBrush(Colors.Red);
                }

                if (this.IsValidMasterKeyValues(this.masterKeyTextBox2))
                {
                    this.masterKeyTextBox2.ClearValue(Border.BorderBrushProperty);
                }
                else
                {
                    this.masterKeyTextBox2.BorderBrush = new SolidColorBrush(Colors.Red);
                }

                if (this.IsValidMasterKeyValues(this.masterKeyTextBox3))
                {
                    this.masterKeyTextBox3.ClearValue(Border.BorderBrushProperty);
                }
                else
                {
                    this.masterKeyTextBox3.BorderBrush = new SolidColorBrush(Colors.Red);
                }

                if (this.IsValidMasterKeyValues(this.masterKeyTextBox4))
                {
                    this.masterKeyTextBox4.ClearValue(Border.BorderBrushProperty);
                }
                else
                {
                    this.masterKeyTextBox4.BorderBrush = new SolidColorBrush(Colors.Red);
                }
            }));
        }

        /// <summary>
        /// Determines whether [is valid master key values] [the specified master key text box reference].
        /// </summary>
        /// <param name="masterKeyTextBoxReference">The master key text box reference.</param>
        /// <returns>
        ///   <c>true</c> if [is valid master key values] [the specified master key text box reference]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsValidMasterKeyValues(TextBox masterKeyTextBoxReference)
        {
            // Valid only when the part is not blank, lies in 0..255, the combined master key is
            // not zero, and the master and service keys differ. The text is parsed with
            // int.TryParse, and the blank test runs first so an empty part is never passed to
            // it.
            int masterKeyPart;
            return !string.IsNullOrWhiteSpace(masterKeyTextBoxReference.Text)
                            && int.TryParse(masterKeyTextBoxReference.Text, out masterKeyPart) && masterKeyPart >= 0 && masterKeyPart <= 255
                            && !this.IsMasterKeyValueisequalto255orEqualTo0() && !this.IsMasterKeyAndServiceKeysAreSame();
        }

        /// <summary>
        /// Determines whether [is valid service key values] [the specified service key text box reference].
        /// </summary>
        /// <param name="serviceKeyTextBoxReference">The service key text box reference.</param>
        /// <returns>
        ///   <c>true</c> if [is valid service key values] [the specified service key text box reference]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsValidServiceKeyValues(TextBox serviceKeyTextBoxReference)
        {
            // Same rule as for a master key part, but the zero test uses the combined service key.
            // The test for equal keys is shared, so a match marks parts of both keys red.
            int serviceKeyPart;
            return !string.IsNullOrWhiteSpace(serviceKeyTextBoxReference.Text)
                            && int.TryParse(serviceKeyTextBoxReference.Text, out serviceKeyPart) && serviceKeyPart >= 0 && serviceKeyPart <= 255
                            && !this.IsServiceKeyValueisequalto255orEqualTo0() && !this.IsMasterKeyAndServiceKeysAreSame();
        }

        /// <summary>
        /// Determines whether [is master key and service keys are same].
        /// </summary>
        /// <returns>
        /// <c>true</c> if [is master key and service keys are same]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsMasterKeyAndServiceKeysAreSame()
        {
            // Returns false until all eight text boxes have been seen by their Loaded handlers.
            // The keys are compared as the plain concatenation of the four part texts, not part by
            // part. For example, master 1, 23, 4, 5 and service 12, 3, 4, 5 both give "12345" and
            // count as equal.
            return this.masterKeyTextBox1 != null
                   && this.masterKeyTextBox2 != null
                   && this.masterKeyTextBox3 != null
                   && this.masterKeyTextBox4 != null
                   && this.serviceKeyTextBox1 != null
                   && this.serviceKeyTextBox2 != null
                   && this.serviceKeyTextBox3 != null
                   && this.serviceKeyTextBox4 != null
                   && this.masterKeyTextBox1.Text + this.masterKeyTextBox2.Text + this.masterKeyTextBox3.Text + this.masterKeyTextBox4.Text
                        == this.serviceKeyTextBox1.Text + this.serviceKeyTextBox2.Text + this.serviceKeyTextBox3.Text + this.serviceKeyTextBox4.Text;
        }

        /// <summary>
        /// Determines whether the combined master key value is zero.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the combined master key value is zero; otherwise, <c>false</c>.
        /// </returns>
        private bool IsMasterKeyValueisequalto255orEqualTo0()
        {
            // Despite the name, the only value tested here is zero.
            int masterKeyValue;
            // Returns false while any box is missing or blank. The four texts are joined and
            // parsed as one int. For example, "0" + "0" + "0" + "0" gives "0000", which parses to
            // 0 and returns true. "255255255255" is larger than int.MaxValue, so TryParse fails
            // and the method returns false.
            return this.masterKeyTextBox1 != null
                            && this.masterKeyTextBox2 != null
                            && this.masterKeyTextBox3 != null
                            && this.masterKeyTextBox4 != null
                            && !string.IsNullOrWhiteSpace(this.masterKeyTextBox1.Text)
                            && !string.IsNullOrWhiteSpace(this.masterKeyTextBox2.Text)
                            && !string.IsNullOrWhiteSpace(this.masterKeyTextBox3.Text)
                            && !string.IsNullOrWhiteSpace(this.masterKeyTextBox4.Text)
                            && int.TryParse(this.masterKeyTextBox1.Text + this.masterKeyTextBox2.Text + this.masterKeyTextBox3.Text + this.masterKeyTextBox4.Text, out masterKeyValue)
                            && masterKeyValue == 0;
        }

        /// <summary>
        /// Determines whether the combined service key value is zero.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the combined service key value is zero; otherwise, <c>false</c>.
        /// </returns>
        private bool IsServiceKeyValueisequalto255orEqualTo0()
        {
            // Despite the name, the only value tested here is zero.
            int serviceKeyValue;
            // Same rule as the master key check, applied to the four service key parts.
            return this.serviceKeyTextBox1 != null
                            && this.serviceKeyTextBox2 != null
                            && this.serviceKeyTextBox3 != null
                            && this.serviceKeyTextBox4 != null
                            && !string.IsNullOrWhiteSpace(this.serviceKeyTextBox1.Text)
                            && !string.IsNullOrWhiteSpace(this.serviceKeyTextBox2.Text)
                            && !string.IsNullOrWhiteSpace(this.serviceKeyTextBox3.Text)
                            && !string.IsNullOrWhiteSpace(this.serviceKeyTextBox4.Text)
                            && int.TryParse(this.serviceKeyTextBox1.Text + this.serviceKeyTextBox2.Text + this.serviceKeyTextBox3.Text + this.serviceKeyTextBox4.Text, out serviceKeyValue)
                            && serviceKeyValue == 0;
        }

        /// <summary>
        /// Handles the Unchecked event of the MasterKey control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void MasterKey_UnChecked(object sender, RoutedEventArgs e)
        {
            var masterkeyCheckBox = sender as CheckBox;
            // Runs only for a real uncheck. A null sender or an indeterminate state leaves the
            // boxes unchanged.
            if (masterkeyCheckBox?.IsChecked != false)
            {
                return;
            }

            // Clearing the local BorderBrush lets the template or style border show again. The red
            // error mark is dropped while the key is off. These lines assume every master box has
            // already loaded.
            this.masterKeyTextBox1.ClearValue(Border.BorderBrushProperty);
            this.masterKeyTextBox1.Foreground = Brushes.Gray;
            this.masterKeyTextBox2.ClearValue(Border.BorderBrushProperty);
            this.masterKeyTextBox2.Foreground = Brushes.Gray;
            this.masterKeyTextBox3.ClearValue(Border.BorderBrushProperty);
            this.masterKeyTextBox3.Foreground = Brushes.Gray;
            this.masterKeyTextBox4.ClearValue(Border.BorderBrushProperty);
            this.masterKeyTextBox4.Foreground = Brushes.Gray;
        }
        
        /// <summary>
        /// Handles the PreviewKeyUp event of the MasterKeyValue control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs" /> instance containing the event data.</param>
        private void MasterKeyTextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            TextBox txtbox = sender as TextBox;
            if (txtbox != null)
            {
                // Runs on every key release, so the border follows the text as the user types.
                // Only the box that raised the event is recoloured, even though the rule reads all
                // the other parts.
                if (this.IsValidMasterKeyValues(txtbox))
                {
                    txtbox.ClearValue(Border.BorderBrushProperty);
                }
                else
                {
                    txtbox.BorderBrush = new SolidColorBrush(Colors.Red);
                }
            }
        }
        
        /// <summary>
        /// Handles the PreviewKeyUp event of the ServiceKeyValue control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs" /> instance containing the event data.</param>
        private void ServiceKeyTextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            TextBox serviceKeyTextBox = sender as TextBox;

            if (serviceKeyTextBox == null)
            {
                return;
            }

            // Only the sender's border changes. Other service parts that became valid or invalid
            // through this edit keep their old colour until they are checked again.
            if (this.IsValidServiceKeyValues(serviceKeyTextBox))
            {
                serviceKeyTextBox.ClearValue(Border.BorderBrushProperty);
            }
            else
            {
                serviceKeyTextBox.BorderBrush = new SolidColorBrush(Colors.Red);
            }
        }

        /// <summary>
        /// Determines whether [is master key and service keys are same].
        /// </summary>
        /// <param name="masterKeytextBox">The master key text box.</param>
        /// <returns>
        /// <c>true</c> if [is master key and service keys are same]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsMasterKeyAndServiceKeysAreSame(TextBox masterKeytextBox)
        {
            // Overload with an unused parameter. It gives the same result as the parameterless
            // version.
            return this.masterKeyTextBox1 != null
                            && this.masterKeyTextBox2 != null
                            && this.masterKeyTextBox3 != null
                            && this.masterKeyTextBox4 != null
                            && this.serviceKeyTextBox1 != null
                            && this.serviceKeyTextBox2 != null
                            && this.serviceKeyTextBox3 != null
                            && this.serviceKeyTextBox4 != null
                            && this.masterKeyTextBox1.Text + this.masterKeyTextBox2.Text + this.masterKeyTextBox3.Text + this.masterKeyTextBox4.Text
                                    == this.serviceKeyTextBox1.Text + this.serviceKeyTextBox2.Text + this.serviceKeyTextBox3.Text + this.serviceKeyTextBox4.Text;
        }
        
        /// <summary>
        /// Handles the PreviewKeyDown event of the MasterKeyorServiceKeyValue control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs" /> instance containing the event data.</param>
        private void MasterKeyorServiceKeyValue_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marking Space as handled stops it from reaching the text box, so a space cannot be
            // typed into a part.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Selects all.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void SelectAll(object sender, System.Windows.RoutedEventArgs e)
        {
            var tb = sender as System.Windows.Controls.TextBox;
            if (tb != null)
            {
                // Selects the whole part so the next keystroke replaces it.
                tb.SelectAll();
            }
        }

        /// <summary>
        /// Selectively ignore mouse button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void SelectivelyIgnoreMouseButton(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var tb = sender as System.Windows.Controls.TextBox;
            if (tb != null)
            {
                // On the first click into an unfocused box, the mouse press is swallowed and focus
                // is given directly. This stops the click from placing the caret and undoing a
                // select-all done on focus.
                if (!tb.IsKeyboardFocusWithin)
                {
                    e.Handled = true;
                    tb.Focus();
                }
            }
        }
        #region Loaded

        /// <summary>
        /// Handles the Loaded event of the MasterKeyTextBox1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void MasterKeyTextBox1_Loaded(object sender, RoutedEventArgs e)
        {
            TextBox txtbox = sender as TextBox;
            if (txtbox == null)
            {
                return;
            }

            // The box reference is only known after Loaded. Until then this field is null and
            // every check that needs all boxes returns false.
            this.masterKeyTextBox1 = txtbox;
        }

        /// <summary>
        /// Handles the Loaded event of the MasterKeyTextBox2 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void MasterKeyTextBox2_Loaded(object sender, RoutedEventArgs e)
        {
            TextBox txtbox = sender as TextBox;
            if (txtbox == null)
            {
                return;
            }

            // Same as the first part: the field stays null until this box has loaded.
            this.masterKeyTextBox2 = txtbox;
        }

        /// <summary>
        /// Handles the Loaded event of the MasterKeyTextBox3 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void MasterKeyTextBox3_Loaded(object sender, RoutedEventArgs e)
        {
            TextBox txtbox = sender as TextBox;
            if (txtbox == null)
            {
                return;
            }

            // Same as the first part: the field stays null until this box has loaded.
            this.masterKeyTextBox3 = txtbox;
        }

        /// <summary>
        /// Handles the Loaded event of the MasterKeyTextBox4 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void MasterKeyTextBox4_Loaded(object sender, RoutedEventArgs e)
        {
            TextBox txtbox = sender as TextBox;
            if (txtbox == null)
            {
                return;
            }

            // Same as the first part: the field stays null until this box has loaded.
            this.masterKeyTextBox4 = txtbox;
        }

        /// <summary>
        /// Handles the Loaded event of the ServiceKeyTextBox1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ServiceKeyTextBox1_Loaded(object sender, RoutedEventArgs e)
        {
            TextBox txtbox = sender as TextBox;
            if (txtbox == null)
            {
                return;
            }

            // The service fields follow the same rule as the master fields: null until loaded.
            this.serviceKeyTextBox1 = txtbox;
        }

        /// <summary>
        /// Handles the Loaded event of the ServiceKeyTextBox2 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ServiceKeyTextBox2_Loaded(object sender, RoutedEventArgs e)
        {
            TextBox txtbox = sender as TextBox;
            if (txtbox == null)
            {
                return;
            }

            this.serviceKeyTextBox2 = txtbox;
        }

        /// <summary>
        /// Handles the Loaded event of the ServiceKeyTextBox3 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ServiceKeyTextBox3_Loaded(object sender, RoutedEventArgs e)
        {
            TextBox txtbox = sender as TextBox;
            if (txtbox == null)
            {
                return;
            }

            this.serviceKeyTextBox3 = txtbox;
        }

        /// <summary>
        /// Handles the Loaded event of the ServiceKeyTextBox4 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ServiceKeyTextBox4_Loaded(object sender, RoutedEventArgs e)
        {
            TextBox txtbox = sender as TextBox;
            if (txtbox == null)
            {
                return;
            }

            this.serviceKeyTextBox4 = txtbox;
        }

        #endregion Loaded

        /// <summary>
        /// Handles the PreviewLostKeyboardFocus event of the MasterKeyValue control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyboardFocusChangedEventArgs"/> instance containing the event data.</param>
        private void MasterKeyValue_PreviewLostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            TextBox txtbox = sender as TextBox;
            if (txtbox != null)
            {
                if (this.IsValidMasterKeyValues(txtbox))
                {
                    txtbox.ClearValue(Border.BorderBrushProperty);
                }
                else
                {
                    txtbox.BorderBrush = new SolidColorBrush(Colors.Red);
                    // Handling the preview event cancels the focus change, so focus stays in an
                    // invalid part until it is corrected.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Handles the PreviewLostKeyboardFocus event of the ServiceKeyValue control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyboardFocusChangedEventArgs"/> instance containing the event data.</param>
        private void ServiceKeyValue_PreviewLostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            TextBox txtbox = sender as TextBox;
            if (txtbox != null)
            {
                if (this.IsValidServiceKeyValues(txtbox))
                {
                    txtbox.ClearValue(Border.BorderBrushProperty);
                }
                else
                {
                    txtbox.BorderBrush = new SolidColorBrush(Colors.Red);
                    // Handling the preview event cancels the focus change, so focus stays in an
                    // invalid service part.
                    e.Handled = true;
                }
            }
        }
               
        /// <summary>
        /// Handles the Checked event of the ServiceKey control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ServiceKeyChecked(object sender, RoutedEventArgs e)
        {
            var servicekeyCheckBox = sender as CheckBox;
            // The service key is enabled only when the DataModelHelper reports
            // LicensedFeature.CaseTemperatureRanking as licensed. Otherwise the box stays checked
            // but the parts stay gray and unvalidated.
            if (servicekeyCheckBox?.IsChecked != true || !DataModelHelper.Instance.CheckIfFeatureIsLicensed(LicensedFeature.CaseTemperatureRanking))
            {
                return;
            }

            // Deferred for the same reason as for the master key: focus and colouring run after
            // the Checked event completes.
            this.Dispatcher.BeginInvoke(
            new Action(() =>
            {
                servicekeyCheckBox.Focus();
                Keyboard.Focus(this.serviceKeyTextBox1);
                this.serviceKeyTextBox1.SelectionStart = 0;
                this.serviceKeyTextBox1.SelectionLength = 0;

                this.serviceKeyTextBox1.Foreground = Brushes.Black;
                this.serviceKeyTextBox2.Foreground = Brushes.Black;
                this.serviceKeyTextBox3.Foreground = Brushes.Black;
                this.serviceKeyTextBox4.Foreground = Brushes.Black;

                // As with the master key, each part is tested against rules that read all eight
                // boxes.
                if (this.IsValidServiceKeyValues(this.serviceKeyTextBox1))
                {
                    this.serviceKeyTextBox1.ClearValue(Border.BorderBrushProperty);
                }
                else
                {
                    this.serviceKeyTextBox1.BorderBrush = new SolidColorBrush(Colors.Red);
                }

                if (this.IsValidServiceKeyValues(this.serviceKeyTextBox2))
                {
                    this.serviceKeyTextBox2.ClearValue(Border.BorderBrushProperty);
                }
                else
                {
                    this.serviceKeyTextBox2.BorderBrush = new SolidColorBrush(Colors.Red);
                }

                if (this.IsValidServiceKeyValues(this.serviceKeyTextBox3))
                {
                    this.serviceKeyTextBox3.ClearValue(Border.BorderBrushProperty);
                }
                else
                {
                    this.serviceKeyTextBox3.BorderBrush = new SolidColorBrush(Colors.Red);
                }

                if (this.IsValidServiceKeyValues(this.serviceKeyTextBox4))
                {
                    this.serviceKeyTextBox4.ClearValue(Border.BorderBrushProperty);
                }
                else
                {
                    this.serviceKeyTextBox4.BorderBrush = new SolidColorBrush(Colors.Red);
                }
            }));
        }

        /// <summary>
        /// Handles the Unchecked event of the ServiceKey control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void ServiceKeyUnchecked(object sender, RoutedEventArgs e)
        {
            var servicekeyCheckBox = sender as CheckBox;
            // Only a real uncheck resets the parts. A null sender or an indeterminate state is
            // ignored.
            if (servicekeyCheckBox?.IsChecked != false)
            {
                return;
            }

            // Each box is null-checked on its own, because Unchecked can run before every box has
            // loaded.
            if (this.serviceKeyTextBox1 != null)
            {
                this.serviceKeyTextBox1.ClearValue(Border.BorderBrushProperty);
                this.serviceKeyTextBox1.Foreground = Brushes.Gray;
            }

            if (this.serviceKeyTextBox2 != null)
            {
                this.serviceKeyTextBox2.ClearValue(Border.BorderBrushProperty);
                this.serviceKeyTextBox2.Foreground = Brushes.Gray;
            }

            if (this.serviceKeyTextBox3 != null)
            {
                this.serviceKeyTextBox3.ClearValue(Border.BorderBrushProperty);
                this.serviceKeyTextBox3.Foreground = Brushes.Gray;
            }

            if (this.serviceKeyTextBox4 != null)
            {
                this.serviceKeyTextBox4.ClearValue(Border.BorderBrushProperty);
                this.serviceKeyTextBox4.Foreground = Brushes.Gray;
            }
        }
    }
}
