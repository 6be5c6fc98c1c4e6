/*
 * Writes and reads one object per file under Application.persistentDataPath with BinaryFormatter.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class SaveHelper
{
    // Simple save operation
    public static void Save(string fileName, object savingObject)
    {
        var dataPath = Path.Combine(Application.persistentDataPath, fileName);
        // FileMode.Create overwrites any existing save.
        using (var fs = File.Open(dataPath, FileMode.Create))
        {
            var bf = new BinaryFormatter();
            bf.Serialize(fs, savingObject);
        }
    }

    // Simple load operation with default value
    public static T Load<T>(string fileName, object defaultObject)
    {

        object result;

        var dataPath = Path.Combine(Application.persistentDataPath, fileName);

        if (File.Exists(dataPath))
        {
            using (var fs = File.Open(dataPath, FileMode.Open))
            {
                var bf = new BinaryFormatter();
                result = bf.Deserialize(fs);
            }
        }
        else
        {
            // The default object itself is returned, not a copy, so the caller shares it.
            result = defaultObject;
        }

        // A stored object of another type makes this cast throw.
        return (T) result;
    }
}
