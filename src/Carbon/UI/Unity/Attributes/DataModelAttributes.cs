/*
 * Declares five marker attributes with no members, each limited by AttributeUsage: one for
 * classes, one for properties and fields, and three for methods. Components such as
 * UIClickableComponent put DataBindable on their public properties.
 */
using System;
using UnityEngine;

namespace Carbon.UI.Unity
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DataModelObjectAttribute : Attribute
    {
    }


    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class DataBindableAttribute : Attribute
    {
    }

	
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class DataEventAttribute : Attribute
    {
    }


    [AttributeUsage(AttributeTargets.Method)]
    public sealed class DataMethodAttribute : Attribute
    {
    }


    [AttributeUsage(AttributeTargets.Method)]
    public sealed class DataConverterAttribute : Attribute
    {

    }
}
