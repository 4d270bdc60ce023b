/*
 * Represents an entry that links a quantity, a session identifier, an optional client id and an
 * offer flag with its DadosOferta data to a single Deal. It is a serializable entity that tracks
 * its own changes. Each scalar setter ignores an equal value and otherwise calls
 * OnPropertyChanged. That call moves the shared ChangeTracker to Modified unless the object is
 * Added or Deleted. The Deal reference and the DealId key are kept in step in both directions:
 * assigning Deal runs FixupDeal, which updates Deal.Cart and DealId, and assigning a different
 * DealId drops a Deal whose Id no longer matches. While IsDeserializing is set by the
 * serialization callbacks, this linking is skipped, and tracking is switched on only once
 * deserialization ends.
 */
namespace DAL
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Deal))]
    public class Cart: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        /// <summary>
        /// Key property. Once tracking is enabled, it may change only while the state is Added, and
        /// any other differing value throws InvalidOperationException. Assigning the current value
        /// never throws, because the equality check runs first.
        /// </summary>
        [DataMember]
        public int Id
        {
            get
            {
                return this._id;
            }
            set
            {
                if (this._id != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'Id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    this._id = value;
                    OnPropertyChanged("Id");
                }
            }
        }
        private int _id;
    
        [DataMember]
        public int Quantidade
        {
            get
            {
                return this._quantidade;
            }
            set
            {
                if (this._quantidade != value)
                {
                    this._quantidade = value;
                    OnPropertyChanged("Quantidade");
                }
            }
        }
        private int _quantidade;
    
        /// <summary>
        /// Strings compare by value here, so assigning an equal string held in another instance
        /// raises no notification.
        /// </summary>
        [DataMember]
        public string IdSession
        {
            get
            {
                return this._idSession;
            }
            set
            {
                if (this._idSession != value)
                {
                    this._idSession = value;
                    OnPropertyChanged("IdSession");
                }
            }
        }
        private string _idSession;
    
        /// <summary>
        /// Stores the old key as an original value before changing it. Outside deserialization, a
        /// Deal whose Id differs from the new value is set to null. That runs FixupDeal and removes
        /// this object from that Deal's Cart collection. For example, with Deal.Id 7, setting
        /// DealId to 9 clears Deal and then stores 9. When FixupDeal sets DealId to Deal.Id, the
        /// two match and Deal is kept.
        /// </summary>
        [DataMember]
        public int DealId
        {
            get
            {
                return this._dealId;
            }
            set
            {
                if (this._dealId != value)
                {
                    this.ChangeTracker.RecordOriginalValue("DealId", this._dealId);
                    if (!this.IsDeserializing)
                    {
                        if (this.Deal != null && this.Deal.Id != value)
                        {
                            this.Deal = null;
                        }
                    }
                    this._dealId = value;
                    OnPropertyChanged("DealId");
                }
            }
        }
        private int _dealId;
    
        /// <summary>
        /// Nullable comparison: null against 5 counts as a change, and null against null does not.
        /// </summary>
        [DataMember]
        public Nullable<int> ClienteId
        {
            get
            {
                return this._clienteId;
            }
            set
            {
                if (this._clienteId != value)
                {
                    this._clienteId = value;
                    OnPropertyChanged("ClienteId");
                }
            }
        }
        private Nullable<int> _clienteId;
    
        [DataMember]
        public bool Oferta
        {
            get
            {
                return this._oferta;
            }
            set
            {
                if (this._oferta != value)
                {
                    this._oferta = value;
                    OnPropertyChanged("Oferta");
                }
            }
        }
        private bool _oferta = false;

        #endregion
        #region Complex Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public DadosOferta DadosOferta
        {
            // On the first read, creates an empty DadosOferta and subscribes to its changes, but
            // only if nothing has initialized the property yet. After the flag is set, an explicit
            // null stays null and is not recreated.
            get
            {
                if (!this._dadosOfertaInitialized && this._dadosOferta == null)
                {
                    this._dadosOferta = new DadosOferta();
                    ((INotifyComplexPropertyChanging)this._dadosOferta).ComplexPropertyChanging += new EventHandler(this.HandleDadosOfertaChanging);
                }
                this._dadosOfertaInitialized = true;
                return this._dadosOferta;
            }
            // Sets the flag even for an equal value, so a later read never replaces what was
            // assigned.
            set
            {
                this._dadosOfertaInitialized = true;
                // Object.Equals treats two nulls or the same reference as equal, and otherwise
                // defers to DadosOferta's own Equals.
                if (!Object.Equals(this._dadosOferta, value))
                {
                    if (this._dadosOferta != null)
                    {
                        ((INotifyComplexPropertyChanging)this._dadosOferta).ComplexPropertyChanging -= new EventHandler(this.HandleDadosOfertaChanging);
                    }
                    // Marks this object Modified before the swap, so replacing the whole complex
                    // value counts as an edit just as a change inside it does.
                    this.HandleDadosOfertaChanging(this, null);
                    this._dadosOferta = value;
                    this.OnPropertyChanged("DadosOferta");
                    // Subscribes to the new instance, so later edits inside it also reach
                    // HandleDadosOfertaChanging.
                    if (value != null)
                    {
                        ((INotifyComplexPropertyChanging)this._dadosOferta).ComplexPropertyChanging += new EventHandler(this.HandleDadosOfertaChanging);
                    }
                }
            }
        }
        private DadosOferta _dadosOferta;
        private bool _dadosOfertaInitialized;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Compared by reference rather than Equals. The field is stored before FixupDeal runs, so
        /// the fixup reads the new Deal and gets the old one as previousValue.
        /// </summary>
        [DataMember]
        public Deal Deal
        {
            get
            {
                return this._deal;
            }
            set
            {
                if (!ReferenceEquals(this._deal, value))
                {
                    var previousValue = this._deal;
                    this._deal = value;
                    FixupDeal(previousValue);
                    OnNavigationPropertyChanged("Deal");
                }
            }
        }
        private Deal _deal;

        #endregion
        #region ChangeTracking
    
        #region Change Tracking

        /// <summary>
        /// Raises the flag before members are read, so the DealId and Deal setters store what
        /// arrives without updating each other.
        /// </summary>
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            this.IsDeserializing = true;
        }
        
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            this.IsDeserializing = false;
            // Tracking is switched on only after all members have been read.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        /// <summary>
        /// Called when this object turns Deleted. Deal is cleared through its setter, so FixupDeal
        /// takes this object out of the old Deal's Cart collection and records the original value
        /// if tracking is on.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.Deal = null;
        }
    
        #region Complex Property Change Tracking

        /// <summary>
        /// Unchanged or Modified becomes Modified, while Added and Deleted are left as they are.
        /// Used both by DadosOferta's change event and by the DadosOferta setter.
        /// </summary>
        private void HandleDadosOfertaChanging(object sender, System.EventArgs args)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
        }

        #endregion
        #region Navigation Fixup
    
        /// <summary>
        /// Does nothing during deserialization. Otherwise it moves this object from the old Deal's
        /// Cart collection to the new one, copies the new key and records the original Deal.
        /// </summary>
        private void FixupDeal(Deal previousValue)
        {
            if (this.IsDeserializing)
            {
                return;
            }
            
            // The Contains checks avoid removing twice and adding a duplicate when the other side
            // has already done the update.
            if (previousValue != null && previousValue.Cart.Contains(this))
            {
                previousValue.Cart.Remove(this);
            }
            
            if (this.Deal != null)
            {
                if (!this.Deal.Cart.Contains(this))
                {
                    this.Deal.Cart.Add(this);
                }
                // Goes through the DealId setter. Because Deal.Id equals the value, that setter
                // keeps Deal rather than clearing it.
                this.DealId = this.Deal.Id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the current Deal equals the recorded original, the change has been undone and
                // the record is dropped. For example, going from A to B records A, and going back
                // from B to A removes that record. Otherwise previousValue is recorded.
                if (ChangeTracker.OriginalValues.ContainsKey("Deal")
                    && (ChangeTracker.OriginalValues["Deal"] == this.Deal))
                {
                    ChangeTracker.OriginalValues.Remove("Deal");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Deal", previousValue);
                }
                // A Deal attached to a tracked object starts tracking too, so tracking spreads
                // along the link.
                if (this.Deal != null && !this.Deal.ChangeTracker.ChangeTrackingEnabled)
                {
                    this.Deal.StartTracking();
                }
            }
        }

        #endregion

    #endregion
    #region Changed Events
    
        /// <summary>
        /// Implemented explicitly, so subscribers must go through INotifyPropertyChanged. Handlers
        /// live in the private _propertyChanged event.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Reading ChangeTracker here creates a tracker if none exists yet. The state is updated
        /// before listeners are notified.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Notifies without touching the state. Navigation changes are tracked through the original
        /// values in FixupDeal instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
    #endregion
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // Creates a tracker on first read and subscribes HandleObjectStateChanging to it.
            get
            {
                if (this._changeTracker == null)
                {
                    this._changeTracker = new ObjectChangeTracker();
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return this._changeTracker;
            }
            // Moves the subscription from the old tracker to the new one, so only the current
            // tracker's state changes reach this object. After a null is assigned, the next read
            // creates a fresh tracker.
            set
            {
                if (this._changeTracker != null)
                {
                    this._changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                this._changeTracker = value;
                if (this._changeTracker != null)
                {
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// Reacts only to a move to Deleted, by clearing navigation links.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

    #endregion
    #region Association Fixup
    
        /// <summary>
        /// Has the ObjectStateChanging handler shape, so it can be attached to another object's
        /// tracker. When that object turns Deleted, MarkAsDeleted is called on this object.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                this.MarkAsDeleted();
            }
        }

    #endregion
        #region Deserialization Handling
        /// <summary>
        /// True only between the two serialization callbacks. Subclasses can read it, but only this
        /// class sets it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        #endregion
    }
}
