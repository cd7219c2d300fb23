/*
 * Attribute carrying a string list for a property, given directly or fetched by calling a named
 * method on a type.
 */
using UnityEngine;
using System;
using System.Reflection;

public class StringInList : PropertyAttribute {
    #region Fields
    public string[] List { get; private set; }
    #endregion

    #region Constructors
    public StringInList(params string[] list) {
        List = list;
    }

    /// <summary>
    /// The named method must be public, static and parameterless; a return value other than
    /// string[] leaves List null.
    /// </summary>
    public StringInList(Type type, string methodName) {
        MethodInfo method = type.GetMethod(methodName);
        if (method != null) {
            List = method.Invoke(null, null) as string[];
        } else {
            Debug.LogError("NO SUCH METHOD " + methodName + " FOR " + type);
        }
    }
    #endregion Constructors

    #region Definitions
    public delegate string[] GetStringList();
    #endregion
}
