namespace Syrovio.Tuner4TRONIC.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Carries the messages between the view models of the features. A communicator is known by the
    /// guid of its configuration and its name; a message reaches every other communicator whose
    /// guid and name stand in the message's catchers (an empty name: the guid alone).
    /// </summary>
    public class DuplexCommunicator
    {
        /// <summary>
        /// All communicators that receive messages
        /// </summary>
        private static readonly List<DuplexCommunicator> Communicators = new List<DuplexCommunicator>();

        /// <summary>
        /// Guid of the configuration followed by the name
        /// </summary>
        private readonly string key;

        /// <summary>
        /// Initializes a new instance of the <see cref="DuplexCommunicator"/> class.
        /// </summary>
        /// <param name="guid">guid of the configuration</param>
        /// <param name="name">name of the receiver, empty for the receiver of broadcasts</param>
        public DuplexCommunicator(Guid guid, string name)
        {
            this.key = string.Concat(guid, name);
            lock (Communicators)
            {
                Communicators.Add(this);
            }
        }

        /// <summary>
        /// Notify event
        /// </summary>
        public event FeatureNotification NotifyChanged;

        /// <summary>
        /// Sends the message to its catchers.
        /// </summary>
        /// <param name="sender">value sent</param>
        /// <param name="e">message</param>
        /// <returns>true if a catcher received the message</returns>
        public bool OnChanged(object sender, FeatureEventArgs e)
        {
            List<DuplexCommunicator> catchers;
            lock (Communicators)
            {
                catchers = Communicators.Where(x => x != this && e.CatchersName != null && e.CatchersName.Contains(x.key)).ToList();
            }

            bool received = false;
            foreach (DuplexCommunicator catcher in catchers)
            {
                if (catcher.NotifyChanged != null)
                {
                    catcher.NotifyChanged.Invoke(sender, e);
                    received = true;
                }
            }

            return received;
        }

        /// <summary>
        /// Forgets all communicators, e.g. when another configuration is opened.
        /// </summary>
        public void ClearList()
        {
            lock (Communicators)
            {
                Communicators.Clear();
            }
        }
    }
}
