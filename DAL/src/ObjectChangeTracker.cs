/*
 * Self-tracking plumbing of the entities: each entity carries an ObjectChangeTracker that records
 * its state, the original values of its references and the objects added to or removed from its
 * collections, and raises ObjectStateChanging before its state changes.
 */
namespace DAL
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Implemented by the entities that carry a tracker, so StartTracking and MarkAsDeleted work on
    /// any of them.
    /// </summary>
    public interface IObjectWithChangeTracker
    {
        ObjectChangeTracker ChangeTracker { get; }
    }

    /// <summary>
    /// Raised by complex values such as DadosOferta before any of their properties changes.
    /// </summary>
    public interface INotifyComplexPropertyChanging
    {
        event EventHandler ComplexPropertyChanging;
    }

    /// <summary>
    /// Each state is a distinct bit, and the tracker holds exactly one of them at a time.
    /// </summary>
    public enum ObjectState
    {
        Unchanged = 0x1,
        Added = 0x2,
        Modified = 0x4,
        Deleted = 0x8
    }

    public class ObjectStateChangingEventArgs : EventArgs
    {
        public ObjectState NewState { get; set; }
    }

    [DataContract(IsReference = true)]
    public class ObjectChangeTracker
    {
        /// <summary>
        /// A new tracker starts as Added, so an entity built in code counts as new until its state
        /// is set otherwise.
        /// </summary>
        private ObjectState _objectState = ObjectState.Added;
        /// <summary>
        /// Maps a property name to the first value recorded for it.
        /// </summary>
        private readonly Dictionary<string, object> _originalValues = new Dictionary<string, object>();
        /// <summary>
        /// For each collection property, holds the objects added net of later removals. The removed
        /// dictionary below mirrors it.
        /// </summary>
        private readonly Dictionary<string, List<object>> _addedToCollections = new Dictionary<string, List<object>>();
        private readonly Dictionary<string, List<object>> _removedFromCollections = new Dictionary<string, List<object>>();

        public event EventHandler<ObjectStateChangingEventArgs> ObjectStateChanging;

        /// <summary>
        /// False by default. Until it becomes true, State writes and every Record call are ignored.
        /// </summary>
        [DataMember]
        public bool ChangeTrackingEnabled { get; set; }

        [DataMember]
        public ObjectState State
        {
            get { return _objectState; }
            set
            {
                // Only a real change with tracking on takes effect. Setting the same state, or any
                // state while tracking is off, changes nothing and raises no event.
                if (ChangeTrackingEnabled && _objectState != value)
                {
                    if (ObjectStateChanging != null)
                    {
                        // Handlers run before the new value is stored, so State still returns the
                        // old state during the event.
                        ObjectStateChanging(this, new ObjectStateChangingEventArgs { NewState = value });
                    }
                    _objectState = value;
                }
            }
        }

        public Dictionary<string, object> OriginalValues
        {
            get { return _originalValues; }
        }

        public void RecordOriginalValue(string propertyName, object value)
        {
            // Keeps only the first value per property, and records nothing while the entity is
            // Added. Example: recording Nome as A and then as B leaves A.
            if (ChangeTrackingEnabled && _objectState != ObjectState.Added && !_originalValues.ContainsKey(propertyName))
            {
                _originalValues[propertyName] = value;
            }
        }

        public void RecordAdditionToCollectionProperties(string propertyName, object value)
        {
            Record(_addedToCollections, _removedFromCollections, propertyName, value);
        }

        public void RecordRemovalFromCollectionProperties(string propertyName, object value)
        {
            Record(_removedFromCollections, _addedToCollections, propertyName, value);
        }

        // A change that undoes the opposite recorded change cancels it instead of being recorded.
        private void Record(Dictionary<string, List<object>> changes, Dictionary<string, List<object>> opposite, string propertyName, object value)
        {
            if (!ChangeTrackingEnabled)
            {
                return;
            }
            List<object> list;
            // Example: adding X to Deal records X as added. Removing X afterwards takes it out of
            // the added list and records nothing, so the net change is empty.
            if (opposite.TryGetValue(propertyName, out list) && list.Remove(value))
            {
                return;
            }
            if (!changes.TryGetValue(propertyName, out list))
            {
                // A list is created on the first change to a property. Duplicates are kept, so
                // adding the same object twice records it twice, and one removal cancels only one
                // of them.
                changes[propertyName] = list = new List<object>();
            }
            list.Add(value);
        }
    }

    public class TrackableCollection<T> : ObservableCollection<T>
    {
        // Removes item by item, so that each removal reaches the owner's fix-up.
        protected override void ClearItems()
        {
            // Iterates over a copy, because each Remove changes this collection while the loop
            // runs.
            new List<T>(this).ForEach(t => Remove(t));
        }
    }

    public static class ObjectWithChangeTrackerExtensions
    {
        public static void StartTracking(this IObjectWithChangeTracker trackingItem)
        {
            // Only turns tracking on; the state stays as it was, which is Added for a new tracker.
            trackingItem.ChangeTracker.ChangeTrackingEnabled = true;
        }

        public static void MarkAsDeleted(this IObjectWithChangeTracker trackingItem)
        {
            // Tracking is forced on first, because the State setter ignores writes while tracking
            // is off.
            trackingItem.ChangeTracker.ChangeTrackingEnabled = true;
            trackingItem.ChangeTracker.State = ObjectState.Deleted;
        }
    }
}
