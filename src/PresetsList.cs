/*
 * Holds one named list of presets, building a Preset for each entry under the "list" key, which
 * must be a List<object>; every key also goes to the base handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PresetsList : URModel
{
    public string name;
    public List<Preset> presetList;

    public PresetsList(Properties properties)
    {
        presetList = new List<Preset>();
        SetProperties(properties);
    }

    protected override bool SetSpecificProperty(string key, object value)
    {
        if (key.Equals("list"))
        {
            foreach (object item in (value as List<object>))
            {
                presetList.Add(new Preset(new Properties(item)));
            }
        }
        return base.SetSpecificProperty(key, value);
    }
}
