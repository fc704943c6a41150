/*
 * Returns the stored value, or the default of the value type when the key is missing, for example
 * 0 for int or null for a reference type.
 */
using UnityEngine;
using System.Collections.Generic;

public static class DictionaryExtension {
    public static Tvalue TryGet<Tkey, Tvalue>(this Dictionary<Tkey, Tvalue> dict, Tkey key) {
        Tvalue value;
        dict.TryGetValue(key, out value);
        return value;
    }
}
