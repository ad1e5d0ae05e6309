using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Base of every model filled from server data. Each key of a Properties bag goes through
/// SetSpecificProperty; the base handler writes it into the field of the same name.
/// </summary>
public class URModel
{
    public event Action OnUpdateModel;

    /// <summary>
    /// Hands every key to SetSpecificProperty and raises OnUpdateModel once when one of them
    /// reported a change. A null bag does nothing.
    /// </summary>
    public virtual void SetProperties(Properties properties)
    {
        if (properties == null || properties.properties == null)
        {
            return;
        }
        bool changed = false;
        foreach (KeyValuePair<string, object> property in properties.properties)
        {
            if (SetSpecificProperty(property.Key, property.Value))
            {
                changed = true;
            }
        }
        if (changed)
        {
            RaiseChangeEvent();
        }
    }

    /// <summary>
    /// Writes the value into the field named key, declared on this class or a base class, of any
    /// visibility. Returns true when the field changed; a missing field, a value that does not
    /// convert to the field's type or an unchanged value leaves the field alone and gives false.
    /// </summary>
    protected virtual bool SetSpecificProperty(string key, object value)
    {
        FieldInfo field = FindField(GetType(), key);
        object converted;
        if (field == null || !Properties.TryConvert(value, field.FieldType, out converted))
        {
            return false;
        }
        object current = field.GetValue(this);
        if (Equals(current, converted))
        {
            return false;
        }
        field.SetValue(this, converted);
        return true;
    }

    /// <summary>
    /// One key through the same handling as server data.
    /// </summary>
    protected void SetProperty(string key, object value)
    {
        SetSpecificProperty(key, value);
    }

    protected void RaiseChangeEvent()
    {
        if (OnUpdateModel != null)
        {
            OnUpdateModel();
        }
    }

    private static FieldInfo FindField(Type type, string name)
    {
        for (; type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field != null)
            {
                return field;
            }
        }
        return null;
    }
}
