/*
 * Read-only mission category that holds an id and a name, filled through the base SetProperties.
 */
using UnityEngine;

public class MissionCategory : URModel {
    private int id;
    private string name;

    public MissionCategory(Properties properties) {
        SetProperties(properties);
    }
    
    public int Id {
        get {
            return id;
        }
    }

    public string Name {
        get {
            return name;
        }
    }
}
