/*
 * Base for view models that mirror properties of one BaseModel. ConnectModel subscribes to the
 * model's PropertyChanged, and Connect then pairs a model path with a view-model property and
 * registers the same converter on the model. When the model reports a change to a paired name, the
 * handler reads the value through the model, which applies the converter, and writes it into the
 * paired view-model property by reflection. ConnectModel must come before Connect or Disconnect,
 * both of which dereference the model, and Dispose removes the subscription.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Data;

namespace Syrovio.Tools.Mvvm
{
    public abstract class BaseViewModel : DependencyObject, INotifyPropertyChanged, IDisposable
    {
        private const BindingFlags DefaultFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// Keyed by model property name; each entry's Name is the view-model property that receives
        /// the value.
        /// </summary>
        private Dictionary<string, PropertyEntry> propertyMap = new Dictionary<string, PropertyEntry>();
        /// <summary>
        /// Null until the first IsInDesignModeStatic read, which stores its result here for all
        /// instances.
        /// </summary>
        private static Nullable<bool> isInDesignMode;
        private BaseModel model;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseViewModel" /> class.
        /// </summary>
        protected BaseViewModel()
        {
            #region CTOR Init Block
            #endregion
        }

        #region Design mode handling
        /// <summary>
        /// Gets a value indicating whether this instance is in design mode (static).
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is in design mode; otherwise, <c>false</c>.
        /// </value>
        public static bool IsInDesignModeStatic
        {
            get
            {
                if (!isInDesignMode.HasValue)
                {
                    DependencyProperty dp = DesignerProperties.IsInDesignModeProperty;
                    // Takes the default value of the IsInDesignMode metadata for FrameworkElement;
                    // at run time outside a designer this is false.
                    isInDesignMode = (bool)DependencyPropertyDescriptor.FromProperty(dp, typeof(FrameworkElement)).Metadata.DefaultValue;
                }

                return isInDesignMode.Value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is in design mode (instance-based).
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is in design mode; otherwise, <c>false</c>.
        /// </value>
        public bool IsInDesignMode
        {
            get { return IsInDesignModeStatic; }
        }
        #endregion

        #region Provide Data
        /// <summary>
        /// Virtual hooks that return null and do nothing here; the overloads taking an index array
        /// further down do the reflective access.
        /// </summary>
        public virtual object GetValue(string name, string source)
        {
            return null;
        }

        public virtual void SetValue(string name, object value, string source)
        {
        }
        #endregion

        #region Dispose
        public void Dispose()
        {
            if (model != null)
            {
                model.PropertyChanged -= OnModelPropertyChanged;
            }
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Raise Event
        /// <summary>
        /// Raises the property changed.
        /// </summary>
        /// <param name="name">The name.</param>
        public void RaisePropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        #region Property Handling
        /// <summary>
        /// The default flags include NonPublic, so private instance properties also count;
        /// HasMethod and the model-side lookups use the public-only defaults of Type.GetMethod and
        /// Type.GetProperty.
        /// </summary>
        public bool HasProperty(string name, BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
        {
            return this.GetType().GetProperty(name, flags) != null;
        }

        public PropertyInfo GetProperty(string name, BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
        {
            return this.GetType().GetProperty(name, flags);
        }
        #endregion

        #region Method Handling
        public bool HasMethod(string name)
        {
            return this.GetType().GetMethod(name) != null;
        }

        public object CallMethod(string name, object[] parameter, BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
        {
            return this.GetType().GetMethod(name, flags).Invoke(this, parameter);
        }
        #endregion

        #region Connect Model/Disconnect Model
        /// <summary>
        /// Replacing a model first unsubscribes from the old one so its changes stop reaching this
        /// instance. Existing propertyMap entries stay here but are not registered on the new
        /// model's map.
        /// </summary>
        public void ConnectModel(BaseModel model)
        {
            if (this.model != null)
            {
                this.model.PropertyChanged -= OnModelPropertyChanged;
            }
            this.model = model;
            this.model.PropertyChanged += OnModelPropertyChanged;
        }

        /// <summary>
        /// Both the view-model target and the model path must resolve, else ArgumentException. The
        /// local entry is added before model.Connect, so if the model already has this path
        /// connected, its ArgumentException leaves the local entry in place. Example:
        /// Connect("Title", "Name") maps model Name to view-model Title.
        /// </summary>
        public void Connect(string target, string path, string source = null, IValueConverter converter = null, Type convertType = null, Type convertBackType = null)
        {
            object dest;

            if(null != GetProperty(target) && null != model.GetProperty(path, out dest, source))
            {
                propertyMap.Add(path, new PropertyEntry(target, source, converter, convertType, convertBackType));

                model.Connect(path, source, converter, convertType, convertBackType);
            }
            else
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// The model is told first; removing a path that is not connected is a no-op on both sides.
        /// </summary>
        public void Disconnect(string modelProperty)
        {
            model.Disconnect(modelProperty);

            if (propertyMap.ContainsKey(modelProperty))
            {
                propertyMap.Remove(modelProperty);
            }
        }
        #endregion

        #region Property changed operation
        /// <summary>
        /// Raises one notification per entry under the view-model name, so bound views reread every
        /// mapped property; two paths targeting the same property raise it twice.
        /// </summary>
        public void RaiseAllPropertiesChanged()
        {
            foreach (var pair in propertyMap)
            {
                if (propertyMap.ContainsKey(pair.Key))
                {
                    RaisePropertyChanged(pair.Value.Name);
                }
            }
        }
        #endregion

        #region Get/Set Property
        /// <summary>
        /// Uses the NonPublic-inclusive defaults of GetProperty, so private properties are
        /// reachable; a name that does not resolve throws, because the null PropertyInfo is
        /// dereferenced.
        /// </summary>
        public object GetValue(string name, object[] index = null)
        {
            return GetProperty(name).GetValue(this, index);
        }

        public void SetValue(string name, object value, object[] index = null)
        {
            GetProperty(name).SetValue(this, value, index);
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// The value comes from model.GetValue, which applies the model-side converter registered
        /// by Connect; the view-model entry's own converter fields are not applied here. The setter
        /// is found with the non-public defaults, so the target may be private.
        /// </summary>
        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (propertyMap.ContainsKey(e.PropertyName))
            {
                PropertyEntry entry = propertyMap[e.PropertyName];
                GetProperty(entry.Name).SetValue(this, model.GetValue(e.PropertyName, entry.Source));
            }
        }
        #endregion

        private class PropertyEntry
        {
            public PropertyEntry(string name, string source = null, IValueConverter converter = null, Type convertType = null, Type convertBackType = null)
            {
                Name = name;
                Source = source;
                Converter = converter;
                ConvertType = convertType;
                ConvertBackType = convertBackType;
            }

            public string Name { get; private set; }

            public string Source { get; private set; }

            public IValueConverter Converter { get; private set; }

            public Type ConvertType { get; private set; }

            public Type ConvertBackType { get; private set; }
        }
    }
}
