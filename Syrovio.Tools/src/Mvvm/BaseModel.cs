/*
 * Base for data models that raise change notifications, serialize to XML and expose their
 * properties to callers by name through reflection. A dotted source path lets GetProperty,
 * GetValue and SetValue reach a property on a nested BaseModel stored in a property of this one.
 * Connect records an optional value converter per property name in a map that GetValue
 * (ConvertBack) and SetValue (Convert) consult. RaisePropertyChanged also sets Changed unless the
 * shared static IsDeserializing flag is on. Read deserializes an instance and hands it this
 * instance's converter map through Initialize.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Schema;
using System.Windows;
using System.Windows.Data;
using System.Xml.Serialization;
using System.IO;

namespace Syrovio.Tools.Mvvm
{
    [Serializable]
    public abstract class BaseModel : DependencyObject, INotifyPropertyChanged
    {
        public const string XmlAttrVersion = "Version";
        public const string XmlAttrValue = "Value";

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Written as an XML attribute rather than a child element when serialized.
        /// </summary>
        [XmlAttribute()]
        public uint Version { get; set; }

        [XmlIgnore()]
        public virtual bool Changed { get; set; }

        /// <summary>
        /// Static, so setting it stops the Changed flag from being set in every BaseModel instance
        /// at once, not only the one being read.
        /// </summary>
        [XmlIgnore()]
        protected static bool IsDeserializing { get; set; }

        /// <summary>
        /// Keyed by property name only; an entry's source path takes no part in lookups, so one
        /// converter applies to a name whatever source it is reached through.
        /// </summary>
        private Dictionary<string, PropertyEntry> propertyMap = new Dictionary<string, PropertyEntry>();

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseModel"/> class.
        /// </summary>
        protected BaseModel()
        {
            #region CTOR Init Block
            #endregion
        }

        /// <summary>
        /// Assigns this instance's dictionary to self by reference, so both instances then share
        /// one map and later Connect or Disconnect calls on either affect both.
        /// </summary>
        public BaseModel Initialize(BaseModel self)
        {
            self.propertyMap = propertyMap;

            return self;
        }

        /// <summary>
        /// XmlSerializer only fills public members, so the new instance starts with an empty map;
        /// Initialize replaces it with this instance's map.
        /// </summary>
        public BaseModel Read(XmlSerializer xmlSerializer, Stream stream)
        {
            BaseModel ret = (BaseModel)xmlSerializer.Deserialize(stream);
            ret = Initialize(ret);
            return ret;
        }

        #region Property Handling
        public bool HasProperty(string name)
        {
            return this.GetType().GetProperty(name) != null;
        }

        /// <summary>
        /// With no source, looks up name on this instance and returns this as element. Otherwise
        /// the first dotted segment must name a property whose type derives from BaseModel; its
        /// value is fetched and the search continues there with the rest of the path. Example: name
        /// X with source Inner.Deep resolves Inner here, Deep on that value, then X on the Deep
        /// value, which becomes element. A missing or non-BaseModel segment returns null, and a
        /// property declared as BaseModel itself fails the IsSubclassOf test.
        /// </summary>
        public PropertyInfo GetProperty(string name, out object element, string source = null)
        {
            if (string.IsNullOrEmpty(source))
            {
                element = this;
                return this.GetType().GetProperty(name);
            }
            else
            {
                string target = source.Split('.')[0];    
                PropertyInfo prop = GetProperty(target, out element);

                if (null != prop && prop.PropertyType.IsSubclassOf(typeof(BaseModel)))
                {
                    source = source.Substring(target.Length);
                    source = source.TrimStart('.');
                    return (GetValue(prop.Name) as BaseModel).GetProperty(name, out element, source);
                }
            }

            return null;
        }
        #endregion

        #region Method Handling
        public bool HasMethod(string name)
        {
            return this.GetType().GetMethod(name) != null;
        }

        public object CallMethod(string name, params object[] parameter)
        {
            return this.GetType().GetMethod(name).Invoke(this, parameter);
        }
        #endregion

        #region Connect/Disconnect Handling
        /// <summary>
        /// Accepted only when path resolves along source, otherwise ArgumentException; connecting
        /// the same path twice also throws ArgumentException, from Dictionary.Add.
        /// </summary>
        public void Connect(string path, string source = null, IValueConverter converter = null, Type convertType = null, Type convertBackType = null)
        {
            object destination;

            if(null != GetProperty(path, out destination, source))
            {
                propertyMap.Add(path, new PropertyEntry(path, source, converter, convertType, convertBackType));
            }
            else
            {
                throw new ArgumentException();
            }
        }

        public void Disconnect(string modelProperty)
        {
            if (propertyMap.ContainsKey(modelProperty))
            {
                propertyMap.Remove(modelProperty);
            }
        }
        #endregion

        #region Provide Data
        /// <summary>
        /// Reads the resolved property on the element GetProperty chose, then applies ConvertBack
        /// with ConvertBackType if a converter is connected under name; SetValue converts the other
        /// way, with Convert before writing. A name that does not resolve makes either call throw,
        /// because the null PropertyInfo is dereferenced.
        /// </summary>
        public object GetValue(string name, string source = null, object[] index = null)
        {
            object destination;
            object ret = GetProperty(name, out destination, source).GetValue(destination, index);

            if(propertyMap.ContainsKey(name) && propertyMap[name].Converter != null)
            {
                ret = propertyMap[name].Converter.ConvertBack(ret, propertyMap[name].ConvertBackType, null, null);
            }

            return ret;
        }

        public void SetValue(string name, object value, string source = null, object[] index = null)
        {
            if (propertyMap.ContainsKey(name) && propertyMap[name].Converter != null)
            {
                value = propertyMap[name].Converter.Convert(value, propertyMap[name].ConvertType, null, null);
            }

            object destination;
            GetProperty(name, out destination, source).SetValue(destination, value, index);
        }
        #endregion

        #region Event Handling
        protected virtual void RaisePropertyChanged(string name, bool raiseChanged = true)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }

            // The check against "Changed" stops the nested call from recursing. Example:
            // RaisePropertyChanged("Title") notifies Title, sets Changed, then notifies Changed
            // once; with raiseChanged false or IsDeserializing set, only Title is notified.
            if (raiseChanged && !IsDeserializing && !name.Equals("Changed"))
            {
                Changed = true;
                RaisePropertyChanged("Changed");
            }
        }

        protected void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(e.PropertyName);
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
