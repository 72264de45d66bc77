using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class DataHelper {

	//序列化和反序列化数据
	public static void Save(object data, string path) {
		if (data != null) {
						BinaryFormatter formatter = new BinaryFormatter ();
						FileStream fileStream = File.Create (path);
						formatter.Serialize (fileStream, data);
						fileStream.Close ();
				
				}
	}



	public static object Load(string path) {
		if (File.Exists (path)) {
						BinaryFormatter formatter = new BinaryFormatter ();
						FileStream fileStream = File.Open (path, FileMode.Open);
						object data = formatter.Deserialize (fileStream);
						fileStream.Close ();
						return data;
				}

		return null;
	}
}
