using System;

/// <summary>
/// Marks a string field whose value names a method that the inspector shows as a button.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ButtonAttribute : Attribute
{
}
