using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
 
public class DatabaseEntryFactory
{
    /// <summary>
    /// Built once when the class is first touched, so only DatabaseEntry subclasses in this
    /// assembly are ever known.
    /// </summary>
    private static Dictionary<string, DatabaseEntryFactoryDelegate> typeMap = CreateTypeMap();
     
    /// <summary>
    /// Keys are Type.ToString(), the namespace-qualified name, so a type Foo in namespace Game must
    /// be asked for as "Game.Foo".
    /// </summary>
    public static Dictionary<string, DatabaseEntryFactoryDelegate> CreateTypeMap()
    {
        // Create a blank map
        Dictionary<string, DatabaseEntryFactoryDelegate> typeMap = new Dictionary<string, DatabaseEntryFactoryDelegate>();
         
        // Get the DatabaseEntry type
        Type dbEntryType = typeof(DatabaseEntry);
         
        // Get this assembly due to the dbEntryType
        // being part of this assembly!
        Assembly asm = Assembly.GetExecutingAssembly();
         
        // Get a list of all types and find out which ones
        // are children of the DatabaseEntry type.
        foreach (Type t in asm.GetTypes())
        {
            // If this type is not a valid class or is Abstract (e.g.: the templates),
            // then skip it, we don't want or need those.
            if (!t.IsClass || t.IsAbstract || !t.IsSubclassOf(dbEntryType)) {
                // IsSubclassOf is false for DatabaseEntry itself, so the base type never gets an
                // entry.
                continue;
            }
             
            // Copy the instance of className in the delegated lambda function
            Type tempType = t;
             
            // If it is, then we know we can create it and subsequently deserialize it.
            typeMap.Add(t.ToString(),
                new DatabaseEntryFactoryDelegate((reader) => {
                    // Create a XmlSerializer for this given type
                    XmlSerializer serializer = new XmlSerializer(tempType);
                     
                    // Deserialize the object and cast it to our type.
                    return (DatabaseEntry)serializer.Deserialize(reader);
                })
            );
        }
         
        return typeMap;
    }
     
    // Instantiates an instance of the a given class name with
    // it's specialized database info intact.
    public static DatabaseEntry Create(string entryTypeName, XmlReader reader)
    {
        // A null name returns null without logging; an unknown name logs and also returns null, so
        // callers must check for null.
        if (entryTypeName == null) {
            return null;
        }
         
        DatabaseEntryFactoryDelegate deleg;
        // Try to get the delegate to perform deserialization
        if (typeMap.TryGetValue(entryTypeName, out deleg)) {
            // Call the delegate and send it the reader.
            // It will instantiate the object and deserialize it.
            return deleg(reader);
        }
         
        Debug.LogError("Unknown Database Entry type: " + entryTypeName);
        return null;
    }
}
