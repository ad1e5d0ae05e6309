/*
 * Describes a deck format whose named criteria are merged from two server keys: "criterias"
 * supplies descriptions and "errors" supplies an error flag per criterion. Both paths look up an
 * existing Criteria by name, so the keys can arrive in either order and still end up as one entry
 * per name. Criteria equality is by name only.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Criteria {
    public string name;
    public string localizedDescription;
    public bool error;

    public Criteria (string name, string description) {
        this.name = name;
        this.error = false;
        this.localizedDescription = description;
    }

    /// <summary>
    /// This constructor leaves localizedDescription null until a "criterias" entry sets it.
    /// </summary>
    public Criteria (string name, bool error) {
        this.name = name;
        this.error = error;
    } 

    public void SetError (bool err) {
        this.error = err;
    }

    public void SetDescription (string description) {
        this.localizedDescription = description;
    }

    /// <summary>
    /// Compares names only, and dereferences toCompare without a null check, unlike the object
    /// overload.
    /// </summary>
    public bool Equals(Criteria toCompare) {
        return toCompare.name.Equals(this.name);
    }

    public override bool Equals( object obj ) {
        Criteria toCompare = obj as Criteria;
        if (toCompare == null) {
            return false;
        } else {
            return toCompare.name.Equals(this.name);
        }
    }
}

public class DeckFormat : URModel {

    public int id;
    public string name = string.Empty;
    public string pictoURL;
    private List<Criteria> _criterias;
    public bool valid;

    public DeckFormat(Properties properties) {
        this._criterias = new List<Criteria> ();
        if (properties != null) {
            this.SetProperties(properties);
        }
    }

    protected override bool SetSpecificProperty(string key, object value) {

        if (key.Equals("errors")) {
            Dictionary<string, object> errorsObj = value as Dictionary<string, object>;
            if (errorsObj != null) {

                foreach (KeyValuePair<string, object> kvp in errorsObj) {
                    string criteriaName = kvp.Key;
                    // Each value is cast directly to bool, so a non-boolean value throws.
                    bool error = (bool)kvp.Value;

                    AddCriteriaWithError (criteriaName, error);
                }

                return true;
            } 

            // A value that is not a dictionary returns false without reaching the base handler.
            return false;
        }

        else if (key.Equals ("criterias")) {
            Dictionary<string, object> criteriasDictionary = value as Dictionary<string, object>;
            foreach (KeyValuePair<string, object> kvp in criteriasDictionary) {
                string criteriaName = kvp.Key;
                Properties criteriaProperty = new Properties (kvp.Value);
                // Each value is a property object whose "description" becomes the criterion's
                // text.
                AddCriteria (criteriaName, criteriaProperty.Get<string> ("description"));
            }
            return true;
        }

        return base.SetSpecificProperty(key, value);
    }

    private void AddCriteria (string name, string description) {
        Criteria newCriteria = new Criteria (name, description);
        // Contains uses the name-only Equals, so an existing entry is updated in place. For
        // example, "errors" followed by "criterias" for "size" leaves one Criteria holding both
        // the flag and the description.
        if (this._criterias.Contains (newCriteria)) {
            newCriteria = GetCriteria (name);
            newCriteria.SetDescription (description);
        } else {
            this._criterias.Add (newCriteria);
        }
    }

    private void AddCriteriaWithError (string name, bool error) {
        Criteria newCriteria = new Criteria (name, error);

        if (this._criterias.Contains (newCriteria)) {
            Criteria criteria = GetCriteria (newCriteria.name);
            criteria.SetError (error);
        } else {
            this._criterias.Add (newCriteria);
        }
    }

    public Criteria GetCriteria (string name) {
        foreach (Criteria criteria in this._criterias) {
            // Returns the first criterion with this exact name, or null if there is none.
            if (criteria.name == name) {
                return criteria;
            }
        }

        return null;
    }

    public List<Criteria> GetAllCriterias() {
        return this._criterias;
    }
}
