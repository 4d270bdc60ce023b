/*
 * A serializable deal entity that keeps its scalar fields, three single references (Artigo,
 * Localidade, Parceiro) and four child collections in step with an ObjectChangeTracker. Scalar
 * setters go through OnPropertyChanged, which moves the tracker to Modified unless the entity is
 * Added or Deleted, and then raises PropertyChanged. Setting a reference runs a Fixup method that
 * moves this deal from the old target's Deal collection to the new one's, copies the target's Id
 * into the matching foreign-key property, and records original values while tracking is on.
 * Changes to a child collection reach a CollectionChanged handler that points each child's Deal
 * back here; for Comentario and Cart it also subscribes the child's HandleCascadeDelete to this
 * tracker's state changes. While the data contract serializer fills the object, IsDeserializing
 * turns all fixup off, and tracking is switched on once deserialization ends.
 */
namespace DAL
{
    using System;
    using System.Runtime.Serialization;
    using System.ComponentModel;
    using System.Collections.Specialized;
    using System.Linq;
    /// <summary>
    /// IsReference=true makes the serializer keep object identity, so the cycles between this deal
    /// and the related entities whose Deal collections contain it can be written and read back. The
    /// KnownType list names the types reachable through the navigation properties.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Artigo))]
    [KnownType(typeof(OrderDetail))]
    [KnownType(typeof(Cart))]
    [KnownType(typeof(Parceiro))]
    [KnownType(typeof(Detalhe))]
    [KnownType(typeof(Comentario))]
    [KnownType(typeof(Localidade))]
    public class Deal : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // Id is the key, so a change is refused once tracking is on, unless the entity
                    // is still Added. The check runs before the assignment, so the old Id stays in
                    // place when the exception is thrown. With tracking off, any new value is
                    // accepted.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'Id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("Id");
                }
            }
        }
        private int _id;
    
        [DataMember]
        public int ArtigoId
        {
            get { return _artigoId; }
            set
            {
                if (_artigoId != value)
                {
                    // The old foreign-key value goes to the tracker before the field is
                    // overwritten, and this also happens while deserializing.
                    ChangeTracker.RecordOriginalValue("ArtigoId", _artigoId);
                    // Keeps the key and the reference from disagreeing. For example, if Artigo.Id
                    // is 5 and ArtigoId is set to 7, Artigo is set to null first; FixupArtigo then
                    // removes this deal from the old Artigo's Deal collection, and only after that
                    // does _artigoId become 7. When Artigo is null, FixupArtigo does not touch
                    // ArtigoId, so this does not recurse. It is skipped during deserialization
                    // because the reference and the key arrive from the stream separately.
                    if (!IsDeserializing)
                    {
                        if (Artigo != null && Artigo.Id != value)
                        {
                            Artigo = null;
                        }
                    }
                    _artigoId = value;
                    OnPropertyChanged("ArtigoId");
                }
            }
        }
        private int _artigoId;
    
        [DataMember]
        public int QuantidadeMinima
        {
            get { return _quantidadeMinima; }
            set
            {
                if (_quantidadeMinima != value)
                {
                    _quantidadeMinima = value;
                    OnPropertyChanged("QuantidadeMinima");
                }
            }
        }
        private int _quantidadeMinima;
    
        [DataMember]
        public int QuantidadeMaxima
        {
            get { return _quantidadeMaxima; }
            set
            {
                if (_quantidadeMaxima != value)
                {
                    _quantidadeMaxima = value;
                    OnPropertyChanged("QuantidadeMaxima");
                }
            }
        }
        private int _quantidadeMaxima;
    
        [DataMember]
        public decimal PrecoVenda
        {
            get { return _precoVenda; }
            set
            {
                if (_precoVenda != value)
                {
                    _precoVenda = value;
                    OnPropertyChanged("PrecoVenda");
                }
            }
        }
        private decimal _precoVenda;
    
        [DataMember]
        public decimal PrecoDesconto
        {
            get { return _precoDesconto; }
            set
            {
                if (_precoDesconto != value)
                {
                    _precoDesconto = value;
                    OnPropertyChanged("PrecoDesconto");
                }
            }
        }
        private decimal _precoDesconto;
    
        [DataMember]
        public string Descricao
        {
            get { return _descricao; }
            set
            {
                // String != compares by value, so assigning an equal string (or null over null)
                // raises no event and does not mark the entity Modified.
                if (_descricao != value)
                {
                    _descricao = value;
                    OnPropertyChanged("Descricao");
                }
            }
        }
        private string _descricao;
    
        [DataMember]
        public string Texto
        {
            get { return _texto; }
            set
            {
                if (_texto != value)
                {
                    _texto = value;
                    OnPropertyChanged("Texto");
                }
            }
        }
        private string _texto;
    
        [DataMember]
        public System.DateTime Data
        {
            get { return _data; }
            set
            {
                // DateTime != compares ticks only, so a value that differs only in DateTimeKind
                // counts as unchanged and is not stored.
                if (_data != value)
                {
                    _data = value;
                    OnPropertyChanged("Data");
                }
            }
        }
        private System.DateTime _data;
    
        [DataMember]
        public int LocalidadeId
        {
            get { return _localidadeId; }
            set
            {
                if (_localidadeId != value)
                {
                    // Same pattern as ArtigoId. The original key is recorded first, and a loaded
                    // Localidade whose Id no longer matches is cleared before the new key is
                    // stored.
                    ChangeTracker.RecordOriginalValue("LocalidadeId", _localidadeId);
                    if (!IsDeserializing)
                    {
                        if (Localidade != null && Localidade.Id != value)
                        {
                            Localidade = null;
                        }
                    }
                    _localidadeId = value;
                    OnPropertyChanged("LocalidadeId");
                }
            }
        }
        private int _localidadeId;
    
        [DataMember]
        public int TotalComprado
        {
            get { return _totalComprado; }
            set
            {
                if (_totalComprado != value)
                {
                    _totalComprado = value;
                    OnPropertyChanged("TotalComprado");
                }
            }
        }
        private int _totalComprado;
    
        [DataMember]
        public System.DateTime Expira
        {
            get { return _expira; }
            set
            {
                if (_expira != value)
                {
                    _expira = value;
                    OnPropertyChanged("Expira");
                }
            }
        }
        private System.DateTime _expira;
    
        [DataMember]
        public bool Disponivel
        {
            get { return _disponivel; }
            set
            {
                if (_disponivel != value)
                {
                    _disponivel = value;
                    OnPropertyChanged("Disponivel");
                }
            }
        }
        private bool _disponivel;
    
        [DataMember]
        public int ParceiroId
        {
            get { return _parceiroId; }
            set
            {
                if (_parceiroId != value)
                {
                    // Same pattern as ArtigoId, applied to Parceiro and ParceiroId.
                    ChangeTracker.RecordOriginalValue("ParceiroId", _parceiroId);
                    if (!IsDeserializing)
                    {
                        if (Parceiro != null && Parceiro.Id != value)
                        {
                            Parceiro = null;
                        }
                    }
                    _parceiroId = value;
                    OnPropertyChanged("ParceiroId");
                }
            }
        }
        private int _parceiroId;

        #endregion

        #region Navigation Properties
    
        [DataMember]
        public Artigo Artigo
        {
            get { return _artigo; }
            set
            {
                // The comparison is by reference, so a different instance with the same Id still
                // counts as a change and runs the fixup. The previous value is kept so FixupArtigo
                // can detach this deal from it after the field holds the new one.
                if (!ReferenceEquals(_artigo, value))
                {
                    var previousValue = _artigo;
                    _artigo = value;
                    FixupArtigo(previousValue);
                    OnNavigationPropertyChanged("Artigo");
                }
            }
        }
        private Artigo _artigo;
    
        [DataMember]
        public TrackableCollection<Comentario> Comentario
        {
            get
            {
                // The collection is created lazily and wired to FixupComentario on first read, so
                // callers never get null, and items added to it are fixed up.
                if (_comentario == null)
                {
                    _comentario = new TrackableCollection<Comentario>();
                    _comentario.CollectionChanged += FixupComentario;
                }
                return _comentario;
            }
            set
            {
                if (!ReferenceEquals(_comentario, value))
                {
                    // The whole collection can only be replaced while tracking is off, for example
                    // before tracking starts. While tracking is on, callers must add and remove
                    // items instead.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // Unhooks the old collection and each of its children's HandleCascadeDelete
                    // from this tracker before swapping. Without this, the old collection would
                    // still run fixup and its children would still react to this deal's state
                    // changes.
                    if (_comentario != null)
                    {
                        _comentario.CollectionChanged -= FixupComentario;
                        foreach (var comentario in _comentario)
                        {
                            var localComentario = comentario;
                            ChangeTracker.ObjectStateChanging -= localComentario.HandleCascadeDelete;
                        }
                    }
                    _comentario = value;
                    // Hooks the new collection and subscribes each child that is already in it.
                    // FixupComentario is not run for these existing items, so their Deal property
                    // is not set here.
                    if (_comentario != null)
                    {
                        _comentario.CollectionChanged += FixupComentario;
                        foreach (var comentario in _comentario)
                        {
                            var localComentario = comentario;
                            ChangeTracker.ObjectStateChanging += localComentario.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("Comentario");
                }
            }
        }
        private TrackableCollection<Comentario> _comentario;
    
        [DataMember]
        public Localidade Localidade
        {
            get { return _localidade; }
            set
            {
                if (!ReferenceEquals(_localidade, value))
                {
                    var previousValue = _localidade;
                    _localidade = value;
                    FixupLocalidade(previousValue);
                    OnNavigationPropertyChanged("Localidade");
                }
            }
        }
        private Localidade _localidade;
    
        [DataMember]
        public TrackableCollection<OrderDetail> OrderDetail
        {
            get
            {
                if (_orderDetail == null)
                {
                    _orderDetail = new TrackableCollection<OrderDetail>();
                    _orderDetail.CollectionChanged += FixupOrderDetail;
                }
                return _orderDetail;
            }
            set
            {
                if (!ReferenceEquals(_orderDetail, value))
                {
                    // Same replacement rule as Comentario. OrderDetail children get no
                    // cascade-delete subscription, which matches FixupOrderDetail.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_orderDetail != null)
                    {
                        _orderDetail.CollectionChanged -= FixupOrderDetail;
                    }
                    _orderDetail = value;
                    if (_orderDetail != null)
                    {
                        _orderDetail.CollectionChanged += FixupOrderDetail;
                    }
                    OnNavigationPropertyChanged("OrderDetail");
                }
            }
        }
        private TrackableCollection<OrderDetail> _orderDetail;
    
        [DataMember]
        public TrackableCollection<Cart> Cart
        {
            get
            {
                if (_cart == null)
                {
                    _cart = new TrackableCollection<Cart>();
                    _cart.CollectionChanged += FixupCart;
                }
                return _cart;
            }
            set
            {
                if (!ReferenceEquals(_cart, value))
                {
                    // Same as the Comentario setter: replacement is refused while tracking is on,
                    // and both the collection handler and each child's HandleCascadeDelete are
                    // moved from the old collection to the new one.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_cart != null)
                    {
                        _cart.CollectionChanged -= FixupCart;
                        foreach (var cart in _cart)
                        {
                            var localCart = cart;
                            ChangeTracker.ObjectStateChanging -= localCart.HandleCascadeDelete;
                        }
                    }
                    _cart = value;
                    if (_cart != null)
                    {
                        _cart.CollectionChanged += FixupCart;
                        foreach (var cart in _cart)
                        {
                            var localCart = cart;
                            ChangeTracker.ObjectStateChanging += localCart.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("Cart");
                }
            }
        }
        private TrackableCollection<Cart> _cart;
    
        [DataMember]
        public Parceiro Parceiro
        {
            get { return _parceiro; }
            set
            {
                // Same as the Artigo setter: the reference is compared, and the previous value is
                // kept for FixupParceiro.
                if (!ReferenceEquals(_parceiro, value))
                {
                    var previousValue = _parceiro;
                    _parceiro = value;
                    FixupParceiro(previousValue);
                    OnNavigationPropertyChanged("Parceiro");
                }
            }
        }
        private Parceiro _parceiro;
    
        [DataMember]
        public TrackableCollection<Detalhe> Detalhe
        {
            get
            {
                if (_detalhe == null)
                {
                    _detalhe = new TrackableCollection<Detalhe>();
                    _detalhe.CollectionChanged += FixupDetalhe;
                }
                return _detalhe;
            }
            set
            {
                if (!ReferenceEquals(_detalhe, value))
                {
                    // Same replacement rule as OrderDetail, with no cascade-delete subscriptions
                    // for Detalhe children.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if (_detalhe != null)
                    {
                        _detalhe.CollectionChanged -= FixupDetalhe;
                    }
                    _detalhe = value;
                    if (_detalhe != null)
                    {
                        _detalhe.CollectionChanged += FixupDetalhe;
                    }
                    OnNavigationPropertyChanged("Detalhe");
                }
            }
        }
        private TrackableCollection<Detalhe> _detalhe;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// State moves to Modified from any state except Added and Deleted, so an Added entity that
        /// is edited stays Added, and a Deleted one stays Deleted. The state is assigned without
        /// checking ChangeTrackingEnabled. The event is raised after the state change, so listeners
        /// see the new state.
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
        /// Navigation changes only raise PropertyChanged and leave State alone. Their original
        /// values are recorded by the Fixup methods instead.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// Backing delegate for the explicitly implemented PropertyChanged, which callers can reach
        /// only through an INotifyPropertyChanged reference.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
    
        #endregion
    
        #region IObjectWithChangeTracker Members
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // The tracker is serialized with the entity. After the lazy creation,
            // HandleObjectStateChanging is subscribed to it, just as the setter does for a
            // replacement tracker.
            get
            {
                // This null check is necessary for serialization scenarios where 
                // the constructor doesn't get invoked when materializing the proxy, 
                // so the _changeTracker object never gets initialized.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Moves the HandleObjectStateChanging subscription from the old tracker to the new
                // one, so only the current tracker can trigger the Deleted cleanup. Assigning null
                // leaves no tracker until the next read of the getter creates one.
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;
    
        #endregion
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a change to Deleted causes a reaction. Clearing the navigation properties sets
            // each reference to null, and each Fixup method then removes this deal from the
            // related entity's Deal collection.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod. Every setter and Fixup
        /// method checks it to skip fixup while members are filled from the stream.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// The data contract serializer calls this before it sets any member, so the setters that
        /// run during reading see IsDeserializing as true.
        /// </summary>
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Runs after all members are set. It clears the flag first, so later changes are fixed
            // up again. Reading ChangeTracker here creates a tracker if none came in the stream.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Called on the change to Deleted. Each Clear goes through the collection getter, so a
        /// collection that was never read is created empty first.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
                Artigo = null;
                Comentario.Clear();
                Localidade = null;
                OrderDetail.Clear();
                Cart.Clear();
                Parceiro = null;
                Detalhe.Clear();
        }
    
        #endregion
        #region Association Fixup
        
        private void FixupArtigo(Artigo previousValue)
        {
            // Returns early during deserialization, so the graph stays as it was serialized: no
            // back-references are added or removed, ArtigoId is not overwritten, and no original
            // values are recorded.
            if (IsDeserializing)
            {
                return;
            }
        
            // Detaches this deal from the previous Artigo's collection. The Contains check makes
            // this do nothing when the previous Artigo no longer holds it.
            if (previousValue != null && previousValue.Deal.Contains(this))
            {
                previousValue.Deal.Remove(this);
            }
        
            if (Artigo != null)
            {
                // The Contains check keeps this deal from being added twice when the other side
                // has already added it.
                if (!Artigo.Deal.Contains(this))
                {
                    Artigo.Deal.Add(this);
                }
                // The key is copied from the new Artigo. Because Artigo.Id now equals the value,
                // the ArtigoId setter does not clear Artigo again. When Artigo becomes null,
                // ArtigoId keeps its last value.
                ArtigoId = Artigo.Id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the stored original is the value now set back, the change has been reverted
                // and the entry is removed. For example, after A was replaced by B and A was
                // recorded, assigning A again drops the entry. In every other case, the previous
                // value is passed to RecordOriginalValue.
                if (ChangeTracker.OriginalValues.ContainsKey("Artigo")
                    && (ChangeTracker.OriginalValues["Artigo"] == Artigo))
                {
                    ChangeTracker.OriginalValues.Remove("Artigo");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Artigo", previousValue);
                }
                // A newly attached Artigo that is not yet tracked starts tracking, so a tracked
                // deal does not point at an untracked entity.
                if (Artigo != null && !Artigo.ChangeTracker.ChangeTrackingEnabled)
                {
                    Artigo.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupArtigo, applied to Localidade: move the deal between the Deal
        /// collections, copy Localidade.Id into LocalidadeId, record or drop the original value,
        /// and start tracking the new target.
        /// </summary>
        private void FixupLocalidade(Localidade previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
        
            if (previousValue != null && previousValue.Deal.Contains(this))
            {
                previousValue.Deal.Remove(this);
            }
        
            if (Localidade != null)
            {
                if (!Localidade.Deal.Contains(this))
                {
                    Localidade.Deal.Add(this);
                }
                LocalidadeId = Localidade.Id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Localidade")
                    && (ChangeTracker.OriginalValues["Localidade"] == Localidade))
                {
                    ChangeTracker.OriginalValues.Remove("Localidade");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Localidade", previousValue);
                }
                if (Localidade != null && !Localidade.ChangeTracker.ChangeTrackingEnabled)
                {
                    Localidade.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Same steps as FixupArtigo, applied to Parceiro and ParceiroId.
        /// </summary>
        private void FixupParceiro(Parceiro previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
        
            if (previousValue != null && previousValue.Deal.Contains(this))
            {
                previousValue.Deal.Remove(this);
            }
        
            if (Parceiro != null)
            {
                if (!Parceiro.Deal.Contains(this))
                {
                    Parceiro.Deal.Add(this);
                }
                ParceiroId = Parceiro.Id;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Parceiro")
                    && (ChangeTracker.OriginalValues["Parceiro"] == Parceiro))
                {
                    ChangeTracker.OriginalValues.Remove("Parceiro");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Parceiro", previousValue);
                }
                if (Parceiro != null && !Parceiro.ChangeTracker.ChangeTrackingEnabled)
                {
                    Parceiro.StartTracking();
                }
            }
        }
    
        private void FixupComentario(object sender, NotifyCollectionChangedEventArgs e)
        {
            // This is the dependent end in an association that performs cascade deletes.
            // Add the event listener when items are added to the collection.
            if (IsDeserializing)
            {
                return;
            }
            
            if (e.NewItems != null)
            {
                foreach (Comentario item in e.NewItems)
                {
                    // Each added comment is pointed at this deal, whether or not tracking is on.
                    item.Deal = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // When this deal is tracked, an untracked child starts tracking before its
                        // addition is recorded.
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Comentario", item);
                    }
                    // The cascade-delete subscription is made even with tracking off. Delegates
                    // allow duplicates, so the same item raised as added twice is subscribed
                    // twice, and each removal takes away one subscription.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
            if (e.OldItems != null)
            {
                foreach (Comentario item in e.OldItems)
                {
                    // The child's Deal is cleared only if it still points here, so a child already
                    // moved to another deal is not detached from it.
                    if (ReferenceEquals(item.Deal, this))
                    {
                        item.Deal = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Comentario", item);
                    }
                   // This is the dependent end in an association that performs cascade deletes.
                    // Remove the event listener when items are removed from the collection.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Same as FixupComentario, but without the cascade-delete subscription: an added
        /// OrderDetail is pointed here and tracked, and a removed one is released only if it still
        /// points here.
        /// </summary>
        private void FixupOrderDetail(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (e.NewItems != null)
            {
                foreach (OrderDetail item in e.NewItems)
                {
                    item.Deal = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("OrderDetail", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (OrderDetail item in e.OldItems)
                {
                    if (ReferenceEquals(item.Deal, this))
                    {
                        item.Deal = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("OrderDetail", item);
                    }
                }
            }
        }
    
        private void FixupCart(object sender, NotifyCollectionChangedEventArgs e)
        {
            // This is the dependent end in an association that performs cascade deletes.
            // Add the event listener when items are added to the collection.
            if (IsDeserializing)
            {
                return;
            }
            
            if (e.NewItems != null)
            {
                // Same steps as FixupComentario, applied to Cart items, including subscribing each
                // item's HandleCascadeDelete to this deal's tracker.
                foreach (Cart item in e.NewItems)
                {
                    item.Deal = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Cart", item);
                    }
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
            if (e.OldItems != null)
            {
                foreach (Cart item in e.OldItems)
                {
                    if (ReferenceEquals(item.Deal, this))
                    {
                        item.Deal = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Cart", item);
                    }
                   // This is the dependent end in an association that performs cascade deletes.
                    // Remove the event listener when items are removed from the collection.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    
        /// <summary>
        /// Same as FixupOrderDetail, applied to Detalhe items, with no cascade-delete subscription.
        /// </summary>
        private void FixupDetalhe(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            if (e.NewItems != null)
            {
                foreach (Detalhe item in e.NewItems)
                {
                    item.Deal = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Detalhe", item);
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (Detalhe item in e.OldItems)
                {
                    if (ReferenceEquals(item.Deal, this))
                    {
                        item.Deal = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Detalhe", item);
                    }
                }
            }
        }

        #endregion
    }
}
