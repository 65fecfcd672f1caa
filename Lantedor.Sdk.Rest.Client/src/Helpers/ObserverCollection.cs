using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Helpers;

/// <summary>
/// Keeps a parent's collection field in step with its JSON form: every change to the collection
/// rewrites the whole field as a new JArray.
/// </summary>
public class ObserverCollection<T>
{
    protected string _fieldName;
    protected ObservableCollection<T> _values = null;
    protected IFieldObject _parent = null;

    /// <summary>
    /// Initializes a new instance of the <see cref="ObserverCollection&lt;T&gt;"/> class.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <param name="fieldName">Name of the field.</param>
    public ObserverCollection(IFieldObject parent, string fieldName)
    {
        _parent = parent;
        _fieldName = fieldName;
        // The parent must already hold a non-null collection for this field; the handler below is
        // attached to that instance.
        _values = _parent.GetField<ObservableCollection<T>>(_fieldName);
        _values.CollectionChanged += OnCollectionChanged;
    }

    /// <summary>
    /// Gets this instance.
    /// </summary>
    public ObservableCollection<T> Get()
    {
        return _values;
    }

    /// <summary>
    /// Called when [collection changed].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
    protected virtual void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (_values != null)
        {
            var jArray = new JArray();
            foreach (T elem in _values)
            {
                // Elements are added as raw values, so T must be something JArray can hold as a
                // JSON value.
                jArray.Add(elem);
            }
            _parent.SetField(_fieldName, jArray);
        }
    }
}

/// <summary>
/// Variant for elements that are field objects: the field is also rewritten when any existing
/// element's property changes.
/// </summary>
public class ObserverCollectionField<T>: ObserverCollection<T> where T : IFieldObject
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ObserverCollectionField&lt;T&gt;"/> class.
    /// </summary>
    /// <param name="parent">The parent.</param>
    /// <param name="fieldName">Name of the field.</param>
    public ObserverCollectionField(IFieldObject parent, string fieldName) : base(parent, fieldName)
    {
        // Only elements present at construction get property listeners; elements added later do
        // not.
        foreach (T elem in _values)
        {
            var fieldElem = (IFieldObject)elem;
            if (fieldElem != null) fieldElem.PropertyChanged += OnElemPropertyChanged;
        }
        // The base constructor has already attached this handler, so after this line it runs twice
        // on each change.
        _values.CollectionChanged += OnCollectionChanged;
    }

    /// <summary>
    /// Called when [collection changed].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
    private void OnElemPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Element changes reuse the collection handler with null event data, rebuilding the whole
        // array.
        OnCollectionChanged(this, null);
    }

    /// <summary>
    /// Called when [collection changed].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
    protected override void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (_values != null) {
            JArray jArray = new JArray();
            foreach (T elem in _values) {
                // Each element is stored as its own JSON form rather than as a raw value.
                jArray.Add(elem.ToJson(false));
            }
            _parent.SetField(_fieldName, jArray);
        }
    }
}
