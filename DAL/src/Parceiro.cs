/*
 * Represents a record with name, contact and address fields, an Id key and three one-to-many links
 * (Artigo, Deal and GeoLocal). It is a serializable entity that tracks its own changes. Scalar
 * setters ignore equal values and call OnPropertyChanged, which marks the shared ChangeTracker
 * Modified unless the object is Added or Deleted. Each collection is created on first read and
 * wired to a fixup handler. Adding an item points its Parceiro back here, starts its tracking and
 * records the addition. Removing an item clears that back-reference if it still points here and
 * records the removal. The handlers are idle during deserialization, and once tracking is enabled
 * the collections can no longer be replaced.
 */
namespace DAL
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(GeoLocal))]
    [KnownType(typeof(Artigo))]
    [KnownType(typeof(Deal))]
    public class Parceiro: IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public string Nome
        {
            get
            {
                return this._nome;
            }
            set
            {
                if (this._nome != value)
                {
                    this._nome = value;
                    OnPropertyChanged("Nome");
                }
            }
        }
        private string _nome;
    
        /// <summary>
        /// Nullable, so an absent value is null rather than zero. Null against 0 counts as a
        /// change.
        /// </summary>
        [DataMember]
        public Nullable<int> NIF
        {
            get
            {
                return this._nIF;
            }
            set
            {
                if (this._nIF != value)
                {
                    this._nIF = value;
                    OnPropertyChanged("NIF");
                }
            }
        }
        private Nullable<int> _nIF;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [DataMember]
        public string Email
        {
            get
            {
                return this._email;
            }
            set
            {
                if (this._email != value)
                {
                    this._email = value;
                    OnPropertyChanged("Email");
                }
            }
        }
        private string _email;
    
        [DataMember]
        public string Telefone
        {
            get
            {
                return this._telefone;
            }
            set
            {
                if (this._telefone != value)
                {
                    this._telefone = value;
                    OnPropertyChanged("Telefone");
                }
            }
        }
        private string _telefone;
    
        [DataMember]
        public string Morada
        {
            get
            {
                return this._morada;
            }
            set
            {
                if (this._morada != value)
                {
                    this._morada = value;
                    OnPropertyChanged("Morada");
                }
            }
        }
        private string _morada;
    
        [DataMember]
        public string CodPostal
        {
            get
            {
                return this._codPostal;
            }
            set
            {
                if (this._codPostal != value)
                {
                    this._codPostal = value;
                    OnPropertyChanged("CodPostal");
                }
            }
        }
        private string _codPostal;
    
        [DataMember]
        public string Localidade
        {
            get
            {
                return this._localidade;
            }
            set
            {
                if (this._localidade != value)
                {
                    this._localidade = value;
                    OnPropertyChanged("Localidade");
                }
            }
        }
        private string _localidade;
    
        /// <summary>
        /// Key property. Once tracking is enabled, it may change only while the state is Added, and
        /// any other differing value throws InvalidOperationException. Assigning the current value
        /// never throws, because the comparison runs first.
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
        public string Url
        {
            get
            {
                return this._url;
            }
            set
            {
                if (this._url != value)
                {
                    this._url = value;
                    OnPropertyChanged("Url");
                }
            }
        }
        private string _url;
    
        [DataMember]
        public string Apresentacao
        {
            get
            {
                return this._apresentacao;
            }
            set
            {
                if (this._apresentacao != value)
                {
                    this._apresentacao = value;
                    OnPropertyChanged("Apresentacao");
                }
            }
        }
        private string _apresentacao;
    
    #endregion
    #region Navigation Properties
    
        [DataMember]
        public TrackableCollection<Artigo> Artigo
        {
            // Created empty on first read and wired to FixupArtigo, so a fresh object never
            // returns null and every later Add or Remove runs the fixup.
            get
            {
                if (this._artigo == null)
                {
                    this._artigo = new TrackableCollection<Artigo>();
                    this._artigo.CollectionChanged += FixupArtigo;
                }
                return this._artigo;
            }
            // Replacing the whole collection is allowed only while tracking is off; otherwise a
            // different reference throws. Assigning the same reference is a no-op.
            set
            {
                if (!ReferenceEquals(this._artigo, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler is moved from the old collection to the new one, so the detached
                    // collection no longer affects this object. No fixup runs for items already in
                    // the new collection, so their Parceiro is not set here.
                    if (this._artigo != null)
                    {
                        this._artigo.CollectionChanged -= FixupArtigo;
                    }
                    this._artigo = value;
                    if (this._artigo != null)
                    {
                        this._artigo.CollectionChanged += FixupArtigo;
                    }
                    OnNavigationPropertyChanged("Artigo");
                }
            }
        }
        private TrackableCollection<Artigo> _artigo;
    
        [DataMember]
        public TrackableCollection<Deal> Deal
        {
            // Same first-read creation as Artigo, wired to FixupDeal.
            get
            {
                if (this._deal == null)
                {
                    this._deal = new TrackableCollection<Deal>();
                    this._deal.CollectionChanged += FixupDeal;
                }
                return this._deal;
            }
            // Same replacement rules as Artigo: this throws while tracking is on, moves the
            // FixupDeal subscription, and does not fix up existing items.
            set
            {
                if (!ReferenceEquals(this._deal, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (this._deal != null)
                    {
                        this._deal.CollectionChanged -= FixupDeal;
                    }
                    this._deal = value;
                    if (this._deal != null)
                    {
                        this._deal.CollectionChanged += FixupDeal;
                    }
                    OnNavigationPropertyChanged("Deal");
                }
            }
        }
        private TrackableCollection<Deal> _deal;
    
        [DataMember]
        public TrackableCollection<GeoLocal> GeoLocal
        {
            // Same first-read creation as Artigo, wired to FixupGeoLocal.
            get
            {
                if (this._geoLocal == null)
                {
                    this._geoLocal = new TrackableCollection<GeoLocal>();
                    this._geoLocal.CollectionChanged += FixupGeoLocal;
                }
                return this._geoLocal;
            }
            // Same replacement rules as Artigo: this throws while tracking is on, moves the
            // FixupGeoLocal subscription, and does not fix up existing items.
            set
            {
                if (!ReferenceEquals(this._geoLocal, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (this._geoLocal != null)
                    {
                        this._geoLocal.CollectionChanged -= FixupGeoLocal;
                    }
                    this._geoLocal = value;
                    if (this._geoLocal != null)
                    {
                        this._geoLocal.CollectionChanged += FixupGeoLocal;
                    }
                    OnNavigationPropertyChanged("GeoLocal");
                }
            }
        }
        private TrackableCollection<GeoLocal> _geoLocal;

    #endregion
    #region ChangeTracking
    
        #region Change Tracking

        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Raises the flag before members are read, so adding items to the collections does not
            // run the fixup handlers.
            this.IsDeserializing = true;
        }
        
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            this.IsDeserializing = false;
            // Tracking is switched on only after all members have been read. After that, the
            // collection setters reject replacement.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        /// <summary>
        /// Empties all three link collections. Called from HandleObjectStateChanging when this
        /// object turns Deleted.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.Artigo.Clear();
            this.Deal.Clear();
            this.GeoLocal.Clear();
        }
    
        #region Navigation Fixup
    
        /// <summary>
        /// Keeps Artigo items linked back to this object and, when tracking is on, records each
        /// addition and removal under the name Artigo.
        /// </summary>
        private void FixupArtigo(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Either list may be null (a Reset carries neither), so each is checked. A Replace
            // supplies both lists and runs both loops.
            if (e.NewItems != null)
            {
                foreach (Artigo item in e.NewItems)
                {
                    // Links each added item back to this object, whatever Parceiro it had before.
                    item.Parceiro = this;
                    // Only a tracked parent starts tracking on a new child and records the
                    // addition. An untracked parent just sets the link.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Artigo", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Artigo item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here, so an item whose
                    // Parceiro already names another object keeps that link.
                    if (ReferenceEquals(item.Parceiro, this))
                    {
                        item.Parceiro = null;
                    }
                    // The removal is recorded whether or not the back-reference was cleared.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Artigo", item);
                    }
                }
            }
        }
        
        /// <summary>
        /// Same steps as FixupArtigo for Deal items: link added items back here, start their
        /// tracking, and record additions and removals under the name Deal.
        /// </summary>
        private void FixupDeal(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Deal item in e.NewItems)
                {
                    // Each added Deal is pointed at this object, even if it belonged elsewhere.
                    item.Parceiro = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Deal", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Deal item in e.OldItems)
                {
                    // Cleared only when it still points here, so a Deal already reassigned keeps
                    // its new Parceiro.
                    if (ReferenceEquals(item.Parceiro, this))
                    {
                        item.Parceiro = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Deal", item);
                    }
                }
            }
        }
        
        /// <summary>
        /// Same steps as FixupArtigo for GeoLocal items, recorded under the name GeoLocal.
        /// </summary>
        private void FixupGeoLocal(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (GeoLocal item in e.NewItems)
                {
                    // Each added GeoLocal is pointed at this object, even if it belonged
                    // elsewhere.
                    item.Parceiro = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("GeoLocal", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (GeoLocal item in e.OldItems)
                {
                    // Cleared only when it still points here, so a GeoLocal already reassigned
                    // keeps its new Parceiro.
                    if (ReferenceEquals(item.Parceiro, this))
                    {
                        item.Parceiro = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("GeoLocal", item);
                    }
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
        /// Reading ChangeTracker here creates a tracker if none exists yet. Unchanged or Modified
        /// becomes Modified, while Added and Deleted stay as they are. The state is updated before
        /// listeners are notified.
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
        /// Notifies without changing the state. Collection changes are tracked by the fixup
        /// handlers' addition and removal records instead.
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
            // tracker drives HandleObjectStateChanging. After a null is assigned, the next read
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
        /// Reacts only to a move to Deleted, by emptying the three link collections.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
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
