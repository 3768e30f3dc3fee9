/*
 * Loads a JSON array from a Resources text asset by wrapping it in an object with an "array"
 * field, since JsonUtility parses only objects at the top level.
 */
using UnityEngine;

//Special script to read JSON array
public class JsonArray<T>{
    public T[] array;

    public static T[] GetJsonArray(string _jsonFileName){
        JsonArray<T> wrapper = JsonUtility.FromJson<JsonArray<T>>("{\"array\":" +
            Resources.Load<TextAsset>(_jsonFileName).text + "}");

        return wrapper.array;
    }
}
