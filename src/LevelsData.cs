/*
 * Loads level definitions from two plist files shipped in StreamingAssets. Awake copies both files
 * to the persistent data path through a coroutine, because on Android streaming assets sit inside
 * the package and can only be read with a web request. It then parses the copies into two lists
 * sorted by level number and sets TotalLevels to their combined count. Until that callback runs,
 * both lists are empty and TotalLevels is 0. GetLevelData treats the first list as starting at
 * level 21, and GetLevelsDataNewFormat treats the second as starting at level 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class LevelsData : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; any later instance still loads its own data but is
    /// not returned by SharedInstance.
    /// </summary>
    private static LevelsData sharedInstance;
    public string fileName1 = "LevelsData.plist";
    public string fileName2 = "LevelsDataNew.plist";
    public int TotalLevels { get; set; }

    public List<Levels> levelsList = new List<Levels>();

    public List<LevelsDataNewFormat> levelsListNewFormatList = new List<LevelsDataNewFormat>();

    void Awake()
    {
        if (sharedInstance == null)
        {
            sharedInstance = this;
        }

        
        StartCoroutine(WriteFileIntoPersistantDataPath(() =>
        {
            ReadLevelsDataFromPlist();
            ReadNewFormatLevelsDataFromPlist();
            TotalLevels = levelsList.Count + levelsListNewFormatList.Count;
        }));
    }

    public static LevelsData SharedInstance()
    {
        return sharedInstance;
    }
    
   

    IEnumerator WriteFileIntoPersistantDataPath(System.Action Callback)
    {
        string filePath1    = Application.streamingAssetsPath + "/" + fileName1;
        string destination1 = Application.persistentDataPath + "/" + fileName1;
        
        string filePath2    = Application.streamingAssetsPath + "/" + fileName2;
        string destination2 = Application.persistentDataPath + "/" + fileName2;

        string readPath1 = "file://" + filePath1;
        string readPath2 = "file://" + filePath2;
        if (Application.platform == RuntimePlatform.Android)
        {
            readPath1 = filePath1;
            readPath2 = filePath2;
        }

        // Both requests start before either is awaited, so the two reads overlap; the loops just
        // yield a frame until each one finishes.
        WWW www1 = new WWW(readPath1);
        WWW www2 = new WWW(readPath2);

        while (!www1.isDone)
        {
            yield return null;
        }
        while (!www2.isDone)
        {
            yield return null;
        }


        // Each launch overwrites the persistent copies with the freshly read text before any
        // parsing happens.
        File.WriteAllText(destination1, www1.text);
        File.WriteAllText(destination2, www2.text);


        // Parsing runs only after both copies are written, because the readers load from the
        // persistent path.
        Callback();
    }

    void ReadLevelsDataFromPlist()
    {
        string filePath = Application.persistentDataPath + "/" + fileName1;

        if (File.Exists(filePath) == true)
        {
            Hashtable hashTable = new Hashtable();
            bool result = PListManager.ParsePListFile(filePath, ref hashTable);
            
            if (result == true && hashTable.ContainsKey("LevelsData") == true)
            {
                // Top Level Node
                Hashtable topLevelNodeHashTable = (Hashtable)hashTable["LevelsData"];
                foreach (DictionaryEntry entry in topLevelNodeHashTable)
                {
                    // Single Level or Node
                    Hashtable levelDataHashTable = (Hashtable)topLevelNodeHashTable[entry.Key];

                    Levels levels = new Levels();
                    // Level keys carry a five-character prefix before the number, so a key like
                    // Level21 becomes 21; int.Parse throws if the rest is not numeric.
                    string levelNum = entry.Key.ToString().Substring(5);
                    levels.levelNumber = int.Parse(levelNum);

                    foreach (DictionaryEntry entry1 in levelDataHashTable)
                    {
                        if (entry1.Key.Equals("Positions"))
                        {
                            Hashtable positionsDict = (Hashtable)levelDataHashTable[entry1.Key];

                            // Replaces the one-slot default array from the Levels constructor;
                            // values are stored in the Hashtable's enumeration order.
                            levels.startingBallPosition = new int[positionsDict.Count];

                            int index = 0;
                            foreach (DictionaryEntry entry2 in positionsDict)
                            {
                                levels.startingBallPosition[index] = int.Parse(entry2.Value.ToString());
                                index++;
                            }
                        }

                        // The Bridges dictionary supplies the paths array, one string per entry.
                        if (entry1.Key.Equals("Bridges"))
                        {
                            Hashtable PathsDict = (Hashtable)levelDataHashTable[entry1.Key];

                            int index2 = 0;
                            levels.paths = new string[PathsDict.Keys.Count];
                            foreach (DictionaryEntry entry2 in PathsDict)
                            {
                                //Loop and Add value
                                levels.paths[index2] = (string)entry2.Value;
                                index2++;
                            }
                        }
                    }

                    levelsList.Add(levels);
                }

                // Sorting by levelNumber makes list index follow level order, which GetLevelData
                // relies on.
                levelsList.Sort((Levels x, Levels y) =>
                {
                    return x.levelNumber.CompareTo(y.levelNumber);
                });
            }
        }
    }

    void ReadNewFormatLevelsDataFromPlist()
    {
        string filePath = Application.persistentDataPath + "/" + fileName2;

        if (File.Exists(filePath) == true)
        {
            Hashtable hashTable = new Hashtable();

            bool result = PListManager.ParsePListFile(filePath, ref hashTable);
            if (result == true && hashTable.ContainsKey("LevelsData") == true)
            {
                // Top Level Node
                Hashtable topLevelNodeHashTable = (Hashtable)hashTable["LevelsData"];
                foreach (DictionaryEntry entry in topLevelNodeHashTable)
                {
                    // Single Level or Node
                    Hashtable levelDataHashTable = (Hashtable)topLevelNodeHashTable[entry.Key];

                    LevelsDataNewFormat levelsDataNewFormat = new LevelsDataNewFormat();
                    // Uses the same five-character key prefix as the first format.
                    string levelNum = entry.Key.ToString().Substring(5);
                    levelsDataNewFormat.levelNumber = int.Parse(levelNum);

                    foreach (DictionaryEntry entry1 in levelDataHashTable)
                    {
                        if (entry1.Key.Equals("Placeholder"))
                        {
                            Hashtable placeholderDict = (Hashtable)levelDataHashTable[entry1.Key];

                            foreach (DictionaryEntry entry2 in placeholderDict)
                            {
                                string key = entry2.Key.ToString();
                                string val = entry2.Value.ToString();

                                // Hashtable keys are unique, so Add cannot hit a duplicate key
                                // within one Placeholder dictionary.
                                levelsDataNewFormat.placeholdersDict.Add(key, val);
                            }
                        }

                        if (entry1.Key.Equals("Paths"))
                        {
                            Hashtable PathsDict = (Hashtable)levelDataHashTable[entry1.Key];
                            
                            // Replaces the empty list from the constructor, so a level without
                            // Paths keeps an empty list.
                            levelsDataNewFormat.paths = new List<string>();

                            foreach (DictionaryEntry entry2 in PathsDict)
                            {
                                //Loop and Add value
                                levelsDataNewFormat.paths.Add(entry2.Value.ToString());
                            }
                        }
                    }

                    levelsListNewFormatList.Add(levelsDataNewFormat);
                }

                // Sorted so that index levelNumber - 1 finds the level in GetLevelsDataNewFormat.
                levelsListNewFormatList.Sort((LevelsDataNewFormat x, LevelsDataNewFormat y) =>
                {
                    return x.levelNumber.CompareTo(y.levelNumber);
                });
            }
        }
    }

    public Levels GetLevelData(int levelNumber)
    {
        // Level 21 maps to index 0, 22 to 1, and so on. This assumes sorted, gap-free numbering
        // from 21; a lower number gives a negative index and an ArgumentOutOfRangeException.
        levelNumber = levelNumber - 21;
        return levelsList[levelNumber];
    }

    public LevelsDataNewFormat GetLevelsDataNewFormat(int levelNumber)
    {
        // Level 1 maps to index 0; a value of 0 or a number past the end of the list raises
        // ArgumentOutOfRangeException.
        return levelsListNewFormatList[levelNumber-1];
    }
}

/// <summary>
/// One level in the older format: starting ball positions and path strings, filled from the
/// Positions and Bridges plist entries.
/// </summary>
[System.Serializable]
public class Levels
{
    public int[] startingBallPosition;
    public string[] paths;
    public int levelNumber;

    /// <summary>
    /// Replaces the positions array with a zero-filled one of the given size.
    /// </summary>
    public void IntializePosition(int size)
    {
        startingBallPosition = new int[size];
    }

    public void IntializePaths(int size)
    {
        paths = new string[size];
    }

    /// <summary>
    /// Starts with one zero position and one empty path, so neither array is null when the plist
    /// lacks those entries.
    /// </summary>
    public Levels()
    {
        startingBallPosition = new int[1];
        paths = (new string[] { string.Empty });
    }
}

/// <summary>
/// One level in the newer format: placeholder key-value pairs and path strings from the Placeholder
/// and Paths plist entries.
/// </summary>
[System.Serializable]
public class LevelsDataNewFormat
{
    public Dictionary<string, string> placeholdersDict;
    public List<string> paths;
    public int levelNumber;

    public LevelsDataNewFormat()
    {
        levelNumber = 0;
        placeholdersDict = new Dictionary<string, string>();
        paths = new List<string>();
    }
}
