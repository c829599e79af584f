/*
 * Loads a JSON object of strings from the Resources asset Localization/<code> and looks texts up
 * by key; an unknown key throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;

public class LocalizationManager {

	public static readonly LocalizationManager instance = new LocalizationManager();
	Dictionary<string, string> texts = new Dictionary<string, string>();

	public void setLocalization(string code){
		texts = JsonReader.Deserialize<Dictionary<string, string>>(Resources.Load<TextAsset>("Localization/" + code).text);
	}

	public string GetText(string key){
		return texts[key];
	}
}
