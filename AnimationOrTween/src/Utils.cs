/*
 * Static helpers for colour and number conversion, culture-based formatting, timestamps, hashing,
 * file and image caching, and coroutine launching. It also keeps a stack of back-button actions
 * with a blocked flag. InitNativeBackButton hooks onNativeBackButton to KeyListener's escape
 * event, screens push actions with AddNativeBackButtonOp, and each press pops and runs the top
 * action. The currency and week helpers read the CultureInfo given to setCultureInfo, so it must
 * be set before they are used.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Globalization;


public class Utils {
	public const char Euro = '€';
	public static string separator = "/";
	
	public static GameObject invoker = null;
	
	public static Color fullColor = new Color(1f,1f,1f);
	
	static CultureInfo cultureInfo = null;
	
	
	#region NATIVE BACK BUTTON HANDLE
	/// <summary>
	/// While true, onNativeBackButton ignores presses; DiscardNativeBackButton sets it.
	/// </summary>
	static private bool BackButtonBlocked = false;
	static private System.Collections.Generic.Stack<Action> _nativeButtonsCallbacks = new Stack<Action>();
    public delegate void Action();

	public static bool	isBackButtonEmpty()
	{
		return (_nativeButtonsCallbacks.Count == 0 ? true : false);
	}
	
	
	#endregion
	
	
	public static void DestroyImmediateAllChildren(Transform parent)
	{
		// Each child is detached before Destroy, which only takes effect at the end of the frame,
		// so childCount reaches zero at once. Walking from the last index keeps the remaining
		// indices valid.
		for (int i = parent.childCount - 1; i >= 0; i--)
		{
			Transform child = parent.GetChild(i);
			child.parent = null;
			GameObject.Destroy(child.gameObject);
		}
	}
	
	public static void setCultureInfo(CultureInfo c)
	{
		cultureInfo = c;
	}
	
	public static int GetWeekNumber(DateTime dtPassed)
	{
	 	// Weeks start on Monday, and week 1 is the first week with at least four days in the new
	 	// year.
	 	return cultureInfo.Calendar.GetWeekOfYear(dtPassed,CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
	}
	
	
	public static Color HexToColor(int pColor, float alpha = 1f)
	{
		Color fColor = new Color();
		// Masks each byte out of a 0xRRGGBB int. For example, 0xFF8000 gives r = 255/255 = 1, g =
		// 128/255 ≈ 0.502 and b = 0. Bits above 24 are ignored.
		fColor.r = ((pColor & 0xFF0000) >> 0x10) / 255f;
		fColor.g = ((pColor & 0xFF00) >> 8) / 255f;
		fColor.b = ((pColor & 0xFF)) / 255f;
		fColor.a = alpha;
		return fColor;
	}
	
	public static Color HexToColor(string s)
	{
		return HexToColor(int.Parse(s, System.Globalization.NumberStyles.AllowHexSpecifier),1f);
	}
	
	public static string ColorToHex(Color32 color)
	{
		// Emits upper-case RRGGBB and drops alpha; for example, (255,128,0) gives "FF8000".
		return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
	}
	
	public static Color darkenColor(Color c,float factor,float alpha = -1)
	{
		// A factor of 2 halves each channel; an alpha of -1 keeps the input's alpha, and any other
		// value replaces it.
		return new Color(c.r / factor, c.g / factor, c.b / factor, alpha == -1 ? c.a : alpha);
	}
	
	public static Color brightenColor(Color c,float factor,float alpha = -1)
	{
		return new Color(c.r * factor, c.g * factor, c.b * factor, alpha == -1 ? c.a : alpha);
	}
	
	public static NumberFormatInfo floatSeparator = new NumberFormatInfo () {	NumberGroupSeparator = "." };
	public static float GetFloat(string s)
	{
		return float.Parse(s,floatSeparator);
	}
	
	public static float GetFloat(double s)
	{
		return (float) s;
	}	
	
	public static float GetFloat(object s)
	{
		 // Converts any boxed number or numeric string using the invariant culture; PPCache reads
		 // its cached floats through this.
		 return Convert.ToSingle(s,CultureInfo.InvariantCulture);
	}
	
	public static string UCFirst(string s)
	{
		if(string.IsNullOrEmpty(s)) 
		{
            return string.Empty;
        }
        return char.ToUpper(s[0])+s.Substring(1);
	}

	public static void GetImageFromUrl(string url, MonoBehaviour surrogateMonobehaviour, Action<Texture2D> completionHandler, string type="?type=large", bool useCache = false)
	{
		// The cache path is persistentDataPath/imgcache/c_<md5 of url>.jpg. It is built even when
		// useCache is false, so the download is still saved.
		string fn = Application.persistentDataPath + separator + "imgcache" + separator + "c_" + md5(url) + ".jpg";
		if(useCache && File.Exists(fn))
		{
			Texture2D tex = new Texture2D (50, 50);
			tex.LoadImage(Utils.ReadAllBytes(fn));
			if (completionHandler != null)
			{
				completionHandler(tex);
			}
		}
		else if (surrogateMonobehaviour != null)
		{				
			// Reached only with a host MonoBehaviour; with no host and no cache hit,
			// completionHandler is never called.
			surrogateMonobehaviour.StartCoroutine(fetchImageAtUrl(url,completionHandler, fn));
		}
	}
	
	public static IEnumerator fetchImageAtUrl(string url, Action<Texture2D> completionHandler, string filename = "")
	{
		WWW www = new WWW(url);
		yield return www;
		
		if (www.error != null)
		{
			D.L("Error attempting to load profile image: " + www.error,LogType.Log);
			if (completionHandler != null)
				completionHandler(null);
		}
		else
		{
			D.L("Download complete!",LogType.Log);
			// Each read of www.texture makes a new texture, so the one handed on is also the one saved.
			Texture2D tex = www.texture;
			if (completionHandler != null)
				completionHandler(tex);
			if(filename != "")
			{
				WriteAllBytes(filename,tex.EncodeToPNG());
			}
		}
	}
	
	public static byte[] ReadAllBytes(string filePath)
	{
		byte[] buffer = null;
		if (File.Exists(filePath))
		{
			FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
			try
			{
				int len = (int)fs.Length;
				buffer = new byte[len];
				// Read may return fewer bytes than asked for, so the loop advances sum until Read
				// returns 0.
				int count;
				int sum = 0; 

				// Leggi in cicli finche' non e' finito
				while ((count = fs.Read(buffer, sum, len - sum)) > 0)
				sum += count; 
			}
			finally
			{
				fs.Close();
			}
		}
		else
		{
			Debug.LogWarning("WriteAllBytes: can't read file "+ filePath +", it doesn't exists");
		}
		
		return buffer; 
	}
	public static void WriteAllBytes(string filePath,byte[] b)
	{
		if(b != null)
		{
			// Removes "/" plus the file name to get the directory; for example, a/b/c.jpg gives
			// a/b.
			string dir = filePath.Replace(separator + Path.GetFileName(filePath),"");
			D.L(dir,LogType.Log);
			if(!Directory.Exists(dir))
				Directory.CreateDirectory(dir);
			
			D.L(filePath,LogType.Log);
			
			if (File.Exists(filePath))
				File.Delete(filePath);
			using (FileStream fs = File.Open(filePath, FileMode.CreateNew, FileAccess.Write,	FileShare.None))
			{
				 
				fs.Write(b, 0, b.Length);
				fs.Close();
			}
		}
		else
		{
			Debug.LogWarning("WriteAllBytes: can't save file "+ filePath +", byte[] is empty");
		}		
	}
	
	
	public static string formatCurrency(int c, int d)
	{
		return formatCurrency((double)c,d);
	}
	
	public static string formatCurrency(double c, int decimalLength = 0)
	{
		if(decimalLength > 0)
		{
			// Rounds to decimalLength places through a text round trip; for example, 3.456 with 2
			// gives 3.46.
			c = double.Parse(c.ToString("F"+decimalLength));
		}
		
		int roundedValue = (int)c;
		// A whole value with no requested decimals prints with N0, e.g. 1234.0 as "1,234" in a
		// comma-grouping culture. Anything else uses N with the culture's default number of
		// decimals.
		if( decimalLength > 0 || c - roundedValue != 0)
		{
			return string.Format(cultureInfo, "{0:N}", c);	
		} 
		
		return string.Format(cultureInfo, "{0:N0}", roundedValue);
	}
	
	public static float getPercUnit(float val1, float val2) {
		return( val1/val2 );
	}
		
	public static double DateTimeToUnixTimestamp(DateTime dateTime)
	{
		// Seconds since the Unix epoch taken in local time, rounded to whole seconds.
		return Math.Round((dateTime - new DateTime(1970, 1, 1).ToLocalTime()).TotalSeconds);
	}
	
	public static long getTimestamp()
	{
		return long.Parse(DateTimeToUnixTimestamp(DateTime.Now).ToString());
	}
	
	
	/// <summary>
	/// Returns 32 lower-case hex characters. The input bytes come from the platform default
	/// encoding, so non-ASCII text can hash differently across platforms.
	/// </summary>
	public static string md5(string input)
    {
        // Use input string to calculate MD5 hash
        System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
        byte[] inputBytes = System.Text.Encoding.Default.GetBytes(input);
        byte[] hashBytes = md5.ComputeHash(inputBytes);

        // Convert the byte array to hexadecimal string
        var sb = new StringBuilder();
        for (var i = 0; i < hashBytes.Length; i++)
        {
            sb.Append(hashBytes[i].ToString("x2"));
        }
        return sb.ToString();
    }
	
	public static string hash(string input)
	{
		return input.GetHashCode().ToString();
	}
	
	public static string hexEncrypt(int value, int constant)
	{
		// Multiplies and writes the result in upper-case hex; for example, value 10 with constant
		// 3 gives "1E".
		return (value * constant).ToString("X");
	}
	
	public static string hexDecrypt(string hexValue,int constant)
	{
		// Reverses hexEncrypt by integer division; for example, "1E" with 3 gives "10".
		return (Int32.Parse(hexValue, System.Globalization.NumberStyles.HexNumber) / constant).ToString();
	}
	
	#region COROUTINE
		
    public static void CallDelayCoroutine(Action action, float delay, MonoBehaviour launcher = null)
    {
		if(launcher == null)
			launcher = getCaller();
        launcher.StartCoroutine(_DelayCall(action, delay));
    }
	
	private static IEnumerator _DelayCall(Action act, float delay)
    {
		yield return new WaitForSeconds(delay);
		act();
    }
	
	public static void CallIntervalCoroutine(Action action, float interval, MonoBehaviour launcher = null)
    {
		if(launcher == null)
			launcher = getCaller();
        launcher.StartCoroutine(_IntervalCall(action, interval));
    }
	
	/// <summary>
	/// Runs the action at once, then every interval seconds until the launcher stops the coroutine
	/// or is destroyed.
	/// </summary>
	private static IEnumerator _IntervalCall(Action act, float interval)
    {
		while(true)
		{
			act();
			yield return new WaitForSeconds(interval);
		}
    }
	
	public static MonoBehaviour getCaller()
	{
		if(invoker == null)
		{
			float delta = RealTime.deltaTime;
			invoker = GameObject.Find("_RealTime");
		}		
		return invoker.GetComponent<MonoBehaviour>();
	}
	#endregion
	
	public static void InitNativeBackButton()
	{
		// Unsubscribing first means repeated calls never add the handler to the event twice.
		DiscardNativeBackButton();
		BackButtonBlocked = false;
		if(KeyListener.Instance != null)
			KeyListener.Instance.onEscapePress += onNativeBackButton;
	}
	
	
	public static void DiscardNativeBackButton()
	{
		BackButtonBlocked = true;
		if(KeyListener.Instance != null)
			KeyListener.Instance.onEscapePress -= onNativeBackButton;
	}
	
	public static Action AddNativeBackButtonOp(Action action, bool substitution = false)
	{
		
		if(BackButtonBlocked)
		{
			InitNativeBackButton();
		}
		
		Action _action = null;
		if(substitution)
		{
			// Substitution pops the current top and returns it to the caller; the pop throws if
			// the stack is empty.
			_action = _nativeButtonsCallbacks.Pop();
		}
		
		// Only the delegate's Method is compared, so the same method on a different target also
		// counts as a duplicate of the top and is not pushed.
		if(_nativeButtonsCallbacks.Count == 0 || action.Method != _nativeButtonsCallbacks.Peek().Method) // Avoid Duplication
			_nativeButtonsCallbacks.Push(action);
		return _action;
	}
	
	public static Action RemoveLastNativeBackButtonOp()
	{
		return _nativeButtonsCallbacks.Pop();
	}
	
	public static void onNativeBackButton()
	{
		if(BackButtonBlocked)
		{
			D.L("Back Locked",LogType.Log);
			return;
		}

		if(_nativeButtonsCallbacks.Count > 0) 
		{
			// Each press consumes one entry; an empty stack makes the press do nothing.
			Action action = _nativeButtonsCallbacks.Pop();
				action();
		}
	}
	
	public static void SetLayerRecursively(GameObject go, string layer) 
	{
		SetLayerRecursively(go,LayerMask.NameToLayer(layer));
	}
	public static void SetLayerRecursively(GameObject go, int layerNumber) 
	{
		go.layer = layerNumber;
		foreach (Transform child in go.GetComponentsInChildren<Transform>(true)) {
			child.gameObject.layer = layerNumber;
		}
	}
	
	public static Texture2D renderTextureTo2D(RenderTexture from, TextureFormat format2D = TextureFormat.ARGB32, bool mipmap = true, bool linear = false)
	{
		RenderTexture.active = from;
 		Texture2D m2D= new Texture2D(from.width,from.height,format2D,mipmap,linear);
		m2D.ReadPixels(new Rect(0.0f,0.0f,from.width,from.height),0,0);
		m2D.Apply();
		return m2D;
	}
	
	public static byte[] GetBytes(string str)
	{
	     // Copies raw UTF-16 code units, two bytes per char, with no encoding applied; for
	     // example, "ab" becomes 4 bytes.
	     byte[] bytes = new byte[str.Length * sizeof(char)];
	     System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
	     return bytes;
	}
	
	public static string GetString(byte[] bytes)
	{
		 char[] chars = new char[bytes.Length / sizeof(char)];
		 System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
	     return new string(chars);
	}
	
	/// <summary>
	/// Writes an object's public fields and properties to the debug log as JSON.
	/// </summary>
	public static void logObject(object o)
	{
		D.L(LitJson.JsonMapper.ToJson(o), LogType.Log);
	}
	
	public static string FormatString(string str, Dictionary<string,string> words, bool ucfirst = false)
	{
		foreach(KeyValuePair<string, string> entry in words)
		{
			str = str.Replace("{"+entry.Key+"}",entry.Value);
		}
		if(ucfirst)
		{
			return Utils.UCFirst(str.ToLower());
		}
		else
		{
			return str;
		}
	}
}
