using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Base of the scripts that bind their "ui_&lt;name&gt;" fields to the child object called &lt;name&gt;.
/// </summary>
public class MonoBehaviourEx : MonoBehaviour
{
    /// <summary>
    /// Transform fields get the child's transform, GameObject fields its object, other component
    /// fields that component of the child; a field with no such child keeps its value.
    /// </summary>
    public void AutoSetGoProperty<T>(T target, GameObject go)
    {
        List<Transform> children = new List<Transform>();
        go.transform.GetComponentsInChildren(true, children);
        FieldInfo[] fields = target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        foreach (FieldInfo field in fields)
        {
            if (!field.Name.StartsWith("ui_"))
            {
                continue;
            }
            string childName = field.Name.Substring(3);
            Transform child = children.Find(t => t != go.transform && t.name == childName);
            if (child == null)
            {
                continue;
            }
            if (field.FieldType == typeof(Transform))
            {
                field.SetValue(target, child);
            }
            else if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(target, child.gameObject);
            }
            else if (typeof(Component).IsAssignableFrom(field.FieldType))
            {
                Component component = child.GetComponent(field.FieldType);
                if (component != null)
                {
                    field.SetValue(target, component);
                }
            }
        }
    }
}
