using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

public class LocalizationManager {

	public static readonly LocalizationManager instance = new LocalizationManager();
	Dictionary<string, string> texts = new Dictionary<string, string>();

	public void setLocalization(string code){
		texts = JsonReader.Deserialize<Dictionary<string, string>>(Resources.Load<TextAsset>("Localization/" + code).text);
	}

	// A key with no text (or none loaded yet) shows as itself.
	public string GetText(string key){
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}
}
