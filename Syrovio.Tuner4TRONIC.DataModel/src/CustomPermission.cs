/*
 * Holds one application permission entry: a value, a display text and three selection flags for
 * the everyone, service-and-master-key and only-master-key levels. All five are generic type
 * parameters, so the class sets no type, range or null rule on them. Each setter stores its value
 * and then raises a change notification through the NotificationObject base, and each property
 * carries Trackable(true).
 */
namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;
    using Common.Helper;


    [Serializable]
    /// <summary>
    /// CustomPermission holds the application permission information
    /// </summary>
    public class CustomPermission<TPermissionValue, TPermissionText, TEveryonePermissionIsSelected, TServiceAndMasterKeyPermissionIsSelected,
        TOnlyMasterKeyPermissionIsSelected> : NotificationObject
    {
        /// <summary>
        /// Backing fields for the five properties. They are written by the second constructor or by
        /// the setters.
        /// </summary>
        private TPermissionValue permissionValue;
        private TPermissionText permissionText;
        private TEveryonePermissionIsSelected everyonePermissionIsSelected;
        private TServiceAndMasterKeyPermissionIsSelected serviceAndMasterKeyPermissionIsSelected;
        private TOnlyMasterKeyPermissionIsSelected onlyMasterKeyPermissionIsSelected;

        /// <summary>
        /// Initialize an instance of the CustomPermission class.
        /// </summary>
        public CustomPermission()
        {
        }
        /// <summary>
        /// Initialize an instance of the CustomPermission class.
        /// </summary>
        public CustomPermission(TPermissionValue permissionValue, TPermissionText permissionText, TEveryonePermissionIsSelected noKeyPermissionIsSelected, TServiceAndMasterKeyPermissionIsSelected 
            masterKeyPermissionIsSelected, TOnlyMasterKeyPermissionIsSelected serviceKeyPermissionIsSelected)
        {
            // Arguments are stored by position. The third argument goes to the everyone flag, the
            // fourth to the service-and-master-key flag and the fifth to the only-master-key flag.
            this.permissionValue = permissionValue;
            this.permissionText = permissionText;
            this.everyonePermissionIsSelected = noKeyPermissionIsSelected;
            this.serviceAndMasterKeyPermissionIsSelected = masterKeyPermissionIsSelected;
            this.onlyMasterKeyPermissionIsSelected = serviceKeyPermissionIsSelected;

        }

        /// <summary>
        /// PermissionValue
        /// </summary>
        [Trackable(true)]
        public TPermissionValue PermissionValue 
        {
            get {

                return this.permissionValue;
            }
            set
            {


                // No equality check comes before the notification, so setting the same value again
                // still raises it.
                this.permissionValue = value;
                RaisePropertyChanged(() => PermissionValue);

            }
        
        }
        /// <summary>
        /// PermissionText
        /// </summary>
        [Trackable(true)]
        public TPermissionText PermissionText 
        {

            get
            {

                return this.permissionText;
            }
            set
            {


                // Text is stored as given. A null or empty value is not rejected or replaced.
                this.permissionText = value;
                RaisePropertyChanged(() => PermissionText);

            }
        
        }
        /// <summary>
        /// EveryonePermissionIsSelected
        /// </summary>
        [Trackable(true)]
        public TEveryonePermissionIsSelected EveryonePermissionIsSelected
        {

            get
            {

                return this.everyonePermissionIsSelected;
            }
            set
            {


                // The three selection flags are independent. Setting one does not clear or change
                // the other two, so any rule that only one level is selected must be kept by the
                // caller.
                this.everyonePermissionIsSelected = value;
                RaisePropertyChanged(() => EveryonePermissionIsSelected);

            }

        }

        /// <summary>
        /// ServiceAndMasterKeyPermissionIsSelected
        /// </summary>
        [Trackable(true)]
        public TServiceAndMasterKeyPermissionIsSelected ServiceAndMasterKeyPermissionIsSelected
        {

            get
            {

                return this.serviceAndMasterKeyPermissionIsSelected;
            }
            set
            {


                // Assignment comes before the notification so handlers reading the property see
                // the new value.
                this.serviceAndMasterKeyPermissionIsSelected = value;
                RaisePropertyChanged(() => ServiceAndMasterKeyPermissionIsSelected);

            }

        }

        /// <summary>
        /// OnlyMasterKeyPermissionIsSelected
        /// </summary>
        [Trackable(true)]
        public TOnlyMasterKeyPermissionIsSelected OnlyMasterKeyPermissionIsSelected
        {

            get
            {

                return this.onlyMasterKeyPermissionIsSelected;
            }
            set
            {


                // Same store-then-notify order as the other setters, again with no check for an
                // unchanged value.
                this.onlyMasterKeyPermissionIsSelected = value;
                RaisePropertyChanged(() => OnlyMasterKeyPermissionIsSelected);

            }

        }


    }
}
