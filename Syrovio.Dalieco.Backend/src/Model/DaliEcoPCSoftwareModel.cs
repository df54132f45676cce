/*
 * Holds the eco configuration and the master remote control configuration, and saves or loads them
 * as two XML parts of an Open Packaging Conventions package. The model subscribes
 * OnPropertyChanged to each child's PropertyChanged and moves that subscription whenever a child
 * is replaced, so edits inside a child reach the model's listeners. Changed combines the model's
 * own flag with the flags of both children. Deserialize builds a fresh default model and replaces
 * each child with the deserialized part when that part's Version matches. Serialize writes both
 * children back as parts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Syrovio.Tools.Logging;
using Syrovio.Tools.Mvvm;

namespace Syrovio.Dalieco.Backend.Model
{
    [Serializable]
    public class DaliEcoPCSoftwareModel : BaseModel
    {
        /// <summary>
        /// Part names inside the package. Serialize and Deserialize must use the same paths, or
        /// saved files cannot be read back.
        /// </summary>
        private const string                  DaliEcoPartPath        = "/DALIeco";
        private const string                  MasterRemotePartPath   = "/MasterRemote";
        /// <summary>
        /// Read only by DefaultMode; the constructor passes SINGLE_OFFICE directly.
        /// </summary>
        private const DaliEcoConfigurationV1.Modes DefaultModeValue       = DaliEcoConfigurationV1.Modes.SINGLE_OFFICE;

        private       DaliEcoConfigurationV1 ecoConfiguration;
        private       MasterRemoteControlConfigurationV1 remoteControlConfiguration;
        private       bool                   modelBusy;
        #region Constructors

        /// <summary>
        /// Both children are created as defaults and subscribed at once, so the getters and Changed
        /// can use them without null checks.
        /// </summary>
        public DaliEcoPCSoftwareModel()
        {
            ecoConfiguration           = new DaliEcoConfigurationV1(DaliEcoConfigurationV1.Modes.SINGLE_OFFICE);
            remoteControlConfiguration = new MasterRemoteControlConfigurationV1();
            ecoConfiguration           .PropertyChanged += OnPropertyChanged;
            remoteControlConfiguration .PropertyChanged += OnPropertyChanged;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Static and excluded from XML serialization. Returns the enum member name of the default
        /// mode, "SINGLE_OFFICE".
        /// </summary>
        [XmlIgnore]
        public static string  DefaultMode
        {
            get
            {
                return DefaultModeValue.ToString();
            }
        }

        public DaliEcoConfigurationV1 DeParameters
        {
            get
            {
                return ecoConfiguration;
            }
            set
            {
                // Assigning an equal configuration does nothing, so no event is raised and the
                // subscription stays as it is. Otherwise the handler is removed from the old
                // instance before the new one is subscribed, which stops a replaced configuration
                // from still reporting into this model.
                if (!value.Equals(ecoConfiguration))
                {
                    if (null != ecoConfiguration)
                        ecoConfiguration  .PropertyChanged -= OnPropertyChanged;
                    ecoConfiguration       = value;
                    ecoConfiguration          .PropertyChanged += OnPropertyChanged;
                    RaisePropertyChanged("DeParameters");
                }
            }
        }

        public MasterRemoteControlConfigurationV1 MrcParameters
        {
            get
            {
                return remoteControlConfiguration;
            }
            set
            {
                // Same replace-and-resubscribe steps as DeParameters, applied to the remote
                // control configuration.
                if (!value.Equals(remoteControlConfiguration))
                {
                    if (null != remoteControlConfiguration)
                        remoteControlConfiguration.PropertyChanged -= OnPropertyChanged;
                    remoteControlConfiguration      = value;
                    remoteControlConfiguration         .PropertyChanged += OnPropertyChanged;
                    RaisePropertyChanged("MrcParameters");
                }
            }
        }

        [XmlIgnore]
        public bool ModelBusy
        {
            get
            {
                return modelBusy;
            }
            set
            {
                if (!value.Equals(modelBusy))
                {
                    modelBusy = value;
                    RaisePropertyChanged("ModelBusy");
                }
            }
        }

        [XmlIgnore]
        public override bool Changed
        {
            get
            {
                // True when any of the three flags is set, so a change inside either child marks
                // the whole model as changed.
                return base.Changed || ecoConfiguration.Changed || remoteControlConfiguration.Changed;
            }

            set
            {
                // The comparison is with the combined value. Setting false while only one child is
                // changed still clears all three flags, and setting a value equal to the combined
                // one does nothing.
                if (!value.Equals(Changed))
                {
                    ecoConfiguration         .Changed = value;
                    remoteControlConfiguration.Changed = value;
                    base                     .Changed = value;
                    RaisePropertyChanged("Changed");
                }
            }
        }

        #endregion Properties
        
        #region Methods
        /// <summary>
        /// Reads a package from the stream and returns a new model. rawDocument receives the loaded
        /// XML of the eco part; it starts as an empty document so that it is assigned on every
        /// path.
        /// </summary>
        public static DaliEcoPCSoftwareModel Deserialize(Stream stream, out XDocument rawDocument)
        {
            rawDocument = new XDocument();
            DaliEcoPCSoftwareModel model = new DaliEcoPCSoftwareModel();
            // The flag is cleared when loading ends, whether it succeeds or an exception is rethrown.
            IsDeserializing   = true;
            try
            {
                Package package    = Package.Open(stream, FileMode.Open);
                Uri     deUri      = new Uri(DaliEcoPartPath, UriKind.Relative);
                if (package.PartExists(deUri))
                {
                    PackagePart part  = package.GetPart(deUri);
                    part.GetStream().Seek(0, SeekOrigin.Begin);
                    rawDocument       = XDocument.Load(part.GetStream());
                    // Without a Version attribute on the root, the part is rejected as "Far too
                    // old".
                    IEnumerable<string> rootAttributes = rawDocument.Root.Attributes().Where(attr => attr.Name == "Version").Select(attr => attr.Value);
                    if(1 == rootAttributes.Count())
                    {
                        // The stream is set back to its start so that the serializer reads the
                        // whole part after XDocument.Load has read it.
                        part.GetStream().Seek(0, SeekOrigin.Begin);
                        // The version is compared with the configuration's Version. If equal, the
                        // part is loaded; if larger, it throws "Too new"; if smaller, it falls
                        // through and keeps the default configuration. A non-numeric version makes
                        // ulong.Parse throw.
                        if (ulong.Parse(rootAttributes.ElementAt(0)) == model.DeParameters.Version)
                        {    
                        XmlSerializer           xml = new XmlSerializer(typeof(DaliEcoConfigurationV1));
                                    // Assigning through the property moves the change subscription
                                    // to the loaded instance.
                                    model.DeParameters = xml.Deserialize(part.GetStream()) as DaliEcoConfigurationV1;
                    }
                    else if (ulong.Parse(rootAttributes.ElementAt(0)) >= model.DeParameters.Version)
                    {
                            throw new Exception("Too new");
                    }
                    }
                    else
                    {
                        throw new Exception("Far too old");
                    }
                }
                else
                {
                    throw new Exception("Package corrupt");
                }

                Uri     mrcUri = new Uri(MasterRemotePartPath, UriKind.Relative);
                if (package.PartExists(mrcUri))
                {
                    PackagePart part = package.GetPart(mrcUri);
                    part.GetStream().Seek(0, SeekOrigin.Begin);
                    // The remote part is checked the same way as the eco part, but its Version is
                    // compared against DeParameters.Version, which by now may be the loaded eco
                    // configuration.
                    IEnumerable<string> rootAttributes = XDocument.Load(part.GetStream()).Root.Attributes().Where(attr => attr.Name == "Version").Select(attr => attr.Value);
                    if (1 == rootAttributes.Count())
                    {
                        part.GetStream().Seek(0, SeekOrigin.Begin);
                        if (ulong.Parse(rootAttributes.ElementAt(0)) == model.DeParameters.Version)
                        {
                            XmlSerializer           xml = new XmlSerializer(typeof(MasterRemoteControlConfigurationV1));
                                        model.MrcParameters = xml.Deserialize(part.GetStream()) as MasterRemoteControlConfigurationV1;
                        }
                        else if (ulong.Parse(rootAttributes.ElementAt(0)) >= model.DeParameters.Version)
                        {
                            throw new Exception("Too new");
                        }
                    }
                    else
                    {
                        throw new Exception("Far too old");
                    }
                }
                else
                {
                    // A missing remote part fails the whole load even when the eco part was read.
                    throw new Exception("Package corrupt");
                }
            }
            catch  (IOException ioe)
            {
                // Every failure is logged and rethrown with throw, which keeps the original stack
                // trace, so the caller gets no model.
                LogBook.Add(LogType.Exception, ioe);
                throw;
            }
            catch (Exception e)
            {
                LogBook.Add(LogType.Exception, e);
                throw;
            }
            finally
            {
                IsDeserializing   = false;
            }
            return model;
        }        

        /// <summary>
        /// Replaces the remote configuration with the same subscription handling as MrcParameters,
        /// but raises no MrcParameters notification.
        /// </summary>
        public void SetRemoteControlConfiguration(MasterRemoteControlConfigurationV1 remoteControlConfiguration)
        {
            if (!remoteControlConfiguration.Equals(this.remoteControlConfiguration))
            {
                if (null != this.remoteControlConfiguration)
                    this.remoteControlConfiguration.PropertyChanged -= OnPropertyChanged;
                this.remoteControlConfiguration = remoteControlConfiguration;
                this.remoteControlConfiguration                 .PropertyChanged += OnPropertyChanged;
            }
        }
        
        public void Serialize(Stream stream)
        {
            try
            {
                // FileMode.Create starts a new package on the stream, and disposing it at the end
                // of the using block writes the parts out.
                using (Package package = Package.Open(stream, FileMode.Create))
                {
                    Uri          deUri  = new Uri(DaliEcoPartPath, UriKind.Relative);
                    PackagePart  dePart = package .CreatePart(deUri, "text/xml", CompressionOption.Normal);
                    // Each serializer is built from the runtime type of its configuration, so a
                    // derived instance is written with its own members.
                    XmlSerializer    xml = new XmlSerializer(DeParameters.GetType());
                                     xml.Serialize(dePart.GetStream(), DeParameters);
                                        dePart.GetStream().Flush();
                    Uri          mrcUri = new Uri(MasterRemotePartPath, UriKind.Relative);
                    PackagePart mrcPart = package .CreatePart(mrcUri, "text/xml", CompressionOption.Normal);
                    xml                 = new XmlSerializer(MrcParameters.GetType());
                                          xml.Serialize(mrcPart.GetStream(), MrcParameters);
                                          mrcPart.GetStream().Flush();
                }
                // Reached only after the package has closed without error. A failed save is logged
                // and rethrown without this notification.
                RaisePropertyChanged("Changed", true);
            }
            catch (Exception e)
            {
                LogBook.Add(LogType.Exception, e);
                throw;
            }
        }

        #endregion Methods
    }
}
