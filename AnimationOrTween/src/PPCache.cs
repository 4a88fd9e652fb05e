/*
 * Wraps PlayerPrefs with a static in-memory Hashtable. Each setter writes to PlayerPrefs, saves to
 * disk and then updates the cache; each getter fills the cache from PlayerPrefs the first time it
 * reads a key. A missing key returns the caller's default without being cached, so a later write
 * is still picked up. Deletes also remove the matching cache entries.
 */
using UnityEngine;
using System.Collections;


public class PPCache {
	
	private PPCache()
	{
		
	}
	
	static Hashtable register = null;
	/// <summary>
	/// Creates the table lazily and overwrites an existing key instead of calling Add, which would
	/// throw on a duplicate.
	/// </summary>
	private static void addValue(object key,object value)
	{
		if(register == null)
		{
			register = new Hashtable();
		}
		if(register.ContainsKey(key))
		{
			register[key] = value;
		}
		else
		{
			register.Add(key,value);
		}
	}
	public static void SetInt(string key,int value)
	{
		try
		{
			PlayerPrefs.SetInt(key,value);
			Save();	
			addValue(key, value);
		}
		catch(PlayerPrefsException)
		{
			throw;
		}
	}
	public static void SetFloat(string key,float value)
	{
		try
		{
			PlayerPrefs.SetFloat(key,value);
			Save();	
			addValue(key, value);
		}
		catch(PlayerPrefsException)
		{
			throw;
		}
	}	
	public static  void SetString(string key,string value)
	{
		try
		{
			PlayerPrefs.SetString(key,value);
			Save();	
			addValue(key, value);
		}
		catch(PlayerPrefsException)
		{
			throw;
		}
	}
	
	public static float GetFloat(string key,float defValue = 0.0f)
	{
		if(register == null)
		{
			register = new Hashtable();
		}		
		if(!register.ContainsKey(key))
		{
			if(PlayerPrefs.HasKey(key))
			{
				addValue(key , PlayerPrefs.GetFloat(key));
			}
			else
			{
				return defValue;
			}
		}
		// The value is converted rather than unboxed, so a key cached by SetInt still reads as a
		// float.
		return Utils.GetFloat(register[key]);
	}
	public static int GetInt(string key, int defValue = 0)
	{
		if(register == null)
		{
			register = new Hashtable();
		}
		if(!register.ContainsKey(key))
		{
			if(PlayerPrefs.HasKey(key))
			{
				addValue(key , PlayerPrefs.GetInt(key));
			}
			else
			{
				return defValue;
			}
		}
		// This is an unboxing cast, so a key cached by SetFloat or SetString throws
		// InvalidCastException here.
		return (int)register[key];
	}
	public static string GetString(string key,string defValue = "")
	{
		if(register == null)
		{
			register = new Hashtable();
		}
		if(!register.ContainsKey(key))
		{
			if(PlayerPrefs.HasKey(key))
			{
				addValue(key , PlayerPrefs.GetString(key));
			}
			else
			{
				return defValue;
			}
		}		
		return (string)register[key];			
	}	 
	public static void DeleteAll()
	{
		PlayerPrefs.DeleteAll();
		Save();
		if(register != null)
		{
			register.Clear();
		}
	}
	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
		Save();
		if(register != null)
		{
			register.Remove(key);
		}
	}
		
	
	/// <summary>
	/// Asks PlayerPrefs directly, not the cache.
	/// </summary>
	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}	
	private static void Save()
	{
		PlayerPrefs.Save();
	}
	
}
