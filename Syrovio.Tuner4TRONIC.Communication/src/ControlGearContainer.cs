namespace Syrovio.Tuner4TRONIC.Communication
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    /// <summary> This type defines the port/ ECG information</summary>
    public class ControlGearContainer : IList<IECGDevice>
    {
        private readonly IList<IECGDevice> list = new List<IECGDevice>();

        #region List Manipulation Methods

        /// <summary> The count</summary>
        public int Count
        {
            get { return this.list.Count; }
        }

        /// <summary> The IsReadOnly</summary>
        public bool IsReadOnly
        {
            get { return this.list.IsReadOnly; }
        }

        /// <summary> The getter and setter method for index values</summary>
        /// <param name="index">index values</param>
        /// <returns>returns ECGDevice</returns>
        public IECGDevice this[int index]
        {
            get
            {
                return this.list[index];
            }

            set
            {
                this.list[index] = value;
            }
        }

        /// <summary> method to add the ECGDevice</summary>
        /// <param name="item"> control gear device</param>
        public void Add(IECGDevice item)
        {
            this.list.Add(item);
        }

        /// <summary> method to clear the list</summary>
        public void Clear()
        {
            // Every device is destroyed before the list is emptied, so their DALI event
            // subscriptions are dropped; an empty list is left as it is.
            if (this.list != null && list.Count > 0)
            {
                foreach (IECGDevice eG in this.list)
                {
                    // Only the two known concrete types are destroyed; any other IECGDevice is
                    // removed from the list without being destroyed.
                    if (eG is ECGDevice)
                    {
                        ((ECGDevice)eG).Destroy();
                    }
                    else if (eG is ECGDeviceOT)
                    {
                        ((ECGDeviceOT)eG).Destroy();
                    }
                }

                if (this.list != null)
                {
                    this.list.Clear();
                }
            }
        }

        /// <summary> To check if item is present</summary>
        /// <param name="item">control gear device</param>
        /// <returns>true if item exists</returns>
        public bool Contains(IECGDevice item)
        {
            return this.list.Contains(item);
        }

        /// <summary> To copy into sequence </summary>
        /// <param name="array">array of control gear device</param>
        /// <param name="arrayIndex">arrayIndex</param>
        public void CopyTo(IECGDevice[] array, int arrayIndex)
        {
            this.list.CopyTo(array, arrayIndex);
        }

        /// <summary> Gets enumerator </summary>
        /// <returns>enumerator</returns>
        public IEnumerator<IECGDevice> GetEnumerator()
        {
            return this.list.GetEnumerator();
        }

        /// <summary> Gets Enumerator</summary>
        /// <returns>Enumerator</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary> to get the index of the item</summary>
        /// <param name="item"> control gear device</param>
        /// <returns>index of the item</returns>
        public int IndexOf(IECGDevice item)
        {
            return this.list.IndexOf(item);
        }

        /// <summary> To insert into list</summary>
        /// <param name="index">int index</param>
        /// <param name="item">control gear device</param>
        public void Insert(int index, IECGDevice item)
        {
            this.list.Insert(index, item);
        }

        /// <summary> To remove an item</summary>
        /// <param name="item">control gear device</param>
        /// <returns>true if most of the queries are successful</returns>
        public bool Remove(IECGDevice item)
        {
            return this.list.Remove(item);
        }

        /// <summary> To remove item at an index</summary>
        /// <param name="index">item to remove</param>
        public void RemoveAt(int index)
        {
            this.list.RemoveAt(index);
        }

        /// <summary> This method is used to optimize control gear container in regards to unique ecg instance based on ecg serial number</summary>
        /// <returns> returns optimized unique ecg instance as list of ecg device</returns>
        public IList<IECGDevice> OptimizeControlGearContainerForUniqueECGInstance()
        {
            // Groups every device by the serial number in its ECG details, so a device with null
            // ECGInfo would throw here; each group with more than one member is a driver seen
            // under several short addresses.
            List<System.Linq.IGrouping<ulong, IECGDevice>> deviceListWithSameSerialNumber = this.list.GroupBy(x => x.ECGInfo.SerialNumber).ToList();

            if (deviceListWithSameSerialNumber != null)
            {
                // Only duplicate serial numbers trigger a merge; when every serial number is
                // unique the list is returned unchanged.
                if (deviceListWithSameSerialNumber.Any(x => x.Count() > 1))
                {
                    // Keeps only the groups with duplicates, so single-entry groups are never
                    // touched or removed.
                    List<System.Linq.IGrouping<ulong, IECGDevice>> deviceListWithSameSerialNumberToDelete = deviceListWithSameSerialNumber.Where(x => x.Count() > 1).ToList();

                    // To Delete
                    List<IECGDevice> deviceToDelete = deviceListWithSameSerialNumberToDelete.SelectMany(x => x).ToList();
                    // Flattens the short addresses of all duplicates in group order, e.g. two
                    // groups at addresses 3,7 and 5,9 give the list 3,7,5,9.
                    List<byte> instanceShortAdressAllocated = deviceListWithSameSerialNumberToDelete.SelectMany(x => new List<byte>(x.Select(z => z.ShortAddressAllocated)), (x, y) => y).ToList();

                    // Assign the shortAddressAllocated to First element as instance will be removed             
                    deviceToDelete[0].InstanceShortAdressAllocated = instanceShortAdressAllocated;
                    // Every duplicate except the first is removed, so the first device ends up
                    // carrying the short addresses of all groups, not only those of its own serial
                    // number.
                    foreach (IECGDevice device in deviceToDelete)
                    {
                        // Equals is compared against the one kept entry, so a device that is equal
                        // to it is kept in the list as well.
                        if (!device.Equals(deviceToDelete[0]))
                        {
                            this.list.Remove(device);
                        }
                    }
                }
            }

            // Returns the inner list itself, not a copy, so changes by the caller change this
            // container.
            return this.list;
        }
        #endregion

        #region Methods

        /// <summary> Gets device in the port, checks if it exists</summary>
        /// <param name="port">COM port for which we need to read from</param>
        /// <param name="shortAddress">short address of the ecg</param>
        /// <returns>the device</returns>
        internal IECGDevice GetDevice(byte port, byte shortAddress)
        {
            // Matches only on the allocated short address; the port argument does not take part in
            // the search.
            if (this.list.Any(x => x.ShortAddressAllocated == shortAddress))
            {
                return this.list.FirstOrDefault(x => x.ShortAddressAllocated == shortAddress);
            }

            return null;
        }

        /// <summary>Destroys all devices in this port</summary>
        /// <param name="port">The COM port for which we need to check</param>
        [SuppressMessage("Microsoft.Design", "CA1801:ReviewUnusedParameters", MessageId = "0#")]
        internal void DestroyAllDeviceOnPort(byte port)
        {
        }

        /// <summary> Gets or makes control gear on the Port and on the short address</summary>
        /// <param name="port">port for combiox</param>
        /// <param name="shortAddress">short address of the ecg</param>
        /// <param name="daliUnit"> the DALI Unit</param>
        /// <returns>a new device if it does not exists, an exisiting one incase it exists</returns>
        internal IECGDevice GetMakeControlGear(byte port, byte shortAddress, DaliUnit daliUnit)
        {
            // An existing device at that short address is reused whatever its port, so the DALI
            // unit passed in is used only when a new device is created.
            if (this.list.Any(x => x.ShortAddressAllocated == shortAddress))
            {
                return this.list.FirstOrDefault(x => x.ShortAddressAllocated == shortAddress);
            }
            else
            {
                // A new device is always an ECGDevice and is added before being returned, so the
                // next call with the same short address gets this same instance.
                IECGDevice device = new ECGDevice(daliUnit, shortAddress);                
                this.list.Add(device);
                return device;
            }            
        }
        #endregion
    }
}
