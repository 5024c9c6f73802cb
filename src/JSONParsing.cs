/*
 * Parses a fixed JSON sample and walks it depth-first, logging each key and copying selected
 * values into string fields. Start builds the text and parses it with JSONObject. accessData then
 * recurses through objects and arrays, calling ProcessData for each object member after that
 * member's own children. The embedded-object member is unescaped, parsed and walked again, which
 * is how the inner "field" key is reached.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class JSONParsing : MonoBehaviour {

	private string TestObject;
	private	string	SomeText;
	private	string	SomeNumber;
	private	string	SomeBool;
	private	string	SomeNull;
	private	string	SomeEmptyObject;
	private	string	SomeEmptyArray;
	private	string	EmbeddedObject;
	private string field;

	void Start()
	{
		// In a verbatim string doubled quotes become single quotes, so EmbeddedObject holds a JSON
		// string whose content is itself escaped JSON.
		string jsonString = @"{
	""TestObject"": {
		""SomeText"": ""Blah"",
		""SomeObject"": {
			""SomeNumber"": 42,
			""SomeBool"": true,
			""SomeNull"": null
		},
		
		""SomeEmptyObject"": { },
		""SomeEmptyArray"": [ ],
		""EmbeddedObject"": ""{\""field\"":\""Value with \\\""escaped quotes\\\""\""}""
	}
}";
		JSONObject j = new JSONObject (jsonString);
		accessData (j);
	}

	/// <summary>
	/// Keys with no case, such as SomeObject, are only logged. Bool values go through ToString, so
	/// true is stored as "True".
	/// </summary>
	void ProcessData(string key,JSONObject obj)
	{
		Debug.Log (key);
		switch (key) {
		case "TestObject" :
			TestObject = obj.str;
			Debug.Log (key + ":" + TestObject);
			break;
		case "SomeText" :
			SomeText = obj.str;
			Debug.Log (key + ":" + SomeText);
			break;
		case "SomeBool" :
			SomeBool = obj.b.ToString();
			Debug.Log (key + ":" + SomeBool);
			break;
		case "SomeNumber" :
			SomeNumber = obj.n.ToString();
			Debug.Log (key + ":" + SomeNumber);

			break;
		case "SomeNull" :
			SomeNull = obj.str;
			Debug.Log (key + ":" + SomeNull);
			break;
		case "SomeEmptyObject" :
			SomeEmptyObject = obj.str;
			Debug.Log (key + ":" + SomeEmptyObject);
			break;
		case "SomeEmptyArray" :
			SomeEmptyArray = obj.str;
			Debug.Log (key + ":" + SomeEmptyArray);
			break;
		case "EmbeddedObject" :
			EmbeddedObject = obj.str;
			// Unescapes one level so the inner text parses as JSON; escapes inside its values stay.
			string tr = Regex.Unescape (EmbeddedObject);
			JSONObject j = new JSONObject (tr);
			accessData (j);
			Debug.Log (tr);

			break;
		case "field" :
			Debug.Log(obj.type);
			field = Regex.Unescape (obj.str);
			Debug.Log ("field is: " + field);
			break;
		}
	}

	private static Dictionary<string,int>dd;

	void accessData(JSONObject obj){
		switch(obj.type){
		case JSONObject.Type.OBJECT:
			for(int i = 0; i < obj.list.Count; i++){
				string key = obj.keys[i];
				JSONObject j = obj.list[i];
				// Children are visited before ProcessData runs for their own key, so TestObject is
				// handled last, after SomeText, SomeNumber, SomeBool and the rest.
				accessData(j);
				ProcessData(key,j);
			}
			break;
		// Array elements are walked but never passed to ProcessData because they have no key, and
		// an empty array does nothing.
		case JSONObject.Type.ARRAY:
			foreach(JSONObject j in obj.list){
				accessData(j);
			}
			break;
		case JSONObject.Type.STRING:
			Debug.Log("string is: " + obj.str);
			Debug.Log(obj.str.Replace("//",string.Empty));
			break;
		case JSONObject.Type.NUMBER:
			break;
		case JSONObject.Type.BOOL:
			break;
		case JSONObject.Type.NULL:
			break;
		}
	}
}
