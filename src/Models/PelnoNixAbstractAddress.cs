/*
 * Bindable address row holding its address text, line, key and checked flag; PelnoNix puts the
 * lines of checked rows into its work list. IEditableObject support lets an edit be rolled back.
 * BeginEdit snapshots the four values into a new instance, EndEdit drops the snapshot, and
 * CancelEdit restores from it. The snapshot copies references, so changes made inside the line or
 * key objects themselves are not undone.
 */
using System;
using Prism.Mvvm;

namespace Configurator.Models
{
    public class PelnoNixAbstractAddress : BindableBase, System.ComponentModel.IEditableObject
    {
        protected string _address;
        public string Address
        {
            get
            {
                return _address;
            }
            set
            {
                SetProperty(ref _address, value);
            }
        }

        protected PelnoNixLine _line;
        public PelnoNixLine Line
        {
            get
            {
                return _line;
            }
            set
            {
                SetProperty(ref _line, value);
            }
        }

        protected PelnoNixKey _key;
        public PelnoNixKey Key
        {
            get
            {
                return _key;
            }
            set
            {
                SetProperty(ref _key, value);
                // Setting a key also writes this row's current Address into it; changing Address
                // later does not update the key.
                if (value != null)
                    value.AbstractAddress = Address;
            }
        }
        
        protected Boolean _isChecked;
        public Boolean IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                SetProperty(ref _isChecked, value);
            }
        }
        bool _isInEditMode;
        public PelnoNixAbstractAddress()
        {
        }
        public bool IsInEditMode
        {
            get
            {
                return _isInEditMode;
            }

            set
            {
                // Repeated assignments of the same value return early, so PropertyChanged fires
                // only on a real change.
                if (_isInEditMode == value)
                    return;
                _isInEditMode = value;

                RaisePropertyChanged("IsInEditMode");
            }
        }

        /// <summary>
        /// Snapshot held during an edit; it is null outside edit mode.
        /// </summary>
        public PelnoNixAbstractAddress _cachedCopy;
        public void BeginEdit()
        {
            // A second call while editing keeps the snapshot taken by the first.
            if (IsInEditMode)
                return;
            // In this initializer, the Key setter copies the snapshot's Address into the shared
            // key. Because Address is assigned first, that value equals the current one.
            _cachedCopy = new PelnoNixAbstractAddress()
            {
                Address = this.Address,
                IsChecked = this.IsChecked,
                Key = this.Key,
                Line = this.Line
            };
            IsInEditMode = true;
        }

        public void EndEdit()
        {
            _cachedCopy = null;
            IsInEditMode = false;
        }

        public void CancelEdit()
        {
            // Without a prior BeginEdit, this only leaves edit mode. Restoring Key after Address
            // rewrites the key's AbstractAddress with the restored address.
            if (_cachedCopy != null)
            {
                this.Address = _cachedCopy.Address;
                this.IsChecked = _cachedCopy.IsChecked; 
                this.Key = _cachedCopy.Key;
                this.Line = _cachedCopy.Line;
            }
            _cachedCopy = null;
            IsInEditMode = false;
        }
    }
}
