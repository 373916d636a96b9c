/*
 * Marks properties, such as the localized text key and image path; it carries no data of its own.
 */
using System;
using UnityEngine;


[AttributeUsage(AttributeTargets.Property)]
public class ExposePropertyAttribute : System.Attribute
{
    public ExposePropertyAttribute()
    {
    }
}
