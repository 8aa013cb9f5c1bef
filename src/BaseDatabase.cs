/*
 * A ScriptableObject holding a sheet name and a worksheet name. Both sit in serialized fields that
 * are hidden from the inspector, and properties marked with ExposePropertyAttribute expose them
 * instead; that attribute is an empty marker allowed only on properties.
 */
using System;
using UnityEngine;

[System.Serializable]
public class BaseDatabase : ScriptableObject {
	[HideInInspector, SerializeField]
	public string sheetName = string.Empty;
	[HideInInspector, SerializeField]
	public string worksheetName = string.Empty;

	[ExposeProperty]
	public string SheetName {	// 파라미터는 set{} 안에 value로 통용된다.
		get { return sheetName; }
		set { sheetName = value; }
	}

	[ExposeProperty]
	public string WorksheetName {
		get { return worksheetName; }
		set { worksheetName = value; }
	}

	void OnEnable() {
	}
}

// Custom Attribute Example
// Class - AttributeTargets.Class
// Property - AttributeTargets.Property
// Method - AttributeTargets.Method
[System.AttributeUsageAttribute(System.AttributeTargets.Property)]
public class ExposePropertyAttribute : System.Attribute {}
