/*
 * Saves a Hashtable with BinaryFormatter to a file or to a Base64 string, and reads it back with
 * the matching method: load reverses dump and loads reverses dumps.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace EVDARIA {
	public class pickle {

		public pickle()
		{
		}
		public static void dump(string path, Hashtable ht) 
		{
			BinaryFormatter b = new BinaryFormatter();
			FileStream fs = File.OpenWrite(path);
			b.Serialize(fs, ht);
			fs.Close();
		}	
		public static Hashtable load(string path) 
		{
			using FileStream fs = File.OpenRead(path);
			BinaryFormatter b = new BinaryFormatter();
			// The cast throws InvalidCastException if the stored object is not a Hashtable.
			Hashtable valueobject = (Hashtable)b.Deserialize(fs);
			fs.Close();
			return valueobject;
		}
		public static String dumps(Hashtable ht) 
		{
			MemoryStream data = new MemoryStream();
			BinaryFormatter b = new BinaryFormatter();
			b.Serialize(data, ht);
			string raw_data = Convert.ToBase64String(data.GetBuffer());
			return raw_data;
		}
		public static Hashtable loads(string data) 
		{
			BinaryFormatter b = new BinaryFormatter();
			// The input must be Base64 text, otherwise FromBase64String throws FormatException.
			MemoryStream stream = new MemoryStream(Convert.FromBase64String(data)) ;
			Hashtable valueobject = (Hashtable)b.Deserialize(stream);
			return valueobject;
		}
	}
}
