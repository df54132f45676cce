using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.VM
{
    /// <summary>
    /// The ECGs edited in the luminaire dialog (new luminaire or luminaire information).
    /// </summary>
    public class ECGConfigurationCollectionVM : BaseVM, IEnumerable<ECGConfigurationVM>, IDisposable
    {
        private readonly Dispatcher dispatcher;
        private readonly Func<bool> isSaveAllowed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ECGConfigurationCollectionVM"/> class.
        /// </summary>
        /// <param name="dispatcher">dispatcher of the UI thread the collection is shown on</param>
        /// <param name="configurationType">what the luminaire dialog does</param>
        /// <param name="isSaveAllowed">tells whether the configuration may be saved</param>
        public ECGConfigurationCollectionVM(Dispatcher dispatcher, ConfigurationType configurationType, Func<bool> isSaveAllowed)
        {
            this.dispatcher = dispatcher;
            this.ConfigurationType = configurationType;
            this.isSaveAllowed = isSaveAllowed;
            this.ECGConfigurations = new ObservableCollection<ECGConfigurationVM>();
        }

        /// <summary>
        /// Gets what the luminaire dialog does.
        /// </summary>
        public ConfigurationType ConfigurationType { get; private set; }

        /// <summary>
        /// Gets the ECGs.
        /// </summary>
        public ObservableCollection<ECGConfigurationVM> ECGConfigurations { get; private set; }

        /// <summary>
        /// Gets the descriptions of the ECGs.
        /// </summary>
        public IEnumerable<ECGDescription> ECGCollection
        {
            get { return this.ECGConfigurations.Select(x => x.ECGDescription); }
        }

        /// <summary>
        /// Gets or sets the window of the luminaire dialog.
        /// </summary>
        public Window DialogWindow { get; set; }

        /// <summary>
        /// Adds an ECG.
        /// </summary>
        /// <param name="ecgConfiguration">the ECG</param>
        public void Add(ECGConfigurationVM ecgConfiguration)
        {
            this.dispatcher.Invoke(() => this.ECGConfigurations.Add(ecgConfiguration));
        }

        /// <summary>
        /// Adds an ECG taken from another file, marked as newly added.
        /// </summary>
        /// <param name="ecgDescription">the ECG</param>
        public void AddSyrovioECG(ECGDescription ecgDescription)
        {
            this.Add(new ECGConfigurationVM(ecgDescription, this.isSaveAllowed) { IsNewlyAdded = true });
        }

        /// <inheritdoc/>
        public IEnumerator<ECGConfigurationVM> GetEnumerator()
        {
            return this.ECGConfigurations.GetEnumerator();
        }

        /// <inheritdoc/>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Forgets the ECGs and the dialog window.
        /// </summary>
        public void Dispose()
        {
            this.ECGConfigurations.Clear();
            this.DialogWindow = null;
        }
    }
}
