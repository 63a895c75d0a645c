/*
 * Declares a marker attribute with no members that can only be placed on fields.
 */
using System;
using UnityEngine;

namespace Carbon.UI.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class UIComponentEditorExcludedAttribute : Attribute
    {
    }
}
