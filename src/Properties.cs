using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

/// <summary>
/// Wraps one decoded JSON object: nested objects are Dictionary&lt;string, object&gt;, arrays
/// List&lt;object&gt;, integers boxed long, then double, bool and string.
/// </summary>
public class Properties
{
    /// <summary>
    /// Null when the wrapped value is not an object.
    /// </summary>
    public Dictionary<string, object> properties;

    public Properties(object value)
    {
        properties = value as Dictionary<string, object>;
    }

    /// <summary>
    /// The raw value, null when the key is missing.
    /// </summary>
    public object this[string key]
    {
        get
        {
            object value;
            return properties != null && properties.TryGetValue(key, out value) ? value : null;
        }
    }

    public bool Exist(string key)
    {
        return properties != null && properties.ContainsKey(key);
    }

    /// <summary>
    /// The value converted to T (numbers to other number types and to text); default for a
    /// missing, null or unconvertible value.
    /// </summary>
    public T Get<T>(string key)
    {
        object converted;
        if (TryConvert(this[key], typeof(T), out converted) && converted != null)
        {
            return (T)converted;
        }
        return default(T);
    }

    /// <summary>
    /// The nested object; its properties are null when the key is missing or holds no object.
    /// </summary>
    public Properties GetProperties(string key)
    {
        return new Properties(this[key]);
    }

    public override string ToString()
    {
        return JsonSerializer.Serialize(properties);
    }

    /// <summary>
    /// Converts a decoded JSON value to the given type with the plain Convert rules (invariant
    /// culture), enums from their name or number. False when it does not convert (a list or an
    /// object into a field of another type: the model's own handler reads those).
    /// </summary>
    internal static bool TryConvert(object value, Type type, out object result)
    {
        result = null;
        Type target = Nullable.GetUnderlyingType(type) ?? type;
        if (value == null)
        {
            return !type.IsValueType || target != type;
        }
        if (type.IsInstanceOfType(value))
        {
            result = value;
            return true;
        }
        try
        {
            if (target.IsEnum)
            {
                result = value is string ? Enum.Parse(target, (string)value, true) : Enum.ToObject(target, value);
                return true;
            }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
            {
                result = Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                return true;
            }
        }
        catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
        {
        }
        result = null;
        return false;
    }
}
