/*
 * A field attribute that stores a property name. Components put it on serialized backing fields
 * and name the public property that wraps each one.
 */
using System;
using UnityEngine;

namespace Carbon.UI.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class LinkedPropertyAttribute : PropertyAttribute
    {
        public string PropertyName { get; private set; }

        public LinkedPropertyAttribute(string propertyName) : base()
        {
            PropertyName = propertyName;
        }
    }
}
