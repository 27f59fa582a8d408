/*
 * Writes the deployer's gameData records to a file with BinaryFormatter and reads them back as a
 * list for Deployer.LoadFromSavedData. Loading goes through a binder that accepts only the save
 * list's own types.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System;

public static class GameData
{
    
    public static void SaveGameData(Deployer deployer, string path)
    {
        Debug.Log(path);

        BinaryFormatter formatter = new BinaryFormatter();
        // FileMode.Create makes a new file or overwrites an existing one.
        FileStream stream = new FileStream(path, FileMode.Create);

        // Only the values are written, because each record carries its own x, y and z.
        List<GameDataType> gt = new List<GameDataType>();
        foreach (Vector3Int pos in deployer.gameData.Keys)
        {
            gt.Add(deployer.gameData[pos]);
        }
        formatter.Serialize(stream, gt);
        stream.Close();
    }
    public static List<GameDataType> LoadGameData(string path)
    {
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // Any other type name in the stream makes BindToType throw SerializationException,
            // which ends the load.
            formatter.Binder = new SaveDataBinder();
            using FileStream stream = new FileStream(path, FileMode.Open);

            List<GameDataType> savedGame = (List<GameDataType>)formatter.Deserialize(stream);
            stream.Close();
            return savedGame;
        }
        else
        {
            Debug.Log("Save file not find in " + path);
            // Returns null, not an empty list, when the file is missing.
            return null;
        }
    }

    private sealed class SaveDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            // The array type is listed because a List serializes its items as an internal array.
            if (type != null && (type == typeof(List<GameDataType>) || type == typeof(GameDataType) || type == typeof(GameDataType[])))
            {
                return type;
            }
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }
}
