using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;
using System.Linq;

public static class MiniJSONSerializer
{
	/// <summary>
	/// Strings, primitives (bool and numbers) and null fields are stored as they are; any other
	/// field is turned into a JSON string itself, so nested objects end up as quoted JSON text inside
	/// the outer object.
	/// </summary>
	public static string SerializeObject(object obj) {
		var json = new Dictionary<string, object>();
		Type type = obj.GetType();
		var publicFields = type.GetFields().Where(f => f.IsPublic);
		
		foreach (var f in publicFields) {													
			Type fieldType = f.FieldType;
			
			if (fieldType == typeof(string) ||
			    fieldType.IsPrimitive ||
				f.GetValue(obj) == null
			    ) {										
				json.Add(ProcessFieldName(f.Name), f.GetValue(obj));				
			} else {
				json.Add(ProcessFieldName(f.Name), SerializeObject(f.GetValue(obj)));	
			}
		}										
		
		return MiniJSON.Json.Serialize(json);		
	}
	
	/// <summary>
	/// Puts an underscore before each capital and lowercases the result, e.g. "bestTime" becomes
	/// "best_time" and "Score" becomes "_score".
	/// </summary>
	private static string ProcessFieldName(string name) {
		string processedName = string.Empty;
	
		foreach (char c in name) {
			if (char.IsUpper(c)) {
				processedName += "_";
			}
			
			processedName += c;
		}
		
		return processedName.ToLower();
	}
}
