using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// DataManager is a singleton class that handles all of the data saving and loading.
/// </summary>
public sealed class DataManager {
//**********************************************************
//						MEMBER PROPERTIES
//**********************************************************   

    private static readonly DataManager instance;
    private const string ENCRYPTION_KEY_NAME = "dataEncryptionKey";

//**********************************************************
//						PUBLIC METHODS
//**********************************************************

	/// <summary> Private constructor to ignore creating instances of this class </summary>
	private DataManager() {
	}
	
	/// <summary> Singleton instance of this class </summary>
	public static DataManager Instance {
		get {
			return instance;
		}
	}
	
	static DataManager() {
		instance = new DataManager();
	}
	
	/// <summary> Forces all data in the PlayerPrefs to save </summary>
	public static void ForceSaveData() {
        PlayerPrefs.Save();
	}
	
    /// <summary> Saves the given data with the given name using XML serialization. </summary>
    public static void Save<T>(string name, T instance) {
        XmlSerializer serializer = new XmlSerializer(typeof(T));
		MemoryStream stream = new MemoryStream(  );
		XmlTextWriter writer = new XmlTextWriter( stream, Encoding.UTF8 );
		writer.Formatting = Formatting.None;
        serializer.Serialize( writer, instance );
		stream.Close();
		stream = ( MemoryStream) writer.BaseStream;
		string xmlString = Encoding.UTF8.GetString( stream.ToArray() );
		PlayerPrefs.SetString( name, xmlString );
		stream.Close();     
	}
    
	/// <summary> Returns a deserilzed instance from the data saved under the given name, if no data was found under the given name null is returned. </summary>
	public static T Load<T>(string name) {
		if (!PlayerPrefs.HasKey(name)) {
			return default(T);
		}
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using(MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(PlayerPrefs.GetString(name)))) {
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;
			using (XmlReader reader = XmlReader.Create(stream, settings)) {
				return (T) serializer.Deserialize(reader);
			}
		}
	}
	
	/// <summary> Deletes the value and the key of the given name </summary>
	public static void Delete(string name) {
		PlayerPrefs.DeleteKey(name);
	}
	
	/// <summary> Deletes all PlayerPref data and the PlayerPref files (e.g. on Mac, ~/Library/Preferences/com.company.game.plist). </summary>
	public static void DeleteAll() {
		PlayerPrefs.DeleteAll();
	}

    /// <summary> Encrypts the given string </summary>
    public static string Encrypt(string toEncrypt)
    {
        byte[] keyArray = getKey();
        // 256-AES key

        byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateEncryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    /// <summary> Decrypts the given string </summary>
    public static string Decrypt(string toDecrypt)
    {
        byte[] keyArray = getKey();
        // AES-256 key
        byte[] toDecryptArray = Convert.FromBase64String(toDecrypt);
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
        return UTF8Encoding.UTF8.GetString(resultArray);
    }

    /// <summary> This install's AES-256 key: 32 random bytes made on first use and kept in the PlayerPrefs </summary>
    private static byte[] getKey()
    {
        if (!PlayerPrefs.HasKey(ENCRYPTION_KEY_NAME)) {
            byte[] key = new byte[32];
            RandomNumberGenerator.Create().GetBytes(key);
            PlayerPrefs.SetString(ENCRYPTION_KEY_NAME, Convert.ToBase64String(key));
            PlayerPrefs.Save();
        }
        return Convert.FromBase64String(PlayerPrefs.GetString(ENCRYPTION_KEY_NAME));
    }
}
