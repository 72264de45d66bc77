/*
 * Writes an object graph to a file with BinaryFormatter and reads it back, with SaveBinder
 * limiting which types deserialisation may build.
 */
using UnityEngine;
using System.IO;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class DataHelper {

	//序列化和反序列化数据
	public static void Save(object data, string path) {
		// A null object writes nothing; otherwise File.Create replaces any existing file.
		if (data != null) {
						BinaryFormatter formatter = new BinaryFormatter ();
						using (FileStream fileStream = File.Create (path)) {
							formatter.Serialize (fileStream, data);
							fileStream.Close ();
						}
				
				}
	}



	public static object Load(string path) {
		// A missing file gives null.
		if (File.Exists (path)) {
						BinaryFormatter formatter = new BinaryFormatter ();
						formatter.Binder = new SaveBinder ();
						using (FileStream fileStream = File.Open (path, FileMode.Open)) {
							object data = formatter.Deserialize (fileStream);
							fileStream.Close ();
							return data;
						}
				}

		return null;
	}

	// a save holds only these types: any other type in the file is refused, not built
	class SaveBinder : SerializationBinder {
		public override Type BindToType(string assemblyName, string typeName) {
			// The assembly name from the stream is ignored and the type is looked up by full name
			// in this assembly; a name that is not found gives null, which is refused as well.
			Type type = typeof(DataHelper).Assembly.GetType (typeName);
			if (type != typeof(PlayerData) && type != typeof(PlayerGameSetting) && type != typeof(MatchInfo)) {
				throw new SerializationException ("Not a save type: " + typeName);
			}
			return type;
		}
	}
}
