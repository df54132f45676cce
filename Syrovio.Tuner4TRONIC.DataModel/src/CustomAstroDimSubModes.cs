/*
 * Holds one custom AstroDim submode as three generically typed values: a name, a value and a
 * validity flag. Each property setter stores its value and then raises a change notification
 * through the NotificationObject base, so listeners hear about each assignment.
 */
namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;

    using Common.Helper;

    /// <summary>
    /// Custom AstroDim modes with its submodes
    /// </summary>
    [Serializable]
    public class CustomAstroDimSubModes<TSubModeName, TSubModeValue, TIsValid> : NotificationObject
    {
        private TSubModeName submodeName;
        private TSubModeValue submodeValue;
        private TIsValid isValid;
        /// <summary>
        /// Encapsulates customastrodim subModes
        /// </summary>
        public CustomAstroDimSubModes()
        {
        }

        /// <summary>
        /// Stores the arguments straight into the backing fields, so no change notification is
        /// raised for these starting values.
        /// </summary>
        public CustomAstroDimSubModes(TSubModeName name,TSubModeValue value,TIsValid isvalid)
        {
            submodeName = name;
            submodeValue = value;
            isValid = isvalid;

        }

        public TSubModeValue SubModeValue 
        {
            get
            {
                return submodeValue;
            }
            set
            {

                submodeValue = value;
                // No comparison with the old value comes first, so assigning an equal value still
                // raises the notification.
                RaisePropertyChanged(() => SubModeValue);
            
            }


        }

        public TSubModeName SubModeName
        {
            get
            {
                return submodeName;
            }
            set
            {

                submodeName = value;
                RaisePropertyChanged(() => SubModeName);
            }


        }

        public TIsValid IsValid {
            get { return isValid; }
            set {

                isValid = value;
                RaisePropertyChanged(() => IsValid);
            }
        }
    }

    
}
