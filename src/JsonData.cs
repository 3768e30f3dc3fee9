using UnityEngine;

/// <summary>
/// One row of the word table. Each field is a column: spelling1 to spelling8 are the spelling bee
/// grades, syllabus1 to syllabus9 the syllabus lists and projectile1 the fire words. listLength in
/// row k is the number of words in column k.
/// </summary>
[System.Serializable]
public class JSonWord
{
    public string spelling1;
    public string spelling2;
    public string spelling3;
    public string spelling4;
    public string spelling5;
    public string spelling6;
    public string spelling7;
    public string spelling8;
    public string syllabus1;
    public string syllabus2;
    public string syllabus3;
    public string syllabus4;
    public string syllabus5;
    public string syllabus6;
    public string syllabus7;
    public string syllabus8;
    public string syllabus9;
    public string projectile1;
    public int listLength;
}

/// <summary>
/// Loads the word, boss and elite lists from Resources/JsonData once, for WordGenerator to copy in
/// its Start.
/// </summary>
public class JsonData : MonoBehaviour
{
    public static JsonData instance;

    public JSonWord[] myWordList;
    public string[][][] bossList;
    public string[][] eliteList;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        myWordList = JsonArray<JSonWord>.GetJsonArray("JsonData/WordList");
        bossList = JsonArray<string[][]>.GetJsonArray("JsonData/BossList");
        eliteList = JsonArray<string[]>.GetJsonArray("JsonData/EliteList");
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
