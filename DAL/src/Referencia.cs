/*
 * A serializable entity keyed by the pair IdClienteReferencia and IdClienteReferenciado, with an
 * active flag, two dates and a decimal value, and no navigation properties. Every setter goes
 * through OnPropertyChanged, which marks the ObjectChangeTracker Modified unless the entity is
 * Added or Deleted, and raises PropertyChanged. The tracker is created lazily and subscribed to
 * HandleObjectStateChanging; on a change to Deleted that handler calls ClearNavigationProperties,
 * which is empty here. Deserialization callbacks set IsDeserializing around member loading and
 * enable tracking at the end.
 */
namespace DAL
{
    using System;
    using System.Runtime.Serialization;
    using System.ComponentModel;
    /// <summary>
    /// IsReference=true keeps object identity when this entity is serialized inside a larger graph.
    /// No KnownType list is given because no navigation properties are declared.
    /// </summary>
    [DataContract(IsReference=true)]
    public class Referencia : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
    
        [DataMember]
        public int IdClienteReferencia
        {
            get { return _idClienteReferencia; }
            set
            {
                if (_idClienteReferencia != value)
                {
                    // Both key parts are locked the same way: once tracking is on and the entity
                    // is not Added, changing either one throws, and the field keeps its old value.
                    // Changing both parts of an Added entity is allowed, one after the other.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IdClienteReferencia' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _idClienteReferencia = value;
                    OnPropertyChanged("IdClienteReferencia");
                }
            }
        }
        private int _idClienteReferencia;
    
        [DataMember]
        public int IdClienteReferenciado
        {
            get { return _idClienteReferenciado; }
            set
            {
                if (_idClienteReferenciado != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'IdClienteReferenciado' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _idClienteReferenciado = value;
                    OnPropertyChanged("IdClienteReferenciado");
                }
            }
        }
        private int _idClienteReferenciado;
    
        [DataMember]
        public bool Activo
        {
            get { return _activo; }
            set
            {
                if (_activo != value)
                {
                    _activo = value;
                    OnPropertyChanged("Activo");
                }
            }
        }
        private bool _activo;
    
        [DataMember]
        public System.DateTime Data
        {
            get { return _data; }
            set
            {
                // DateTime != compares ticks only, so the same instant with a different
                // DateTimeKind does not count as a change.
                if (_data != value)
                {
                    _data = value;
                    OnPropertyChanged("Data");
                }
            }
        }
        private System.DateTime _data;
    
        [DataMember]
        public System.DateTime DataLimite
        {
            get { return _dataLimite; }
            set
            {
                if (_dataLimite != value)
                {
                    _dataLimite = value;
                    OnPropertyChanged("DataLimite");
                }
            }
        }
        private System.DateTime _dataLimite;
    
        [DataMember]
        public decimal Valor
        {
            get { return _valor; }
            set
            {
                if (_valor != value)
                {
                    _valor = value;
                    OnPropertyChanged("Valor");
                }
            }
        }
        private decimal _valor;

        #endregion
        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // An Unchanged or Modified entity becomes Modified, while Added and Deleted are kept.
            // The state is assigned even when ChangeTrackingEnabled is off.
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
        /// No member of this class calls this method. It raises the event without touching State.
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
        /// Backing delegate for the explicit interface event, which callers can reach only through
        /// an INotifyPropertyChanged reference.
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
                // Moves the HandleObjectStateChanging subscription to the new tracker, so a
                // tracker that has been replaced no longer reaches this entity.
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
    
        /// <summary>
        /// On a change to Deleted this calls ClearNavigationProperties, which does nothing in this
        /// class.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Clears the flag before enabling tracking. Reading ChangeTracker here creates a
            // tracker if the stream carried none.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Left empty because this entity declares no navigation properties. It is virtual, so a
        /// subclass can add cleanup to the Deleted handling.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
        }
    
        #endregion
    }
}
