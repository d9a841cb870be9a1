/*
 * Loads one language's string table from a binary language pack held in memory and answers lookups
 * by string id. Create reads the whole stream. The reader first collects the id names, then for
 * each language either reads its strings, for the selected language, or skips them. Integers in
 * the pack are big-endian and are swapped on little-endian machines. Before a load, lookups return
 * NO_LANG; an unknown id returns the id itself.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

public static class LanguagePack
{

	private const int MAX_STRING_LETTERS = 1536;

	static Dictionary<string, string> StringTranslations;
	
	private static int numLanguages = 0;
	private static int currentLanguageID = -1;
	
	/// <summary>
	/// DeSerializeString replaces this buffer with the array from ReadBytes, so its starting size
	/// does not limit string length.
	/// </summary>
	private static byte[] byteBuffer = new byte[MAX_STRING_LETTERS];
	
	public static string news = null;
	public static string newsHeader = null;
	
	public static void Create(MemoryStream langPack, int selectedLanguage)
	{
		try
		{
			// If reading throws, currentLanguageID keeps its old value, and StringTranslations may
			// already hold a partly filled table.
			BinaryReader dis = new BinaryReader(langPack);
			DeserializeLanguagePack(dis, selectedLanguage);
			dis.Close();
			currentLanguageID = selectedLanguage;
		}catch (Exception e) 
		{
			UnityEngine.Debug.Log("Error when loading lang pack!");
			UnityEngine.Debug.Log(e.StackTrace);
		}		
	}
	
	public static string GetTranslatedString(string stringID)
	{
		if (StringTranslations == null)
		{
			return "NO_LANG";
		}
		try 
		{
			// A missing id throws KeyNotFoundException, which is logged and answered with the id
			// itself.
			return StringTranslations[stringID];
		}
		catch (Exception e)
		{
			UnityEngine.Debug.Log("Exception when taking string: " + currentLanguageID + "," + stringID + ",");
			UnityEngine.Debug.Log(e.StackTrace);
			return stringID;	
		}
	}

	private static int ReverseShort(short val)
	{
		byte[] data = BitConverter.GetBytes(val);		
		
		// Example: file bytes 01 02 read as little-endian give 0x0201, and the swap restores
		// 0x0102.
		if (BitConverter.IsLittleEndian)
		{
			byte temp;
			int k = data.Length - 1;
			for (int i = 0; i < data.Length/2; i++)
			{
				temp = data[i];
				data[i] = data[k];
				data[k] = temp;
				k--;
			}
		}
		
		return BitConverter.ToInt16(data, 0);		
	}
	
	private static int ReverseInt(int val)
	{
		byte[] data = BitConverter.GetBytes(val);		
		
		if (BitConverter.IsLittleEndian)
		{
			byte temp;
			int k = data.Length - 1;
			for (int i = 0; i < data.Length/2; i++)
			{
				temp = data[i];
				data[i] = data[k];
				data[k] = temp;
				k--;
			}
		}
		
		return BitConverter.ToInt32(data, 0);
	}
	
	private static string DeSerializeString(BinaryReader dis)
	{
		int length = ReverseInt(dis.ReadInt32());		
		// Id names are UTF-8 bytes after a big-endian byte-length prefix.
		byteBuffer = dis.ReadBytes(length);
		return Encoding.UTF8.GetString(byteBuffer, 0, byteBuffer.Length);
	}
	
	private static string DeSerializeString2(BinaryReader dis)
	{
		// Translations give a length in characters, then that many big-endian UTF-16 code units.
		int length = ReverseInt(dis.ReadInt32());		
		string res = string.Empty;
		
		for (int i = 0; i < length; i++)
			res += (char)ReverseShort(dis.ReadInt16());
		
		return res;
	}	
	
	private static void DeserializeLanguagePack(BinaryReader dis, int selectedLanguage)
	{		
        int count = ReverseInt(dis.ReadInt32());
        List<string> strings = new List<string>();
        for (int i = 0; i < count; i++)
        {
			// The int before and the int after each name are read and discarded.
			dis.ReadInt32();
            string name = DeSerializeString(dis);
            strings.Add(name);
			dis.ReadInt32();
        }

        numLanguages = ReverseInt(dis.ReadInt32());
	
		StringTranslations = new Dictionary<string, string>();
		
        for (int i = 0; i < numLanguages; i++)
        {
			
			int len = ReverseInt(dis.ReadInt32());
			// Language names take two bytes per character and are skipped.
			dis.ReadBytes(len * 2); //lang name
			
            for (int j = 0; j < count; j++)
            {
				// A selectedLanguage outside 0 to numLanguages-1 leaves the table empty, so every
				// lookup returns its id.
				if (selectedLanguage == i)
				{
					string translated =  DeSerializeString2(dis);
             		// Add throws on a duplicate id name, and Create catches it.
             		StringTranslations.Add(strings[j], translated);
				}
				else
				{
					int len1 = ReverseInt(dis.ReadInt32());
					dis.ReadBytes(len1 * 2);	
				}
				
            }
			
			// Each language ends with a token section that is read past.
			int numTokens = ReverseInt(dis.ReadInt32());
			
			for (int j = 0; j < numTokens; j++)
			{
				int len1 = ReverseInt(dis.ReadInt32());				
				dis.ReadBytes(len1); //we don't need this
			}
			
        }

	}
	
}
