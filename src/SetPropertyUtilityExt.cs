/*
 * Setters that assign the new value only when it differs and return true only when they did
 * assign. SetColor compares Color32 one channel at a time, SetStruct uses Equals, and SetClass
 * treats two nulls as equal and otherwise calls Equals on the current value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

internal static class SetPropertyUtilityExt{

    public static bool SetColor(ref Color32 currentValue, Color32 newValue)
    {
        if (((currentValue.r == newValue.r) && (currentValue.g == newValue.g)) && ((currentValue.b == newValue.b) && (currentValue.a == newValue.a)))
        {
            return false;
        }
        currentValue = newValue;
        return true;
    }

    public static bool SetStruct<T>(ref T currentValue, T newValue) where T: struct
    {
        if (currentValue.Equals(newValue))
        {
            return false;
        }
        currentValue = newValue;
        return true;
    }

    public static bool SetClass<T>(ref T currentValue, T newValue) where T: class
    {
        if (((currentValue == null) && (newValue == null)) || ((currentValue != null) && currentValue.Equals(newValue)))
        {
            return false;
        }
        currentValue = newValue;
        return true;
    }
}
